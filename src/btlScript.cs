/*
 * Runs a turn-based battle on top of the game manager's shared player data, where teamData,
 * petData and enemyData hold every combatant and a companion shares its owner's slot index.
 * setBattle fills the enemy slots, either at random from the current place's list or from a fixed
 * roster, lays out their sprites, attaches robots and pets, applies equipment status bonuses and
 * then calls startAction. startAction removes fallen combatants and settles a win or loss.
 * Otherwise it raises action points until one combatant passes 10000, stores it in actionchar and
 * arms the per-frame countdown. Update drives whichever phase is active through the shared count
 * field: the turn countdown with its marks and self-targeted status skills, the win and loss
 * result screens, the escape roll, the singing icons and the staged boss transformation.
 * actionAttack and actionEscape start a chosen attack or escape, and the same component also acts
 * as the auto-battle toggle when its object is named button_auto.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The component plays two roles depending on its GameObject's name. On Battle(Clone) it drives the
/// battle and the singing icons; on button_auto it only toggles auto mode and forwards an attack to
/// its parent's btlScript. Many steps find objects by clone names with GameObject.Find, so renamed
/// prefabs or objects are no longer found.
/// </summary>
public class btlScript : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, which Unity runs before the first Update that calls getTouchDown on it.
	/// </summary>
	telretia2DScript telretia = null;
	/// <summary>
	/// Game manager holding playerData, systemData, prefabs and the manager-level isauto and
	/// isCommand flags that this script reads and writes.
	/// </summary>
	gmScript gmscript = null;

	//戦闘一般

	public GameObject enemyPrefab;//敵ゲームオブジェクト
	/// <summary>
	/// Instantiated by the AI turns just before action is set to the chosen attack or skill name.
	/// </summary>
	public GameObject enemyWin;//選択した行動を表示	
	public GameObject resultWin;//リザルトウィンドウ
	public Sprite[] enemyimg;

	/// <summary>
	/// Auto button textures: index 0 while auto is off, index 1 while it is on.
	/// </summary>
	public Texture[] iconauto;
	/// <summary>
	/// Singing icon textures, indexed by a member's sing value minus one, so sing 1 uses element 0.
	/// </summary>
	public Texture[] iconsing;

	/// <summary>
	/// Only robot[0] is used, for team members whose job is 9.
	/// </summary>
	public GameObject[] robot;
	/// <summary>
	/// Pet prefabs indexed by the owner's pet id; an id of -1 or below means no pet.
	/// </summary>
	public GameObject[] pet;

	/// <summary>
	/// Turn marks over the acting character, checked in this order: 3 for status 10 or 11, 1 for
	/// status 2, 2 for status 6 or 7, otherwise 0.
	/// </summary>
	public GameObject[] markaction;

	/// <summary>
	/// Chosen by startAction and read by Update and actionAttack, so actionAttack must run on the
	/// same component whose startAction picked it.
	/// </summary>
	public CharData actionchar;//行動をとるキャラデータ

	/// <summary>
	/// Forced to act on the next startAction while isnextchar is set. It is queued only for
	/// non-cate-0 actors with renzoku above 0, which gives them at most two turns in a row.
	/// </summary>
	public CharData nextchar;//連続行動するキャラデータ
	public bool isnextchar = false;//次のキャラで連続行動

	/// <summary>
	/// Localized attack text or the chosen skill's name in the current language.
	/// </summary>
	public string action;//行動表示用名前

	/// <summary>
	/// Summed as enemies are removed in startAction and paid out only on the click that leaves the
	/// win screen, so an escape or a defeat forfeits them.
	/// </summary>
	int getgold = 0;//獲得金額
	int getexp = 0;//獲得経験値

	/// <summary>
	/// Set by startAction. Each selects its sequence in Update, which waits 120 frames before
	/// building the result window.
	/// </summary>
	bool iswin = false;//勝った
	bool islost = false;//負けた

	/// <summary>
	/// True while Update counts frames toward countmax before resolving actionchar's turn. It is
	/// cleared once the action starts and is set again only by startAction, and not while a boss
	/// change runs.
	/// </summary>
	bool iscommand = false;//コマンド待ちかどうか

	/// <summary>
	/// One-shot flags for the current turn, reset by startAction. Each pre-turn effect resets count
	/// to 0 so the trigger frame comes round again; its flag keeps it from firing twice and lets
	/// the next effect run.
	/// </summary>
	bool ismark = false;
	bool ispoison = false;
	bool issaisei = false;
	bool isgenki = false;
	bool isiyashi = false;

	/// <summary>
	/// The win, loss, turn and escape phases all advance and reset this one counter.
	/// </summary>
	int count = 0;//キャラ行動から戻すためのカウント
	/// <summary>
	/// Frames a turn waits before it resolves: 80 by default, or 70 for cate 0 and 110 for other
	/// actors with poison or regeneration statuses. The value is divided by speedhosei, so 110
	/// becomes 55 in auto mode.
	/// </summary>
	int countmax = 0;//キャラ行動から戻すためのカウント
	bool isnext = false;

	/// <summary>
	/// Any value above -1 increments playerData.eventflg at that index on victory, and 11 also
	/// starts the ending instead of returning to the dungeon.
	/// </summary>
	int eventflg = 0;//イベントフラグ
	bool isescape = false;//逃げる

	/// <summary>
	/// Percent chance from actionEscape. The escape fails when Random.Range(0,100) exceeds it, so
	/// 70 succeeds on rolls 0 to 70, which is 71 out of 100.
	/// </summary>
	int successrate = 0;//逃げる成功率

	/// <summary>
	/// Ten slots for items dropped this battle; once every slot is full, further drops are lost. On
	/// victory this array becomes the enemy chest's contents.
	/// </summary>
	ItemData[] dropitem = null;//ドロップアイテム

	bool isauto = false;
	/// <summary>
	/// Divisor for countmax: 2 in auto mode, 1 otherwise, recomputed on every startAction pass.
	/// </summary>
	int speedhosei = 0;
	int count_sing = 0;

	/// <summary>
	/// Boss transformation state. isbosschange pauses turns, bosscount counts frames until it
	/// passes 200, and changecount and changedirect drive the left-right shake.
	/// </summary>
	bool isbosschange = false;
	int bosscount = 0;
	int changecount = 0;
	int changedirect = 0;

	// Use this for initialization
	void Awake () {

		// Awake runs during Instantiate, so this happens before any setBattle call on the new
		// object.
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);

	}

	void Start () {

		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();

		gmscript.windowMode = "Btl";

		gmscript.isauto = false;

	}

	//戦闘に必要な情報をセットする
	public void setBattle(CharData[] fixenemydata, int eventflg){

		this.eventflg = eventflg;

		getgold = 0;
		getexp = 0;

		dropitem = new ItemData[10];
		
		iswin = false;
		islost = false;

		iscommand = false;
		
		count = 0;

		isescape = false;

		count_sing = 0;

		isbosschange = false;

		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();

		//敵データ作る
		gmscript.playerData.enemyData = new CharData[5];

		//敵の大きさ合計
		int maxsize = 20;

		//敵データの作成をランダムで行う
		if(fixenemydata == null){

			CharData[] enemylist = null;
			
			// While ijigenboss is set, list variant 1 of the current place is used instead of
			// variant 0.
			if(gmscript.playerData.ijigenboss){
				//異次元エリアでボスが出現している
				enemylist = DataBase.getDungeonEnemy(gmscript.playerData.placeData,1);
			}else{
				enemylist = DataBase.getDungeonEnemy(gmscript.playerData.placeData,0);
			}
			
			int herdcount = 0;

			for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){

				bool iscreate = false;

				// Slot 0 is always tried; slot i is tried only when a roll of 0 to 9 exceeds i
				// plus the herd total so far. With no herd, slot 1 passes on rolls 2 to 9 (80%);
				// at slot 2 with herdcount 3 it needs 6 to 9 (40%). At least 4 units of budget
				// must remain.
				if(i == 0 || Random.Range(0,10) > i + herdcount){

					if(maxsize >= 4){

						int tries = 0;

						// Draws random candidates until one fits the remaining budget and gives up
						// after 10001 draws. A slot left empty ends generation, so every later
						// slot stays null.
						while(true){
							
							CharData enemy = enemylist[Random.Range(0,enemylist.Length)];

							if(enemy.size <= maxsize){
								
								gmscript.playerData.enemyData[i] = enemy.getClone();

								// At place 50 the level becomes 46 plus half of ijigenlevel
								// (ijigenlevel 7 gives 49), and herd is not counted. HP is filled
								// after the level change so that getMaxHp reflects the new level.
								if(gmscript.playerData.placeData[0] == 50){
									gmscript.playerData.enemyData[i].lv = 46 + (gmscript.playerData.ijigenlevel / 2);
									gmscript.playerData.enemyData[i].hp = gmscript.playerData.enemyData[i].getMaxHp();
								}else{
									gmscript.playerData.enemyData[i].hp = gmscript.playerData.enemyData[i].getMaxHp();
									herdcount += gmscript.playerData.enemyData[i].herd;
								}
								maxsize -= enemy.size;
								iscreate = true;
							}

							tries++;
							
							if(iscreate || tries > 10000) break;

						}
					}
				}

				if(!iscreate) break;

			}

		}else{

			// A fixed roster keeps its slot indices, skips null entries and still spends the width
			// budget so the row is centred.
			for(int i = 0;i < fixenemydata.Length;i++){

				CharData data = fixenemydata[i];

				if(data != null){
					gmscript.playerData.enemyData[i] = data.getClone();
					gmscript.playerData.enemyData[i].hp = gmscript.playerData.enemyData[i].getMaxHp();
					maxsize -= data.size;
				}

			}

		}


		//敵のゲームオブジェクト作成
		for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){

			if(gmscript.playerData.enemyData[i] != null){

				GameObject obj = Instantiate(enemyPrefab);
				obj.transform.parent = this.gameObject.transform;
				obj.name = "Enemy" + i;
				
				gmscript.playerData.enemyData[i].obj = obj.name;
				
				//配置場所を決める
				Vector3 pos = obj.transform.position;

				// Height is -2, plus half of the size above 4 with integer division, plus the
				// enemy's own height offset. Size 8 with height 0 sits at y 0.
				pos.y = -2 + (gmscript.playerData.enemyData[i].size - 4)/2 +  gmscript.playerData.enemyData[i].height;

				// The row spans x -10 to 10. The first enemy starts half the leftover budget in,
				// and each next one starts at the previous one's right edge. Sizes 8 and 4 leave
				// 8: the first centre is -10+4+4 = -2, the second -2+4+2 = 4, so the row runs from
				// -6 to 6.
				if(i == 0){
					pos.x = -10 + maxsize/2 + (gmscript.playerData.enemyData[i].size/2);
				}else{
					// Finds the previous enemy by its Enemy name, so slot i-1 must be filled and
					// already placed.
					float oldx = GameObject.Find("Enemy" + (i - 1)).transform.position.x;
					float oldsize = gmscript.playerData.enemyData[i - 1].size/2f;
					pos.x = oldx + oldsize + ((float)gmscript.playerData.enemyData[i].size/2f);
				}

				obj.transform.position = pos;
				
				int height = Resources.Load<Texture2D>("Images/enemy/" + gmscript.playerData.enemyData[i].img).height;
				int width = Resources.Load<Texture2D>("Images/enemy/" + gmscript.playerData.enemyData[i].img).width;
				
				float scale = 0;
				
				// The longer texture side is scaled to size times 16; size 8 with a 256 by 128
				// image gives 128/256 = 0.5.
				if(height > width){
					scale = (gmscript.playerData.enemyData[i].size*16) / (float)height;
				}else{
					scale = (gmscript.playerData.enemyData[i].size*16) / (float)width;
				}
				
				obj.transform.localScale = new Vector3( scale, scale, 0.0F);
				
				obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/enemy/" + gmscript.playerData.enemyData[i].img);
				
				float newscale = 1 + (1 - scale);
				
				// Collider size is size divided by scale in local units. With the object scaled by
				// scale, the world box is size by size: 8/0.5 = 16 local, 8 world.
				Vector2 boxscale = new Vector2((float)gmscript.playerData.enemyData[i].size/scale,(float)gmscript.playerData.enemyData[i].size/scale);
				
				obj.transform.GetComponent<BoxCollider2D>().size = boxscale;
			}
		}

		//ロボットとペットを配置する
		for(int i = 0;i < gmscript.playerData.teamData.Length;i++){

			// Each member can bring one companion, stored in petData at the member's own index: a
			// job 9 member gets the robot (enemy data 8000), and other members their pet. The
			// companion is placed 2 units right of the owner's object at y -6, under Team(Clone).
			if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].job == 9){

				GameObject obj = Instantiate(robot[0]);
				obj.name = "karakuri" + i;

				Vector3 pos = GameObject.Find(gmscript.playerData.teamData[i].obj).transform.position;
				pos.x += 2;
				pos.y = -6;
				obj.transform.position = pos;

				obj.transform.parent = GameObject.Find("Team(Clone)").transform;

				gmscript.playerData.petData[i] = DataBase.getEnemyData("8000").getClone();
				gmscript.playerData.petData[i].obj = obj.name;
				// The robot's level follows the owner's job level, and it starts at three times
				// its maximum HP.
				gmscript.playerData.petData[i].lv = gmscript.playerData.teamData[i].getJobLv();
				gmscript.playerData.petData[i].setHp(gmscript.playerData.petData[i].getMaxHp() * 3);

				//ペットマスターとペットをお互いに登録
				gmscript.playerData.teamData[i].petmaster = gmscript.playerData.petData[i];
				// These two-way links are cleared again on victory, defeat and escape.
				gmscript.playerData.petData[i].petmaster = gmscript.playerData.teamData[i];

			}else if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].pet > -1){

				int petid = gmscript.playerData.teamData[i].pet;
				int petlv = gmscript.playerData.teamData[i].petlv;

				GameObject obj = Instantiate(pet[petid]);
				obj.name = "pet" + i;

				Vector3 pos = GameObject.Find(gmscript.playerData.teamData[i].obj).transform.position;
				pos.x += 2;
				pos.y = -6;
				obj.transform.position = pos;

				obj.transform.parent = GameObject.Find("Team(Clone)").transform;

				// The pet's data id is 900 followed by the pet id, so pet 2 loads 9002; its level
				// is the owner's petlv.
				gmscript.playerData.petData[i] = DataBase.getEnemyData("900" + petid).getClone();
				gmscript.playerData.petData[i].obj = obj.name;
				gmscript.playerData.petData[i].lv = gmscript.playerData.teamData[i].petlv;
				gmscript.playerData.petData[i].setHp(gmscript.playerData.petData[i].getMaxHp());

				//ペットマスターとペットをお互いに登録
				gmscript.playerData.teamData[i].petmaster = gmscript.playerData.petData[i];
				gmscript.playerData.petData[i].petmaster = gmscript.playerData.teamData[i];

			}else{

				// Leaves the slot empty so that no companion from an earlier battle stays in it.
				gmscript.playerData.petData[i] = null;

			}

		}

		//キャラクターの行動カウント初期化
		for(int p = 0;p < gmscript.playerData.teamData.Length;p++){
			// Team members and companions start at 0 ap; enemy ap is not set here.
			if(gmscript.playerData.teamData[p] != null){
				gmscript.playerData.teamData[p].ap = 0;
			}
		}
		
		for(int p = 0;p < gmscript.playerData.petData.Length;p++){
			if(gmscript.playerData.petData[p] != null){
				gmscript.playerData.petData[p].ap = 0;
			}
		}

		//戦闘開始時にオートアクションで付加されるステータスの調整
		//チームキャラクターステータスにセットされるアイテム武器を確認
		for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
			
			// Each equipped item, and each non-null modify entry on it, adds 5 to the status index
			// it names; -1 means none. Statuses above 0 drop by one on the owner's turns, so a
			// status that was 0 lasts five turns.
			if(gmscript.playerData.teamData[i] != null){

				CharData chardata = gmscript.playerData.teamData[i];
				
				//アイテムの数回す
				for(int j = 0;j < chardata.eq.Length;j++){
					//装備武器を取得
					ItemData item = gmscript.playerData.getItemDataId(chardata.eq[j]);
					
					//武器属性取得
					if(item.status > -1){
						chardata.status[item.status] += 5;
					}
					
					for(int k = 0;k < item.modify.Length;k++){
						if(item.modify[k] != null){
							ItemData mitem = DataBase.getItemDataId(item.modify[k]);
							if(mitem.status > -1){
								chardata.status[mitem.status] += 5;
							}
						}
					}
					
				}
				
			}
		}

		//自動で行動する
		startAction();



		gmscript.DebugLog("BattleStart!");

	}


	// Update is called once per frame
	void Update () {

		// Runs only on the button_auto object, only while the manager accepts commands, and only
		// when neither the enemy menu nor the list menu is open.
		if(telretia.getTouchDown(this.gameObject) && gmscript.isCommand && this.gameObject.name == "button_auto"){
			if(GameObject.Find("MenuEnemy(Clone)") == null && GameObject.Find("MenuList(Clone)") == null){
				
				gmscript.playSe("touch");
				
				if(gmscript.isauto){
					gmscript.isauto = false;
					this.transform.GetComponent<GUITexture>().texture = iconauto[0];
				}else{
					gmscript.isauto = true;
					this.transform.GetComponent<GUITexture>().texture = iconauto[1];
					
					// Switching auto on while the battle menu is waiting closes that menu and
					// attacks the first non-null enemy slot at once. The call goes to the parent's
					// btlScript because that component holds actionchar.
					if(GameObject.Find("MenuBattle(Clone)") != null){
						
						CharData enemydata = null;
						
						bool isget = false;
						
						for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
							if(gmscript.playerData.enemyData[i] != null && !isget){
								enemydata = gmscript.playerData.enemyData[i];
								isget = true;
							}
						}
						
						Destroy(GameObject.Find("MenuBattle(Clone)"));
						this.transform.parent.gameObject.GetComponent<btlScript>().actionAttack(enemydata);
					}
				}
			}
		}
			
		
		if(iswin){
			//戦闘終了（勝利）
			if(count < 120){
				
				// Frame 90 of the victory wait. A standing job 3 member uses skill 1200 and a
				// standing job 6 member uses skill 1500, each with a one-slot target array whose
				// entry is left null. With several such members, the last one in slot order
				// becomes the user.
				if(count == 90){
					//戦闘終了後秒歌復活を使用する
					bool sung = false;
					CharData userchar = null;
					for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
						// getStatus(1) == 0 means the member is still standing; startAction sets
						// status[1] to -1 when a member falls.
						if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0 && gmscript.playerData.teamData[i].job == 3){
							sung = true;
							userchar = gmscript.playerData.teamData[i];
						}
					}
					if(sung){
						SkillData sung_skill = DataBase.getSkillDataId("1200");
						
						UseSkillData[] usds = new UseSkillData[1];
						usds[0] = new UseSkillData();
						usds[0].useskill = sung_skill;
						usds[0].user = userchar;
						usds[0].target = new CharData[1];
						
						GameObject skillobj = Instantiate(gmscript.skillPrefab);
						skillobj.GetComponent<useScript>().useSkill(usds,false);
					}
					bool kamisama = false;
					for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
						if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0 && gmscript.playerData.teamData[i].job == 6){
							kamisama = true;
							userchar = gmscript.playerData.teamData[i];
						}
					}
					if(kamisama){
						SkillData hosyu_skill = DataBase.getSkillDataId("1500");
						
						UseSkillData[] usds = new UseSkillData[1];
						usds[0] = new UseSkillData();
						usds[0].useskill = hosyu_skill;
						usds[0].user = userchar;
						usds[0].target = new CharData[1];
						
						GameObject skillobj = Instantiate(gmscript.skillPrefab);
						skillobj.GetComponent<useScript>().useSkill(usds,false);
					}
				}
				
				count++;
				
			}else{
				
				// The result window is built once at count 120 and count moves to 121, so later
				// frames only wait for a click.
				if(count == 120){
					
					gmscript.isauto = false;
					
					GameObject obj = Instantiate(resultWin);

					if(gmscript.systemData.language == 0){
						obj.transform.FindChild("gold").GetComponent<GUIText>().text = "" + getgold  + "G獲得";
						obj.transform.FindChild("exp").GetComponent<GUIText>().text = "経験値" + getexp;
					}
					if(gmscript.systemData.language == 1){
						obj.transform.FindChild("gold").GetComponent<GUIText>().text = "" + getgold  + "G was got.";
						obj.transform.FindChild("exp").GetComponent<GUIText>().text = "Experience" + getexp;
					}

					count++;
					
				}
				
				// Everything below runs on the click that leaves the result screen. A victory
				// resets escapenum to 0.
				if(Input.GetMouseButtonDown(0)){

					gmscript.playerData.escapenum = 0;
					
					//経験値分配
					int getendexp = getexp;
					
					// Each standing job 1 member multiplies the equipment share by 1.5 with
					// truncation, and the effect compounds: 100 becomes 150 with one such member
					// and 225 with two. Character and job experience use the unmultiplied getexp.
					for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
						if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0 && gmscript.playerData.teamData[i].job == 1){
							//賢者がいると1.5倍
							getendexp = (int)(getendexp * 1.5f);
						}
					}
					
					for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
						if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0){
							
							CharData teamchar = gmscript.playerData.teamData[i];
							
							//キャラクタ経験値
							teamchar.charexp += getexp;
							
							// The 999999 caps apply only past level 49 of the character or of the
							// job respectively.
							if(teamchar.getLv() > 49 && teamchar.charexp > 999999){
								teamchar.charexp = 999999;
							}
							
							//職獲得経験値
							teamchar.jobexp[teamchar.job] += getexp;
							
							if(teamchar.getJobLv() > 49 && teamchar.jobexp[teamchar.job] > 999999){
								teamchar.jobexp[teamchar.job] = 999999;
							}
							
							
							//装備品経験値
							for(int j = 0;j < teamchar.eq.Length;j++){
								ItemData item = gmscript.playerData.getItemDataId(teamchar.eq[j]);

								// Items whose id begins with 0 or 4 gain no experience; others
								// stop at getNextExp.
								if(item.id.Substring(0,1) != "0" && item.id.Substring(0,1) != "4"){
									item.exp += getendexp;
									if(item.exp > item.getNextExp()) item.exp = item.getNextExp();
								}

							}
							
							//ペット経験値
							if(gmscript.playerData.petData[i] != null && teamchar.job != 9){
								
								teamchar.petexp += getexp;
								
								while(teamchar.petexp >= teamchar.petlv * teamchar.petlv * 10 && teamchar.petlv <= 100){
									teamchar.petexp -= teamchar.petlv * teamchar.petlv * 10;
									teamchar.petlv += 1;
								}
							}
						}
					}
					
					//お金加算
					gmscript.playerData.changeMoney(getgold);
					
					//ドロップアイテム
					bool isget = false;
					// A chest is made only when at least one drop slot is filled.
					for(int i = 0;i < dropitem.Length;i++){
						if(dropitem[i] != null){
							Debug.Log(i + " " + dropitem[i]);
							isget = true;
						}
					}
					
					if(isget){
						
						gmscript.playerData.enemyChest = new ChestData();
						
						// The chest records the current place, with the floor level written as 0
						// at place 50.
						int floorlevel = gmscript.playerData.placeData[0];
						
						if(gmscript.playerData.placeData[0] == 50){
							floorlevel = 0;
						}
						
						int dungeonid = gmscript.playerData.placeData[1];
						int placex = gmscript.playerData.placeData[2];
						int placey = gmscript.playerData.placeData[3];
						
						gmscript.playerData.enemyChest.place = new int[]{floorlevel,dungeonid,placex,placey};
						
						int floornum_count = 0;//そこまでのダンジョンが何層目か
						int floornum = 0;//最大何層のトラップか
						
						for(int i = 0;i < DataBase.dungeonData.Length;i++){
							for(int j = 0;j < DataBase.dungeonData[i].floorData.Length;j++){
								
								// floornum_count records how many floors of all dungeons came before
								// the current floor, and the trap range is that number plus 3, up to
								// 16. Trap 5 is swapped for 6, so it never appears.
								if(i == gmscript.playerData.placeData[0] && j == gmscript.playerData.placeData[1]){
									floornum_count = floornum;
								}
								
								floornum++;
							}
						}
						
						floornum = floornum_count + 3;
						if(floornum > 16)floornum = 16;

						//ドロップ率高いトラップは出ない
						int[] drop = DataBase.getDungeonDrop(gmscript.playerData.placeData[0],gmscript.playerData.placeData[1]);
						
						// For the first floor of the first dungeon, floornum_count is 0, so trap
						// is rolled from 0 to 2, because Random.Range with ints excludes the upper
						// bound.
						int trap = Random.Range(0,floornum);
						if(trap == 5) trap = 6;
						gmscript.playerData.enemyChest.trap = trap;
						// Trap level comes from element 3 of the place's drop table, or is 300 at
						// place 50.
						gmscript.playerData.enemyChest.traplv = drop[3];
						
						if(gmscript.playerData.placeData[0] == 50){//異次元
							gmscript.playerData.enemyChest.traplv = 300;
						}
						
						
						// The chest takes this array by reference, not a copy.
						gmscript.playerData.enemyChest.itemdata = dropitem;
						
						Debug.Log("ドロップアイテムあり");
						
					}
					
					//全員に乗っているペットを解除
					for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
						if(gmscript.playerData.teamData[i] != null){
							gmscript.playerData.teamData[i].petmaster = null;
						}
					}
					//連れているペットを解除
					for(int i = 0;i < gmscript.playerData.petData.Length;i++){
						if(gmscript.playerData.petData[i] != null){
							gmscript.playerData.petData[i] = null;
						}
					}
					
					//全員の歌詠唱中リセットと戦闘中状態異常をデフォルトに戻す
					for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
						if(gmscript.playerData.teamData[i] != null){
							
							gmscript.playerData.teamData[i].sing = 0;
							
							// From index 2 up, statuses above 0 are cleared after battle, except
							// indices 3, 4, 5, 7, 9, 11 and 13, which carry over.
							for(int j = 2;j < gmscript.playerData.teamData[i].status.Length;j++){
								
								//再生、沈黙、意識、暴走、スタン、封印はどうなの？
								if(gmscript.playerData.teamData[i].getStatus(j) > 0 && j != 3 && j != 4 && j != 5 && j != 7 && j != 9 && j != 11 && j != 13){
									gmscript.playerData.teamData[i].setStatus(j,0);
								}
							}
							
							gmscript.playerData.teamData[i].sing = 0;
							
						}
					}
					
					//イベント戦闘に勝利すればフラグ獲得
					if(eventflg > -1){
						gmscript.playerData.eventflg[eventflg]++;
					}
					
					//画面遷移
					//異次元攻略でトドメさしてたらボスを再生成する
					if(gmscript.playerData.placeData[0] == 50 && gmscript.playerData.ijigenlevel % 5 == 0 && gmscript.playerData.ijigenlevel >= gmscript.playerData.ijigenmaxlevel){
						if(gmscript.playerData.ijigenmaxlevel == gmscript.playerData.ijigenlevel){
							//ボスゲームクリア
							gmscript.playerData.ijigenbosschar = null;
							//BOSSの場所に階段を出す
							gmscript.playerData.ijigenboss = false;
						}
					}
					
					//ダンジョン画面へ
					gmscript.windowMode = "Dgn";
					//最後に行っていたダンジョンに戻す
					if(eventflg == 11){
						gmscript.isCommand = false;
						//ラストダンジョンクリア　EDに移動
						Instantiate(gmscript.endingPrefab);
						gmscript.stopBGM();
						Destroy (GameObject.Find("Battle(Clone)"));
						Destroy (GameObject.Find("ResultWindow(Clone)"));
						Destroy (GameObject.Find("Dungeon(Clone)"));
					}else{
						// Otherwise the old dungeon and team objects are swapped for new ones
						// built from the prefabs, the dungeon menu for the current button type is
						// shown, and the battle object and result window are deleted.
						GameObject[] oldobjs = new GameObject[]{GameObject.Find("Dungeon(Clone)"),GameObject.Find("Team(Clone)")};
						int oldtime = 30;
						GameObject[] newobjs = new GameObject[]{gmscript.dungeonPrefab,gmscript.teamPrefab};
						int newtime = 20;
						string bgm = null;
						GameObject[] menus = new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]};
						int menutime = 0;
						string menubgm = null;
						GameObject[] delobj = new GameObject[]{GameObject.Find("Battle(Clone)"),GameObject.Find("ResultWindow(Clone)")};
						gmscript.ShiftScreen(oldobjs,oldtime,newobjs,newtime,bgm,menus,menutime,menubgm,delobj,false,true);
					}
				}
				
			}
		}

		if(islost){
			//戦闘終了（負け）
			if(count < 120){
				count++;

			}else{
				
				// The defeat window is built once. At that moment, before the click, the place is
				// reset to {-1,0,0,0} and companions are detached.
				if(count == 120){
					
					gmscript.isauto = false;
					
					GameObject obj = Instantiate(resultWin);
					
					gmscript.playBGM("defeated",true);

					gmscript.playerData.placeData = new int[]{-1,0,0,0};
					
					for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
						if(gmscript.playerData.teamData[i] != null){
							gmscript.playerData.teamData[i].petmaster = null;
						}
					}
					//連れているペットを解除
					for(int i = 0;i < gmscript.playerData.petData.Length;i++){
						if(gmscript.playerData.petData[i] != null){
							gmscript.playerData.petData[i] = null;
						}
					}
					
					if(gmscript.systemData.language == 0){
						obj.transform.FindChild("defeated").GetComponent<GUIText>().text = "全員が気絶してしまった";
					}
					if(gmscript.systemData.language == 1){
						obj.transform.FindChild("defeated").GetComponent<GUIText>().text = "Your team was defeated.";
					}
					count++;
					
				}
				
				if(Input.GetMouseButtonDown(0)){
					
					//キャラの気絶を解除しHPを1にする
					for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
						// The click that leaves the defeat screen revives every member with
						// status[1] at 0 and 1 HP.
						if(gmscript.playerData.teamData[i] != null){
							gmscript.playerData.teamData[i].status[1] = 0;
							gmscript.playerData.teamData[i].hp = 1;
						}
					}

					for (int i = 0; i < gmscript.playerData.itemData.Length; i++) {
						// On defeat, every item with jg 0 is removed and the bag is sorted again
						// after each removal, so the same slot is checked again.
						if(gmscript.playerData.itemData[i] != null && gmscript.playerData.itemData[i].jg == 0){
							gmscript.playerData.delItemData(gmscript.playerData.itemData[i].bag);
							gmscript.sortItemData(gmscript.playerData.itemData);
							i--;
						}
					}

					//画面遷移
					gmscript.windowMode = "Twn";
					
					// A defeat returns to town rather than the dungeon, with the town music.
					GameObject[] oldobjs = new GameObject[]{GameObject.Find("Dungeon(Clone)"),GameObject.Find("Team(Clone)")};
					int oldtime = 30;
					GameObject[] newobjs = new GameObject[]{gmscript.townPrefab};
					int newtime = 20;
					string bgm = "town";
					GameObject[] menus = new GameObject[]{gmscript.menuTown};
					int menutime = 0;
					string menubgm = null;
					GameObject[] delobj = new GameObject[]{GameObject.Find("Battle(Clone)"),GameObject.Find("ResultWindow(Clone)")};
					gmscript.ShiftScreen(oldobjs,oldtime,newobjs,newtime,bgm,menus,menutime,menubgm,delobj,false,true);
					
				}
				
			}

		}

		if(iscommand){
			// Turn countdown. The trigger frame is (int)(countmax/1.5) for cate 0 and countmax/2
			// otherwise; with countmax 80 it is 53 for cate 0 and 40 for others.
			if(count < countmax){

				if(!ismark){
					// cate 0 shows a mark only in auto mode. Without one, ismark stays false, but
					// the check matches only the exact trigger frame.
					if(actionchar.cate == 0 && count == (int)(countmax / 1.5)){
						
						GameObject markobj = null;
						
						if(gmscript.isauto){

							if(actionchar.getStatus(10) != 0 || actionchar.getStatus(11) != 0){
								//魅了か怒状態なのでランダムで味方を攻撃したりするがマークを表示しない
								markobj = Instantiate(markaction[3]);
							}else if(actionchar.getStatus(2) != 0){
								markobj = Instantiate(markaction[1]);
							}else if(actionchar.getStatus(6) != 0 || actionchar.getStatus(7) != 0){
								markobj = Instantiate(markaction[2]);
							}else{
								markobj = Instantiate(markaction[0]);
							}
						}
						
						if(markobj != null){
							Vector3 pos = GameObject.Find(actionchar.obj).transform.position;
							Vector3 markpos = new Vector3(pos.x,pos.y + 2,0);
							markobj.transform.position = markpos;
							ismark = true;
						}
					}
					
					if(actionchar.cate == 1 && count == countmax / 2){
						
						GameObject markobj = null;
						
						if(actionchar.getStatus(10) != 0 || actionchar.getStatus(11) != 0){
							//魅了か怒状態なのでランダムで味方を攻撃したりするがマークを表示しない
							markobj = Instantiate(markaction[3]);
						}else if(actionchar.getStatus(2) != 0){
							markobj = Instantiate(markaction[1]);
						}else if(actionchar.getStatus(6) != 0 || actionchar.getStatus(7) != 0){
							markobj = Instantiate(markaction[2]);
						}else{
							markobj = Instantiate(markaction[0]);
						}
						
						Vector3 pos = GameObject.Find(actionchar.obj).transform.position;
						// cate 1 marks sit half the actor's size above its position, capped at y
						// 8.
						float height = pos.y + actionchar.size/2;
						
						if(height > 8){
							height = 8;
						}
						
						Vector3 markpos = new Vector3(pos.x,height,0);
						
						markobj.transform.position = markpos;
						
						ismark = true;
					}

					if(actionchar.cate == 2 && count == countmax / 2){
						
						GameObject markobj = null;
						
						if(actionchar.getStatus(10) != 0 || actionchar.getStatus(11) != 0){
							//魅了か怒状態なのでランダムで味方を攻撃したりするがマークを表示しない
							markobj = Instantiate(markaction[3]);
						}else if(actionchar.getStatus(2) != 0){
							markobj = Instantiate(markaction[1]);
						}else if(actionchar.getStatus(6) != 0 || actionchar.getStatus(7) != 0){
							markobj = Instantiate(markaction[2]);
						}else{
							markobj = Instantiate(markaction[0]);
						}
						
						Vector3 pos = GameObject.Find(actionchar.obj).transform.position;
						Vector3 markpos = new Vector3(pos.x,pos.y + 1,0);
						markobj.transform.position = markpos;
						
						ismark = true;
					}
					
				}

				
				
				// Four pre-turn effects share this trigger frame in turn. Each resets count to 0,
				// so the countdown restarts and the next effect fires one trigger later. A cate 1
				// actor with countmax 80, poison and regeneration waits 40, then 40, then 80
				// frames before acting.
				if((actionchar.cate == 0 && count == (int)(countmax / 1.5)) || (actionchar.cate > 0 && count == countmax / 2)){
					if(!ispoison){
						if(actionchar.getStatus(3) != 0 || actionchar.getStatus(4) != 0 || actionchar.getStatus(5) != 0){
							
							string poisonid = null;
							
							// Only one damage skill fires; when several of statuses 3, 4 and 5 are
							// set, the later check wins, so 5 beats 4 and 4 beats 3.
							if(actionchar.getStatus(3) != 0){poisonid = "0901";}
							if(actionchar.getStatus(4) != 0){poisonid = "0902";}
							if(actionchar.getStatus(5) != 0){poisonid = "0903";}
							
							SkillData hp_skill = DataBase.getSkillDataId(poisonid);
							
							UseSkillData[] usds = new UseSkillData[1];
							usds[0] = new UseSkillData();
							usds[0].useskill = hp_skill;
							usds[0].user = actionchar;
							usds[0].target = new CharData[]{actionchar};
							
							GameObject skillobj = Instantiate(gmscript.skillPrefab);
							skillobj.GetComponent<useScript>().useSkill(usds,false);
							
							ispoison = true;
							count = 0;
						}
					}
				}
				
				if((actionchar.cate == 0 && count == (int)(countmax / 1.5)) || (actionchar.cate > 0 && count == countmax / 2)){
					if(!issaisei){
						if(actionchar.getStatus(48) != 0 || actionchar.getStatus(49) != 0 || actionchar.getStatus(50) != 0){
							
							string skillid = null;
							// Regeneration takes status 50 first, then 49, then 48.
							if(actionchar.getStatus(50) != 0){skillid = "0906";}
							else if(actionchar.getStatus(49) != 0){skillid = "0905";}
							else if(actionchar.getStatus(48) != 0){skillid = "0904";}
							
							SkillData skill = DataBase.getSkillDataId(skillid);
							
							UseSkillData[] usds = new UseSkillData[1];
							usds[0] = new UseSkillData();
							usds[0].useskill = skill;
							usds[0].user = actionchar;
							usds[0].target = new CharData[]{actionchar};
							
							GameObject skillobj = Instantiate(gmscript.skillPrefab);
							skillobj.GetComponent<useScript>().useSkill(usds,false);
							
							issaisei = true;
							count = 0;
						}
					}
				}
				
				if((actionchar.cate == 0 && count == (int)(countmax / 1.5)) || (actionchar.cate > 0 && count == countmax / 2)){
					if(!isgenki){
						if(actionchar.getSinging(6) || actionchar.getSinging(7) || actionchar.getSinging(8)){
							
							string skillid = null;
							// Singing 6, 7 and 8 use skills 0907 to 0909, with 8 taking
							// precedence. Singing 9 adds skill 0910 as a separate fourth effect.
							if(actionchar.getSinging(6)){skillid = "0907";}
							if(actionchar.getSinging(7)){skillid = "0908";}
							if(actionchar.getSinging(8)){skillid = "0909";}
							
							SkillData skill = DataBase.getSkillDataId(skillid);
							
							UseSkillData[] usds = new UseSkillData[1];
							usds[0] = new UseSkillData();
							usds[0].useskill = skill;
							usds[0].user = actionchar;
							usds[0].target = new CharData[]{actionchar};
							
							GameObject skillobj = Instantiate(gmscript.skillPrefab);
							skillobj.GetComponent<useScript>().useSkill(usds,false);
							
							isgenki = true;
							count = 0;
						}
					}
				}

				if((actionchar.cate == 0 && count == (int)(countmax / 1.5)) || (actionchar.cate > 0 && count == countmax / 2)){
					if(!isiyashi && actionchar.getSinging(9)){
						
						string skillid = "0910";
						
						SkillData skill = DataBase.getSkillDataId(skillid);
						
						UseSkillData[] usds = new UseSkillData[1];
						usds[0] = new UseSkillData();
						usds[0].useskill = skill;
						usds[0].user = actionchar;
						usds[0].target = new CharData[]{actionchar};
						
						GameObject skillobj = Instantiate(gmscript.skillPrefab);
						skillobj.GetComponent<useScript>().useSkill(usds,false);
						
						isiyashi = true;
						count = 0;
						
					}
				}

				count++;
				
			}else{
				
				//歌歌ってない
				actionchar.sing = 0;

				//　カウント減らす
				for(int i = 2;i < actionchar.status.Length;i++){
					if(actionchar.status[i] > 0){
						actionchar.status[i] -= 1;
					}
				}
				
				//判定してから行動決定
				if(actionchar.getStatus(2) == 0 && actionchar.getStatus(6) == 0 && actionchar.getStatus(7) == 0){
					//戦士
					if(actionchar.cate == 0){
						
						if(actionchar.getStatus(10) == 0 && actionchar.getStatus(11) == 0){
							
							// In auto mode a cate 0 actor attacks the first non-null enemy slot;
							// otherwise the battle menu opens for selectcharid and the turn waits
							// there. Under status 10 or 11 it attacks a random combatant from
							// getAllCharData instead.
							if(gmscript.isauto){
								//敵の先頭を探して最初の敵を攻撃する
								CharData enemydata = null;
								
								for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
									if(gmscript.playerData.enemyData[i] != null){
										enemydata = gmscript.playerData.enemyData[i];
										break;
									}
								}
								
								GameObject.Find("Battle(Clone)").GetComponent<btlScript>().actionAttack(enemydata);
							}else{
								
								//どの行動にするかを選択する
								gmscript.selectcharid = "" + actionchar.id;
								
								Instantiate(gmscript.menuBattle[gmscript.systemData.buttontype]);
								
							}
							
							
						}else{
							
							CharData[] alldata = gmscript.getAllCharData();
							CharData selectchar = alldata[Random.Range(0,alldata.Length)];
							
							GameObject.Find("Battle(Clone)").GetComponent<btlScript>().actionAttack(selectchar);
							
						}
						
					}
					
					//チーム
					if(actionchar.cate == 1){
						
						// cate 1 targets standing team members and companions, plus enemies while
						// it has status 10 or 11. The array is counted first and then filled in
						// the same order.
						int teamnum = 0;
						//チームデータを取得
						for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
							if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0){
								teamnum++;
							}
						}
						for(int i = 0;i < gmscript.playerData.petData.Length;i++){
							if(gmscript.playerData.petData[i] != null){
								teamnum++;
							}
						}
						
						if(actionchar.getStatus(10) != 0 || actionchar.getStatus(11) != 0){
							for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
								if(gmscript.playerData.enemyData[i] != null){
									teamnum++;
								}
							}
						}
						
						CharData[] alldata = new CharData[teamnum];
						teamnum = 0;
						
						for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
							if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0){
								alldata[teamnum] = gmscript.playerData.teamData[i];
								teamnum++;
							}
						}
						for(int i = 0;i < gmscript.playerData.petData.Length;i++){
							if(gmscript.playerData.petData[i] != null){
								alldata[teamnum] = gmscript.playerData.petData[i];
								teamnum++;
							}
						}
						
						if(actionchar.getStatus(10) != 0 || actionchar.getStatus(11) != 0){
							for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
								if(gmscript.playerData.enemyData[i] != null){
									alldata[teamnum] = gmscript.playerData.enemyData[i];
									teamnum++;
								}
							}
						}
						
						//挑発しているキャラクターがいれば、いる方を守る。
						
						//挑発キャラの数を関してそれに型を変更する
						CharData[] tauntdata;
						int tauntnum = 0;
						
						//前列のキャラが挑発してたら必ず前列を攻撃 前列がいなかったら後列を攻撃
						
						//前列のキャラがいるか
						bool isbefore = false;
						bool isafter = false;
						for(int i = 0;i < alldata.Length;i++){
							if(alldata[i] != null && alldata[i].pos == 0){
								isbefore = true;
							}
							
							if(alldata[i] != null && alldata[i].pos == 1){
								isafter = true;
							}
							
						}
						
						// Taunt is status 51. Front-row taunters always count, and back-row ones
						// only when no front-row target exists. If any count, the target pool is
						// limited to them.
						for(int i = 0;i < alldata.Length;i++){
							if(alldata[i] != null && alldata[i].getStatus(51) != 0){
								
								if(alldata[i].pos == 0){
									tauntnum++;
								}
								
								if(alldata[i].pos == 1 && isbefore == false){
									tauntnum++;
								}
							}
						}
						
						
						if(tauntnum > 0){
							tauntdata = new CharData[tauntnum];
							tauntnum = 0;
							
							for(int i = 0;i < alldata.Length;i++){
								if(alldata[i] != null && alldata[i].getStatus(51) != 0){
									
									if(alldata[i].pos == 0){
										tauntdata[tauntnum] = alldata[i];
										tauntnum++;
									}
									
									if(alldata[i].pos == 1 && isbefore == false){
										tauntdata[tauntnum] = alldata[i];
										tauntnum++;
									}
									
								}
							}
						}else{
							
							//ターゲットにするキャラの列を指定する
							tauntnum = 0;
							int tauntpos = 9;
							
							// Without taunters a row is chosen. With both rows present, the back
							// row is picked 20% of the time (a roll of 0 out of 0 to 4) and the
							// front row otherwise; with only one row, that row is used.
							if(isbefore && isafter){
								//前列も後列も行動可能
								if(Random.Range(0,5) == 0){
									//20％で後列を攻撃
									tauntpos = 1;
								}else{
									//80％で前列を攻撃
									tauntpos = 0;
								}
							}
							
							if(isbefore && isafter == false){
								//前列だけいる場合
								tauntpos = 0;
							}
							
							if(isbefore == false && isafter){
								//後列だけいる場合
								tauntpos = 1;
							}
							
							
							for(int i = 0;i < alldata.Length;i++){
								if(alldata[i] != null && alldata[i].pos == tauntpos){
									tauntnum++;
								}
							}
							
							tauntdata = new CharData[tauntnum];
							tauntnum = 0;
							
							for(int i = 0;i < alldata.Length;i++){
								if(alldata[i] != null && alldata[i].pos == tauntpos){
									tauntdata[tauntnum] = alldata[i];
									tauntnum++;
								}
							}
							
						}
						
						if(actionchar.getStatus(10) == 0 && actionchar.getStatus(11) == 0){
							
							string selectskill = "0000";
							
							int[] rate = actionchar.rateskill1;
							
							// The rate table follows HP: above half uses rateskill1, between a
							// quarter and a half rateskill2, below a quarter rateskill3. At
							// exactly half or exactly a quarter no branch matches and rateskill1
							// stays; with max HP 100, HP 30 uses rateskill2 and HP 25 uses
							// rateskill1.
							if(actionchar.getHp() > actionchar.getMaxHp()/2){
								rate = actionchar.rateskill1;
							}else if(actionchar.getHp() < actionchar.getMaxHp()/2 && actionchar.getHp() > actionchar.getMaxHp()/4){
								rate = actionchar.rateskill2;
							}else if(actionchar.getHp() < actionchar.getMaxHp()/4){
								rate = actionchar.rateskill3;
							}
							
							int randnum = Random.Range(0,100);
							int check = 0;//途中までの判定率
							
							// Roulette over rate percentages: entry i is hit when randnum lies
							// strictly between the sum of the earlier missed rates and that sum
							// plus rate[i]. With rates 30 and 50, a roll of 10 picks entry 0, 45
							// picks entry 1, and 30 or 85 pick nothing, which leaves the normal
							// attack 0000. For cate 1 a pick equal to preskill rerolls.
							for(int i = 0;i < rate.Length;i++){
								if(rate[i] > 0){
									if(randnum > check && randnum < rate[i] + check){
										//選択したスキルが前回使用したものではないなら抜けて行動
										//前回使用したものだった場合は抜けずに再度判定を繰り返して終了
										if(actionchar.setskill[i] != actionchar.preskill){
											selectskill = actionchar.setskill[i];
											break;
										}else{
											i = 0;
											randnum = Random.Range(0,100);
											check = 0;
										}
									}else{
										check += rate[i];
									}
								}
							}
							
							// Statuses 8 and 9 override the roll with the normal attack and store
							// it as preskill.
							if(actionchar.getStatus(8) != 0 || actionchar.getStatus(9) != 0){
								//沈黙状態か混乱状態のためクロスコールを強制する
								selectskill = "0000";
								actionchar.preskill = selectskill;
							}
							
							//通常攻撃を使用した場合はターゲットをランダムにする
							if(selectskill == "0000"){
								//前回のスキルを保存
								actionchar.preskill = selectskill;
								
								// Normal attacks and skills alike take one random target from the
								// pool built above.
								CharData target = tauntdata[Random.Range(0,tauntdata.Length)];
								
								Instantiate(enemyWin);
								
								action = DataBaseText.getText("attack",gmscript.systemData.language);
								
								actionAttack(target);
							}else{
								//前回のスキルを保存
								actionchar.preskill = selectskill;
								
								Instantiate(enemyWin);
								
								action = DataBase.getSkillDataId(selectskill).name[gmscript.systemData.language];
								
								SkillData skill = DataBase.getSkillDataId(selectskill);
								CharData user = actionchar;
								CharData[] targets = new CharData[]{tauntdata[Random.Range(0,tauntdata.Length)]};
								
								gmscript.useSkill(skill,user,targets,null);
							}
						}else{
							
							CharData[] allchars = gmscript.getAllCharData();
							CharData selectchar = allchars[Random.Range(0,allchars.Length)];
							
							GameObject.Find("Battle(Clone)").GetComponent<btlScript>().actionAttack(selectchar);
						}
					}
					
					//敵
					if(actionchar.cate == 2){
						

						// cate 2 picks its targets among all enemy slots; taunt and rows do not
						// apply.
						int teamnum = 0;
						//チームデータを取得
						for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
							if(gmscript.playerData.enemyData[i] != null){
								teamnum++;
							}
						}
						
						CharData[] alldata = new CharData[teamnum];
						teamnum = 0;
						
						for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
							if(gmscript.playerData.enemyData[i] != null){
								alldata[teamnum] = gmscript.playerData.enemyData[i];
								teamnum++;
							}
						}
						
						if(actionchar.getStatus(10) == 0 && actionchar.getStatus(11) == 0){
							
							string selectskill = "0000";
							
							int[] rate = actionchar.rateskill1;
							
							if(actionchar.getHp() > actionchar.getMaxHp()/2){
								rate = actionchar.rateskill1;
							}else if(actionchar.getHp() < actionchar.getMaxHp()/2 && actionchar.getHp() > actionchar.getMaxHp()/4){
								rate = actionchar.rateskill2;
							}else if(actionchar.getHp() < actionchar.getMaxHp()/4){
								rate = actionchar.rateskill3;
							}
							
							int randnum = Random.Range(0,100);
							int check = 0;//途中までの判定率
							
							// The same roulette as cate 1, but with no preskill reroll and no exit
							// on a hit.
							for(int i = 0;i < rate.Length;i++){
								if(rate[i] > 0){
									if(randnum > check && randnum < rate[i] + check){
										selectskill = actionchar.setskill[i];
									}else{
										check += rate[i];
									}
								}
							}
							
							if(actionchar.getStatus(8) != 0 || actionchar.getStatus(9) != 0){
								//沈黙状態か混乱状態のためクロスコールを強制する
								selectskill = "0000";
							}
							
							//通常攻撃
							
							if(selectskill == "0000"){
								CharData target = alldata[Random.Range(0,alldata.Length)];
								
								Instantiate(enemyWin);
								
								action = DataBaseText.getText("attack",gmscript.systemData.language);
								
								actionAttack(target);
							}else{
								
								Instantiate(enemyWin);
								
								action = DataBase.getSkillDataId(selectskill).name[gmscript.systemData.language];
								
								// cate 2 skills are handed to a new skill object as one
								// UseSkillData with criticalrate 0, while cate 1 skills go through
								// the manager's useSkill.
								UseSkillData[] skills = new UseSkillData[1];
								
								CharData target = alldata[Random.Range(0,alldata.Length)];
								
								
								skills[0] = new UseSkillData();
								skills[0].useskill = DataBase.getSkillDataId(selectskill);
								skills[0].user = actionchar;
								skills[0].target = new CharData[]{target};
								skills[0].criticalrate = 0;
								
								GameObject skillobj = Instantiate(gmscript.skillPrefab);
								skillobj.GetComponent<useScript>().useSkill(skills,true);
							}
						}else{
							
							CharData[] allchars = gmscript.getAllCharData();
							CharData selectchar = allchars[Random.Range(0,allchars.Length)];
							
							GameObject.Find("Battle(Clone)").GetComponent<btlScript>().actionAttack(selectchar);
						}
					}
					
					//コマンド待ちで止める
					iscommand = false;
					count = 0;
					
				}else{
					//混乱、眠り、魅了状態などで行動できない
					startAction();
				}
				
			}
		}
		
		
		if(isescape){
			// The escape waits until count passes 100. It then fails on a roll above successrate,
			// or whenever any enemy has escape 0.
			if(count > 100){
				
				bool isboss = false;
				for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
					if(gmscript.playerData.enemyData[i] != null && gmscript.playerData.enemyData[i].escape == 0){
						isboss = true;
					}
				}
				
				if(Random.Range(0,100) > successrate || isboss){
					gmscript.playSe("ng");
					
					// On a failed escape, turnWalk(0) is called on the four WalkChar objects and
					// the next turn starts.
					GameObject.Find("WalkChar0").GetComponent<walkScript>().turnWalk(0);
					GameObject.Find("WalkChar1").GetComponent<walkScript>().turnWalk(0);
					GameObject.Find("WalkChar2").GetComponent<walkScript>().turnWalk(0);
					GameObject.Find("WalkChar3").GetComponent<walkScript>().turnWalk(0);
					
					startAction();
				}else{
					//逃げられた
					for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
						if(gmscript.playerData.teamData[i] != null){
							gmscript.playerData.teamData[i].petmaster = null;
						}
					}
					//連れているペットを解除
					for(int i = 0;i < gmscript.playerData.petData.Length;i++){
						if(gmscript.playerData.petData[i] != null){
							gmscript.playerData.petData[i] = null;
						}
					}
					
					for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
						if(gmscript.playerData.teamData[i] != null){
							
							gmscript.playerData.teamData[i].sing = 0;
							
							for(int j = 2;j < gmscript.playerData.teamData[i].status.Length;j++){
								
								//再生、沈黙、意識、暴走、スタン、封印はどうなの？
								if(gmscript.playerData.teamData[i].getStatus(j) > 0 && j != 3 && j != 4 && j != 5 && j != 7 && j != 9 && j != 11 && j != 13){
									gmscript.playerData.teamData[i].setStatus(j,0);
								}
							}
						}
					}
					
					// Counts escapes; a victory resets it to 0. Unlike a victory, this object
					// itself is among the old objects, and the team info and auto button are
					// deleted.
					gmscript.playerData.escapenum++;
					
					//ダンジョンに戻る場合
					//画面遷移
					gmscript.windowMode = "Dgn";
					
					//最後に行っていたダンジョンに戻す
					GameObject[] oldobjs = new GameObject[]{this.gameObject,GameObject.Find("Dungeon(Clone)"),GameObject.Find("Team(Clone)")};
					int oldtime = 30;
					GameObject[] newobjs = new GameObject[]{gmscript.dungeonPrefab,gmscript.teamPrefab};
					int newtime = 20;
					string bgm = null;
					GameObject[] menus = new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]};
					int menutime = 0;
					string menubgm = null;
					GameObject[] delobj = new GameObject[]{GameObject.Find("TeamInfo"),GameObject.Find("button_auto")};
					gmscript.ShiftScreen(oldobjs,oldtime,newobjs,newtime,bgm,menus,menutime,menubgm,delobj,false,true);
					
				}
				
				isescape = false;
				count = 0;
				
			}else{
				count++;
			}
		}

		if(this.gameObject.name == "Battle(Clone)"){
			
			//歌詠唱中を示すアイコンを表示する
			int iconnum = 0;
			
			// Icons are grouped by sing value: each value from 1 to 9 that any member has takes
			// the next icon slot once, and unused slots up to 4 are cleared. Members singing 3, 3
			// and 7 set icon_sing0 to iconsing[2] and icon_sing1 to iconsing[6], and clear slots 2
			// and 3.
			for(int i = 1;i < 10;i++){
				for(int j = 0;j < gmscript.playerData.teamData.Length;j++){
					if(gmscript.playerData.teamData[j] != null && gmscript.playerData.teamData[j].sing == i){
						this.transform.FindChild("icon_sing" + iconnum).gameObject.GetComponent<GUITexture>().texture = iconsing[i - 1];
						iconnum++;
						break;
					}
				}
			}
			
			for(int i = iconnum;i < 4;i++){
				GameObject.Find("icon_sing" + i).GetComponent<GUITexture>().texture = null;
			}
		}
		
		// Boss transformation, started by startAction when enemy 0213, 0215 or 0216 reaches 0 HP.
		// bosscount starts at 0, or at -100 for 0216, so the swap comes after about 200 or 300
		// frames. The swap always acts on enemyData[0].
		if(isbosschange){
			//ボス戦中のキャラ変更演出入るよー
			if(bosscount > 200){
				
				string oldname = gmscript.playerData.enemyData[0].obj;
				GameObject oldobj = GameObject.Find(oldname);
				
				if(gmscript.playerData.enemyData[0].id == "0213"){
					
					// The forms go from 0213 to 0215 to 0216 to 0217. The last step also sets the
					// dungeon background to backImage[5], plays bossvoice and starts the
					// battle_last2 music.
					gmscript.playerData.enemyData[0] = DataBase.getEnemyData("0215");
					
				}else if(gmscript.playerData.enemyData[0].id == "0215"){
					
					gmscript.playerData.enemyData[0] = DataBase.getEnemyData("0216");
					
				}else if(gmscript.playerData.enemyData[0].id == "0216"){
					
					GameObject.Find("Dungeon(Clone)").GetComponent<SpriteRenderer>().sprite = GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>().backImage[5];
					
					gmscript.playSe("bossvoice");
					gmscript.playBGM("battle_last2",true);
					
					gmscript.playerData.enemyData[0] = DataBase.getEnemyData("0217");
				}
				
				// The new form starts with full HP and 0 ap and takes over the old object's name,
				// so the same sprite object is reused.
				gmscript.playerData.enemyData[0].hp = gmscript.playerData.enemyData[0].getMaxHp();
				gmscript.playerData.enemyData[0].ap = 0;
				gmscript.playerData.enemyData[0].obj = oldname;
				
				int height = Resources.Load<Texture2D>("Images/enemy/" + gmscript.playerData.enemyData[0].img).height;
				int width = Resources.Load<Texture2D>("Images/enemy/" + gmscript.playerData.enemyData[0].img).width;
				
				float scale = 0;
				
				if(height > width){
					scale = (gmscript.playerData.enemyData[0].size*16) / (float)height;
				}else{
					scale = (gmscript.playerData.enemyData[0].size*16) / (float)width;
				}
				
				Vector3 pos = oldobj.transform.position;
				// The reused object is centred at x 0 and resized with the same height and scale
				// rules as setBattle.
				pos.x = 0;
				pos.y = -2 + (gmscript.playerData.enemyData[0].size - 4)/2 +  gmscript.playerData.enemyData[0].height;
				oldobj.transform.position = pos;
				
				oldobj.transform.localScale = new Vector3( scale, scale, 0.0F);
				
				oldobj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/enemy/" + gmscript.playerData.enemyData[0].img);
				
				float newscale = 1 + (1 - scale);
				
				// Here the collider is size times (2 - scale): scale 0.5 and size 8 give 12 local
				// units.
				Vector2 boxscale = new Vector2(gmscript.playerData.enemyData[0].size*newscale,gmscript.playerData.enemyData[0].size*newscale);
				
				oldobj.transform.GetComponent<BoxCollider2D>().size = boxscale;
				
				isbosschange = false;
				bosscount = 0;
				
				startAction();
				
			}else{
				
				//揺れる
				if(changecount == 3){
					
					string oldname = gmscript.playerData.enemyData[0].obj;
					GameObject oldobj = GameObject.Find(oldname);
					
					if(changedirect == 0){
						Vector3 pos = oldobj.transform.position;
						pos.x = -0.5f;
						oldobj.transform.position = pos;
						changedirect = 1;
					}else{
						Vector3 pos = oldobj.transform.position;
						pos.x = +0.5f;
						oldobj.transform.position = pos;
						changedirect = 0;
					}
					
					changecount = 0;

				}else{
					changecount++;
				}
				
				bosscount++;
				
			}
		}
		
	}

	/// <summary>
	/// Settles the state after an action and arms the next turn. Each pass removes fallen
	/// combatants and returns with islost or iswin set if a side is gone. Otherwise it either picks
	/// the actor or raises everyone's ap and runs another pass. Loss is checked before win, so when
	/// both sides fall at once the battle is lost.
	/// </summary>
	public void startAction(){

		ismark = false;
		
		ispoison = false;
		issaisei = false;
		isgenki = false;
		isiyashi = false;

		while(true){

			//ケアルなどで回復してもHPが0のままだと、死亡処理をしていると戻ってこないので先に死亡処理を行う
			//死んでれば死亡処理を行う
			
			//味方死亡
			for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
				// A member at 0 HP who is not yet marked fallen loses all positive statuses and
				// singing, gets status[1] -1 and ap 0, and stops walking. Fallen members stay in
				// teamData, while fallen companions and enemies are removed from their slots.
				if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getHp() == 0 && gmscript.playerData.teamData[i].status[1] == 0){
					//ステータス初期化
					for(int j = 2;j < gmscript.playerData.teamData[i].status.Length;j++){
						if(gmscript.playerData.teamData[i].status[j] > 0){
							gmscript.playerData.teamData[i].status[j] = 0;
						}
					}
					//歌詠唱初期化
					gmscript.playerData.teamData[i].sing = 0;
					gmscript.playerData.teamData[i].status[1] = -1;
					gmscript.playerData.teamData[i].ap = 0;
					GameObject.Find(gmscript.playerData.teamData[i].obj).GetComponent<walkScript>().setSpeed(0);//とまる
					GameObject.Find("TeamInfo").GetComponent<teaminfoScript>().updataTeaminfo();
				}
			}
			//ペット死亡
			for(int i = 0;i < gmscript.playerData.petData.Length;i++){
				if(gmscript.playerData.petData[i] != null && gmscript.playerData.petData[i].getHp() == 0){
					GameObject.Find(gmscript.playerData.petData[i].obj).GetComponent<enemyScript>().delImage();
					gmscript.playerData.petData[i] = null;
				}
			}
			//敵死亡
			for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
				if(gmscript.playerData.enemyData[i] != null && gmscript.playerData.enemyData[i].getHp() == 0){


					// Enemies 0213, 0215 and 0216 are not removed. Auto mode is switched off and
					// the boss change starts, returning before any later death, the win check or a
					// turn choice.
					if(gmscript.playerData.enemyData[i].id == "0213" || gmscript.playerData.enemyData[i].id == "0215" || gmscript.playerData.enemyData[i].id == "0216"){

						gmscript.isauto = false;
						GameObject.Find("button_auto").transform.GetComponent<GUITexture>().texture = GameObject.Find("button_auto").GetComponent<btlScript>().iconauto[0];

						if(gmscript.playerData.enemyData[i].id == "0216"){
							gmscript.stopBGM();
							bosscount = -100;
						}else{
							bosscount = 0;								
						}

						changecount = 0;
						changedirect = 0;
						isbosschange = true;

						return;

					}

					GameObject.Find(gmscript.playerData.enemyData[i].obj).GetComponent<enemyScript>().delImage();
					
					getgold += gmscript.playerData.enemyData[i].getGold();
					getexp += gmscript.playerData.enemyData[i].getExp();
					
					//ドロップ率
					int[] generate = DataBase.getDungeonDrop(gmscript.playerData.placeData[0],gmscript.playerData.placeData[1]);
					string[] stars = DataBase.getDungeonRareDrop(gmscript.playerData.placeData[0],gmscript.playerData.placeData[1]);
					
					int ran = Random.Range(0,100);
					
					ItemData drop_item = null;
					
					bool isboss = false;
					bool israre = false;
					
					// A rare drop is possible when the enemy has drop[1] or the place has rare
					// items, on a roll below getRareDroprate. It gives drop[1], else drop[0], else
					// a random rare item of the place.
					if(gmscript.playerData.enemyData[i].drop[1] != string.Empty || stars.Length > 0){
						if(ran < gmscript.getRareDroprate()){
							Debug.Log("レア");
							if(gmscript.playerData.enemyData[i].drop[0] != string.Empty || gmscript.playerData.enemyData[i].drop[1] != string.Empty){
								if(gmscript.playerData.enemyData[i].drop[1] == string.Empty){
									drop_item = DataBase.getItemDataId(gmscript.playerData.enemyData[i].drop[0]).getClone();
								}else{
									drop_item = DataBase.getItemDataId(gmscript.playerData.enemyData[i].drop[1]).getClone();
								}
							}else{
								drop_item = DataBase.getItemDataId(stars[Random.Range(0,stars.Length)]).getClone();
							}
							israre = true;
						}
					}
					
					// Otherwise a set drop[0] is always given. Without one, the same roll below
					// getDroprate, or any boss, gives a random database item with drop 1 whose
					// rare lies between droplevel (generate[1], or 7 for bosses) and level.
					if(!israre){
						if(gmscript.playerData.enemyData[i].drop[0] != string.Empty){
							drop_item = DataBase.getItemDataId(gmscript.playerData.enemyData[i].drop[0]).getClone();
						}else if(ran < gmscript.getDroprate() || gmscript.playerData.enemyData[i].boss != 0){
							//通常ドロップ
							
							int droplevel = generate[1];
							
							if(gmscript.playerData.enemyData[i].boss != 0){
								droplevel = 7;
								isboss = true;
							}
							
							// The roll from generate is replaced at once: level is rolled from 7
							// up to 11 plus ijigenlevel at place 50, or up to 11 plus
							// ijigenmaxlevel elsewhere, so 0 gives 7 to 11. isboss stays true only
							// at place 50.
							int level = Random.Range(generate[1],generate[2]);
							
							if(gmscript.playerData.placeData[0] == 50){
								//異次元で出てきたドロップアイテムを拾った場合は異次元の最大の強さにあわせて発生するアイテムを変化させる
								level = Random.Range(7,12 + gmscript.playerData.ijigenlevel);
							}else{
								//異次元以外では異次元のマックスの強さにあわせて発生するアイテムを変化させる
								level = Random.Range(7,12 + gmscript.playerData.ijigenmaxlevel);
								isboss = false;
							}
							
							
							int itemnum = 0;
							
							for(int j = 0;j < DataBase.itemData.Length;j++){
								if(DataBase.itemData[j].drop == 1 && DataBase.itemData[j].rare >= droplevel && DataBase.itemData[j].rare <= level){
									itemnum++;
								}
							}
							
							ItemData[] items = new ItemData[itemnum];

							itemnum = 0;
							for(int j = 0;j < DataBase.itemData.Length;j++){
								if(DataBase.itemData[j].drop == 1 && DataBase.itemData[j].rare >= droplevel && DataBase.itemData[j].rare <= level){
									items[itemnum] = DataBase.itemData[j];
									itemnum++;
								}
							}
							
							drop_item = items[Random.Range(0,items.Length)].getClone();
							
						}
					}
					
					// Enemies 0206, 0207 and 0208 add nothing to the drop list. Other drops take
					// the first empty slot, with jg set to 0.
					if(gmscript.playerData.enemyData[i].id != "0206" && gmscript.playerData.enemyData[i].id != "0207" && gmscript.playerData.enemyData[i].id != "0208"){
						//ドロップ分配
						bool isget = false;
						for(int j = 0;j < dropitem.Length;j++){
							if(drop_item != null && dropitem[j] == null && !isget){
								dropitem[j] = drop_item;
								dropitem[j].jg = 0;
								isget = true;
							}
						}
					}
					
					// A boss at place 50 adds one item 5506 per battle, with jg 1, rare set to
					// ijigenlevel plus 1 and that level appended to each name; ijigenlevel 9 gives
					// rare 10 and Lv10.
					if(isboss){
						//オールワンドプレゼント
						bool isexists = false;
						for(int j = 0;j < dropitem.Length;j++){
							if(dropitem[j] != null && dropitem[j].id == "5506"){
								isexists = true;
							}
						}
						for(int j = 0;j < dropitem.Length;j++){
							if(dropitem[j] == null && !isexists){
								dropitem[j] = DataBase.getItemDataId("5506").getClone();
								dropitem[j].jg = 1;
								dropitem[j].rare = gmscript.playerData.ijigenlevel + 1;
								for(int k = 0;k < dropitem[j].name.Length;k++){
									dropitem[j].name[k] += " Lv" + dropitem[j].rare;
								}
								isexists = true;
							}
						}
					}
					
					
					gmscript.playerData.enemyData[i] = null;
					
				}
			}
			
			// isteamdown checks HP above 0 on team members only, so pets alone cannot keep the
			// battle going.
			bool isteamdown = true;
			
			for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getHp() > 0){
					isteamdown = false;
				}
			}
			
			bool isenemygone = true;
			
			for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
				if(gmscript.playerData.enemyData[i] != null){
					isenemygone = false;
				}
			}
			
			//勝敗判定
			if(isteamdown){
				islost = true;
				return;
			}
			
			if(isenemygone){
				iswin = true;
				return;
			}
			
			//オート戦闘
			if(gmscript.isauto){
				// speedhosei halves countmax in auto mode, so auto turns resolve twice as fast.
				speedhosei = 2;
			}else{
				speedhosei = 1;
			}
			
			//行動カウントが10000を超えたキャラがいるか確認する
			
			bool isiruyan = false;
			
			// Fallen members are ignored; their ap was set to 0 when they fell.
			for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].ap > 10000 && gmscript.playerData.teamData[i].getStatus(1) == 0){
					isiruyan = true;
				}
			}
			
			for(int i = 0;i < gmscript.playerData.petData.Length;i++){
				if(gmscript.playerData.petData[i] != null && gmscript.playerData.petData[i].ap > 10000){
					isiruyan = true;
				}
			}
			
			for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
				if(gmscript.playerData.enemyData[i] != null && gmscript.playerData.enemyData[i].ap > 10000){
					isiruyan = true;
				}
			}
			
			if(isiruyan){
				
				// alldata holds every slot, nulls included, in team, companion, enemy order. The
				// highest ap wins and a tie keeps the earlier slot, so team members win ties over
				// companions and companions over enemies.
				CharData[] alldata = new CharData[13];
				
				int allcharcount = 0;
				
				for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
					alldata[allcharcount] = gmscript.playerData.teamData[i];
					allcharcount++;
				}
				for(int i = 0;i < gmscript.playerData.petData.Length;i++){
					alldata[allcharcount] = gmscript.playerData.petData[i];
					allcharcount++;
				}
				for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
					alldata[allcharcount] = gmscript.playerData.enemyData[i];
					allcharcount++;
				}
				
				actionchar = null;
				
				//行動回数が一番高いキャラクターを取得
				for(int i = 0;i < alldata.Length;i++){
					if(alldata[i] != null){
						
						if(actionchar == null){
							actionchar = alldata[i];
						}
						
						if(alldata[i].ap > actionchar.ap){
							actionchar = alldata[i];
						}
					}
				}
				
				// A pending consecutive turn overrides the ap choice.
				if(isnextchar){
					actionchar = nextchar;
				}
				
				//魅了の場合は前回使用したスキルはリセットしておくよ
				if(actionchar.cate != 1){
					for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
						if(gmscript.playerData.enemyData[i] != null){
							gmscript.playerData.enemyData[i].preskill = "0000";
						}
					}
				}
				
				//行動したのでカウントはリセットしておく
				actionchar.ap = 0;
				
				//アクションカウントマックスの確認
				if(actionchar.cate == 0){
					// Only the actor's ap was reset; the others keep their totals. cate 0 returns
					// here, so only other actors can be queued for a consecutive turn.
					if(actionchar.getStatus(3) != 0 || actionchar.getStatus(4) != 0 || actionchar.getStatus(5) != 0 || actionchar.getStatus(48) != 0 || actionchar.getStatus(49) != 0 || actionchar.getStatus(50) != 0){
						countmax = 70/speedhosei;
					}else{
						countmax = 80/speedhosei;
					}
					
					if(!isbosschange){
						iscommand = true;
					}
					return;

				}else{
					if(actionchar.getStatus(3) != 0 || actionchar.getStatus(4) != 0 || actionchar.getStatus(5) != 0 || actionchar.getStatus(48) != 0 || actionchar.getStatus(49) != 0 || actionchar.getStatus(50) != 0){
						countmax = 110/speedhosei;
					}else{
						countmax = 80/speedhosei;
					}
				}
				
				// A forced turn clears the flag; otherwise an actor with renzoku above 0 is queued
				// again, so it acts at most twice in a row.
				if(isnextchar){
					isnextchar = false;
				}else if(actionchar.renzoku > 0){
					isnextchar = true;
					nextchar = actionchar;
				}
					
				if(!isbosschange){
					iscommand = true;
				}
				
				return;
				
			}else{
				//誰も条件を満たしていない場合はカウントを回し続ける
				
				//カウント回す
				
				for(int i = 0;i < gmscript.playerData.teamData.Length;i++){
					// No actor yet, so each standing combatant gains 1000 plus Random.Range(0,spr)
					// and the loop repeats. From 0, ten passes give 10000 plus ten rolls, which is
					// above 10000 unless every roll was 0; spr 1 always rolls 0, so such a
					// combatant needs eleven passes.
					if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].getStatus(1) == 0){
						int spr = gmscript.playerData.teamData[i].getSpr();
						gmscript.playerData.teamData[i].ap = 1000 + gmscript.playerData.teamData[i].ap + Random.Range(0,spr);//spr依存だとFFみたいになる。
					}
				}
				
				for(int i = 0;i < gmscript.playerData.petData.Length;i++){
					if(gmscript.playerData.petData[i] != null){
						int spr = gmscript.playerData.petData[i].getSpr();
						gmscript.playerData.petData[i].ap = 1000 + gmscript.playerData.petData[i].ap + Random.Range(0,spr);//spr依存だとFFみたいになる。
					}
				}
				
				for(int i = 0;i < gmscript.playerData.enemyData.Length;i++){
					if(gmscript.playerData.enemyData[i] != null){
						int spr = gmscript.playerData.enemyData[i].getSpr();
						gmscript.playerData.enemyData[i].ap = 1000 + gmscript.playerData.enemyData[i].ap + Random.Range(0,spr);
					}
				}
				
			}
		}
	}




	/// <summary>
	/// Builds one UseSkillData per hit of actionchar's weapons and hands them all to a new skill
	/// object. The array is counted first, then filled in the same order. Statuses 70 to 73 raise
	/// the multiplier wepnum to 2 through 5, the highest set index winning.
	/// </summary>
	public void actionAttack(CharData target){

		//装備武器の数を確認
		int arraynum = 0;
		
		int wepnum = 1;
		
		if(actionchar.getStatus(70) != 0){wepnum = 2;}
		if(actionchar.getStatus(71) != 0){wepnum = 3;}
		if(actionchar.getStatus(72) != 0){wepnum = 4;}
		if(actionchar.getStatus(73) != 0){wepnum = 5;}
		
		// For each equipment slot whose askill is not 0000: getAtnum times wepnum strikes, each
		// repeated num times for the skill, each followed by one entry per extra attack. atnum 2,
		// wepnum 1, num 1 and one extra attack give 4 entries.
		for(int i = 0;i < actionchar.eq.Length;i++){
			
			ItemData item = actionchar.getEquipmentData(i);
			
			if(item.askill != "0000"){
				for(int j = 0;j < item.getAtnum() * wepnum;j++){
					for(int k = 0;k < DataBase.getSkillDataId(item.askill).num;k++){
						arraynum++;
						
						//追加攻撃があるか
						arraynum += item.getAddAttack().Length;
					}
				}
			}
		}
		
		UseSkillData[] skilldata = new UseSkillData[arraynum];
		
		arraynum = 0;
		
		for(int i = 0;i < actionchar.eq.Length;i++){
			
			ItemData item = actionchar.getEquipmentData(i);
			
			if(item.askill != "0000"){
				
				for(int j = 0;j < item.getAtnum() * wepnum;j++){
					for(int k = 0;k < DataBase.getSkillDataId(item.askill).num;k++){
						
						int pow = actionchar.getAtWeapon(i);
						
						skilldata[arraynum] = new UseSkillData();
						skilldata[arraynum].useskill = DataBase.getSkillDataId(item.askill).getClone();
						skilldata[arraynum].useskill.atri = item.getAtribute();
						// Power is the weapon attack taken as a percentage of the skill's base
						// power: pow 120 and power 150 give 180.
						skilldata[arraynum].useskill.power[0] = (int)(pow * (skilldata[arraynum].useskill.power[0] * 0.01));
						skilldata[arraynum].user = actionchar;
						skilldata[arraynum].target = new CharData[]{target};
						// Critical rate is the item's rate raised by dex percent: ch 10 and dex 50
						// give 15.
						skilldata[arraynum].criticalrate = (int)(item.getCh() * (1 +  actionchar.getDex() * 0.01));
						int weptarget = skilldata[arraynum].useskill.target;
						
						arraynum++;
						
						//アイテム武器追加攻撃
						SkillData[] itemskills = item.getAddAttack();
						
						for(int l = 0;l < itemskills.Length;l++){
							
							skilldata[arraynum] = new UseSkillData();
							skilldata[arraynum].useskill = itemskills[l];
							skilldata[arraynum].user = actionchar;
							skilldata[arraynum].target = new CharData[]{target};
							skilldata[arraynum].criticalrate = 0;
							// Extra attacks hit the same target, never crit, and take the weapon
							// skill's target type.
							skilldata[arraynum].useskill.target = weptarget;
							
							arraynum++;
						}
						
						
						isnext = true;
						
					}
				}

			}
		}
		
		GameObject obj = Instantiate(gmscript.skillPrefab);
		
		// With no weapon skill the array is empty, but it is still passed on.
		obj.GetComponent<useScript>().useSkill(skilldata,true);
	}

	/// <summary>
	/// Stores the chance and starts the escape wait, which Update settles once count passes 100.
	/// </summary>
	public void actionEscape(int success){
		successrate = success;
		isescape = true;
	}



}
