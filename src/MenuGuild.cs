/*
 * Runs a guild menu. On start it adds a text box and, for tutorial steps 1 to 5 and 17, shows that
 * step's text. For every one of those steps except 5, it also places a tutorial marker on the
 * entry, team or exit button. Every button except exit and help appends a three-letter code to
 * gmscript.windowMode and calls showWindow with this object. buttonExit calls backWinstr before
 * showWindow. buttonEntry also resets the pending character name and job, and opens its window
 * only when charData has a free slot.
 */
using UnityEngine;

public class MenuGuild : MonoBehaviour {

	private telretia2DScript telretia;
	private gmScript gmscript;
	private GameObject textbox;
	
	[SerializeField] private GameObject tutorialentry;
	[SerializeField] private GameObject tutorialteam;
	[SerializeField] private GameObject tutorialexit;

	// 初期化
	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();
		
		textbox = Instantiate(gmscript.winText);
		textbox.transform.parent = this.gameObject.transform;
		
		// tutorial mark
		if(GameObject.Find("tutorialmark(Clone)") != null){
			// A marker left by an earlier menu is destroyed before the step chosen below may place
			// its own.
			Destroy(GameObject.Find("tutorialmark(Clone)"));
		}
		
		// Step to marker: 1 goes to the entry button, 2, 4 and 17 go to the team button, and 3
		// goes to the exit button. Step 5 shows text only, and any other step shows nothing.
		if(gmscript.playerData.tutorial == 1){
			gmscript.setTextbox(textbox,DataBaseText.getText("letscreatechar1",gmscript.systemData.language),DataBaseText.getText("letscreatechar2",gmscript.systemData.language),DataBaseText.getText("letscreatechar3",gmscript.systemData.language));
			GameObject tutorialmark = Instantiate(gmscript.tutorialmark);
			tutorialmark.transform.SetParent(tutorialentry.transform);
			// Scale 1 and anchored position (0,0) pin the marker to the anchor of the button it is
			// parented to.
			tutorialmark.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
			tutorialmark.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,0f);
		}else if(gmscript.playerData.tutorial == 2){
			gmscript.setTextbox(textbox,DataBaseText.getText("letseditteam",gmscript.systemData.language),"","");
			GameObject tutorialmark = Instantiate(gmscript.tutorialmark);
			tutorialmark.transform.SetParent(tutorialteam.transform);
			tutorialmark.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
			tutorialmark.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,0f);
		}else if(gmscript.playerData.tutorial == 3){
			gmscript.setTextbox(textbox,DataBaseText.getText("letsshopping",gmscript.systemData.language),"","");
			GameObject tutorialmark = Instantiate(gmscript.tutorialmark);
			tutorialmark.transform.SetParent(tutorialexit.transform);
			tutorialmark.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
			tutorialmark.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,0f);
		}else if(gmscript.playerData.tutorial == 4){
			gmscript.setTextbox(textbox,DataBaseText.getText("letsequip3",gmscript.systemData.language),DataBaseText.getText("letsequip4",gmscript.systemData.language),"");
			GameObject tutorialmark = Instantiate(gmscript.tutorialmark);
			tutorialmark.transform.SetParent(tutorialteam.transform);
			tutorialmark.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
			tutorialmark.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,0f);
		}else if(gmscript.playerData.tutorial == 5){
			gmscript.setTextbox(textbox,DataBaseText.getText("letsdisarm1",gmscript.systemData.language),DataBaseText.getText("letsdisarm2",gmscript.systemData.language),"");
		}else if(gmscript.playerData.tutorial == 17){
			gmscript.setTextbox(textbox,DataBaseText.getText("letssetskill3",gmscript.systemData.language),DataBaseText.getText("letssetskill4",gmscript.systemData.language),"");
			GameObject tutorialmark = Instantiate(gmscript.tutorialmark);
			tutorialmark.transform.SetParent(tutorialteam.transform);
			tutorialmark.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
			tutorialmark.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,0f);
		}
	}
	
	// フレーム更新
	void Update () {
	
	}

	public void buttonEntry () {
		// The name and job are reset before the entry window opens, so it starts from an empty
		// name and job 1.
		gmscript.charname = "";
		gmscript.charjob = 1;
		bool searchzero = false;
		// searchzero is true if at least one charData slot is null. With every slot filled, only
		// the "ng" sound plays and no window opens.
		for(int i=0; i<gmscript.playerData.charData.Length; i++){
			if(gmscript.playerData.charData[i] == null){
				searchzero = true;
			}
		}
		if(searchzero){
			// The code is appended to the current windowMode rather than replacing it, so earlier
			// codes stay in the string when showWindow runs.
			gmscript.windowMode += "Ipn";
			gmscript.showWindow(this.gameObject);
		}else{
			gmscript.playSe("ng");
		}
	}

	public void buttonExit () {
		// backWinstr runs before showWindow, so showWindow sees the windowMode as changed by
		// backWinstr.
		gmscript.backWinstr();
		gmscript.showWindow(this.gameObject);
	}

	public void buttonSkill () {
		gmscript.windowMode += "Ssc";
		gmscript.showWindow(this.gameObject);
	}

	public void buttonTeam () {
		gmscript.windowMode += "Ctm";
		gmscript.showWindow(this.gameObject);
	}

	public void buttonChar () {
		gmscript.windowMode += "Sic";
		gmscript.showWindow(this.gameObject);
	}

	public void buttonItem () {
		gmscript.windowMode += "Uim";
		gmscript.showWindow(this.gameObject);
	}

	public void buttonEvent () {
		gmscript.windowMode += "Uei";
		gmscript.showWindow(this.gameObject);
	}

	public void buttonJob () {
		gmscript.windowMode += "Sjc";
		gmscript.showWindow(this.gameObject);
	}

	public void buttonHelp () {
		// Opens the guild section of the external help page.
		Application.OpenURL("http://help.example/dungeonrpg/help_jp#guild");
	}
}
