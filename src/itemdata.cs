/*
 * Describes one item, either master data or an inventory entry, and works out its effective stats
 * each time they are asked for. Each getter adds to the base field a quality bonus, growth from
 * exp measured against getNextExp, and the positive values of each id in modify. Those ids are
 * resolved through DataBase and computed by the same getters. modifyItem and removeItem fill and
 * clear modify slots, the cost methods price those actions by rarity, and getAddAttack merges the
 * added-attack skills of the item and its modifications.
 */
using UnityEngine;

public class ItemData  {
	
	public string id;
	public string[] name;//★
	public string[] unknown;
	public string[] text;
	public string icon;
	/// <summary>
	/// Key stored in a character's eq slot by setArm.
	/// </summary>
	public string bag;//★
	/// <summary>
	/// Owner character id, or "-1" when no one has it equipped.
	/// </summary>
	public string chara;//★
	public int item;//★
	public int exp;//★
	public int quality;//★
	/// <summary>
	/// Slots of modification item ids, where null is an empty slot.
	/// </summary>
	public string[] modify;//★
	public int jg;
	public int rare;
	public int sell;
	public int eve;
	public int chest;
	public int drop;
	public int dungeon;
	public int price;
	public int cons;
	/// <summary>
	/// Slot index the item goes into when equipped.
	/// </summary>
	public int eq;
	public int atri;
	/// <summary>
	/// 1 means two-handed, taking slots 0 and 1.
	/// </summary>
	public int hand;
	public int at;//★
	public int df;//★
	public int itl;//★
	public int tcn;//★
	public int spr;//★
	public int hp;//★
	public int sp;//★
	public int ch;//★
	public int[] craft;
	/// <summary>
	/// "0000" makes the item add nothing in CharData.getAtWeapon.
	/// </summary>
	public string askill;//★
	public int atnum;
	public string uskill;
	public int utarget;
	public int uplace;
	public int[] resist1;
	public int[] resist2;
	public int status;
	/// <summary>
	/// Added-attack skill id merged by getAddAttack; "0000" means none.
	/// </summary>
	public string atadd;
	public int[] job;
	public int sex;


	/// <summary>
	/// Appends "+quality" when quality is above 0, such as "+3".
	/// </summary>
	public string getName(int language) {
		string label=this.name[language];
		if(this.quality>0){
			label+=string.Empty+"+"+this.quality;
		}		
		return label;
	}
	
	//求める言語に基づいた名称を設定する
	public void setName(string name,int language){
		this.name[language]=name;
	}
	
	//名称の個数を求める
	public int getNameLanguageNum(){
		return this.name.Length;
	}
	
