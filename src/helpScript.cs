using UnityEngine;

public class helpScript : MonoBehaviour {

	// スクリプト
	private telretia2DScript telretia;
	private gmScript gmscript;

	// URL
	public string url;


	// Use this for initialization
	void Start () {
		
		telretia = GameObject.Find( "Main Camera" ).GetComponent<telretia2DScript>();
		gmscript = GameObject.Find( "GameManager" ).GetComponent<gmScript>();

	}
	
	// Update is called once per frame
	void Update () {
		// Opens the link only on the frame the press begins inside this element, and only while
		// the game manager accepts commands.
		if( telretia.getTouchDown( this.gameObject ) == true && gmscript.isCommand == true )
		{
			Application.OpenURL( url );
		}
	}
}
