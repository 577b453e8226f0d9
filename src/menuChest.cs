/*
 * Plays out a timed attempt to disarm a chest trap. removeTrap starts it: it blocks commands
 * through gmscript.isCommand, zeroes the frame counter, sets isremove and shows a text box. Start
 * then places a balloon 2.5 units above the disarming character. Because Start reads gmscript,
 * which only removeTrap assigns, removeTrap must run before Start. Update advances the counter
 * once per frame, decides the outcome at 200 and closes the sequence after 300.
 */
using UnityEngine;

public class MenuChest : MonoBehaviour {
	
	private telretia2DScript telretia;
	
	private gmScript gmscript;
	
	private GameObject textbox;
	
	public GameObject baloon;
	
	private bool isremove=false;
	
	private int count;
	
	/// <summary>
	/// Trap number kept from a failed disarm so the closing check can still see it after the
	/// chest's trap is cleared; it is 0 after a success.
	/// </summary>
	private int trapno;

	void Awake () {
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent("telretia2DScript") as telretia2DScript;
		
		GameObject instbaloon = Instantiate(this.baloon);
		instbaloon.transform.parent = GameObject.Find("Team(Clone)").transform;
		Vector3 pos = GameObject.Find(gmscript.removeman.obj).transform.position;
		pos.y += 2.5f;
		instbaloon.transform.position = pos; 
	}
	
	// Update is called once per frame
	void Update () {
		if(isremove){
			// The closing step is skipped while trapno is 5 or 6; otherwise it restores commands,
			// pushes "Cim", opens the list with paging reset and removes the balloon and this
			// object.
			if(count > 300 && trapno != 5 && trapno != 6){//スクリプト終了
				Debug.Log(gmscript.charangechest.trap);
				gmscript.playSe("open");
				count=0;
				isremove=false;
				gmscript.isCommand=true;
				gmscript.windowMode += "Cim";
				gmscript.pagemax = 0;
				gmscript.page = 0;
				Instantiate(gmscript.menuList);
				Destroy(GameObject.Find("Baloon_chest(Clone)").gameObject);
				Destroy(this.gameObject);
			}
			if(count == 200){
				int dex = gmscript.removeman.getDex();
				if(gmscript.removeman.job==5){
					dex *= 2;
				}
				// Random.Range on ints excludes the upper bound, so the roll is 0 to traplv-1 and
				// fails only when above dex. For example, dex 10 doubled to 20 by job 5 against
				// traplv 30 fails on rolls 21 to 29, 9 times in 30.
				if(Random.Range(0,gmscript.charangechest.traplv) > dex ){//解除失敗
					gmscript.playSe("chestng");
					gmscript.setTextbox(textbox,
						DataBaseText.getText("trapfailed",gmscript.systemData.language)+DataBaseText.getText("trap"+gmscript.charangechest.trap,gmscript.systemData.language),"","");
					GameObject.Find("Baloon_chest(Clone)").transform.GetComponent<Animator>().Play("chest_failed");
					// Trap skills are looked up by id 8000 plus trap minus one, so trap 3 gives
					// "8002". The disarming character is both the user and the only target.
					SkillData skilldata = DataBase.getSkillDataId(""+ (8000+(gmscript.charangechest.trap-1)));
					CharData useman = gmscript.removeman;
					//効果処理
					UseSkillData[] userinfo = {new UseSkillData()};
					userinfo[0].useskill = skilldata;
					userinfo[0].user = useman;
					userinfo[0].target = new CharData[] {useman};
					userinfo[0].criticalrate = 0;
					//アニメーション付きでスキル発動処理
					GameObject instskill = Instantiate(gmscript.skillPrefab);
					instskill.GetComponent<useScript>().useSkill(userinfo,false);
					trapno = gmscript.charangechest.trap;
					gmscript.charangechest.trap=0;
					count++;
					
				}else{
					gmscript.playSe("chestok");
					gmscript.setTextbox(textbox,
						DataBaseText.getText("trapsuccess",gmscript.systemData.language),"","");
					GameObject.Find("Baloon_chest(Clone)").transform.GetComponent<Animator>().Play("chest_success");
					trapno = 0;
					gmscript.charangechest.trap=0;
					count++;
				}
			}else if(count == 20 || count == 40 || count == 120 || count == 140){
				gmscript.playSe("unlock");
				count++;
			}else{
				count++;
			}
			
		}
	}
	
	public void removeTrap(){
		GameObject.Find("GameManager").GetComponent<gmScript>().isCommand=false;
		count = 0;
		isremove = true;
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		textbox = Instantiate(gmscript.winText);
		textbox.transform.parent = this.gameObject.transform;
		gmscript.setTextbox(textbox,
			gmscript.removeman.name[0]+DataBaseText.getText("trapremoving",gmscript.systemData.language) ,"","");
	}
}
