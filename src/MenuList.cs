/*
 * Drives a paged list window of up to five rows that shows characters, items or skills for
 * whichever three-letter screen code gmscript.getWinstr() returns, and acts on the row the player
 * touches. The root object builds the rows in UpdataDataBase, which filters player, catalogue or
 * chest data into chardata, itemdata or skilldata, sets listnum and gmscript.pagemax, then calls
 * UpdataPage to fill the rows for gmscript.page. Each row and each paging, info or position button
 * carries this same component; its Update reacts to touches by GameObject name and calls back into
 * the root through menuscript. Most actions change shared state on gmScript and playerData, then
 * either refresh the root or open another menu prefab and destroy this one.
 */
using UnityEngine;

/// <summary>
/// One component plays two roles: the hierarchy root owns the data and the rows, while rows and
/// buttons only handle touches. Which role an instance takes depends on whether it is its own root
/// and on its GameObject name.
/// </summary>
public class MenuList : MonoBehaviour {
	
	
	
	

	/// <summary>
	/// Camera script that reports touches on a given object and supplies the screen scale used for
	/// row offsets and bar widths.
	/// </summary>
	private telretia2DScript telretia;
	private gmScript gmscript;
	/// <summary>
	/// The MenuList on the hierarchy root. For the root itself this is the same instance, and that
	/// identity is what Start checks.
	/// </summary>
	private MenuList menuscript;	
	/// <summary>
	/// Message window, created only on the root. Rows reach it through their parent's MenuList when
	/// they show an error text.
	/// </summary>
	private GameObject textbox;

	/// <summary>
	/// Row objects rebuilt by UpdataDataBase. The build loop runs to 5, so only indices 0 to 4 ever
	/// hold a row.
	/// </summary>
	private GameObject[] list = new GameObject[6];	

	public GameObject listcharPrefab;	
	public GameObject listitemPrefab;	
	public GameObject listskillPrefab;
	
	/// <summary>
	/// Number of filled entries in the data array for the current screen. UpdataPage shows a row
	/// only while its absolute index is below this count.
	/// </summary>
	private int listno;
	private int listnum;
	/// <summary>
	/// Rows per page, set to 5 in Start and used both to lay out rows and to compute pagemax.
	/// </summary>
	private int maxlist;
	
	
	public GameObject buttonright;
	public GameObject buttonleft;
	
	
	/// <summary>
	/// Filtered data for the current screen; each builder fills exactly one of these three arrays,
	/// packed from index 0 with no gaps.
	/// </summary>
	private CharData[] chardata;
	private ItemData[] itemdata;
	private SkillData[] skilldata;
	
	public string category;
	/// <summary>
	/// Set on each row by UpdataPage. Depending on the screen it holds a character id, an item
	/// catalogue id, an item bag id or a skill id.
	/// </summary>
	public string id;
	
	/// <summary>
	/// Absolute index of this row in itemdata, set for item screens; the Cim handler uses it to
	/// index gmscript.charangechest.itemdata.
	/// </summary>
	public int eleno;
	
	
	/// <summary>
	/// Set on the root when an Sta row is touched. While true, row touches are ignored and only the
	/// front and back buttons act.
	/// </summary>
	private bool posmode;
	private GameObject posbutton;	
	