	//攻撃力を計算する
	public int getAt(){
		// Id prefixes 10, 11, 12 and 15 gain 2 per quality point.
		int plus=0;
		//武器系なら品質によって+を付加
		if(this.id.Substring(0,2)=="10"
		   ||this.id.Substring(0,2)=="11"
	     || this.id.Substring(0,2) == "12"
		   ||this.id.Substring(0,2)=="15"){
			plus=this.quality*2;
		}
		int growth=0;
		// Growth divides exp by the need in integers, so it adds 20% of the base per full need
		// reached: at 50 with exp 1200 and need 600, the bonus is 50*2*0.2 = 20.
		if(this.exp>0 && this.getNextExp()>0){
			growth=(int)(this.at*(this.exp/this.getNextExp())*0.2f);
		}
		int mods=0;
		// Only positive values from modification items count; negatives are ignored.
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).getAt()>0){
				mods+=DataBase.getItemDataId(this.modify[i]).getAt();
			}
		}
		return this.at+plus+growth+mods;
	}
	
	//直接的には攻撃力を増減しない
	public void setAt(int at){
		this.at=at;
	}
	
	//防御力を計算する
	public int getDf(){
		int plus=0;
		//防具系なら品質によって+を付加
		if(this.id.Substring(0,2)=="20"
		   ||this.id.Substring(0,2)=="30"){
			plus=this.quality*2;
		}
		int growth=0;
		if(this.exp>0 && this.getNextExp()>0){
			growth=(int)(this.df*(this.exp/this.getNextExp())*0.2f);
		}
		int mods=0;
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).getDf()>0){
				mods+=DataBase.getItemDataId(this.modify[i]).getDf();
			}
		}
		return this.df+plus+growth+mods;
	}
	
	//直接的には変更不可能
	public void setDf(int df){
		this.df=df;
	}
	
	//知性を計算する
	public int getItl(){
		int plus=0;
		//アイテム系なら品質によって+を付加
		if(this.id.Substring(0,2)=="16"){			
			plus=this.quality*2;
		}
		
		int growth=0;
		if(this.exp>0 && this.getNextExp()>0){
			growth=(int)(this.itl*(this.exp/this.getNextExp())*0.2f);
		}
		int mods=0;
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).getItl()>0){
				mods+=DataBase.getItemDataId(this.modify[i]).getItl();
			}
		}
		return this.itl+plus+growth+mods;
	}
	
	//直接的には変更不可能
	public void setItl(int itl){
		this.itl=itl;
	}
	
	//技巧を計算する
	public int getTcn(){
		// No quality bonus; growth and modifications work as in getAt.
		int growth=0;
		if(this.exp>0 && this.getNextExp()>0){
			growth=(int)(this.tcn*(this.exp/this.getNextExp())*0.2f);
		}
		int mods=0;
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).getTcn()>0){
				mods+=DataBase.getItemDataId(this.modify[i]).getTcn();
			}
		}
		return this.tcn+growth+mods;
	}
	
	//直接的には変更不可能
	public void setTcn(int tcn){
		this.tcn=tcn;
	}
	
	//感性を計算する
	public int getSpr(){
		int growth=0;
		if(this.exp>0 && this.getNextExp()>0){
			growth=(int)(this.spr*(this.exp/this.getNextExp())*0.2f);
		}
		int mods=0;
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).getSpr()>0){
				mods+=DataBase.getItemDataId(this.modify[i]).getSpr();
			}
		}
		return this.spr+growth+mods;
	}
	
	//直接的には変更不可能
	public void setSpr(int spr){
		this.spr=spr;
	}
	
	//魅力を計算する
	public int getCh(){
		int growth=0;
		if(this.exp>0 && this.getNextExp()>0){
			growth=(int)(this.ch*(this.exp/this.getNextExp())*0.2f);
		}
		int mods=0;
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).getCh()>0){
				mods+=DataBase.getItemDataId(this.modify[i]).getCh();
			}
		}
		return this.ch+growth+mods;
	}
	
	//直接的には変更不可能
	public void setCh(int ch){
		this.ch=ch;
	}
	
	//HPを計算
	public int getHp(){
		// HP and SP get neither quality nor growth, only the base plus positive modification
		// values.
		int mods=0;
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).getHp()>0){
				mods+=DataBase.getItemDataId(this.modify[i]).getHp();
			}
		}
		return this.hp+mods;
	}
	
	//直接的には変更不可能
	public void setHp(int hp){
		this.hp=hp;
	}
	
	//SPを計算
	public int getSp(){
		int mods=0;
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).getSp()>0){
				mods+=DataBase.getItemDataId(this.modify[i]).getSp();
			}
		}
		return this.sp+mods;
	}
	
	//直接的には変更不可能
	public void setSp(int sp){
		this.sp=sp;
	}
	
	//属性を取得
	public int getAtribute(){
		return this.atri;
	}
	
	//耐性を計算する。
	public int getResist1(int no){
		// Base resistance plus the positive values of each modification.
		int resist=this.resist1[no];
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).getResist1(no)>0){
				resist+=DataBase.getItemDataId(this.modify[i]).getResist1(no);
			}
		}
		return resist;
	}

	public int getResist2(int no){
		int resist=this.resist2[no];
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).getResist2(no)>0){
				resist+=DataBase.getItemDataId(this.modify[i]).getResist2(no);
			}
		}
		return resist;
	}
	
	//攻撃回数を計算
	public int getAtnum(){
		// Modification items add their raw atnum field.
		int count=this.atnum;
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null && DataBase.getItemDataId(this.modify[i]).atnum>0){
				count+=DataBase.getItemDataId(this.modify[i]).atnum;
			}
		}
		return count;
	}
	
	//次のレベルまでの経験値を求める
	public int getNextExp(){
		int need=0;
		// Rarity 0 gives 0, which turns growth off in every stat getter; rarity 2 needs
		// 2*2*400+200 = 1800.
		if(this.rare>0){
			need=this.rare * this.rare * 400 + 200;
		}
		return need;
	}
	
	//改良に必要なルビーの数を求める
	public int getModifyCost(ItemData material){
        // Rarity squared times 100 for both items: rare 3 with a rare 1 material costs 900+100 =
        // 1000.
        return this.rare * this.rare * 100 + material.rare * material.rare * 100;
	}
	
	//追加改良に必要なルビーの数を求める
	public int getRemoveCost(ItemData material){
        // One tenth of the modify cost for the same pair.
        return this.rare * this.rare * 10 + material.rare * material.rare * 10;
	}

	//抽出に必要なルビーの数を求める
	public int getExtractCost(ItemData additem){
		// The incoming item's cost plus the cost of every filled modification slot.
		int cost=additem.rare*additem.rare*100;
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null){
				ItemData item=DataBase.getItemDataId(this.modify[i]);
				cost+=item.rare*item.rare*100;
			}
		}
		return cost;
	}
	
	
	//改良する

	public void modifyItem(ItemData material){
		
		//改良の抽出
		for(int i=0;i<this.modify.Length;i++){
			// Takes the first empty slot; when all are full the material is not stored, yet the
			// attribute is still overwritten below.
			if(this.modify[i]==null){
				this.modify[i]=material.id;
				break;
			}
		}
		
		//属性で書き換える
		if(material.atri!=-1){
			this.atri=material.atri;
		}
	}
	
	
	//追加改良の抽出
	public void removeItem(string id){
		
		ItemData catchData=DataBase.getItemDataId(id);
		//改良の抽出
		for(int i=this.modify.Length-1;i>=0;i--){
			if(this.modify[i]!=null && this.modify[i]==id){
				
				this.modify[i]=null;
				break;
			}
		}
		
		//属性で書き換える
		if(catchData.atri!=-1){
			this.atri=0;
		}
	}
	
	public SkillData[] getAddAttack(){
		int sum=0;
		// Up to 15 ids: index 0 is the item's own atadd, then one per filled modification slot.
		string[] ido=new string[15];
		SkillData[] att=new SkillData[15];
		ido[sum]=this.atadd;
		sum++;
		for(int i=0;i<this.modify.Length;i++){
			if(this.modify[i]!=null){
				ido[sum]=DataBase.getItemDataId(this.modify[i]).atadd;
				sum++;
			}
		}
		sum=0;
		for(int i=0;i<ido.Length;i++){
			int power0=0;
			int power1=0;
			int merged=0;
			// Each remaining id leads a group of every id that shares its first three characters,
			// itself included. Members are nulled so they are not grouped again. Their powers are
			// summed and raised 10% per member, so 10 and 20 in one group give 30*1.2 = 36.
			if(ido[i]!=null && ido[i]!="0000"){
				string temp=ido[i];
				for(int k=0;k<ido.Length;k++){
					if(ido[k]!=null){
						if(temp.Substring(0,3)==ido[k].Substring(0,3)){
							power0+=DataBase.getSkillDataId(ido[k]).power[0];
							power1+=DataBase.getSkillDataId(ido[k]).power[1];
							merged++;
							ido[k]=null;
						}
					}
				}
				// The group's record is the skill found for the leader id, and its power values
				// are overwritten with the merged totals.
				att[sum]=DataBase.getSkillDataId(temp);
				att[sum].power[0]= (int)(power0 * (1f + merged * 0.1f));
				att[sum].power[1]= (int)(power1 * (1f + merged * 0.1f));
				sum++;
				
			}
		}
		sum=0;
		// Each merged skill is then repeated num times in the result, so num 2 gives two entries
		// pointing to the same record.
		for(int i=0;i<att.Length;i++){
			if(att[i]!=null){
				sum+=att[i].num;
			}
		}
		SkillData[] att2=new SkillData[sum];
		sum=0;
		
		for(int i=0;i<att.Length;i++){
			if(att[i]!=null){
				for(int k=0;k<att[i].num;k++){
					att2[sum]=att[i];
					sum++;
				}
				
			}
		}
		return att2;
		
	}

	/**
	 * アイテムのクローンを生成する
	 */
	public ItemData getClone(){
		// A round trip through LitJson builds a new object from the serialized public fields.
		string jsonData=LitJson.JsonMapper.ToJson(this);
		return LitJson.JsonMapper.ToObject<ItemData>(jsonData);
	}
}
