/*
 * Runs the title screen. After a three-second wait and any language selection it enables the start
 * logo, and the first touch loads the save, repairs the loaded player data and hands off to the
 * town or dungeon. Start launches showLogo, which sets isstart; Update polls the mouse, and
 * touchstart acts only while isstart is true, so it runs once. touchstart normalizes money and
 * item names and fills missing chests and automap slots. gamestart then picks the scene from
 * placeData and calls gmScript.ShiftScreen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;   // Transform系エクステンドメソッド

public class MenuTitle : MonoBehaviour {
	gmScript gmscript;
	[SerializeField] Sprite[] LogoImage;
	[SerializeField] Image TitleLogo;
	[SerializeField] GameObject StartLogo;
	[SerializeField] GameObject LoadingLogo;
	[SerializeField] Text version;
	/// <summary>
	/// Gate for touchstart: it stays false until showLogo finishes and is cleared on the first
	/// accepted touch.
	/// </summary>
	bool isstart;
	
	void Start(){
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();	
		version.text = gmscript.gameVersion;
		StartCoroutine(showLogo());
		isstart = false;
	}

	void Update(){
		// GetMouseButton is true on every frame the button is held, so the isstart gate is what
		// makes a long press act only once.
		if(Input.GetMouseButton(0)){
			touchstart();
		}
	}
	
	IEnumerator showLogo(){
		yield return new WaitForSeconds(3f);	// 3秒待って
		if(GameObject.Find("loading(Clone)") != null){
			Destroy(GameObject.Find("loading(Clone)"));	// ローディング画面を削除
		}
		while(GameObject.Find("MenuLanguage(Clone)") != null) yield return null;	// 言語選択を待つ

		gmscript.windowMode = "Wtc";
		gmscript.playBGM("title",true);
		// The logo sprite is picked by language index, so LogoImage needs one entry per language
		// value.
		TitleLogo.sprite = LogoImage[gmscript.systemData.language];
		StartLogo.SetActive(true);   
		LoadingLogo.SetActive(false);
		isstart = true;
	}
	
	public void touchstart(){
		if(isstart){
			isstart = false;
			gmscript.playSe("start");
			gmscript.stopBGM();
			gmscript.windowMode = "Stt";
			gmscript.LoadPlayerdata();	// プレイヤーデータロード
			
			// お金不正防止
			if(gmscript.playerData.getMoney() < 0){
				int mon = gmscript.playerData.getMoney() * -1;
				if(mon > 99999999) mon = 99999999;			// 99999999Gまで
				gmscript.playerData.setMoney(mon);
			}
			
			// 不正鑑定防止
			for(int ii=0;ii<gmscript.playerData.itemData.Length;ii++){
				ItemData data = gmscript.playerData.itemData[ii];
				if(data != null){
					string item_name = data.name[0];
					int quality = 0;
					// A name such as "Sword+3" becomes "Sword" with quality 3. Because the check
					// is n > 0, names without a "+" or starting with one stay untouched, and the
					// text after the first "+" must parse as an int.
					int n = data.name[0].IndexOf("+");
					if(n > 0){
						item_name = data.name[0].Substring(0,n);
						quality = int.Parse(data.name[0].Substring(n+1,data.name[0].Length-n-1));
						gmscript.playerData.itemData[ii].name[0] = item_name;
						gmscript.playerData.itemData[ii].quality = quality;
					}
				}
			}
			// 不正鑑定防止
			for(int ii=0;ii<gmscript.playerData.kinkoData.Length;ii++){
				ItemData data = gmscript.playerData.kinkoData[ii];
				if(data != null){
					string item_name = data.name[0];
					int quality = 0;
					int n = data.name[0].IndexOf("+");
					if(n > 0){
						item_name = data.name[0].Substring(0,n);
						quality = int.Parse(data.name[0].Substring(n+1,data.name[0].Length-n-1));
						gmscript.playerData.kinkoData[ii].name[0] = item_name;
						gmscript.playerData.kinkoData[ii].quality = quality;
					}
				}
			}
			
			// 固定チェスト生成
			TextAsset chestjson = Resources.Load ("DataChest") as TextAsset;
			ChestData[] chests = JsonMapper.ToObject<ChestData[]>(chestjson.text);
			for(int ii=0;ii<chests.Length;ii++){
				if(gmscript.playerData.fixChest[ii] == null){
					gmscript.playerData.fixChest[ii] = chests[ii];
					gmscript.playerData.fixChest[ii].itemdata = new ItemData[gmscript.playerData.fixChest[ii].itemid.Length];
					for(int jj=0;jj<gmscript.playerData.fixChest[ii].itemid.Length;jj++){
						// An entry of "0000" leaves its itemdata slot null; every other id is
						// looked up and its jg is set to 0.
						if(gmscript.playerData.fixChest[ii].itemid[jj] != "0000"){
							gmscript.playerData.fixChest[ii].itemdata[jj] = DataBase.getItemDataId(gmscript.playerData.fixChest[ii].itemid[jj]);
							if(gmscript.playerData.fixChest[ii].itemdata[jj] == null)Debug.LogError(gmscript.playerData.fixChest[ii].itemid[jj] + " 該当するアイテムIDなし");
							gmscript.playerData.fixChest[ii].itemdata[jj].jg = 0;
						}
					}
				}
			}
			
			// auto_n is a flat index over every floor of every dungeon in order; with 3 floors in
			// dungeon 0, dungeon 1 floor 0 maps to slot 3. The three automap arrays share this
			// index, and each missing slot gets a 400-entry record array.
			int auto_n = 0;
			for(int dungeon=0;dungeon<DataBase.dungeonData.Length;dungeon++){
				for(int floor=0;floor<DataBase.dungeonData[dungeon].floorData.Length;floor++){
					if(gmscript.playerData.automap[auto_n] == null){
						Debug.Log("オートマップ再定義");
						gmscript.playerData.automap[auto_n] = new AutoMapData();
						gmscript.playerData.automap[auto_n].dungeon = dungeon;
						gmscript.playerData.automap[auto_n].floor = floor;
						gmscript.playerData.automap[auto_n].maprecord = new MapRecord[400];
					}
					if(gmscript.playerData.automap_onetime[auto_n] == null){
						gmscript.playerData.automap_onetime[auto_n] = new AutoMapData();
						gmscript.playerData.automap_onetime[auto_n].dungeon = dungeon;
						gmscript.playerData.automap_onetime[auto_n].floor = floor;
						gmscript.playerData.automap_onetime[auto_n].maprecord = new MapRecord[400];
					}
					if(gmscript.playerData.automap_mark[auto_n] == null){
						gmscript.playerData.automap_mark[auto_n] = new AutoMapData();
						gmscript.playerData.automap_mark[auto_n].dungeon = dungeon;
						gmscript.playerData.automap_mark[auto_n].floor = floor;
						gmscript.playerData.automap_mark[auto_n].maprecord = new MapRecord[400];
					}
					auto_n+=1;
				}
			}
			
			StartCoroutine(gamestart());
		}
	}
	
	IEnumerator gamestart(){
		yield return null;	// この行がないとエラーになる
		
		// 表示するオブジェクト
		GameObject[] showscreen1;		// 街
		string bgm1;
		GameObject[] showscreen2;		// 入場メニュー
		// A placeData[0] of -1 starts in town with the town BGM. Any other value starts in the
		// dungeon, adding the team prefab and the dungeon menu chosen by buttontype, with no BGM
		// set here.
		if(gmscript.playerData.placeData[0] == -1){
			gmscript.windowMode = "Twn";
			showscreen1 = new GameObject[]{gmscript.townPrefab};		// 街
			bgm1 = "town";
			showscreen2 = new GameObject[]{gmscript.menuTown};			// 街メニュー
		}else{
			gmscript.windowMode = "Dgn";
			showscreen1 = new GameObject[]{gmscript.dungeonPrefab,gmscript.teamPrefab};	// ダンジョン
			bgm1 = null;
			showscreen2 = new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]};	// ダンジョンメニュー
		}
		
		GameObject[] delscreen = new GameObject[]{GameObject.Find("Title(Clone)")};	// 消すオブジェクト
		int move = 30;		// 背景移動
		int wait1 = 0;		// シャッターボタンが消えて、新しいシャッター画面を表示するまで
		int wait2 = 20;		// 新しいシャッター画面が完了するまで
		string bgm2 = null;	// ここで設定してもBGMは再生されない（UIシーンが終わるまでずれるので）
		GameObject[] delobj = new GameObject[]{GameObject.Find("logo"),GameObject.Find("button_start")};	// 新しいシーン画面が完了してから消えるオブジェクト
		gmscript.ShiftScreen(delscreen,move,showscreen1,wait1,bgm1,showscreen2,wait2,bgm2,delobj,false,false);	// シャッターを閉める⇒メニューボタンで開く様にする
	}
}
