/*
 * Plays one hit effect: startEffect positions the object, stores the effect, sound and critical
 * settings and fills the damage text, and Update then animates ten sprite frames with sound, shows
 * and raises the damage text, clears everything and destroys the object. Every timing threshold
 * except the final teardown is divided by speedhosei, so auto mode runs the animation at about
 * twice the speed.
 */
using UnityEngine;

public class effectScript : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	
	public Sprite[] image;
	bool iseffect;
	/// <summary>
	/// Index in image of the first of ten consecutive frames; startEffect stores the effect number
	/// times ten.
	/// </summary>
	int effectno;
	int effectimg;
	int seno;
	int category; //ダメージ属性
	int critical; //0なし　１強　２弱
	int count;
	int effectcount;
	int damagecount;
	/// <summary>
	/// 1 normally and 2 in auto mode; the frame thresholds in Update are divided by it.
	/// </summary>
	int speedhosei;
	public AudioClip[] se;
	GameObject dmgobj;
	GameObject[] dmgtext;
	
	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		
		// Both audio children are muted when gmscript.systemData.sound is true.
		gameObject.transform.FindChild("effect1").transform.GetComponent<AudioSource>().mute = gmscript.systemData.sound;
		gameObject.transform.FindChild("effect2").transform.GetComponent<AudioSource>().mute = gmscript.systemData.sound;
		
		dmgobj = gameObject.transform.FindChild("damagetext").gameObject;
		dmgtext = new GameObject[5];
		for(int i = 0; i < 5; i++){
			dmgtext[i] = gameObject.transform.FindChild("damagetext/damage" + i).gameObject;
		}
		dmgobj.SetActive(false);
		
		effectimg = 0;
		count = 0;
		effectcount = 0;
		damagecount = 0;
		
		speedhosei = 1;
		if(gmscript.isauto){
			speedhosei = 2;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(iseffect){
			// Animation phase lasts 60 updates, or 30 in auto mode. All ten frames fit: in normal
			// mode frame k is set on update 5(k+1), so frame 9 appears on update 50.
			if(count < 60 / speedhosei){
				if(effectimg < 10){
					// Each sprite frame is held for five Update calls (three in auto mode), because
					// effectcount counts 0 to 4 (0 to 2) before effectimg advances.
					if(effectcount < 4 / speedhosei){
						effectcount ++;
					}
					else{
						// The effect sound starts with the first frame; a negative seno plays no
						// sound.
						if(effectimg == 0){
							AudioSource AS = gameObject.transform.FindChild("effect1").transform.GetComponent<AudioSource>();
							if(seno >= 0){
								AS.clip = se[seno];
								AS.loop = false;
								AS.Play();
							}
						}
						gameObject.transform.FindChild("effect1").transform.GetComponent<SpriteRenderer>().sprite = image[effectno + effectimg];
						// Critical 1 overlays frames 240 to 249 on effect2 with se[24], and
						// critical 2 overlays frames 270 to 279 with se[27], in step with the main
						// frames.
						if(critical == 1){
							if(effectimg == 0){
								AudioSource AS = gameObject.transform.FindChild("effect2").transform.GetComponent<AudioSource>();
								AS.clip = se[24];
								AS.loop = false;
								AS.Play();
							}
							gameObject.transform.FindChild("effect2").transform.GetComponent<SpriteRenderer>().sprite = image[240 + effectimg];
						}
						if(critical == 2){
							if(effectimg == 0){
								AudioSource AS = gameObject.transform.FindChild("effect2").transform.GetComponent<AudioSource>();
								AS.clip = se[27];
								AS.loop = false;
								AS.Play();
							}
							gameObject.transform.FindChild("effect2").transform.GetComponent<SpriteRenderer>().sprite = image[270 + effectimg];
						}
						effectimg ++;
						effectcount = 0;
					}
				}
				// Halfway through the animation the damage text appears. Only damage0 is
				// recoloured by category, and categories with no colour here keep the prefab
				// colour.
				if(count == 30 / speedhosei){
					dmgobj.SetActive(true);
					if(category == 1 || category == 2 || category == 3 || category == 9){
						dmgtext[0].GetComponent<TextMesh>().color = Color.red;
					}
					if(category == 4 || category == 10){
						dmgtext[0].GetComponent<TextMesh>().color = Color.magenta;
					}
					if(category == 5 || category == 6){
						dmgtext[0].GetComponent<TextMesh>().color = Color.blue;
					}
					if(category == 8){
						dmgtext[0].GetComponent<TextMesh>().color = Color.green;
					}
					if(dmgtext[0].GetComponent<TextMesh>().text == "miss"){
						for(int i = 0; i < 5; i++){
							dmgtext[i].GetComponent<TextMesh>().fontSize = 150;
						}
					}
				}
				// After it appears the text rises 0.07 units each update until the animation phase
				// ends.
				if(count > 30 / speedhosei){
					dmgobj.transform.Translate(0, 0.07f, 0);
				}
				count ++;
			}
			else{
				// Sprites and texts are cleared on every update of this waiting phase.
				gameObject.transform.FindChild("effect1").transform.GetComponent<SpriteRenderer>().sprite = null;
				gameObject.transform.FindChild("effect2").transform.GetComponent<SpriteRenderer>().sprite = null;
				for(int i = 0; i < 5; i++){
					dmgtext[i].GetComponent<TextMesh>().text = string.Empty;
				}
				// This limit is not divided by speedhosei, so the object lives until count passes
				// 100 in both modes; in auto mode the wait starts at 30 instead of 60.
				if(count > 100){
					iseffect = false;
					Destroy(gameObject);
				}
				else{
					count ++;
				}
			}
		}
	}
	
	public void startEffect(GameObject obj, GameObject dmgobj, int effectno, int effectse, int damage, int cat, int critical){
		// An effect number of -1 plays nothing and removes the object at once.
		if(effectno != -1){
			if(obj != null){
				gameObject.transform.position = obj.transform.position;
			}
			dmgobj = gameObject.transform.FindChild("damagetext").gameObject;
			dmgtext = new GameObject[5];
			for(int i = 0; i < 5; i++){
				dmgtext[i] = gameObject.transform.FindChild("damagetext/damage" + i).gameObject;
			}
			Vector3 vec;
			vec = dmgobj.transform.position;
			// Offsets the damage text by up to one unit on each axis.
			vec.x += Random.Range(-1.0f, 1.0f);
			vec.y += Random.Range(-1.0f, 1.0f);
			dmgobj.transform.position = vec;
			// Example: effect number 3 gives a base of 30, so frames image[30] to image[39] are
			// used.
			this.effectno = effectno * 10;
			seno = effectse;
			this.critical = critical;
			category = cat;
			if(damage != -1){
				for(int i = 0; i < 5; i++){
					dmgtext[i].GetComponent<TextMesh>().text = "" + damage;
				}
			}
			// A damage of -2 is first written as "-2" by the block above and is then replaced with
			// "miss"; -1 leaves the texts unchanged.
			if(damage == -2){
				for(int i = 0; i < 5; i++){
					dmgtext[i].GetComponent<TextMesh>().text = "miss";
				}
			}
			// A critical of 2 clears the damage text.
			if(critical == 2){
				for(int i = 0; i < 5; i++){
					dmgtext[i].GetComponent<TextMesh>().text = string.Empty;
				}
			}
			iseffect = true;
		}
		else{
			Destroy(gameObject);
		}
	}
}
