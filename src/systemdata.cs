/*
 * Holds program-wide settings such as sound and the language index.
 */
using UnityEngine;

public class SystemData{
	public string  version;
	public bool sound;
	public int language;
	public int buttontype;
	public int review;
	public int myadsno;
	public int adsnum;
	
}
