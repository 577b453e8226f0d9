/*
 * Models one combatant and works out its battle stats each time they are asked for, not storing
 * them. Each stat getter starts from getCapa, which scales either the job's base values or the
 * capa array by level. It then adds what the items in the four eq slots contribute, as resolved by
 * getEquipmentData, and some getters apply multipliers from the status array and from songs sung
 * on the same side. Category 0 characters resolve equipment through the player's inventory and
 * change item ownership when equipping; other categories read master data. Many methods look up
 * the GameManager object on every call, so that scene object and its playerData must exist.
 */
using UnityEngine;

public class CharData  {
	
	public string id;//★
	public string obj;
	public int boss;
	/// <summary>
	/// Category: 0 takes base stats from job data and items from the player inventory; 1 and 2 take
	/// base stats from capa and items from master data. For songs, 1 reads enemyData while 0 and 2
	/// read teamData.
	/// </summary>
	public int cate;//★
	public string[] name;//★
	public int sex;//★
	public int []group;
	public string img;	
	public int size;
	public int height;
	public int herd;//★
	public int job;//★
	public int lv;//★
	public int charexp;//★
	/// <summary>
	/// Indexed by job number; createNewchar sizes it to 13, with index 0 at 0 and every other job
	/// at 1.
	/// </summary>
	public int[] joblv;//★
	public int []jobexp;

	/// <summary>
	/// Set by upLevel to 1 when its last call raised the level, otherwise 0.
	/// </summary>
	public int lvupinfo1;
	/// <summary>
	/// Set by upJobLevel: one point for a job level gain plus one for a newly learned skill, so 0
	/// to 2.
	/// </summary>
	public int lvupinfo2;
	/// <summary>
	/// Four slot keys, each passed to an item lookup; disArm resets slot i to the text of i.
	/// </summary>
	public string[] eq;//★
	public int hp;//★
	public int sp;//★
	public int renzoku;
	public string preskill;
	/// <summary>
	/// Base values that getCapa reads for categories 1 and 2 and that getGold and getExp sum;
	/// indices 0 to 6.
	/// </summary>
	public int []capa;
	public int []resist1;
	public int []resist2;
	public int []resist3;
	/// <summary>
	/// Effect counters where nonzero means active: 18 to 25 lower and 30 to 37 raise itl, dex and
	/// spr in their getters, and 44 to 47 add resistance.
	/// </summary>
	public int []status;
	/// <summary>
	/// Compared by getSinging across the whole side, so one member with sing equal to a song number
	/// turns that song's bonus on for every member.
	/// </summary>
	public int sing;
	public int pet;//★
	public int petlv;//★
	public int petexp;//★
	public CharData petmaster;
	public int pos;
	public int ap;
	public string[] skill;//★
	/// <summary>
	/// Six equipped skill ids, where "0000" is an empty slot; getAtWeapon, getDf and the resist
	/// getters look in this list for passive bonuses.
	/// </summary>
	public string[] setskill;//★
	public int []cooltime;
	public int []rateskill1;
	public int []rateskill2;
	public int []rateskill3;
	public int gold;
	public int exp;
	public string []drop;
	public int escape;

	//プレイヤーの作成
	public void createNewchar(string id,string name, int sex,int job){
		this.id=id;
		this.obj=string.Empty;
		this.cate=0;
		this.name=new string[]{name,name};
		this.sex=sex;
		this.size=0;
		this.height=0;
		this.herd=0;
		this.job=job;
		this.lv=1;
		this.charexp=0;
		this.joblv=new int[13]{0,1,1,1,1,1,1,1,1,1,1,1,1};
		jobexp=new int[13];
		this.lvupinfo1=0;
		this.lvupinfo2=0;
		this.eq=new string[4]{"0","1","2","3"};
		// Must follow the assignments of job and eq, because max HP adds the job base from getCapa
		// and each equipped item's HP, looked up in the player inventory since cate is 0.
		this.hp=this.getMaxHp();
		this.sp=this.getMaxSp();
		this.renzoku=0;
		this.capa=null;
		this.sing=0;
		this.pet=-1;
		this.petlv=0;
		this.petexp=0;
		this.petmaster=null;
		this.pos=-1;
		this.ap=0;
		this.resist1=new int[5];
		this.resist2=new int[6];
		this.resist3=new int[5];
		this.status=new int[78];
		for(int r=0;r<this.status.Length;r++){
			this.status[r]=0;
		}
		sing=0;
		skill=new string[300];
		setskill=new string[]{"0000","0000","0000","0000","0000","0000"};		
		cooltime=null;
		rateskill1=null;
		rateskill2=null;
		rateskill3=null;
		gold=0;
		exp=0;
		drop=null;
		int count=0;
		// Grants every skill whose requirement for this job is 1: each goes into skill, and only
		// the first six also go into setskill.
		for(int k=0;k<DataBase.skillData.Length;k++){
			if(DataBase.skillData[k].job[this.job]==1){
				if(count<6){
					setskill[count]=DataBase.skillData[k].id;
				}			
				skill[count]=DataBase.skillData[k].id;
				count++;
			}
		}
	}

