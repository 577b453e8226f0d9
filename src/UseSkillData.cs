/*
 * Groups one skill use: the skill, its user, its targets and a critical rate.
 */
using UnityEngine;

public class UseSkillData {

	public SkillData useskill;
	public CharData user;
	public CharData[] target;
	public int criticalrate;
}
