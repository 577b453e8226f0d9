/*
 * Runs the ending sequence and the return to the title from one script shared by several objects.
 * On the "Ending(Clone)" object it waits, starts the ending BGM, then spawns a name text and a
 * body text for each endingroll1 entry at fixed intervals, and at the end enables input and spawns
 * the click prompt. On an object named "touch", a touch while gmscript.isCommand is true switches
 * to the title screen.
 */
using UnityEngine;

public class endingScript : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	
	public GameObject endingrollPrefab1; //名前用
	public GameObject endingrollPrefab2; //テキスト用
	public GameObject endingrollPrefab3; //クリック用
	public string[] endingroll1;
	public string[] endingroll2;
	bool isbgm;
	bool istext;
	int textnum;
	int count;
	
	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		
		textnum = 0;
		count = 50;
		// Only the main ending object drives the BGM and the text roll.
		if(gameObject.name == "Ending(Clone)"){
			isbgm = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// isCommand becomes true only after the last ending text, so the return to the title waits
		// for the roll to finish.
		if(telretia.getTouchDown(gameObject) && gmscript.isCommand && gameObject.name == "touch"){
			//戻る
			gmscript.windowMode = "Ttl";
			// These screens are faded out over 30 frames and the title prefab is shown.
			GameObject[] before = new GameObject[5]{GameObject.Find("EndingRoll3(Clone)"), GameObject.Find("Ending(Clone)"),
				GameObject.Find("Dungeon(Clone)"), GameObject.Find("Screen(Clone)"), GameObject.Find("Team(Clone)")};
			int delfadeF = 30;
			GameObject[] after = new GameObject[1]{gmscript.titlePrefab};
			int wait1 = 0;
			string bgm1 = null;
			GameObject[] showscreen2 = null;
			int wait2 = 0;
			string bgm2 = null;
			GameObject[] delobj = new GameObject[0];
			gmscript.ShiftScreen(before, delfadeF, after, wait1, bgm1, showscreen2, wait2, bgm2, delobj, false, true);
		}
		if(isbgm){
			// Count runs from 50 down to -1, so the BGM starts about 52 updates after Start; the
			// first texts follow 32 updates later.
			if(count < 0){
				gmscript.playBGM("ending", false); //エンディング
				isbgm = false;
				istext = true;
				count = 30;
			}
			else{
				count --;
			}
		}
		if(istext){
			if(count < 0){
				// endingroll2 is indexed by the same counter, so it must be at least as long as
				// endingroll1.
				if(textnum < endingroll1.Length){
					GameObject text1 = Instantiate(endingrollPrefab1);
					text1.transform.GetComponent<TextMesh>().text = endingroll1[textnum];
					GameObject text2 = Instantiate(endingrollPrefab2);
					text2.transform.GetComponent<TextMesh>().text = endingroll2[textnum];
					textnum ++;
					// About 342 updates pass between entries.
					count = 340;
				}
				else{
					istext = false;
					gmscript.isCommand = true;
					GameObject text3 = Instantiate(endingrollPrefab3);
				}
			}
			else{
				count --;
			}
		}
	}
}
