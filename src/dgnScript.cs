/*
 * Runs the dungeon exploration scene as one MonoBehaviour. Start builds saved chests when none
 * exist, sets music and background art, and shows the current tile through moveScreen. moveScreen
 * renames the visible screen to "screen", creates the next one beside it, dresses it with wall
 * sprites and event objects from getEventObj, and sets moveDirect so Update slides both screens.
 * When a slide ends, Update settles the step in this order: boss fight, fixed traps, random or
 * forced encounter, else status ticks and the dungeon menu. setEncount starts a spin-out intro
 * that ends in the battle prefab, and nearly all state lives in gmscript.playerData.
 */
using UnityEngine;
using System;

/// <summary>
/// Scene objects are found by name every time: Main Camera, GameManager, Screen(Clone), screen,
/// Frame, WalkChar0 to WalkChar3, Dungeon(Clone), CoverSprite and MenuMap(Clone), plus children
/// icon0 to icon5 under this object. Renaming any of them breaks the matching lookup.
/// </summary>
public class dgnScript : MonoBehaviour {

	telretia2DScript telretia;
	public GameObject screenPrefab;
	/// <summary>
	/// Indexed by dungeon number in playDungeonBgm, so entry k belongs to dungeon k. Dungeon 50
	/// uses the single _ijigen sprites instead.
	/// </summary>
	public Sprite[] backImage;
	public Sprite[] coverImage;
	public Sprite backImage_ijigen;
	public Sprite coverImage_ijigen;
	/// <summary>
	/// Each terrain set is chosen into screenimage by dungeon number in moveScreen. Element 0 is
	/// the base screen sprite, and elements 1 to 12 are overlays stacked onto the screen's image
	/// children.
	/// </summary>
	public Sprite[] fieldImage;
	public Sprite[] dungeonImage;
	public Sprite[] forestImage;
	public Sprite[] lakeImage;
	public Sprite[] heniImage;
	public Sprite[] ijigenImage;
	/// <summary>
	/// Holds whichever terrain set moveScreen picked last. A dungeon number with no matching branch
	/// keeps the previous set.
	/// </summary>
	public Sprite[] screenimage;
	public GameObject[] eventobj;
	/// <summary>
	/// These object arrays are indexed directly by the hard-coded cases in getEventObj, so their
	/// order in the inspector must match those indexes.
	/// </summary>
	public GameObject[] MapObj_Entrance;
	public GameObject[] MapObj_Shortcut;
	public GameObject[] MapObj_Enemy;
	public GameObject MapObj_EnemyIjigen;
	public GameObject[] MapObj_Gas;
	public GameObject[] MapObj_Etc;
	public GameObject MapObj_fall;
	public GameObject MapObj_ijigenstep;
	/// <summary>
	/// Index 0 is used for generated dungeon chests, 1 for fixed field chests and 2 for the chest
	/// left after a fight.
	/// </summary>
	public GameObject[] chestobj;
	gmScript gmscript;
	/// <summary>
	/// 0 means idle. Values 1 to 4 mean a slide is running for moveScreen direction 0 to 3 (stored
	/// as direct + 1), and Update uses the value to choose the axis and sign of movement.
	/// </summary>
	int moveDirect;
	/// <summary>
	/// Frame counter shared by the screen slide and the battle intro. Each animation resets it to 0
	/// when it finishes, and the slide resets it before any setEncount call, so the intro always
	/// starts from 0.
	/// </summary>
	int count;
	/// <summary>
	/// True while the battle intro animation plays. setEncount sets it, and Update clears it once
	/// the battle prefab is created.
	/// </summary>
	bool isencount;
	/// <summary>
	/// Enemies handed to btlScript.setBattle when the intro ends. It is null for random encounters
	/// and a built array for boss fights.
	/// </summary>
	CharData[] fixenemydata;
	string battlebgm;
	public GameObject bossalert;
	/// <summary>
	/// Event flag index passed to the battle: the parsed boss id for boss fights, -1 for random
	/// ones.
	/// </summary>
	int eventflg;
	/// <summary>
	/// Six status icon slots filled front to back by showIcon. Unused slots get both textures
	/// cleared.
	/// </summary>
	GameObject[] obj_icon;
	public Texture iconhunch;
	public Texture iconalert;
	public Texture iconupdrop;
	public Texture iconupencount;
	public Texture icondownencount;

	/// <summary>
	/// Calls the camera's telretia2DScript.setScaling with this object during Awake, which runs
	/// ahead of Start and the first Update.
	/// </summary>
	void Awake(){

		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}

	// Use this for initialization
	void Start () {
		
		// telretia and gmscript are cached once here. Every later method reads player state
		// through gmscript, so Start must run before any public method is called.
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();

		// Removes a leftover loading overlay if one survived the scene change. Nothing happens if
		// none exists.
		GameObject loading = GameObject.Find("loading(Clone)");
		if(loading != null){
			Destroy(GameObject.Find("loading(Clone)"));
		}

		moveDirect = 0;
		count = 0;
		isencount = false;

		// Exactly six children named icon0 to icon5 must exist. Each must also have "icon" and
		// "mark" children, because showIcon writes textures into both.
		obj_icon = new GameObject[6];
		for(int j = 0; j < obj_icon.Length; j++){
			obj_icon[j] = gameObject.transform.FindChild("icon" + j).gameObject;
		}

		//宝箱がなければ生成
		if(gmscript.playerData.dungeonChest == null){
			// Chests are generated only when the save has none, so a loaded game keeps its chest
			// layout. Saving right away fixes the random layout before the player can reload and
			// reroll it.
			initChest();
			gmscript.SavePlayerdata();
		}

		// Picks music and the background and cover sprites for the saved dungeon number.
		playDungeonBgm(gmscript.playerData.placeData[0]);

		// This instance must exist before the next call. moveScreen with direction 4 finds the
		// existing Screen(Clone) and dresses it instead of creating a new one.
		GameObject screen = Instantiate(screenPrefab);

		// Direction 4 fills the current tile in place with no slide, so moveDirect stays 0.
		// Because placeData is passed in as moveplace, the dungeon numbers match and no second BGM
		// call is made.
		moveScreen(gmscript.playerData.placeData, 4);
	}

