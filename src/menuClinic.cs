/*
 * Clinic window. Start builds its text box as a child, removes the guide arrow, moves the tutorial
 * from step 15 to 16 and shows three comment lines. Exit pops the window string and Cure pushes
 * "Scc", each then passing this menu to gmscript.showWindow. Help opens a help page in the
 * browser.
 */
using UnityEngine;

public class MenuClinic : MonoBehaviour {
		
	private telretia2DScript telretia;
	
	private gmScript gmscript;
	
	private GameObject textbox;
	
	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent("telretia2DScript") as telretia2DScript;
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		textbox = Instantiate(gmscript.winText);
		textbox.transform.parent = this.gameObject.transform;	
		Destroy(gmscript.arrow);
		if(gmscript.playerData.tutorial==15){
			gmscript.playerData.tutorial =16;
		}		
		gmscript.setTextbox(textbox,
			DataBaseText.getText("cliniccomment0",gmscript.systemData.language),DataBaseText.getText("cliniccomment1",gmscript.systemData.language),DataBaseText.getText("cliniccomment2",gmscript.systemData.language));		
    
		
	}

	// Update is called once per frame
	void Update () {
	}
	
	public void buttonExit(){
		gmscript.backWinstr();
		gmscript.showWindow(this.gameObject);
	}
	
	public void buttonCure(){
		gmscript.windowMode += "Scc";
		gmscript.showWindow(this.gameObject);
	}
	
	public void buttonHelp(){
		Application.OpenURL("http://game-help.example/dungeonrpg/help_jp#clinic");
	}
}
