/*
 * Writes each party member's name, HP and SP into legacy GUIText children and colours them by
 * state. Awake has the main camera's scaling script scale this object before any Start runs; Start
 * then caches the shared scripts and fills the rows only when the object is named TeamInfo.
 * updataTeaminfo is public so the rows can be refreshed later from outside.
 */
using UnityEngine;

public class teaminfoScript : MonoBehaviour {

	// スクリプト
	private telretia2DScript telretia;
	private gmScript gmscript;

	void Awake ()
	{

		// Each setScaling call multiplies the offset and font size again, so it runs only once
		// here.
		GameObject.Find( "Main Camera" ).GetComponent<telretia2DScript>().setScaling( this.gameObject );

	}


	// Use this for initialization
	void Start () {

		telretia = GameObject.Find( "Main Camera" ).GetComponent<telretia2DScript>();
		gmscript = GameObject.Find( "GameManager" ).GetComponent<gmScript>();

		if( this.gameObject.name == "TeamInfo" )
		{
			updataTeaminfo();
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void updataTeaminfo()
	{

		for( var i=0; i<gmscript.playerData.teamData.Length; i++ )
		{

			// Slot i needs children named CharName, CharHp and CharSp with the index appended,
			// e.g. CharName0.
			GameObject textobj = transform.FindChild("CharName" + i).gameObject;
			if( gmscript.playerData.teamData[i] != null )
			{
				bool isijou = false;
				// Any nonzero status from index 3 to 24 turns the name magenta, but a nonzero
				// status 1 wins and makes it red.
				for(int j=3; j<25; j++)
				{
					if(gmscript.playerData.teamData[i].getStatus(j) != 0)
					{
						isijou = true;
						break;
					}
				}
				if(gmscript.playerData.teamData[i].getStatus(1) != 0)
				{
					textobj.transform.GetComponent<GUIText>().color = Color.red;
				}else if(isijou == true)
				{
					textobj.transform.GetComponent<GUIText>().color = Color.magenta;
				}else{
					textobj.transform.GetComponent<GUIText>().color = Color.white;
				}

				textobj.transform.GetComponent<GUIText>().text = gmscript.playerData.teamData[i].name[0];
			}else{
				// An empty slot clears the text but keeps whatever colour it had before.
				textobj.transform.GetComponent<GUIText>().text = "";
			}
			
			textobj = transform.FindChild("CharHp" + i).gameObject;
			if( gmscript.playerData.teamData[i] != null )
			{
				if(gmscript.playerData.teamData[i].getStatus(1) != 0)
				{
					// HP is compared as a float ratio: 25 of 100 HP gives 0.25 and turns pale red,
					// while 26 of 100 stays white.
					textobj.transform.GetComponent<GUIText>().color = Color.red;
				}else if( (float)gmscript.playerData.teamData[i].getHp() / (float)gmscript.playerData.teamData[i].getMaxHp() <= 0.25f )
				{
					textobj.transform.GetComponent<GUIText>().color = new Color( 1f, 0.7f, 0.7f, 1f);
				}else{
					textobj.transform.GetComponent<GUIText>().color = Color.white;
				}

				textobj.transform.GetComponent<GUIText>().text = gmscript.playerData.teamData[i].getHp() + "/" + gmscript.playerData.teamData[i].getMaxHp();
			}else{
				textobj.transform.GetComponent<GUIText>().text = "";
			}
			
			textobj = transform.FindChild("CharSp" + i).gameObject;
			if( gmscript.playerData.teamData[i] != null )
			{
				if(gmscript.playerData.teamData[i].getStatus(1) != 0)
				{
					textobj.transform.GetComponent<GUIText>().color = Color.red;
				}else{
					textobj.transform.GetComponent<GUIText>().color = Color.white;
				}

				textobj.transform.GetComponent<GUIText>().text = gmscript.playerData.teamData[i].getSp() + "/" + gmscript.playerData.teamData[i].getMaxSp();
			}else{
				textobj.transform.GetComponent<GUIText>().text = "";
			}

		}	

	}


}
