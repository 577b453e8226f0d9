/*
 * Builds and drives an item detail window. The root object named "MenuItem(Clone)" fills in the
 * item's icon, texts, stats, experience bar and modification slots. The same component on each
 * child button turns touches into inventory actions. Every instance reads shared state from
 * gmscript (window string, selected item and character ids, player data) and reads the root's
 * itemdata through itemscript. In Start the root uses gmscript.getWinstr() to choose where
 * itemdata comes from and destroys the buttons that don't apply, so only the remaining buttons can
 * act in Update.
 */
using UnityEngine;

/// <summary>
/// Attached both to the window root and to each of its child buttons; what an instance does depends
/// on its GameObject's name.
/// </summary>
public class MenuItems : MonoBehaviour {
	private telretia2DScript telretia;
	private gmScript gmscript;
	/// <summary>
	/// The root window's instance; buttons fill no itemdata of their own and read
	/// itemscript.itemdata instead.
	/// </summary>
	private MenuItems itemscript;
	private ItemData itemdata;
	private GameObject textbox;

	void Awake () {
		// Runs on every instance, so the root and each child call setScaling on their own
		// GameObject before Start.
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}

	void Start () {
		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		// Each instance, the root included, resolves this by name to the root window's component;
		// for the root it is itself.
		itemscript=GameObject.Find("MenuItem(Clone)").GetComponent<MenuItems>();

		//初期設定
		if(name=="MenuItem(Clone)"){
			// Only the root runs this setup, and the child buttons only react in Update. The
			// textbox is parented to the window, so it is destroyed along with it.
			textbox=Instantiate(gmscript.winText);
			textbox.transform.parent=gameObject.transform;
			Destroy(gmscript.arrow);

			//作業用にitemdataを決定
			if(gmscript.getWinstr()=="Iiu"){
				// Each window string keeps a different set of buttons and destroys the rest. Here
				// button_use and button_dump stay, and coin and price are removed.
				itemdata=gmscript.playerData.getItemDataId(gmscript.selectitemid);
				Destroy(transform.FindChild("button_equip").gameObject);
				Destroy(transform.FindChild("button_buy").gameObject);
				Destroy(transform.FindChild("button_sell").gameObject);
				Destroy(transform.FindChild("button_modify").gameObject);
				Destroy(transform.FindChild("button_remove").gameObject);
				Destroy(transform.FindChild("button_extract").gameObject);
				Destroy(transform.FindChild("coin").gameObject);
				Destroy(transform.FindChild("price").gameObject);

			}else if(gmscript.getWinstr()=="Iie"){
				// Only button_equip is left.
				itemdata=gmscript.playerData.getItemDataId(gmscript.selectitemid);
				Destroy(transform.FindChild("button_use").gameObject);
				Destroy(transform.FindChild("button_buy").gameObject);
				Destroy(transform.FindChild("button_sell").gameObject);
				Destroy(transform.FindChild("button_modify").gameObject);
				Destroy(transform.FindChild("button_remove").gameObject);
				Destroy(transform.FindChild("button_extract").gameObject);
				Destroy(transform.FindChild("button_dump").gameObject);
				Destroy(transform.FindChild("coin").gameObject);
				Destroy(transform.FindChild("price").gameObject);

			}else if(gmscript.getWinstr()=="Iib"){
				// This branch reads the item from DataBase, not from playerData, and keeps
				// button_buy with coin and price showing the full price.
				itemdata=DataBase.getItemDataId(gmscript.selectitemid);
				Destroy(transform.FindChild("button_use").gameObject);
				Destroy(transform.FindChild("button_equip").gameObject);
				Destroy(transform.FindChild("button_sell").gameObject);
				Destroy(transform.FindChild("button_modify").gameObject);
				Destroy(transform.FindChild("button_remove").gameObject);
				Destroy(transform.FindChild("button_extract").gameObject);
				Destroy(transform.FindChild("button_dump").gameObject);
				transform.FindChild("price").GetComponent<GUIText>().text=""+itemdata.price;

			}else if(gmscript.getWinstr()=="Iis"){
				// Keeps button_sell plus coin and price; the price is shown in red.
				itemdata=gmscript.playerData.getItemDataId(gmscript.selectitemid);
				Destroy(transform.FindChild("button_use").gameObject);
				Destroy(transform.FindChild("button_equip").gameObject);
				Destroy(transform.FindChild("button_buy").gameObject);
				Destroy(transform.FindChild("button_modify").gameObject);
				Destroy(transform.FindChild("button_remove").gameObject);
				Destroy(transform.FindChild("button_extract").gameObject);
				Destroy(transform.FindChild("button_dump").gameObject);
				transform.FindChild("price").GetComponent<GUIText>().color=Color.red;
				// Integer halving: a price of 75 shows 37, the same amount button_sell credits.
				transform.FindChild("price").GetComponent<GUIText>().text=""+itemdata.price/2;

			}else if(gmscript.getWinstr()=="Iic"){
				// Keeps button_modify, button_remove and button_extract.
				itemdata=gmscript.playerData.getItemDataId(gmscript.selectitemid);
				Destroy(transform.FindChild("button_use").gameObject);
				Destroy(transform.FindChild("button_equip").gameObject);
				Destroy(transform.FindChild("button_buy").gameObject);
				Destroy(transform.FindChild("button_sell").gameObject);
				Destroy(transform.FindChild("button_dump").gameObject);
				Destroy(transform.FindChild("coin").gameObject);
				Destroy(transform.FindChild("price").gameObject);
			}

			//武器説明文のセット
			if(itemdata.id.Substring(0,2)=="10"){
				// The first two characters of the id pick the description lines. Ids whose prefix
				// is none of 10, 11, 12, 15, 16, 20 or 30 leave the textbox as it was
				// instantiated.
				gmscript.setTextbox(textbox,DataBaseText.getText("rodtext0",gmscript.systemData.language),DataBaseText.getText("rodtext1",gmscript.systemData.language),DataBaseText.getText("rodtext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="11"){
				gmscript.setTextbox(textbox,DataBaseText.getText("hummertext0",gmscript.systemData.language),DataBaseText.getText("hummertext1",gmscript.systemData.language),DataBaseText.getText("hummertext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="12"){
				gmscript.setTextbox(textbox,DataBaseText.getText("axetext0",gmscript.systemData.language),DataBaseText.getText("axetext1",gmscript.systemData.language),DataBaseText.getText("axetext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="15"){
				gmscript.setTextbox(textbox,DataBaseText.getText("bowtext0",gmscript.systemData.language),DataBaseText.getText("bowtext1",gmscript.systemData.language),DataBaseText.getText("bowtext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="16"){
				gmscript.setTextbox(textbox,DataBaseText.getText("booktext0",gmscript.systemData.language),DataBaseText.getText("booktext1",gmscript.systemData.language),DataBaseText.getText("booktext2",gmscript.systemData.language));
			}

			//防具説明文のセット
			if(itemdata.id.Substring(0,2)=="20"){
				gmscript.setTextbox(textbox,DataBaseText.getText("armertext0",gmscript.systemData.language),DataBaseText.getText("armertext1",gmscript.systemData.language),DataBaseText.getText("armertext2",gmscript.systemData.language));
			}
			if(itemdata.id.Substring(0,2)=="30"){
				gmscript.setTextbox(textbox,DataBaseText.getText("shieldtext0",gmscript.systemData.language),DataBaseText.getText("shieldtext1",gmscript.systemData.language),DataBaseText.getText("shieldtext2",gmscript.systemData.language));
			}

			//アイコンのセット
			Texture2D texture_icon=Resources.Load("Images/icon/item/"+itemdata.icon)as Texture2D;
			// The icon is loaded by file name from Resources under Images/icon/item; the as-cast
			// yields null if the asset is not a Texture2D.
			transform.FindChild("icon").GetComponent<GUITexture>().texture=texture_icon;

			//テキストのセット
			if(itemdata.jg==0){
				// With jg at 0 the window shows the unknown name and the text keyed "mikantei";
				// otherwise it shows the real name and text, all in the system language.
				transform.FindChild("name").GetComponent<GUIText>().text=itemdata.unknown[gmscript.systemData.language];
				transform.FindChild("text").GetComponent<GUIText>().text=DataBaseText.getText("mikantei",gmscript.systemData.language);
			}else{
				transform.FindChild("name").GetComponent<GUIText>().text=itemdata.getName(gmscript.systemData.language);
				transform.FindChild("text").GetComponent<GUIText>().text=itemdata.text[gmscript.systemData.language];
			}
			//装備されていた場合は装備中のテキストをセット
			if(itemscript.itemdata.chara!="-1"){
				// A chara of "-1" means no holder; any other value marks the item with E.
				transform.FindChild("equip").GetComponent<GUIText>().text="E";
			}

			//経験値バー、闘精バーの調整
			float ratio=0;
			// The guard keeps the ratio at 0 when the next threshold is 0, avoiding a division by
			// zero.
			if(itemdata.getNextExp()!=0){
				ratio=(float)itemdata.exp/(float)itemdata.getNextExp();
			}
			Rect inset=transform.FindChild("exp_bar").GetComponent<GUITexture>().pixelInset;
			// Example: exp 30, next 120, scale 2 gives 40*0.25*2 = 20 pixels.
			inset.width=(int)(40*ratio*telretia.getScale());
			transform.FindChild("exp_bar").GetComponent<GUITexture>().pixelInset=inset;

			if(itemdata.exp<itemdata.getNextExp()||itemdata.getNextExp()==0){
				// exp_bar2 shows only when a nonzero threshold has been reached.
				transform.FindChild("exp_bar2").transform.gameObject.SetActive(false);
			}else{
				transform.FindChild("exp_bar2").transform.gameObject.SetActive(true);
			}

			//装備可能な場合のみ
			if(itemdata.jg!=0){

				//装備アイコンテキストのセット
				int ieq=-1;
				// Maps the item to an equip icon index: hand==1 gives 2, and eq 0, 1, 2, 3 give 0,
				// 1, 3, 4. Any other eq stays at -1.
				if(itemdata.hand==1){
					ieq=2;
				}else{
					if(itemdata.eq==0){
						ieq=0;//剣
					}
					if(itemdata.eq==1){
						ieq=1;//盾
					}
					if(itemdata.eq==2){
						ieq=3;//鎧
					}
					if(itemdata.eq==3){
						ieq=4;//兜
					}
				}

				if(ieq==-1){
					// With index -1 the item is shown as not equippable, and no holder or job
					// icons are set.
					transform.FindChild("equip_text").GetComponent<GUIText>().text=DataBaseText.getText("soubihuka",gmscript.systemData.language);
				}else if(itemdata.chara!="-1"){
					// An equipped item shows its holder's name[0] followed by the "soubichu" text,
					// with no job icons.
					transform.FindChild("equip_text").GetComponent<GUIText>().text=gmscript.playerData.getCharDataId(itemdata.chara).name[0]+DataBaseText.getText("soubichu",gmscript.systemData.language);
				}else{
					// An unequipped item shows the slot icon plus a job icon for each team member
					// allowed to use it.
					transform.FindChild("equip_info").GetComponent<GUITexture>().texture=gmscript.iconequip[ieq];
					transform.FindChild("equip_text").GetComponent<GUIText>().text="";

					//パーティーメンバをループさせてアイコン表示
					for(int i=0;i<gmscript.playerData.teamData.Length;i++){
						// Empty team slots are skipped, and a nonzero job entry permits that job.
						// The icon set follows sex, and slot i writes to child icon_equiper i.
						if(gmscript.playerData.teamData[i]!=null && itemdata.job[gmscript.playerData.teamData[i].job]!=0){
							Texture[] iconjob=null;
							if(gmscript.playerData.teamData[i].sex==0){iconjob=gmscript.iconjob_m;}
							if(gmscript.playerData.teamData[i].sex==1){iconjob=gmscript.iconjob_f;}
							transform.FindChild("icon_equiper"+i).GetComponent<GUITexture>().texture=iconjob[gmscript.playerData.teamData[i].job];
						}
					}
				}

				//属性アイコン、属性名のセット
				if(itemdata.atri>-1){
					// Negative atri values leave the attribute icon unset.
					transform.FindChild("icon_atri").GetComponent<GUITexture>().texture=gmscript.iconatri[itemdata.atri];
				}

				//ステータスの表示
				transform.FindChild("at").GetComponent<GUIText>().text=""+itemdata.getAt();
				// The dex label shows getTcn. Resistances use getResist1 with indices 1–4 and
				// getResist2 with indices 0–4.
				transform.FindChild("df").GetComponent<GUIText>().text=""+itemdata.getDf();
				transform.FindChild("itl").GetComponent<GUIText>().text=""+itemdata.getItl();
				transform.FindChild("dex").GetComponent<GUIText>().text=""+itemdata.getTcn();
				transform.FindChild("spr").GetComponent<GUIText>().text=""+itemdata.getSpr();
				transform.FindChild("fire").GetComponent<GUIText>().text=""+itemdata.getResist1(1);
				transform.FindChild("ice").GetComponent<GUIText>().text=""+itemdata.getResist1(2);
				transform.FindChild("energy").GetComponent<GUIText>().text=""+itemdata.getResist1(3);
				transform.FindChild("poison").GetComponent<GUIText>().text=""+itemdata.getResist1(4);
				transform.FindChild("wing").GetComponent<GUIText>().text=""+itemdata.getResist2(0);
				transform.FindChild("sleep").GetComponent<GUIText>().text=""+itemdata.getResist2(1);
				transform.FindChild("mahi").GetComponent<GUIText>().text=""+itemdata.getResist2(2);
				transform.FindChild("confuse").GetComponent<GUIText>().text=""+itemdata.getResist2(3);
				transform.FindChild("vision").GetComponent<GUIText>().text=""+itemdata.getResist2(4);


				//魔改造
				for(int i=0;i<itemdata.modify.Length;i++){
					// Only some slot indices have matching children, so every lookup is
					// null-checked. Empty slots clear any icon or name already present.
					if(itemdata.modify[i]!=null){
						if(transform.FindChild("icon_modify"+i)!=null){
							// Each filled slot holds an item id whose icon and name are looked up
							// in DataBase.
							Texture2D texture_icon2=Resources.Load("Images/icon/item/"+DataBase.getItemDataId(itemdata.modify[i]).icon)as Texture2D;
							transform.FindChild("icon_modify"+i).GetComponent<GUITexture>().texture=texture_icon2;
						}
						if(transform.FindChild("modify_name"+i)!=null){
							transform.FindChild("modify_name"+i).GetComponent<GUIText>().text=DataBase.getItemDataId(itemdata.modify[i]).getName(gmscript.systemData.language);
						}
					}else{
						if(transform.FindChild("icon_modify"+i)!=null){
							transform.FindChild("icon_modify"+i).GetComponent<GUITexture>().texture=null;
						}
						if(transform.FindChild("modify_name"+i)!=null){
							transform.FindChild("modify_name"+i).GetComponent<GUIText>().text="";
						}
					}
				}
			}
		}
	}

	void Update () {
		// Every instance polls, but only one whose name matches a button acts, and only while
		// gmscript.isCommand is true; the root's name matches none.
		if(telretia.getTouchDown(gameObject)&&gmscript.isCommand){

			//使う
			if(name=="button_use"){
				// Hands the selected item, the selected character and this window's root to
				// gmscript.selectItem.
				gmscript.selectItem(gmscript.selectitemid,gmscript.selectcharid,transform.parent.gameObject);
			}

			//購入
			if(name=="button_buy"){
				// Price comes from the root's itemdata, and isfree drops it to 0.
				int price=itemscript.itemdata.price;
				if(gmscript.isfree){
					price=0;
				}

				if(price>gmscript.playerData.getMoney()){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),"","");
				}else if(gmscript.playerData.getItemNum()+4>=gmscript.playerData.itemData.Length){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("nimotsumotenai",gmscript.systemData.language),"","");
				}else {
					gmscript.playSe("money");
					gmscript.playerData.changeMoney(-1*price);
					gmscript.playerData.addItemData(itemscript.itemdata);
					// The inventory is re-sorted after each add or delete.
					gmscript.sortItemData(gmscript.playerData.itemData);

					//チュートリアル
					int kind=int.Parse(itemscript.itemdata.id.Substring(0,1));
					// Uses the id's first digit; kinds 1–4 move tutorial step 3 on to 4.
					if(kind>0 && kind<5 && gmscript.playerData.tutorial==3){
						gmscript.playerData.tutorial=4;
					}

					// Returns to the previous window string, opens a new list, and destroys the
					// window along with this button, which is its child.
					gmscript.backWinstr();
					Instantiate(gmscript.menuList);
					Destroy(transform.parent.gameObject);
				}
			}

			//売却
			if(name=="button_sell"){
				// Equipped items cannot be sold.
				if(itemscript.itemdata.chara!="-1"){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("soubiurenai",gmscript.systemData.language),"","");
				}else{
					gmscript.playSe("money");
					// Credits the same halved price the window shows, then removes the entry by
					// its bag index.
					gmscript.playerData.changeMoney(+itemscript.itemdata.price/2);
					gmscript.playerData.delItemData(itemscript.itemdata.bag);
					gmscript.sortItemData(gmscript.playerData.itemData);
					gmscript.backWinstr();
					Instantiate(gmscript.menuList);
					Destroy(transform.parent.gameObject);
				}
			}

			//装備
			if(name=="button_equip"){
				gmscript.playSe("equip");
				// Equips onto the selected character, then updates the open window's labels in
				// place rather than rebuilding it.
				CharData cdata=gmscript.playerData.getCharDataId(gmscript.selectcharid);
				cdata.setArm(itemscript.itemdata);
				GameObject.Find("MenuItem(Clone)").transform.FindChild("equip").GetComponent<GUIText>().text="E";
				// The holder's name is read from itemdata.chara after setArm has run.
				GameObject.Find("MenuItem(Clone)").transform.FindChild("equip_text").GetComponent<GUIText>().text=gmscript.playerData.getCharDataId(itemscript.itemdata.chara).name[0]+DataBaseText.getText("soubichu",gmscript.systemData.language);
				GameObject.Find("MenuItem(Clone)").transform.FindChild("equip_info").GetComponent<GUITexture>().texture=null;

				//パーティーメンバをループさせてアイコン非表示
				for(int i=0;i<gmscript.playerData.teamData.Length;i++){
					// Clears the job icon of every team slot now that the item has a holder.
					GameObject.Find("MenuItem(Clone)").transform.FindChild("icon_equiper"+i).GetComponent<GUITexture>().texture=null;
				}


				//装備完了をチュートリアルに伝える
				if(gmscript.playerData.tutorial==4){
					// Equipping moves tutorial step 4 on to 5.
					gmscript.playerData.tutorial=5;
				}
			}

			//魔改造
			if(name=="button_modify"){
				// Only the first nine slots are checked for a free one.
				bool hasroom=false;
				for(int i=0;i<9;i++){
					if(itemscript.itemdata.modify[i]==null){
						hasroom=true;
						break;
					}
				}
				if(!hasroom){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("kaizouakinashi",gmscript.systemData.language),"","");

				}else{

					//改造済みの数を数える
					int modcount=0;
					for(int i=0;i<itemscript.itemdata.modify.Length;i++){
						if(itemscript.itemdata.modify[i]!=null){
							modcount++;
						}
					}

					//チェック
					int materials=0;
					// Counts inventory items with jg==1 whose craft flag at index itemdata.item is
					// 1. For example, an item value of 2 counts entries with craft[2]==1, and an
					// item value outside 0–3 matches nothing.
					for(int i=0;i<gmscript.playerData.itemData.Length;i++){
						if(gmscript.playerData.itemData[i]!=null && gmscript.playerData.itemData[i].jg==1){
							if(itemscript.itemdata.item==0 && gmscript.playerData.itemData[i].craft[0]==1 ||
					itemscript.itemdata.item==1 && gmscript.playerData.itemData[i].craft[1]==1 ||
					itemscript.itemdata.item==2 && gmscript.playerData.itemData[i].craft[2]==1 ||
					itemscript.itemdata.item==3 && gmscript.playerData.itemData[i].craft[3]==1){
								materials+=1;
							}
						}
					}

					//チェックが問題なければ
					if(materials==0){
						// Without a matching material the action is refused.
						gmscript.playSe("ng");
						gmscript.setTextbox(null,DataBaseText.getText("hougyokunai",gmscript.systemData.language),"","");
					}else{
						gmscript.playSe("touch");
						// Appends "Smo" to windowMode and resets paging before opening the list
						// and destroying this window.
						gmscript.windowMode+="Smo";//魔改造決定始めの命令
						gmscript.pagemax=0;
						gmscript.page=0;
						Instantiate(gmscript.menuList);
						Destroy(transform.parent.gameObject);

					}
				}
			}


			//魔改造除去　魔剥ぎ
			if(name=="button_remove"){
				gmscript.playSe("touch");
				// Appends "Sro" and sets category "4" before opening a fresh list from page 0.
				gmscript.windowMode+="Sro";//魔改造除去始めの命令
				gmscript.category="4";
				gmscript.pagemax=0;
				gmscript.page=0;
				Instantiate(gmscript.menuList);
				Destroy(transform.parent.gameObject);
			}

			//抽出
			if(name=="button_extract"){
				// Reads the item from playerData by selectitemid rather than through itemscript.
				ItemData item=gmscript.playerData.getItemDataId(gmscript.selectitemid);

				//チェック
				if(item.chara!="-1"){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("soubitoridasanai",gmscript.systemData.language),"","");

				}else{
					bool hasmodify=false;
					// Any filled slot is enough; the loop scans all slots without stopping early.
					for(int i=0;i<item.modify.Length;i++){
						if(item.modify[i]!=null){
							hasmodify=true;
						}
					}

					//チェックが問題なければ
					if(!hasmodify){
						gmscript.playSe("ng");
						gmscript.setTextbox(null,DataBaseText.getText("hougyokunashi",gmscript.systemData.language),"","");

					}else{
						gmscript.playSe("touch");
						// Appends "Seo" and resets paging before opening the list.
						gmscript.windowMode+="Seo";//魔晶石抽出確認への命令
						gmscript.pagemax=0;
						gmscript.page=0;
						Instantiate(gmscript.menuList);
						Destroy(transform.parent.gameObject);
					}
				}
			}

			//捨てる
			if(name=="button_dump"){
				// Equipped items are refused. Otherwise the item is deleted by bag index, the
				// inventory is sorted, the window string is stepped back and paging is reset.
				ItemData item=gmscript.playerData.getItemDataId(gmscript.selectitemid);

				//チェック
				if(item.chara!="-1"){
					gmscript.playSe("ng");
					gmscript.setTextbox(null,DataBaseText.getText("soubisutenai",gmscript.systemData.language),"","");
				}else{
					gmscript.playSe("dump");
					gmscript.playerData.delItemData(item.bag);
					gmscript.sortItemData(gmscript.playerData.itemData);
					gmscript.backWinstr();
					gmscript.pagemax=0;
					gmscript.page=0;
					Instantiate(gmscript.menuList);
					Destroy(transform.parent.gameObject);
				}
			}
		}
	}
}
