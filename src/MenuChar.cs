/*
 * Drives a character detail screen in which one script type sits on the root menu object and on
 * each of its touchable children. Only the instance named "MenuChar(Clone)" caches its info panels
 * and buttons in Start and draws the page. Every instance, the root included, looks up that root
 * as charscript. A touch on a child is dispatched by the child's object name in Update. The
 * handler either changes gmscript state or the root's chardata and asks the root to redraw through
 * UpdataPage, or it opens another menu and destroys this one. gmscript.category selects which of
 * the person, equipment or skill panels is visible.
 */
using UnityEngine;

public class MenuChar : MonoBehaviour {
	private telretia2DScript telretia;
	private gmScript gmscript;
	/// <summary>
	/// Points at the root menu instance even on child objects, so button handlers edit and redraw
	/// the shared page rather than their own unset fields.
	/// </summary>
	private MenuChar charscript;
	private GameObject person;
	/// <summary>
	/// Four equipment panels (eqinfo0 to eqinfo3) and, below, six skill panels (skillinfo0 to
	/// skillinfo5); they are filled only on the root.
	/// </summary>
	private GameObject[] eq;
	private GameObject[] skill;
	private GameObject button_equip;
	private GameObject button_pos;
	private GameObject button_teamout;
	private GameObject button_chardelete;
	/// <summary>
	/// Inspector textures for the position button; UpdataPage shows the entry for the position the
	/// character would switch to.
	/// </summary>
	public Texture[] iconpos;
	/// <summary>
	/// Character shown on the page; it is loaded in Start from gmscript.selectcharid and replaced
	/// by the arrow buttons.
	/// </summary>
	private CharData chardata;
	public int eqid;