	public int upLevel(){
		lvupinfo1=0;
		bool leveled=false;
		//レベルアップ
		while(this.charexp>=getNextExp()){
			this.charexp-=getNextExp();
			if(this.lv<50){
				this.lv++;
				leveled=true;				
			}
		}
		// One point however many levels were gained.
		if(leveled){
			lvupinfo1++;
		}
		return lvupinfo1;
	}

	public int upJobLevel(){
		lvupinfo2=0;
		bool leveled=false;
		bool learned=false;
		//レベルアップ
		while(this.jobexp[this.job]>=getNextJobExp()){
			this.jobexp[this.job]-=getNextJobExp();
			if(this.joblv[this.job]<50){
				this.joblv[this.job]++;
				leveled=true;
			}
			if(this.getNewskill(0)){
				learned=true;
			}
		}
		// Result is 0 to 2: one for any level gained, one for any skill learned.
		if(leveled){
			lvupinfo2++;
		}
		if(learned){
			lvupinfo2++;
		}
		return lvupinfo2;
	}

	//スキルを更新する。戻り値は新規スキルの有無
	public bool getNewskill(int mode){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		bool learned=false;
		for(int k=0;k<DataBase.skillData.Length;k++){
			// && binds tighter than ||, so mode 1 takes every skill, while mode 0 takes skills
			// whose requirement for this job is nonzero and at most the current job level.
			if (DataBase.skillData[k].job[this.job] > 0 && DataBase.skillData[k].job[this.job] <= this.joblv[this.job] || mode==1) {
				bool known=false;
				// Ids already known are skipped, so repeated calls add no duplicates.
				for(int i=0;i<skill.Length;i++){
					if(skill[i]==DataBase.skillData[k].id){
						known=true;
					}
				}
				if(!known){
					bool placed=false;
					// A new id goes into the first empty slot; when none is left, that skill is
					// not stored and does not set learned.
					for(int i=0;i<skill.Length;i++){
						if(skill[i]==null && !placed){
							skill[i]=DataBase.skillData[k].id;
							placed=true;
							learned=true;
						}
					}
				}
			}			
		}
		// The game manager reorders the skill list on every call, even when nothing was learned.
		gm.sortSkillData(skill);
		return learned;

	}

	public int getLv(){
		return this.lv;
	}

	/// <summary>
	/// Returns text: empty when pet is -1, otherwise the pet level as a string.
	/// </summary>
	public string getPetLv(){
		if(this.pet==-1){
			return string.Empty;
		}
		return string.Empty+this.petlv;
	}

	public int getJobLv(){
		return this.joblv[this.job];
	}

	//次のレベルまでの経験値を求める
	public int getNextExp(){
        return this.lv * this.lv * 10 + 40;
	}

	//次のレベルまでの職業経験値を求める
	public int getNextJobExp(){
        // Scales the character formula by the job's lvdif percent, then truncates: joblv 3 with
        // lvdif 150 gives (90+40)*1.5 = 195.
        return (int)((this.joblv[this.job] * this.joblv[this.job] * 10 + 40) * DataBase.jobData[this.job].lvdif * 0.01);
	}

