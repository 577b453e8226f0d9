using UnityEngine;
using UnityEngine.UI;

public class textLoader : MonoBehaviour {

	[SerializeField]
	private string textid;

	// Use this for initialization
	void Start () { 

		// GameMaster を取得
		gmScript gmscript = GameObject.Find( "GameManager" ).GetComponent<gmScript>();

		// Text コンポーネントを取得
		Text label = GetComponent<Text>();

		// オブジェクトが取得でき、idに何かが入っているなら
		if ( label != null && textid != "" )
		{

			// 言語の種類によって変える
			label.text = DataBaseText.getText( textid, gmscript.systemData.language );

		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
