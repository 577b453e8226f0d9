/*
 * Shows an enemy's stats, resistances and six skills in a battle research window, and closes it on
 * cancel. startResearch fills the child texts and textures from a CharData. The cancel button
 * hands control back to the battle script before destroying the window.
 */
using UnityEngine;

public class MenuReasearch : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	btlScript btlscript;
	UnityEngine.Texture2D image;
	
	// Use this for initialization
	void Start () {
		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		btlscript=GameObject.Find("Battle(Clone)").GetComponent<btlScript>();
	}
	
	// Update is called once per frame
	void Update () {
		if(telretia.getTouchDown(this.gameObject) && gmscript.isCommand){
			// Cancel resumes the battle through startAction, then destroys the parent research
			// window.
			if(this.gameObject.name=="button_cancel"){
				Debug.Log(this.gameObject.name);
				btlscript.startAction();
				Destroy(this.gameObject.transform.parent.gameObject);
			}
		}
	}
	
	public void startResearch(CharData chardata){
		// References are looked up again here because startResearch can be called right after
		// Instantiate, before Unity has run Start.
		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		btlscript=GameObject.Find("Battle(Clone)").GetComponent<btlScript>();
		
		string filename=chardata.img;
		// Only the last three characters of img choose the texture: an img ending in 012 loads
		// Images/Enemy/enemy012. A string shorter than three characters makes Substring throw.
		filename=filename.Substring(filename.Length-3,3);
		image=Resources.Load("Images/Enemy/enemy"+filename) as Texture2D;
		
		GameObject img=transform.FindChild("charchip").gameObject;
		img.transform.GetComponent<GUITexture>().texture=image;
		
		GameObject name=this.transform.FindChild("name").gameObject;
		// The name array is indexed by the system language setting.
		name.GetComponent<GUIText>().text=chardata.name[gmscript.systemData.language];
		GameObject hp=this.transform.FindChild("hp").gameObject;
		// HP is shown as current over maximum, for example 45/120.
		hp.GetComponent<GUIText>().text=""+chardata.getHp()+"/"+chardata.getMaxHp();
		GameObject str=this.transform.FindChild("str").gameObject;
		str.GetComponent<GUIText>().text=""+chardata.getStr();
		GameObject vit=this.transform.FindChild("vit").gameObject;
		vit.GetComponent<GUIText>().text=""+chardata.getVit();
		GameObject itl=this.transform.FindChild("itl").gameObject;
		itl.GetComponent<GUIText>().text=""+chardata.getItl();
		GameObject dex=this.transform.FindChild("dex").gameObject;
		dex.GetComponent<GUIText>().text=""+chardata.getDex();
		GameObject spr=this.transform.FindChild("spr").gameObject;
		spr.GetComponent<GUIText>().text=""+chardata.getSpr();
		GameObject at=this.transform.FindChild("at").gameObject;
		at.GetComponent<GUIText>().text=""+chardata.getAt();
		GameObject df=this.transform.FindChild("df").gameObject;
		df.GetComponent<GUIText>().text=""+chardata.getDf();
		
		GameObject fire=this.transform.FindChild("fire").gameObject;
		// getResist1 is read with indices 1 to 4 and getResist2 with indices 0 to 4; the child
		// object names label each value on screen.
		fire.GetComponent<GUIText>().text=""+chardata.getResist1(1);
		GameObject ice=this.transform.FindChild("ice").gameObject;
		ice.GetComponent<GUIText>().text=""+chardata.getResist1(2);
		GameObject energy=this.transform.FindChild("energy").gameObject;
		energy.GetComponent<GUIText>().text=""+chardata.getResist1(3);
		GameObject poison=this.transform.FindChild("poison").gameObject;
		poison.GetComponent<GUIText>().text=""+chardata.getResist1(4);
		
		GameObject wing=this.transform.FindChild("wing").gameObject;
		wing.GetComponent<GUIText>().text=""+chardata.getResist2(0);
		GameObject sleep=this.transform.FindChild("sleep").gameObject;
		sleep.GetComponent<GUIText>().text=""+chardata.getResist2(1);
		GameObject mahi=this.transform.FindChild("mahi").gameObject;
		mahi.GetComponent<GUIText>().text=""+chardata.getResist2(2);
		GameObject confuse=this.transform.FindChild("confuse").gameObject;
		confuse.GetComponent<GUIText>().text=""+chardata.getResist2(3);
		GameObject vision=this.transform.FindChild("vision").gameObject;
		vision.GetComponent<GUIText>().text=""+chardata.getResist2(4);
		
		
		GameObject[] skillinfo=new GameObject[6];
		// Exactly six slots are filled, so setskill must hold at least six ids, and each skill's
		// icon must be a valid index into gmscript.iconskill.
		for(int i=0;i<6;i++){
			skillinfo[i]=transform.FindChild("skillinfo"+i).gameObject;
			SkillData skilldata=DataBase.getSkillDataId(chardata.setskill[i]);
			skillinfo[i].transform.FindChild("icon").gameObject.GetComponent<GUITexture>().texture=gmscript.iconskill[skilldata.icon];
			skillinfo[i].transform.FindChild("name").gameObject.GetComponent<GUIText>().text=skilldata.name[gmscript.systemData.language];
		}
	}
	
	
}
