/*
 * Drives the enemy sprites and the enemy action window in battle from one shared script. An enemy
 * sprite plays a defeat sequence after delImage: a sound, a horizontal shrink and then removal.
 * "EnemyWindow(Clone)" shows the acting character's name and action and removes itself after a
 * short time. In auto mode the window's child objects are removed and all timings are halved.
 */
using UnityEngine;

public class enemyScript : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	btlScript btlscript;
	
	public AudioClip lost;
	bool islost;
	int count;
	int speedhosei;
	
	void Awake(){
		//「スケーリング変換」
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
	}
	
	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		btlscript = GameObject.Find("Battle(Clone)").GetComponent<btlScript>();
		islost = false;
		count = 0;
		// In auto mode the window's children are removed, so no action text is shown.
		if(gmscript.isauto && gameObject.name == "name"){
			Destroy(gameObject);
		}
		if(gmscript.isauto && gameObject.name == "action"){
			Destroy(gameObject);
		}
		if(gmscript.isauto && gameObject.name == "window"){
			Destroy(gameObject);
		}
		if(gameObject.name == "EnemyWindow(Clone)" && !gmscript.isauto){
			// The name array is indexed by the language setting.
			gameObject.transform.FindChild("name").GetComponent<GUIText>().text = btlscript.actionchar.name[gmscript.systemData.language];
			gameObject.transform.FindChild("action").GetComponent<GUIText>().text = btlscript.action;
		}
		
		// Only objects that carry an AudioSource get the mute setting; it mutes when
		// systemData.sound is true.
		if(transform.GetComponent<AudioSource>() != null){ 
			transform.GetComponent<AudioSource>().mute = gmscript.systemData.sound;
		}
		
		speedhosei = 1;
		if(gmscript.isauto){
			speedhosei = 2;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(islost){
			if(count < 100 / speedhosei){
				// Example in normal mode: the sound plays at count 60, the width shrinks by 0.03
				// on each of updates 61 to 99, about 1.17 in all and never below zero, and the
				// object is destroyed once count passes 150.
				if(count == 60 / speedhosei){
					AudioSource source = transform.GetComponent<AudioSource>();
					source.clip = lost;
					source.loop = false;
					source.Play();
				}
				if(count > 60 / speedhosei){
					Vector3 vec;
					vec = transform.localScale;
					vec.x -= 0.03f;
					if(vec.x < 0){
						vec.x = 0;
					}
					transform.localScale = vec;
				}
				count ++;
			}
			else if(count > 150 / speedhosei){
				Destroy(gameObject);
			}
			else{
				count ++;
			}
		}
		if(gameObject.name == "EnemyWindow(Clone)"){
			// The window is removed after 80 updates, or 40 in auto mode.
			if(count < 80 / speedhosei){
				count ++;
			}
			else{
				Destroy(gameObject);
			}
		}
	}
	
	public void delImage(){
		islost = true;
	}
}
