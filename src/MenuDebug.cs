/*
 * Provides debug menu actions that read numbers typed into child text fields under
 * Canvas/background and apply them to the shared gmScript manager and its playerData. The actions
 * read and write event flags, warp to a dungeon cell or to a level through goIjigen, and grant
 * money, experience and skills. Others reveal the automap, bulk-create or wipe characters, and set
 * shop, encounter and drop switches. Start must run first, since every action uses the gmScript it
 * finds on the GameManager object. An empty or unparsable input field always plays the "ng" sound
 * and returns without changing game state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuDebug : MonoBehaviour
{
    /// <summary>
    /// Set once in Start and used by every action, so no action may run before Start.
    /// </summary>
    private gmScript gmscript;

	void Start () 
    {
        gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
	}

	void Update ()
    {

	}

    /// <summary>
    /// Pops the window string with backWinstr, spawns both the debug prefab and the settings menu,
    /// then destroys this menu.
    /// </summary>
    private void debugmode()
    {
        gmscript.playSe("touch");
        gmscript.backWinstr();

        Instantiate(gmscript.debugPrefab);
        Instantiate(gmscript.menuSetting);
        Destroy(gameObject);
    }

    private void checkflag()
    {
        // Reads the flag index from the InputFlagNo field; ToLower leaves digits unchanged, so
        // parsing is unaffected.
        string flagNo = transform.FindChild("Canvas/background/InputFlagNo/Text").GetComponent<Text>().text.ToLower();
        if(flagNo == string.Empty)
        {
            gmscript.playSe("ng");
            return;
        }

        int flagDataNo = 0;
        // The index must parse and lie from 0 to eventflg.Length - 1. For a 10-entry array, "10"
        // and "-1" both show ERROR instead of indexing out of range.
        if (!int.TryParse(flagNo, out flagDataNo) || flagDataNo < 0 || flagDataNo >= gmscript.playerData.eventflg.Length)
        {
            transform.FindChild("Canvas/background/FlagStatus").GetComponent<Text>().text = "ERROR";

            gmscript.playSe("ng");
            return;
        }

        // Concatenating with string.Empty turns the flag value into text, so 3 shows as "3".
        transform.FindChild("Canvas/background/FlagStatus").GetComponent<Text>().text 
            = string.Empty + gmscript.playerData.eventflg[flagDataNo];
    }

    /// <summary>
    /// Unlike checkflag, a bad input here only plays "ng" and writes no status text, and a
    /// successful write plays no sound.
    /// </summary>
    private void changeflag()
    {
        string flagNo = transform.FindChild("Canvas/background/ChangeFlagNo/Text").GetComponent<Text>().text.ToLower();
        string flagValue = transform.FindChild("Canvas/background/ChangeStatus/Text").GetComponent<Text>().text.ToLower();
        if (flagNo == string.Empty || flagValue == string.Empty)
        {
            gmscript.playSe("ng");
            return;
        }

        int flagDataNo = 0;
        int flagDataValue = 0;

        // The index is bounded exactly as in checkflag, but the value may be any int, negatives
        // included.
        if (!int.TryParse(flagNo, out flagDataNo) || flagDataNo < 0 || flagDataNo >= gmscript.playerData.eventflg.Length || !int.TryParse(flagValue, out flagDataValue))
        {
            gmscript.playSe("ng");
            return;
        }

        gmscript.playerData.eventflg[flagDataNo] = flagDataValue;
    }


    /// <summary>
    /// The four numbers are not range-checked. They are stored as placeData in the order dungeon,
    /// floor, x, y, and windowMode is set to "Dgn" before ShiftScreen rebuilds the screen.
    /// </summary>
    private void movedungeon()
    {
        string dNo = transform.FindChild("Canvas/background/DungeonNo/Text").GetComponent<Text>().text.ToLower();
        string dfloor = transform.FindChild("Canvas/background/DungeonFloar/Text").GetComponent<Text>().text.ToLower();
        string dx = transform.FindChild("Canvas/background/DungeonX/Text").GetComponent<Text>().text.ToLower();
        string dy = transform.FindChild("Canvas/background/DungeonY/Text").GetComponent<Text>().text.ToLower();
        if (dNo == string.Empty || dfloor == string.Empty || dx == string.Empty || dy == string.Empty)
        {
            gmscript.playSe("ng");
            return;
        }

        int dungeonNo = 0;
        int floorNo = 0;
        int posX = 0;
        int posY = 0;
        if (!int.TryParse(dNo, out dungeonNo) || !int.TryParse(dfloor, out floorNo) || !int.TryParse(dx, out posX) || !int.TryParse(dy, out posY))
        {
            gmscript.playSe("ng");
            return;
        }

        int[] placeData = { 0, 0, 0, 0 };
        placeData[0] = dungeonNo;
        placeData[1] = floorNo;
        placeData[2] = posX;
        placeData[3] = posY;
        gmscript.windowMode = "Dgn";
        gmscript.playerData.placeData = placeData;

        GameObject[] deleteObj =
        {
            GameObject.Find("Dungeon(Clone)"),
            GameObject.Find("Screen(Clone)"),
            GameObject.Find("Team(Clone)")
        };
        int deleteObjN = 30;

        GameObject[] addObj =
        {
            gmscript.dungeonPrefab,
            gmscript.teamPrefab
        };
        int addObjN = 20;
        string addObjA = null;

        // The dungeon menu variant is picked by systemData.buttontype, the same index used for the
        // other menu arrays.
        GameObject[] actionObj =
        {
            gmscript.menuDungeon[gmscript.systemData.buttontype]
        };
        int actionObjN = 0;
        string actionObjA = null;
        GameObject[] nonuseObj =
        {
            GameObject.Find("MenuCheat(Clone)")
        };

        gmscript.ShiftScreen(deleteObj, deleteObjN, addObj, addObjN, addObjA, actionObj, actionObjN, actionObjA, nonuseObj, false, false);
        // This menu is destroyed only after ShiftScreen has been handed the arrays built above.
        Destroy(gameObject);
    }

    /// <summary>
    /// Passes the parsed level and the constant 2 to goIjigen; the level gets no range check.
    /// </summary>
    private void movedimention()
    {
        string dLevel = transform.FindChild("Canvas/background/DimentionLevel/Text").GetComponent<Text>().text.ToLower();
        if (dLevel == string.Empty)
        {
            gmscript.playSe("ng");
            return;
        }

        int level = 0;
        if (!int.TryParse(dLevel, out level) )
        {
            gmscript.playSe("ng");
            return;
        }
        gmscript.goIjigen(level,2);
        Destroy(gameObject);
    }

    /// <summary>
    /// Like the chest and drop switches below, this only ever sets its flags true; nothing in this
    /// menu clears them.
    /// </summary>
    private void setfreeshop()
    {
        gmscript.playSe("touch");

        gmscript.isallsell = true;
        gmscript.isfree = true;
    }
    /// <summary>
    /// Toggles isencount: 0 becomes -1 with the touch sound, and any other value, not only -1,
    /// returns to 0 with the cancel sound.
    /// </summary>
    private void setencount()
    {
        if (gmscript.isencount == 0)
        {
            gmscript.playSe("touch");
            gmscript.isencount = -1;
        }
        else
        {
            gmscript.playSe("cancel");
            gmscript.isencount = 0;
        }
    }
    private void setshowchest()
    {
        gmscript.playSe("touch");

        gmscript.ismapchest = true;
    }
    private void setdropup()
    {
        gmscript.playSe("touch");

        gmscript.isdropfull = true;
    }
    private void setraredropup()
    {
        gmscript.playSe("touch");

        gmscript.israredropfull = true;
    }

    /// <summary>
    /// Raises petlv by one for each team member that exists and whose job is not 9, logging the
    /// member's first name entry and new level.
    /// </summary>
    private void uppetlv()
    {
        gmscript.playSe("touch");

        for (int i = 0; i < gmscript.playerData.teamData.Length; i++)
        {
            CharData cd = gmscript.playerData.teamData[i];
            if (cd == null || cd.job == 9)
            {
                continue;
            }
            else
            {
                cd.petlv += 1;
                Debug.Log(cd.name[0] + " " + cd.petlv);
            }
        }
    }

    /// <summary>
    /// getmoney, getexp and getpro all read the same Getnumber field. A negative number parses and
    /// is passed to setMoney as is.
    /// </summary>
    private void getmoney()
    {
        string getNo = transform.FindChild("Canvas/background/Getnumber/Text").GetComponent<Text>().text.ToLower();
        if (getNo == string.Empty)
        {
            gmscript.playSe("ng");
            return;
        }

        int money = 0;
        if (!int.TryParse(getNo, out money))
        {
            gmscript.playSe("ng");
            return;
        }

        // The money sound plays only after a successful parse.
        gmscript.playSe("money");
        gmscript.playerData.setMoney(money);

    }

    /// <summary>
    /// Adds the same amount to charexp of every non-null team slot; lv itself is not touched here.
    /// </summary>
    private void getexp()
    {
        string getNo = transform.FindChild("Canvas/background/Getnumber/Text").GetComponent<Text>().text.ToLower();
        if (getNo == string.Empty)
        {
            gmscript.playSe("ng");
            return;
        }

        int exp = 0;
        if (!int.TryParse(getNo, out exp))
        {
            gmscript.playSe("ng");
            return;
        }

        gmscript.playSe("touch");
        for (int i = 0; i < gmscript.playerData.teamData.Length; i++)
        {
            if (gmscript.playerData.teamData[i] != null)
            {
                gmscript.playerData.teamData[i].charexp += exp;
            }
        }
    }

    /// <summary>
    /// Same input handling as getexp, but the amount goes to the jobexp entry indexed by each
    /// member's current job.
    /// </summary>
    private void getpro()
    {
        string getNo = transform.FindChild("Canvas/background/Getnumber/Text").GetComponent<Text>().text.ToLower();
        if (getNo == string.Empty)
        {
            gmscript.playSe("ng");
            return;
        }

        int exp = 0;
        if (!int.TryParse(getNo, out exp))
        {
            gmscript.playSe("ng");
            return;
        }

        gmscript.playSe("touch");
        for (int i = 0; i < gmscript.playerData.teamData.Length; i++)
        {
            if (gmscript.playerData.teamData[i] != null)
            {
                Debug.Log("Cheat Exp");
                gmscript.playerData.teamData[i].jobexp[gmscript.playerData.teamData[i].job] += exp;
            }
        }
    }
    /// <summary>
    /// For each item whose item value is 0, 1 or 2, sets exp to what getNextExp returns; empty
    /// slots and other items are skipped.
    /// </summary>
    private void getuse()
    {
        gmscript.playSe("touch");

        for (int i = 0; i < gmscript.playerData.itemData.Length; i++)
        {
            if (gmscript.playerData.itemData[i] != null
                && gmscript.playerData.itemData[i].item > -1
                && gmscript.playerData.itemData[i].item < 3)
            {
                gmscript.playerData.itemData[i].exp = gmscript.playerData.itemData[i].getNextExp();
            }
        }
    }

    /// <summary>
    /// Calls getNewskill(1) once on each non-null team member.
    /// </summary>
    private void getskill()
    {
        gmscript.playSe("touch");
        for (int i = 0; i < gmscript.playerData.teamData.Length; i++)
        {
            if (gmscript.playerData.teamData[i] != null)
            {
                gmscript.playerData.teamData[i].getNewskill(1);
            }
        }
    }

    /// <summary>
    /// Reveals the map of the current place. Dungeon 50 fills the separate ijigen arrays; any other
    /// dungeon fills the automap entries for the current dungeon and floor.
    /// </summary>
    private void getmap()
    {
        gmscript.playSe("touch");

        if (gmscript.playerData.placeData[0] == 50)
        {
            // Fills only the inner 10x10 block, x and y from 5 to 14, at index x*20+y; for example
            // x=5, y=5 gives 105. Each new record stores that cell's ijigenmap value minus one.
            for (int x = 5; x < 15; x++)
            {
                for (int y = 5; y < 15; y++)
                {
                    int i = (x * 20) + y;
                    gmscript.playerData.ijigenautomap[i] = new MapData();
                    gmscript.playerData.ijigenautomap[i].map = gmscript.playerData.ijigenmap[i].map - 1;
                }
            }
        }
        else
        {
            // Every automap entry matching the current dungeon and floor gets all 400 records of
            // the 20x20 grid replaced.
            for (int i = 0; i < gmscript.playerData.automap.Length; i++)
            {
                if (gmscript.playerData.automap[i] != null
                    && gmscript.playerData.automap[i].dungeon == gmscript.playerData.placeData[0]
                    && gmscript.playerData.automap[i].floor == gmscript.playerData.placeData[1])
                {
                    for (int x = 0; x < 20; x++)
                    {
                        for (int y = 0; y < 20; y++)
                        {
                            int[] placeData = { gmscript.playerData.placeData[0], gmscript.playerData.placeData[1], x, y };
                            // The chip is the database map value for that cell minus one, the same
                            // offset MenuDungeon applies when it reads the current cell.
                            int map = DataBase.getDungeonMap(placeData) - 1;

                            int j = (x * 20) + y;
                            gmscript.playerData.automap[i].maprecord[j] = new MapRecord();
                            gmscript.playerData.automap[i].maprecord[j].mapchip = map;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds up to 11 x 12 = 132 characters. Levels are i*5 clamped to 1..50, so i=0 gives 1, i=3
    /// gives 15 and i=10 gives 50. Jobs run from 1 to 12, each name is the job's first name entry
    /// plus "Lv" and the level, and the id is the current charnum.
    /// </summary>
    private void createchar()
    {
        gmscript.playSe("cheat");

        int levelup = 5;

        for (int i = 0; i < 11; i++)
        {
            for (int j = 1; j < 13; j++)
            {
                int lv = i * levelup;
                if(lv > 50)
                {
                    lv = 50;
                }
                if(lv < 1)
                {
                    lv = 1;
                }

                CharData newcd = new CharData();

                newcd.createNewchar("" + gmscript.playerData.charnum, "" + DataBase.jobData[j].name[0] + "Lv" + lv, 0, j);

                // Accumulates experience as if levelling from 1 to lv-1. For each k, lv and joblv
                // are first set to k so getNextExp and getNextJobExp return that step's amount;
                // for lv=1 the loop does not run.
                for(int k = 1; k < lv; k++)
                {
                    newcd.lv = k;
                    newcd.charexp += newcd.getNextExp();

                    newcd.joblv[newcd.job] = k;
                    newcd.jobexp[j] += newcd.getNextJobExp();
                }

                // Both levels are reset to 1 afterwards, so only the experience totals stay
                // raised.
                newcd.lv = 1;
                newcd.joblv[newcd.job] = 1;

                int l = 0;
                // Looks for the first empty roster slot.
                for (l = 0; l < gmscript.playerData.charData.Length; l++)
                {
                    if (gmscript.playerData.charData[l] == null)
                    {
                        break;
                    }
                }
                // A full roster ends the batch.
                if (l == gmscript.playerData.charData.Length)
                {
                    return;
                }
                gmscript.playerData.charData[l] = newcd;

                // charnum advances only after a successful insert, so every created character gets
                // a distinct id.
                gmscript.playerData.charnum++;
            }
        }
    }

    /// <summary>
    /// Replaces the team with 4 empty slots and the roster with 150, then sets chara to "-1" on
    /// every existing item so none still refers to a removed character.
    /// </summary>
    private void deletechar()
    {
        gmscript.playSe("cheat");
        gmscript.playerData.teamData = new CharData[4];
        gmscript.playerData.charData = new CharData[150];
        for (int i = 0; i < gmscript.playerData.itemData.Length; i++)
        {
            if(gmscript.playerData.itemData[i] != null)
            {
                gmscript.playerData.itemData[i].chara = "-1";
            }
        }
    }
    /// <summary>
    /// Flips sex for each team member: 0 becomes 1 and any other value becomes 0.
    /// </summary>
    private void changesex()
    {
        gmscript.playSe("cheat");

        for (int i = 0; i < gmscript.playerData.teamData.Length; i++)
        {
            if(gmscript.playerData.teamData[i] != null)
            {
                if(gmscript.playerData.teamData[i].sex == 0)
                {
                    gmscript.playerData.teamData[i].sex = 1;
                }
                else
                {
                    gmscript.playerData.teamData[i].sex = 0;
                }
            }
        }
    }

    /// <summary>
    /// Pops the window string, then returns to the battle menu if a Battle clone exists or to the
    /// settings menu otherwise, and destroys this menu.
    /// </summary>
    private void cancel()
    {
        gmscript.playSe("cancel");
        gmscript.backWinstr();

        // A GameObject tests true only when Find returned a live object.
        if (GameObject.Find("Battle(Clone)"))
        {
            Instantiate(gmscript.menuBattle[gmscript.systemData.buttontype]);
        }
        else
        {
            Instantiate(gmscript.menuSetting);
        }
        Destroy(gameObject);
    }
}
