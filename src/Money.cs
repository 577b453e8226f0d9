using UnityEngine;

public class Money : MonoBehaviour {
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
		// The text is refreshed every frame so changes to the money from anywhere appear without a
		// notification.
		GetComponent<TextMesh>().text = "" + gmscript.playerData.getMoney();
	}
}
