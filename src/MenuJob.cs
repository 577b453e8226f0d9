/*
 * Drives the job-choice menu; one script serves the menu root, its job buttons, the "select"
 * marker and the check button, each acting by its object name or tag. On Start the
 * "MenuJob(Clone)" root builds a text box, sets the twelve button textures for the character's
 * sex, and hides buttons 08–11 according to the window mode, "Sjb" or "Scb". In Update, job taps
 * store jobno in gmscript.charjob and refresh the text. The check button then creates a new
 * character ("Sjb") or changes a character's job ("Scb"), opens the guild menu and destroys the
 * whole menu.
 */
using UnityEngine;

public class MenuJob : MonoBehaviour
{

	telretia2DScript telretia;
	gmScript gmscript;

	GameObject textbox;

	/// <summary>
	/// Set per button; a tap copies it into gmscript.charjob, which indexes DataBase.jobData.
	/// </summary>
	public int jobno;

	public Texture[] job_male;
	public Texture[] job_female;

	// Use this for initialization
	void Awake()
	{
		//2DSpriteTileMap初期化(位置と大きさ)
		GameObject.Find ("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}

	void Start ()
	{
		
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();

		// Only the menu root does the setup, so child objects sharing this script skip it.
		if (this.gameObject.name == "MenuJob(Clone)") {
			textbox = Instantiate (gmscript.winText);
			textbox.transform.parent = this.gameObject.transform;
			gmscript.setTextbox (textbox, "<" + DataBase.jobData [gmscript.charjob].name [gmscript.systemData.language] + ">"
				, DataBase.jobData [gmscript.charjob].comment1 [gmscript.systemData.language]
				, DataBase.jobData [gmscript.charjob].comment2 [gmscript.systemData.language]);

			//ボタン設定
			Texture[] job_texture = null;
			if (gmscript.charsex == 0) {
				job_texture = job_male;
			}
			if (gmscript.charsex == 1) {
				job_texture = job_female;
			}

			for (int i = 0; i < 12; i++) {
				// Pads to two digits: i = 3 gives "003", trimmed to "03"; i = 11 gives "0011",
				// trimmed to "11".
				string number = "00" + i;
				number = number.Substring (number.Length - 2, 2);
				this.transform.FindChild ("button_job" + number).gameObject.transform.GetComponent<GUITexture> ().texture = job_texture [i];
			}

			//シンボル確認中なら、神と魔王を消す
			if (gmscript.getWinstr() == "Sjb")
			{
				Destroy(this.transform.FindChild ("button_job08").gameObject);
				Destroy(this.transform.FindChild ("button_job09").gameObject);
				Destroy(this.transform.FindChild ("button_job10").gameObject);
				Destroy(this.transform.FindChild ("button_job11").gameObject);
			}

			//転職中なら転職条件チェック
			if (gmscript.getWinstr() == "Scb")
			{
				bool flag_king = false;
				bool flag_hero = false;
				bool flag_saint = false;
				bool flag_dragonlord = false;

				CharData charData = gmscript.playerData.getCharDataId(gmscript.selectcharid);
				// Each advanced job needs two jobs at level 20 or more; meeting the rule also sets
				// its jobkaihou flag permanently in player data.
				if (charData.joblv [1] >= 20 && charData.joblv [5] >= 20) { flag_king = true; gmscript.playerData.jobkaihou [8] = true; }
				if (charData.joblv [2] >= 20 && charData.joblv [3] >= 20) { flag_hero = true; gmscript.playerData.jobkaihou [9] = true; }
				if (charData.joblv [4] >= 20 && charData.joblv [6] >= 20) { flag_saint = true; gmscript.playerData.jobkaihou [10] = true; }
				if (charData.joblv [7] >= 20 && charData.joblv [8] >= 20) { flag_dragonlord = true; gmscript.playerData.jobkaihou [11] = true; }
				if (flag_king == false) { Destroy(this.transform.FindChild ("button_job08").gameObject); }
				if (flag_hero == false) { Destroy(this.transform.FindChild ("button_job09").gameObject); }
				if (flag_saint == false) { Destroy(this.transform.FindChild ("button_job10").gameObject); }
				if (flag_dragonlord == false) { Destroy(this.transform.FindChild ("button_job11").gameObject); }
			}
		}

	}

	// Update is called once per frame
	void Update ()
	{

		if (this.gameObject.name == "select") {
			// charjob is one above the symbol number: charjob 5 gives "04", charjob 11 gives
			// "010", trimmed to "10".
			string number = "0" + (gmscript.charjob - 1);
			number = number.Substring (number.Length - 2, 2);
			GameObject.Find("select").GetComponent<GUITexture> ().pixelInset = GameObject.Find("symbol_job" + number).GetComponent<GUITexture>().pixelInset;
		}



		// Taps are ignored unless gmscript.isCommand is set.
		if (telretia.getTouchDown(this.gameObject) && gmscript.isCommand) {
			if (this.gameObject.tag == "job_select") {
				gmscript.playSe ("touch");

				gmscript.charjob = jobno;
				gmscript.setTextbox (textbox, "<" + DataBase.jobData [gmscript.charjob].name [gmscript.systemData.language] + ">"
					,DataBase.jobData [gmscript.charjob].comment1 [gmscript.systemData.language]
					,DataBase.jobData [gmscript.charjob].comment2 [gmscript.systemData.language]);
			}

			if (this.gameObject.name == "button_check") {
				gmscript.playSe ("touch");

				//シンボル確定なら
				if (gmscript.getWinstr() == "Sjb")
				{
					CharData charData = new CharData ();
					charData.createNewchar (""+gmscript.playerData.charnum, gmscript.charname, gmscript.charsex, gmscript.charjob);

					//名前リセット
					gmscript.charname = string.Empty;

					// j is declared outside the loop so the index of the first null slot is still
					// known after it.
					int j;
					for (j = 0; j < gmscript.playerData.charData.Length; j++) {
						if (gmscript.playerData.charData [j] == null) {
							break;
						}
					}
					gmscript.playerData.charData [j] = charData;
					gmscript.playerData.charnum++;

					// The tutorial advances from stage 1 to 2 once more than three characters
					// exist.
					if (gmscript.playerData.tutorial == 1 && gmscript.playerData.charnum > 3)
					{
						gmscript.playerData.tutorial = 2;
					}

					gmscript.SavePlayerdata ();
				}

				//転職の際
				if (gmscript.getWinstr() == "Scb")
				{
					CharData charData = gmscript.playerData.getCharDataId(gmscript.selectcharid);

					//装備を捨てる
					ItemData noequip = gmscript.playerData.getItemDataId("0");
					// The items with ids "0" to "3" are each passed to setArm, replacing what the
					// character wore.
					charData.setArm(noequip);
					noequip = gmscript.playerData.getItemDataId("1");
					charData.setArm(noequip);
					noequip = gmscript.playerData.getItemDataId("2");
					charData.setArm(noequip);
					noequip = gmscript.playerData.getItemDataId("3");
					charData.setArm(noequip);

					//職業変える
					charData.job = gmscript.charjob;

					//冒険準備
					charData.setHp(charData.getMaxHp());
					charData.setSp(charData.getMaxSp());

					// Only entries from index 26 up are cleared, and only positive ones; lower and
					// negative entries stay.
					for (int i = 26; i < charData.status.Length; i++)
					{
						if (charData.status[i] > 0) { charData.status[i] = 0; }
					}

					charData.getNewskill(0);//戦闘で戦う
					for (int i = 0; i < charData.setskill.Length; i++)
					{
						// Every skill slot is reset to "0000", leaving only the skill granted by
						// getNewskill(0).
						charData.setskill [i] = "0000";
					}
				}

				//演出
				gmscript.playSe ("lvup");
				gmscript.windowMode="TwnBar";
				Instantiate (gmscript.menuGuild);
				// Removes the parent, taking the whole job menu with this button.
				Destroy (this.gameObject.transform.parent.gameObject);
			}

		}


	}
}