	// Update is called once per frame
	void Update () {

		// The slide always covers 18 units. With the default settings that is 12 frames × 1.5, and
		// with automap on it is 6 frames × 3.0, so the automap setting only halves the duration.
		int countmax = 12;
		float speed = 1.5f;

		if(gmscript.playerData.isautomap){
			countmax = 6;
			speed = speed * 2;
		}

		//画面移動中
		if(moveDirect > 0){

			//画面移動中
			if(count < countmax){

				// Both the incoming Screen(Clone) and the outgoing "screen" move by the same step
				// each frame. Example: direction 0 creates the new screen at (0, 23), and
				// moveDirect 1 lowers y by 18 in total, ending at (0, 5). That is where the other
				// three directions also end, e.g. (18, 5) moving left to (0, 5).
				Vector3 pos = GameObject.Find("Screen(Clone)").transform.position;
				Vector3 oldpos = GameObject.Find("screen").transform.position;
				// The four values map to: 1 moves down, 2 moves left, 3 moves up and 4 moves
				// right. These are the opposite of the side where moveScreen placed the new
				// screen.
				if(moveDirect == 1){
					pos.y = pos.y - speed;
					oldpos.y = oldpos.y - speed;
				}
				if(moveDirect == 2){
					pos.x = pos.x - speed;
					oldpos.x = oldpos.x - speed;
				}
				if(moveDirect == 3){
					pos.y = pos.y + speed;
					oldpos.y = oldpos.y + speed;
				}
				if(moveDirect == 4){
					pos.x = pos.x + speed;
					oldpos.x = oldpos.x + speed;
				}
				GameObject.Find("Screen(Clone)").transform.position = pos;
				GameObject.Find("screen").transform.position = oldpos;
				count++;
			}
			
			//画面移動完了
			else{
				// Slide finished. The old screen and every event object parented to it are
				// destroyed, and the rest of this branch settles the step the player just took.
				moveDirect = 0;
				count = 0;
				Destroy(GameObject.Find("screen"));

				// Buff counters tick once per completed step. upDroprate only counts down to 0.
				// downEncount moves toward 0 from either side, e.g. -2 becomes -1 and then 0.
				// showIcon reads the sign of downEncount to choose its icon.
				if(gmscript.playerData.upDroprate > 0){
					gmscript.playerData.upDroprate--;
				}
				if(gmscript.playerData.downEncount > 0){
					gmscript.playerData.downEncount--;
				}
				if(gmscript.playerData.downEncount < 0){
					gmscript.playerData.downEncount++;
				}

				//BOSS警戒
				string[] bossstate = alertBoss(gmscript.playerData.placeData, 1);
				int[] place = gmscript.playerData.placeData;
				if(bossstate != null){
					// The enemy ids in bossstate[1..5] are counted first and then copied, so nulls
					// are skipped. Example: dungeon 0 floor 0 lists "0016" three times, giving
					// three enemies.
					int setenemycount = 0;
					for(int s = 1; s < bossstate.Length; s++){
						if(bossstate[s] != null){
							setenemycount++;
						}
					}
					CharData[] setenemydata = new CharData[setenemycount];
					setenemycount = 0;
					for(int s = 1; s < bossstate.Length; s++){
						if(bossstate[s] != null){
							setenemydata[setenemycount] = DataBase.getEnemyData(bossstate[s]);
							setenemycount++;
						}
					}
					//エンカウント
					setEncount(setenemydata, "battle_boss", int.Parse(bossstate[0]));
					// After any fight starts, the roll range is refreshed from getEncountrate and
					// the margin is set to 2. This keeps the next few steps free of random
					// battles, and any pending enemy chest is discarded.
					gmscript.playerData.encountcount = gmscript.getEncountrate();
					gmscript.playerData.encountmargin = 2;
					gmscript.playerData.enemyChest = null;
				}
		
				else if((place[0] == 4 && place[1] == 1 && place[2] == 13 && place[3] == 15) || (place[0] == 4 && place[1] == 1 && place[2] == 13 && place[3] == 17)
					|| (place[0] == 4 && place[1] == 1 && place[2] == 15 && place[3] == 15) || (place[0] == 4 && place[1] == 1 && place[2] == 15 && place[3] == 17)){

					//トラップ3-15-17-13
					gmscript.recAutomap();

					// Runs only when no boss fight fired and the party landed on (13,15), (13,17),
					// (15,15) or (15,17) of dungeon 4 floor 1. It plays the fall object, shows a
					// message and applies skill "8015". It then ends the step without opening the
					// dungeon menu.
					GameObject fall = Instantiate(MapObj_fall);

					GameObject trapfailed = Instantiate(gmscript.winText);

					// Marks the tile with mapchip 2 on every automap record for this dungeon and
					// floor. The index is x * 20 + y, so (13,15) becomes 275.
					for(int m = 0; m < gmscript.playerData.automap_mark.Length; m++){
						if(gmscript.playerData.automap_mark[m] != null && gmscript.playerData.automap_mark[m].dungeon == place[0] && gmscript.playerData.automap_mark[m].floor == place[1]){
							int maprecno = (place[2] * 20) + place[3];
							gmscript.playerData.automap_mark[m].maprecord[maprecno] = new MapRecord();
							gmscript.playerData.automap_mark[m].maprecord[maprecno].mapchip = 2;
						}
					}

					gmscript.setTextbox(trapfailed, DataBaseText.getText("trapfailed", gmscript.systemData.language) + DataBaseText.getText("trap16", gmscript.systemData.language),
						string.Empty, string.Empty);
					// The trap skill uses enemy "9999" as both user and only target, with
					// criticalrate 0. The instantiated skill object carries out the effect.
					SkillData skill = DataBase.getSkillDataId("8015");	//トラップ：穴
					CharData targetChar = DataBase.getEnemyData("9999");
					UseSkillData[] usedata = new UseSkillData[1];
					usedata[0] = new UseSkillData();
					usedata[0].useskill = skill;
					usedata[0].user = targetChar;
					usedata[0].target = new CharData[]{targetChar};
					usedata[0].criticalrate = 0;

					gmscript.DebugLog(gameObject.name + " Fall");

					GameObject skillobj = Instantiate(gmscript.skillPrefab);
					skillobj.GetComponent<useScript>().useSkill(usedata, false);
				}
				
				else if( (place[0] == 4 && place[1] == 3 && place[2] == 11 && place[3] == 8) || (place[0] == 4 && place[1] == 3 && place[2] == 11 && place[3] == 10) 
					|| (place[0] == 4 && place[1] == 3 && place[2] == 13 && place[3] == 8) || (place[0] == 4 && place[1] == 3 && place[2] == 13 && place[3] == 10)){

					//トラップ2-11-9-13
					gmscript.recAutomap();

					// The second fixed trap uses the same flow for (11,8), (11,10), (13,8) and
					// (13,10) on dungeon 4 floor 3, with skill "8005" and no fall object. Example
					// map index: (11,8) becomes 228.
					GameObject trapfailed = Instantiate(gmscript.winText);

					for(int m = 0; m < gmscript.playerData.automap_mark.Length; m++){
						if(gmscript.playerData.automap_mark[m] != null && gmscript.playerData.automap_mark[m].dungeon == place[0] && gmscript.playerData.automap_mark[m].floor == place[1]){
							int maprecno = (place[2] * 20) + place[3];
							gmscript.playerData.automap_mark[m].maprecord[maprecno] = new MapRecord();
							gmscript.playerData.automap_mark[m].maprecord[maprecno].mapchip = 2;
						}
					}

					gmscript.setTextbox(trapfailed, DataBaseText.getText("trapfailed", gmscript.systemData.language) + DataBaseText.getText("trap6", gmscript.systemData.language),
						string.Empty, string.Empty);
					SkillData skill = DataBase.getSkillDataId("8005");	//トラップ：草
					CharData targetChar = DataBase.getEnemyData("9999");
					UseSkillData[] usedata = new UseSkillData[1];
					usedata[0] = new UseSkillData();
					usedata[0].useskill = skill;
					usedata[0].user = targetChar;
					usedata[0].target = new CharData[]{targetChar};
					usedata[0].criticalrate = 0;

					GameObject skillobj = Instantiate(gmscript.skillPrefab);
					skillobj.GetComponent<useScript>().useSkill(usedata, false);
				}

				//エンカウント
				else if(UnityEngine.Random.Range(0, gmscript.playerData.encountcount) == gmscript.isencount && gmscript.playerData.encountmargin < 0 || getEventEncount()){

					// Reached when the roll equals gmscript.isencount while encountmargin is below
					// 0, or when getEventEncount forces a fight; && binds tighter than ||. With
					// encountcount 4 the roll is 0 to 3; at 0 Random.Range(0, 0) returns 0. On
					// dungeon 50, at a level that is a multiple of 5 and not below ijigenmaxlevel,
					// the menu opens instead of a battle.
					if(gmscript.playerData.placeData[0] == 50 && gmscript.playerData.ijigenlevel % 5 == 0 && gmscript.playerData.ijigenlevel >= gmscript.playerData.ijigenmaxlevel){

						GameObject menu = Instantiate(gmscript.menuDungeon[gmscript.systemData.buttontype]);
					}
					else{
						// A random battle passes null enemies and event flag -1. The enemy set is
						// left for btlScript to choose.
						setEncount(null, "battle", -1);
						gmscript.playerData.encountcount = gmscript.getEncountrate();
						gmscript.playerData.encountmargin = 2;
						gmscript.playerData.enemyChest = null;
					}
				}
				//何もなし
				else{

					// Quiet step: every non-null party member gets one tick of its timed statuses.
					// A step that ends in a trap or a fight skips these ticks.
					for(int i = 0; i < gmscript.playerData.teamData.Length; i++){

						if(gmscript.playerData.teamData[i] != null){

							// Statuses 3, 4 and 5 are checked in order and each nonzero one
							// overwrites atk. Only the last active one applies its damage skill,
							// so status 5 beats 4, which beats 3.
							string atk = null;

							//スリップダメージ
							if(gmscript.playerData.teamData[i].getStatus(3) != 0){
								atk = "0901";
								// Positive values count down by one per step, e.g. 3 becomes 2.
								// Negative values are left unchanged and keep causing damage every
								// step.
								if(gmscript.playerData.teamData[i].getStatus(3) > 0){
									gmscript.playerData.teamData[i].setStatus(3, gmscript.playerData.teamData[i].getStatus(3) - 1);
								}
							}
							if(gmscript.playerData.teamData[i].getStatus(4) != 0){
								atk = "0902";
								if(gmscript.playerData.teamData[i].getStatus(4) > 0){
									gmscript.playerData.teamData[i].setStatus(4, gmscript.playerData.teamData[i].getStatus(4) - 1);
								}
							}
							if(gmscript.playerData.teamData[i].getStatus(5) != 0){
								atk = "0903";
								if(gmscript.playerData.teamData[i].getStatus(5) > 0){
									gmscript.playerData.teamData[i].setStatus(5, gmscript.playerData.teamData[i].getStatus(5) - 1);
								}
							}
							// The damage skill is cast by the member on itself through a fresh
							// skill object.
							if(atk != null){
								SkillData skill = DataBase.getSkillDataId(atk);
								UseSkillData[] usedata = new UseSkillData[1];
								usedata[0] = new UseSkillData();
								usedata[0].useskill = skill;
								usedata[0].user = gmscript.playerData.teamData[i];
								usedata[0].target = new CharData[]{gmscript.playerData.teamData[i]};
								GameObject skillobj = Instantiate(gmscript.skillPrefab);
								skillobj.GetComponent<useScript>().useSkill(usedata, false);
							}

							//弱体カウント
							if(gmscript.playerData.teamData[i].getStatus(7) > 0){
								gmscript.playerData.teamData[i].setStatus(7, gmscript.playerData.teamData[i].getStatus(7) - 1);
							}
							if(gmscript.playerData.teamData[i].getStatus(9) > 0){
								gmscript.playerData.teamData[i].setStatus(9, gmscript.playerData.teamData[i].getStatus(9) - 1);
							}
							if(gmscript.playerData.teamData[i].getStatus(11) > 0){
								gmscript.playerData.teamData[i].setStatus(11, gmscript.playerData.teamData[i].getStatus(11) - 1);
							}
							if(gmscript.playerData.teamData[i].getStatus(13) > 0){
								gmscript.playerData.teamData[i].setStatus(13, gmscript.playerData.teamData[i].getStatus(13) - 1);
							}
							if(gmscript.playerData.teamData[i].getStatus(15) > 0){
								gmscript.playerData.teamData[i].setStatus(15, gmscript.playerData.teamData[i].getStatus(15) - 1);
							}
							if(gmscript.playerData.teamData[i].getStatus(17) > 0){
								gmscript.playerData.teamData[i].setStatus(17, gmscript.playerData.teamData[i].getStatus(17) - 1);
							}
							if(gmscript.playerData.teamData[i].getStatus(19) > 0){
								gmscript.playerData.teamData[i].setStatus(19, gmscript.playerData.teamData[i].getStatus(19) - 1);
							}
							if(gmscript.playerData.teamData[i].getStatus(21) > 0){
								gmscript.playerData.teamData[i].setStatus(21, gmscript.playerData.teamData[i].getStatus(21) - 1);
							}
							if(gmscript.playerData.teamData[i].getStatus(23) > 0){
								gmscript.playerData.teamData[i].setStatus(23, gmscript.playerData.teamData[i].getStatus(23) - 1);
							}
							if(gmscript.playerData.teamData[i].getStatus(25) > 0){
								gmscript.playerData.teamData[i].setStatus(25, gmscript.playerData.teamData[i].getStatus(25) - 1);
							}
						}
					}
					
					// On a paused dungeon-50 level (multiple of 5, not below the max level) both
					// counters are frozen. Everywhere else they advance.
					if(gmscript.playerData.placeData[0] != 50 || (gmscript.playerData.ijigenlevel % 5 != 0 || gmscript.playerData.ijigenlevel < gmscript.playerData.ijigenmaxlevel)){

						// encountcount shrinks each quiet step and stops at 0. A smaller range
						// makes the roll more likely to match, so the chance of a fight rises the
						// longer the party walks without one.
						gmscript.playerData.encountcount--;
						if(gmscript.playerData.encountcount < 0){
							gmscript.playerData.encountcount = 0;
						}

						// Trace after a fight sets the margin to 2: quiet steps give 1, 0, then
						// -1, and only now can a roll trigger. A further quiet step gives -2,
						// which is reset to 0, then -1 again. So once eligible, random fights are
						// possible only every other step.
						gmscript.playerData.encountmargin--;
						if(gmscript.playerData.encountmargin < -1){
							gmscript.playerData.encountmargin = 0;
						}
					}
						
					// The dungeon menu reappears only here and in the paused dungeon-50 case.
					// Boss, trap and battle steps leave it closed.
					GameObject menu = Instantiate(gmscript.menuDungeon[gmscript.systemData.buttontype]);
				}
			}
		}

		//エンカウント時の演出
		if(isencount){

			//戦闘開始中
			if(count < 20){

				// Battle intro frame: over 20 frames the screen and frame turn 10° each (200°
				// total) and lose 0.05 of x and y scale each (1.0 total per axis).
				GameObject.Find("Screen(Clone)").transform.Rotate(0, 0, 10);
				GameObject.Find("Frame").transform.Rotate(0, 0, 10);

				Vector3 scale = GameObject.Find("Screen(Clone)").transform.localScale;
				Vector3 framescale = GameObject.Find("Frame").transform.localScale;
				scale.x = scale.x - 0.05f;
				scale.y = scale.y - 0.05f;
				framescale.x = framescale.x - 0.05f;
				framescale.y = framescale.y - 0.05f;
				GameObject.Find("Screen(Clone)").transform.localScale = scale;
				GameObject.Find("Frame").transform.localScale = framescale;

				// The four walkers drift outward each frame. A member with pos 0 drops 0.05 less
				// per frame, and an empty slot takes the else path. Over 20 frames WalkChar0 moves
				// -6 in x and -13 or -14 in y.
				Vector3 pos = GameObject.Find("WalkChar0").transform.position;
				if(gmscript.playerData.teamData[0] != null && gmscript.playerData.teamData[0].pos == 0){
					pos.x = pos.x - 0.3f;
					pos.y = pos.y - 0.65f;
				}
				else{
					pos.x = pos.x - 0.3f;
					pos.y = pos.y - 0.7f;
				}
				GameObject.Find("WalkChar0").transform.position = pos;
				pos = GameObject.Find("WalkChar1").transform.position;
				if(gmscript.playerData.teamData[1] != null && gmscript.playerData.teamData[1].pos == 0){
					pos.x = pos.x - 0.2f;
					pos.y = pos.y - 0.55f;
				}
				else{
					pos.x = pos.x - 0.2f;
					pos.y = pos.y - 0.6f;
				}
				GameObject.Find("WalkChar1").transform.position = pos;
				pos = GameObject.Find("WalkChar2").transform.position;
				if(gmscript.playerData.teamData[2] != null && gmscript.playerData.teamData[2].pos == 0){
					pos.x = pos.x + 0.1f;
					pos.y = pos.y - 0.45f;
				}
				else{
					pos.x = pos.x + 0.1f;
					pos.y = pos.y - 0.5f;
				}
				GameObject.Find("WalkChar2").transform.position = pos;
				pos = GameObject.Find("WalkChar3").transform.position;
				if(gmscript.playerData.teamData[3] != null && gmscript.playerData.teamData[3].pos == 0){
					pos.x = pos.x + 0.4f;
					pos.y = pos.y - 0.55f;
				}
				else{
					pos.x = pos.x + 0.4f;
					pos.y = pos.y - 0.6f;
				}
				GameObject.Find("WalkChar3").transform.position = pos;
				count++;
			}
			
			//戦闘開始完了
			else{
				// Intro done: flags reset, all four walkers face direction 0, and the battle
				// prefab gets the enemies and flag saved by setEncount. The spun screen is then
				// destroyed.
				isencount = false;
				count = 0;
				for(int t = 0; t < 4; t++){
					GameObject.Find("WalkChar" + t).GetComponent<walkScript>().turnWalk(0);
				}
				GameObject battle = Instantiate(gmscript.battlePrefab);
				battle.GetComponent<btlScript>().setBattle(fixenemydata, eventflg);
				Destroy(GameObject.Find("Screen(Clone)"));
			}
		}
	}

