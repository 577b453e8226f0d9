/*
 * Runs an entrance menu that lets the team leave town by one of two routes. On start it may attach
 * a text box and a tutorial marker, and it removes ijigenobj unless event flag 11 is set. Both
 * route buttons first check the team: at least one member must have getStatus(1) equal to 0, and
 * the item count must not exceed the team item limit. If a check fails, an "ng" sound and a
 * message are shown. If both pass, members get walk object names and the encounter count is set.
 * buttonSougen then shifts the screen to the dungeon, and buttonIjigen calls goIjigen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuEntrance : MonoBehaviour {
	
	private telretia2DScript telretia;
	private gmScript gmscript;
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

	[SerializeField]private GameObject tutorialsougen;
	[SerializeField]private GameObject ijigenobj;

	void Awake (){
		// Awake runs before any Start, so the scaling from the camera script is applied before the
		// first frame; Start looks the camera up again on its own.
		GameObject.Find ("Main Camera").GetComponent<telretia2DScript>().setScaling (this.gameObject);
	}

	// 初期化
	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();
		// The text box and tutorial marker are only set up when this object is an instantiated
		// clone with this exact name; the ijigenobj check below runs in every case.
		if(this.gameObject.name == "MenuEntrance(Clone)"){
			textbox = Instantiate(gmscript.winText);
			textbox.transform.parent = this.gameObject.transform;
			
			// tutorial mark
			if(GameObject.Find("tutorialmark(Clone)") != null){
				// A marker left by an earlier menu is removed before tutorial step 6 may place a
				// new one.
				Destroy(GameObject.Find("tutorialmark(Clone)"));
			}
			
			if(gmscript.playerData.tutorial == 6){
				gmscript.setTextbox(textbox,DataBaseText.getText("letssougen",gmscript.systemData.language),"","");
				GameObject tutorialmark = Instantiate(gmscript.tutorialmark);
				// The marker is parented to tutorialsougen, and scale 1 with anchored position
				// (0,0) puts it on that object's anchor whatever values the prefab had.
				tutorialmark.transform.SetParent(tutorialsougen.transform);
				tutorialmark.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
				tutorialmark.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,0f);
			}
		}

		// While eventflg[11] is 0 the ijigen button object is destroyed, so buttonIjigen can only
		// be pressed once that flag is nonzero.
		if(gmscript.playerData.eventflg[11] == 0) Destroy(ijigenobj);
	}

	void Update () {
	}

	public void buttonSougen () {
		gmscript.playSe("touch");
		bool nokori = false;
		// nokori becomes true if any non-null slot has getStatus(1) == 0, and empty slots are
		// skipped. For example, slots {status 2, null, status 0} give true because of the third
		// slot.
		for(int i=0; i<gmscript.playerData.teamData.Length; i++){
			if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0){
				nokori = true;
			}
		}
		if(nokori == false) {
			gmscript.playSe("ng");
			gmscript.setTextbox(null,DataBaseText.getText("daremoinai",gmscript.systemData.language),"","");
		}else if(gmscript.playerData.getItemNum() > gmscript.playerData.getTeamItemRemitNum()){
			gmscript.playSe("ng");
			gmscript.setTextbox(null,DataBaseText.getText("teambagover1",gmscript.systemData.language),DataBaseText.getText("teambagover2",gmscript.systemData.language),DataBaseText.getText("teambagover3",gmscript.systemData.language));

		}else{
			for(int i=0; i<gmscript.playerData.teamData.Length; i++){
				if(gmscript.playerData.teamData[i] != null){
					// Names follow slot indices even when there are gaps, so a member in slot 2
					// gets "WalkChar2" even if slot 1 is empty.
					gmscript.playerData.teamData[i].obj = "WalkChar" + i;
				}
			}
			gmscript.playerData.encountcount = gmscript.getEncountrate();
			gmscript.windowMode = "Dgn";
			gmscript.playerData.placeData = new int[]{0,0,19,3};
			if(GameObject.Find("Window") != null) Destroy(GameObject.Find("Window"));

			// tutorial
			if(gmscript.playerData.tutorial == 6) gmscript.playerData.tutorial = 7;
			if(gmscript.playerData.tutorial == 17) gmscript.playerData.tutorial = 18;

			// These fields become the ShiftScreen arguments. The town clone is removed with move
			// 30, the dungeon and team prefabs are shown after wait 20, and then the dungeon menu
			// chosen by buttontype is shown. Finally this menu and the WindowEntrance clone are
			// deleted, and null bgm values are passed in both phases.
			delscreen = new GameObject[]   {GameObject.Find("Town(Clone)")}; 
			move = 30;
			showscreen1 = new GameObject[] {gmscript.dungeonPrefab,gmscript.teamPrefab}; 
			wait1 = 20;
			bgm1 = null;
			showscreen2 = new GameObject[] {gmscript.menuDungeon[gmscript.systemData.buttontype]};
			wait2 = 0;
			bgm2 = null;
			delobj = new GameObject[]      {this.gameObject,GameObject.Find("WindowEntrance(Clone)")};
			
			gmscript.playSe("move");
			gmscript.ShiftScreen (delscreen, move, showscreen1, wait1, bgm1, showscreen2, wait2, bgm2, delobj, false, true);
		}
	}

	public void buttonIjigen(){
		gmscript.playSe("touch");
		bool nokori = false;
		for(int i=0; i<gmscript.playerData.teamData.Length; i++){
			if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0){
				nokori = true;
			}
		}
		if(nokori == false) {
			gmscript.playSe("ng");
			gmscript.setTextbox(null,DataBaseText.getText("daremoinai",gmscript.systemData.language),"","");
		}else if(gmscript.playerData.getItemNum() > gmscript.playerData.getTeamItemRemitNum()){
			gmscript.playSe("ng");
			gmscript.setTextbox(null,DataBaseText.getText("teambagover1",gmscript.systemData.language),DataBaseText.getText("teambagover2",gmscript.systemData.language),DataBaseText.getText("teambagover3",gmscript.systemData.language));
			
		}else{
			for(int i=0; i<gmscript.playerData.teamData.Length; i++){
				if(gmscript.playerData.teamData[i] != null){
					gmscript.playerData.teamData[i].obj = "WalkChar" + i;
				}
			}
			gmscript.playerData.encountcount = gmscript.getEncountrate();
			gmscript.windowMode = "Dgn";
			if(GameObject.Find("Window") != null) Destroy(GameObject.Find("Window"));
			
			// Unlike buttonSougen, this sets no placeData, tutorial step or screen arguments; the
			// transition is left to goIjigen(1,0).
			gmscript.goIjigen(1,0);
		}
	}

	public void buttonExit() {
		gmscript.backWinstr();
		gmscript.showWindow(this.gameObject);
	}

	public void buttonHelp() {
		// Opens the entrance section of the external help page through Application.OpenURL.
		Application.OpenURL("http://help.example/dungeonrpg/help_jp#entrance");
	}
}
