/*
 * Sets up an in-game ad panel when it starts: the button caption and ad text follow the stored
 * language, and the advert shown alternates between two entries by flipping a counter kept in the
 * shared system data. The public methods open the chosen store page or remove the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class myAds : MonoBehaviour {

	// スクリプト
	private gmScript gmscript;

	// 広告画像
	[SerializeField]
	private Image adimage;

	// 広告文
	[SerializeField]
	private Text adtext;

	// 広告ボタン
	[SerializeField]
	private Text adbutton;

	// 広告画像
	[SerializeField]
	private Sprite[] adsprite_ja;

	// 広告画像
	[SerializeField]
	private Sprite[] adsprite_en;

	// URL
	private string url;
	

	
	// Use this for initialization
	void Start () {

		gmscript = GameObject.Find( "GameManager" ).GetComponent<gmScript>();

		// Language 0 selects Japanese; any other value falls through to English.
		if ( gmscript.systemData.language == 0 )
		{
			adbutton.text = "ダウンロード";
		}else{
			adbutton.text = "DOWN LOAD";
		}

		// Flipping myadsno from 0 to 1 and back means the next panel created shows the other
		// advert.
		if ( gmscript.systemData.myadsno == 0 ) {

			if( gmscript.systemData.language == 0 ){
				adimage.sprite = adsprite_ja[0];
				adtext.text    = "無料・無課金\n新作ダンジョンRPG";
			}else{
				adimage.sprite = adsprite_en[0];
				adtext.text    = "Full free\nNew DungeonRPG";
			}
			url = "https://play.google.com/store/apps/details?id=jp.telretia.entericguys";
			gmscript.systemData.myadsno = 1;

		}else if( gmscript.systemData.myadsno == 1 ){

			if( gmscript.systemData.language == 0 ){
				adimage.sprite = adsprite_ja[1];
				adtext.text    = "無料・無課金\n防衛RPGの続編";
			}else{
				adimage.sprite = adsprite_en[1];
				adtext.text    = "Full free\nSequel of DefenseRPG";
			}
			url = "https://play.google.com/store/apps/details?id=jp.telretia.defenserpg2";
			gmscript.systemData.myadsno = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void buttonDownload()
	{
		Application.OpenURL( url );
	}

	public void close()
	{
	 	Destroy( this.gameObject );
	}

}
