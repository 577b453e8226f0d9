/*
 * Runs an inn menu. Start clears a loading screen and any tutorial marker, advances tutorial step
 * 15 to 16, and shows the three-line inn comment. buttonStay needs a member with getStatus(1)
 * equal to 0. It plays the inn music and shifts the screen to a fresh inn menu. Each such member
 * then gets its level and job level raised, with HP and SP refilled. gmscript flags record whether
 * anyone gained a level. buttonStock and buttonTake append their codes to windowMode.
 */
using UnityEngine;

public class MenuInn : MonoBehaviour {

	private telretia2DScript telretia;
	private gmScript gmscript;

	private MenuInn innscript;

	private GameObject textbox;
	private GameObject[] delscreen; 
	private int		move;
	private GameObject[] showscreen1; 
	private int	wait1;
	private string bgm1;
	private GameObject[] showscreen2;
	private int		wait2;
	private string bgm2;
	private GameObject[] delobj;

	public int sleepmode;
	private int count;
	private int count_max;
	private bool lvupchar;

	void Awake (){
		GameObject.Find ("Main Camera").GetComponent<telretia2DScript>().setScaling (this.gameObject);
	}

	// 初期化
	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();

		// A loading screen left from the previous scene is removed once this menu starts.
		if(GameObject.Find ("loading(Clone)") != null) Destroy(GameObject.Find ("loading(Clone)"));

		textbox = Instantiate(gmscript.winText);
		textbox.transform.parent = this.gameObject.transform;

		// tutorial mark
		if(GameObject.Find("tutorialmark(Clone)") != null){
			Destroy(GameObject.Find("tutorialmark(Clone)"));
		}

		if(gmscript.playerData.tutorial == 15) gmscript.playerData.tutorial = 16;

		gmscript.setTextbox(textbox,DataBaseText.getText("inncomment0",gmscript.systemData.language),
		                            DataBaseText.getText("inncomment1",gmscript.systemData.language),
		                            DataBaseText.getText("inncomment2",gmscript.systemData.language));
	}
	
	// フレーム更新
	void Update () {
		if(telretia.getTouchDown(this.gameObject) && gmscript.isCommand == true){

		}
	}

	public void buttonExit () {
		gmscript.backWinstr();
		gmscript.showWindow(this.gameObject);
	}

	public void buttonStay () {

		// Same team check as the entrance menu: at least one non-null member with getStatus(1) ==
		// 0 is required.
		bool nokori = false;
		for(int i=0; i<gmscript.playerData.teamData.Length; i++){
			if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0){
				nokori = true;
			}
		}
		if(nokori == false) {
			gmscript.playSe("ng");
			gmscript.setTextbox(null,DataBaseText.getText("daremoinai",gmscript.systemData.language),"","");
            
        }else{
            
            gmscript.playSe("touch");

			gmscript.playBGM("inn",false);

			// delscreen and showscreen2 are one-element arrays whose only entry is null.
			delscreen = new GameObject[1]; 
			move = 30;
			showscreen1 = new GameObject[] {gmscript.menuInn}; 
			// The new inn menu stays for 340 frames of wait before the "town" music is set.
			wait1 = 340;
			bgm1 = "town";
			showscreen2 = new GameObject[1];
			wait2 = 0;
			bgm2 = null;
			delobj = new GameObject[]      {GameObject.Find("MenuInn(Clone)")};
			gmscript.ShiftScreen (delscreen, move, showscreen1, wait1, bgm1, showscreen2, wait2, bgm2, delobj,true,true);
			
			// Both flags are cleared before the loop, so they only reflect this stay.
			gmscript.lvupchar1 = false;
			gmscript.lvupchar2 = false;
			for(int i=0; i<gmscript.playerData.teamData.Length; i++){
				// Members failing the status check are skipped entirely: they get no level-up and
				// no HP or SP restore.
				if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0){
					gmscript.playerData.teamData[i].lvupinfo1 = gmscript.playerData.teamData[i].upLevel();
					gmscript.playerData.teamData[i].lvupinfo2 = gmscript.playerData.teamData[i].upJobLevel();
					gmscript.playerData.teamData[i].setHp(gmscript.playerData.teamData[i].getMaxHp());
					gmscript.playerData.teamData[i].setSp(gmscript.playerData.teamData[i].getMaxSp());
					// A positive upLevel or upJobLevel result sets the matching flag. If one
					// member returns 1 and the others 0, lvupchar1 is true.
					if(gmscript.playerData.teamData[i].lvupinfo1 > 0) gmscript.lvupchar1 = true;
					if(gmscript.playerData.teamData[i].lvupinfo2 > 0) gmscript.lvupchar2 = true;
				}
			}
		}
	}

	public void buttonStock () {
		// Appends "Kii" to the current windowMode before showWindow; buttonTake does the same with
		// "Koi".
		gmscript.windowMode += "Kii";
		gmscript.showWindow(this.gameObject);
	}

	public void buttonTake () {
		gmscript.windowMode += "Koi";
		gmscript.showWindow(this.gameObject);
	}

	public void buttonHelp () {
		Application.OpenURL("http://help.example/dungeonrpg/help_jp#inn");
	}
}
