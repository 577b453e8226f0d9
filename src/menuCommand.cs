/*
 * Drives menu buttons and the window changes they cause. gmScript.windowMode is built by appending
 * three-letter codes, so its last three characters name the current window. A button reacts either
 * to a mouse click resolved by a 2D physics hit test, which dispatches its buttonid through
 * TouchEvent, or to telretia's touch check for objects named button, button_useskill or
 * button_cancel. Both paths are ignored while gmscript.isCommand is false. Either path updates
 * windowMode and calls showWindow, which opens the menu for the new code and destroys the menu
 * that held the button.
 */
using UnityEngine;

public class MenuCommand : MonoBehaviour {
	
	private telretia2DScript telretia;
	
	private gmScript gmscript;
	
	public string buttonid;
	
	void Awake () {
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent("telretia2DScript") as telretia2DScript;
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)&& gmscript.isCommand){
			Vector2 touchPos= (Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			Collider2D hit = Physics2D.OverlapPoint(touchPos);
			if(hit){
				GameObject obj = hit.gameObject;
				// Every MenuCommand runs this on the same click, so the single collider from
				// OverlapPoint is compared with this instance, and only the touched button
				// dispatches.
				if(obj.GetComponent<MenuCommand>() == this){
					
					this.TouchEvent(obj.GetComponent<MenuCommand>().buttonid);
				}
				
			}
		}
		
		if(telretia.getTouchDown(this.gameObject) && gmscript.isCommand){
			if(this.gameObject.name == "button"){
				gmscript.windowMode += buttonid;
				showWindow(this.gameObject.transform.parent.gameObject);
				
			}
			if(this.gameObject.name == "button_useskill"){
				gmscript.windowMode += buttonid;
				showWindow(this.gameObject.transform.parent.gameObject);
				
			}
			if(this.gameObject.name == "button_cancel"){
				// Leaving a window whose code is "Rmc" or "Cim" replays the dungeon music for
				// placeData[0] before the code is popped.
				if(gmscript.getWinstr() == "Rmc" || gmscript.getWinstr() == "Cim"){
					GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>().playDungeonBgm(gmscript.playerData.placeData[0]);
				}
				gmscript.backWinstr();
				showWindow(this.gameObject.transform.parent.gameObject);
				
			}
		}
		
	}
	
	private void TouchEvent(string id){
		switch(id){
			case "cheat":
				// Only the object named Cheat counts touches. The code window opens on exactly the
				// tenth touch, and the setting and battle menus are removed directly rather than
				// through showWindow.
				if(this.gameObject.name == "Cheat"){
					gmscript.cheattouch++;
					if(gmscript.cheattouch == 10){
						gmscript.windowMode += "Cht";
						Instantiate(gmscript.menuCoad);
						if(GameObject.Find("MenuSetting(Clone)")){
							Destroy(GameObject.Find("MenuSetting(Clone)"));
						}
						if(GameObject.Find("MenuBattle(Clone)")){
							Destroy(GameObject.Find("MenuBattle(Clone)"));
						}
					}
				}
				break;
			case "azukeru":
					gmscript.windowMode += "Kii";
					showWindow(this.gameObject.transform.parent.gameObject);		
				break;
			case "hikidasu":
				gmscript.windowMode += "Koi";
				showWindow(this.gameObject.transform.parent.gameObject);
				break;
			case "cure":
				gmscript.windowMode += "Scc";
				showWindow(this.gameObject.transform.parent.gameObject);
				break;
			case "buyweapon":
				gmscript.windowMode += "Bim";
				showWindow(this.gameObject.transform.parent.gameObject);
				// category, pagemax and page are set after showWindow has instantiated the list.
				// Instantiate runs only Awake at once, so the new menu's Start and later frames
				// see these values. Here "0" is weapon, "1" armor, "2" shield, "3" accessory and
				// "4" item.
				gmscript.category = "0";
				gmscript.pagemax = 0;
				gmscript.page = 0;
				break;
			case "buyshield":
				gmscript.windowMode += "Bim";
				showWindow(this.gameObject.transform.parent.gameObject);
				gmscript.category = "2";
				gmscript.pagemax = 0;
				gmscript.page = 0;
				break;
			case "buyarmor":
				gmscript.windowMode += "Bim";
				showWindow(this.gameObject.transform.parent.gameObject);
				gmscript.category = "1";
				gmscript.pagemax = 0;
				gmscript.page = 0;
				break;
			case "buyaccessory":
				gmscript.windowMode += "Bim";
				showWindow(this.gameObject.transform.parent.gameObject);
				gmscript.category = "3";
				gmscript.pagemax = 0;
				gmscript.page = 0;
				break;
			case "buyitem":
				gmscript.windowMode += "Bim";
				showWindow(this.gameObject.transform.parent.gameObject);
				gmscript.category = "4";
				gmscript.pagemax = 0;
				gmscript.page = 0;
				break;
			case "sell":
				gmscript.windowMode += "Sim";
				showWindow(this.gameObject.transform.parent.gameObject);
				gmscript.pagemax = 0;
				gmscript.page = 0;
				break;
			case "judg":
				gmscript.windowMode += "Jim";
				showWindow(this.gameObject.transform.parent.gameObject);
				gmscript.category = "4";
				gmscript.pagemax = 0;
				gmscript.page = 0;
				break;
			case "changingroom":
				gmscript.windowMode += "Sei";
				showWindow(this.gameObject.transform.parent.gameObject);
				break;
			case "modify":
				gmscript.windowMode += "Smi";
				showWindow(this.gameObject.transform.parent.gameObject);
				gmscript.pagemax = 0;
				gmscript.page = 0;
				break;
			// Exit calls backWinstr instead of appending, then reopens whatever code is left at
			// the tail.
			case "exit":	
				gmscript.backWinstr();
				showWindow(this.gameObject.transform.parent.gameObject);		
				break;
			case "Stc":
				gmscript.windowMode += "Stc";
				showWindow(this.gameObject.transform.parent.gameObject);		
				break;
		}
	}
	
	/// <summary>
	/// Opens the menu named by the last three characters of windowMode, then destroys delmenu even
	/// when no code matches or the name menu is refused. windowMode must hold at least three
	/// characters or Substring throws. The cancel button plays "cancel"; every other button plays
	/// "touch".
	/// </summary>
	public void showWindow(GameObject delmenu){
		string tail = gmscript.windowMode.Substring(gmscript.windowMode.Length -3,3);
		
		if(this.gameObject.name != "button_cancel"){
			gmscript.playSe("touch");
		}else{
			gmscript.playSe("cancel");
		}
		
		if(tail == "Twn"){//タウン
			Instantiate(gmscript.menuTown);

		}
		if(tail == "Dgn"){//ダンジョン
			// Dungeon, battle and map menus come in variants, with systemData.buttontype used as
			// the index into the prefab array.
			Instantiate(gmscript.menuDungeon[gmscript.systemData.buttontype]);
		}
		if(tail == "Btl"){//普通の戦闘
			Instantiate(gmscript.menuBattle[gmscript.systemData.buttontype]);
		}
		if(tail == "Bar"){//酒場
			Instantiate(gmscript.menuGuild);
		}
		if(tail == "Inn"){//宿屋
			// Codes that open a paged list reset pagemax and page to 0 first, so the new list
			// starts on its first page. Shp also clears category.
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuInn);

		}
		if(tail == "Cln"){//診療所
			Instantiate(gmscript.menuClinic);
		}
		if(tail == "Shp"){//販売店
			gmscript.category = "";
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuShop);
		}
		if(tail == "Ent"){//入り口
			Instantiate(gmscript.menuEntrance);
		}
		if(tail == "Stg"){//設定
			Instantiate(gmscript.menuSetting);
		}
		// A new character may be named only while some charData slot is null. With every slot
		// filled, the "ng" sound plays and nothing opens, though delmenu is still destroyed.
		if(tail == "Ipn"){
			bool empty = false;
			for (int i = 0; i < gmscript.playerData.charData.Length; i++){
				if(gmscript.playerData.charData[i] == null){
					empty = true;
				}
			}
			if(empty){
				Instantiate(gmscript.menuName);
			}else{
				gmscript.playSe("ng");
			}
		}
		if(tail == "Sic"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Stc"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Sjc"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Ich"){
			Instantiate(gmscript.menuChar);
		}
		if(tail == "Scc"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Ssc"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Iiu"){
			Instantiate(gmscript.menuItem);
		}
		if(tail == "Iie"){
			Instantiate(gmscript.menuItem);
		}
		if(tail == "Iib"){
			Instantiate(gmscript.menuItem);
		}
		if(tail == "Iis"){
			Instantiate(gmscript.menuItem);
		}
		if(tail == "Iic"){
			Instantiate(gmscript.menuItem);
		}
		if(tail == "Bim"){
			Instantiate(gmscript.menuList);
		}
		if(tail == "Sim"){
			Instantiate(gmscript.menuList);
		}
		if(tail == "Eim"){
			Instantiate(gmscript.menuList);
		}
		if(tail == "Smi"){
			Instantiate(gmscript.menuList);
		}
		if(tail == "Smo"){
			Instantiate(gmscript.menuList);
		}
		if(tail == "Sei"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Uim"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Dim"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Kii"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Koi"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Cim"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Jim"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Uei"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Usk"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuList);
		}
		if(tail == "Ctm"){
			gmscript.pagemax = 0;
			gmscript.page = 0;
			Instantiate(gmscript.menuTeam);
		}
		if(tail == "Sde"){
			Instantiate(gmscript.menuEnemy);
		}
		if(tail == "Cmp"){//キャンプを行った オブジェクト削除順に注意
			
			if(GameObject.Find("MenuMap(Clone)") != null){
				Destroy(GameObject.Find("MenuMap(Clone)"));
			}
			Destroy(gmscript.arrow);
			GameObject.Find("WalkChar0").GetComponent<walkScript>().turnWalk(2);
			GameObject.Find("WalkChar1").GetComponent<walkScript>().turnWalk(3);
			GameObject.Find("WalkChar2").GetComponent<walkScript>().turnWalk(0);
			GameObject.Find("WalkChar3").GetComponent<walkScript>().turnWalk(1);
       	 Instantiate(gmscript.menuCamp);
		}
		if(tail == "Map"){
        	GameObject instmap = Instantiate(gmscript.menuMap[gmscript.systemData.buttontype]);
			// Renaming fixes the name as MenuMap(Clone) whichever buttontype variant was used,
			// since that is the name the Cmp branch looks up.
			instmap.name = "MenuMap(Clone)";
		}
		if(tail == "Cdg"){
			Instantiate(gmscript.menuChest);
		}
		
		Destroy(delmenu);
	}
}
