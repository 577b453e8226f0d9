/*
 * One job's base stats for getCapa, and lvdif, a percent applied to job experience needs.
 */
using UnityEngine;

public class JobData  {

	public string id;
	public string[] name;
	public int str;
	public int vit;
	public int itl;
	public int dex;
	public int spr;
	public int lvdif;
	public string[] comment1;
	public string[] comment2;
}