	void Awake(){
		// Runs before Start, so the camera script scales this object before any row positions are
		// computed from it.
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}

	
	void Start () {
		
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();		
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		// For a row or button this resolves to the list root, so touches can call UpdataPage and
		// UpdataDataBase on the object that owns the data.
		menuscript = this.gameObject.transform.root.gameObject.GetComponent<MenuList>();

		// Looked up by name in the scene. UpdataPage switches them on and off, so both must exist
		// before the first page is drawn.
		buttonright = GameObject.Find("button_right");
		buttonleft = GameObject.Find("button_left");		

		
		// Clears any loading overlay left by the screen that opened this list.
		if(GameObject.Find("loading(Clone)") != null){
			Destroy(GameObject.Find("loading(Clone)"));
		}
		
		// Only the root makes the text windows; rows and buttons write to the root's.
		if(menuscript != this){
			return;
		}
		// Each screen code gets its own three help lines; a code not matched below leaves the
		// window with whatever winText holds by default.
		textbox = Instantiate(gmscript.winText);
		textbox.transform.parent = this.gameObject.transform;

		
		
		if(gmscript.getWinstr() == "Ssc"){
			gmscript.setTextbox(textbox,DataBaseText.getText("daregaskill",gmscript.systemData.language),string.Empty,string.Empty);			
		}
		if(gmscript.getWinstr() == "Rmc"){
			gmscript.setTextbox(textbox,DataBaseText.getText("rmctext0",gmscript.systemData.language),DataBaseText.getText("rmctext1",gmscript.systemData.language),DataBaseText.getText("rmctext2",gmscript.systemData.language));
		}
		
		if(gmscript.getWinstr() == "Sic" || gmscript.getWinstr() == "Stc" || gmscript.getWinstr() == "Sei"){
			gmscript.setTextbox(textbox,DataBaseText.getText("sictext0",gmscript.systemData.language),DataBaseText.getText("sictext1",gmscript.systemData.language),DataBaseText.getText("sictext2",gmscript.systemData.language));			
		}		
		if(gmscript.getWinstr() == "Suc"){
			gmscript.setTextbox(textbox,DataBaseText.getText("suctext0",gmscript.systemData.language),DataBaseText.getText("suctext1",gmscript.systemData.language),DataBaseText.getText("suctext2",gmscript.systemData.language));			
		}		
		if(gmscript.getWinstr() == "Sta"){
			gmscript.setTextbox(textbox,DataBaseText.getText("statext0",gmscript.systemData.language),DataBaseText.getText("statext1",gmscript.systemData.language),DataBaseText.getText("statext2",gmscript.systemData.language));			
		}
		if(gmscript.getWinstr() == "Sjc"){
			gmscript.setTextbox(textbox,DataBaseText.getText("sjctext0",gmscript.systemData.language),DataBaseText.getText("sjctext1",gmscript.systemData.language),DataBaseText.getText("sjctext2",gmscript.systemData.language));			
		}		
		if(gmscript.getWinstr() == "Usk"){
			gmscript.setTextbox(textbox,DataBaseText.getText("usktext0",gmscript.systemData.language),DataBaseText.getText("usktext1",gmscript.systemData.language),DataBaseText.getText("usktext2",gmscript.systemData.language));			
		}
		
		if(gmscript.getWinstr() == "Bim"){
			gmscript.setTextbox(textbox,DataBaseText.getText("bimtext0",gmscript.systemData.language),DataBaseText.getText("bimtext1",gmscript.systemData.language),DataBaseText.getText("bimtext2",gmscript.systemData.language));			
		}
		if(gmscript.getWinstr() == "Sim"){
			gmscript.setTextbox(textbox,DataBaseText.getText("simtext0",gmscript.systemData.language),DataBaseText.getText("simtext1",gmscript.systemData.language),DataBaseText.getText("simtext2",gmscript.systemData.language));			
		}
		if(gmscript.getWinstr() == "Uim"){
			gmscript.setTextbox(textbox,DataBaseText.getText("uimtext0",gmscript.systemData.language),DataBaseText.getText("uimtext1",gmscript.systemData.language),DataBaseText.getText("uimtext2",gmscript.systemData.language));			
		}
		if(gmscript.getWinstr() == "Kii"){
			gmscript.setTextbox(textbox,DataBaseText.getText("kiitext0",gmscript.systemData.language),DataBaseText.getText("kiitext1",gmscript.systemData.language),DataBaseText.getText("kiitext2",gmscript.systemData.language));			
		}
		if(gmscript.getWinstr() == "Koi"){
			gmscript.setTextbox(textbox,DataBaseText.getText("koitext0",gmscript.systemData.language),DataBaseText.getText("koitext1",gmscript.systemData.language),DataBaseText.getText("koitext2",gmscript.systemData.language));			
		}
		if(gmscript.getWinstr() == "Jim"){
			gmscript.setTextbox(textbox,DataBaseText.getText("jimtext0",gmscript.systemData.language),DataBaseText.getText("jimtext1",gmscript.systemData.language),DataBaseText.getText("jimtext2",gmscript.systemData.language));			
		}
		if(gmscript.getWinstr() == "Smi"){
			gmscript.setTextbox(textbox,DataBaseText.getText("smitext0",gmscript.systemData.language),DataBaseText.getText("smitext1",gmscript.systemData.language),DataBaseText.getText("smitext2",gmscript.systemData.language));			
		}
		if(gmscript.getWinstr() == "Smo"){
			gmscript.setTextbox(textbox,DataBaseText.getText("smotext0",gmscript.systemData.language),DataBaseText.getText("smotext1",gmscript.systemData.language),DataBaseText.getText("smotext2",gmscript.systemData.language));			
		}
		if(gmscript.getWinstr() == "Sro"){
			gmscript.setTextbox(textbox,DataBaseText.getText("srotext0",gmscript.systemData.language),DataBaseText.getText("srotext1",gmscript.systemData.language),DataBaseText.getText("srotext2",gmscript.systemData.language));			
		}
		if(gmscript.getWinstr() == "Seo"){
			gmscript.setTextbox(textbox,DataBaseText.getText("seotext0",gmscript.systemData.language),DataBaseText.getText("seotext1",gmscript.systemData.language),DataBaseText.getText("seotext2",gmscript.systemData.language));			
		}		
		if(gmscript.getWinstr() == "Uei"){
			gmscript.setTextbox(textbox,DataBaseText.getText("ueitext0",gmscript.systemData.language),DataBaseText.getText("ueitext1",gmscript.systemData.language),DataBaseText.getText("ueitext2",gmscript.systemData.language));			
		}
		
		// A second window from the same prefab. It is parented to the root but not stored, so
		// nothing here writes text to it.
		GameObject textbox2 = Instantiate(gmscript.winText);
		textbox2.transform.parent = this.gameObject.transform;		
		
		maxlist = 5;
		
		// Only the instantiated list prefab builds data. Rows are named "list0" to "list4", so
		// their Start stops at the root check above.
		if(this.gameObject.name == "MenuList(Clone)"){
			
			posmode = false;
			// The position button starts hidden; an Sta row touch shows it.
			posbutton = GameObject.Find("position");
			posbutton.SetActive(false);
			
			// Picks the first info view. The six listed screens start on prices (1), Eim starts on
			// stats (3) and every other code starts on descriptions (2).
			if(gmscript.getWinstr() == "Bim" || gmscript.getWinstr() == "Sim" || gmscript.getWinstr() == "Smo" || gmscript.getWinstr() == "Jim" || gmscript.getWinstr() == "Sro" || gmscript.getWinstr() == "Seo"){
				gmscript.infocategory = 1;
			}else if(gmscript.getWinstr() == "Eim"){
				gmscript.infocategory = 3;
			}else{
				gmscript.infocategory = 2;
			}
			
			// The Jim and Wim lists are built only here, from unappraised items (jg 0).
			// UpdataDataBase has no branch for them, so later refreshes keep this array and this
			// listnum, and an item appraised afterwards stays listed.
			if(gmscript.getWinstr() == "Jim" || gmscript.getWinstr() == "Wim"){
				
				listnum = 0;
				for(int i=0;i<gmscript.playerData.itemData.Length;i++){	
					if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].jg == 0){
						listnum ++;
					}				
				}
				itemdata = new ItemData[listnum+1];
				listnum = 0;
				for(int i=0;i<gmscript.playerData.itemData.Length;i++){	
					if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].jg == 0){
						itemdata[listnum] = gmscript.playerData.itemData[i];
						listnum ++;
					}				
				}			
				// The arithmetic is integer division before FloorToInt, so pagemax = (count-1)/5.
				// The array here is one longer than the count; the trailing null slot makes no page.
				gmscript.pagemax = Mathf.FloorToInt((listnum-1) / maxlist);
				
			}
			// Creates the rows, fills the data for the current screen and draws the first page.
			UpdataDataBase();
		}
	}

	
	/// <summary>
	/// Runs on every instance, but acts only on a touch of this object while gmscript.isCommand is
	/// true; the object's name then selects the action.
	/// </summary>
	void Update () {
		if(telretia.getTouchDown(this.gameObject)){
			if(gmscript.isCommand){
				
				// Paging wraps: with pagemax 2, pressing right on page 2 makes page 3, which is
				// above 2, so page becomes 0.
				if(this.gameObject.name == "button_right"){
					gmscript.playSe("touch");
					gmscript.page++;
					if(gmscript.pagemax < gmscript.page){
						gmscript.page = 0;
					}
					// UpdataPage is private but reachable through menuscript, because both
					// instances are MenuList. Only the root holds the rows and data.
					menuscript.UpdataPage();
				}
				
				// Pressing left on page 0 gives -1, which wraps to pagemax.
				if(this.gameObject.name == "button_left"){
					gmscript.playSe("touch");
					gmscript.page--;
					if(0 > gmscript.page){
						gmscript.page = gmscript.pagemax;
					}					
					menuscript.UpdataPage();
				}
				
				// Example: Eim starts at 3; one press shows 4, the next goes to 5 and wraps to 2,
				// since Eim is not one of the price screens.
				if(this.gameObject.name == "button_infochange"){
					
					gmscript.playSe("touch");
					
					gmscript.infocategory++;
					
					// The info view cycles from 1 to 4. Screens that start on the price view wrap
					// back to 1, and the others wrap back to 2, because they have no price view.
					if(gmscript.infocategory > 4){
						if(gmscript.getWinstr() == "Bim" || gmscript.getWinstr() == "Sim" || gmscript.getWinstr() == "Smo" || gmscript.getWinstr() == "Jim" || gmscript.getWinstr() == "Sro" || gmscript.getWinstr() == "Seo"){
							gmscript.infocategory = 1;
						}else{
							gmscript.infocategory = 2;
						}
					}
					
					// A full rebuild is needed because each info view switches different child
					// objects of the item rows on or off.
					menuscript.UpdataDataBase();
				}
				
				// Ends the position step started by an Sta row. gmscript.selectid must parse as an
				// integer team slot and selectcharid names the character placed there.
				if(this.gameObject.name == "button_front" || this.gameObject.name == "button_back"){
					
					gmscript.playSe("touch");
					
					gmscript.playerData.teamData[int.Parse(gmscript.selectid)] = gmscript.playerData.getCharDataId(gmscript.selectcharid);
					
					if(this.gameObject.name == "button_front"){
						// Position 0 is front and 1 is back; UpdataPage draws iconpos[0] or
						// iconpos[1] from this value.
						gmscript.playerData.teamData[int.Parse(gmscript.selectid)].pos = 0;
					}
					if(this.gameObject.name == "button_back"){
						gmscript.playerData.teamData[int.Parse(gmscript.selectid)].pos = 1;
					}
					
					//チュートリアルイベント
					if(gmscript.playerData.tutorial == 2){
						gmscript.playerData.tutorial = 3;
					}					
					
					// Leaves this screen, opens the team menu and destroys the whole list
					// hierarchy, rows and buttons included.
					gmscript.backWinstr();
					Instantiate(gmscript.menuTeam);					
					Destroy(this.transform.root.gameObject);
				}
			
				// Rows are named "list0" to "list4". The match is case-sensitive, so the root
				// "MenuList(Clone)" does not pass. Each branch below ends with a return, except
				// Uim in battle.
				if(this.gameObject.name.IndexOf("list") != -1 && !menuscript.posmode){
					
					// Opens the character detail menu for the touched character. Appending "Ich"
					// to windowMode records the new screen, and the parent, which is the list
					// root, is destroyed.
					if(gmscript.getWinstr() == "Sic" || gmscript.getWinstr() == "Stc" || gmscript.getWinstr() == "Sei"){
						gmscript.playSe("touch");
						gmscript.windowMode = gmscript.windowMode + "Ich";
						gmscript.selectcharid = string.Empty+id;
						gmscript.category = "person";	
						Instantiate(gmscript.menuChar);					
						Destroy(this.gameObject.transform.parent.gameObject);
						return;
					}
					
					//転職
					if(gmscript.getWinstr() == "Sjc"){
						// A job change is refused if any of statuses 1 to 25 is set, or if the job
						// level is below 20. Only then does it go to the job menu with the
						// character's sex and job stored on gmscript.
						CharData chardata = gmscript.playerData.getCharDataId(id);
						gmscript.charjob = chardata.job;
						bool hasstatus = false;
						for(int i=1;i<26;i++){
							if(chardata.getStatus(i) != 0){
								hasstatus = true;
							}
						}
						if(hasstatus){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("tenshokudekinai1",gmscript.systemData.language),string.Empty,string.Empty);
						}else if(chardata.getJobLv() < 20){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("tenshokudekinai2",gmscript.systemData.language),string.Empty,string.Empty);
						}else{
							gmscript.playSe("touch");
							gmscript.charsex = chardata.sex;
							gmscript.windowMode = gmscript.windowMode + "Scb";
							gmscript.selectcharid = string.Empty+id;
							gmscript.category = "person";	
							Instantiate(gmscript.menuJob);										
							Destroy(this.gameObject.transform.parent.gameObject);
						}
						return;
					}
					
					// No menu opens here; the root enters position mode and shows the front and
					// back buttons, which read the stored selectcharid.
					if(gmscript.getWinstr() == "Sta"){
						gmscript.playSe("touch");
						gmscript.selectcharid = id;
						menuscript.posmode = true;
						menuscript.posbutton.SetActive(true);
						return;
					}
					
					//スキル消去
					if(gmscript.getWinstr() == "Ssc"){
						// Statuses 1, 6, 7, 8 and 9 block skill use. Otherwise the list reopens as
						// the Usk skill list for this character.
						CharData chardata = gmscript.playerData.getCharDataId(id);
						if(chardata.getStatus(1) != 0 || chardata.getStatus(6) != 0 || chardata.getStatus(7) != 0 || chardata.getStatus(8) != 0 || chardata.getStatus(9) != 0){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("skilltsukaenai",gmscript.systemData.language),string.Empty,string.Empty);
						}else{
							gmscript.playSe("touch");
							gmscript.selectcharid = id;
							gmscript.windowMode += "Usk";
							Instantiate(gmscript.menuList);									
							Destroy(this.gameObject.transform.parent.gameObject);
						}
						return;
					}
					
					//治療
					if(gmscript.getWinstr() == "Scc"){
						gmscript.playSe("touch");
						// The cost is read back from the row's price text, which UpdataPage writes
						// for Scc. A cost of 0 means no status is set, so there is nothing to
						// heal.
						int price =	int.Parse(this.gameObject.transform.FindChild("price").GetComponent<GUIText>().text);
						//HPMP健全で治療料金0の場合
						if(price == 0){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("chiryouiranai",gmscript.systemData.language),string.Empty,string.Empty);
						}else{
							//料金が足りない場合
							if(gmscript.playerData.getMoney() < price){
								gmscript.playSe("ng");
								gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);							
							}else{
								gmscript.playSe("money");
								CharData chardata = gmscript.playerData.getCharDataId(id);
								// Healing clears statuses 1 to 25 and raises an HP of 0 to 1, then
								// charges the cost and redraws the list with the new values.
								for(int i=1;i<26;i++){
									chardata.status[i] = 0;
								}
								if(chardata.getHp() == 0){
									chardata.setHp(1);
								}
								gmscript.playerData.changeMoney(-1 * price);		
								menuscript.UpdataDataBase();
							}
						}
						return;
					}
					
					//罠解除
					if(gmscript.getWinstr() == "Rmc"){
						
						// A character with status 1 set cannot open the chest.
						if(gmscript.playerData.getCharDataId(id).getStatus(1) != 0){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("akerarenai",gmscript.systemData.language),string.Empty,string.Empty);
						}else{
							gmscript.playSe("touch");
							// Raises the tutorial to at least step 14; a later step is left
							// unchanged.
							if(gmscript.playerData.tutorial < 14){
								gmscript.playerData.tutorial = 14;
							}
							
							// With no trap the chest contents open at once as a "DgnCim" list
							// starting on page 0. With a trap, the chosen character is stored as
							// removeman and MenuChest.removeTrap handles it.
							if(gmscript.charangechest.trap == 0){//罠がない
								gmscript.playSe("open");
								gmscript.windowMode = "DgnCim";
								gmscript.pagemax = 0;
								gmscript.page = 0;
								Instantiate(gmscript.menuList);									
								Destroy(this.gameObject.transform.parent.gameObject);							
							}else{//罠がある
								gmscript.removeman = gmscript.playerData.getCharDataId(id);
								gmscript.backWinstr();
								GameObject menuchest = Instantiate(gmscript.menuChest);
								menuchest.GetComponent<MenuChest>().removeTrap();
								Destroy(this.gameObject.transform.parent.gameObject);
							}
						}
						return;
					}
					
					//アイテム売却
					if(gmscript.getWinstr() == "Bim"){
						gmscript.playSe("touch");
						// For Bim, UpdataPage sets the row id to the catalogue id; for Sim it is
						// the bag id. The item menu opened next reads it from selectitemid.
						gmscript.selectitemid = id;
						gmscript.windowMode += "Iib";
						Instantiate(gmscript.menuItem);									
						Destroy(this.gameObject.transform.parent.gameObject);
						return;
					}
					
					//道具消去
					if(gmscript.getWinstr() == "Sim"){
						gmscript.playSe("touch");
						gmscript.selectitemid = id;
						gmscript.windowMode += "Iis";
						Instantiate(gmscript.menuItem);									
						Destroy(this.gameObject.transform.parent.gameObject);
						return;
					}
					
					//施工
					if(gmscript.getWinstr() == "Smi"){
						gmscript.playSe("touch");
						gmscript.selectitemid = id;					
						// Unappraised items (jg 0) cannot be modified; the others go on to the
						// item menu with "Iic" appended.
						if(gmscript.playerData.getItemDataId(id).jg == 0){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("mikanteikaizoumuri",gmscript.systemData.language),string.Empty,string.Empty);									
						}else{
							gmscript.windowMode = gmscript.windowMode + "Iic";					
							Instantiate(gmscript.menuItem);									
							Destroy(GameObject.Find("MenuList(Clone)").gameObject);
						}
						return;
					}
					
					//武器改造
					if(gmscript.getWinstr() == "Smo"){
						// id is the bag id of the material; selectitemid is the bag id of the item
						// being modified. The cost comes from that item's getModifyCost, and
						// isfree sets it to 0.
						ItemData material = gmscript.playerData.getItemDataId(id);
						int modify_cost = gmscript.playerData.getItemDataId(gmscript.selectitemid).getModifyCost(gmscript.playerData.getItemDataId(id));
						
						if(gmscript.isfree){
							modify_cost = 0;
						}
						
						//料金が足りない場合
						if(gmscript.playerData.getMoney() < modify_cost){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);									
						//属性が異なる場合賭博武器の場合武器の改造ができない
						}else if(material.atri != -1 && gmscript.playerData.getItemDataId(gmscript.selectitemid).atri != 0){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("zokuseihenkouhuka",gmscript.systemData.language),string.Empty,string.Empty);									
						}else{
							gmscript.playSe("modify");
							
							gmscript.playerData.changeMoney(-1 * modify_cost);
							// The material's clone is merged into the item, then the material is
							// deleted by its bag and the bag is sorted to close the gap.
							gmscript.playerData.getItemDataId(gmscript.selectitemid).modifyItem(gmscript.playerData.getItemDataId(id).getClone());
							gmscript.playerData.delItemData(gmscript.playerData.getItemDataId(id).bag);
							gmscript.sortItemData(gmscript.playerData.itemData);	

							// Leaves the material list and reopens the item menu on page 0, since
							// the bag contents have changed.
							gmscript.backWinstr();
							gmscript.pagemax = 0;
							gmscript.page = 0;
							Instantiate(gmscript.menuItem);									
							Destroy(GameObject.Find("MenuList(Clone)").gameObject);
						}
						return;
					}
					
					//武器解体
					if(gmscript.getWinstr() == "Sro"){
						// For Sro the row id is a catalogue id, taken from the selected item's
						// modify slots, so the cost is looked up against the catalogue entry.
						int remove_cost = gmscript.playerData.getItemDataId(gmscript.selectitemid).getRemoveCost(DataBase.getItemDataId(id));
						
						if(gmscript.isfree){
							remove_cost = 0;
						}
						
						//料金が足りない場合
						if(gmscript.playerData.getMoney() < remove_cost){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);									
						}else{
							gmscript.playSe("modify");

							gmscript.playerData.changeMoney(-1 * remove_cost);						
							// removeItem receives the catalogue id of the chosen modify entry.
							gmscript.playerData.getItemDataId(gmscript.selectitemid).removeItem(id);
							gmscript.backWinstr();
							gmscript.pagemax = 0;
							gmscript.page = 0;
							Instantiate(gmscript.menuItem);									
							Destroy(GameObject.Find("MenuList(Clone)").gameObject);
						}
						return;
					}
					
					//武器抽出
					if(gmscript.getWinstr() == "Seo"){
						
						ItemData source = gmscript.playerData.getItemDataId(gmscript.selectitemid);
						ItemData target = gmscript.playerData.getItemDataId(id);
						
						// An equipped source (chara not "-1") cannot be extracted from.
						if(source.chara != "-1"){
							gmscript.playSe("ng");
							gmscript.setTextbox(null,DataBaseText.getText("soubitoridasanai",gmscript.systemData.language),string.Empty,string.Empty);							
						}else{
							int extract_cost = gmscript.playerData.getItemDataId(gmscript.selectitemid).getExtractCost(target);
							
							if(gmscript.isfree){
								extract_cost = 0;
							}
							
							//料金が足りない場合
							if(gmscript.playerData.getMoney() < extract_cost){
								gmscript.playSe("ng");
								gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);	
								
							}else{
								gmscript.playSe("modify");

								gmscript.playerData.changeMoney(-1 * extract_cost);
								
								// Each non-null modify slot of the source overwrites the same slot
								// of the target; null slots leave the target's entries unchanged.
								// The source is then deleted by its bag id.
								for(int i=0;i<source.modify.Length;i++){
									if(source.modify[i] != null){
										target.modify[i] = source.modify[i];
									}
								}
								gmscript.playerData.delItemData(gmscript.selectitemid);
								gmscript.sortItemData(gmscript.playerData.itemData);	
	
								// Steps back twice: past this target list and past the screen that
								// chose the source. It then reopens the list on page 0.
								gmscript.backWinstr();
								gmscript.backWinstr();
								gmscript.pagemax = 0;
								gmscript.page = 0;
								Instantiate(gmscript.menuList);									
								Destroy(this.gameObject.transform.parent.gameObject);
							}
						
						}
						return;
					}
					
					//装備
					if(gmscript.getWinstr() == "Eim"){
						
						//武器装備の場合の処理 装備が気に入らなかったらリストのみを変更する
						CharData chardata = gmscript.playerData.getCharDataId(gmscript.selectcharid);
						// id is a bag id here, and selectcharid is the character being equipped.
						ItemData item = gmscript.playerData.getItemDataId(id);
						
						if(item.jg == 0){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("mikanteisoubi",gmscript.systemData.language),string.Empty,string.Empty);							
						}else{
							gmscript.playSe("touch");
							//武器
							if(int.Parse(id) < 4){
								gmscript.playSe("equip");
								chardata.setArm(gmscript.playerData.getItemDataId(id));
								gmscript.backWinstr();
								Instantiate(gmscript.menuChar);							
								Destroy(GameObject.Find("MenuList(Clone)").gameObject);
							//武器以外
							}else{
								//アイテム一覧から装備対象者を適用して装備選択
								gmscript.selectitemid = id;
								gmscript.windowMode = gmscript.windowMode + "Iie";
								Instantiate(gmscript.menuItem);									
								Destroy(GameObject.Find("MenuList(Clone)").gameObject);
							}
						}
						return;
					}
					
					//機械倉庫入庫
					if(gmscript.getWinstr() == "Kii"){
						// Equipped items cannot be stored. Otherwise a clone goes into the first
						// empty kinkoData slot and the bag entry is deleted; both arrays are
						// re-sorted.
						ItemData item = gmscript.playerData.getItemDataId(id);
						if(item.chara != "-1"){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("soubiirenai",gmscript.systemData.language),string.Empty,string.Empty);											
						}else{
							bool kinko = false;
							// If no slot is null the loop ends with kinko still false, and the
							// full-storage message is shown.
							for(int i=0;i<gmscript.playerData.kinkoData.Length;i++){
								if(gmscript.playerData.kinkoData[i] == null){
									gmscript.playerData.kinkoData[i] = item.getClone();
									gmscript.sortItemData(gmscript.playerData.kinkoData);
									gmscript.playerData.delItemData(item.bag);					
									gmscript.sortItemData(gmscript.playerData.itemData);
									kinko = true;							
									break;
								}
							}
							if(!kinko){
								gmscript.playSe("ng");
								gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("kinkoover",gmscript.systemData.language),string.Empty,string.Empty);											
							}else{
								gmscript.playSe("dump");								
								menuscript.UpdataDataBase();										
							}
						}
						return;
					}
					
					//機械倉庫出庫
					if(gmscript.getWinstr() == "Koi"){
						// The reverse of Kii: a clone goes into the first empty bag slot and the
						// stored copy is deleted by its bag. If no bag slot is free, the bag-full
						// message is shown.
						ItemData item = gmscript.playerData.getKinkoDataId(id);
						bool get = false;
						for(int i=0;i<gmscript.playerData.itemData.Length;i++){
							if(gmscript.playerData.itemData[i] == null){
								gmscript.playerData.itemData[i] = item.getClone();
								gmscript.sortItemData(gmscript.playerData.itemData);
								gmscript.playerData.delKinkoData(item.bag);					
								gmscript.sortItemData(gmscript.playerData.kinkoData);
								get = true;
								break;
							}							
						}
						if(!get){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("bagover",gmscript.systemData.language),string.Empty,string.Empty);											
						}else{
							gmscript.playSe("dump");								
							menuscript.UpdataDataBase();										
						}
						return;
					}
					
					//宝箱持ち出し
					if(gmscript.getWinstr() == "Cim"){
						// Chest entries whose id starts with "58" are paid out as money equal to
						// their price and never enter the bag. Any other entry needs a free slot
						// under getTeamItemRemitNum.
						if(gmscript.charangechest.itemdata[eleno].id.Substring(0,2) == "58"){
							gmscript.playSe("money");
							gmscript.playerData.changeMoney(gmscript.charangechest.itemdata[eleno].price);
						}else{
							if(gmscript.playerData.getItemNum() >= gmscript.playerData.getTeamItemRemitNum()){
								gmscript.playSe("ng");
								gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("bagover",gmscript.systemData.language),string.Empty,string.Empty);											
								return;
							}
							gmscript.playSe("touch");
							gmscript.playerData.addItemData(gmscript.charangechest.itemdata[eleno]);
							gmscript.sortItemData(gmscript.playerData.itemData);									
						}
						// The taken entry is cleared and the chest array sorted, then the list is
						// rebuilt from the changed chest.
						gmscript.charangechest.itemdata[eleno] = null;
						gmscript.sortItemData(gmscript.charangechest.itemdata);
						
						menuscript.UpdataDataBase();						
						return;
					}
					
					//アイテム鑑定
					if(gmscript.getWinstr() == "Jim" || gmscript.getWinstr() == "Wim"){
						// Jim costs price/10 money, so price 250 costs 25 because of integer
						// division. Wim costs the SP of skill "2100" from judgman. An item already
						// appraised (jg 1) is refused.
						ItemData item = gmscript.playerData.getItemDataId(id);
						if(item.jg == 1){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("kanteizumi",gmscript.systemData.language),string.Empty,string.Empty);											
						}else{
							if(gmscript.getWinstr() == "Jim" && item.price/10 > gmscript.playerData.getMoney()){
								gmscript.playSe("ng");
								gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("okanegatarinai",gmscript.systemData.language),string.Empty,string.Empty);	
							}else if(gmscript.getWinstr() == "Wim" && DataBase.getSkillDataId("2100").sp > gmscript.judgman.sp){
								gmscript.playSe("ng");
								gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("sptarinai",gmscript.systemData.language),string.Empty,string.Empty);	
							}else{
								if(gmscript.getWinstr() == "Jim"){
									gmscript.playSe("money");
									gmscript.playerData.changeMoney(-1 * (item.price/10));
								}
								if(gmscript.getWinstr() == "Wim"){
									gmscript.playSe("judg");
									gmscript.judgman.setSp(gmscript.judgman.sp-DataBase.getSkillDataId("2100").sp);
								}
								// Marks the item appraised. The rebuild keeps the Jim or Wim array
								// from Start, so this row stays listed with its new price text.
								item.jg = 1;
											
								menuscript.UpdataDataBase();							
							}
						}
						return;
					}
					
					//メニュー道具使用
					if(gmscript.getWinstr() == "Suc"){
						
						// Either an item or a skill may be pending. Uim clears selectskillid and
						// Usk clears selectitemid, so normally only one of the two blocks runs.
						if(gmscript.selectitemid != string.Empty){
							ItemData item = gmscript.playerData.getItemDataId(gmscript.selectitemid);
							CharData user = null;
							//変動アイテム選択時
							if(gmscript.selectcharid == "-1"){
								user = DataBase.getEnemyData("9999");
							//選択されているアイテム
							}else{
								user = gmscript.playerData.getCharDataId(gmscript.selectcharid);								
							}
							CharData[] target = {gmscript.playerData.getCharDataId(id)};
							gmscript.useItem(item,user,target,this.gameObject.transform.parent.gameObject);
						}
						
						if(gmscript.selectskillid != string.Empty){
							SkillData skill = DataBase.getSkillDataId(gmscript.selectskillid);
							CharData user = gmscript.playerData.getCharDataId(gmscript.selectcharid);
							CharData[] target = {gmscript.playerData.getCharDataId(id)};
							gmscript.useSkill(skill,user,target,this.gameObject.transform.parent.gameObject);
						}
						return;
					}
					
					//戦闘アイテム選択
					if(gmscript.getWinstr() == "Uim"){
						// In battle the choice goes to gmscript.selectItem without a return, so
						// the checks that follow still compare the screen code. Outside battle it
						// opens the item menu with "Iiu".
						gmscript.selectitemid = id;
						gmscript.selectskillid = string.Empty;
						if(gmscript.getWintop() == "Btl"){
							gmscript.selectItem(id,gmscript.selectcharid,this.gameObject.transform.parent.gameObject);
						}else{
							gmscript.playSe("touch");
							gmscript.windowMode = gmscript.windowMode + "Iiu";						
							Instantiate(gmscript.menuItem);
							Destroy(GameObject.Find("MenuList(Clone)").gameObject);							
							return;
						}
					}
					
					//確定使用アイテム選択
					if(gmscript.getWinstr() == "Uei"){
						gmscript.selectitemid = id;
						gmscript.selectskillid = string.Empty;
						ItemData item = DataBase.getItemDataId(id);
						// The list's parent must carry an eventScript, which receives the
						// catalogue entry for this id.
						this.gameObject.transform.parent.gameObject.GetComponent<eventScript>().useEventItem(item);
						return;
					}
					
					//戦闘スキル選択
					if(gmscript.getWinstr() == "Usk"){
						
						// The checks run in order: enough SP, then skill "1900" needing karigoya,
						// then the place: user 2 only under Dgn, 3 only under Btl and 4 only under
						// Twn. The place refusals play the error sound but show no text.
						gmscript.selectitemid = string.Empty;
						gmscript.selectskillid = id;
						
						
						SkillData skill = DataBase.getSkillDataId(id);
						CharData user = gmscript.playerData.getCharDataId(gmscript.selectcharid);
						
						//SPが足りない場合
						if(user.getSp() < skill.sp){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("sptarinai",gmscript.systemData.language),string.Empty,string.Empty);
						}else if(skill.id == "1900" && !gmscript.playerData.karigoya){
							gmscript.playSe("ng");
							gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuList>().textbox,DataBaseText.getText("karigoyadekinai",gmscript.systemData.language),string.Empty,string.Empty);						
						}else if(skill.user == 2 && gmscript.getWintop() != "Dgn"){
							gmscript.playSe("ng");
							return;
						}else if(skill.user == 3 && gmscript.getWintop() != "Btl"){
							gmscript.playSe("ng");
							return;
						}else if(skill.user == 4 && gmscript.getWintop() != "Twn"){
							gmscript.playSe("ng");
							return;

						}else{
							// A type 10 skill needs a pet in the slot given by the single digit at
							// character 8 of the user's obj string, read only for such a skill.
							if(skill.target == 10 && gmscript.playerData.petData[int.Parse(user.obj.Substring(8,1))] == null){
								gmscript.playSe("ng");
								return;
							}
							gmscript.playSe("touch");
							// Target 2 opens the party list (Suc) to pick a member, target 4 opens
							// the enemy menu, and any other target uses the skill at once with no
							// target array.
							if(skill.target == 2){
								gmscript.windowMode = gmscript.windowMode + "Suc";
								Instantiate(gmscript.menuList);
								Destroy(this.gameObject.transform.parent.gameObject);
							}else if(skill.target == 4){
								gmscript.windowMode = gmscript.windowMode + "Sse";
								Instantiate(gmscript.menuEnemy);
								Destroy(this.gameObject.transform.parent.gameObject);
							}else{
								gmscript.useSkill(skill,user,null,this.gameObject.transform.parent.gameObject);
							}
						}
						return;
					}
					
					//スキルセット
					if(gmscript.getWinstr() == "Csk"){
						
						gmscript.playSe("touch");
						// Writes the chosen skill id into the slot named by selectequipid, which
						// must parse as an integer, then returns to the character menu.
						CharData chardata = gmscript.playerData.getCharDataId(gmscript.selectcharid);
						int slot =	int.Parse(gmscript.selectequipid);
						chardata.setskill[slot] = id;
						// Advances the tutorial only from step 17.
						if(gmscript.playerData.tutorial == 17){
							gmscript.playerData.tutorial = 18;
						}
						gmscript.backWinstr();
						Instantiate(gmscript.menuChar);							
						Destroy(GameObject.Find("MenuList(Clone)").gameObject);
						return;
					}					
					
				}
			}
        }
	}
	
	/// <summary>
	/// Rebuilds the five rows from the right prefab for the screen code, lays them out, fills the
	/// data array with listnum and pagemax, and draws the current page. It must run on the root,
	/// which owns the rows.
	/// </summary>
	public void UpdataDataBase(){

		// Rows from the previous build are destroyed before new ones are made, so a refresh never
		// stacks duplicate rows.
		for(int i=0;i<list.Length;i++){
			Destroy(list[i]);
		}
		//マーカ作成
		for(int i=0;i < 5;i++){
			// Character screens use the character row prefab and drop the info button. Price parts
			// stay only for Scc, level-up marks stay only for Lup, and Lup and Scc lose the HP and
			// SP fields.
			if(gmscript.getWinstr() == "Sic" || gmscript.getWinstr() == "Lup" || gmscript.getWinstr() == "Scc" || gmscript.getWinstr() == "Sta" || gmscript.getWinstr() == "Suc" || gmscript.getWinstr() == "Stc" || gmscript.getWinstr() == "Sdc" || gmscript.getWinstr() == "Sjc" || gmscript.getWinstr() == "Rmc" || gmscript.getWinstr() == "Ssc" || gmscript.getWinstr() == "Sei"){
				list[i] = Instantiate(listcharPrefab);
				if(this.transform.FindChild("button_infochange") != null){
					Destroy(this.gameObject.transform.FindChild("button_infochange").gameObject);
				}
				if(gmscript.getWinstr() != "Scc"){
					Destroy(list[i].transform.FindChild("icon_coin").gameObject);
					Destroy(list[i].transform.FindChild("price").gameObject);
				}		
				if(gmscript.getWinstr() == "Lup"){
					Destroy(list[i].transform.FindChild("hp_cap").gameObject);
					Destroy(list[i].transform.FindChild("hp").gameObject);
					Destroy(list[i].transform.FindChild("sp_cap").gameObject);
					Destroy(list[i].transform.FindChild("sp").gameObject);
				}else{
					Destroy(list[i].transform.FindChild("lvup").gameObject);					
					Destroy(list[i].transform.FindChild("jobup").gameObject);
				}	
				if(gmscript.getWinstr() == "Scc"){
					Destroy(list[i].transform.FindChild("hp_cap").gameObject);
					Destroy(list[i].transform.FindChild("hp").gameObject);
					Destroy(list[i].transform.FindChild("sp_cap").gameObject);
					Destroy(list[i].transform.FindChild("sp").gameObject);
				}	
			}
			if(gmscript.getWinstr() == "Uim" || gmscript.getWinstr() == "Bim" || gmscript.getWinstr() == "Sim"|| gmscript.getWinstr() == "Eim" || gmscript.getWinstr() == "Cim" || gmscript.getWinstr() == "Jim" || gmscript.getWinstr() == "Wim"|| gmscript.getWinstr() == "Kii" || gmscript.getWinstr() == "Koi" || gmscript.getWinstr() == "Smi" || gmscript.getWinstr() == "Smo" || gmscript.getWinstr() == "Uei" || gmscript.getWinstr() == "Sro" || gmscript.getWinstr() == "Seo"){
				// Item screens use the item row prefab. Only Uei also removes the info button.
				list[i] = Instantiate(listitemPrefab);
				
				if(gmscript.getWinstr() == "Uei"){
					if(this.transform.FindChild("button_infochange") != null){
						Destroy(this.gameObject.transform.FindChild("button_infochange").gameObject);
					}
				}
				
				// All info-view parts start hidden; the infocategory block below shows only the
				// set for the current view.
				GameObject iconcoin = list[i].transform.FindChild("icon_coin").gameObject;
				GameObject price = list[i].transform.FindChild("price").gameObject;
				GameObject text = list[i].transform.FindChild("text").gameObject;
				GameObject iconstatus = list[i].transform.FindChild("icon_status").gameObject;
				GameObject at = list[i].transform.FindChild("at").gameObject;
				GameObject df = list[i].transform.FindChild("df").gameObject;
				GameObject itl = list[i].transform.FindChild("itl").gameObject;
				GameObject dex = list[i].transform.FindChild("dex").gameObject;
				GameObject spr = list[i].transform.FindChild("spr").gameObject;
				iconcoin.SetActive(false);
				price.SetActive(false);
				text.SetActive(false);
				iconstatus.SetActive(false);
				at.SetActive(false);
				df.SetActive(false);
				itl.SetActive(false);
				dex.SetActive(false);
				spr.SetActive(false);
				GameObject[] iconjob = new GameObject[12];
				// Only the four icons icon_job0 to icon_job3 are fetched; they match the team
				// slots that UpdataPage checks for view 4.
				for(int j=0;j<4;j++){
					iconjob[j] = list[i].transform.FindChild("icon_job"+j).gameObject;
					iconjob[j].SetActive(false);
				}
				
				//表示項目の切替
				if(gmscript.infocategory == 1){
					iconcoin.SetActive(true);
					price.SetActive(true);
					if(gmscript.getWinstr() == "Sim"){
						price.GetComponent<GUIText>().color = Color.red;
					}
				}
				if(gmscript.infocategory == 2){
					text.SetActive(true);
				}
				if(gmscript.infocategory == 3){
					iconstatus.SetActive(true);
					at.SetActive(true);
					df.SetActive(true);
					itl.SetActive(true);
					dex.SetActive(true);
					spr.SetActive(true);
				}
				if(gmscript.infocategory == 4){
					for(int j=0;j<4;j++){
						iconjob[j].SetActive(true);
					}
					text.SetActive(true);
				}
			}
			
			// Skill screens use the skill row prefab and remove the info button.
			if(gmscript.getWinstr() == "Usk" || gmscript.getWinstr() == "Csk"){
				list[i] = Instantiate(listskillPrefab);
				Destroy(this.gameObject.transform.FindChild("button_infochange").gameObject);
			}
			
			//段組
			list[i].transform.parent = this.gameObject.transform;
			list[i].name = "list"+i;
			Rect pos = list[i].transform.GetComponent<GUITexture>().pixelInset;
			pos.y -= 48 * i * telretia.getScale();
			list[i].transform.GetComponent<GUITexture>().pixelInset = pos;
			
			// The row's direct children are moved by the same amount. GUITexture uses pixelInset
			// and GUIText uses pixelOffset, so each type is handled on its own.
			for (int j=0;j<list[i].transform.childCount;j++){
				GameObject child = list[i].transform.GetChild(j).gameObject;
				if(list[i].transform.GetChild(j).GetComponent<GUITexture>() != null){
					pos = child.transform.GetComponent<GUITexture>().pixelInset;
					pos.y -= 48 * i * telretia.getScale();
					child.transform.GetComponent<GUITexture>().pixelInset = pos;
				}
				if(list[i].transform.GetChild(j).GetComponent<GUIText>() != null){
					Vector2 offset = child.transform.GetComponent<GUIText>().pixelOffset;
					offset.y -= 48 * i * telretia.getScale();
					child.transform.GetComponent<GUIText>().pixelOffset = offset;
				}
			}
			
			// On equip screens the texts nested under icon_status are moved as well; the loop
			// above reaches only direct children.
			if(gmscript.windowMode.IndexOf("equip") != -1){
				for (int j=0;j<list[i].transform.FindChild("icon_status").transform.childCount;j++){
					GameObject child = list[i].transform.FindChild("icon_status").GetChild(j).gameObject;
					Vector2 offset = child.transform.GetComponent<GUIText>().pixelOffset;
					offset.y -= 48 * i * telretia.getScale();
					child.transform.GetComponent<GUIText>().pixelOffset = offset;
				}
			}
		}
		
		// These screens list every owned character, packed into chardata in roster order.
		if(gmscript.getWinstr() == "Sic" || gmscript.getWinstr() == "Sjc" || gmscript.getWinstr() == "Sdc"){
			listnum = 0;
			for(int i=0;i<gmscript.playerData.charData.Length;i++){	
				if(gmscript.playerData.charData[i] != null){
					listnum ++;
				}
			}
			chardata = new CharData[listnum];
			listnum = 0;
			for(int i=0;i<gmscript.playerData.charData.Length;i++){	
				if(gmscript.playerData.charData[i] != null){
					chardata[listnum] = gmscript.playerData.charData[i];
					listnum ++;
				}
			}
			// Integer division keeps this safe on an empty list: 0 characters give (0-1)/5, which
			// is 0, and 11 give 10/5, which is 2, so pages 0 to 2.
			gmscript.pagemax = Mathf.FloorToInt((chardata.Length-1) / maxlist);
		}
		
		// These screens list the non-null team members.
		if(gmscript.getWinstr() == "Stc" || gmscript.getWinstr() == "Scc" || gmscript.getWinstr() == "Rmc" || gmscript.getWinstr() == "Ssc" || gmscript.getWinstr() == "Sei"){
			listnum = 0;
			for(int i=0;i<gmscript.playerData.teamData.Length;i++){	
				if(gmscript.playerData.teamData[i] != null){
					listnum ++;
				}
			}
			chardata = new CharData[listnum];
			listnum = 0;
			for(int i=0;i<gmscript.playerData.teamData.Length;i++){	
				if(gmscript.playerData.teamData[i] != null){
					chardata[listnum] = gmscript.playerData.teamData[i];
					listnum ++;
				}
			}
			gmscript.pagemax = Mathf.FloorToInt((chardata.Length-1) / maxlist);
		}
		
		if(gmscript.getWinstr() == "Suc"){
			listnum = 0;
			for(int i=0;i<gmscript.playerData.teamData.Length;i++){	
				if(gmscript.playerData.teamData[i] != null){
					listnum ++;
				}
			}
			chardata = new CharData[listnum];
			listnum = 0;
			for(int i=0;i<gmscript.playerData.teamData.Length;i++){	
				if(gmscript.playerData.teamData[i] != null){
					chardata[listnum] = gmscript.playerData.teamData[i];
					listnum ++;
				}
			}
			gmscript.pagemax = Mathf.FloorToInt((chardata.Length-1) / maxlist);
		}	
		
		// Only team members with a pending level-up or job-up (lvupinfo1 or lvupinfo2 above 0) are
		// listed.
		if(gmscript.getWinstr() == "Lup"){
			listnum = 0;
			for(int i=0;i<gmscript.playerData.teamData.Length;i++){	
				if(gmscript.playerData.teamData[i] != null){
					if(gmscript.playerData.teamData[i].lvupinfo1 > 0 || gmscript.playerData.teamData[i].lvupinfo2 > 0){
						listnum ++;
					}
				}
			}
			chardata = new CharData[listnum];
			listnum = 0;
			for(int i=0;i<gmscript.playerData.teamData.Length;i++){	
				if(gmscript.playerData.teamData[i] != null){
					if(gmscript.playerData.teamData[i].lvupinfo1 > 0 || gmscript.playerData.teamData[i].lvupinfo2 > 0){
						chardata[listnum] = gmscript.playerData.teamData[i];
						listnum ++;
					}
				}
			}
			gmscript.pagemax = Mathf.FloorToInt((chardata.Length-1) / maxlist);
		}
		
		// Bag slots 0 to 3 are skipped. In battle only items with eq 4, or items held by the
		// selected character, are listed.
		if(gmscript.getWinstr() == "Uim"){
			listnum = 0;
			for(int i=4;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null){
					ItemData item = gmscript.playerData.itemData[i];
					//戦闘時は戦闘者が使えるアイテムのみ表示させる
					if(gmscript.getWintop() == "Btl"){
						if(item.eq == 4 || (item.eq != 4 && item.chara == gmscript.selectcharid)){
							listnum ++;
						}
					}else{
						listnum ++;		
					}
				}
			}
			itemdata = new ItemData[listnum];
			listnum = 0;
			for(int i=4;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null){
					ItemData item = gmscript.playerData.itemData[i];
					//戦闘時は戦闘者が使えるアイテムのみ表示させる
					if(gmscript.getWintop() == "Btl"){
						if(item.eq == 4 || (item.eq != 4 && item.chara == gmscript.selectcharid)){
							itemdata[listnum] = gmscript.playerData.itemData[i];
							listnum ++;
						}
					}else{
						itemdata[listnum] = gmscript.playerData.itemData[i];
						listnum ++;							
					}
				}
			}
			// On an empty list pagemax is left at its earlier value; UpdataPage still hides every
			// row because listnum is 0.
			if(itemdata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((itemdata.Length-1) / maxlist);
			}
		}	
		
		// Lists shop catalogue entries with a sell value whose item type, as a string, matches
		// gmscript.category. An event-locked entry (eve not -1) needs its event flag set.
		// isallsell lets every catalogue entry through.
		if(gmscript.getWinstr() == "Bim"){
			listnum = 0;
			for(int i=0;i<DataBase.itemData.Length;i++){	
				if((DataBase.itemData[i].sell != 0 && (string.Empty + DataBase.itemData[i].item) == gmscript.category) || gmscript.isallsell){
					//条件つきアイテムを選考する
					if(DataBase.itemData[i].eve == -1){
						listnum ++;							
					}else if(DataBase.itemData[i].eve != -1 && (gmscript.playerData.eventflg[DataBase.itemData[i].eve] > 0)){
						listnum ++;							
					}else if(gmscript.isallsell){
						listnum ++;							
					}
				}
			}
			itemdata = new ItemData[listnum];
			listnum = 0;
			for(int i=0;i<DataBase.itemData.Length;i++){	
				if((DataBase.itemData[i].sell != 0 && (string.Empty + DataBase.itemData[i].item) == gmscript.category) || gmscript.isallsell){
					//条件つきアイテムを選考する
					if(DataBase.itemData[i].eve == -1){
						itemdata[listnum] = DataBase.itemData[i];
						listnum ++;
					}else if(DataBase.itemData[i].eve != -1 && (gmscript.playerData.eventflg[DataBase.itemData[i].eve] > 0)){
						itemdata[listnum] = DataBase.itemData[i];
						listnum ++;							
					}else if(gmscript.isallsell){
						itemdata[listnum] = DataBase.itemData[i];
						listnum ++;							
					}
					
				}
			}				
			gmscript.pagemax = Mathf.FloorToInt((itemdata.Length-1) / maxlist);
		}
		
		// Sim and Kii list every bag item from slot 4 on.
		if(gmscript.getWinstr() == "Sim" || gmscript.getWinstr() == "Kii"){
			listnum = 0;
			for(int i=4;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null){
					listnum ++;							
				}
			}
			itemdata = new ItemData[listnum];
			listnum = 0;
			for(int i=4;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null){
					itemdata[listnum] = gmscript.playerData.itemData[i];
					listnum ++;
				}
			}
			if(itemdata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((itemdata.Length-1) / maxlist);
			}
		}
		
		// Smi lists bag items from slot 4 on whose item type is below 4.
		if(gmscript.getWinstr() == "Smi"){
			listnum = 0;
			for(int i=4;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].item < 4){
					listnum ++;							
				}
			}
			itemdata = new ItemData[listnum];
			listnum = 0;
			for(int i=4;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].item < 4){
					itemdata[listnum] = gmscript.playerData.itemData[i];
					listnum ++;
				}
			}
			if(itemdata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((itemdata.Length-1) / maxlist);
			}
		}
		
		
		// Lists appraised bag items whose craft flag matches the selected item's type, from 0 to
		// 3; for example an item of type 2 accepts materials with craft[2] equal to 1.
		if(gmscript.getWinstr() == "Smo"){
			ItemData moto = gmscript.playerData.getItemDataId(gmscript.selectitemid);
			listnum = 0;
			for(int i=4;i<gmscript.playerData.itemData.Length;i++){
				if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].jg == 1){
					if((moto.item == 0 && gmscript.playerData.itemData[i].craft[0] == 1) ||
					   (moto.item == 1 && gmscript.playerData.itemData[i].craft[1] == 1) || 
					   (moto.item == 2 && gmscript.playerData.itemData[i].craft[2] == 1) || 
					   (moto.item == 3 && gmscript.playerData.itemData[i].craft[3] == 1)){
						listnum ++;							
					}
				}
			}
			itemdata = new ItemData[listnum];
			listnum = 0;
			for(int i=4;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].jg == 1){
					if((moto.item == 0 && gmscript.playerData.itemData[i].craft[0] == 1) || 
					   (moto.item == 1 && gmscript.playerData.itemData[i].craft[1] == 1) || 
					   (moto.item == 2 && gmscript.playerData.itemData[i].craft[2] == 1) || 
					   (moto.item == 3 && gmscript.playerData.itemData[i].craft[3] == 1)){
						itemdata[listnum] = gmscript.playerData.itemData[i];
						listnum ++;									
					}
				}
			}
			if(itemdata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((itemdata.Length-1) / maxlist);
			}
		}
		
		// Lists the catalogue entries named in the selected item's modify slots, skipping null
		// slots.
		if(gmscript.getWinstr() == "Sro"){
			ItemData moto = gmscript.playerData.getItemDataId(gmscript.selectitemid);
			listnum = 0;
			for(int i=0;i<moto.modify.Length;i++){	
				if(moto.modify[i] != null){
					listnum ++;							
				}
			}
			itemdata = new ItemData[listnum];
			listnum = 0;
			for(int i=0;i<moto.modify.Length;i++){	
				if(moto.modify[i] != null){
					itemdata[listnum] = DataBase.getItemDataId(moto.modify[i]);
					itemdata[listnum].jg = 1;//識別情報を結果リストから持たないので問答無用で鑑定済みとする。
					listnum ++;
				}
			}
			if(itemdata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((itemdata.Length-1) / maxlist);
			}
		}
		
		// Lists bag items whose id starts with the same character as the selected item, excluding
		// the selected item itself by bag id.
		if(gmscript.getWinstr() == "Seo"){
			ItemData moto = gmscript.playerData.getItemDataId(gmscript.selectitemid);
			string type = moto.id.Substring(0,1);
			listnum = 0;
			for(int i=0;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].id.Substring(0,1) == type && gmscript.playerData.itemData[i].bag != moto.bag){
					listnum ++;
				}
			}
			itemdata = new ItemData[listnum];
			listnum = 0;
			for(int i=0;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].id.Substring(0,1) == type && gmscript.playerData.itemData[i].bag != moto.bag){
					itemdata[listnum] = gmscript.playerData.itemData[i];
					listnum ++;
				}
			}
			if(itemdata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((itemdata.Length-1) / maxlist);
			}
		}
		
		// Lists every stored kinkoData item.
		if(gmscript.getWinstr() == "Koi"){
			listnum = 0;
			for(int i=0;i<gmscript.playerData.kinkoData.Length;i++){
				if(gmscript.playerData.kinkoData[i] != null){
					listnum ++;
				}
			}
			itemdata = new ItemData[listnum];
			listnum = 0;
			for(int i=0;i<gmscript.playerData.kinkoData.Length;i++){
				if(gmscript.playerData.kinkoData[i] != null){
					itemdata[listnum] = gmscript.playerData.kinkoData[i];
					listnum ++;
				}
			}
			if(itemdata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((itemdata.Length-1) / maxlist);
			}
		}
		
		// Lists items the character's job can use, whose eq equals the slot in selectequipid, and
		// which are unequipped or equipped by this same character.
		if(gmscript.getWinstr() == "Eim"){
			int job = gmscript.playerData.getCharDataId(gmscript.selectcharid).job;
			int slot =	int.Parse(gmscript.selectequipid);
			listnum = 0;
			for(int i=0;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].job[job] != 0 && gmscript.playerData.itemData[i].eq == slot){
					if(gmscript.playerData.itemData[i].chara == "-1" || gmscript.playerData.itemData[i].chara == gmscript.playerData.getCharDataId(gmscript.selectcharid).id){
						listnum ++;							
					}
				}
			}
			// The array holds one slot more than the matches, so the last slot stays null. pagemax
			// is taken from the matches, so 5 matches give pagemax 0.
			itemdata = new ItemData[listnum+1];
			listnum = 0;
			for(int i=0;i<gmscript.playerData.itemData.Length;i++){	
				if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].job[job] != 0 && gmscript.playerData.itemData[i].eq == slot){
					if(gmscript.playerData.itemData[i].chara == "-1" || gmscript.playerData.itemData[i].chara == gmscript.playerData.getCharDataId(gmscript.selectcharid).id){
						itemdata[listnum] = gmscript.playerData.itemData[i];
						listnum ++;							
					}
				}
			}
			if(itemdata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((listnum-1) / maxlist);
			}
		}
		
		// Lists the non-null chest entries. The array has one spare null slot, and pagemax is
		// taken from the count, as for Eim.
		if(gmscript.getWinstr() == "Cim"){
			listnum = 0;
			for(int i=0;i<gmscript.charangechest.itemdata.Length;i++){	
				if(gmscript.charangechest.itemdata[i] != null){
					listnum ++;							
				}
			}
			itemdata = new ItemData[listnum+1];
			listnum = 0;
			for(int i=0;i<gmscript.charangechest.itemdata.Length;i++){	
				if(gmscript.charangechest.itemdata[i] != null){
					itemdata[listnum] = gmscript.charangechest.itemdata[i];
					if(itemdata[listnum].id.Substring(0,2) == "58" ){//金
						itemdata[listnum].jg = 1;
					}
					listnum ++;
				}
			}
			if(itemdata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((listnum-1) / maxlist);
			}
		}
		
		// Lists every non-null event item.
		if(gmscript.getWinstr() == "Uei"){
			listnum = 0;
			for(int i=0;i<gmscript.playerData.eventitemData.Length;i++){
				if(gmscript.playerData.eventitemData[i] != null){
					listnum ++;
				}
			}
			itemdata = new ItemData[listnum];
			listnum = 0;
			for(int i=0;i<gmscript.playerData.eventitemData.Length;i++){
				if(gmscript.playerData.eventitemData[i] != null){
					itemdata[listnum] = gmscript.playerData.eventitemData[i];
					listnum ++;
				}
			}
			if(itemdata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((itemdata.Length-1) / maxlist);
			}
		}
		
		// Lists the character's set skills, skipping "0000". User 1 is always shown, user 2 only
		// under Dgn or Twn when the caller is not Btl, and user 3 only when the caller is Btl.
		if(gmscript.getWinstr() == "Usk"){
			listnum = 0;
			for(int i=0;i<gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill.Length;i++){	
				if(gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill[i] != "0000"){
					SkillData skill = DataBase.getSkillDataId(gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill[i]);
					//成長、探索、戦闘の順
					if(skill.user == 1){
						listnum ++;							
					}
					if(skill.user == 2){
						if(gmscript.getWintop() == "Dgn" || gmscript.getWintop() == "Twn"){
							if(gmscript.getCallstr() != "Btl"){
								listnum ++;
							}
						}
					}
					if(skill.user == 3){
						if(gmscript.getCallstr() == "Btl"){
							listnum ++;
						}
					}
				}
			}
			skilldata = new SkillData[listnum];
			listnum = 0;
			for(int i=0;i<gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill.Length;i++){	
				if(gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill[i] != "0000"){
					SkillData skill = DataBase.getSkillDataId(gmscript.playerData.getCharDataId(gmscript.selectcharid).setskill[i]);
					//成長、探索、戦闘の順
					if(skill.user == 1){
						skilldata[listnum] = skill;
						listnum ++;							
					}
					if(skill.user == 2){
						if(gmscript.getWintop() == "Dgn" || gmscript.getWintop() == "Twn"){
							if(gmscript.getCallstr() != "Btl"){
								skilldata[listnum] = skill;
								listnum ++;
							}
						}
					}
					if(skill.user == 3){
						if(gmscript.getCallstr() == "Btl"){
							skilldata[listnum] = skill;
							listnum ++;
						}
					}
				}
			}
			// pagemax is fixed at 0 here, so the skill list shows a single page.
			if(skilldata.Length != 0){
				gmscript.pagemax = 0;
			}
		}
		
		// Slot "0" offers only the job skill, whose id is (9 + job) followed by "00"; job 2 gives
		// "1100". Other slots offer "0000" first, then each learned skill whose id is not "00" at
		// characters 2 and 3.
		if(gmscript.getWinstr() == "Csk"){
			
			if(gmscript.selectequipid == "0"){
				listnum = 1;
				skilldata = new SkillData[1];
				skilldata[0] = DataBase.getSkillDataId(string.Empty + (9+gmscript.playerData.getCharDataId(gmscript.selectcharid).job) + "00");
			}else{			
				// listnum starts at 1 to leave index 0 for the "0000" entry placed after the array
				// is sized.
				listnum = 1;
				for(int i=1;i<gmscript.playerData.getCharDataId(gmscript.selectcharid).skill.Length;i++){	
					if(gmscript.playerData.getCharDataId(gmscript.selectcharid).skill[i] != null && gmscript.playerData.getCharDataId(gmscript.selectcharid).skill[i].Substring(2,2) != "00"){
						listnum ++;							
					}
				}
				skilldata = new SkillData[listnum];
				listnum = 1;
				skilldata[0] = DataBase.getSkillDataId("0000");	
				for(int i=1;i<gmscript.playerData.getCharDataId(gmscript.selectcharid).skill.Length;i++){	
					if(gmscript.playerData.getCharDataId(gmscript.selectcharid).skill[i] != null && gmscript.playerData.getCharDataId(gmscript.selectcharid).skill[i].Substring(2,2) != "00"){
						skilldata[listnum] = DataBase.getSkillDataId(gmscript.playerData.getCharDataId(gmscript.selectcharid).skill[i]);
						listnum ++;
					}
				}
			}
			if(skilldata.Length != 0){
				gmscript.pagemax = Mathf.FloorToInt((skilldata.Length-1) / maxlist);
			}
		}
		
		// Lists owned characters who are not in team slots 0 to 3, as the candidates for
		// placement.
		if(gmscript.getWinstr() == "Sta"){
			
			
			//派遣冒険者を省く
			listnum = 0;
			for(int i=0;i<gmscript.playerData.charData.Length;i++){
				if(gmscript.playerData.charData[i] != null){
					bool inteam = false;
					for(int j=0;j<4;j++){
						if(gmscript.playerData.teamData[j] != null && gmscript.playerData.teamData[j].id == gmscript.playerData.charData[i].id){
							inteam = true;
						}
					}
					if(!inteam){
						listnum ++;
					}					
				}
			}
			chardata = new CharData[listnum];
			listnum = 0;
			for(int i=0;i<gmscript.playerData.charData.Length;i++){
				if(gmscript.playerData.charData[i] != null){
					bool inteam = false;
					for(int j=0;j<4;j++){
						if(gmscript.playerData.teamData[j] != null && gmscript.playerData.teamData[j].id == gmscript.playerData.charData[i].id){
							inteam = true;
						}
					}
					if(!inteam){
						chardata[listnum] = gmscript.playerData.charData[i];
						listnum ++;
					}					
				}
			}
			gmscript.pagemax = Mathf.FloorToInt((chardata.Length-1) / maxlist);
		}
		
		// Draws the page with the data just built; listnum now holds this screen's count.
		UpdataPage();
	}
	
	/// <summary>
	/// Fills up to five rows from the data array at index row + page × 5 and hides the rest.
	/// Example: 12 entries on page 2 fill rows 0 and 1 with entries 10 and 11 and hide rows 2 to 4.
	/// </summary>
	private void UpdataPage(){	
		
		for(int i=0;i < maxlist;i++){
			
			if(i+gmscript.page*maxlist < listnum){
				list[i].SetActive(true);
			
				//転職,魔法適性,状態異常,TOPメニュースキル,酒場スキル
				if(gmscript.getWinstr() == "Sic" || gmscript.getWinstr() == "Lup" || gmscript.getWinstr() == "Sta" || gmscript.getWinstr() == "Suc" || gmscript.getWinstr() == "Stc" || gmscript.getWinstr() == "Sdc" || gmscript.getWinstr() == "Sjc" || gmscript.getWinstr() == "Rmc" || gmscript.getWinstr() == "Ssc" || gmscript.getWinstr() == "Sei"){	
					// The row keeps the character id, and its own Update passes it on when the row
					// is touched.
					list[i].GetComponent<MenuList>().id = string.Empty+chardata[i+gmscript.page*maxlist].id;
					
					// The job icon set is chosen by sex: 0 male and 1 female. The icon is then
					// indexed by job.
					Texture[] iconjob = null;
					if(chardata[i+gmscript.page*maxlist].sex == 0){
						iconjob = gmscript.iconjob_m;
					}
					if(chardata[i+gmscript.page*maxlist].sex == 1){
						iconjob = gmscript.iconjob_f;
					}
					
					list[i].transform.FindChild("charchip").GetComponent<GUITexture>().texture = iconjob[chardata[i+gmscript.page*maxlist].job];
					list[i].transform.FindChild("name").GetComponent<GUIText>().text = chardata[i+gmscript.page*maxlist].name[gmscript.systemData.language];
					
					// Lup rows blank the level text, because this screen shows the level-up marks
					// in its place.
					if(gmscript.getWinstr() != "Lup"){
						list[i].transform.FindChild("lv").GetComponent<GUIText>().text = string.Empty+chardata[i+gmscript.page*maxlist].getLv();
					}else{
						list[i].transform.FindChild("lv_cap").GetComponent<GUIText>().text = string.Empty;
						list[i].transform.FindChild("lv").GetComponent<GUIText>().text = string.Empty;
					}
					
					//前後衛
					if(chardata[i+gmscript.page*maxlist].pos == 0){
						list[i].transform.FindChild("pos").GetComponent<GUITexture>().texture = gmscript.iconpos[0];
					}else if(chardata[i+gmscript.page*maxlist].pos == 1){
						list[i].transform.FindChild("pos").GetComponent<GUITexture>().texture = gmscript.iconpos[1];						
					}else{
						list[i].transform.FindChild("pos").GetComponent<GUITexture>().texture = null;						
					}
					
					// HP and SP are shown as current/max, for example "35/60".
					if(gmscript.getWinstr() != "Lup"){
						list[i].transform.FindChild("hp").GetComponent<GUIText>().text = string.Empty+chardata[i+gmscript.page*maxlist].getHp()+"/"+chardata[i+gmscript.page*maxlist].getMaxHp();
						list[i].transform.FindChild("sp").GetComponent<GUIText>().text = string.Empty+chardata[i+gmscript.page*maxlist].getSp()+"/"+chardata[i+gmscript.page*maxlist].getMaxSp();
					}else{
						
						// A mark is cleared when its flag is 0, so only the level-up or job-up
						// that happened stays visible.
						if(chardata[i+gmscript.page*maxlist].lvupinfo1 == 0){
							list[i].transform.FindChild("lvup").GetComponent<GUITexture>().texture = null;
						}
						if(chardata[i+gmscript.page*maxlist].lvupinfo2 == 0){
							list[i].transform.FindChild("jobup").GetComponent<GUITexture>().texture = null;
						}
						
						// A job-up value above 1 shows the new-skill text. At tutorial step 16 it
						// also moves to step 17 and saves the player data.
						if(chardata[i+gmscript.page*maxlist].lvupinfo2 > 1){
							if(gmscript.playerData.tutorial == 16){
								gmscript.playerData.tutorial = 17;
								gmscript.SavePlayerdata();
							}
							list[i].transform.FindChild("newskill").GetComponent<GUIText>().text = DataBaseText.getText("getnewskill",gmscript.systemData.language);
						}						
					}
				}
				
				// Heal rows show a cost of level × 10 for each set status from 1 to 25; the status
				// 1 test also accepts negative values. Level 7 with two statuses costs 140.
				if(gmscript.getWinstr() == "Scc"){
					list[i].GetComponent<MenuList>().id = string.Empty+chardata[i+gmscript.page*maxlist].id;
					
					Texture[] iconjob = null;
					if(chardata[i+gmscript.page*maxlist].sex == 0){
						iconjob = gmscript.iconjob_m;
					}
					if(chardata[i+gmscript.page*maxlist].sex == 1){
						iconjob = gmscript.iconjob_f;
					}
					
					list[i].transform.FindChild("charchip").GetComponent<GUITexture>().texture = iconjob[chardata[i+gmscript.page*maxlist].job];
					list[i].transform.FindChild("name").GetComponent<GUIText>().text = chardata[i+gmscript.page*maxlist].name[gmscript.systemData.language];
					list[i].transform.FindChild("lv").GetComponent<GUIText>().text = string.Empty+chardata[i+gmscript.page*maxlist].getLv();
					
					if(gmscript.getWinstr() == "Scc"){
						int cost = 0;
						int count = 0;
						for(int j=1;j<26;j++){
							if(chardata[i+gmscript.page*maxlist].getStatus(j) > 0 || (j == 1 && chardata[i+gmscript.page*maxlist].getStatus(1) != 0)){
								if(j ==1){
									cost += chardata[i+gmscript.page*maxlist].getLv() * 10;
								}else if(j ==4){
									cost += chardata[i+gmscript.page*maxlist].getLv() * 10;									
								}else if(j ==5){
									cost += chardata[i+gmscript.page*maxlist].getLv() * 10;									
								}else{
									cost += chardata[i+gmscript.page*maxlist].getLv() * 10;
								}
								// Up to nine status icons are drawn, in status order; further
								// statuses still add to the cost.
								if(count<9){
									list[i].transform.FindChild("icon_status"+count).GetComponent<GUITexture>().texture = gmscript.iconijou[j];
									count++;
								}	
							}
						}
						// This text is what the Scc touch handler parses back as the price.
						list[i].transform.FindChild("price").GetComponent<GUIText>().text = string.Empty+cost;
					}
				}	
				
				if(gmscript.getWinstr() == "Uim" || gmscript.getWinstr() == "Bim" || gmscript.getWinstr() == "Sim" || gmscript.getWinstr() == "Eim" || gmscript.getWinstr() == "Cim" || gmscript.getWinstr() == "Jim" || gmscript.getWinstr() == "Wim"|| gmscript.getWinstr() == "Kii" || gmscript.getWinstr() == "Koi" || gmscript.getWinstr() == "Smi" || gmscript.getWinstr() == "Smo" || gmscript.getWinstr() == "Uei" || gmscript.getWinstr() == "Sro" || gmscript.getWinstr() == "Seo"){
					
					// Item icons are loaded from Resources by the icon name stored in the item.
					Texture2D icon = Resources.Load("Images/icon/item/"+itemdata[i+gmscript.page*maxlist].icon) as Texture2D;
					
					list[i].transform.FindChild("icon").GetComponent<GUITexture>().texture = icon;
					
					// Any item whose chara is not "-1" is marked "E" as equipped.
					if(itemdata[i+gmscript.page*maxlist].chara != "-1"){
						list[i].transform.FindChild("equip").GetComponent<GUIText>().text = "E";
					}else{
						list[i].transform.FindChild("equip").GetComponent<GUIText>().text = string.Empty;
					}
					
					// Unappraised items show their unknown name in the current language.
					if(itemdata[i+gmscript.page*maxlist].jg == 1){
						list[i].transform.FindChild("name").GetComponent<GUIText>().text = itemdata[i+gmscript.page*maxlist].getName(gmscript.systemData.language);
					}else{
						list[i].transform.FindChild("name").GetComponent<GUIText>().text = itemdata[i+gmscript.page*maxlist].unknown[gmscript.systemData.language];
					}
					
					// The bar width is exp/nextExp of 40 pixels, times scale. exp 30 of 60 at
					// scale 2 gives 40 pixels. A nextExp of 0 leaves the ratio at 0.
					float ratio = 0;
					if( itemdata[i+gmscript.page*maxlist].getNextExp() != 0){
						ratio = (float)itemdata[i+gmscript.page*maxlist].exp / (float)itemdata[i+gmscript.page*maxlist].getNextExp();
					}
					
					Rect pos = list[i].transform.FindChild("exp_bar").GetComponent<GUITexture>().pixelInset;
					pos.width = (int)(40*ratio*telretia.getScale());
					list[i].transform.FindChild("exp_bar").GetComponent<GUITexture>().pixelInset = pos;
					

					
					// The second bar appears only when exp has reached a nonzero nextExp.
					if(itemdata[i+gmscript.page*maxlist].exp < itemdata[i+gmscript.page*maxlist].getNextExp() || itemdata[i+gmscript.page*maxlist].getNextExp() == 0){
						list[i].transform.FindChild("exp_bar2").transform.gameObject.SetActive(false);											
					}else{
						list[i].transform.FindChild("exp_bar2").transform.gameObject.SetActive(true);											
					}
					
					//アイテム購入等の値段
					if(gmscript.infocategory == 1){
						if(gmscript.getWinstr() == "Scc"){
							list[i].transform.FindChild("price").GetComponent<GUIText>().text = string.Empty+itemdata[i+gmscript.page*maxlist].price;
						}
						if(gmscript.getWinstr() == "Bim"){
							list[i].transform.FindChild("price").GetComponent<GUIText>().text = string.Empty+itemdata[i+gmscript.page*maxlist].price;
						}
						if(gmscript.getWinstr() == "Sim"){
							// Sim shows half the price, with integer division, so price 75 shows
							// 37.
							list[i].transform.FindChild("price").GetComponent<GUIText>().text = string.Empty+itemdata[i+gmscript.page*maxlist].price/2;
						}
						if(gmscript.getWinstr() == "Smo"){
							// Modify, remove and extract prices come from the selected item's own
							// cost methods, applied to each listed entry.
							list[i].transform.FindChild("price").GetComponent<GUIText>().text = string.Empty+gmscript.playerData.getItemDataId(gmscript.selectitemid).getModifyCost(itemdata[i+gmscript.page*maxlist]);
						}
						if(gmscript.getWinstr() == "Sro"){
							list[i].transform.FindChild("price").GetComponent<GUIText>().text = string.Empty+gmscript.playerData.getItemDataId(gmscript.selectitemid).getRemoveCost(itemdata[i+gmscript.page*maxlist]);
						}
						if(gmscript.getWinstr() == "Seo"){
							list[i].transform.FindChild("price").GetComponent<GUIText>().text = string.Empty+gmscript.playerData.getItemDataId(gmscript.selectitemid).getExtractCost(itemdata[i+gmscript.page*maxlist]);
						}
						// Unappraised items show the appraisal fee price/10; appraised ones show a
						// fixed text instead of a price.
						if(gmscript.getWinstr() == "Jim"){
							if(itemdata[i+gmscript.page*maxlist].jg == 0){
								list[i].transform.FindChild("price").GetComponent<GUIText>().text = string.Empty+itemdata[i+gmscript.page*maxlist].price/10;
							}else{
								list[i].transform.FindChild("price").GetComponent<GUIText>().text =  DataBaseText.getText("kanteichokugo",gmscript.systemData.language);
							}
						}
					}
					//アイテム名前等
					if(gmscript.infocategory == 2){
						if(itemdata[i+gmscript.page*maxlist].jg == 1){
							list[i].transform.FindChild("text").GetComponent<GUIText>().text = string.Empty+itemdata[i+gmscript.page*maxlist].text[gmscript.systemData.language];
						}else{
							list[i].transform.FindChild("text").GetComponent<GUIText>().text = DataBaseText.getText("mikantei",gmscript.systemData.language);
						}
					}
					//アイテム性能比較
					if(gmscript.infocategory == 3){
						// Stats are hidden as "?" until the item is appraised.
						if(itemdata[i+gmscript.page*maxlist].jg == 1){
							list[i].transform.FindChild("at").GetComponent<GUIText>().text = string.Empty+itemdata[i+gmscript.page*maxlist].getAt();
							list[i].transform.FindChild("df").GetComponent<GUIText>().text = string.Empty+itemdata[i+gmscript.page*maxlist].getDf();
							list[i].transform.FindChild("itl").GetComponent<GUIText>().text = string.Empty+itemdata[i+gmscript.page*maxlist].getItl();
							list[i].transform.FindChild("dex").GetComponent<GUIText>().text = string.Empty+itemdata[i+gmscript.page*maxlist].getTcn();
							list[i].transform.FindChild("spr").GetComponent<GUIText>().text = string.Empty+itemdata[i+gmscript.page*maxlist].getSpr();
						}else{
							list[i].transform.FindChild("at").GetComponent<GUIText>().text = "?";
							list[i].transform.FindChild("df").GetComponent<GUIText>().text = "?";
							list[i].transform.FindChild("itl").GetComponent<GUIText>().text = "?";
							list[i].transform.FindChild("dex").GetComponent<GUIText>().text = "?";
							list[i].transform.FindChild("spr").GetComponent<GUIText>().text = "?";
						}
					}
					//アイテム装備条件
					if(gmscript.infocategory == 4){
						// eq 4 marks an item that cannot be equipped. An equipped item shows its
						// holder's first name entry. Otherwise icons show which team members' jobs
						// can use it.
						if(itemdata[i+gmscript.page*maxlist].eq == 4){
							list[i].transform.FindChild("text").GetComponent<GUIText>().text =  DataBaseText.getText("soubihuka",gmscript.systemData.language);
						}else if(itemdata[i+gmscript.page*maxlist].chara != "-1"){
							list[i].transform.FindChild("text").GetComponent<GUIText>().text = gmscript.playerData.getCharDataId(itemdata[i+gmscript.page*maxlist].chara).name[0] + DataBaseText.getText("soubichu",gmscript.systemData.language);
						}else{
							list[i].transform.FindChild("text").GetComponent<GUIText>().text = string.Empty;
							
							// Team slot j maps to icon_job j, so this depends on teamData having
							// at most four entries, matching the four icons fetched in
							// UpdataDataBase.
							for(int j=0;j<gmscript.playerData.teamData.Length;j++){
								if(gmscript.playerData.teamData[j] != null && itemdata[i+gmscript.page*maxlist].job[gmscript.playerData.teamData[j].job] != 0){
									Texture[] iconjob = null;
									if(gmscript.playerData.teamData[j].sex == 0){
										iconjob = gmscript.iconjob_m;
									}
									if(gmscript.playerData.teamData[j].sex == 1){
										iconjob = gmscript.iconjob_f;
									}
									list[i].transform.FindChild("icon_job"+j).GetComponent<GUITexture>().texture = iconjob[gmscript.playerData.teamData[j].job];								
								}else{
									list[i].transform.FindChild("icon_job"+j).GetComponent<GUITexture>().texture = null;
								}
							}
						}
					}
					
					
					// These four screens key rows by catalogue id, because their entries are
					// catalogue or chest records. The others key rows by bag id, as the bag
					// lookups in the touch handlers expect.
					if(gmscript.getWinstr() == "Bim" || gmscript.getWinstr() == "Cim" || gmscript.getWinstr() == "Uei" || gmscript.getWinstr() == "Sro"){
						list[i].GetComponent<MenuList>().id = itemdata[i+gmscript.page*maxlist].id;						
					}else{
						list[i].GetComponent<MenuList>().id = itemdata[i+gmscript.page*maxlist].bag;						
					}
					// Absolute index into itemdata, so row 1 on page 2 stores 11.
					list[i].GetComponent<MenuList>().eleno = i+gmscript.page*maxlist;					
				}
				
				// Skill rows show the icon from gmscript.iconskill, the localized name, the SP
				// cost and the description.
				if(gmscript.getWinstr() == "Usk" || gmscript.getWinstr() == "Csk"){
					list[i].GetComponent<MenuList>().id = skilldata[i+gmscript.page*maxlist].id;
					list[i].transform.FindChild("icon").GetComponent<GUITexture>().texture = gmscript.iconskill[skilldata[i+gmscript.page*maxlist].icon];
					list[i].transform.FindChild("name").GetComponent<GUIText>().text = string.Empty+skilldata[i+gmscript.page*maxlist].name[gmscript.systemData.language];
					list[i].transform.FindChild("sp").GetComponent<GUIText>().text = string.Empty+skilldata[i+gmscript.page*maxlist].sp;
					list[i].transform.FindChild("text").GetComponent<GUIText>().text = string.Empty+skilldata[i+gmscript.page*maxlist].text[gmscript.systemData.language];					
				}
			}else{
				// Rows past the end of the data are switched off; inactive rows receive no Update,
				// so they cannot be touched.
				listno = -1;
				list[i].SetActive(false);
			}
		}
		
		// With a single page (pagemax 0) both arrows are hidden.
		if(gmscript.pagemax < 1){
			buttonright.SetActive(false);
			buttonleft.SetActive(false);
		}else{
			buttonright.SetActive(true);
			buttonleft.SetActive(true);			
		}
	}
}
