/*
 * Plays music and sound effects by loading clips from Resources under "Sounds/bgm/" and
 * "Sounds/se/" and attaching them to spawned audio objects. Only one music object is tracked, so
 * playBGM replaces the last one and stopBGM removes it, while each effect gets its own object.
 */
using UnityEngine;

public class Sound : MonoBehaviour{
	// BGM用
	GameObject bgmobj;
	public GameObject bgmprefab;			// BGM
	public GameObject seprefab;			// SE
	
	void Start(){
	}
	
	void Update(){
	}
	
	public void playBGM(string bgmname,bool isloop){		// ゲーム中BGM再生
		AudioClip bgmclip = Resources.Load<AudioClip>("Sounds/bgm/" + bgmname);	// 呼び出し
		Destroy(bgmobj);
		bgmobj = Instantiate(bgmprefab);
		// Muting follows systemData.sound on this object's gmScript: a value of true mutes the
		// source.
		if(GetComponent<gmScript>().systemData.sound == true){	// SEをＯＦＦにしていたら
			bgmobj.GetComponent<AudioSource>().mute = true;
		}
		bgmobj.GetComponent<AudioSource>().clip = bgmclip;
		bgmobj.GetComponent<AudioSource>().loop = isloop;
		bgmobj.GetComponent<AudioSource>().Play();
	}
	
	public void stopBGM(){		// ゲーム中BGM
		Destroy(bgmobj);
	}
	
	public void playSE(string sename){		// ゲーム中SE再生
		GameObject.Find("GameManager").GetComponent<gmScript>().DebugLog("SE:" + sename);
		AudioClip seclip = Resources.Load<AudioClip>("Sounds/se/" + sename);	// 呼び出し
		GameObject seobj = Instantiate(seprefab);
		if(GetComponent<gmScript>().systemData.sound == true){	// SEをＯＦＦにしていたら
			seobj.GetComponent<AudioSource>().mute = true;
		}
		
		seobj.GetComponent<AudioSource>().clip = seclip;
		seobj.GetComponent<AudioSource>().loop = false;
		seobj.GetComponent<AudioSource>().Play();
	}
	
}