	//BOSS警戒アラート、戦闘判定
	public string[] alertBoss(int[] place, int mode){

		// Result layout: [0] is the boss event flag index as text and [1..5] are enemy ids, with
		// unused slots left null. A floor with no boss entry leaves [0] null.
		string[] bossstate = new string[6];
		// Starting at -1 ensures no real tile matches when the floor has no boss entry.
		int placedungeonno = -1;
		int placedungeonfloorno = -1;
		int gimmickinfoX = -1;
		int gimmickinfoY = -1;

		//はじまりの洞窟B1-0-16-6
		if(place[0] == 0 && place[1] == 0){
			// Each block is keyed on a distinct dungeon and floor pair, so at most one of them
			// fills bossstate.
			bossstate[0] = "151";
			placedungeonno = 0;
			placedungeonfloorno = 0;
			gimmickinfoX = 16;
			gimmickinfoY = 6;
			bossstate[1] = "0016";
			bossstate[2] = "0016";
			bossstate[3] = "0016";
		}

		//平原B1-0-15-13
		if(place[0] == 1 && place[1] == 0){
			bossstate[0] = "152";
			placedungeonno = 1;
			placedungeonfloorno = 0;
			gimmickinfoX = 15;
			gimmickinfoY = 13;
			bossstate[1] = "0261";
		}

		//小川洞窟B1F-1-9-4
		if(place[0] == 1 && place[1] == 1){
			bossstate[0] = "153";
			placedungeonno = 1;
			placedungeonfloorno = 1;
			gimmickinfoX = 9;
			gimmickinfoY = 4;
			bossstate[1] = "0155";
		}

		//用水路B1F-2-8-1
		if(place[0] == 1 && place[1] == 2){
			bossstate[0] = "154";
			placedungeonno = 1;
			placedungeonfloorno = 2;
			gimmickinfoX = 8;
			gimmickinfoY = 1;
			bossstate[1] = "0019";
		}

		//谷間洞窟B1F-3-5-10
		if(place[0] == 1 && place[1] == 3){
			bossstate[0] = "155";
			placedungeonno = 1;
			placedungeonfloorno = 3;
			gimmickinfoX = 5;
			gimmickinfoY = 10;
			bossstate[1] = "0088";
		}

		//盗賊団のアジトB1F-4-0-11
		if(place[0] == 1 && place[1] == 4){
			bossstate[0] = "156";
			placedungeonno = 1;
			placedungeonfloorno = 4;
			gimmickinfoX = 0;
			gimmickinfoY = 11;
			bossstate[1] = "0049";
			bossstate[2] = "0049";
		}

		//森厳地帯B1F-14-16
		if(place[0] == 2 && place[1] == 0){
			bossstate[0] = "157";
			placedungeonno = 2;
			placedungeonfloorno = 0;
			gimmickinfoX = 14;
			gimmickinfoY = 16;
			bossstate[1] = "0184";
		}

		//森奥地帯B1F-8-9
		if(place[0] == 2 && place[1] == 1){
			bossstate[0] = "158";
			placedungeonno = 2;
			placedungeonfloorno = 1;
			gimmickinfoX = 8;
			gimmickinfoY = 9;
			bossstate[1] = "0009";
		}

		//深森地帯B1F-8-15-8
		if(place[0] == 2 && place[1] == 2){
			bossstate[0] = "159";
			placedungeonno = 2;
			placedungeonfloorno = 2;
			gimmickinfoX = 15;
			gimmickinfoY = 8;
			bossstate[1] = "0235";
		}

		//魔の森B1F-8-16-13
		if(place[0] == 2 && place[1] == 3){
			bossstate[0] = "160";
			placedungeonno = 2;
			placedungeonfloorno = 3;
			gimmickinfoX = 16;
			gimmickinfoY = 13;
			bossstate[1] = "0198";
		}

		//裂け目の洞窟B3F-12-8
		if(place[0] == 3 && place[1] == 0){
			bossstate[0] = "161";
			placedungeonno = 3;
			placedungeonfloorno = 0;
			gimmickinfoX = 12;
			gimmickinfoY = 8;
			bossstate[1] = "0126";
		}

		//壁外施設B4F-13-3
		if(place[0] == 3 && place[1] == 1){
			bossstate[0] = "162";
			placedungeonno = 3;
			placedungeonfloorno = 1;
			gimmickinfoX = 13;
			gimmickinfoY = 3;
			bossstate[1] = "0067";
		}

		//管理塔B8F(北)-16-8
		if(place[0] == 3 && place[1] == 2){
			bossstate[0] = "163";
			placedungeonno = 3;
			placedungeonfloorno = 2;
			gimmickinfoX = 16;
			gimmickinfoY = 8;
			bossstate[1] = "0278";
		}

		//管理塔B8F(南)-13-5
		if(place[0] == 3 && place[1] == 3){
			bossstate[0] = "164";
			placedungeonno = 3;
			placedungeonfloorno = 3;
			gimmickinfoX = 13;
			gimmickinfoY = 5;
			bossstate[1] = "0229";
		}

		//忘れられし洞窟B1F-13-14
		if(place[0] == 4 && place[1] == 0){
			bossstate[0] = "165";
			placedungeonno = 4;
			placedungeonfloorno = 0;
			gimmickinfoX = 13;
			gimmickinfoY = 14;
			bossstate[1] = "0075";
		}

		//王宮2F-1-0
		if(place[0] == 4 && place[1] == 1){
			bossstate[0] = "166";
			placedungeonno = 4;
			placedungeonfloorno = 1;
			gimmickinfoX = 1;
			gimmickinfoY = 0;
			bossstate[1] = "0143";
		}

		//ナドレ遺跡B1F-14-10
		if(place[0] == 4 && place[1] == 2){
			bossstate[0] = "167";
			placedungeonno = 4;
			placedungeonfloorno = 2;
			gimmickinfoX = 14;
			gimmickinfoY = 10;
			bossstate[1] = "0030";
		}

		//第１層B1F-12-9
		if(place[0] == 4 && place[1] == 3){
			bossstate[0] = "168";
			placedungeonno = 4;
			placedungeonfloorno = 3;
			gimmickinfoX = 12;
			gimmickinfoY = 9;
			bossstate[1] = "0079";
		}

		//第２層B1F-12-12
		if(place[0] == 4 && place[1] == 4){
			bossstate[0] = "169";
			placedungeonno = 4;
			placedungeonfloorno = 4;
			gimmickinfoX = 12;
			gimmickinfoY = 12;
			bossstate[1] = "0316";
		}

		//第３層B1F-5-5
		if(place[0] == 4 && place[1] == 5){
			bossstate[0] = "170";
			placedungeonno = 4;
			placedungeonfloorno = 5;
			gimmickinfoX = 5;
			gimmickinfoY = 5;
			bossstate[1] = "0309";
		}

		//第４層B1F-11-4
		if(place[0] == 4 && place[1] == 6){
			bossstate[0] = "171";
			placedungeonno = 4;
			placedungeonfloorno = 6;
			gimmickinfoX = 11;
			gimmickinfoY = 4;
			bossstate[1] = "0036";
		}

		//第５層B1F-15-4
		if(place[0] == 4 && place[1] == 7){
			bossstate[0] = "172";
			placedungeonno = 4;
			placedungeonfloorno = 7;
			gimmickinfoX = 15;
			gimmickinfoY = 4;
			bossstate[1] = "0118";
		}

		//第６層B1F-2-10
		if(place[0] == 4 && place[1] == 8){
			bossstate[0] = "173";
			placedungeonno = 4;
			placedungeonfloorno = 8;
			gimmickinfoX = 2;
			gimmickinfoY = 10;
			bossstate[1] = "0101";
		}

		//初遭遇
		if(gmscript.playerData.placeData[0] != 50 && mode == 0 && gmscript.playerData.eventflg[int.Parse(bossstate[0])] == 0){

			// First sighting applies outside dungeon 50 in mode 0 while the flag is 0. It plays
			// the alert, sets the flag to 1 so the mode-1 fight check can pass, and marks the boss
			// tile on the automap. It reads placeData rather than place.
			gmscript.playSe("alertboss");

			GameObject alert = Instantiate(bossalert);

			gmscript.playerData.eventflg[int.Parse(bossstate[0])] = 1;

			//マップに印(BOSS)
			for(int m = 0; m < gmscript.playerData.automap_mark.Length; m++){
				if(gmscript.playerData.automap_mark[m] != null && gmscript.playerData.automap_mark[m].dungeon == gmscript.playerData.placeData[0] && gmscript.playerData.automap_mark[m].floor == gmscript.playerData.placeData[1]){
					// Example: the boss at (16,6) gives index 16 * 20 + 6 = 326, and that record
					// gets mapchip 8.
					int maprecno = (gimmickinfoX * 20) + gimmickinfoY;
					gmscript.playerData.automap_mark[m].maprecord[maprecno] = new MapRecord();
					gmscript.playerData.automap_mark[m].maprecord[maprecno].mapchip = 8;	//BOSSの印
				}
			}
		}

		if(bossstate[0] != null && mode == 1){
			//戦闘判定
			if(gmscript.playerData.eventflg[int.Parse(bossstate[0])] == 1 && placedungeonno == place[0] & placedungeonfloorno == place[1] && gimmickinfoX == place[2] && gimmickinfoY == place[3]){
				return bossstate;
			}
		}

		//BOSS戦闘後
		if(gmscript.playerData.placeData[0] != 50 && mode == 0 && gmscript.playerData.eventflg[int.Parse(bossstate[0])] == 2){
			// When the flag reads 2, the boss mark is reset to mapchip 0 and the flag moves to 3.
			// The cleanup then happens only once.
			for(int m = 0; m < gmscript.playerData.automap_mark.Length; m++){
				if(gmscript.playerData.automap_mark[m] != null && gmscript.playerData.automap_mark[m].dungeon == gmscript.playerData.placeData[0] && gmscript.playerData.automap_mark[m].floor == gmscript.playerData.placeData[1]){
					int maprecno = (gimmickinfoX * 20) + gimmickinfoY;
					gmscript.playerData.automap_mark[m].maprecord[maprecno] = new MapRecord();
					gmscript.playerData.automap_mark[m].maprecord[maprecno].mapchip = 0;	//何もなしにする
				}
			}

			gmscript.playerData.eventflg[int.Parse(bossstate[0])] = 3;
		}

		// Mode 0 always ends here with null. Its work is done through the alert, map marks and
		// flags.
		return null;
	}

	//アイコン表示
	public void showIcon(){

		// Slot 0 always shows the hunch icon. Its mark shows the alert texture when a non-empty
		// chest lies within 3 tiles on each axis.
		int index = 0;

		obj_icon[index].transform.FindChild("icon").gameObject.GetComponent<GUITexture>().texture = iconhunch;

		int[] place = gmscript.playerData.placeData;
		int mapRange = 3;
		// Near the low edge the 7×7 window shifts rather than shrinks. Example: x = 1 gives sX =
		// -2, clamped to 0, so x 0 to 6 is scanned. The high edge is not clamped, since tiles past
		// 19 simply match no chest.
		int sX = place[2] - mapRange;
		int aX = mapRange;
		int sY = place[3] - mapRange;
		int aY = mapRange;
		if(sX < 0){
			aX = mapRange + sX;
			sX = 0;
		}
		if(sY < 0){
			aY = mapRange + sY;
			sY = 0;
		}

		//マップの宝箱(異次元は全ての宝箱を取得)
		ChestData[] chestdata = gmscript.playerData.dungeonChest;
		int chestnum = 0;
		for(int i = 0; i < chestdata.Length; i++){
			if(gmscript.playerData.placeData[0] == 50 && chestdata[i] != null){
				chestnum++;
			}
			else if(chestdata[i] != null && place[0] == chestdata[i].place[0] && place[1] == chestdata[i].place[1]){
				chestnum++;
			}
		}
		ChestData[] minichest = new ChestData[chestnum];
		chestnum = 0;
		for(int i = 0; i < chestdata.Length; i++){
			if(gmscript.playerData.placeData[0] == 50 && chestdata[i] != null){
				minichest[chestnum] = chestdata[i];
				chestnum++;
			}
			else if(chestdata[i] != null && place[0] == chestdata[i].place[0] && place[1] == chestdata[i].place[1]){
				minichest[chestnum] = chestdata[i];
				chestnum++;
			}
		}

		// Scans the window tile by tile against every kept chest. Any one non-empty chest is
		// enough to raise the mark.
		bool chestnear = false;
		for(int i = sX; i < sX + mapRange * 2 + 1; i++){
			for(int k = sY; k < sY + mapRange * 2 + 1; k++){
				for(int m = 0; m < minichest.Length; m++){
					int[] thisplace = minichest[m].place;
					// The check against dungeon 50 lets those chests, stored as dungeon 0, pass
					// this test.
					if(place[0] == thisplace[0] || place[0] == 50){
						if(place[1] == thisplace[1] && i == thisplace[2] && k == thisplace[3]){

							//宝箱空チェック
							bool empty = true;
							// A chest counts as empty only if every item slot is null.
							for(int j = 0; j < minichest[m].itemdata.Length; j++){
								if(minichest[m].itemdata[j] != null){
									empty = false;
									break;
								}
							}

							if(!empty){
								chestnear = true;
							}
						}
					}
				}
			}
		}
		
		if(chestnear){
			obj_icon[index].transform.FindChild("mark").gameObject.GetComponent<GUITexture>().texture = iconalert;
		}
		else{
			obj_icon[index].transform.FindChild("mark").gameObject.GetComponent<GUITexture>().texture = null;
		}
		index++;

		// Further icons pack into the next free slots, so at most three of the six are ever used
		// here.
		if(gmscript.playerData.upDroprate != 0){
			obj_icon[index].transform.FindChild("icon").gameObject.GetComponent<GUITexture>().texture = iconupdrop;
			obj_icon[index].transform.FindChild("mark").gameObject.GetComponent<GUITexture>().texture = null;
			index++;
		}

		// A positive downEncount shows the lowered-encounter icon and a negative one shows the
		// raised-encounter icon. The Update countdown moves both toward 0.
		if(gmscript.playerData.downEncount != 0){
			if(gmscript.playerData.downEncount > 0){
				obj_icon[index].transform.FindChild("icon").gameObject.GetComponent<GUITexture>().texture = icondownencount;
				obj_icon[index].transform.FindChild("mark").gameObject.GetComponent<GUITexture>().texture = null;
			}
			if(gmscript.playerData.downEncount < 0){
				obj_icon[index].transform.FindChild("icon").gameObject.GetComponent<GUITexture>().texture = iconupencount;
				obj_icon[index].transform.FindChild("mark").gameObject.GetComponent<GUITexture>().texture = null;
			}
			index++;
		}
		// Clears whatever the slots showed on the previous call.
		for(int i = index; i < obj_icon.Length; i++){
			obj_icon[i].transform.FindChild("icon").gameObject.GetComponent<GUITexture>().texture = null;
			obj_icon[i].transform.FindChild("mark").gameObject.GetComponent<GUITexture>().texture = null;
		}
	}

