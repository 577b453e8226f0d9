/*
 * Describes one skill; getClone copies it through a LitJson round trip.
 */
using UnityEngine;

public class SkillData {
	public string id;
	public string[] name;
	public string[] text;
	public int icon;
	public int useref;
	public int usertp;
	public int targetef;
	public int targettp;
	public int se;
	public int user;
	public int cat;
	public int far;
	public int atri;
	public int arm;
	public int target;
	/// <summary>
	/// Number of times the skill repeats in ItemData.getAddAttack's result.
	/// </summary>
	public int num;
	public string[] effect;
	/// <summary>
	/// Both power values are summed when added attacks merge; power[0] also serves as the passive
	/// bonus to attack, defence and resistance.
	/// </summary>
	public int[] power;
	public int hp;
	public int sp;
	public int ct;
	/// <summary>
	/// Per job, the job level that unlocks the skill, where 0 means the job never learns it.
	/// </summary>
	public int[] job;
	public int[] need;
	public int[] reject;
	public int item;

	/**
	 * スキルのクローンを生成する
	 */
	public SkillData getClone(){
		string jsonData=LitJson.JsonMapper.ToJson(this);
		return LitJson.JsonMapper.ToObject<SkillData>(jsonData);
	}
}
