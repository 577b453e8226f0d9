/*
 * Drives the shop window buttons. Buy and sell switch windowMode, reset category and paging, open
 * the list menu and destroy the shop window. Judge, modify and changing room only set windowMode
 * and leave the window in place. Start also shows tutorial text at steps 3 and 4.
 */
using UnityEngine;

public class MenuShop : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	GameObject textbox;
	
	void Awake () {
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		textbox=Object.Instantiate(gmscript.winText);
		textbox.transform.parent=this.gameObject.transform;
		// category starts as "0" when the shop opens, but buy and sell clear it to empty before
		// opening the list.
		gmscript.category="0";
		Destroy(gmscript.arrow);
		
		//チュートリアル
		if(gmscript.playerData.tutorial==3){
			// Tutorial steps 3 and 4 each show their own three-line or two-line guidance in this
			// window's textbox.
			gmscript.setTextbox(textbox,DataBaseText.getText("letsequipablechar1",gmscript.systemData.language),DataBaseText.getText("letsequipablechar2",gmscript.systemData.language),DataBaseText.getText("letsequipablechar3",gmscript.systemData.language));
		}else if(gmscript.playerData.tutorial==4){
			gmscript.setTextbox(textbox,DataBaseText.getText("letsequip1",gmscript.systemData.language),DataBaseText.getText("letsequip2",gmscript.systemData.language),string.Empty);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(telretia.getTouchDown(this.gameObject) && gmscript.isCommand){
			if(this.gameObject.name=="button_buy"){
				gmscript.playSe("touch");
				gmscript.windowMode="shop_itembuy";
				gmscript.category=string.Empty;
				// page and pagemax go back to 0 before the list menu is instantiated.
				gmscript.pagemax=0;
				gmscript.page=0;
				Object.Instantiate(gmscript.menuList);
				Destroy(this.gameObject.transform.parent.gameObject);
			}
			if(this.gameObject.name=="button_sell"){
				gmscript.playSe("touch");
				gmscript.windowMode="shop_itemsell";
				gmscript.category=string.Empty;
				gmscript.pagemax=0;
				gmscript.page=0;
				Object.Instantiate(gmscript.menuList);
				Destroy(this.gameObject.transform.parent.gameObject);
			}
			if(this.gameObject.name=="button_judge"){
				gmscript.playSe("touch");
				// No menu is opened here; the shop window stays and only the mode string changes.
				gmscript.windowMode="shop_itemjudge";
			}
			if(this.gameObject.name=="button_modify"){
				gmscript.playSe("touch");
				gmscript.windowMode="shop_itemmodify";
			}
			if(this.gameObject.name=="button_changingroom"){
				gmscript.playSe("touch");
				gmscript.windowMode="shop_itemequip";
			}
		}
	}
}
