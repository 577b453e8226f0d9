/*
 * Runs the battle command menu, with one script type on the menu root and on each command button.
 * The root ("MenuBattle(Clone)" or "MenuBattle1(Clone)") places a pointer beside the acting
 * character and a row marker for its team slot. It also places a balloon over every team member,
 * pet and enemy that has a status set, and chooses the position button's icon. A button touch then
 * starts an attack, defense, skill selection, position swap or escape through btlscript and
 * destroys the menu, which is the button's parent.
 */
using UnityEngine;

public class MenuBattle : MonoBehaviour {
	private telretia2DScript telretia;
	private gmScript gmscript;
	private btlScript btlscript;
	private MenuBattle bcmdscript;
	public GameObject iconyubi;
	public GameObject markchar;
	public GameObject baloon;
	public Texture[] iconpos;
	public bool isescape;
	private int count;

	void Awake(){
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}

	void Start(){
		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		btlscript=GameObject.Find("Battle(Clone)").GetComponent<btlScript>();
		bcmdscript=gameObject.GetComponent<MenuBattle>();
		isescape=false;
		count=0;
		// gmscript's touch counters are cleared whenever any menu object starts.
		gmscript.cheattouch=0;
		gmscript.ischecktouch=0;
		
		if(gameObject.name=="MenuBattle(Clone)" || gameObject.name=="MenuBattle1(Clone)"){
			GameObject yubiobj=Instantiate(iconyubi);
			Vector3 target=GameObject.Find(btlscript.actionchar.obj).transform.position;
			// The pointer sits 1.7 units left of and 0.5 above the acting character's object, and
			// it is parented to the menu so it goes with it.
			Vector3 pos=new Vector3(target.x-1.7f,target.y+0.5f,0);
			yubiobj.transform.position=pos;
			yubiobj.transform.parent=gameObject.transform;
			
			// The marker is created only if none remains; the position and escape commands destroy
			// it, and the other commands leave it in place.
			if(GameObject.Find("MarkInfo(Clone)")==null){
				GameObject mark=Instantiate(markchar);
				int elem=0;
				// elem ends as the last team slot holding the acting character's id, and it stays
				// 0 when none matches.
				for(int i=0;i<gmscript.playerData.teamData.Length;i++){
					if(gmscript.playerData.teamData[i]!=null && gmscript.playerData.teamData[i].id==btlscript.actionchar.id){
						
						elem=i;
					}
				}
				Rect inset=mark.transform.GetComponent<GUITexture>().pixelInset;
				// Each team slot sits 20 scaled pixels lower, e.g. slot 0 at 455 and slot 2 at 415
				// before scaling.
				inset.y=(460-(5+elem*20))*telretia.getScale();
				mark.transform.GetComponent<GUITexture>().pixelInset=inset;
			}
			
			for(int i=0;i<gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i]!=null){
					bool isStatus=false;
					// Status index 0 is not checked, so only entries from 1 upward put a balloon
					// over the character.
					for(int j=1;j<gmscript.playerData.teamData[i].status.Length;j++){
						if(gmscript.playerData.teamData[i].getStatus(j)!=0){
							isStatus=true;
						}
					}
					if(isStatus){
						GameObject baloonobj=Instantiate(baloon);
						baloonobj.name="baloonteam"+i;
						baloonobj.GetComponent<baloonScript>().chardata=gmscript.playerData.teamData[i];
						target=GameObject.Find(gmscript.playerData.teamData[i].obj).transform.position;
						Vector3 pos2=new Vector3(target.x,target.y+2,0);
						baloonobj.transform.position=pos2;
						baloonobj.transform.parent=gameObject.transform;
					}
				}
			}
			
			for(int i=0;i<gmscript.playerData.petData.Length;i++){
				if(gmscript.playerData.petData[i]!=null){
					bool isStatus=false;
					for(int j=1;j<gmscript.playerData.petData[i].status.Length;j++){
						if(gmscript.playerData.petData[i].getStatus(j)!=0){
							isStatus=true;
						}
					}
					if(isStatus){
						GameObject baloonobj=Instantiate(baloon);
						baloonobj.name="baloonpet"+i;
						baloonobj.GetComponent<baloonScript>().chardata=gmscript.playerData.petData[i];
						target=GameObject.Find(gmscript.playerData.petData[i].obj).transform.position;
						Vector3 pos2=new Vector3(target.x,target.y+2,0);
						baloonobj.transform.position=pos2;
						baloonobj.transform.parent=gameObject.transform;
					}
				}
			}
			
			for(int i=0;i<gmscript.playerData.enemyData.Length;i++){
				if(gmscript.playerData.enemyData[i]!=null){
					bool isStatus=false;
					for(int j=1;j<gmscript.playerData.enemyData[i].status.Length;j++){
						if(gmscript.playerData.enemyData[i].getStatus(j)!=0){
							isStatus=true;
						}
					}
					if(isStatus){
						GameObject baloonobj=Instantiate(baloon);
						baloonobj.name="baloonenemy"+i;
						baloonobj.GetComponent<baloonScript>().chardata=gmscript.playerData.enemyData[i];
						target=GameObject.Find(gmscript.playerData.enemyData[i].obj).transform.position;
						// Enemy balloons rise by size/1.5 above the enemy but never above 8, e.g.
						// y 5 and size 6 give 9, which is capped to 8.
						float spos=target.y+gmscript.playerData.enemyData[i].size/1.5f;
						if(spos>8.0f){
							spos=8.0f;
						}
						Vector3 pos2=new Vector3(target.x,spos,0);
						baloonobj.transform.position=pos2;
						baloonobj.transform.parent=gameObject.transform;
					}
				}
			}
			
