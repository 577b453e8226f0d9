/*
 * One chest: its place, a trap and its level, and the items inside.
 */
using UnityEngine;

public class ChestData{
	public int[] place;
	public int trap;
	public int traplv;
	public ItemData[] itemdata;
	public string[] itemid;
}
