/*
 * Handles the male and female buttons on the name entry window. A touch checks the entered name,
 * records the sex, and moves on to job selection. Each object with this script creates its own
 * textbox as a child and shows the input prompt there.
 */
using UnityEngine;

public class MenuName : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	GameObject textbox;
	
	// Use this for initialization
	void Start () {
		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		textbox=Object.Instantiate(gmscript.winText);
		textbox.transform.parent=this.gameObject.transform;
		gmscript.setTextbox(textbox,DataBaseText.getText("inputcomment0",gmscript.systemData.language),DataBaseText.getText("inputcomment1",gmscript.systemData.language),DataBaseText.getText("inputcomment2",gmscript.systemData.language));
	}
	
	// Update is called once per frame
	void Update () {
		if(telretia.getTouchDown(this.gameObject) && gmscript.isCommand){
			//ここより入力画面から選択へ
			if(this.gameObject.name=="button_male" || this.gameObject.name=="button_female"){
				gmscript.playSe("touch");
				// An empty name, or one longer than 8 characters, plays the ng sound, shows a
				// message and leaves the window open.
				if(gmscript.charname==string.Empty){
					gmscript.playSe("ng");
					gmscript.setTextbox(textbox,DataBaseText.getText("mozikuhaku",gmscript.systemData.language),string.Empty,string.Empty);
					return;	
				}
				if(gmscript.charname.Length>8){
					gmscript.playSe("ng");
					gmscript.setTextbox(textbox,DataBaseText.getText("moziover",gmscript.systemData.language),string.Empty,string.Empty);
					return;
				}
				// Male stores 0 and female stores 1 in charsex.
				if(this.gameObject.name=="button_male"){
					gmscript.charsex=0;
				}
				if(this.gameObject.name=="button_female"){
					gmscript.charsex=1;
				}
				// "Sjb" is appended to the current window mode rather than replacing it. The job
				// menu is then opened and the parent name window destroyed.
				gmscript.windowMode=gmscript.windowMode+"Sjb";
				Object.Instantiate(gmscript.menuJob);	
				Destroy(this.gameObject.transform.parent.gameObject);
			}
		}
	}
}
