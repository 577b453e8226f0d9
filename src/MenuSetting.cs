/*
 * Runs the settings window buttons: back to title, sound, language, button type, save, delete data
 * and help. The script sits on each button; Start sets that button's texture from the stored
 * settings, and Update acts when that button is touched. Language and button type changes are
 * saved, and then the whole window is rebuilt by instantiating menuSetting and destroying the
 * current parent. Buttons write their messages into the parent window's textbox.
 */
using UnityEngine;

public class MenuSetting : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	GameObject textbox;
	public Texture soundon;
	public Texture soundoff;
	public Texture[] language;
	public Texture[] buttontype;
	
	void Awake () {
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		textbox=Object.Instantiate(gmscript.winText);
		textbox.transform.parent=this.gameObject.transform;
		Destroy(gmscript.arrow);
		
		// At tutorial step 5 the prompt asks the player to save; pressing save then advances the
		// step to 6.
		if(gmscript.playerData.tutorial==5){
			gmscript.setTextbox(textbox,DataBaseText.getText("letssave2",gmscript.systemData.language),DataBaseText.getText("letssave3",gmscript.systemData.language),string.Empty);
		}
		
		if(this.gameObject.name=="button_sound" && gmscript.systemData.sound)this.gameObject.GetComponent<GUITexture>().texture=soundon;
		if(this.gameObject.name=="button_sound" && !gmscript.systemData.sound)this.gameObject.GetComponent<GUITexture>().texture=soundoff;
		
		// ischecktouch is reset whenever the window opens, so the delete confirmation always
		// starts over.
		gmscript.cheattouch=0;
		gmscript.ischecktouch=0;
		
		if(this.gameObject.name=="button_language"){
			this.gameObject.GetComponent<GUITexture>().texture=language[gmscript.systemData.language];		
		}
		
		if(this.gameObject.name=="button_type"){
			this.gameObject.GetComponent<GUITexture>().texture=buttontype[gmscript.systemData.buttontype];		
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(telretia.getTouchDown(this.gameObject) && gmscript.isCommand){
			if(this.gameObject.name=="button_backtitle"){
				gmscript.playSe("touch");
				gmscript.stopBGM();
				
				gmscript.windowMode="Ttl";
				
				// Find returns null for any of these screens that is not present; the array is
				// passed on as it is.
				GameObject[] nowscreen={GameObject.Find("Town(Clone)"),GameObject.Find("Dungeon(Clone)"),GameObject.Find("Screen(Clone)"),GameObject.Find("Team(Clone)")};
				GameObject[] nextscreen={gmscript.titlePrefab}; // 次のScreenがない場合はnull
				GameObject[] nowwindow={this.gameObject.transform.parent.gameObject};
				
				gmscript.ShiftScreen(nowscreen,30,nextscreen,0,null,null,0,null,nowwindow,false,false);
			}
			
			if(this.gameObject.name=="button_sound"){
				// Each touch flips the stored sound flag, swaps the button texture and saves the
				// system data.
				if(gmscript.systemData.sound){
					GameObject.Find("BGM(Clone)").GetComponent<AudioSource>().mute=false;
					GameObject.Find("SE").GetComponent<AudioSource>().mute=false;
					gmscript.playSe("touch");
					this.gameObject.GetComponent<GUITexture>().texture=soundoff;
					gmscript.systemData.sound=false;
				}else{
					GameObject.Find("BGM(Clone)").GetComponent<AudioSource>().mute=true;
					GameObject.Find("SE").GetComponent<AudioSource>().mute=true;
					this.gameObject.GetComponent<GUITexture>().texture=soundon;
					gmscript.systemData.sound=true;
				}
				gmscript.SaveSystemdata();
			}
			
			if(this.gameObject.name=="button_language"){
				gmscript.playSe("touch");
				// Only the values 0 and 1 are swapped; any other stored value stays as it is, but
				// the window is still rebuilt.
				if(gmscript.systemData.language==0){
					gmscript.systemData.language=1;
				}else if(gmscript.systemData.language==1){
					gmscript.systemData.language=0;
				}
				gmscript.SaveSystemdata();
				// Rebuilding reruns Start on every button, so textures and texts pick up the new
				// setting.
				Object.Instantiate(gmscript.menuSetting);
				Destroy(this.gameObject.transform.parent.gameObject);
			}
			
			if(this.gameObject.name=="button_type"){
				gmscript.playSe("touch");
				if(gmscript.systemData.buttontype==0){
					gmscript.systemData.buttontype=1;
				}else if(gmscript.systemData.buttontype==1){
					gmscript.systemData.buttontype=0;
				}
				gmscript.SaveSystemdata();
				Object.Instantiate(gmscript.menuSetting);
				Destroy(this.gameObject.transform.parent.gameObject);
			}	
			
			if(this.gameObject.name=="button_datasave"){
				if(gmscript.playerData.tutorial==5){
					gmscript.playerData.tutorial=6;	
				}
				gmscript.SavePlayerdata();
				gmscript.SaveSystemdata();
				gmscript.playSe("chestok");
				
				// The message goes to the textbox owned by the parent MenuSetting, not to this
				// button's own textbox.
				gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuSetting>().textbox,DataBaseText.getText("datasave",gmscript.systemData.language),string.Empty,string.Empty);
			}
			if(this.gameObject.name=="button_datadelete"){
				gmscript.playSe("touch");
				// Deletion needs three touches. The first shows the warning and sets the counter
				// to 1, the second only raises it to 2, and the third clears the saved player data
				// and returns to the title.
				if(gmscript.ischecktouch==0){
					gmscript.setTextbox(this.gameObject.transform.parent.GetComponent<MenuSetting>().textbox,DataBaseText.getText("checkdeldata0",gmscript.systemData.language),DataBaseText.getText("checkdeldata1",gmscript.systemData.language),DataBaseText.getText("checkdeldata2",gmscript.systemData.language));
					gmscript.ischecktouch+=1;
				}else if(gmscript.ischecktouch==2){
					PlayerPrefs.SetString("playerdata",null);
					gmscript.ischecktouch=0;
					
					gmscript.windowMode="Ttl";
					
					GameObject[] nowscreen={GameObject.Find("Town(Clone)"),GameObject.Find("Dungeon(Clone)"),GameObject.Find("Screen(Clone)"),GameObject.Find("Team(Clone)")};
					GameObject[] nextscreen={gmscript.titlePrefab}; // 次のScreenがない場合はnull
					GameObject[] nowwindow={this.gameObject.transform.parent.gameObject};
					
					// Unlike the back-to-title path, this call passes "title" as the fifth
					// argument.
					gmscript.ShiftScreen(nowscreen,30,nextscreen,0,"title",null,0,null,nowwindow,false,false);
					
				}else{
					gmscript.ischecktouch+=1;	
				}
			}
			if(this.gameObject.name=="button_helpsite"){
				gmscript.playSe("touch");
				Application.OpenURL("http://game-help.example/dungeonrpg/help_jp");
			}
		}
	}
}