	//エンカウント時の動作
	public void setEncount(CharData[] fixenemydata, string battlebgm, int eventflg){

		// The parameters shadow the fields, so this. is required. Update reads both fields once
		// the intro ends.
		this.fixenemydata = fixenemydata;
		this.eventflg = eventflg;

		gmscript.playSe("encount");
		gmscript.playBGM(battlebgm, true);
		// Closes the map menu if it is open, then removes the cover sprite before the intro spins
		// the screen.
		if(GameObject.Find("MenuMap(Clone)") != null){
			Destroy(GameObject.Find("MenuMap(Clone)"));
		}
		Destroy(GameObject.Find("CoverSprite"));

		// When called from Update, the intro block further down in that same Update runs at once
		// with count 0.
		isencount = true;
	}

	//画面移動
	public void moveScreen(int[] moveplace, int direct){

		// Target 99 is refused with the "ng" sound, leaving the screen and placeData unchanged.
		if(moveplace[0] == 99){

			gmscript.playSe("ng");
			return;
		}

		//はじまりのまちに戻る
		else if(moveplace[0] == -1){
			// Target -1 switches to the town: the dungeon, screen and team clones are handed to
			// ShiftScreen for removal, and the town prefab and menu take their place.
			gmscript.windowMode = "Twn";
			gmscript.playerData.placeData = moveplace;
			GameObject[] deleteobj = new GameObject[]{GameObject.Find("Dungeon(Clone)"), GameObject.Find("Screen(Clone)"), GameObject.Find("Team(Clone)")};
			gmscript.playSe("move");
			gmscript.ShiftScreen(deleteobj, 30, new GameObject[]{gmscript.townPrefab}, 0, "town", new GameObject[]{gmscript.menuTown}, 0, null, new GameObject[]{null}, false, true);
			return;
		}

		// Direction 5 returns before anything changes, including placeData.
		if(direct == 5){
			return;
		}

		// Directions 0 to 3 rename the visible screen to "screen", which Update slides out and
		// destroys. A new instance is then created on the matching side. Direction 4 dresses the
		// existing screen in place.
		GameObject screen = GameObject.Find("Screen(Clone)");

		if(direct == 0){
			screen.name = "screen";
			screen = Instantiate(screenPrefab);
			screen.transform.position = new Vector3(0, 23, 0);
		}

		if(direct == 1){
			screen.name = "screen";
			screen = Instantiate(screenPrefab);
			screen.transform.position = new Vector3(18, 5, 0);
		}

		if(direct == 2){
			screen.name = "screen";
			screen = Instantiate(screenPrefab);
			screen.transform.position = new Vector3(0, -13, 0);
		}

		if(direct == 3){
			screen.name = "screen";
			screen = Instantiate(screenPrefab);
			screen.transform.position = new Vector3(-18, 5, 0);
		}

		// Any dungeon number outside 0 to 4 and 50 keeps the previously chosen set.
		if(moveplace[0] == 0){screenimage = fieldImage;}
		else if(moveplace[0] == 1){screenimage = dungeonImage;}
		else if(moveplace[0] == 2){screenimage = forestImage;}
		else if(moveplace[0] == 3){screenimage = lakeImage;}
		else if(moveplace[0] == 4){screenimage = heniImage;}
		else if(moveplace[0] == 50){screenimage = ijigenImage;}

		// The map number from DataBase minus one selects which wall overlays apply below.
		int mapbladeno = DataBase.getDungeonMap(moveplace) - 1;

		// Default neighbour targets are written first: move0 is x - 1, move1 is y + 1, move2 is x
		// + 1 and move3 is y - 1, each with its direction number in element 4. Example: place
		// {1,2,5,7} gives move0 {1,2,4,7,0} and move1 {1,2,5,8,1}.
		gmscript.move0 = new int[5];
		gmscript.move0[0] = moveplace[0];
		gmscript.move0[1] = moveplace[1];
		gmscript.move0[2] = moveplace[2] - 1;
		gmscript.move0[3] = moveplace[3];
		gmscript.move0[4] = 0;

		gmscript.move1 = new int[5];
		gmscript.move1[0] = moveplace[0];
		gmscript.move1[1] = moveplace[1];
		gmscript.move1[2] = moveplace[2];
		gmscript.move1[3] = moveplace[3] + 1;
		gmscript.move1[4] = 1;

		gmscript.move2 = new int[5];
		gmscript.move2[0] = moveplace[0];
		gmscript.move2[1] = moveplace[1];
		gmscript.move2[2] = moveplace[2] + 1;
		gmscript.move2[3] = moveplace[3];
		gmscript.move2[4] = 2;

		gmscript.move3 = new int[5];
		gmscript.move3[0] = moveplace[0];
		gmscript.move3[1] = moveplace[1];
		gmscript.move3[2] = moveplace[2];
		gmscript.move3[3] = moveplace[3] - 1;
		gmscript.move3[4] = 3;

		// The base sprite goes on the screen itself. Each matching overlay group then fills the
		// next free child image0, image1 and so on. Example: map number 1 matches the first four
		// groups, giving screenimage[1] to [4]. Map number 45 matches groups 5, 6, 7, 10 and 11,
		// filling image0 to image4.
		int imagenum = 0;
		screen.GetComponent<SpriteRenderer>().sprite = screenimage[0];

		if(mapbladeno == 1 || mapbladeno == 2 || mapbladeno == 3 || mapbladeno == 4 || mapbladeno == 6 || mapbladeno == 9 || mapbladeno == 10
			|| mapbladeno == 12 || mapbladeno == 16 || mapbladeno == 19 || mapbladeno == 20 || mapbladeno == 27 || mapbladeno == 37){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[1];
			imagenum++;
		}

		if(mapbladeno == 1 || mapbladeno == 3 || mapbladeno == 4 || mapbladeno == 5 || mapbladeno == 6 || mapbladeno == 7 || mapbladeno == 11
			|| mapbladeno == 13 || mapbladeno == 16 || mapbladeno == 17 || mapbladeno == 21 || mapbladeno == 24 || mapbladeno == 34){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[2];
			imagenum++;
		}

		if(mapbladeno == 1 || mapbladeno == 2 || mapbladeno == 4 || mapbladeno == 5 || mapbladeno == 7 || mapbladeno == 8 || mapbladeno == 10
			|| mapbladeno == 14 || mapbladeno == 17 || mapbladeno == 18 || mapbladeno == 22 || mapbladeno == 25 || mapbladeno == 35){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[3];
			imagenum++;
		}

		if(mapbladeno == 1 || mapbladeno == 2 || mapbladeno == 3 || mapbladeno == 5 || mapbladeno == 8 || mapbladeno == 9 || mapbladeno == 11
			|| mapbladeno == 15 || mapbladeno == 18 || mapbladeno == 19 || mapbladeno == 23 || mapbladeno == 26 || mapbladeno == 36){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[4];
			imagenum++;
		}

		if(mapbladeno == 18 || mapbladeno == 22 || mapbladeno == 26 || mapbladeno == 30 || mapbladeno == 33 || mapbladeno == 35 || mapbladeno == 36
			|| mapbladeno == 39 || mapbladeno == 40 || mapbladeno == 43 || mapbladeno == 44 || mapbladeno == 45){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[5];
			imagenum++;
		}

		if(mapbladeno == 19 || mapbladeno == 23 || mapbladeno == 27 || mapbladeno == 31 || mapbladeno == 32 || mapbladeno == 36 || mapbladeno == 37
			|| mapbladeno == 40 || mapbladeno == 41 || mapbladeno == 42 || mapbladeno == 44 || mapbladeno == 45){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[6];
			imagenum++;
		}

		if(mapbladeno == 16 || mapbladeno == 20 || mapbladeno == 24 || mapbladeno == 28 || mapbladeno == 33 || mapbladeno == 34 || mapbladeno == 37
			|| mapbladeno == 38 || mapbladeno == 41 || mapbladeno == 42 || mapbladeno == 43 || mapbladeno == 45){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[7];
			imagenum++;
		}

		if(mapbladeno == 17 || mapbladeno == 21 || mapbladeno == 25 || mapbladeno == 29 || mapbladeno == 32 || mapbladeno == 34 || mapbladeno == 35
			|| mapbladeno == 38 || mapbladeno == 39 || mapbladeno == 42 || mapbladeno == 43 || mapbladeno == 44){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[8];
			imagenum++;
		}

		if(mapbladeno == 35 || mapbladeno == 39 || mapbladeno == 43 || mapbladeno == 44){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[9];
			imagenum++;
		}

		if(mapbladeno == 36 || mapbladeno == 40 || mapbladeno == 44 || mapbladeno == 45){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[10];
			imagenum++;
		}

		if(mapbladeno == 37 || mapbladeno == 41 || mapbladeno == 42 || mapbladeno == 45){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[11];
			imagenum++;
		}

		if(mapbladeno == 34 || mapbladeno == 38 || mapbladeno == 42 || mapbladeno == 43){

			screen.transform.FindChild("image" + imagenum).gameObject.GetComponent<SpriteRenderer>().sprite = screenimage[12];
			imagenum++;
		}

		//イベントOBJ
		getEventObj(screen, moveplace);

		//画面移動開始
		if(direct < 4){
			// getEventObj has just run after the default neighbours were written, so its
			// setMovePlace calls override them. Direction 4 sets no slide.
			moveDirect = direct + 1;
		}

		//BGM変更
		if(gmscript.playerData.placeData[0] != moveplace[0]){

			// This compares against the old placeData before it is overwritten, so music restarts
			// only when the dungeon number changes.
			playDungeonBgm(moveplace[0]);
		}

		//新しい場所を記憶
		gmscript.playerData.placeData = moveplace;
	}

	//ダンジョンのBGM
	public void playDungeonBgm(int placeno){

		// A number without a branch plays nothing. The else branch still indexes backImage and
		// coverImage by that number.
		if(placeno == 0){gmscript.playBGM("dungeon0", true);}
		if(placeno == 1){gmscript.playBGM("dungeon1", true);}
		if(placeno == 2){gmscript.playBGM("dungeon2", true);}
		if(placeno == 3){gmscript.playBGM("dungeon3", true);}
		if(placeno == 4){gmscript.playBGM("dungeon4", true);}
		if(placeno == 50){gmscript.playBGM("dungeonijigen", true);}
		if(placeno == 50){
			GameObject.Find("Dungeon(Clone)").GetComponent<SpriteRenderer>().sprite = backImage_ijigen;
			GameObject.Find("CoverSprite").GetComponent<SpriteRenderer>().sprite = coverImage_ijigen;
		}
		else{
			GameObject.Find("Dungeon(Clone)").GetComponent<SpriteRenderer>().sprite = backImage[placeno];
			GameObject.Find("CoverSprite").GetComponent<SpriteRenderer>().sprite = coverImage[placeno];
		}
	}

