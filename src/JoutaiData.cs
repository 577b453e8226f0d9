/*
 * Holds one status ailment's id plus its name and text arrays.
 */
using UnityEngine;

//状態異常のデータ
public class JoutaiData{
	
	public int id;
	public string[] name;
	public string[] text;
}