	//基礎能力値
	public int getCapa(int no){
		// Indices 0 to 4 follow the job fields str, vit, itl, dex and spr; 5 is max HP and 6 max
		// SP. Category 0 scales the job base by 1 plus 10% per level: str 12 at lv 5 gives
		// floor(12*1.5) = 18.
		if(this.cate==0){
			if(no==0){return Mathf.FloorToInt(DataBase.jobData[this.job].str*(1f+this.getLv()*0.1f));}
			if(no==1){return Mathf.FloorToInt(DataBase.jobData[this.job].vit*(1f+this.getLv()*0.1f));}
			if(no==2){return Mathf.FloorToInt(DataBase.jobData[this.job].itl*(1f+this.getLv()*0.1f));}
			if(no==3){return Mathf.FloorToInt(DataBase.jobData[this.job].dex*(1f+this.getLv()*0.1f));}
			if(no==4){return Mathf.FloorToInt(DataBase.jobData[this.job].spr*(1f+this.getLv()*0.1f));}
			// HP for category 0 is vit times 3, or times 4 for job 3.
			if(no==5){
				if(this.job==3){
					return Mathf.FloorToInt(DataBase.jobData[this.job].vit*4f*(1f+this.getLv()*0.1f));
				}else{
					return Mathf.FloorToInt(DataBase.jobData[this.job].vit*3f*(1f+this.getLv()*0.1f));
				}
			}
			if(no==6){return Mathf.FloorToInt(DataBase.jobData[this.job].itl*(1f+this.getLv()*0.1f));}
		}
		// Categories 1 and 2 grow each capa index at its own rate per level, from 10% up to 30%
		// for index 1.
		if(this.cate==1||this.cate==2){
			if(no==0){return Mathf.FloorToInt(this.capa[0]*(1f+this.getLv()*0.17f));}
			if(no==1){return Mathf.FloorToInt(this.capa[1]*(1f+this.getLv()*0.3f));}
			if(no==2){return Mathf.FloorToInt(this.capa[2]*(1f+this.getLv()*0.15f));}
			if(no==3){return Mathf.FloorToInt(this.capa[3]*(1f+this.getLv()*0.2f));}
			if(no==4){return Mathf.FloorToInt(this.capa[4]*(1f+this.getLv()*0.15f));}
			if(no==5){return Mathf.FloorToInt(this.capa[5]*(1f+this.getLv()*0.2f));}
			if(no==6){return Mathf.FloorToInt(this.capa[6]*(1f+this.getLv()*0.1f));}
		}
		// Any other category or index yields 0.
		return 0;

	}

	//装備している武器防具データを取得
	public ItemData getEquipmentData(int no){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		// Player slot keys are looked up in the player's inventory; categories 1 and 2 use master
		// item data.
		if(this.cate==0){return gm.playerData.getItemDataId(this.eq[no] );}
		if(this.cate==1){return DataBase.getItemDataId(this.eq[no]);}
		if(this.cate==2){return DataBase.getItemDataId(this.eq[no]);}
		return null;
	}

	/**
	 * 演奏情報を取得する
	 */
	public bool getSinging(int no){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		bool rt =false;
		// Categories 0 and 2 check the team list and 1 the enemy list; any other category checks
		// an empty array and returns false.
		CharData[] data=new CharData[0];
		if(this.cate==0){
			data=gm.playerData.teamData;
		}else if(this.cate==1){
			data=gm.playerData.enemyData;
		}else if(this.cate==2){
			data=gm.playerData.teamData;
		}
		for(int k=0;k<data.Length;k++){
			// Null members are skipped, and one match is enough.
			if(data[k]!=null && data[k].sing==no ){
				rt = true;
			}
		}
		return rt;
		
	}
	
	//武力を算出
	public int getStr(){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		int str=this.getCapa(0);
		// Only items whose id starts with "4" add their attack here.
		for(int i=0;i<this.eq.Length;i++){
			ItemData arm=this.getEquipmentData(i);
			if(arm.id.Substring(0,1)=="4"){
				str+=arm.getAt();
			}
		}

		return str;
	}

	//頑丈を算出
	public int getVit(){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		int vit=this.getCapa(1);
		for(int i=0;i<this.eq.Length;i++){
			ItemData arm=this.getEquipmentData(i);
			// The same "4" items add their defence to vit; getDf skips them, so that defence is
			// counted only once.
			if(arm.id.Substring(0,1)=="4"){
				vit+=arm.getDf();
			}
		}
		return vit;
	}
	
	//精神を算出
	public int getItl(){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		int itl=this.getCapa(2);
		for(int i=0;i<this.eq.Length;i++){
			ItemData arm=this.getEquipmentData(i);
			itl+=arm.getItl();
		}
		// The multiplier starts at 1: status 18 and 19 take away 0.5 and 1, status 30 and 31 add
		// 0.5 and 1, song 3 adds 0.5, and the result is floored at 0. With a base of 40 and both
		// 19 and 30 active, the result is 40*0.5 = 20.
		float rate=1;
		
		if(this.status[18]!=0){rate-=0.5f;}
		if(this.status[19]!=0){rate-=1f;}
		
		//歌での強化調整
		if(this.status[30]!=0){rate+=0.5f;}
		if(this.status[31]!=0){rate+=1f;}
		if(this.getSinging(3)){rate+=0.5f;}
		if(rate<0){rate=0;}
		itl=(int)(itl*rate);
		return itl;
	}
	
