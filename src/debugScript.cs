/*
 * One debug script is attached to several on-screen text objects, and each object picks its
 * behaviour from its GameObject name. Start caches the GameManager's gmScript and applies the
 * camera's setScaling to the object. Update then rewrites the GUIText every frame with system and
 * version info, the window mode and current place, or one entry of the game log.
 */
using UnityEngine;

public class debugScript : MonoBehaviour {
    private telretia2DScript telretia;
    private gmScript gmscript;
    private GameObject[] debuglog;	// Use this for initialization
	void Awake () {
	    // Only the object named debugreset is scaled in Awake; Start scales every object, so
	    // debugreset gets the call twice.
	    if( gameObject.name== "debugreset"){
		    GameObject.Find( "Main Camera"  ).GetComponent<telretia2DScript>().setScaling( gameObject );
		}
	}

    void Start()
    {
        telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
        gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
        GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
    }
	// Update is called once per frame
	void Update () {
        if (gameObject.name == "debugtext1")
        {
            gameObject.GetComponent<GUIText>().text = SystemInfo.operatingSystem + " " + Application.systemLanguage + " " + gmscript.gameVersion;
        }
        if (gameObject.name == "debugtext2")
        {
            gameObject.GetComponent<GUIText>().text = gmscript.windowMode;
            // The place suffix is added only when playerData is set; without it only the window
            // mode is shown.
            if (gmscript.playerData != null)
            {
                gameObject.GetComponent<GUIText>().text += " Place:" + gmscript.playerData.placeData[0] + " " + gmscript.playerData.placeData[1] + " " + gmscript.playerData.placeData[2] + " " + gmscript.playerData.placeData[3];
            }
        }
        // Objects named debuglog0 to debuglog9 each mirror the entry of gmscript.log at their own
        // index, so the log must hold that index.
        for (int i = 0; i < 10; i++)
        {
            if (gameObject.name == "debuglog" + i)
            {
                gameObject.GetComponent<GUIText>().text = gmscript.log[i];
            }
        }
           
	}
}