	void Awake(){
		// Runs in Awake for the root and for each child alike, so every element is scaled ahead of
		// Start and the first UpdataPage.
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}
	// Use this for initialization
	void Start () {

		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		// Every instance resolves the root by name, taking the first object called
		// "MenuChar(Clone)" that Find returns.
		charscript=GameObject.Find("MenuChar(Clone)").GetComponent<MenuChar>();

		// Only the root collects its panels, hides them and loads the character; child instances
		// keep these fields unset and act only through charscript.
		if(gameObject.name=="MenuChar(Clone)"){
			person=gameObject.transform.FindChild("stateinfo").gameObject;
			person.SetActive(false);
			eq=new GameObject[4];
			for(int i=0;i<4;i++){
				eq[i]=gameObject.transform.FindChild("eqinfo"+i).gameObject;
				eq[i].SetActive(false);
			}
			skill=new GameObject[6];
			for(int i=0;i<6;i++){
				skill[i]=gameObject.transform.FindChild("skillinfo"+i).gameObject;
				skill[i].SetActive(false);
			}
			chardata=gmscript.playerData.getCharDataId(gmscript.selectcharid);
			gmscript.page=0;
			button_equip=gameObject.transform.FindChild("button_changeequip").gameObject;
			button_pos=gameObject.transform.FindChild("button_changepos").gameObject;
			button_teamout=gameObject.transform.FindChild("button_teamout").gameObject;
			button_chardelete=gameObject.transform.FindChild("button_chardelete").gameObject;
			
			// The first draw comes after the buttons are cached because UpdataPage toggles those
			// cached buttons.
			UpdataPage();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Each instance reacts only to touches on its own object and only while gmscript.isCommand
		// is set; the branches below are chosen by this object's name.
		if(telretia.getTouchDown(gameObject)==true&&gmscript.isCommand==true){
			if(gameObject.name=="arrow_left" || gameObject.name=="arrow_right"){
				gmscript.playSe("touch");
				// windowMode is a chain of three-letter codes, and this takes the code before the
				// last one, e.g. a mode ending in "SicAbc" yields "Sic". "Sic" browses charData,
				// while "Ctm", "Stc" and "Sei" browse teamData.
				string prevwin=gmscript.windowMode.Substring(gmscript.windowMode.Length-6,3);
				string id=charscript.chardata.id;
				CharData[] charDataArr=null;
				if(prevwin=="Sic"){
					charDataArr=gmscript.playerData.charData;
				}
				if(prevwin=="Ctm"||prevwin=="Stc"||prevwin=="Sei"){
					charDataArr=gmscript.playerData.teamData;
				}
				// Walks the array, wrapping at both ends and skipping nulls, until the current id
				// has been seen; the next non-null entry becomes the new character. Example:
				// teamData [A, null, B, C] with B shown and the right arrow gives C, while the
				// left arrow from A wraps to C. With a single entry the walk wraps back to that
				// same entry.
				bool searching=true;
				bool found=false;
				int i=0;
				do{
					if(charDataArr[i]!=null){
						if(found){
							searching=false;
							charscript.chardata=charDataArr[i];
							gmscript.selectcharid=charDataArr[i].id;
						}
						else if(charDataArr[i].id==id){
							found=true;
						}
					}
					if(gameObject.name=="arrow_right"){
						i++;
						if(i>charDataArr.Length-1){
							i=0;
						}
					}
					else{
						i--;
						if(i<0){
							i=charDataArr.Length-1;
						}
					}
				}while(searching==true);
				// The redraw goes to the root, because this instance is an arrow child.
				charscript.UpdataPage();
			}
			if(gameObject.name=="button_person"){
				gmscript.playSe("touch");
				gmscript.category="person";
				charscript.UpdataPage();
			}
			if(gameObject.name=="button_changeequip"){
				gmscript.playSe("touch");
				gmscript.category="eq";
				charscript.UpdataPage();
			}
			if(gameObject.name=="button_changeskill"){
				gmscript.playSe("touch");
				gmscript.category="skill";
				charscript.UpdataPage();
			}
			// Only positions 0 and 1 toggle; any other value plays no sound and changes nothing.
			if(gameObject.name=="button_changepos"){
				if(charscript.chardata.pos==0){
					gmscript.playSe("touch");
					charscript.chardata.pos=1;
					charscript.UpdataPage();
				}
				else if(charscript.chardata.pos==1){
					gmscript.playSe("touch");
					charscript.chardata.pos=0;
					charscript.UpdataPage();
				}
			}
			if(gameObject.name=="button_teamout"){
				// Leaving the team is allowed only when the top window is "Twn" and the previous
				// code is not "Sei"; otherwise the ng sound plays and nothing changes.
				string prevwin=gmscript.windowMode.Substring(gmscript.windowMode.Length-6,3);
				if(gmscript.getWintop()!="Twn" || prevwin=="Sei"){
					gmscript.playSe("ng");
					return;
				}
				
				gmscript.playSe("dump");
				// The slot is updated through the array before it is nulled, so pos -1 and disArm
				// apply to the same CharData the slot held.
				int elem=gmscript.getTeamElement(charscript.chardata);
				gmscript.playerData.teamData[elem].pos=-1;
				gmscript.playerData.teamData[elem].disArm();
				gmscript.playerData.teamData[elem]=null;
				// The window chain is stepped back, a fresh team menu is created, and this whole
				// page, the button's parent, is destroyed.
				gmscript.backWinstr();
				GameObject.Instantiate(gmscript.menuTeam);
				Destroy(gameObject.transform.parent.gameObject);
			}
			if(gameObject.name=="button_chardelete"){
				if(gmscript.getWintop()!="Twn"){
					gmscript.playSe("ng");
					return;
				}
				
				gmscript.playSe("dump");
				gmscript.ischecktouch=0;
				// Deletion searches charData by id; the first match is disarmed, removed, the
				// array re-sorted, and the list menu replaces this page. With no match the handler
				// returns after only the dump sound.
				for(int i=0;i<gmscript.playerData.charData.Length;i++){
					if(gmscript.playerData.charData[i].id==charscript.chardata.id){
						gmscript.playerData.charData[i].disArm();
						gmscript.playerData.charData[i]=null;
						gmscript.sortCharData(gmscript.playerData.charData);
						gmscript.backWinstr();
						GameObject.Instantiate(gmscript.menuList);
						Destroy(gameObject.transform.parent.gameObject);
						return;
					}
				}
				return;
			}
			// Equipment panels end in their slot digit, so "eqinfo2" gives selectequipid "2";
			// "Eim" is pushed onto windowMode before the list menu opens.
			if(gameObject.name.IndexOf("eqinfo")!=-1){
				gmscript.playSe("touch");
				gmscript.windowMode+="Eim";
				gmscript.selectequipid=gameObject.name.Substring(gameObject.name.Length-1,1);
				GameObject.Instantiate(gmscript.menuList);
				Destroy(gameObject.transform.parent.gameObject);
			}
			// Skill panels use the same naming, e.g. "skillinfo5" gives "5", and the same Twn/Sei
			// guard as leaving the team, pushing "Csk" instead.
			if(gameObject.name.IndexOf("skillinfo")!=-1){
				string prevwin=gmscript.windowMode.Substring(gmscript.windowMode.Length-6,3);
				if(gmscript.getWintop()!="Twn" || prevwin=="Sei"){
					gmscript.playSe("ng");
					return;
				}
				
				gmscript.playSe("touch");
				gmscript.windowMode+="Csk";
				gmscript.selectequipid=gameObject.name.Substring(gameObject.name.Length-1,1);
				GameObject.Instantiate(gmscript.menuList);
				Destroy(gameObject.transform.parent.gameObject);
			}
		}
	}

	/// <summary>
	/// Redraws every field of the page from chardata; it is called on the root, since it relies on
	/// the panels and buttons cached there in Start.
	/// </summary>
	public void UpdataPage(){
		Texture[] iconchars=null;
		// sex 0 picks gmscript.iconjob_m and sex 1 picks gmscript.iconjob_f; the chosen set is
		// then indexed by chardata.job.
		if(chardata.sex==0){
            iconchars = gmscript.iconjob_m;
        }
        if(chardata.sex==1){
            iconchars = gmscript.iconjob_f;
        }
		gameObject.transform.FindChild("charchip").GetComponent<GUITexture>().texture=iconchars[chardata.job];
		gameObject.transform.FindChild("name").GetComponent<GUIText>().text=chardata.name[gmscript.systemData.language];
		gameObject.transform.FindChild("lv").GetComponent<GUIText>().text=""+chardata.getLv();
		// pet -1 means no pet. Otherwise the pet's name comes from enemy data keyed "900" plus the
		// pet number, e.g. pet 3 reads "9003".
		if(chardata.pet!=-1){
			CharData pet=DataBase.getEnemyData("900"+chardata.pet);
			gameObject.transform.FindChild("petlv_cap").GetComponent<GUIText>().text=pet.name[gmscript.systemData.language]+DataBaseText.getText("petno",gmscript.systemData.language)+"LV";
		}
		else{
			gameObject.transform.FindChild("petlv_cap").GetComponent<GUIText>().text="";
		}
		gameObject.transform.FindChild("petlv").GetComponent<GUIText>().text=""+chardata.getPetLv();
		gameObject.transform.FindChild("hp").GetComponent<GUIText>().text=""+chardata.getHp()+"/"+chardata.getMaxHp();
		gameObject.transform.FindChild("sp").GetComponent<GUIText>().text=""+chardata.getSp()+"/"+chardata.getMaxSp();
		gameObject.transform.FindChild("str").GetComponent<GUIText>().text=""+chardata.getStr();
		gameObject.transform.FindChild("vit").GetComponent<GUIText>().text=""+chardata.getVit();
		gameObject.transform.FindChild("itl").GetComponent<GUIText>().text=""+chardata.getItl();
		gameObject.transform.FindChild("dex").GetComponent<GUIText>().text=""+chardata.getDex();
		gameObject.transform.FindChild("spr").GetComponent<GUIText>().text=""+chardata.getSpr();
		gameObject.transform.FindChild("at").GetComponent<GUIText>().text=""+chardata.getAt();
		gameObject.transform.FindChild("df").GetComponent<GUIText>().text=""+chardata.getDf();
		// getResist1 is read for indices 1 to 4 and getResist2 for 0 to 4.
		gameObject.transform.FindChild("fire").GetComponent<GUIText>().text=""+chardata.getResist1(1);
		gameObject.transform.FindChild("ice").GetComponent<GUIText>().text=""+chardata.getResist1(2);
		gameObject.transform.FindChild("energy").GetComponent<GUIText>().text=""+chardata.getResist1(3);
		gameObject.transform.FindChild("poison").GetComponent<GUIText>().text=""+chardata.getResist1(4);
		gameObject.transform.FindChild("wing").GetComponent<GUIText>().text=""+chardata.getResist2(0);
		gameObject.transform.FindChild("sleep").GetComponent<GUIText>().text=""+chardata.getResist2(1);
		gameObject.transform.FindChild("mahi").GetComponent<GUIText>().text=""+chardata.getResist2(2);
		gameObject.transform.FindChild("confuse").GetComponent<GUIText>().text=""+chardata.getResist2(3);
		gameObject.transform.FindChild("vision").GetComponent<GUIText>().text=""+chardata.getResist2(4);
		
		// Positions 0 and 1 show the team buttons and hide delete. The pos icon shows the current
		// position, while the change button shows the other one: iconpos[1] for pos 0 and
		// iconpos[0] for pos 1.
		if(chardata.pos==0){
			button_equip.SetActive(true);
			button_pos.SetActive(true);
			button_teamout.SetActive(true);
			button_chardelete.SetActive(false);
			gameObject.transform.FindChild("pos").GetComponent<GUITexture>().texture=gmscript.iconpos[0];
			gameObject.transform.FindChild("button_changepos").GetComponent<GUITexture>().texture=iconpos[1];
		}
		else if(chardata.pos==1){
			button_equip.SetActive(true);
			button_pos.SetActive(true);
			button_teamout.SetActive(true);
			button_chardelete.SetActive(false);
			gameObject.transform.FindChild("pos").GetComponent<GUITexture>().texture=gmscript.iconpos[1];
			gameObject.transform.FindChild("button_changepos").GetComponent<GUITexture>().texture=iconpos[0];
		}
		else{
			// Any other pos value offers only the delete button, and the change-position button
			// loses its texture.
			button_chardelete.SetActive(true);
			button_equip.SetActive(false);
			button_pos.SetActive(false);
			button_teamout.SetActive(false);
			gameObject.transform.FindChild("button_changepos").GetComponent<GUITexture>().texture=null;
		}
		
		// All panels are hidden first, so only the one named by gmscript.category is shown
		// afterwards; an unmatched category leaves them all hidden.
		person.SetActive(false);
		for(int i=0;i<4;i++){
			eq[i].SetActive(false);
		}
		for(int i=0;i<6;i++){
			skill[i].SetActive(false);
		}
		
		if(gmscript.category=="person"){
			person.SetActive(true);
			person.transform.FindChild("job_cap").gameObject.GetComponent<GUIText>().text=DataBaseText.getText("job",gmscript.systemData.language);
			person.transform.FindChild("jobicon").gameObject.GetComponent<GUITexture>().texture=gmscript.iconjobs[chardata.job];
			person.transform.FindChild("jobname").gameObject.GetComponent<GUIText>().text=DataBase.jobData[chardata.job].name[gmscript.systemData.language];
			person.transform.FindChild("joblv").gameObject.GetComponent<GUIText>().text=""+chardata.getJobLv();
			person.transform.FindChild("exp_cap").gameObject.GetComponent<GUIText>().text=DataBaseText.getText("exp",gmscript.systemData.language);
			int nowexp=chardata.charexp;
			int nextexp=chardata.getNextExp();
			// Share of experience toward the next level, clamped to 1, e.g. 30 of 120 gives 0.25.
			float nowpar=(float)nowexp/(float)nextexp;
			if(nowpar>1){
				nowpar=1;
			}
			// At level 50 or more the counts become dashes and the bar is drawn full at 192 scaled
			// pixels. Below that the bar is 192 times the share, e.g. 0.25 gives 48 before
			// scaling.
			if(chardata.getLv()>=50){
				person.transform.FindChild("exp").gameObject.GetComponent<GUIText>().text="----- / -----";
				Rect inset=person.transform.FindChild("expbar1").transform.GetComponent<GUITexture>().pixelInset;
				inset.width=192*telretia.getScale();
				person.transform.FindChild("expbar1").GetComponent<GUITexture>().pixelInset=inset;
			}
			else{
				person.transform.FindChild("exp").gameObject.GetComponent<GUIText>().text=""+nowexp+" / "+nextexp;
				Rect inset=person.transform.FindChild("expbar1").transform.GetComponent<GUITexture>().pixelInset;
				inset.width=192*nowpar*telretia.getScale();
				person.transform.FindChild("expbar1").GetComponent<GUITexture>().pixelInset=inset;
			}
			
			person.transform.FindChild("pro_cap").gameObject.GetComponent<GUIText>().text=DataBaseText.getText("pro",gmscript.systemData.language);
			// Job experience uses the entry for the current job and the same clamped-bar scheme,
			// with job level 50 as the cap.
			int nowjobexp=chardata.jobexp[chardata.job];
			int nextjobexp=chardata.getNextJobExp();
			nowpar=(float)nowjobexp/(float)nextjobexp;
			if(nowpar>1){
				nowpar=1;
			}
			if(chardata.getJobLv()>=50){
				person.transform.FindChild("pro").gameObject.GetComponent<GUIText>().text="----- / -----";
				Rect inset=person.transform.FindChild("probar1").transform.GetComponent<GUITexture>().pixelInset;
				inset.width=192*telretia.getScale();
				person.transform.FindChild("probar1").GetComponent<GUITexture>().pixelInset=inset;
			}
			else{
				person.transform.FindChild("pro").gameObject.GetComponent<GUIText>().text=""+nowjobexp+" / "+nextjobexp;
				Rect inset=person.transform.FindChild("probar1").transform.GetComponent<GUITexture>().pixelInset;
				inset.width=192*nowpar*telretia.getScale();
				person.transform.FindChild("probar1").GetComponent<GUITexture>().pixelInset=inset;
			}
			
			// All eight status slots start at iconijou[0]. Each nonzero status i then fills the
			// next free slot in index order, e.g. statuses 2 and 5 fill icon0 and icon1.
			for(int i=0;i<8;i++){
				person.transform.FindChild("icon"+i).transform.GetComponent<GUITexture>().texture=gmscript.iconijou[0];
			}
			int slot=0;
			for(int i=0;i<chardata.status.Length;i++){
				if(chardata.getStatus(i)!=0){
					person.transform.FindChild("icon"+slot).transform.GetComponent<GUITexture>().texture=gmscript.iconijou[i];
					slot++;
				}
			}
		}
		
		// Equipment is shown only for pos 0 or 1. Each of the four eq ids is resolved to an item
		// whose icon is loaded from Resources under Images/icon/item/.
		if(gmscript.category=="eq" && (chardata.pos==0 || chardata.pos==1)){
			for(int i=0;i<4;i++){
				ItemData eqitem=gmscript.playerData.getItemDataId(charscript.chardata.eq[i]);
				Texture2D iconTex=Resources.Load("Images/icon/item/"+eqitem.icon) as Texture2D;
				charscript.eq[i].transform.FindChild("icon").gameObject.GetComponent<GUITexture>().texture=iconTex;
				charscript.eq[i].transform.FindChild("name").gameObject.GetComponent<GUIText>().text=eqitem.getName(gmscript.systemData.language);
				charscript.eq[i].SetActive(true);
			}
		}
		
		// The six setskill entries are resolved in the skill database for their icon index and
		// localized name.
		if(gmscript.category=="skill"){
			for(int i=0;i<6;i++){
				SkillData skilldata=DataBase.getSkillDataId(chardata.setskill[i]);
				
				charscript.skill[i].transform.FindChild("icon").gameObject.GetComponent<GUITexture>().texture=gmscript.iconskill[skilldata.icon];
				charscript.skill[i].transform.FindChild("name").gameObject.GetComponent<GUIText>().text=skilldata.name[gmscript.systemData.language];
				charscript.skill[i].SetActive(true);
			}
		}
	}
}
