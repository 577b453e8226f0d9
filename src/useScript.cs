/*
 * Plays out a queue of skill uses, one entry per timed step, then removes itself. useSkill takes
 * an array of UseSkillData and a continue flag, picks a start delay and arms Update. Once the
 * frame counter passes the threshold, Update resolves the current entry. It builds each side's
 * roster from gmScript's playerData, picks targets from the skill's target code, and applies
 * reflect or block checks. It then calls setResult for the skill's two effect slots and spawns
 * effect objects. setResult changes CharData and game state directly and can start follow-up
 * queues on new instances of this component. When the queue is used up, Update refreshes TeamInfo,
 * may hand control back to the battle, and destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class useScript : MonoBehaviour
{
    /// <summary>
    /// Looked up again in useSkill, because callers invoke useSkill right after Instantiate, before
    /// Unity has run Start on the new object.
    /// </summary>
    gmScript gmscript;
    public GameObject effectPrefab;
    /// <summary>
    /// Update does nothing until useSkill sets this; it is cleared again when the last entry has
    /// been resolved.
    /// </summary>
    bool isuseskill;
    /// <summary>
    /// The queue supplied by useSkill, resolved strictly in array order through useskillno.
    /// </summary>
    UseSkillData[] useskilldata;
    /// <summary>
    /// Index of the next entry to resolve; when it equals useskilldata.Length the queue is
    /// finished.
    /// </summary>
    int useskillno;
    UseSkillData warikomiskilldata;
    /// <summary>
    /// Frame counter for the delay between entries. An entry fires once count exceeds
    /// 40/speedhosei. With speedhosei 1 and count starting at 0, it takes 41 increments, so the
    /// entry fires on the 42nd Update.
    /// </summary>
    int count;
    /// <summary>
    /// Decides whether the battle's startAction runs when this queue ends; setResult clears it when
    /// it starts a follow-up queue or an effect that takes over control.
    /// </summary>
    bool isnext;
    /// <summary>
    /// Delay divisor, 2 in auto mode and 1 otherwise. It is set only in useSkill, and Update
    /// divides by it only while isuseskill is true, which only useSkill sets.
    /// </summary>
    int speedhosei;
	
	void Start ()
	{
	    gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
        useskillno = 0;
	}
	
	/// <summary>
	/// Runs one step per frame: it either waits, resolves one queue entry, or finishes the queue.
	/// </summary>
	void Update ()
	{
	    if(isuseskill){
			if(useskilldata.Length != useskillno){
	            // Dividing by speedhosei halves every wait in auto mode: the threshold becomes 20
	            // instead of 40.
	            if(count > 40/speedhosei){
					
					SkillData skilldata = useskilldata[useskillno].useskill;
					CharData user = useskilldata[useskillno].user;
					int criticalrate = useskilldata[useskillno].criticalrate;
					CharData[] players;
					CharData[] enemys;
					// Category 0 or 2 users take the team side as their own, and any other
					// category takes the enemy side. Pets are added only to the opposing list of a
					// non-team user, so only such users can reach them through side-wide or random
					// targets.
					if(user.cate == 0 || user.cate == 2){
						// Two passes compact the sparse slot array: the first counts non-null
						// slots to size the array, the second copies them. For example, teamData
						// {A, null, B, null} becomes players {A, B}.
						int n;
						n  = 0;
						for(int i=0;i<gmscript.playerData.teamData.Length;i++){
					        if(gmscript.playerData.teamData[i] != null){
								n ++;
							}
							}
						players = new CharData[n];
						n = 0;
						for(int i=0;i<gmscript.playerData.teamData.Length;i++){
					        if(gmscript.playerData.teamData[i] != null){
								players[n] = gmscript.playerData.teamData[i];
								n++;
							}
						}
						n  = 0;
						for(int i=0;i<gmscript.playerData.enemyData.Length;i++){
					        if(gmscript.playerData.enemyData[i] != null){
								n ++;
							}
						}
						enemys = new CharData[n];
						n = 0;
						for(int i=0;i<gmscript.playerData.enemyData.Length;i++){
					        if(gmscript.playerData.enemyData[i] != null){
								enemys[n] = gmscript.playerData.enemyData[i];
								n++;
							}
						}
					}else{
						int n;
						n  = 0;
						for(int i=0;i<gmscript.playerData.enemyData.Length;i++){
					        if(gmscript.playerData.enemyData[i] != null){
								n ++;
							}
						}
						players = new CharData[n];
						n = 0;
						for(int i=0;i<gmscript.playerData.enemyData.Length;i++){
					        if(gmscript.playerData.enemyData[i] != null){
								players[n] = gmscript.playerData.enemyData[i];
								n++;
							}
						}
						n  = 0;
						for(int i=0;i<gmscript.playerData.teamData.Length;i++){
					        if(gmscript.playerData.teamData[i] != null){
								n ++;
							}
						}
						// Pets are counted after team members, and the copy below keeps the same
						// order, so the opposing list holds team members first and then pets.
						for(int i=0;i<gmscript.playerData.petData.Length;i++){
					        if(gmscript.playerData.petData[i] != null){
								n ++;
							}
						}
						enemys = new CharData[n];
						n = 0;
						for(int i=0;i<gmscript.playerData.teamData.Length;i++){
					        if(gmscript.playerData.teamData[i] != null){
								enemys[n] = gmscript.playerData.teamData[i];
								n++;
							}
						}
						for(int i=0;i<gmscript.playerData.petData.Length;i++){
					        if(gmscript.playerData.petData[i] != null){
								enemys[n] = gmscript.playerData.petData[i];
								n++;
							}
						}
					}
					
					// allChars lists the user's side first and then the opposing side; target code
					// 9 picks a random index from this combined list.
					CharData[] allChars = new CharData[players.Length + enemys.Length];
					int index = 0;
					for(int i=0;i<players.Length;i++){
						allChars[index] = players[i];
						index ++;
					}
					for(int i=0;i<enemys.Length;i++){
						allChars[index] = enemys[i];
						index ++;
					}
					
					
					// Target codes not handled below leave this empty array, so the loop resolves
					// nothing for that entry.
					CharData[] targets = new CharData[0];
					
					// Target codes: 1 is the user, 2 and 4 are the caller's preset list, 3 is the
					// whole opposing side, 5 is the user's side, 6 is everyone, 7, 8 and 9 are one
					// random member of the opposing side, own side or everyone, and 10 is
					// user.petmaster.
					if(skilldata.target == 1){
						targets = new CharData[]{user};
					}
					if(skilldata.target == 2 || skilldata.target == 4){
						targets = useskilldata[useskillno].target;
					}
					if(skilldata.target == 3){
						targets = enemys;
					}
					if(skilldata.target == 5){
						targets = players;
					}
					if(skilldata.target == 6){
						targets = allChars;
					}
					if(skilldata.target == 7){
						// Random.Range with int bounds excludes the upper bound, so the index
						// always falls inside the list. The random codes need the chosen list to
						// have at least one member.
						targets = new CharData[]{enemys[Random.Range(0,enemys.Length)]};
					}
					if(skilldata.target == 8){
						targets = new CharData[]{players[Random.Range(0,players.Length)]};
					}
					if(skilldata.target == 9){
						targets = new CharData[]{allChars[Random.Range(0,allChars.Length)]};
					}
					if(skilldata.target == 10){
						targets = new CharData[]{user.petmaster};
					}
					
					// Each target is resolved on its own: reflection, both effect slots and both
					// effect objects are produced per target.
					for(int j=0;j<targets.Length;j++){
						GameObject userObj = GameObject.Find(user.obj);
						GameObject target = GameObject.Find(targets[j].obj);
						GameObject reflectObj = null;
						
						
						// target2 is who actually receives the effects; a reflected hit switches
						// it to the user.
						CharData target2 = targets[j];
						
						// The skill's values are copied into locals so reflection or blocking
						// changes only this hit and never the shared SkillData.
						int power0 = skilldata.power[0];
						int power1 = skilldata.power[1];						
						int target2ef = skilldata.targetef;
						int se2 = skilldata.se;
						int user2ef = skilldata.useref;
						
						
						// targettp 1 and 2 use separate defensive statuses. For 1, status 54 (set
						// by "yousai") reflects, 53 ("jouheki") blocks, and 57 ("kaihi") blocks on
						// a 50% roll. For 2, the matching statuses are 56 ("hansha"), 55
						// ("shadan") and 58 ("mukou"). Within each chain only the first match
						// applies.
						if(skilldata.targettp == 1 && targets[j].getStatus(54) != 0){
							target2ef = 21;
							se2 = 21;
							user2ef = skilldata.targetef;
							target2 = user;
							reflectObj = userObj;
							// A reflection turns the hit back on the user at half of slot 0's
							// power, using integer division, so 15 becomes 7. Slot 1 keeps its
							// full power and also lands on the user.
							power0 = power0/2;
						} else if(skilldata.targettp == 1 && targets[j].getStatus(53) != 0){
							target2ef = 21;
							se2 = 21;
							// A block zeroes both slots' power and shows effect and sound 21 on
							// the target.
							power0  = 0;
							power1  = 0;
						} else if(skilldata.targettp == 1 && targets[j].getStatus(57) != 0 && Random.Range(0,2) == 0){
							target2ef = 21;
							se2 = 21;
							power0  = 0;
							power1  = 0;
						}
						if(skilldata.targettp == 2 && targets[j].getStatus(56) != 0){
							target2ef = 21;
							se2 = 21;
							user2ef = skilldata.targetef;
							target2 = user;
							reflectObj = userObj;
							power0 = power0/2;
						} else if(skilldata.targettp == 2 && targets[j].getStatus(55) != 0){
							target2ef = 21;
							se2 = 21;
							power0  = 0;
							power1  = 0;
						} else if(skilldata.targettp == 2 && targets[j].getStatus(58) != 0 && Random.Range(0,2) == 0){
							target2ef = 21;
							se2 = 21;
							power0  = 0;
							power1  = 0;
						}
						
						int atribute = skilldata.atri;
						// The value -2 means "use the weapon": the element comes from equipment
						// slot 0, and the arm and far values come from that weapon's askill skill
						// data.
						if(atribute == -2){
							atribute = user.getEquipmentData(0).atri;
						}
						int armatri = skilldata.arm;
						if(armatri == -2){
							armatri = DataBase.getSkillDataId(user.getEquipmentData(0).askill).arm;
						}
						int far = skilldata.far;
						if(far == -2){
							far = DataBase.getSkillDataId(user.getEquipmentData(0).askill).far;
						}
						
						int[] result0 = new int[]{-1,-1};
						int[] result1 = new int[]{-1,-1};
						// Slot 0 gets 0 for damage and drain. Slot 1 receives slot 0's result as
						// both, so a "kyushu" in slot 1 heals from what slot 0 dealt. For example,
						// 40 damage at power 50 heals about 18 to 22.
						result0 = setResult(skilldata.effect[0], power0, user, target2, atribute, armatri, criticalrate, 0, far, 0);
						result1 = setResult(skilldata.effect[1], power1, user, target2, atribute, armatri, criticalrate, result0[0], far, result0[0]);
						
						// The effect object is created first and started below, after the effect
						// and sound ids have been finalised.
						GameObject targetEffect = Instantiate(effectPrefab);
						
						// This runs after the reflect and block changes, so a -2 skill shows the
						// weapon skill's effect and sound even on a reflected or blocked hit.
						if(skilldata.targetef == -2){
							target2ef = DataBase.getSkillDataId(user.getEquipmentData(0).askill).targetef;
							se2 = DataBase.getSkillDataId(user.getEquipmentData(0).askill).se;
						}
						
						// The effect is always drawn on the original target's object. reflectObj is
						// set only when the hit was reflected, so the display shows it bouncing
						// back.
						targetEffect.GetComponent<effectScript>().startEffect(
							GameObject.Find(targets[j].obj),reflectObj,target2ef,se2,result0[0],skilldata.targettp,result0[1]);
						
						// The user-side effect shows slot 1's result and flag with the skill's
						// usertp and sound 0, so a drain or self-effect in slot 1 appears on the
						// user.
						GameObject userEffect = Instantiate(effectPrefab);
						userEffect.GetComponent<effectScript>().startEffect(
							GameObject.Find(user.obj),null,user2ef,0,result1[0],skilldata.usertp,result1[1]);					
						}
					// After the entry resolves, the counter restarts at 0, so every later entry
					// waits the full 40/speedhosei threshold.
					useskillno ++;
					count = 0;
				}else{
					count ++;
				}
			}else{
	            // The queue is finished. The TeamInfo window, if present, is refreshed so it shows
	            // the HP and status changes made by setResult.
	            GameObject teaminfo = GameObject.Find("TeamInfo");
				if(teaminfo != null){
	                teaminfo.GetComponent<teaminfoScript>().updataTeaminfo();
				}

				isuseskill = false;
	            useskillno = 0;
				count = 20/speedhosei;
				
	            // Control returns to the battle only in the battle window and only if isnext is
	            // still true. Any follow-up queue started by setResult cleared isnext, so that
	            // queue resumes the battle instead.
	            if(gmscript.getWinstr() == "Btl"){
					if(isnext){
		               	GameObject.Find("Battle(Clone)").GetComponent<btlScript>().startAction();
					}
				}
				// Each instance serves exactly one queue: once done, its GameObject is destroyed.
				Destroy(this.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Starts a queue. The array must hold at least one entry, because the first entry's user and
	/// skill choose the initial delay. next says whether the battle should continue when the queue
	/// ends.
	/// </summary>
	public void useSkill(UseSkillData[] useskilldata, bool next){
		
        // Any MarkInfo clone is removed when skills start resolving.
        if(GameObject.Find("MarkInfo(Clone)") != null){
            Destroy(GameObject.Find("MarkInfo(Clone)"));
        }
		
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		
		if(gmscript.isauto){
				speedhosei = 2;
					}else{
						speedhosei = 1;
			}
		
		this.useskilldata = useskilldata;
		// Initial count sets how soon the first entry fires against the threshold of
		// 40/speedhosei. Category 0 starts at 30/speedhosei, so at speed 1 it needs 11 increments.
		// Category 1 starts at 0 and waits the full time. Other categories keep the current value,
		// which is 0 on a fresh instance.
		if(useskilldata[0].user.cate == 0){
	        count = 30/speedhosei;
			}
		if(useskilldata[0].user.cate == 1){
	        count = 0;
			}
		// Outside the battle window, count starts at the threshold itself, so the first entry
		// fires on the second Update.
		if(gmscript.getWintop() != "Btl"){
	        count = 40/speedhosei;
			}
		// These three skill ids override every case above with -40. At speed 1 the first entry
		// then needs 81 increments, about twice the normal wait.
		if(useskilldata[0].useskill.id == "8004" ||
			useskilldata[0].useskill.id == "8005" ||
			useskilldata[0].useskill.id == "8015"){
	        count = -40;
		}
		
		isnext = next;
		isuseskill = true;
	}
	
	/// <summary>
	/// Applies one effect string to target and returns a pair. result[0] is the amount shown, or -2
	/// for a miss or no effect, and stays -1 when nothing was recorded. result[1] is -1 normally, 1
	/// for a critical hit and 2 when the instant-kill roll succeeded. Independent string
	/// comparisons pick the branch, and the ailment power values below are computed for every
	/// effect.
	/// </summary>
	int[] setResult(string effect, int power, CharData user, CharData target, int atribute, 
		int armatri ,int criticalrate, int damage, int far, int drain){
		
		int[] result = new int[]{-1,-1};
		int atribute2 = atribute;
		
		// A neutral element (0) takes the element from the user's statuses 40 to 43, which
		// "fireatri", "iceatri", "energyatri" and "dokuatri" set. Later checks win, so a user with
		// both 40 and 43 attacks with element 4.
		if(atribute2 == 0){
	        if(user.getStatus(40) != 0){
	            atribute2 = 1;
	        }
	        if(user.getStatus(41) != 0){
	            atribute2 = 2;
	        }
	        if(user.getStatus(42) != 0){
	            atribute2 = 3;
	        }
	        if(user.getStatus(43) != 0){
	            atribute2 = 4;
	        }
		}
		
		// "none" changes nothing, so the caller receives {-1,-1}.
		if(effect == "none"){ //不発
			
		}
		
		//物理ダメージ
		if(effect == "butsuri"||
			effect == "kaishin"||
			effect == "butsurim"||
			effect == "butsurif"||
			effect == "kagakum"||
			effect == "kagakuf"||
			effect == "statusdm"){
			
	        // dmg_u is the attacker's side of the formula, dmg_t is the defence subtracted from
	        // it, and hosei is a percentage multiplier from skill power used by some branches.
	        int dmg_u = 0;
	        int dmg_t = 0;
			float hosei = 1f;
			
			if(effect == "butsuri"){
					
					
				Debug.Log("通常物理攻撃 [攻撃者:"+user.name[0]+
					"(Lv "+user.lv+") AT:"+user.getAt()+" POWER:"+power+
					"] [防御側:"+target.name[0]+" DF:"+target.getDf()+"]");
				// "butsuri" uses skill power and the target's DF, each scaled by a random 0.9 to
				// 1.1.
				dmg_u = (int)(power * Random.Range(0.9f, 1.1f));
				dmg_t = (int)(target.getDf() * Random.Range(0.9f, 1.1f));
				// criticalrate is out of 1000. Job 1 multiplies it by 1.5, and the cap is 700, a
				// 70% chance. For example, 500 for job 1 becomes 750 and is capped to 700. A
				// critical multiplies the attack by 1.5 and ignores defence.
				int crit = criticalrate;
				if(user.job == 1){
					crit = (int)(crit * 1.5);
				}
				if(crit > 700){
					crit = 700;						
				}
				if(crit > Random.Range(0,1000)){
					result[1] = 1;
					dmg_u = (int)(dmg_u * 1.5f);
					dmg_t = 0;
				}
				
				// Job 11 or element 5 adds an instant-kill roll: 10% minus the target's resist2(5)
				// percent of that. Resist 50 gives int(10 × 0.5) = 5, a 5% chance. Resist 100 or
				// more gives 0. A success later sets damage to the target's current HP.
				if(user.job == 11 || atribute2 == 5){
					int rate = (int)(10f * (1f-(target.getResist2(5) * 0.01f)));
					if(Random.Range(0,100) < rate){
						result[1] = 2;
					}
				}
			}
			// "kaishin" is always a critical hit: attack × 1.5 with no defence, scaled by power
			// percent, so power 150 gives hosei 1.5.
			if(effect == "kaishin"){
					
				result[1] = 1;
				dmg_u = (int)(user.getAt() * Random.Range(0.9f, 1.1f) * 1.5f);
				dmg_t = 0;
				
				hosei = power*0.01f;
			}
			if(effect == "butsurim"){
					
					
				Debug.Log("倍率物理攻撃 [攻撃者:"+user.name[0]+" AT:"+user.getAt()+" POWER:"+power+"] [防御側:"+target.name[0]+" DF:"+target.getDf()+"]");
				// "butsurim" is the user's AT minus the target's DF, scaled by power percent.
				dmg_u = (int)(user.getAt() * Random.Range(0.9f, 1.1f));
				dmg_t = (int)(target.getDf() * Random.Range(0.9f, 1.1f));
				
				hosei = power*0.01f;
				
				if(user.job == 11 || atribute2 == 5){
					int rate = (int)(10f * (1f-(target.getResist2(5) * 0.01f)));
					if(Random.Range(0,100) < rate){
						result[1] = 2;
					}
				}
			}
			if(effect == "butsurif"){
					// "butsurif" is fixed skill power minus the target's DF.
					dmg_u = (int)(power * Random.Range(0.9f, 1.1f));
				dmg_t = (int)(target.getDf() * Random.Range(0.9f, 1.1f));
				
				if(user.job == 11 || atribute2 == 5){
					int rate = (int)(10f * (1f-(target.getResist2(5) * 0.01f)));
					if(Random.Range(0,100) < rate){
						result[1] = 2;
					}
				}
			}
			if(effect == "kagakum"){
					// "kagakum" is ITL-based. Team-category users who are not job 7 halve it, and
					// then every team-category user adds 30. For example, ITL 100 at power 100 is
					// about 50 + 30 = 80. It ignores defence.
					dmg_u= (int)(user.getItl() * Random.Range(0.9f, 1.1f));
					if(user.cate == 0){
						if(user.job != 7){
						dmg_u /= 2;
						}
					dmg_u += 30;
					}
				dmg_t = 0;
				
				hosei = power*0.01f;
				
				if(user.job == 11 ||atribute2 == 5){
					int rate = (int)(10f * (1f-(target.getResist2(5) * 0.01f)));
					if(Random.Range(0,100) < rate){
						result[1] = 2;
					}
				}
			}
			if(effect == "kagakuf"){
				
				// "kagakuf" is fixed power that job 7 doubles, with no defence.
				dmg_u = (int)(power * Random.Range(0.9f, 1.1f));
					if(user.job == 7){
					dmg_u *= 2;
					}
				dmg_t = 0;
				
				if(user.job == 11 ||atribute2 == 5){
					int rate = (int)(10f * (1f-(target.getResist2(5) * 0.01f)));
					if(Random.Range(0,100) < rate){
						result[1] = 2;
					}
				}
			}
			if(effect == "statusdm"){
				
				// "statusdm" rolls power × 0.5 to 2 and skips both cover checks, the guard halving
				// and the buff multiplier. Its hit cannot lower HP below 1.
				dmg_u = (int)(power * Random.Range(0.5f, 2f));
				dmg_t = 0;
			}
			
			// The result is truncated to int. When defence exceeds attack it is negative, and the
			// check further down turns it into a miss.
			int dmg = (int)((dmg_u - dmg_t) * hosei);
			
			if(effect != "statusdm"){
				
				// カバー判定 *0.5
				bool isCover = false;
				if(user.cate == 0){
					if(user.pos == 0 || far == 1){
						isCover = false;
					}else{
				        bool isFront = false;
						for(int i=0;i<gmscript.playerData.teamData.Length;i++){
							if(gmscript.playerData.teamData[i] != null && gmscript.playerData.teamData[i].pos == 0){
								isFront = true;
							}
						}
						if( isFront && user.pos == 1){
							isCover = true;
						} else {
							isCover = false;
						}
					}
				}else if(user.cate == 1){
					isCover = false;
				}
				if( isCover){
			        dmg = (int)(dmg * 0.5);
				}
			}
			
			
			
	        if(effect != "statusdm"){
		        // Defender cover: a team-category target in the back row takes half damage for
		        // non-ranged attacks. The front-row teammate must have status 1 at 0 to count.
		        bool dcover = false;
				if(target.cate == 0){
		            if(target.pos == 0 || far == 1){
		                dcover = false;
		            }else{
		                bool isFront = false;
						for(int i=0;i<gmscript.playerData.teamData.Length;i++){
		                    if(gmscript.playerData.teamData[i] != null &&
		                    gmscript.playerData.teamData[i].getStatus(1) == 0 &&
		                    gmscript.playerData.teamData[i].pos == 0){
		                        isFront = true;
		                    }
		                }

		                if(isFront && target.pos == 1){
		                    dcover = true;
		                } else {
		                    dcover = false;
		                }
		            }
				}else if(user.cate == 1){
					dcover = false;
				}
		        if(dcover){
		            dmg = (int)(dmg * 0.5);
		        }
			}
			
			// Elemental resistance is a percentage: resist1 30 leaves 70% of the damage, and 100
			// leaves none.
			dmg = (int)(dmg * (1f-(target.getResist1(atribute2) * 0.01f)));
			
			if(effect == "butsuri"||
				effect == "kaishin"||
				effect == "butsurim"||
				effect == "butsurif"){
				
				// Physical attacks get a multiplier from the user's statuses. Statuses 26/27 add
				// 0.5, 16/17 add 0.5 and singing 1 adds 0.5. Statuses 14/15, 28/29 and singing 2
				// each subtract 0.25. Each pair counts once, and the total is floored at 0. For
				// example, status 26 plus singing 1 gives 2.0.
				float hosei2 = 1f;
				if(user.getStatus(14) != 0 ||user.getStatus(15) != 0){
					hosei2 -= 0.25f;
				}
				if(user.getStatus(26) != 0||user.getStatus(27) != 0){
					hosei2 += 0.5f;
				}
				if(user.getSinging(1)){
					hosei2 += 0.5f;
				}
				if(user.getStatus(16) != 0 ||user.getStatus(17) != 0){
					hosei2 += 0.5f;
				}
				if(user.getStatus(28) != 0||user.getStatus(29) != 0){
					hosei2 -= 0.25f;
				}
				if(user.getSinging(2)){
					hosei2 -= 0.25f;
				}
	
				if(hosei2 < 0f){
					hosei2 = 0f;
				}
	
				dmg = (int)(dmg * hosei2);
			}
			
			
			
	        if(effect != "statusdm"){
				// Status 52, set by "bougyo", halves incoming non-"statusdm" damage.
				if(target.getStatus(52) != 0){
		            dmg = (int)(dmg * 0.5);
				}
			}
			
	        // A successful instant-kill roll replaces all the scaling above with the target's
	        // current HP.
	        if(result[1] == 2){
	            dmg = target.getHp();
	        }
			
			if(effect == "butsuri"||
				effect == "kaishin"||
				effect == "butsurim"||
				effect == "butsurif"){
				
				// The user's status 12 gives a 50% chance and 13 an 80% chance to turn a physical
				// hit into a miss; 13 is checked last and wins. This runs after the instant-kill
				// roll, so it can cancel a kill too.
				int ransha = 0;
				if(user.getStatus(12) != 0){
					ransha = 50;
				}
				if(user.getStatus(13) != 0){
					ransha = 80;
				}
				if(Random.Range(0,100) < ransha){
					dmg = -2;
				}
			}
			
			
			
			
			// Zero or negative damage is reported as -2, a miss.
			if(dmg <= 0){
				dmg = -2;
				result[0] = dmg;
			}
			
			
			// A damaging hit can clear statuses 6 and 10 with a 50% chance each, and 7 and 11 with
			// a 10% chance each. Every clear also sets the target's ap to 0.
			if(dmg > 0){
					if(target.getStatus(6) > 0 && Random.Range(0,2) == 0){
					target.setStatus(6,0);
		            target.ap = 0;
				}
					if(target.getStatus(7) > 0 && Random.Range(0,10) == 0){
					target.setStatus(7,0);
		            target.ap = 0;
				}
					if(target.getStatus(10) > 0 && Random.Range(0,2) == 0){
					target.setStatus(10,0);
		            target.ap = 0;
				}
					if(target.getStatus(11) > 0 && Random.Range(0,10) == 0){
					target.setStatus(11,0);
		            target.ap = 0;
				}
			}
			
			// HP is changed only when the target's status 1 is 0, and result[0] is set only here.
			// A target with status 1 set gets no damage and leaves result[0] at -1.
			if(dmg > 0 && target.getStatus(1) == 0){
                target.incHp(-1 * dmg);
                if(target.getHp() < 0){
                    target.setHp(0);
                }
				
                // "statusdm" can never bring HP below 1.
                if(effect == "statusdm"){
                    if(target.getHp() < 1){
                        target.setHp(1);
                    }
                }

                result[0] = dmg;
			}


			if(effect == "butsuri" ||
				effect == "kaishin"||
				effect == "butsurim"||
				effect == "butsurif"
				){
				// A melee (far 0) physical hit that leaves the target with HP above 0 triggers
				// counter skills. For each of the target's statuses 59 to 68, skill 7000 to 7009
				// is queued in that order, with the target as user and the attacker as the only
				// target.
				if(far == 0 && dmg > 0 && target.getHp() > 0){
					
				int yokusei = 0;
				if(target.getStatus(59) != 0){
					yokusei += 1;
				}
				if(target.getStatus(60) != 0){
					yokusei += 1;
				}
				if(target.getStatus(61) != 0){
					yokusei += 1;
				}
				if(target.getStatus(62) != 0){
					yokusei += 1;
				}
				if(target.getStatus(63) != 0){
					yokusei += 1;
				}
				if(target.getStatus(64) != 0){
					yokusei += 1;
				}
				if(target.getStatus(65) != 0){
					yokusei += 1;
				}
				if(target.getStatus(66) != 0){
					yokusei += 1;
				}
				if(target.getStatus(67) != 0){
					yokusei += 1;
				}
				if(target.getStatus(68) != 0){
					yokusei += 1;
				}
				// The statuses are checked twice: once to size the array and once to fill it. For
				// example, statuses 60 and 63 produce {7001, 7004}.
				UseSkillData[] yokuseiskilldata = new UseSkillData[yokusei];
				yokusei = 0;
				if(target.getStatus(59) != 0){
					yokuseiskilldata[yokusei] = new UseSkillData();
					yokuseiskilldata[yokusei].useskill = DataBase.getSkillDataId("7000");
					yokuseiskilldata[yokusei].user = target;
	                yokuseiskilldata[yokusei].target = new CharData[]{user};
					yokuseiskilldata[yokusei].criticalrate = 0;
					yokusei += 1;
					// The counters run on a new instance started with next true, so this queue
					// stops handing control back to the battle and leaves that to the counter
					// queue.
					isnext = false;
				}
				if(target.getStatus(60) != 0){
					yokuseiskilldata[yokusei] = new UseSkillData();
					yokuseiskilldata[yokusei].useskill = DataBase.getSkillDataId("7001");
					yokuseiskilldata[yokusei].user = target;
	                yokuseiskilldata[yokusei].target = new CharData[]{user};
					yokuseiskilldata[yokusei].criticalrate = 0;
					yokusei += 1;
					isnext = false;
				}
				if(target.getStatus(61) != 0){
					yokuseiskilldata[yokusei] = new UseSkillData();
					yokuseiskilldata[yokusei].useskill = DataBase.getSkillDataId("7002");
					yokuseiskilldata[yokusei].user = target;
	                yokuseiskilldata[yokusei].target = new CharData[]{user};
					yokuseiskilldata[yokusei].criticalrate = 0;
					yokusei += 1;
					isnext = false;
				}
				if(target.getStatus(62) != 0){
					yokuseiskilldata[yokusei] = new UseSkillData();
					yokuseiskilldata[yokusei].useskill = DataBase.getSkillDataId("7003");
					yokuseiskilldata[yokusei].user = target;
	                yokuseiskilldata[yokusei].target = new CharData[]{user};
					yokuseiskilldata[yokusei].criticalrate = 0;
					yokusei += 1;
					isnext = false;
				}
				if(target.getStatus(63) != 0){
					yokuseiskilldata[yokusei] = new UseSkillData();
					yokuseiskilldata[yokusei].useskill = DataBase.getSkillDataId("7004");
					yokuseiskilldata[yokusei].user = target;
	                yokuseiskilldata[yokusei].target = new CharData[]{user};
					yokuseiskilldata[yokusei].criticalrate = 0;
					yokusei += 1;
					isnext = false;
				}
				if(target.getStatus(64) != 0){
					yokuseiskilldata[yokusei] = new UseSkillData();
					yokuseiskilldata[yokusei].useskill = DataBase.getSkillDataId("7005");
					yokuseiskilldata[yokusei].user = target;
	                yokuseiskilldata[yokusei].target = new CharData[]{user};
					yokuseiskilldata[yokusei].criticalrate = 0;
					yokusei += 1;
					isnext = false;
				}
				if(target.getStatus(65) != 0){
					yokuseiskilldata[yokusei] = new UseSkillData();
					yokuseiskilldata[yokusei].useskill = DataBase.getSkillDataId("7006");
					yokuseiskilldata[yokusei].user = target;
	                yokuseiskilldata[yokusei].target = new CharData[]{user};
					yokuseiskilldata[yokusei].criticalrate = 0;
					yokusei += 1;
					isnext = false;
				}
				if(target.getStatus(66) != 0){
					yokuseiskilldata[yokusei] = new UseSkillData();
					yokuseiskilldata[yokusei].useskill = DataBase.getSkillDataId("7007");
					yokuseiskilldata[yokusei].user = target;
	                yokuseiskilldata[yokusei].target = new CharData[]{user};
					yokuseiskilldata[yokusei].criticalrate = 0;
					yokusei += 1;
					isnext = false;
				}
				if(target.getStatus(67) != 0){
					yokuseiskilldata[yokusei] = new UseSkillData();
					yokuseiskilldata[yokusei].useskill = DataBase.getSkillDataId("7008");
					yokuseiskilldata[yokusei].user = target;
	                yokuseiskilldata[yokusei].target = new CharData[]{user};
					yokuseiskilldata[yokusei].criticalrate = 0;
					yokusei += 1;
					isnext = false;
				}
				if(target.getStatus(68) != 0){
					yokuseiskilldata[yokusei] = new UseSkillData();
					yokuseiskilldata[yokusei].useskill = DataBase.getSkillDataId("7009");
					yokuseiskilldata[yokusei].user = target;
	                yokuseiskilldata[yokusei].target = new CharData[]{user};
					yokuseiskilldata[yokusei].criticalrate = 0;
					yokusei += 1;
					isnext = false;
				}
				// The counter queue runs on its own object in parallel with this one. Because it
				// is started inside the per-target loop, several targets can each start one.
				if(yokusei > 0){
					GameObject useskillcharge = Instantiate(gmscript.skillPrefab);
					useskillcharge.GetComponent<useScript>().useSkill(yokuseiskilldata,true);
				}

					}
					
			}
		}
		
		
		//確定ダメージ
		if(effect == "hinshi"){
			
			// "hinshi" succeeds with power percent chance and leaves the target at 1 HP: HP 80
			// takes 79. A miss reports -2.
			if(Random.Range(0,100) < power){
				int dmg = target.getHp() - 1;
				if(target.getStatus(1) == 0){
	                target.incHp(-1 * dmg);
	                if(target.getHp() < 0){
	                    target.setHp(1);
	                }
				
	                result[0] = dmg;
				}
			}else{
				result[0] = -2;
			}
		}
		if(effect == "hangoro"){
			
			if(Random.Range(0,100) < power){
				// "hangoro" removes half the current HP rounded down: HP 81 takes 40.
				int dmg = target.getHp() / 2;
				if(target.getStatus(1) == 0){
	                target.incHp(-1 * dmg);
	                if(target.getHp() < 0){
	                    target.setHp(1);
	                }
				
	                result[0] = dmg;
				}
			}else{
				result[0] = -2;
			}
		}
		
		if(effect == "shisshin"){
			// "shisshin" has power percent chance, reduced by resist2(5) percent, to remove all
			// HP. It does not check status 1, and on success it leaves result[0] at -1.
			int rate = (int)(power * (1f-(target.getResist2(5) * 0.01f)));
			if(Random.Range(0,100) < rate){
				int dmg = target.getHp();
		        target.incHp(-1 * dmg);
			}else{
				result[0] = -2;
			}
		}
		if(effect == "seishinf"){
			// "seishinf" removes power ±10% of SP, floored at 0.
			int dmg = (int)(power * Random.Range(0.9f, 1.1f));
			if(target.getStatus(1) == 0){
		        target.incSp(-1 * dmg);
                if(target.getSp() < 0){
                    target.setSp(0);
                }
                result[0] = dmg;
			}
		}
		
		if(effect == "shock"){
			// "shock" removes a percentage of current SP: SP 50 at power 40 removes 20.
			int dmg =  (int)(target.getSp() * power * 0.01f);
			if(target.getStatus(1) == 0){
		        target.incSp(-1 * dmg);
                if(target.getSp() < 0){
                    target.setSp(0);
                }
                result[0] = dmg;
			}
		}
		
		//状態異常
			int powerf = (int)(user.getItl() * 0.2f) + power;
			if(user.job == 7){
				powerf = (int)(user.getItl() * 0.2f) +(power*2);
			}
			int poweri = (int)(user.getItl() * 0.2f) + power;
			if(user.job == 8){
				poweri = (int)(user.getItl() * 0.2f) +(power*2);
			}
			int power2 = (int)(user.getDex() * 0.2f) + power;
			
			// Zero power zeroes every base, so an ailment skill with power 0 can never land,
			// whatever the user's stats.
			if(power == 0){
				powerf = 0;
				poweri = 0;
				power2 = 0;
			}
			
			// The target's status 38 ("teikou1") halves ailment chances and 39 ("teikou2") removes
			// them; 39 is checked last and wins.
			float hoseif = 1f;
			if(target.getStatus(38) != 0){
				hoseif = 0.5f;
			}
			if(target.getStatus(39) != 0){
				hoseif = 0f;
			}
		
		if(effect == "tento"){
		// Ailment chance pattern: base × (1 − resist% / 100) × hoseif, truncated, succeeding when
		// Random.Range(0,100) is below it. For example, powerf 40, resist 25 and hoseif 0.5 give
		// 15, a 15% chance. _i uses powerf, _d uses power2, _f uses raw power.
		var rate = (int)(power2 * (1f-(target.getResist2(0) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate  && target.getStatus(1) == 0){
	        // "tento" sets status 2 for 2 turns' worth of value and cancels the target's song.
	        target.setStatus(2,2);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		
		if(effect == "kyushu"){
			Debug.Log("吸収");
	        // A miss from slot 0 arrives as -2 and is clamped to 0, so the drain then heals
	        // nothing.
	        if(drain < 0){
	            drain = 0;
	        }
			int heal = (int)(drain * Random.Range(0.9f, 1.1f) * (power*0.01));	
				user.incHp(heal);
				result[0] = heal;
		}
		
		// The poison family uses resist1(4) and sets status 3, 4 or 5 to 5.
		if(effect == "doku_i"){
		var rate = (int)(powerf * (1f-(target.getResist1(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(3,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "doku_d"){
		var rate = (int)(power2 * (1f-(target.getResist1(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(3,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "doku_f"){
		var rate = (int)(power * (1f-(target.getResist1(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(3,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "modoku_i"){
		var rate = (int)(powerf * (1f-(target.getResist1(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(4,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "modoku_d"){
		var rate = (int)(power2 * (1f-(target.getResist1(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(4,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "modoku_f"){
		var rate = (int)(power * (1f-(target.getResist1(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(4,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "shidoku_i"){
		var rate = (int)(powerf * (1f-(target.getResist1(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(5,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "shidoku_d"){
		var rate = (int)(power2 * (1f-(target.getResist1(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(5,5);
		}else{
	        result[0] = -2;
		}
		}
		//睡 魔 混 幻 弱 強 混 昏
		if(effect == "suimin1_i"){
		// The suimin, mahi and konran families set statuses 6/7, 8/9 and 10/11, checked against
		// resist2 1, 2 and 3. Each also cancels the target's song.
		var rate = (int)(powerf * (1f-(target.getResist2(1) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(6,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "suimin1_d"){
		var rate = (int)(power2 * (1f-(target.getResist2(1) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(6,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "suimin2_i"){
		var rate = (int)(powerf * (1f-(target.getResist2(1) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(7,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "suimin2_d"){
		var rate = (int)(power2 * (1f-(target.getResist2(1) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(7,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "suimin2_f"){
		var rate = (int)(power * (1f-(target.getResist2(1) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate  && target.getStatus(1) == 0){
		    target.setStatus(7,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		
		if(effect == "mahi1_i"){
		var rate = (int)(powerf * (1f-(target.getResist2(2) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate  && target.getStatus(1) == 0){
		    target.setStatus(8,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "mahi1_d"){
		var rate = (int)(power2 * (1f-(target.getResist2(2) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate  && target.getStatus(1) == 0){
		    target.setStatus(8,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "mahi2_i"){
		var rate = (int)(powerf * (1f-(target.getResist2(2) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(9,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "mahi2_d"){
		var rate = (int)(power2 * (1f-(target.getResist2(2) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(9,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "mahi2_f"){
		var rate = (int)(power * (1f-(target.getResist2(2) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(9,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		
		
		if(effect == "konran1_i"){
		var rate = (int)(powerf * (1f-(target.getResist2(3) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(10,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "konran1_d"){
		var rate = (int)(power2 * (1f-(target.getResist2(3) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(10,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "konran2_i"){
		var rate = (int)(powerf * (1f-(target.getResist2(3) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(11,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "konran2_d"){
		var rate = (int)(power2 * (1f-(target.getResist2(3) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(11,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "konran2_f"){
		var rate = (int)(power * (1f-(target.getResist2(3) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(11,5);
	        target.sing = 0;
		}else{
	        result[0] = -2;
		}
		}
		
		if(effect == "genei1_i"){
		// The genei family sets statuses 12/13 against resist2(4) and leaves the song alone.
		// Attackers holding these statuses may miss physical hits.
		var rate = (int)(powerf * (1f-(target.getResist2(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(12,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "genei1_d"){
		var rate = (int)(power2 * (1f-(target.getResist2(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(12,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "genei2_i"){
		var rate = (int)(powerf * (1f-(target.getResist2(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(13,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "genei2_d"){
		var rate = (int)(power2 * (1f-(target.getResist2(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(13,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "genei2_f"){
		var rate = (int)(power * (1f-(target.getResist2(4) * 0.01f)) * hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(13,5);
		}else{
	        result[0] = -2;
		}
		}
		
		// The jakuka through sanman families set statuses 14 to 25. They ignore resistances and
		// scale only by hoseif.
		if(effect == "jakuka1_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(14,5);
		}
		}
		if(effect == "jakuka1_d"){
		var rate = (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(14,5);
		}
		}
		if(effect == "jakuka2_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(15,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "jakuka2_d"){
		var rate = (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(15,5);
		}else{
	        result[0] = -2;
		}
		}
		
		if(effect == "nanka1_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(16,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "nanka1_d"){
		var rate =  (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(16,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "nanka2_i"){
			
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(17,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "nanka2_d"){
		var rate =  (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(17,5);
		}else{
	        result[0] = -2;
		}
		}
		
		if(effect == "teinou1_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(18,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "teinou1_d"){
		var rate =  (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(18,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "teinou2_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(19,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "teinou2_d"){
		var rate =  (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(19,5);
		}else{
	        result[0] = -2;
		}
		}
		
		if(effect == "heta1_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(20,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "heta1_d"){
		var rate =  (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(20,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "heta2_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(21,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "heta2_d"){
		var rate =  (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(21,5);
		}else{
	        result[0] = -2;
		}
		}
		
		if(effect == "donka1_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(22,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "donka1_d"){
		var rate =  (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(22,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "donka2_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(23,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "donka2_d"){
		var rate =  (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(23,5);
		}else{
	        result[0] = -2;
		}
		}
		
		if(effect == "sanman1_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(24,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "sanman1_d"){
		var rate =  (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(24,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "sanman2_i"){
		var rate =  (int)(powerf*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(25,5);
		}else{
	        result[0] = -2;
		}
		}
		if(effect == "sanman2_d"){
		var rate =  (int)(power2*hoseif);
		if(Random.Range(0,100) < rate && target.getStatus(1) == 0){
		    target.setStatus(25,5);
		}else{
	        result[0] = -2;
		}
		}

		//状態回復
		if(effect == "shoushitsu"){
	        // "shoushitsu" clears every positive status from index 26 to the end of the array,
	        // which covers all the buff slots set further down.
	        for(int i=26;i<target.status.Length;i++){
	           	if(target.getStatus(i) > 0){
	                target.setStatus(i,0);
	            }
	        }
	    }
	        
	    if(effect == "kaihukum"){
			// "kaihukum" heals ITL × power percent ±10%, plus 30. Job 8 doubles ITL, so ITL 60 at
			// power 100 heals about 150 for job 8 and about 90 otherwise.
			int itl = user.getItl();
			if ( user.job == 8 ) {
				itl *= 2;
			}
			
			int heal = (int)(itl * Random.Range(0.9f, 1.1f) * (power*0.01)) + 30;
			if(target.getStatus(1) == 0){
				target.incHp(heal);
				result[0] = heal;
			}
		}
		if(effect == "kaihukuf"){
			int heal = (int)(power * Random.Range(0.9f, 1.1f));
			if(target.getStatus(1) == 0){
				target.incHp(heal);
				result[0] = heal;
			}
		}
		if(effect == "kaihukuv"){
			// "kaihukuv" scales by the target's own VIT instead of the user's stats.
			int vit = target.getVit();
			
			int heal = (int)(vit * Random.Range(0.9f, 1.1f) * (power*0.01));
			if(target.getStatus(1) == 0){
				target.incHp(heal);
				result[0] = heal;
			}
		}
		
		if(effect == "kiryokuf"){			
			int heal = (int)(power * Random.Range(0.9f, 1.1f));
			if(target.getStatus(1)  == 0){
				target.incSp(heal);
				result[0] = heal;
			}
		}
		if(effect == "kiryokui"){
			int itl = user.getItl();			
			int heal = (int)(itl * Random.Range(0.9f, 1.1f) * (power*0.01));
			if(target.getStatus(1)  == 0){
				target.incSp(heal);
				result[0] = heal;
			}
		}
		
		if(effect == "sosei_i"){
	        // The revive effects act only when status 1 is set: they clear it, set HP to 1 and set
	        // the character's walk speed to 1.
	        if(target.getStatus(1) != 0){
	            target.setStatus(1,0);
	            target.setHp(1);
	            GameObject.Find(target.obj).GetComponent<walkScript>().setSpeed(1);
			}
		}
		
		if(effect == "sosei_f"){
	        if(target.getStatus(1) != 0){
	            target.setStatus(1,0);
	            target.setHp(1);
	            GameObject.Find(target.obj).GetComponent<walkScript>().setSpeed(1);
			}
		}
		
		if(effect == "cdoku_i"){
	        // Poison is cleared unconditionally; the pairs below clear only values above 0, so
	        // negative entries survive.
	        target.setStatus(3,0);
	        target.setStatus(4,0);
	        target.setStatus(5,0);
		}
		
		if(effect == "cdoku_f"){
	        target.setStatus(3,0);
	        target.setStatus(4,0);
	        target.setStatus(5,0);
		}
		
		if(effect == "csuimin"){
	        if(target.getStatus(6)  > 0){
	            target.setStatus(6,0);
	        }
	        if(target.getStatus(7) > 0){
	            target.setStatus(7,0);
	        }
		}
		
		if(effect == "cmahi"){
	        if(target.getStatus(8)  > 0){
	            target.setStatus(8,0);
	        }
	        if(target.getStatus(9) > 0){
	            target.setStatus(9,0);
	        }
		}
		
		if(effect == "ckonran"){
	        if(target.getStatus(10)  > 0){
	            target.setStatus(10,0);
	        }
	        if(target.getStatus(11) > 0){
	            target.setStatus(11,0);
	        }
		}
		
		if(effect == "cgenei"){
	        if(target.getStatus(12)  > 0){
	            target.setStatus(12,0);
	        }
	        if(target.getStatus(13) > 0){
	            target.setStatus(13,0);
	        }
		}
		
		if(effect == "cjakuka"){
	        if(target.getStatus(14)  > 0){
	            target.setStatus(14,0);
	        }
	        if(target.getStatus(15) > 0){
	            target.setStatus(15,0);
	        }
		}
		
		if(effect == "cnanka"){
	        if(target.getStatus(16)  > 0){
	            target.setStatus(16,0);
	        }
	        if(target.getStatus(17) > 0){
	            target.setStatus(17,0);
	        }
		}
		
		if(effect == "cteinou"){
	        if(target.getStatus(18)  > 0){
	            target.setStatus(18,0);
	        }
	        if(target.getStatus(19) > 0){
	            target.setStatus(19,0);
	        }
		}
		
		if(effect == "cheta"){
	        if(target.getStatus(20)  > 0){
	            target.setStatus(20,0);
	        }
	        if(target.getStatus(21) > 0){
	            target.setStatus(21,0);
	        }
		}
		
		if(effect == "cdonka"){
	        if(target.getStatus(22)  > 0){
	            target.setStatus(22,0);
	        }
	        if(target.getStatus(23) > 0){
	            target.setStatus(23,0);
	        }
		}
		
		if(effect == "csanman"){
	        if(target.getStatus(24)  > 0){
	            target.setStatus(24,0);
	        }
	        if(target.getStatus(25) > 0){
	            target.setStatus(25,0);
	        }
		}
		
		if(effect == "cijou"){
	        // "cijou" clears every positive status from 2 to 25, the whole ailment range.
	        for(int i=2;i<26;i+=1){
	           	if(target.getStatus(i) > 0){
	                target.setStatus(i,0);
	            }
	        }
		}
		
		if(effect == "kyouka1"){
	        int p = 26;
	        // Buff pattern: slot p becomes power only if its value is below power and not
	        // negative, and only when the target's status 1 is 0. For example, 3 becomes 5 at
	        // power 5, while 7 stays 7. A negative value blocks the buff entirely.
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "kyouka2"){
	        int p = 27;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "kouka1"){
	        int p = 28;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "kouka2"){
	        int p = 29;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		
		if(effect == "kakusei1"){
			int p = 30;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "kakusei2"){
	        int p = 31;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "jouzu1"){
	        int p = 32;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "jouzu2"){
	        int p = 33;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		
		if(effect == "kappatsu1"){
			int p = 34;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "kappatsu2"){
	        int p = 35;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "shuchu1"){
	        int p = 36;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "shuchu2"){
	        int p = 37;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		
		if(effect == "teikou1"){
			int p = 38;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "teikou2"){
	        int p = 39;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "fireatri"){
	        int p = 40;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "iceatri"){
	        int p = 41;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "energyatri"){
	        int p = 42;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "dokuatri"){
	        int p = 43;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		
		if(effect == "fireresist"){
	        int p = 44;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "iceresist"){
	        int p = 45;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "energyresist"){
	        int p = 46;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "dokuresist"){
	        int p = 47;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		
		if(effect == "saisei1"){
	        int p = 48;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "saisei2"){
	        int p = 49;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "saisei3"){
	        int p = 50;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		
		if(effect == "chouhatsu"){
	        int p = 51;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		
		if(effect == "bougyo"){
	        int p = 52;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "jouheki"){
	        int p = 53;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "yousai"){
	        int p = 54;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "shadan"){
	        int p = 55;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "hansha"){
	        int p = 56;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "kaihi"){
	        int p = 57;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "mukou"){
	        int p = 58;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "oshikaeshi"){
	        // Slots 59 to 68 hold the counter statuses that queue skills 7000 to 7009 after melee
	        // hits.
	        int p = 59;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "hangeki"){
	        int p = 60;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "kousha"){
	        int p = 61;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "geigeki"){
	        int p = 62;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}

		if(effect == "kiai1"){
	        int p = 63;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "kiai2"){
	        int p = 64;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "rentai1"){
	        int p = 65;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "rentai2"){
	        int p = 66;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "toukon1"){
	        int p = 67;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "toukon2"){
	        int p = 68;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		
		if(effect == "rengeki"){
	        // Buff slots continue at 70; no branch here sets slot 69.
	        int p = 70;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "renbu"){
	        int p = 71;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "ranbu"){
	        int p = 72;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "musou"){
	        int p = 73;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		
		if(effect == "rensa"){
	        int p = 74;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "rinkai"){
	        int p = 75;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "yugou"){
	        int p = 76;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		if(effect == "boucho"){
	        int p = 77;
	        if(target.getStatus(p) < power && target.getStatus(p) > -1 && target.getStatus(1) == 0){
	            target.setStatus(p,power);
	        }
		}
		
		
		
		if(effect == "skyouka"){
			// The song effects set only the user's sing code, 1 to 9. Ailments that cancel songs
			// reset it to 0, and getSinging(1) and getSinging(2) feed the physical damage
			// multiplier.
			user.sing = 1;
		}
		if(effect == "skouka"){
			user.sing = 2;
		}
		if(effect == "skakusei"){
			user.sing = 3;
		}
		if(effect == "sshuchu"){
			user.sing = 4;
		}
		if(effect == "skapatsu"){
			user.sing = 5;
		}
		if(effect == "sgenki"){
			user.sing = 6;
		}
		if(effect == "ssaiki"){
			user.sing = 7;
		}
		if(effect == "sfukkatsu"){
			user.sing = 8;
		}
		if(effect == "siyashi"){
			user.sing = 9;
		}
		
		
		
		// These effects act only on targets whose obj name starts with "karakuri", which requires
		// obj to be at least 8 characters long.
		if(effect == "shuri" &&
			target != null &&
			target.obj.Substring(0,8) == "karakuri"){
			
				// The pet slot is the 9th character of the user's obj name: "WalkChar2" gives slot
				// 2. The heal is DEX × power percent ±10%; if that pet slot is empty, the "ng"
				// sound plays instead.
				int slot = int.Parse(user.obj.Substring(8,1));
	        	if(gmscript.playerData.petData[slot] != null){
					int heal = (int)(user.getDex() * power * 0.01 * Random.Range(0.9f, 1.1f));
					target.incHp(heal);
					result[0] = heal;
					}else{
					gmscript.playSe("ng");
				}
				
		}
		
		if(effect == "kairyo" &&
			target != null && 
			target.obj.Substring(0,8) == "karakuri"){
	        target.setStatus(26,5);
	        target.setStatus(28,5);
		}
		
		if(effect == "jibaku" &&
			target != null && 
			target.obj.Substring(0,8) == "karakuri"){
			
	        // "jibaku" sets the karakuri's HP to 0 and queues skill 3900 with it as user and no
	        // preset targets, on a new instance that continues the battle in this queue's place.
	        UseSkillData[] jibakuskilldata = new UseSkillData[1];
			jibakuskilldata[0] = new UseSkillData();
			jibakuskilldata[0].useskill = DataBase.getSkillDataId("3900");
			jibakuskilldata[0].user = target;
	        jibakuskilldata[0].target = null;
			jibakuskilldata[0].criticalrate = 0;
			isnext = false;
			target.setHp(0);
			GameObject useskillcharge = Instantiate(gmscript.skillPrefab);
			useskillcharge.GetComponent<useScript>().useSkill(jibakuskilldata,true);
		}
		
		if(effect == "karigoya"){
			gmscript.playerData.karigoya = false;
	        gmscript.playBGM("inn",true);
	        gmscript.windowMode = "DgnCmp";
		// Shifts screens from the dungeon to the camp menu. Team members with status 1 at 0 are
		// then restored to full HP and SP.
		gmscript.ShiftScreen(
            new GameObject[]{
				GameObject.Find("Dungeon(Clone)"),GameObject.Find("Screen(Clone)"),GameObject.Find("Team(Clone)")}
            ,30,
            new GameObject[]{gmscript.dungeonPrefab,gmscript.teamPrefab},
            340,
			null,
            new GameObject[]{gmscript.menuCamp},
            0,
			null,
            new GameObject[]{GameObject.Find("MenuList(Clone)"),GameObject.Find("MenuCamp(Clone)")},
            false,
			true);
			for(int i = 0;i<gmscript.playerData.teamData.Length;i++){
				if(gmscript.playerData.teamData[i] != null &&
				gmscript.playerData.teamData[i].getStatus(1) == 0){
				gmscript.playerData.teamData[i].setHp(gmscript.playerData.teamData[i].getMaxHp());
				gmscript.playerData.teamData[i].setSp(gmscript.playerData.teamData[i].getMaxSp());
				}
			}
		}
		
		if(effect == "chousa"){
	        // Opens the research menu on the target. isnext is cleared, so the battle does not
	        // resume when this queue ends.
	        GameObject menuResearch = Instantiate(gmscript.menuResearch);
	        menuResearch.GetComponent<MenuReasearch>().startResearch(target);
			isnext = false;
		}
		
		if(effect == "kantei"){
			// Records the user as judgman, appends "Wim" to the window mode, rebuilds the menu
			// list, removes any camp menu and resets paging to 0.
			gmscript.judgman = user;
			gmscript.windowMode += "Wim";
	        Destroy(GameObject.Find("MenuList(Clone)"));
	        GameObject menulist = Instantiate(gmscript.menuList);
			if(GameObject.Find("MenuCamp(Clone)") != null){
		        Destroy(GameObject.Find("MenuCamp(Clone)"));
			}
	        gmscript.pagemax = 0;
	        gmscript.page = 0;
		}
		
		if(effect == "koutai"){
			// A team-category front-row target moves to the back row, and its object moves down
			// one unit in y to match.
			if(target.cate == 0 && target.pos == 0){
				target.pos = 1;
				GameObject targetObj = GameObject.Find(target.obj);
				Vector3 pos = targetObj.transform.position;
				pos.y -= 1;
				targetObj.transform.position = pos;
			}
		}
		
		if(effect == "upchest"){
			gmscript.playerData.upChestrate = 1;
		}
		if(effect == "upencount"){
			// Both encounter effects store power in downEncount and reset encountcount from
			// gmScript's current encounter rate.
			gmscript.playerData.downEncount = power;
			gmscript.playerData.encountcount = gmscript.getEncountrate();
		}
		if(effect == "downencount"){
			gmscript.playerData.downEncount = power;
			gmscript.playerData.encountcount = gmscript.getEncountrate();
		}
		if(effect == "updrop"){
	        gmscript.playerData.upDroprate = power;
		}
		if(effect == "mimic"){
			// Builds a single-enemy battle from a clone of enemy "0207". Its level is the dungeon
			// drop entry [2] × 4, or (12 + ijigenlevel) × 4 in place 50, so ijigenlevel 3 gives
			// 60. Its HP is set from capa[5].
			int[] drops = DataBase.getDungeonDrop(gmscript.playerData.placeData[0], gmscript.playerData.placeData[1]);
			CharData enemy = DataBase.getEnemyData("0207").getClone();
			enemy.lv = drops[2]*4;
			if(gmscript.playerData.placeData[0] == 50){
				enemy.lv = (12+gmscript.playerData.ijigenlevel)*4;
			}
			enemy.hp = enemy.capa[5];
			CharData[] enemys = new CharData[]{enemy};
	        GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>().setEncount(enemys,"battle",0);
			Destroy(GameObject.Find("Baloon_chest(Clone)"));
	        Destroy(GameObject.Find("MenuChest(Clone)"));
	        Destroy(GameObject.Find("MenuDungeon(Clone)"));
			gmscript.isCommand = true;
		}
		if(effect == "telepo"){
			gmscript.windowMode = "Dgn";
			
			int[] placeData = gmscript.playerData.placeData;
			bool valid = true;
			// Picks random coordinates, 0 to 19 on each axis. In place 50 it uses 5 to 9 instead,
			// or fixes (14,10) when ijigenlevel is a multiple of 5 and at or above ijigenmaxlevel.
			// The loop rerolls only when the pick falls in the excluded rectangle on floor 8 of
			// place 4.
			do{
				valid = true;
				placeData[2] = Random.Range(0,20);
				placeData[3] = Random.Range(0,20);
				if(placeData[0] == 50){
					if(gmscript.playerData.ijigenlevel % 5 == 0 && 
						gmscript.playerData.ijigenlevel >= gmscript.playerData.ijigenmaxlevel){
						placeData[2] = 14;
						placeData[3] = 10;
					}else{
					placeData[2] = Random.Range(5,10);
					placeData[3] = Random.Range(5,10);
					}
				}
				
				if(placeData[0] == 4 && placeData[1] == 8 &&
					placeData[2] > 7 && placeData[2] < 14 && 
					placeData[3] > 6 && placeData[3] < 12){
					valid = false;
					Debug.Log("ラスボスの場所にテレポートしない");
				}
			}while(!valid);
	        
			gmscript.playerData.placeData = placeData;
				gmscript.playSe("teleport");
						gmscript.ShiftScreen(
				new GameObject[]{
					GameObject.Find("Dungeon(Clone)"),
					GameObject.Find("Screen(Clone)"),
					GameObject.Find("Team(Clone)"),
					GameObject.Find("win_text(Clone)")}
				,30,
				new GameObject[]{gmscript.dungeonPrefab,gmscript.teamPrefab},
				20,
				null,
				new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]},
				0,
				null,
				new GameObject[]{GameObject.Find("MenuDungeon(Clone)"),
								GameObject.Find("MenuChest(Clone)")},
				false,
				true);
		}
		if(effect == "fall"){
	        gmscript.windowMode = "Dgn";
			int[] placeData = gmscript.playerData.placeData;
			// "fall" moves to the next floor index of the current place and reloads the dungeon
			// screen.
			placeData[1]++;
			
			gmscript.playerData.placeData = placeData;
				gmscript.playSe("fall");
			gmscript.ShiftScreen(
				new GameObject[]{
					GameObject.Find("Dungeon(Clone)"),
					GameObject.Find("Screen(Clone)"),
					GameObject.Find("Team(Clone)"),
					GameObject.Find("win_text(Clone)"),
					GameObject.Find("fall(Clone)")
				}
				,30,
				new GameObject[]{gmscript.dungeonPrefab,gmscript.teamPrefab},
				20,
				null,
				new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]},
				0,
				null,
				new GameObject[]{GameObject.Find("MenuDungeon(Clone)"),
								GameObject.Find("MenuChest(Clone)")},
				false,
				true);
		}
		if(effect == "kikan"){
			gmscript.windowMode = "Twn";
			// Place -1 marks the town, which the screen shift then loads with the town music and
			// menu.
			gmscript.playerData.placeData = new int[]{-1,0,0,0};
				gmscript.playSe("teleport");
			gmscript.ShiftScreen(
				new GameObject[]{
				GameObject.Find("Dungeon(Clone)"),
				GameObject.Find("Screen(Clone)"),
				GameObject.Find("Team(Clone)")}
				,30,
				new GameObject[]{gmscript.townPrefab},
				20,
				"town",
				new GameObject[]{gmscript.menuTown},
				0,
				null,
				new GameObject[]{GameObject.Find("MenuCamp(Clone)")},
				false,
				true);
		}
		
		if(effect == "ijigen"){
			gmscript.goIjigen(
	        	gmscript.playerData.ijigenmovelevel,3);
		}
		if(effect == "tamago"){
	        // Assigns pet id power to the target and resets its pet level to 1 and experience to
	        // 0.
	        target.pet = power;
	        target.petlv = 1;
	        target.petexp = 0;
		}
		
		if(effect == "tousou"){
			gmscript.playSe("move");
			// The escape turns all four walking characters and passes power to actionEscape.
			// isnext is cleared so the battle's own escape handling takes over.
			GameObject.Find("WalkChar0").GetComponent<walkScript>().turnWalk(2);
			GameObject.Find("WalkChar1").GetComponent<walkScript>().turnWalk(2);
			GameObject.Find("WalkChar2").GetComponent<walkScript>().turnWalk(2);
			GameObject.Find("WalkChar3").GetComponent<walkScript>().turnWalk(2);
			btlScript btlscript = GameObject.Find("Battle(Clone)").GetComponent<btlScript>();
			btlscript.actionEscape(power);
			isnext = false;
		}
		
		if(effect == "king1"){
			// The game is saved before the boss battle starts: one enemy for "king1" and three for
			// "king2".
			gmscript.SavePlayerdata();
	        dgnScript dgnscript = GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>();
	        CharData enemy = DataBase.getEnemyData("1000");
	        CharData[] enemys = new CharData[]{enemy};
	        dgnscript.setEncount(enemys,"battle_boss",-1);
	        Destroy(GameObject.Find("MenuCamp(Clone)"));
		}
		if(effect == "king2"){
			gmscript.SavePlayerdata();
	        dgnScript dgnscript = GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>();
	        CharData enemy1 = DataBase.getEnemyData("1001");
	        CharData enemy2 = DataBase.getEnemyData("1002");
	        CharData enemy3 = DataBase.getEnemyData("1003");
	        CharData[] enemys = new CharData[]{enemy1,enemy2,enemy3};
	        dgnscript.setEncount(enemys,"battle_boss",-1);
	        Destroy(GameObject.Find("MenuCamp(Clone)"));
		}
		
		
		return result;
	}
}
