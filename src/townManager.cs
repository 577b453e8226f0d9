using UnityEngine;

public class townManager : MonoBehaviour {

	// スクリプト
	gmScript    gmscript;

	// アイテムバッグ(超過)
	[SerializeField]
	private GameObject  iconbagover;
	
	// Use this for initialization
	void Start () {

		gmscript = GameObject.Find( "GameManager" ).GetComponent<gmScript>();

	}
	
	// Update is called once per frame
	void Update () {

		// The warning icon shows only while the item count is strictly greater than the limit.
		// Being exactly at the limit hides it, and the check runs every frame.
		if( gmscript.playerData.getItemNum() > gmscript.playerData.getTeamItemRemitNum() )
		{
			iconbagover.SetActive( true );
		}else{
			iconbagover.SetActive( false );
		}


	}

}
