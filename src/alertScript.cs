/*
 * Closes an alert popup. A touch on the object named "Alert(Clone)" plays the touch sound, sets
 * gmScript.isCommand back to true so other menus take input again, and destroys the popup.
 */
using UnityEngine;
using DG.Tweening;   // Transform系エクステンドメソッド

public class alertScript : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	
	void Awake(){
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}
	
	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
	}
	
	// Update is called once per frame
	void Update () {
		if(telretia.getTouchDown(gameObject)){
			if(name == "Alert(Clone)"){
				gmscript.playSe("touch");
				gmscript.isCommand = true;
				Destroy(gameObject);
			}
		}
	}
}
