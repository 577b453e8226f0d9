/*
 * Shows the same name, HP and SP rows with the same colour rules as the GUIText party panel, but
 * writes to uGUI Text arrays assigned in the inspector, indexed by team slot. The rows are filled
 * once in Start; updataTeaminfo must be called again to reflect later changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class teamstatusScript : MonoBehaviour {

	// スクリプト
	private gmScript gmscript;

	// キャラ名
	[SerializeField]
	private Text[] CharName;

	// HP
	[SerializeField]
	private Text[] HP;

	// SP
	[SerializeField]
	private Text[] SP;


	// Use this for initialization
	void Start () {

		gmscript = GameObject.Find( "GameManager" ).GetComponent<gmScript>();

		updataTeaminfo();
	}

	// Update is called once per frame
	void Update () {
	}


	public void updataTeaminfo()
	{

		// CharName, HP and SP each need at least as many elements as teamData, or indexing past
		// their end throws.
		for( var i=0; i<gmscript.playerData.teamData.Length; i++ )
		{
			// キャラ名
			if( gmscript.playerData.teamData[i] != null )
			{
				bool isijou = false;
				for(int j=3; j<25; j++)
				{
					if(gmscript.playerData.teamData[i].getStatus(j) != 0)
					{
						isijou = true;
						break;
					}
				}
				// Red for a nonzero status 1 overrides the magenta set by any status from 3 to 24.
				if(gmscript.playerData.teamData[i].getStatus(1) != 0)
				{
					CharName[i].color = Color.red;
				}else if(isijou == true)
				{
					CharName[i].color = Color.magenta;
				}else{
					CharName[i].color = Color.white;
				}

				CharName[i].text = gmscript.playerData.teamData[i].name[0];
			}else{
				CharName[i].text = "";
			}

			// ＨＰ
			if( gmscript.playerData.teamData[i] != null )
			{
				if(gmscript.playerData.teamData[i].getStatus(1) != 0)
				{
					HP[i].color = Color.red;
				}else if( (float)gmscript.playerData.teamData[i].getHp() / (float)gmscript.playerData.teamData[i].getMaxHp() <= 0.25f )
				{
					// Reached when HP is at most a quarter of max, e.g. 10 of 40 gives exactly
					// 0.25.
					HP[i].color = new Color( 1f, 0.7f, 0.7f, 1f);
				}else{
					HP[i].color = Color.white;
				}

				HP[i].text = gmscript.playerData.teamData[i].getHp() + "/" + gmscript.playerData.teamData[i].getMaxHp();
			}else{
				HP[i].text = "";
			}
			
			// ＳＰ
			if( gmscript.playerData.teamData[i] != null )
			{
				if(gmscript.playerData.teamData[i].getStatus(1) != 0)
				{
					SP[i].color = Color.red;
				}else{
					SP[i].color = Color.white;
				}

				SP[i].text = gmscript.playerData.teamData[i].getSp() + "/" + gmscript.playerData.teamData[i].getMaxSp();
			}else{
				SP[i].text = "";
			}


		}	

	}


}