	//宝箱生成
	void initChest(){

		// Builds the chest layout for every floor. getEventObj and alertBoss are used as probes so
		// chests avoid event and boss tiles.
		DungeonData[] dungeon;

		//異次元はデータを置き換え
		if(gmscript.playerData.placeData[0] == 50){

			dungeon = new DungeonData[1];
			dungeon[0] = new DungeonData();
			dungeon[0].floorData = new FloorData[1];
			dungeon[0].floorData[0] = new FloorData();
			dungeon[0].floorData[0].mapData = gmscript.playerData.ijigenmap;
		}
		else{
			dungeon = DataBase.dungeonData;
		}

		//ダンジョンの総フロア数
		int totalFloor = 0;
		// The floor count sizes the chest array. Each floor receives fewer than getChestnumMax
		// chests when min is below max, so totalFloor * max slots is enough.
		for(int i = 0; i < dungeon.Length; i++){
			for(int j = 0; j < dungeon[i].floorData.Length; j++){
				totalFloor++;
			}
		}
		gmscript.playerData.dungeonChest = new ChestData[totalFloor * gmscript.getChestnumMax()];

		//異次元5の倍数で停止中
		if((gmscript.playerData.placeData[0] == 50 && gmscript.playerData.ijigenlevel % 5 == 0 && gmscript.playerData.ijigenlevel >= gmscript.playerData.ijigenmaxlevel)){
			// On a paused dungeon-50 level the array is left all null. getEventObj and showIcon
			// still get a valid, empty array.
			return;
		}

		int chestindex = 0;
		totalFloor = 0;
		for(int i = 0; i < dungeon.Length; i++){
			for(int k = 0; k < dungeon[i].floorData.Length; k++){

				//個数ランダム
				int chestnum;
				// Random.Range with ints excludes the upper bound: dungeon 50 gives 2 or 3 chests
				// with upChestrate above 1 and 1 or 2 otherwise. Other dungeons give min to max -
				// 1.
				if(gmscript.playerData.placeData[0] == 50){
					if(gmscript.playerData.upChestrate > 1){
						chestnum = UnityEngine.Random.Range(2, 4);
						Debug.Log("異次元宝箱(ボーナス):" + chestnum);
					}
					else{
						chestnum = UnityEngine.Random.Range(1, 3);
						Debug.Log("異次元宝箱:" + chestnum);
					}
				}
				else{
					chestnum = UnityEngine.Random.Range(gmscript.getChestnumMin(), gmscript.getChestnumMax());
				}

				//位置ランダム
				for(int m = 0; m < chestnum; m++){

					bool isDungeonNG = false;
					int[] place;
					// Rerolls until the tile has no event object, link, existing chest or live
					// boss fight. Chests placed earlier in this loop are already in dungeonChest,
					// so two chests never share a tile.
					do{
						int x;
						int y;
						if(gmscript.playerData.placeData[0] == 50){
							x = UnityEngine.Random.Range(5, 10);
							y = UnityEngine.Random.Range(5, 10);
						}
						else{
							x = UnityEngine.Random.Range(0, 20);
							y = UnityEngine.Random.Range(0, 20);
						}
						place = new int[]{i, k, x, y};
						// With a null screen, getEventObj creates nothing and returns true if any
						// case matched. It still rewrites zonestatus on each probe.
						isDungeonNG = getEventObj(null, place);	//イベントがある場所ならtrueに
						string[] bossstate = alertBoss(place, 1);	//BOSSがいる場所ならtrueに
						if(bossstate != null){
							isDungeonNG = true;
						}
					}while(isDungeonNG);
						
					//宝箱データ初期化
					gmscript.playerData.dungeonChest[chestindex] = new ChestData();

					//場所設定
					gmscript.playerData.dungeonChest[chestindex].place = place;

					//罠設定
					int traprate = totalFloor + 3;
					// Trap range grows with the floor's running position across all dungeons,
					// capped at 16. Example: the first floor gives Range(0, 3), so trap is 0 to 2.
					// Floor 13 onward and every dungeon-50 chest give 0 to 15.
					if(traprate > 16 || gmscript.playerData.placeData[0] == 50){
						traprate = 16;
					}

					//異次元用エリア
					int[] placechestrate;
					// By use below, [0] is the quality base, [1] and [2] bound the item rarity and
					// [3] is the trap level. Dungeon 50 allows rarity 1 to 12 + level and has trap
					// level 300.
					if(gmscript.playerData.placeData[0] == 50){
						placechestrate = new int[]{0, 1, 12 + gmscript.playerData.ijigenlevel, 300};
					}
					//異次元ではない
					else{
						placechestrate = DataBase.getDungeonDrop(i, k);
					}

					gmscript.playerData.dungeonChest[chestindex].trap = UnityEngine.Random.Range(0, traprate);
					gmscript.playerData.dungeonChest[chestindex].traplv = placechestrate[3];
					if(gmscript.playerData.placeData[0] == 50){
						gmscript.playerData.dungeonChest[chestindex].traplv = 300;
					}

					//中身候補数カウント
					int itemnum = 0;
					// Candidates are items flagged for chests with rarity within [1]..[2]. They
					// are counted first and then copied into an exact-size array.
					for(int j = 0; j < DataBase.itemData.Length; j++){
						if(DataBase.itemData[j].chest == 1 && DataBase.itemData[j].rare >= placechestrate[1] && DataBase.itemData[j].rare <= placechestrate[2]){
							itemnum++;
						}
					}

					//中身候補作成
					ItemData[] itemdata = new ItemData[itemnum];
					itemnum = 0;
					for(int j = 0; j < DataBase.itemData.Length; j++){
						if(DataBase.itemData[j].chest == 1 && DataBase.itemData[j].rare >= placechestrate[1] && DataBase.itemData[j].rare <= placechestrate[2]){
							itemdata[itemnum] = DataBase.itemData[j];
							itemnum++;
						}
					}

					//中身
					int boxsize = UnityEngine.Random.Range(2, 6);
					// Each chest holds 2 to 5 slots.
					gmscript.playerData.dungeonChest[chestindex].itemdata = new ItemData[boxsize];
					int index = 0;
					
					//初回の金
					if(UnityEngine.Random.Range(0, 5) == 0){
						// One chance in five: the first slot becomes a cloned gold item whose
						// amount scales with the square of the top rarity.
						ItemData golditem = DataBase.getItemDataId("5800").getClone();
						// Example: top rarity 5 gives 5 * 5 * 40 + 100 = 1100, times 0.9 to 1.1,
						// so 990 to 1210.
						int gold = (int) ((placechestrate[2] * placechestrate[2] * 40 + 100) * UnityEngine.Random.Range(0.9f, 1.1f));
						for(int j = 0; j < golditem.name.Length; j++){
							// Every language entry of the name becomes the amount followed by that
							// language's gold word.
							golditem.name[j] = string.Empty + gold + DataBaseText.getText("gold", j);
						}
						golditem.price = gold;
						gmscript.playerData.dungeonChest[chestindex].itemdata[0] = golditem;
						index++;
					}

					//金の鍵
					bool isKeyHave = false;
					// The key with id "5505" goes only into the first generated chest, and only if
					// the player does not already own one. boxsize is at least 2, so gold and key
					// always both fit.
					for(int j = 0; j < gmscript.playerData.itemData.Length; j++){
						if(gmscript.playerData.itemData[j] != null && gmscript.playerData.itemData[j].id == "5505"){
							isKeyHave = true;
						}
					}
					if(!isKeyHave && chestindex == 0){
						gmscript.playerData.dungeonChest[chestindex].itemdata[index] = DataBase.getItemDataId("5505").getClone();
						gmscript.playerData.dungeonChest[chestindex].itemdata[index].jg = 1;
						index++;
					}

					//通常アイテム
					for(int l = index; l < boxsize; l++){
						// The remaining slots get uniformly picked clones from the candidate list.
						gmscript.playerData.dungeonChest[chestindex].itemdata[l] = itemdata[UnityEngine.Random.Range(0, itemnum)].getClone();

						//装備アイテムの品質
						if(gmscript.playerData.dungeonChest[chestindex].itemdata[l].id.Substring(0, 1) == "1"
							|| gmscript.playerData.dungeonChest[chestindex].itemdata[l].id.Substring(0, 1) == "2" || gmscript.playerData.dungeonChest[chestindex].itemdata[l].id.Substring(0, 1) == "3"){

							int quality = 0;
					
							// Items with ids starting with 1, 2 or 3 may get a quality roll. The
							// range is [0] minus item rarity, clamped to 3..10. Example: 8 - 3 = 5
							// gives 0 to 4, and 0 leaves the cloned quality untouched. On dungeon
							// 50, [0] is 0, so the range clamps to 3.
							int qualityrate = placechestrate[0] - gmscript.playerData.dungeonChest[chestindex].itemdata[l].rare;	//出る率: レア度が低いほど高い
							if(qualityrate < 3){
								qualityrate = 3;
							}
							if(qualityrate > 10){
								qualityrate = 10;
							}
							quality = UnityEngine.Random.Range(0, qualityrate);
							if(quality != 0){
								gmscript.playerData.dungeonChest[chestindex].itemdata[l].quality = quality;
							}
						}
						// Rolled items get jg 0, while the key above got jg 1.
						gmscript.playerData.dungeonChest[chestindex].itemdata[l].jg = 0;
					}

					// Sorted after filling, so gold and the key need not stay in the first slots.
					gmscript.sortItemData(gmscript.playerData.dungeonChest[chestindex].itemdata);

					Debug.Log("宝箱No" + chestindex + " / 場所:" + place[0] + " " + place[1] + " " + place[2] + " " + place[3]  + " / 罠:" + gmscript.playerData.dungeonChest[chestindex].trap  + " / chestlv:" + placechestrate[3]);
					for(int l = 0; l < gmscript.playerData.dungeonChest[chestindex].itemdata.Length; l++){
						Debug.Log("中身" + l + ": " + gmscript.playerData.dungeonChest[chestindex].itemdata[l].name[0]);
					}
					// chestindex runs across all floors, whereas totalFloor advances once per
					// floor after its chests are made.
					chestindex++;
				}
				totalFloor++;
			}
		}
	}

