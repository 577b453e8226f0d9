/*
 * Shows language buttons; a click on "Button_ja" or "Button_en" while commands are accepted stores
 * language 0 or 1, saves it, starts the title music, adds that language's logo and the start menu
 * under "Title(Clone)", then removes itself.
 */
using UnityEngine;

public class MenuLanguage : MonoBehaviour
{

	telretia2DScript telretia;
	gmScript gmscript;

	// Use this for initialization
	void Start() {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
	}

	// Update is called once per frame
	void Update() {

		if (Input.GetMouseButtonDown(0) && gmscript.isCommand)
		{

			// The screen click is converted to world space so Physics2D.OverlapPoint can find the
			// button's 2D collider.
			Vector2 tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D col = Physics2D.OverlapPoint(tapPoint);

			// Only the two language buttons choose, save and open the title.
			if(col && (col.gameObject.name == "Button_ja" || col.gameObject.name == "Button_en"))
			{
				GameObject clickobj = col.gameObject;

				if (clickobj.name == "Button_ja")
				{
					gmscript.systemData.language = 0;
				}
				if (clickobj.name == "Button_en")
				{
					gmscript.systemData.language = 1;
				}

				gmscript.SaveSystemdata();
				Debug.Log("言語:" + gmscript.systemData.language);

				gmscript.windowMode = "Wtc";
				gmscript.playBGM("title", true);

				// logo_title is indexed by the language value, so the order of its entries must
				// match 0 and 1.
				GameObject logo = Instantiate(gmscript.logo_title[gmscript.systemData.language]);
				logo.transform.parent = GameObject.Find("Title(Clone)").transform;

				GameObject menuOb = Instantiate(gmscript.logo_start);
				menuOb.transform.parent = GameObject.Find("Title(Clone)").transform;

				// Removing the selector keeps a later click from choosing again.
				Destroy(this.gameObject);
			}

		}

	}
}
