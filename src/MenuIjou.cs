/*
 * Lists a character's nonzero conditions as icon and text pairs in child objects, and closes the
 * enclosing panel when touched.
 */
using UnityEngine;

public class MenuIjou : MonoBehaviour {

	private telretia2DScript telretia;
	private gmScript gmscript;

	// 初期化
	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();
	}
	
	// フレーム更新
	void Update () {
		// A touch sets isCommand back to true and destroys the parent object, which removes this
		// object and script along with it.
		if(telretia.getTouchDown(this.gameObject)){
			gmscript.isCommand = true;
			Destroy(this.gameObject.transform.parent.gameObject);
		}
	}

	public void showIjou (CharData chardata) {
		// gmscript is fetched here as well, because showIjou can run before Start has assigned it,
		// for example right after the object is created.
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();
		int iconnum = 0;
		// Index 0 is skipped and at most 10 entries are filled, icon0 to icon9. If only statuses 2
		// and 5 are nonzero, icon0 gets iconijou2 and icon1 gets iconijou5, each with its text in
		// the current language.
		for(int i=1; i<chardata.status.Length; i++){
			if(chardata.getStatus(i) != 0 && iconnum < 10){
				Texture2D keicon;
				keicon=Resources.Load("Images/icon/ijou/GUI/iconijou" + i) as Texture2D;
				transform.FindChild ("icon" + iconnum).GetComponent<GUITexture>().texture = keicon;
				transform.FindChild("text"+ iconnum).GetComponent<GUIText>().text = DataBase.getJoutaiData(i).text[gmscript.systemData.language];
				iconnum += 1;
			}
		}
	}
}
