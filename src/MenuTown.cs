/*
 * Sets up the town menu each time it starts and turns its buttons into window switches. Start
 * resets per-trip player state, rebuilds the one-time automap and shows a tutorial or random
 * message in a new textbox; on mobile it may replace itself with the review prompt. Each building
 * button appends its own code to gmScript.windowMode and calls showWindow, so the mode string
 * grows with every step in. The help and download buttons only open external pages.
 */
using UnityEngine;
using DG.Tweening;   // Transform系エクステンドメソッド

public class MenuTown : MonoBehaviour {
	// 宣言
	telretia2DScript telretia;
	gmScript gmscript;
	GameObject textbox;
	[SerializeField] GameObject tutorialguild;
	[SerializeField] GameObject tutorialclinic;
	[SerializeField] GameObject tutorialsetting;
	[SerializeField] GameObject tutorialshop;
	[SerializeField] GameObject tutorialgate;
	
	void Awake(){
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}
	
	// Use this for initialization
	void Start() {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		
		// Per-trip values are cleared here so that a new dungeon entry starts from zero.
		gmscript.playerData.escapenum = 0;

		// Town input starts enabled and no character is selected; "-1" is the empty value for
		// selectcharid.
		gmscript.isCommand = true;
		gmscript.selectcharid = "-1";	// キャラID初期化
		
		// 簡易オートマップ再定義（不具合対処）
		int auto_n = 0;
		for(int dungeon=0;dungeon<DataBase.dungeonData.Length;dungeon++){
			for(int floor=0;floor<DataBase.dungeonData[dungeon].floorData.Length;floor++){
				gmscript.playerData.automap_onetime[auto_n] = new AutoMapData();
				gmscript.playerData.automap_onetime[auto_n].dungeon = dungeon;
				gmscript.playerData.automap_onetime[auto_n].floor = floor;
				gmscript.playerData.automap_onetime[auto_n].maprecord = new MapRecord[400];
				auto_n+=1;
			}
		}
		
		gmscript.playerData.dungeonChest = null;					// ここで初期化しないと下に影響する
		// Chest and drop bonuses and the encounter reduction return to 0 on every town visit.
		gmscript.playerData.upChestrate = 0;
		gmscript.playerData.upDroprate = 0;
		gmscript.playerData.downEncount = 0;
		gmscript.playerData.karigoya = true;		// 宿屋の固定レアアイテム再抽選
		
		// ローディング画面を削除
		if(GameObject.Find("loading(Clone)") != null){
			Destroy(GameObject.Find("loading(Clone)"));
		}
		
		textbox = Instantiate(gmscript.winText);
		textbox.transform.parent = gameObject.transform;
		
		// A marker left from an earlier visit is removed first so it does not stay next to a new
		// one.
		if(GameObject.Find("tutorialmark(Clone)") != null) Destroy(GameObject.Find("tutorialmark(Clone)"));
		// The tutorial step picks the message keys and which button gets the marker; the marker is
		// reparented, scaled to 1 and centered on that button. Step 15 shows text only, and any
		// step not listed falls through to a random message.
		if(gmscript.playerData.tutorial == 1){	// ギルドに行こう
			gmscript.setTextbox(textbox,DataBaseText.getText("letsgoguild",gmscript.systemData.language),"","");	// 街メッセージ表示
			GameObject tutorial = Instantiate(gmscript.tutorialmark);
			tutorial.transform.SetParent(tutorialguild.transform);
			tutorial.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			tutorial.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
		}else if(gmscript.playerData.tutorial == 2){	// ギルドキャラ帰郷
			gmscript.setTextbox(textbox,DataBaseText.getText("letseditguild",gmscript.systemData.language),"","");	// 街メッセージ表示
			GameObject tutorial = Instantiate(gmscript.tutorialmark);
			tutorial.transform.SetParent(tutorialguild.transform);
			tutorial.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			tutorial.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
		}else if(gmscript.playerData.tutorial == 3){	// 買い物チュートリアル
			gmscript.setTextbox(textbox,DataBaseText.getText("letsshopping",gmscript.systemData.language),"","");	// 買い物
			GameObject tutorial = Instantiate(gmscript.tutorialmark);
			tutorial.transform.SetParent(tutorialshop.transform);
			tutorial.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			tutorial.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
		}else if(gmscript.playerData.tutorial == 4){	// 装備チュートリアル
			gmscript.setTextbox(textbox,DataBaseText.getText("letsequip2",gmscript.systemData.language),"","");	// 装備
			GameObject tutorial = Instantiate(gmscript.tutorialmark);
			tutorial.transform.SetParent(tutorialguild.transform);
			tutorial.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			tutorial.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
		}else if(gmscript.playerData.tutorial == 5){	// 設定の保存チュートリアル
			gmscript.setTextbox(textbox,DataBaseText.getText("letssave1",gmscript.systemData.language),"","");	// 設定の保存
			GameObject tutorial = Instantiate(gmscript.tutorialmark);
			tutorial.transform.SetParent(tutorialsetting.transform);
			tutorial.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			tutorial.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
		}else if(gmscript.playerData.tutorial == 6){	// 入場チュートリアル
			gmscript.setTextbox(textbox,DataBaseText.getText("letsentrance1",gmscript.systemData.language),DataBaseText.getText("letsentrance2",gmscript.systemData.language),"");	// 入場チュートリアル
			GameObject tutorial = Instantiate(gmscript.tutorialmark);
			tutorial.transform.SetParent(tutorialgate.transform);
			tutorial.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			tutorial.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
		}else if(gmscript.playerData.tutorial == 15){	// 宿屋地機場チュートリアル
			gmscript.setTextbox(textbox,DataBaseText.getText("letsinn",gmscript.systemData.language),DataBaseText.getText("letsclinic",gmscript.systemData.language),DataBaseText.getText("letsgogo",gmscript.systemData.language));	// 宿屋、病院チュートリアル
		}else if(gmscript.playerData.tutorial == 17){	// スキル配置チュートリアル
			gmscript.setTextbox(textbox,DataBaseText.getText("letssetskill1",gmscript.systemData.language),DataBaseText.getText("letssetskill2",gmscript.systemData.language),"");	// スキル配置チュートリアル
			GameObject tutorial = Instantiate(gmscript.tutorialmark);
			tutorial.transform.SetParent(tutorialguild.transform);
			tutorial.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			tutorial.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
		}else{
			// The int overload of Random.Range excludes its maximum, so n runs from 1 to 9 and the
			// keys run from "letsrandom1_1" to "letsrandom9_2".
			int n = Random.Range(1,10);
			gmscript.setTextbox(textbox,DataBaseText.getText("letsrandom",gmscript.systemData.language),DataBaseText.getText("letsrandom" + n + "_1",gmscript.systemData.language),DataBaseText.getText("letsrandom" + n + "_2",gmscript.systemData.language));	// ランダムに街メッセージ表示
		}
		
		// レビュー催促２０１９/12/２６
		if(gmscript.systemData.review == 0 && gmscript.playerData.eventflg[12] != 0){	// CG見ずみ		// パソコンでは絶対呼び出さない様にする
			gmscript.DebugLog(SystemInfo.operatingSystem);
			if(SystemInfo.operatingSystem.Contains("Android") || SystemInfo.operatingSystem.Contains("iPhone") || SystemInfo.operatingSystem.Contains("iPad")){
				Instantiate(gmscript.reviewPrefab);
				Destroy(gameObject);
			}
		}
	}
	
	
	// Update is called once per frame
	void Update() {
	}
	