	//技術を算出
	public int getDex(){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		int dex=this.getCapa(3);
		for(int i=0;i<this.eq.Length;i++){
			ItemData arm=this.getEquipmentData(i);
			dex+=arm.getTcn();
		}
		float rate=1;
		
		// Status 24 and 25 count against both dex and spr, just as 36 and 37 count for both; song
		// 4 adds a full 1.
		if(this.status[20]!=0||this.status[24]!=0){rate-=0.5f;}
		if(this.status[21]!=0||this.status[25]!=0){rate-=1f;}
		
		//歌での強化調整
		if(this.status[32]!=0||this.status[36]!=0){rate+=0.5f;}
		if(this.status[33]!=0||this.status[37]!=0){rate+=1f;}
		if(this.getSinging(4)){rate+=1f;}
		if(rate<0){rate=0;}
		dex=(int)(dex*rate);
		return dex;
	}

	//知力を算出
	public int getSpr(){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		int spr=this.getCapa(4);
		for(int i=0;i<this.eq.Length;i++){
			ItemData arm=this.getEquipmentData(i);
			spr+=arm.getSpr();
		}
		float rate=1;
		
		if(this.status[22]!=0||this.status[24]!=0){rate-=0.5f;}
		if(this.status[23]!=0||this.status[25]!=0){rate-=1f;}
		
		//歌での強化調整
		if(this.status[34]!=0||this.status[36]!=0){rate+=0.5f;}
		if(this.status[35]!=0||this.status[37]!=0){rate+=1f;}
		// Song 5 adds a full 1 here.
		if(this.getSinging(5)){rate+=1f;}
		if(rate<0){rate=0;}
		spr=(int)(spr*rate);
		return spr;
	}
	
	//総HPを算出
	public int getMaxHp(){
		// Capa index 5 plus each slot's item HP; no status modifier applies.
		int maxhp=this.getCapa(5);
		for(int i=0;i<this.eq.Length;i++){
			ItemData arm=this.getEquipmentData(i);
			maxhp+=arm.getHp();
		}
		return maxhp;
	}

	//現在のHPを算出
	public int getHp(){
		// Reading HP also clamps the stored value down to the current maximum, so hp drops on the
		// next read after the maximum falls.
		if(this.hp>this.getMaxHp()){
			this.hp=this.getMaxHp();
		}
		return this.hp;
	}

	//HPを設定する
	public void setHp(int hp){
		// Stored as given; getHp trims only values above the maximum.
		this.hp=hp;
	}

	//HPを増減させる
	public void incHp(int cp){
		// The result stays between 0 and the current maximum.
		this.hp+=cp;
		if(this.hp>this.getMaxHp()){
			this.hp=this.getMaxHp();
		}
		if(this.hp<0){
			this.hp=0;
        }
    }
	
	//総SPを算出
	public int getMaxSp(){
		
		// Capa index 6 plus each slot's item SP.
		int maxsp=this.getCapa(6);
		for(int i=0;i<this.eq.Length;i++){
			ItemData arm=this.getEquipmentData(i);
			maxsp+=arm.getSp();
		}
		
		return maxsp;
	}
	
	//現在のSPを算出
	public int getSp(){
		if(this.sp>this.getMaxSp()){
			this.sp=this.getMaxSp();
		}
		return this.sp;
	}
	
	//SPを設定
	public void setSp(int sp){
		this.sp=sp;
	}

	//SPを増減させる
	public void incSp(int cp){
		this.sp+=cp;
		if(this.sp>this.getMaxSp()){
			this.sp=this.getMaxSp();
		}
		if(this.sp<0){
			this.sp=0;
        }
    }
	
