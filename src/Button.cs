/*
 * Each frame, if the touch helper reports this object pressed and the game manager's isCommand is
 * set, calls the parent's method named by actionid.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	telretia2DScript telretia;
	gmScript gmscript;

	public string actionid;

	// Use this for initialization
	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();
	}
	
	// Update is called once per frame
	void Update () {

		if (telretia.getTouchDown (gameObject) && gmscript.isCommand) {
			transform.parent.gameObject.SendMessage (actionid, SendMessageOptions.DontRequireReceiver);
		}
	}
}
