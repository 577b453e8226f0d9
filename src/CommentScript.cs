/*
 * Fills this object's GUIText, TextMesh or both with the text DataBaseText returns for id in the
 * system language. Awake hands the object to the camera's scaling first, and Start reads the
 * language once both managers are found.
 */
using UnityEngine;

public class CommentScript : MonoBehaviour {


    telretia2DScript telretia;
    gmScript gmscript;

    public string id;

	// Use this for initialization
    void Awake()
    {
        GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
    }

	void Start () {
		telretia = GameObject.Find ("Main Camera").GetComponent<telretia2DScript> ();
		gmscript = GameObject.Find ("GameManager").GetComponent<gmScript>();

        if (transform.GetComponent<GUIText>() != null)
        {
            transform.GetComponent<GUIText>().text = DataBaseText.getText(id, gmscript.systemData.language);


		}
		if(this.GetComponent<TextMesh>() != null){
			this.GetComponent<TextMesh>().text = DataBaseText.getText(id,gmscript.systemData.language);
			this.GetComponent<TextMesh>().fontSize = 40;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
