using UnityEngine;

public class logoScript : MonoBehaviour {

	public GameObject admob;
	private gmScript gmscript;
	private int count   = 0;


	// Use this for initialization
	void Start () {

		gmscript = GameObject.Find( "GameManager" ).GetComponent<gmScript>();

		count = 0;
	}
	
	// Update is called once per frame
	void Update () {

		// The logo stays for about 200 frames, so its on-screen time depends on the frame rate
		// rather than on a fixed number of seconds.
		if( count > 200 )
		{
			// プレハブのゲームオブジェクトを複製し、生成する
			GameObject title = GameObject.Instantiate(gmscript.titlePrefab);
			// The title and the ad object are created before this logo is destroyed, so there is
			// never a frame with neither on screen.
			GameObject ad = GameObject.Instantiate(admob);

			// このゲームオブジェクトを削除する
			GameObject.Destroy( this.gameObject );

			count = 0;

		}else{
			count++;
		}
	}

}
