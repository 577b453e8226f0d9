/*
 * Shows the four-slot party list and sends a touch on a slot to either the character page or the
 * creation page. The same component plays two roles. On the object named "MenuTeam(Clone)", Start
 * builds a message box and four rows from listTeam, then fills them through UpdataPage. Each row
 * carries its own MenuTeam, is renamed "list0" to "list3" with its slot stored in id, and only
 * rows react to touches in Update. Shared state lives in gmScript: playerData.teamData is read by
 * slot, and windowMode, selectcharid, selectid and category are set before the next menu is
 * created.
 */
using UnityEngine;
using DG.Tweening;   // Transform系エクステンドメソッド

public class MenuTeam : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	MenuTeam teamscript;
	GameObject textbox;
	public GameObject listTeam;
	public Texture[] iconno;
	public Texture[] iconpos;
	public int id;
	/// <summary>
	/// Row objects indexed by slot. They are filled only on the menu object, so UpdataPage can run
	/// only there.
	/// </summary>
	GameObject[] list = new GameObject[4];	// パーティー表示
	
	void Awake(){
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}
	
	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		teamscript = GameObject.Find("MenuTeam(Clone)").GetComponent<MenuTeam>();
		
		// Rows are clones of listTeam and carry this script too. They are renamed before their own
		// Start runs, so this check keeps them from building nested lists.
		if(name == "MenuTeam(Clone)"){
			textbox = Instantiate(gmscript.winText);
			textbox.transform.parent = gameObject.transform;
			gmscript.setTextbox(textbox,DataBaseText.getText("teamtext0",gmscript.systemData.language),DataBaseText.getText("teamtext1",gmscript.systemData.language),DataBaseText.getText("teamtext2",gmscript.systemData.language));	// 編成メッセージ表示	
			
		// パーティー表示
			for(int ii=0;ii<4;ii++){
				list[ii] = Instantiate(listTeam);
				list[ii].transform.parent = gameObject.transform;
				list[ii].name = "list" + ii;
				list[ii].transform.FindChild("no").GetComponent<GUITexture>().texture = iconno[ii];
				list[ii].GetComponent<MenuTeam>().id = ii;
				
				Rect pos = list[ii].transform.GetComponent<GUITexture>().pixelInset;
				// Each row moves down 72 scaled pixels per slot; with a scale of 1.5, slot 2 drops
				// 72*2*1.5 = 216 pixels.
				pos.y -= 72*ii*telretia.getScale();
				list[ii].transform.GetComponent<GUITexture>().pixelInset = pos;
				// Child textures and texts are each placed in pixels on their own, so every one is
				// shifted by the same amount to stay lined up with its row.
				for(int jj=0;jj<list[ii].transform.childCount;jj++){
					GameObject chobj = list[ii].transform.GetChild(jj).gameObject;
					if(list[ii].transform.GetChild(jj).GetComponent<GUITexture>() != null){
						pos = chobj.transform.GetComponent<GUITexture>().pixelInset;
						pos.y -= 72*ii*telretia.getScale();
						chobj.transform.GetComponent<GUITexture>().pixelInset = pos;
					}
					if(list[ii].transform.GetChild(jj).GetComponent<GUIText>() != null){
						Vector2 offset = chobj.transform.GetComponent<GUIText>().pixelOffset;
						offset.y -= 72*ii*telretia.getScale();
						chobj.transform.GetComponent<GUIText>().pixelOffset = offset;
					}
				}
			}
			UpdataPage();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(telretia.getTouchDown(gameObject)){
			if(gmscript.isCommand){
				if(name.IndexOf("list") != -1){
					gmscript.playSe("touch");
					// A filled slot opens the character page for that member, and the whole party
					// menu (this row's parent) is destroyed with it.
					if(gmscript.playerData.teamData[id] != null){	//	キャラ設定ページへ
						gmscript.windowMode += "Ich";
						gmscript.selectcharid = "" + gmscript.playerData.teamData[id].id;
						gmscript.category = "person";
						Instantiate(gmscript.menuChar);
						Destroy(gameObject.transform.parent.gameObject);
					}else{	// スターティングゲート作成ページへ
						gmscript.windowMode += "Sta";
						gmscript.selectid = "" + id;
						Instantiate(gmscript.menuList);
						
						Destroy(GameObject.Find("MenuTeam(Clone)"));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Writes each slot's icon, name, level, HP, SP and position icon, or blanks every field when
	/// the slot is empty. Sex 0 uses the male job icons and 1 the female ones, indexed by job, and
	/// the name array is indexed by the language setting.
	/// </summary>
	void UpdataPage(){
		for(int ii=0;ii<4;ii++){
			if(gmscript.playerData.teamData[ii] != null){
				Texture[] charchip = null;
				if(gmscript.playerData.teamData[ii].sex == 0) charchip = gmscript.iconjob_m;
				if(gmscript.playerData.teamData[ii].sex == 1) charchip = gmscript.iconjob_f;
				list[ii].transform.FindChild("charchip").GetComponent<GUITexture>().texture = charchip[gmscript.playerData.teamData[ii].job];
				list[ii].transform.FindChild("name").GetComponent<GUIText>().text = gmscript.playerData.teamData[ii].name[gmscript.systemData.language];
				list[ii].transform.FindChild("lv").GetComponent<GUIText>().text = "" + gmscript.playerData.teamData[ii].getLv();
				list[ii].transform.FindChild("hp").GetComponent<GUIText>().text = "" + gmscript.playerData.teamData[ii].getHp() + "/" + gmscript.playerData.teamData[ii].getMaxHp();
				list[ii].transform.FindChild("sp").GetComponent<GUIText>().text = "" + gmscript.playerData.teamData[ii].getSp() + "/" + gmscript.playerData.teamData[ii].getMaxSp();
				list[ii].transform.FindChild("pos").GetComponent<GUITexture>().texture = gmscript.iconpos[gmscript.playerData.teamData[ii].pos];
			}else{
				list[ii].transform.FindChild("charchip").GetComponent<GUITexture>().texture = null;
				list[ii].transform.FindChild("name").GetComponent<GUIText>().text = "";
				list[ii].transform.FindChild("lv").GetComponent<GUIText>().text = "";
				list[ii].transform.FindChild("hp").GetComponent<GUIText>().text = "";
				list[ii].transform.FindChild("sp").GetComponent<GUIText>().text = "";
				list[ii].transform.FindChild("pos").GetComponent<GUITexture>().texture = null;
			}
		}
	}
}