	//エリア内のオブジェクト表示(screen null = 座標確認のみ)
	public bool getEventObj(GameObject screen, int[] moveplace){

		// With a real screen every helper returns false, so the result is false. With a null
		// screen (probe mode) the helpers create nothing and return true, so the result is true
		// when any case matched the tile.
		bool result = false;

		//オブジェクト
		int placedun;
		// Dungeon 50 is checked as dungeon 0, matching how initChest stores its chests.
		if(moveplace[0] == 50){
			placedun = 0;
		}
		else{
			placedun = moveplace[0];
		}
		int placedunfloor = moveplace[1];
		int placedungeonX = moveplace[2];
		int placedungeonY = moveplace[3];
		int maprecordobj = 0;

		// zonestatus is reset on every call, including probe calls from initChest, and is set
		// again only by the two gas areas below.
		gmscript.playerData.zonestatus = 0;

		//毒の沼地
		if(placedun == 1 && placedunfloor == 4 && (placedungeonX >= 7 && placedungeonX <= 11 && placedungeonY >= 8 && placedungeonY <= 12)){

			// Example: tile (9,10) of dungeon 1 floor 4 lies inside x 7 to 11 and y 8 to 12, so it
			// gets the gas object and zone 3.
			result = putMapObj(string.Empty, MapObj_Gas[0], screen, 0, 0, null);
			gmscript.playerData.zonestatus = 3;
		}

		//死の沼地(B7F)
		if(placedun == 4 && placedunfloor == 7 && (placedungeonX >= 7 && placedungeonX <= 12 && placedungeonY >= 6 && placedungeonY <= 14)){

			result = putMapObj(string.Empty, MapObj_Gas[1], screen, 0, 0, null);
			gmscript.playerData.zonestatus = 9;
		}

		//チュートリアル
		if(placedun == 0 && placedunfloor == 0 && placedungeonX == 0 && placedungeonY == 11){

			// While flag 12 is 0 this tile shows the tutorial enemy. The same flag also decides
			// the entrance further down.
			if(gmscript.playerData.eventflg[12] == 0){
				result = putMapObj("enemy_snake", MapObj_Enemy[0], screen, 0, 6, null);
			}
		}

		//BOSS: スライムボス
		if(placedun == 1 && placedunfloor == 2 && placedungeonX == 17 && placedungeonY == 3){

			if(gmscript.playerData.eventflg[1] == 0){
				// Boss tiles, while their flag is 0, replace the direction-0 target with a record
				// starting -99 and place the boss object. Later bosses use the same shape with
				// their own flag and MapObj_Enemy index.
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});

				result = putMapObj("enemy_slimeboss", MapObj_Enemy[1], screen, 0, 6, null);
			}
		}

		//BOSS: 怪鳥
		if(placedun == 1 && placedunfloor == 4 && placedungeonX == 3 && placedungeonY == 15){

			if(gmscript.playerData.eventflg[2] == 0){
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});

				result = putMapObj("enemy_funkychicken", MapObj_Enemy[2], screen, 0, 6, null);
			}
		}

		//BOSS: 女王蜂
		if(placedun == 2 && placedunfloor == 1 && placedungeonX == 4 && placedungeonY == 19){

			if(gmscript.playerData.eventflg[3] == 0){
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});

				result = putMapObj("enemy_queenbee", MapObj_Enemy[3], screen, 0, 6, null);
			}
		}

		//BOSS: トレント
		if(placedun == 2 && placedunfloor == 3 && placedungeonX == 1 && placedungeonY == 9){

			if(gmscript.playerData.eventflg[4] == 0){
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});

				result = putMapObj("enemy_trent", MapObj_Enemy[4], screen, 0, 6, null);
			}
		}

		//BOSS: ローパー
		if(placedun == 3 && placedunfloor == 1 && placedungeonX == 12 && placedungeonY == 19){
			if(gmscript.playerData.eventflg[5] == 0){
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});

				result = putMapObj("enemy_roper", MapObj_Enemy[5], screen, 0, 6, null);
			}
		}

		//BOSS: 巨大クジラ
		if(placedun == 3 && placedunfloor == 3 && placedungeonX == 2 && placedungeonY == 17){

			if(gmscript.playerData.eventflg[7] == 0){
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});
				result = putMapObj("enemy_whale", MapObj_Enemy[7], screen, 0, 6, null);
			}
		}

		//BOSS: グリフォン
		if(placedun == 4 && placedunfloor == 2 && placedungeonX == 14 && placedungeonY == 6){

			if(gmscript.playerData.eventflg[6] == 0){
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});
				result = putMapObj("enemy_grifin", MapObj_Enemy[6], screen, 0, 6, null);
			}
		}

		//BOSS: 集合体
		if(placedun == 4 && placedunfloor == 4 && placedungeonX == 15 && placedungeonY == 2){

			if(gmscript.playerData.eventflg[8] == 0){
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});
				result = putMapObj("enemy_bag", MapObj_Enemy[8], screen, 0, 6, null);
			}
		}

		//BOSS: 氷竜
		if(placedun == 4 && placedunfloor == 6 && placedungeonX == 4 && placedungeonY == 19){

			if(gmscript.playerData.eventflg[10] == 0){
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});
				result = putMapObj("enemy_frostdragon", MapObj_Enemy[10], screen, 0, 6, null);
			}
		}

		//BOSS: ワイバーン
		if(placedun == 4 && placedunfloor == 8 && placedungeonX == 17 && placedungeonY == 13){

			if(gmscript.playerData.eventflg[9] == 0){
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});
				result = putMapObj("enemy_wyvern", MapObj_Enemy[9], screen, 0, 6, null);
			}
		}

		//BOSS
		if(placedun == 4 && placedunfloor == 8 && placedungeonX == 14 && placedungeonY == 9){

			if(gmscript.playerData.eventflg[13] == 0){
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});
				result = putMapObj("enemy_dog", MapObj_Enemy[11], screen, 0, 6, null);
			}
		}

		//締結の場所
		if(placedun == 0 && placedunfloor == 0 && placedungeonX == 19 && placedungeonY == 3){

			// Signboards place a board and rewrite one neighbour target. maprecordobj then gives
			// the mapchip stored for this tile.
			result = putMapObj("board_gendum", MapObj_Etc[0], screen, 4, -2, null);
			result = setMovePlace(screen, new int[]{-1, 0, 0, 0, 2});

			maprecordobj = 5;
		}

		//森の異変
		if(placedun == 0 && placedunfloor == 0 && placedungeonX == 11 && placedungeonY == 19){

			result = putMapObj("board_forestalert1", MapObj_Etc[0], screen, 4, -2, null);
			result = setMovePlace(screen, new int[]{2, 0, 11, 0, 1});

			maprecordobj = 7;
		}

		//入口
		if(placedun == 0 && placedunfloor == 0 && placedungeonX == 0 && placedungeonY == 11){

			// With flag 12 still 0 the gate appears but its collider is switched off. The lookup
			// runs only with a real screen, since a probe creates nothing.
			if(gmscript.playerData.eventflg[12] == 0){
				result = putMapObj(string.Empty, MapObj_Entrance[0], screen, 0, 7, null);
				if(screen != null){
					GameObject.Find("dungeon_gate(Clone)").GetComponent<BoxCollider2D>().enabled = false;
				}
			}

			if(gmscript.playerData.eventflg[12] == 1){
				result = putMapObj("dungeon_step", MapObj_Entrance[0], screen, 0, 7, new int[]{1, 0, 0, 1});
			}

			maprecordobj = 6;
		}

		//隠し洞窟入口
		if(placedun == 0 && placedunfloor == 0 && placedungeonX == 1 && placedungeonY == 18){

			// Shortcut pattern: while the flag is 0 a closed object is shown. Once set, a
			// "dungeon_step" carries the destination dungeon, floor, x and y in its move array.
			if(gmscript.playerData.eventflg[100] == 0){
				result = putMapObj ("ido", MapObj_Shortcut[0], screen, 7, 7, null);

			}else{
				result = putMapObj ("dungeon_step", MapObj_Shortcut[0], screen, 7, 7, new int[]{3, 3, 1, 18});
				maprecordobj = 4;
			}
		}

		//隠した休止
		if(placedun == 0 && placedunfloor == 0 && placedungeonX == 1 && placedungeonY == 18 && gmscript.playerData.eventflg[53] == 0){

			result = putMapObj ("item_rope", MapObj_Etc[4], screen, -4, 5, null);
		}

		//平原の洞窟入口
		if(placedun == 1 && placedunfloor == 0 && placedungeonX == 0 && placedungeonY == 1){

			// Stair pattern: a "dungeon_step" object carries the destination, and the tile on the
			// other floor holds the matching step back. Examples are {1,0,1,16} and {1,1,1,16}.
			result = putMapObj("dungeon_step", MapObj_Entrance[1], screen, 0, 7.5f, new int[]{0, 0, 0, 11});
			maprecordobj = 9;
		}

		//小川洞窟B1F-1-16
		if(placedun == 1 && placedunfloor == 0 && placedungeonX == 1 && placedungeonY == 16){

			result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{1, 1, 1, 16});
			maprecordobj = 3;
		}

		//小川洞窟B1F-1-16
		if(placedun == 1 && placedunfloor == 1 && placedungeonX == 1 && placedungeonY == 16){

			result = putMapObj("dungeon_step", MapObj_Entrance[3], screen, 0, 7.5f, new int[]{1, 0, 1, 16});
			maprecordobj = 1;
		}

		//小川洞窟B1F-14-18
		if(placedun == 1 && placedunfloor == 1 && placedungeonX == 14 && placedungeonY == 18){

			result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{1, 2, 14, 18});
			maprecordobj = 3;
		}

		//小川洞窟B2F-14-18
		if(placedun == 1 && placedunfloor == 2 && placedungeonX == 14 && placedungeonY == 18){

			result = putMapObj("dungeon_step", MapObj_Entrance[3], screen, 0, 7.5f, new int[]{1, 1, 14, 18});
			maprecordobj = 1;
		}

		//小川洞窟B2F-16-18
		if(placedun == 1 && placedunfloor == 2 && placedungeonX == 16 && placedungeonY == 18){

			result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{1, 3, 16, 18});
			maprecordobj = 3;
		}

		//小川洞窟B3F-16-18
		if(placedun == 1 && placedunfloor == 3 && placedungeonX == 16 && placedungeonY == 18){

			result = putMapObj("dungeon_step", MapObj_Entrance[3], screen, 0, 7.5f, new int[]{1, 2, 16, 18});
			maprecordobj = 1;
		}

		//小川洞窟B3F-16-0
		if(placedun == 1 && placedunfloor == 3 && placedungeonX == 16 && placedungeonY == 0){

			if(gmscript.playerData.eventflg[51] == 0){
				result = putMapObj(string.Empty, MapObj_Entrance[4], screen, 0, 7.5f, null);
			}
			if(gmscript.playerData.eventflg[51] == 1){
				result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{1, 4, 16, 0});
				maprecordobj = 3;
			}
		}

		//小川洞窟B4F-16-0
		if(placedun == 1 && placedunfloor == 4 && placedungeonX == 16 && placedungeonY == 0){

			result = putMapObj("dungeon_step", MapObj_Entrance[3], screen, 0, 7.5f, new int[]{1, 3, 16, 0});
			maprecordobj = 1;
		}

		//谷間洞窟入口
		if(placedun == 1 && placedunfloor == 4 && placedungeonX == 2 && placedungeonY == 15){

			result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{3, 0, 2, 15});
			maprecordobj = 3;
		}

		//放棄された古代遺跡(迷宮)
		if(placedun == 1 && placedunfloor == 0 && placedungeonX == 3 && placedungeonY == 5){

			// Flags 101 to 104 each open one ladder between two floors at (3,5). The same flag is
			// read on both floors, so opening it from one side opens the other too.
			if(gmscript.playerData.eventflg[101] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4.5f, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4.5f, new int[]{1, 1, 3, 5});

			}
			maprecordobj = 4;

		}
		if(placedun == 1 && placedunfloor == 1 && placedungeonX == 3 && placedungeonY == 5){

			if(gmscript.playerData.eventflg[101] == 0){
				result = putMapObj("hashigo1", MapObj_Shortcut[5], screen, -2, 5, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 7, new int[]{1, 0, 3, 5});
			}
			if(gmscript.playerData.eventflg[102] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4.5f, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4.5f, new int[]{1, 2, 3, 5});
			}
			maprecordobj = 4;

		}
		if(placedun == 1 && placedunfloor == 2 && placedungeonX == 3 && placedungeonY == 5){

			if(gmscript.playerData.eventflg[102] == 0){
				result = putMapObj("hashigo2", MapObj_Shortcut[5], screen, 2, 5, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 7, new int[]{1, 1, 3, 5});
			}
			if(gmscript.playerData.eventflg[103] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4.5f, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4.5f, new int[]{1, 3, 3, 5});
			}
			maprecordobj = 4;

		}
		if(placedun == 1 && placedunfloor == 3 && placedungeonX == 3 && placedungeonY == 5){

			if(gmscript.playerData.eventflg[103] == 0){
				result = putMapObj("hashigo3", MapObj_Shortcut[5], screen, -2, 5, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 7, new int[]{1, 2, 3, 5});
			}
			if(gmscript.playerData.eventflg[104] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4.5f, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4.5f, new int[]{1, 4, 3, 5});
			}
			maprecordobj = 4;

		}
		if(placedun == 1 && placedunfloor == 4 && placedungeonX == 3 && placedungeonY == 5){

			if(gmscript.playerData.eventflg[104] == 0){
				result = putMapObj("hashigo4", MapObj_Shortcut[5], screen, 2, 5, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 7, new int[]{1, 3, 3, 5});
			}
			maprecordobj = 4;
		}

		//崩れた時限の部屋
		if(placedun == 1 && placedunfloor == 3 && placedungeonX == 0 && placedungeonY == 14 && gmscript.playerData.eventflg[50] == 0){


			result = putMapObj("item_pick", MapObj_Etc[1], screen, 0, 6, null);
		}

		//忘れられたエリア
		if(placedun == 1 && placedunfloor == 4 && placedungeonX == 9 && placedungeonY == 10 && gmscript.playerData.eventflg[52] == 0){

			result = putMapObj("item_mushiyoke", MapObj_Etc[2], screen, -6, 6, null);
		}

		//入口
		if(placedun == 2 && placedunfloor == 0 && placedungeonX == 11 && placedungeonY == 0){

			// Edge links use setMovePlace alone. Example: {0,0,11,19,3} sends direction 3 to
			// dungeon 0 floor 0 tile (11,19), and that tile's board links back with {2,0,11,0,1}.
			result = setMovePlace(screen, new int[]{0, 0, 11, 19, 3});

			maprecordobj = 9;
		}

		//森の異変
		if(placedun == 2 && placedunfloor == 0 && placedungeonX == 2 && placedungeonY == 19){

			result = putMapObj("board_forestalert2", MapObj_Etc[0], screen, 4, -2, null);
			result = setMovePlace(screen, new int[]{2, 1, 2, 0, 1});

			maprecordobj = 7;
		}

		//森厳地帯B1F-8-1
		if(placedun == 2 && placedunfloor == 1 && placedungeonX == 2 && placedungeonY == 0){

			result = setMovePlace(screen, new int[]{2, 0, 2, 19, 3});

			maprecordobj = 7;
		}

		//森の異変
		if(placedun == 2 && placedunfloor == 1 && placedungeonX == 19 && placedungeonY == 5){

			result = putMapObj("board_forestalert2", MapObj_Etc[0], screen, 4, -2, null);
			result = setMovePlace(screen, new int[]{2, 2, 0, 5, 2});

			maprecordobj = 7;
		}

		//森奥地帯B1F-8-2
		if(placedun == 2 && placedunfloor == 2 && placedungeonX == 0 && placedungeonY == 5){

			result = setMovePlace(screen, new int[]{2, 1, 19, 5, 0});

			maprecordobj = 7;
		}

		//森の異変
		if(placedun == 2 && placedunfloor == 2 && placedungeonX == 11 && placedungeonY == 19){

			result = putMapObj("board_forestalert2", MapObj_Etc[0], screen, 4, -2, null);
			result = setMovePlace(screen, new int[]{2, 3, 11, 0, 1});

			maprecordobj = 7;
		}

		//深森B3F-8-11-0
		if(placedun == 2 && placedunfloor == 3 && placedungeonX == 11 && placedungeonY == 0){

			result = setMovePlace(screen, new int[]{2, 2, 11, 19, 3});

			maprecordobj = 7;
		}

		//肉食獣の巣
		if(placedun == 2 && placedunfloor == 0 && placedungeonX == 17 && placedungeonY == 1){

			if(gmscript.playerData.eventflg[115] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[9], screen, 2, 4.5f, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, 2, 4.5f, new int[]{2, 1, 17, 1});

			}
			maprecordobj = 4;
		}
		if(placedun == 2 && placedunfloor == 1 && placedungeonX == 17 && placedungeonY == 1){

			if(gmscript.playerData.eventflg[115] == 0){
				result = putMapObj("kemonoana1", MapObj_Shortcut[10], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, -2, 4.5f, new int[]{2, 0, 17, 1});
			}
			if(gmscript.playerData.eventflg[116] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[9], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, 2, 4.5f, new int[]{2, 2, 17, 1});
			}
			maprecordobj = 4;
		}

		if(placedun == 2 && placedunfloor == 2 && placedungeonX == 17 && placedungeonY == 1){

			if(gmscript.playerData.eventflg[116] == 0){
				result = putMapObj("kemonoana2", MapObj_Shortcut[10], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, -2, 4.5f, new int[]{2, 1, 17, 1});
			}
			if(gmscript.playerData.eventflg[117] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[9], screen, 2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, 2, 4.5f, new int[]{2, 3, 17, 1});
			}
			maprecordobj = 4;

		}
		if(placedun == 2 && placedunfloor == 3 && placedungeonX == 17 && placedungeonY == 1){
			if(gmscript.playerData.eventflg[117] == 0){
				result = putMapObj("kemonoana3", MapObj_Shortcut[10], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[10], screen, -2, 4.5f, new int[]{2, 2, 17, 1});
			}
			maprecordobj = 4;
		}

		//鞭蟲入手
		if(placedun == 2 && placedunfloor == 1 && placedungeonX == 19 && placedungeonY == 5 && gmscript.playerData.eventflg[54] == 0){

			// Until flag 54 is set, direction 2 is replaced by a -99 record and the item object
			// appears. When flag 54 is set, the board case above keeps its link.
			result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 2});
			result = putMapObj("mushi", MapObj_Etc[5], screen, 0, -6, null);
		}

		//昔の入口
		if(placedun == 2 && placedunfloor == 3 && placedungeonX == 0 && placedungeonY == 9){
			result = putMapObj(string.Empty, MapObj_Etc[8], screen, 1, 4.5f, null);

			//木の丸太入手
			if(gmscript.playerData.eventflg[57] == 0){
				result = putMapObj("item_wood", MapObj_Etc[3], screen, -1, 4.5f, null);
			}
		}

		//入口
		if(placedun == 3 && placedunfloor == 0 && placedungeonX == 2 && placedungeonY == 15){

			result = putMapObj("dungeon_step", MapObj_Entrance[3], screen, 0, 7.5f, new int[]{1, 4, 2, 15});
			maprecordobj = 1;
		}

		//入口
		if(placedun == 3 && placedunfloor == 3 && placedungeonX == 1 && placedungeonY == 17){

			result = putMapObj("dungeon_step", MapObj_Entrance[2], screen, 0, 7.5f, new int[]{4, 0, 1, 17});
			maprecordobj = 3;
		}

		//湖の異変
		if(placedun == 3 && placedunfloor == 0 && placedungeonX == 19 && placedungeonY == 10){

			result = putMapObj("board_lakealert", MapObj_Etc[0], screen, 4, -2, null);
			result = putMapObj(string.Empty, MapObj_Etc[9], screen, 4, -4, null);
			result = setMovePlace(screen, new int[]{3, 1, 0, 10, 2});

			maprecordobj = 10;
		}

		//湖の異変
		if(placedun == 3 && placedunfloor == 0 && placedungeonX == 0 && placedungeonY == 19){

			result = putMapObj("board_lakealert", MapObj_Etc[0], screen, 4, -2, null);
			result = setMovePlace(screen, new int[]{3, 3, 0, 0, 1});

			maprecordobj = 10;
		}

		//壁外B1F-3-0-10
		if(placedun == 3 && placedunfloor == 1 && placedungeonX == 0 && placedungeonY == 10){

			result = setMovePlace(screen, new int[]{3, 0, 19, 10, 0});

			maprecordobj = 10;
		}

		//湖の異変
		if(placedun == 3 && placedunfloor == 1 && placedungeonX == 7 && placedungeonY == 19){

			result = putMapObj("board_lakealert", MapObj_Etc[0], screen, 4, -2, null);
			result = putMapObj(string.Empty, MapObj_Etc[9], screen, 4, -4, null);
			result = setMovePlace(screen, new int[]{3, 2, 7, 0, 1});

			maprecordobj = 10;
		}

		//壁外B2F-3-7-0
		if(placedun == 3 && placedunfloor == 2 && placedungeonX == 7 && placedungeonY == 0){

			result = setMovePlace(screen, new int[]{3, 1, 7, 19, 3});

			maprecordobj = 10;
		}

		//湖の行き止まり
		if(placedun == 3 && placedunfloor == 2 && placedungeonX == 0 && placedungeonY == 13){

			result = putMapObj("board_lakealert", MapObj_Etc[0], screen, 4, -2, null);
			result = putMapObj(string.Empty, MapObj_Etc[9], screen, 4, -5, null);
			result = setMovePlace(screen, new int[]{3, 3, 19, 13, 0});

			maprecordobj = 10;
		}

		//湖の行き止まり
		if(placedun == 3 && placedunfloor == 3 && placedungeonX == 19 && placedungeonY == 13){

			result = setMovePlace(screen, new int[]{3, 2, 0, 13, 2});

			maprecordobj = 10;
		}

		//壁外B4F-3-0-0
		if(placedun == 3 && placedunfloor == 3 && placedungeonX == 0 && placedungeonY == 0){

			result = setMovePlace(screen, new int[]{3, 0, 0, 19, 3});

			maprecordobj = 10;
		}

		//立ち入り禁止区間
		if(placedun == 3 && placedunfloor == 0 && placedungeonX == 9 && placedungeonY == 19){

			if(gmscript.playerData.eventflg[118] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[11], screen, 2, 7, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, 2, 7, new int[]{3, 1, 9, 19});
			}
			maprecordobj = 4;
		}
		if(placedun == 3 && placedunfloor == 1 && placedungeonX == 9 && placedungeonY == 19){

			if(gmscript.playerData.eventflg[118] == 0){
				result = putMapObj("nukeana1", MapObj_Shortcut[12], screen, -2, 7, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, -2, 7, new int[]{3, 0, 9, 19});
			}

			if(gmscript.playerData.eventflg[119] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[11], screen, 2, 7, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, 2, 7, new int[]{3, 2, 9, 19});
			}
			maprecordobj = 4;

		}
		if(placedun == 3 && placedunfloor == 2 && placedungeonX == 9 && placedungeonY == 19){

			if(gmscript.playerData.eventflg[119] == 0){
				result = putMapObj("nukeana2", MapObj_Shortcut[12], screen, -2, 7, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, -2, 7, new int[]{3, 1, 9, 19});
			}

			if(gmscript.playerData.eventflg[120] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[11], screen, 2, 7, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, 2, 7, new int[]{3, 3, 9, 19});
			}
			maprecordobj = 4;

		}
		if(placedun == 3 && placedunfloor == 3 && placedungeonX == 9 && placedungeonY == 19){

			if(gmscript.playerData.eventflg[120] == 0){
				result = putMapObj("nukeana3", MapObj_Shortcut[12], screen, -2, 7, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[12], screen, -2, 7, new int[]{3, 2, 9, 19});
			}
			maprecordobj = 4;
		}

		//隠し通路(石造り)
		if(placedun == 3 && placedunfloor == 0 && placedungeonX == 0 && placedungeonY == 18 && gmscript.playerData.eventflg[113] == 0){

			result = putMapObj(string.Empty, MapObj_Shortcut[7], screen, 0, 0, null);
			result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 2});			
		}
		if(placedun == 3 && placedunfloor == 0 && placedungeonX == 1 && placedungeonY == 18){

			// The crack replaces direction 0 with a -99 record until flag 113 is set. After that
			// it links to the tile at x 0, which then loses its blocking object.
			if(gmscript.playerData.eventflg[113] == 0){

				result = putMapObj("wallcrack", MapObj_Shortcut[8], screen, 0, 0, null);
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});
			}
			else{
				result = setMovePlace(screen, new int[]{3, 0, 0, 18, 0}); //破壊された隠し通路(石造り)
			}
		}

		//井戸
		if((placedun == 3 && placedunfloor == 0 && placedungeonX == 2 && placedungeonY == 15)
			|| (placedun == 3 && placedunfloor == 3 && placedungeonX == 1 && placedungeonY == 17)
			|| (placedun == 3 && placedunfloor == 1 && placedungeonX == 18 && placedungeonY == 0)
		){

			result = putMapObj(string.Empty, MapObj_Etc[6], screen, 0, 0.5f, null);
		}

		//鉄塔入口
		if(placedun == 3 && placedunfloor == 0 && placedungeonX == 2 && placedungeonY == 15){

			if(gmscript.playerData.eventflg[56] == 0){
				result = putMapObj("item_plan", MapObj_Etc[7], screen, 2, 5, null);
			}

			if(gmscript.playerData.eventflg[55] == 0){
				// Until flag 55 is set, directions 1 to 3 are replaced by -99 records. After that
				// they lead to the three neighbouring tiles.
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 1});
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 2});
				result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 3});
			}else{
				result = setMovePlace(screen, new int[]{3, 0, 2, 16, 1});
				result = setMovePlace(screen, new int[]{3, 0, 3, 15, 2});
				result = setMovePlace(screen, new int[]{3, 0, 2, 14, 3});
			}
		}

		//長い棒
		if(placedun == 3 && placedunfloor == 1 && placedungeonX == 18 && placedungeonY == 0 && gmscript.playerData.eventflg[58] == 0){

			result = putMapObj("item_longstick", MapObj_Etc[10], screen, 0, 6, null);
		}

		//血の入口
		if(placedun == 3 && placedunfloor == 3 && placedungeonX == 1 && placedungeonY == 18){

			result = putMapObj("hikari", MapObj_Shortcut[1], screen, 4, 7, null);
			if(gmscript.playerData.eventflg[100] == 1){
				result = putMapObj("dungeon_step", MapObj_Shortcut[2], screen, 4, 7, new int[]{0, 0, 1, 18});
				maprecordobj = 4;
			}
		}

		//無き人の休止(森)
		if(placedun == 4 && placedunfloor == 0 && placedungeonX == 1 && placedungeonY == 17){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{3, 3, 1, 17});
			maprecordobj = 1;
		}

		//無き者の休止(迷宮)
		if(placedun == 4 && placedunfloor == 0 && placedungeonX == 14 && placedungeonY == 4){

			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4, 1, 14, 4});
			maprecordobj = 3;
		}
		if(placedun == 4 && placedunfloor == 1 && placedungeonX == 14 && placedungeonY == 4){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4, 0, 14, 4});
			maprecordobj = 1;
		}
		if(placedun == 4 && placedunfloor == 1 && placedungeonX == 11 && placedungeonY == 19){

			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4, 2, 11, 19});
			maprecordobj = 3;
		}
		if(placedun == 4 && placedunfloor == 1 && placedungeonX == 7 && placedungeonY == 9){

			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4, 2, 7, 9});
			maprecordobj = 3;
		}
		if(placedun == 4 && placedunfloor == 2 && placedungeonX == 11 && placedungeonY == 19){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4, 1, 11, 19});
			maprecordobj = 1;
		}
		if(placedun == 4 && placedunfloor == 2 && placedungeonX == 7 && placedungeonY == 9){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4, 1, 7, 9});
			maprecordobj = 1;
		}
		if(placedun == 4 && placedunfloor == 2 && placedungeonX == 1 && placedungeonY == 4){

			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4, 3, 1, 4});
			maprecordobj = 3;
		}
		if(placedun == 4 && placedunfloor == 3 && placedungeonX == 1 && placedungeonY == 4){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4, 2, 1, 4});
			maprecordobj = 1;
		}
		if(placedun == 4 && placedunfloor == 3 && placedungeonX == 12 && placedungeonY == 18){

			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4, 4, 12, 18});
			maprecordobj = 3;
		}
		if(placedun == 4 && placedunfloor == 4 && placedungeonX == 12 && placedungeonY == 18){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4, 3, 12, 18});
			maprecordobj = 1;
		}
		if(placedun == 4 && placedunfloor == 4 && placedungeonX == 16 && placedungeonY == 17){

			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4, 5, 16, 17});
			maprecordobj = 3;
		}
		if(placedun == 4 && placedunfloor == 5 && placedungeonX == 16 && placedungeonY == 17){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4, 4, 16, 17});
			maprecordobj = 1;
		}
		if(placedun == 4 && placedunfloor == 5 && placedungeonX == 2 && placedungeonY == 3){

			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4, 6, 2, 3});
			maprecordobj = 3;
		}
		if(placedun == 4 && placedunfloor == 6 && placedungeonX == 2 && placedungeonY == 3){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4, 5, 2, 3});
			maprecordobj = 1;
		}
		if(placedun == 4 && placedunfloor == 6 && placedungeonX == 16 && placedungeonY == 16){

			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4, 7, 16, 16});
			maprecordobj = 3;
		}
		if(placedun == 4 && placedunfloor == 7 && placedungeonX == 16 && placedungeonY == 16){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4, 6, 16, 16});
			maprecordobj = 1;
		}
		if(placedun == 4 && placedunfloor == 7 && placedungeonX == 10 && placedungeonY == 18){

			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4, 8, 10, 18});
			maprecordobj = 3;
		}
		if(placedun == 4 && placedunfloor == 7 && placedungeonX == 2 && placedungeonY == 2){

			result = putMapObj("dungeon_step", MapObj_Entrance[6], screen, 0, 7, new int[]{4, 8, 2, 2});
			maprecordobj = 3;

		}
		if(placedun == 4 && placedunfloor == 8 && placedungeonX == 10 && placedungeonY == 18){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4, 7, 10, 18});
			maprecordobj = 1;

		}
		if(placedun == 4 && placedunfloor == 8 && placedungeonX == 2 && placedungeonY == 2){

			result = putMapObj("dungeon_step", MapObj_Entrance[5], screen, 0, 7, new int[]{4, 7, 2, 2});
			maprecordobj = 1;
		}

		//王宮の階層移動
		if(placedun == 4 && placedunfloor == 0 && placedungeonX == 0 && placedungeonY == 18){

			if(gmscript.playerData.eventflg[105] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4, new int[]{4, 1, 0, 18});
			}
			maprecordobj = 4;

		}
		if(placedun == 4 && placedunfloor == 1 && placedungeonX == 0 && placedungeonY == 18){

			if(gmscript.playerData.eventflg[105] == 0){
				result = putMapObj("hashigo5", MapObj_Shortcut[5], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 6.5f, new int[]{4, 0, 0, 18});
			}
			if(gmscript.playerData.eventflg[106] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4, new int[]{4, 2, 0, 18});
			}
			maprecordobj = 4;

		}
		if(placedun == 4 && placedunfloor == 2 && placedungeonX == 0 && placedungeonY == 18){

			if(gmscript.playerData.eventflg[106] == 0){
				result = putMapObj("hashigo6", MapObj_Shortcut[5], screen, 2, 4.5f, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 6.5f, new int[]{4, 1, 0, 18});
			}
			if(gmscript.playerData.eventflg[107] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4, new int[]{4, 3, 0, 18});
			}
			maprecordobj = 4;

		}
		if(placedun == 4 && placedunfloor == 3 && placedungeonX == 0 && placedungeonY == 18){

			if(gmscript.playerData.eventflg[107] == 0){
				result = putMapObj("hashigo7", MapObj_Shortcut[5], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 6.5f, new int[]{4, 2, 0, 18});
			}
			if(gmscript.playerData.eventflg[108] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4, new int[]{4, 4, 0, 18});
			}
			maprecordobj = 4;

		}
		if(placedun == 4 && placedunfloor == 4 && placedungeonX == 0 && placedungeonY == 18){

			if(gmscript.playerData.eventflg[108] == 0){
				result = putMapObj("hashigo8", MapObj_Shortcut[5], screen, 2, 4.5f, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 6.5f, new int[]{4, 3, 0, 18});
			}
			if(gmscript.playerData.eventflg[109] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4, new int[]{4, 5, 0, 18});
			}
			maprecordobj = 4;

		}
		if(placedun == 4 && placedunfloor == 5 && placedungeonX == 0 && placedungeonY == 18){

			if(gmscript.playerData.eventflg[109] == 0){
				result = putMapObj("hashigo9", MapObj_Shortcut[5], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 6.5f, new int[]{4, 4, 0, 18});
			}
			if(gmscript.playerData.eventflg[110] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4, new int[]{4, 6, 0, 18});
			}
			maprecordobj = 4;

		}
		if(placedun == 4 && placedunfloor == 6 && placedungeonX == 0 && placedungeonY == 18){

			if(gmscript.playerData.eventflg[110] == 0){
				result = putMapObj("hashigo10", MapObj_Shortcut[5], screen, 2, 4.5f, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 6.5f, new int[]{4, 5, 0, 18});
			}
			if(gmscript.playerData.eventflg[111] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, -2, 4, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, -2, 4, new int[]{4, 7, 0, 18});
			}
			maprecordobj = 4;

		}
		if(placedun == 4 && placedunfloor == 7 && placedungeonX == 0 && placedungeonY == 18){

			if(gmscript.playerData.eventflg[111] == 0){
				result = putMapObj("hashigo11", MapObj_Shortcut[5], screen, -2, 4.5f, null);
			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, -2, 6.5f, new int[]{4, 6, 0, 18});
			}
			if(gmscript.playerData.eventflg[112] == 0){
				result = putMapObj(string.Empty, MapObj_Shortcut[3], screen, 2, 4, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[4], screen, 2, 4, new int[]{4, 8, 0, 18});
			}
			maprecordobj = 4;

		}
		if(placedun == 4 && placedunfloor == 8 && placedungeonX == 0 && placedungeonY == 18){

			if(gmscript.playerData.eventflg[112] == 0){
				result = putMapObj("hashigo12", MapObj_Shortcut[5], screen, 2, 4.5f, null);

			}else{
				result = putMapObj("dungeon_step", MapObj_Shortcut[6], screen, 2, 6.5f, new int[]{4, 7, 0, 18});
			}
			maprecordobj = 4;
		}

		//チュートリアル: トレント1
		if(placedun == 4 && placedunfloor == 8 && placedungeonX == 8 && placedungeonY == 9){
			if(gmscript.playerData.eventflg[11] == 0){

				result = putMapObj("enemy_tree", MapObj_Etc[20], screen, 0, 5.5f, null);
			}
			else if(gmscript.playerData.eventflg[11] == 1){
				result = putMapObj("cut_tree", MapObj_Etc[21], screen, 0, 4.5f, null);
			}
		}

		//滋養の果樹【6層】
		if(placedun == 4 && placedunfloor == 2 && placedungeonX == 13 && placedungeonY == 6 && gmscript.playerData.eventflg[59] == 0){

			result = putMapObj("material_0", MapObj_Etc[11], screen, 0, 5.5f, null);
		}

		//鉱床の小道【5層】
		if(placedun == 4 && placedunfloor == 4 && placedungeonX == 14 && placedungeonY == 2 && gmscript.playerData.eventflg[60] == 0){

			result = putMapObj("material_1", MapObj_Etc[12], screen, 0, 5.5f, null);
		}

		//魔物の材料【4層】
		if(placedun == 4 && placedunfloor == 6 && placedungeonX == 3 && placedungeonY == 19 && gmscript.playerData.eventflg[61] == 0){

			result = putMapObj("material_2", MapObj_Etc[13], screen, 0, 5.5f, null);
		}

		//ナスの部下の使用品【3層】
		if(placedun == 4 && placedunfloor == 8 && placedungeonX == 16 && placedungeonY == 13 && gmscript.playerData.eventflg[62] == 0){

			result = putMapObj("material_3", MapObj_Etc[14], screen, 0, 5.5f, null);
		}

		//異次元の階段
		if(!gmscript.playerData.ijigenboss && gmscript.playerData.placeData[0] == 50 && placedunfloor == 0
			&& placedungeonX == gmscript.playerData.ijigenstep[0] && placedungeonY == gmscript.playerData.ijigenstep[1]){

			// The dungeon-50 stair is placed at the tile stored in ijigenstep while no boss is
			// pending. It records map value 1 in ijigenautomap_mark (same x * 20 + y index)
			// instead of the regular automap, and only with a real screen.
			result = putMapObj("ijigen_step", MapObj_ijigenstep, screen, 0, 7, new int[]{4, 0, 14, 4});
			maprecordobj = 0;

			if(screen != null){
				int mapoffset = (placedungeonX * 20 + placedungeonY);
				if(gmscript.playerData.ijigenautomap_mark[mapoffset] == null){
					gmscript.playerData.ijigenautomap_mark[mapoffset] = new MapData();
				}
				gmscript.playerData.ijigenautomap_mark[mapoffset].map = 1;
			}
		}

		//異次元のBOSS
		if(gmscript.playerData.placeData[0] == 50 && placedunfloor == 0 && placedungeonX == 5 && placedungeonY == 10 && gmscript.playerData.ijigenboss){

			// When ijigenboss is set, tile (5,10) of dungeon 50 blocks direction 0 and shows the
			// boss.
			result = setMovePlace(screen, new int[]{-99, 0, 0, 0, 0});
			result = putMapObj("enemy_ijigenboss", MapObj_EnemyIjigen, screen, 0, 6, null);
		}

		//宝箱(ダンジョンごと)
		for(int i = 0; i < gmscript.playerData.dungeonChest.Length; i++){

			// Generated chests are matched on the converted dungeon number. In probe mode this
			// includes chests initChest has placed so far.
			if(gmscript.playerData.dungeonChest[i] != null){
				int[] chestloc = gmscript.playerData.dungeonChest[i].place;

				if(placedun == chestloc[0] && placedunfloor == chestloc[1] && placedungeonX == chestloc[2] && placedungeonY == chestloc[3]){
					result = putMapObj("chest_red", chestobj[0], screen, -4, 4, null);
					// Tutorial step 10 advances to 11, 12 or 13 by the kind of chest first seen.
					// Once it leaves 10, later matches on the same tile leave it unchanged.
					if(screen != null && gmscript.playerData.tutorial == 10){
						gmscript.playerData.tutorial = 11;
					}
				}
			}
		}

		//宝箱(フィールド)
		for(int i = 0; i < gmscript.playerData.fixChest.Length; i++){

			// Field chests are skipped while the current dungeon is 50.
			if(gmscript.playerData.fixChest[i] != null && gmscript.playerData.placeData[0] != 50){	//異次元には置かない
				int[] chestloc = gmscript.playerData.fixChest[i].place;

				if(placedun == chestloc[0] && placedunfloor == chestloc[1] && placedungeonX == chestloc[2] && placedungeonY == chestloc[3]){
					result = putMapObj("chest_blue", chestobj[1], screen, 4, 4, null);
					if(screen != null && gmscript.playerData.tutorial == 10){
						gmscript.playerData.tutorial = 12;
					}
				}
			}
		}

		//宝箱(敵撃破後)
		if(gmscript.playerData.enemyChest != null){

			// Only one enemy chest exists at a time, and Update clears it whenever a fight starts.
			int[] chestloc = gmscript.playerData.enemyChest.place;

			if(placedun == chestloc[0] && placedunfloor == chestloc[1] && placedungeonX == chestloc[2] && placedungeonY == chestloc[3]){
				result = putMapObj("chest_wood", chestobj[2], screen, 4, -4, null);
				if(screen != null && gmscript.playerData.tutorial == 10){
					gmscript.playerData.tutorial = 13;
				}
			}
		}

		//マップ記憶
		if(screen != null){
			// The tile's mapchip is written to every automap record for this dungeon and floor,
			// only with a real screen and a nonzero value.
			if(maprecordobj != 0){
				for(int i = 0; i < gmscript.playerData.automap_mark.Length; i++){
					if(gmscript.playerData.automap_mark[i] != null && gmscript.playerData.automap_mark[i].dungeon == placedun && gmscript.playerData.automap_mark[i].floor == placedunfloor){
						int maprecno = (placedungeonX * 20) + placedungeonY;
						gmscript.playerData.automap_mark[i].maprecord[maprecno] = new MapRecord();
						gmscript.playerData.automap_mark[i].maprecord[maprecno].mapchip = maprecordobj;
					}
				}
			}
		}

		// In probe mode this is true if any object or link matched. With a real screen it is
		// always false.
		return result;
	}

	//隠し扉と回転扉のみ行ける
	bool setMovePlace(GameObject screen, int[] moveplace){
		
		// A null screen means probe mode: nothing is written and true signals that the tile has a
		// link. Otherwise element 4 picks which gmscript.move slot receives the whole array,
		// overriding moveScreen's default.
		if(screen == null){
			return true;
		}

		//隠し扉(左右)
		if(moveplace[4] == 0){gmscript.move0 = moveplace;}
		if(moveplace[4] == 1){gmscript.move1 = moveplace;}
		if(moveplace[4] == 2){gmscript.move2 = moveplace;}
		if(moveplace[4] == 3){gmscript.move3 = moveplace;}

		return false;
	}

	/// <summary>
	/// Returns true without creating anything when screen is null. Otherwise it clones mapobj,
	/// offsets it by (x, y) from the screen's position and fills its eventScript with the id and
	/// destination.
	/// </summary>
	bool putMapObj(string id, GameObject mapobj, GameObject screen, float x, float y, int[] move){
		
		if(screen == null){
			return true;
		}

		GameObject clone = Instantiate(mapobj);
		Vector3 pos = screen.transform.position;
		pos.x = pos.x + x;
		pos.y = pos.y + y;
		clone.transform.position = pos;
		// Parenting to the screen makes the object slide with it and be destroyed with it. The
		// scale is set after parenting.
		clone.transform.parent = screen.transform;
		clone.transform.localScale = new Vector3(1, 1, 0);
		clone.GetComponent<eventScript>().id = id;
		clone.GetComponent<eventScript>().moveplace = move;

		return false;
	}

	//イベントエンカウント
	bool getEventEncount(){

		// Forces a fight on four fixed tiles of dungeon 1 floor 4, ignoring the roll and the
		// margin. Update also calls this only after the boss and trap checks have passed.
		int[] place = gmscript.playerData.placeData;

		if((place[0] == 1 && place[1] == 4 && place[2] == 7 && place[3] == 10)
			|| (place[0] == 1 && place[1] == 4 && place[2] == 12 && place[3] == 9)
			|| (place[0] == 1 && place[1] == 4 && place[2] == 10 && place[3] == 11)
			|| (place[0] == 1 && place[1] == 4 && place[2] == 8 && place[3] == 9)){

			return true;
		}

		return false;
	}
}
