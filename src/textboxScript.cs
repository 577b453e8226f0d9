using UnityEngine;

public class textboxScript : MonoBehaviour {

	// スクリプト
	private telretia2DScript telretia;
	private gmScript gmscript;

	// System のテキストフィールドに登録する形式
	private GUIStyle style;		

	// システムのテキストフィールドの座標
	private Rect rect1;				

	// テキスト
	private string text;


	// Use this for initialization
	void Start () {

		telretia = GameObject.Find( "Main Camera" ).GetComponent<telretia2DScript>();
		gmscript = GameObject.Find( "GameManager" ).GetComponent<gmScript>();

		// The field is placed in game-area units at (80,146) with size 160x20, then scaled and
		// shifted by the bar margins. This is computed once, so it will not follow a change in
		// screen size.
		rect1  = new Rect( 80*telretia.getScale() + telretia.spaceWidth, 146*telretia.getScale() + telretia.spaceHeight, 160*telretia.getScale(), 20*telretia.getScale() );

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// System のテキストフィールドの記載
	void OnGUI()
	{
		// OnGUI can run several times per frame, and each call creates a new style.
		style = new GUIStyle();								// 新しいスタイルを作成
		style.fontSize        = (int)(20 * telretia.getScale());				// 文字の大きさを指定
		style.normal.textColor = Color.black;				// 入力した文字の色を指定
		
		//テキストフィールドの記載
		gmscript.charname = GUI.TextField(rect1, gmscript.charname, 12, style);
		// Newlines are removed after each edit, so pasted or typed line breaks never reach the
		// stored name, and the name stays at 12 characters or fewer.
		gmscript.charname = gmscript.charname.Replace( "\n" ,  "");


	}



}