			CharData actChar=btlscript.actionchar;
			// The button shows the position to switch to, and any other pos clears it.
			if(actChar.pos==0){
				GameObject.Find("button_pos").transform.GetComponent<GUITexture>().texture=iconpos[1];
			}
			else if(actChar.pos==1){
				GameObject.Find("button_pos").transform.GetComponent<GUITexture>().texture=iconpos[0];
			}
			else{
				GameObject.Find("button_pos").transform.GetComponent<GUITexture>().texture=null;
			}
		}
	}

	void Update () {
		if(telretia.getTouchDown(gameObject)==true&&gmscript.isCommand==true){
			if(gameObject.name=="button_damage"){
				gmscript.playSe("touch");
				bool iskusarou=false;
				CharData akun=btlscript.actionchar;
				// If any equipped item's askill has target 4, the enemy menu opens with "Sde"
				// pushed; otherwise actionAttack runs at once with a null target.
				for(int i=0;i<akun.eq.Length;i++){
					ItemData akudata=gmscript.playerData.getItemDataId(akun.eq[i]);
					if(DataBase.getSkillDataId(akudata.askill).target==4){
						iskusarou=true;
					}
				}
				if(iskusarou){
					gmscript.windowMode+="Sde";
					GameObject.Instantiate(gmscript.menuEnemy);
				}
				else{
					btlscript.actionAttack(null);
				}
				
				Destroy(GameObject.Find("iconYubi(Clone)"));
				Destroy(gameObject.transform.parent.gameObject);
			}
			
			if(gameObject.name=="button_defense"){
				// Defense is cast as skill "0900" by the acting character, with a one-slot empty
				// target array and criticalrate 0, through a new skill object.
				UseSkillData[] useSkillData=new UseSkillData[1];
				useSkillData[0]=new UseSkillData();
				useSkillData[0].useskill=DataBase.getSkillDataId("0900");
				useSkillData[0].user=btlscript.actionchar;
				useSkillData[0].target=new CharData[1];
				useSkillData[0].criticalrate=0;
				GameObject skill=Instantiate(gmscript.skillPrefab);
				skill.GetComponent<useScript>().useSkill(useSkillData,true);
				Destroy(GameObject.Find("iconYubi(Clone)"));
				Destroy(gameObject.transform.parent.gameObject);
			}
			
			if(gameObject.name=="button_useskill"){
				CharData akun=btlscript.actionchar;
				// Statuses 8 and 9 block skill use with the ng sound.
				if(akun.getStatus(8)!=0 || akun.getStatus(9)!=0){
					gmscript.playSe("ng");
					return;
				}
				
				gmscript.playSe("touch");
				// Page counters are reset before the skill list opens with "Usk" pushed.
				gmscript.pagemax=0;
				gmscript.page=0;
				gmscript.windowMode+="Usk";
				GameObject.Instantiate(gmscript.menuList);
				Destroy(GameObject.Find("iconYubi(Clone)"));
				Destroy(gameObject.transform.parent.gameObject);
			}
			
			if(gameObject.name=="button_pos"){
				gmscript.playSe("touch");
				CharData actChar=btlscript.actionchar;
				// Switching from 0 to 1 moves the character's object one unit down, and switching
				// back to 0 moves it one unit up. startAction then runs before the marker, pointer
				// and menu are removed.
				if(actChar.pos==0){
					actChar.pos=1;
					GameObject obj=GameObject.Find(actChar.obj);
					Vector3 vec=obj.transform.position;
					vec.y=vec.y-1.0f;
					obj.transform.position=vec;
				}
				else if(actChar.pos==1){
					actChar.pos=0;
					GameObject obj=GameObject.Find(actChar.obj);
					Vector3 vec=obj.transform.position;
					vec.y=vec.y+1.0f;
					obj.transform.position=vec;
				}
				btlscript.startAction();
				Destroy(GameObject.Find("MarkInfo(Clone)"));
				Destroy(GameObject.Find("iconYubi(Clone)"));
				Destroy(gameObject.transform.parent.gameObject);
			}
			
			if(gameObject.name=="button_escape"){
				gmscript.playSe("move");
				// All four WalkChar sprites turn with turnWalk(2) before the escape is judged.
				GameObject.Find("WalkChar0").GetComponent<walkScript>().turnWalk(2);
				GameObject.Find("WalkChar1").GetComponent<walkScript>().turnWalk(2);
				GameObject.Find("WalkChar2").GetComponent<walkScript>().turnWalk(2);
				GameObject.Find("WalkChar3").GetComponent<walkScript>().turnWalk(2);
				Destroy(GameObject.Find("MarkInfo(Clone)"));
				Destroy(GameObject.Find("iconYubi(Clone)"));
				Destroy(gameObject.transform.parent.gameObject);
				// judge drops by 20 per escapenum, e.g. 0 gives 60 and 2 gives 20.
				int judge=60-gmscript.playerData.escapenum*20;
				btlscript.actionEscape(judge);
			}
		}
	}
}