	// 冒険者ギルド画面へ
	public void buttonGuild(){
		// Each button appends a code to the mode instead of replacing it, so the string keeps the
		// path taken from town; showWindow receives this menu object.
		gmscript.windowMode += "Bar";
		gmscript.showWindow(gameObject);
		
	}
	
	// 宿屋画面へ
	public void buttonInn(){
		gmscript.windowMode += "Inn";
		gmscript.showWindow(gameObject);
	}
	
	// 病院院画面へ
	public void buttonClinic(){
		gmscript.windowMode += "Cln";
		gmscript.showWindow(gameObject);
	}
	
	// 設定画面へ
	public void buttonSetting(){
		gmscript.windowMode += "Stg";
		gmscript.showWindow(gameObject);
	}
	
	// 商店画面へ
	public void buttonShop(){
		gmscript.windowMode += "Shp";
		gmscript.showWindow(gameObject);
	}
	
	// 入場
	public void buttonGate(){
		gmscript.windowMode += "Ent";
		gmscript.showWindow(gameObject);
	}
	
	// ヘルプ
	public void buttonHelp(){
		// The help and download buttons only hand a fixed address to the system browser and change
		// no game state.
		Application.OpenURL("http://telretia.example/dungeonrpg/help_jp#town");
	}
	// ダウンロードリンク
	public void buttonDownload1(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=jp.telretia.entericguys");
	}
	
	// ディフェンスRPG2ダウンロードリンク
	public void buttonDownload2(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=jp.telretia.defenserpg2");
	}

	public void buttonDefenseBomb(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=jp.telretia.defensebomb");
	}
}