	public int getAtWeapon(int equipno){
		int str=0;
		ItemData arm=this.getEquipmentData(equipno);
		int at=0;
		//服はスルー
		if(arm.askill!="0000"){
			// str is added once per attacking slot, so getAt counts it once for each such slot.
			str=this.getStr();
			at=arm.getAt();
			
			//武器追加攻撃
			
			string ido1=string.Empty;
			string ido2=string.Empty;
			// Id prefixes 11, 12 and 15 each pair with two passive skills whose power[0] is added
			// to attack when they sit in setskill; other prefixes get no bonus.
			if(arm.id.Substring(0,2)=="11"){
				ido1="1001";
				ido2="1002";
			}
			if(arm.id.Substring(0,2)=="12"){
				ido1="1201";
				ido2="1202";
			}
			if(arm.id.Substring(0,2)=="15"){
				ido1="1301";
				ido2="1302";
			}
			
			bool isset1=false;
			bool isset2=false;
			for(int i=0;i<this.setskill.Length;i++){
				if(ido1==this.setskill[i]){
					isset1=true;
				}
				if(ido2==this.setskill[i]){
					isset2=true;
				}
			}
			
			int add=0;
			if(isset1){
				add+=DataBase.getSkillDataId(ido1).power[0];
			}
			if(isset2){
				add+=DataBase.getSkillDataId(ido2).power[0];
			}
			at+=add;
		}

		
		return str+at;
	}
	
	//攻撃力を算出
	public int getAt(){
		// Sum of getAtWeapon over every slot.
		int sum=0;
		for(int k=0;k<this.eq.Length;k++){
			sum+=this.getAtWeapon(k);
		}
		return sum;
	}
	
	
	//防御力を算出   
	public int getDf(){
		// vit already holds the defence of "4" items, so those are skipped here and every other
		// item adds its defence.
		int vit=this.getVit();
		int df=0;
		for(int i=0;i<this.eq.Length;i++){
			ItemData arm=this.getEquipmentData(i);
			if(arm.id.Substring(0,1)!="4"){
				df+=arm.getDf();
				//防御品追加効果
				//防具の歌演出
				if(arm.id.Substring(0,1)=="3"){
					string ido1="1101";
					string ido2="1102";
					
					bool isset1=false;
					bool isset2=false;
					for(int k=0;k<this.setskill.Length;k++){
						if(ido1==this.setskill[k]){
							isset1=true;
						}
						if(ido2==this.setskill[k]){
							isset2=true;
						}
					}
					
					int add=0;
					if(isset1){
						add+=DataBase.getSkillDataId(ido1).power[0];
					}
					if(isset2){
						add+=DataBase.getSkillDataId(ido2).power[0];
					}
					df+=add;
				}
				
			}
		}
		return vit+df;
	}
	
	//耐性値を算出
	public int getResist1(int no){		
		int resist=0;

		for(int i=0;i<this.eq.Length;i++){
			ItemData arm=this.getEquipmentData(i);
			// Each item's resistance, plus the same 1101/1102 bonus that getDf gives to "3" items.
			resist+=arm.getResist1(no);
			//防具の歌演出
			if(arm.id.Substring(0,1)=="3"){
				string ido1="1101";
				string ido2="1102";
				
				bool isset1=false;
				bool isset2=false;
				for(int k=0;k<this.setskill.Length;k++){
					if(ido1==this.setskill[k]){
						isset1=true;
					}
					if(ido2==this.setskill[k]){
						isset2=true;
					}
				}
				
				int add=0;
				if(isset1){
					add+=DataBase.getSkillDataId(ido1).power[0];
				}
				if(isset2){
					add+=DataBase.getSkillDataId(ido2).power[0];
				}
				resist+=add;
			}
			
		}		
		// The character's own base value is added, then job 2 adds 10.
		resist+=this.resist1[no];
		
		if(this.job==2){
			resist+=10;//オフェンサーは状態異常に強い	
		}
		// getStatus returns -1 for the zone's status number, and that also counts as active here.
		if(no==1 && this.getStatus(44)!=0){
            resist += 50;
		}
		if(no==2 && this.getStatus(45)!=0){
			resist+=50;
		}
		if(no==3 && this.getStatus(46)!=0){
			resist+=50;
		}
		if(no==4 && this.getStatus(47)!=0){
			resist+=50;
		}
		// Capped at 100 with no lower bound.
		if(resist>100){
            resist = 100;
		}

		return resist;

	}
	public int getResist2(int no){		
		int resist=0;

		for(int i=0;i<this.eq.Length;i++){
			ItemData arm=this.getEquipmentData(i);
			resist+=arm.getResist2(no);
			//防具の歌演出
			if(arm.id.Substring(0,1)=="3"){
				string ido1="1101";
				string ido2="1102";
				
				bool isset1=false;
				bool isset2=false;
				for(int k=0;k<this.setskill.Length;k++){
					if(ido1==this.setskill[k]){
						isset1=true;
					}
					if(ido2==this.setskill[k]){
						isset2=true;
					}
				}
				
				int add=0;
				if(isset1){
					add+=DataBase.getSkillDataId(ido1).power[0];
				}
				if(isset2){
					add+=DataBase.getSkillDataId(ido2).power[0];
				}
				resist+=add;
			}
			
		}		
		resist+=this.resist2[no];
		// Job 2 adds 20 here, and no status bonus applies before the cap of 100.
		if(this.job==2){
			resist+=20;//オフェンサーは状態異常に強い	
		}
		if(resist>100){
			resist=100;
		}
		return resist;
	}

	public int getResist3(int no){
		// Always 0.
		return 0;
	}
	
	//一時的なステータスを取得
	public int getStatus(int no){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		int value=this.status[no];
		// When playerData.zonestatus equals no, -1 replaces the stored value; setStatus writes the
		// raw array and is unaffected.
		if(gm.playerData.zonestatus==no){
			value=-1;
		}
		return value;
	}
	
	public void setStatus(int no,int value){
		this.status[no]=value;
	}

	//防具の装備
	public void setArm(ItemData itemdata){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		//装備していたデータを解除する
		
		ItemData target=this.getEquipmentData(itemdata.eq);

		//所有者の解除
		if(itemdata.hand==1){
			if(gm.playerData.getItemDataId(this.eq[0]).id.Substring(0,2)!="00"){
				gm.playerData.getItemDataId(this.eq[0]).chara="-1";
			}			
			if(gm.playerData.getItemDataId(this.eq[1]).id.Substring(0,2)!="00"){
				gm.playerData.getItemDataId(this.eq[1]).chara="-1";
			}			
		}else{
			target.chara="-1";
		}
		
		//両手持ちの武器を装備中なら、それを解除する
		if(itemdata.eq==1 && gm.playerData.getItemDataId(this.eq[0]).hand==1){
			gm.playerData.getItemDataId(this.eq[0]).chara="-1";
			this.eq[0]="0";
		}
		
		//所有者を自身に更新
		if(itemdata.id.Substring(0,2)!="00"){
			itemdata.chara=this.id;
		}
		
		//防具情報を書き換える
		if(itemdata.hand==1){
			this.eq[0]=itemdata.bag;
			this.eq[1]="1";
		}else{
			this.eq[itemdata.eq]=itemdata.bag;
		}
	}
	
	//防具を全解除
	public void disArm(){
		gmScript gm=GameObject.Find("GameManager").GetComponent<gmScript>();
		// Every slot's item loses its owner, and slot i goes back to the text of i, the same
		// values createNewchar starts from.
		for(int i=0;i<this.eq.Length;i++){
			gm.playerData.getItemDataId(this.eq[i]).chara="-1";
			this.eq[i]=string.Empty+i;
		}
		
	}
	
	//ドロップ、お金の期待値の算出
	public int getGold(){
		// Needs capa to be set, as it is for categories 1 and 2. With lv 4: 16/2 = 8, a capa sum
		// of 300 adds 10, two filled setskill slots scale 18 by 1.2 to 21, and (21+10)/gold with
		// gold 2 gives 15.
		float lvsq=this.getLv()*this.getLv();
		float capasum=0;
		for(int i=0;i<this.capa.Length;i++){
			capasum=capasum+this.capa[i];
		}
		float skillnum=0;
		for(int k=0;k<this.setskill.Length;k++){
			if(this.setskill[k]!="0000"){
				skillnum=skillnum+1;
			}
		}
		int rt= (int)((lvsq/2f+capasum/30f)*(1+skillnum*0.1f));
		return (rt+10)/this.gold;
	}
	/// <summary>
	/// Same estimate as getGold, divided by exp instead.
	/// </summary>
	public int getExp(){
		float lvsq=this.getLv()*this.getLv();
		float capasum=0;
		for(int i=0;i<this.capa.Length;i++){
			capasum=capasum+this.capa[i];
		}
		float skillnum=0;
		for(int k=0;k<this.setskill.Length;k++){
			if(this.setskill[k]!="0000"){
				skillnum=skillnum+1;
			}
		}
		int rt= (int)((lvsq/2f+capasum/30f)*(1+skillnum*0.1f));
		return (rt+10)/this.exp;
	}

	/**
	 * キャラのクローンを生成する
	 */
	public CharData getClone(){
		// A round trip through LitJson builds a new object from the serialized public fields.
		string jsonData=LitJson.JsonMapper.ToJson(this);
		return LitJson.JsonMapper.ToObject<CharData>(jsonData);
	}

}
