/*
 * Runs the dungeon command menu. On Start, the MenuDungeon, MenuDungeon1 and MenuDungeon2 clones
 * show tutorial text and hide direction buttons ruled out by the current map cell or by the
 * gmScript move arrays. They also record and refresh the automap and check whether the map is
 * complete. Update forwards taps on 2D colliders to their eventScript while gmScript.isCommand is
 * set. Each direction button advances the tutorial, turns the four walkers, hands its move array
 * to dgnScript.moveScreen and destroys the menu, so every step needs a new menu. GameManager and
 * Dungeon(Clone) must both exist when Start runs.
 */
using UnityEngine;

public class MenuDungeon : MonoBehaviour
{
    private telretia2DScript telretia;
    private gmScript gmscript;
    private dgnScript dgnscript;
    private GameObject textbox;
    [SerializeField]
    private GameObject tutorialmark;
    [SerializeField]
    private GameObject buttonUpObj;
    [SerializeField]
    private GameObject buttonRightObj;
    [SerializeField]
    private GameObject buttonDownObj;
    [SerializeField]
    private GameObject buttonLeftObj;

    /// <summary>
    /// Scaling is applied in Awake so it is in place before Start and the first frame.
    /// </summary>
    void Awake()
    {
        GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
    }

    void Start()
    {
        telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
        gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
        dgnscript = GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>();

        // Other clone names skip this setup; Start then only caches references.
        if (gameObject.name == "MenuDungeon(Clone)"
            || gameObject.name == "MenuDungeon1(Clone)"
            || gameObject.name == "MenuDungeon2(Clone)")
        {
            textbox = Instantiate(gmscript.winText);
            textbox.transform.parent = gameObject.transform;

            if(GameObject.Find("tutorialmark(Clone)") != null)
            {
                Destroy(GameObject.Find("tutorialmark(Clone)"));
            }

            // Stages 7 and 9 also add a pointer mark at a fixed canvas position, stages 11 to 13
            // share the same chest text, and 14 shows judgement text. Any old mark was removed
            // just above, so at most one is shown.
            if (gmscript.playerData.tutorial == 7)
            {
                gmscript.setTextbox(textbox, DataBaseText.getText("letsmapobject1", gmscript.systemData.language), DataBaseText.getText("letsmapobject2", gmscript.systemData.language), string.Empty);

                GameObject tutorialgobj = Instantiate(tutorialmark);
                tutorialgobj.transform.SetParent(transform.FindChild("Canvas").transform);

                // Scale is reset to 1 because SetParent keeps the world scale by default, which
                // alters the local scale under the canvas.
                tutorialgobj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                tutorialgobj.GetComponent<RectTransform>().anchoredPosition = new Vector2(63,50);
            }
            else if(gmscript.playerData.tutorial == 9)
            {
                gmscript.setTextbox(textbox, DataBaseText.getText("letschestmark1", gmscript.systemData.language), DataBaseText.getText("letschestmark2", gmscript.systemData.language), string.Empty);

                GameObject tutorialgobj = Instantiate(tutorialmark);
                tutorialgobj.transform.SetParent(transform.FindChild("Canvas").transform);

                tutorialgobj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                tutorialgobj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-148, 228);
            }
            else if (gmscript.playerData.tutorial == 11)
            {
                gmscript.setTextbox(textbox, DataBaseText.getText("letschest1", gmscript.systemData.language), DataBaseText.getText("letschest2", gmscript.systemData.language), string.Empty);
            }
            else if (gmscript.playerData.tutorial == 12)
            {
                gmscript.setTextbox(textbox, DataBaseText.getText("letschest1", gmscript.systemData.language), DataBaseText.getText("letschest2", gmscript.systemData.language), string.Empty);
            }
            else if (gmscript.playerData.tutorial == 13)
            {
                gmscript.setTextbox(textbox, DataBaseText.getText("letschest1", gmscript.systemData.language), DataBaseText.getText("letschest2", gmscript.systemData.language), string.Empty);
            }
            else if (gmscript.playerData.tutorial == 14)
            {
                gmscript.setTextbox(textbox, DataBaseText.getText("letsjudg1", gmscript.systemData.language), DataBaseText.getText("letsjudg2", gmscript.systemData.language), string.Empty);
            }

            // isCommand enables tap handling in Update, and selectcharid "-1" clears any selected
            // character.
            gmscript.isCommand = true;
            gmscript.selectcharid = "-1";

            // Uses the current cell's map value minus one. Each listed value hides the button on
            // that side, and a move array whose first entry is -99 also hides it; for example,
            // move0[0] == -99 hides Up.
            int map = DataBase.getDungeonMap(gmscript.playerData.placeData) - 1;
            if (map == 18 || map == 22 || map == 26 || map == 30 || map == 33 || map == 35 || map == 36 || map == 39 || map == 40 || map == 43 || map == 44 || map == 45 || gmscript.move0[0] == -99 )
            {
                buttonUpObj.SetActive(false);
            }

            if (map == 19 || map == 23 || map == 27 || map == 31 || map == 32 || map == 36 || map == 37 || map == 40 || map == 41 || map == 42 || map == 44 || map == 45 || gmscript.move1[0] == -99)
            {
                buttonRightObj.SetActive(false);
            }

            if (map == 16 || map == 20 || map == 24 || map == 28 || map == 33 || map == 34 || map == 37 || map == 38 || map == 41 || map == 42 || map == 43 || map == 45 || gmscript.move2[0] == -99)
            {
                buttonDownObj.SetActive(false);
            }

            if (map == 17 || map == 21 || map == 25 || map == 29 || map == 32 || map == 34 || map == 35 || map == 38 || map == 39 || map == 42 || map == 43 || map == 44 || gmscript.move3[0] == -99)
            {
                buttonLeftObj.SetActive(false);
            }

            // recAutomap is called before MapUpData or a new map menu, so both see any record it
            // makes.
            gmscript.recAutomap();

            // An open map is refreshed; otherwise a new one opens only when isautomap, the flag
            // buttonMap toggles, is on.
            if (GameObject.Find("MenuMap(Clone)") != null)
            {
                GameObject.Find("MenuMap(Clone)").GetComponent<MenuMap>().MapUpData();
            }
            else if (gmscript.playerData.isautomap)
            {
                GameObject mapmenu = Instantiate(gmscript.menuMap[gmscript.systemData.buttontype]);
                // The name is forced so that lookups by "MenuMap(Clone)" find it whichever menuMap
                // variant was created.
                mapmenu.name = "MenuMap(Clone)";
                mapmenu.transform.parent = GameObject.Find("Dungeon(Clone)").transform;
            }

            // For dungeon 50 not yet completed, completion means every ijigenautomap cell in the
            // inner block of rows and columns 5 to 14 is filled. The result is stored once as
            // ijigencomplete = 1.
            bool iscomp = true;
            if (gmscript.playerData.placeData[0] == 50
                && gmscript.playerData.ijigencomplete == 0)
            {

                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 20; j++)
                    {
                        if (i > 4 && i < 15 && j > 4 && j < 15)
                        {
                            int mapnum = i * 20 + j;
                            if (gmscript.playerData.ijigenautomap[mapnum] == null)
                            {
                                iscomp = false;
                            }
                        }
                    }
                }

                if (iscomp)
                {
                    gmscript.playerData.ijigencomplete = 1;
                }
            }
            else if (gmscript.playerData.placeData[0] != 50)
            {
                // Finds the flat automap index of the current dungeon and floor by counting floors
                // in order. The inner break leaves only the floor loop, but later floors no longer
                // match, so automapno keeps the right value.
                int floorcount = 0;
                int automapno = 0;
                for (int i = 0; i < DataBase.dungeonData.Length; i++)
                {
                    for (int j = 0; j < DataBase.dungeonData[i].floorData.Length; j++)
                    {
                        if (i == gmscript.playerData.placeData[0] && j == gmscript.playerData.placeData[1])
                        {
                            automapno = floorcount;
                            break;
                        }
                        floorcount++;
                    }
                }

                // The floor counts as complete only when every maprecord is non-null; alertBoss is
                // then called on each start of this menu on that floor.
                for (int i = 0; i < gmscript.playerData.automap[automapno].maprecord.Length; i++)
                {
                    if (gmscript.playerData.automap[automapno].maprecord[i] == null)
                    {
                        iscomp = false;
                    }
                }

                if (iscomp)
                {
                    dgnscript.alertBoss(gmscript.playerData.placeData, 0);
                }
            }
            // showIcon runs for every place, dungeon 50 included.
            dgnscript.showIcon();
        }
    }

    void Update()
    {
        // Only menus whose name contains "MenuDungeon" react, and only while isCommand is set. The
        // hit collider's eventScript fires only when its id is non-empty.
        if (gameObject.name.IndexOf("MenuDungeon") != -1 && Input.GetMouseButtonDown(0) && gmscript.isCommand)
        {
            Vector2 tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D collision2d = Physics2D.OverlapPoint(tapPoint);

            if (collision2d)
            {
                GameObject hit = collision2d.gameObject;
                if (hit.GetComponent<eventScript>().id != string.Empty)
                {
                    hit.GetComponent<eventScript>().getEvent();
                }
            }
        }
    }

    /// <summary>
    /// Appends "Cmp" to windowMode, extending the window string, then asks showWindow to open it
    /// for this object.
    /// </summary>
    public void buttonCamp()
    {
        gmscript.windowMode += "Cmp";
        gmscript.showWindow(gameObject);
    }

    /// <summary>
    /// Toggles the map menu and stores the choice in isautomap, which Start reads to reopen the map
    /// on later menus.
    /// </summary>
    public void buttonMap()
    {
        gmscript.playSe("touch");

        if (GameObject.Find("MenuMap(Clone)") == null)
        {
            gmscript.playerData.isautomap = true;
            GameObject mapmenu = Instantiate(gmscript.menuMap[gmscript.systemData.buttontype]);
            mapmenu.name = "MenuMap(Clone)";
            mapmenu.transform.parent = GameObject.Find("Dungeon(Clone)").transform;
        }
        else
        {
            gmscript.playerData.isautomap = false;
            Destroy(GameObject.Find("MenuMap(Clone)"));
        }
    }

    /// <summary>
    /// progressTutorial runs first, so stage 9 becomes 10 and misses the 7-or-8 check, while 7 or 8
    /// ends at 9. Only Up has this jump.
    /// </summary>
    public void buttonUp()
    {
        progressTutorial();

        if(gmscript.playerData.tutorial == 7 || gmscript.playerData.tutorial == 8)
        {
            gmscript.playerData.tutorial = 9;
        }

        // A move is refused only when element 4 equals this direction's index, 0 for Up, and
        // element 0 is -99. Then "ng" plays and the menu stays.
        if (gmscript.move0[4] == 0 && gmscript.move0[0] == -99)
        {
            gmscript.playSe("ng");
            return;
        }

        // WalkChar0 to WalkChar3 must all exist.
        for (int i = 0; i < 4; i++)
        {
            GameObject.Find("WalkChar" + i).GetComponent<walkScript>().turnWalk(walkScript.WALK_TYPE.UP);
        }

        // Passes the whole array and its element 4 to moveScreen, then destroys this menu.
        dgnscript.moveScreen(gmscript.move0, gmscript.move0[4]);
        Destroy(gameObject);
    }

    /// <summary>
    /// Same flow as buttonUp with move1, index 1 and a right turn, without the stage 7 or 8 jump.
    /// </summary>
    public void buttonRight()
    {
        progressTutorial();

        if (gmscript.move1[4] == 1 && gmscript.move1[0] == -99)
        {
            gmscript.playSe("ng");
            return;
        }

        for (int i = 0; i < 4; i++)
        {
            GameObject.Find("WalkChar" + i).GetComponent<walkScript>().turnWalk(walkScript.WALK_TYPE.RIGHT);
        }

        dgnscript.moveScreen(gmscript.move1, gmscript.move1[4]);
        Destroy(gameObject);
    }

    /// <summary>
    /// Same flow as buttonRight with move2, index 2 and a down turn.
    /// </summary>
    public void buttonDown()
    {
        progressTutorial();

        if (gmscript.move2[4] == 2 && gmscript.move2[0] == -99)
        {
            gmscript.playSe("ng");
            return;
        }

        for (int i = 0; i < 4; i++)
        {
            GameObject.Find("WalkChar" + i).GetComponent<walkScript>().turnWalk(walkScript.WALK_TYPE.DOWN);
        }

        dgnscript.moveScreen(gmscript.move2, gmscript.move2[4]);
        Destroy(gameObject);
    }

    /// <summary>
    /// Same flow as buttonRight with move3, index 3 and a left turn.
    /// </summary>
    public void buttonLeft()
    {
        progressTutorial();

        if (gmscript.move3[4] == 3 && gmscript.move3[0] == -99)
        {
            gmscript.playSe("ng");
            return;
        }

        for (int i = 0; i < 4; i++)
        {
            GameObject.Find("WalkChar" + i).GetComponent<walkScript>().turnWalk(walkScript.WALK_TYPE.LEFT);
        }

        dgnscript.moveScreen(gmscript.move3, gmscript.move3[4]);
        Destroy(gameObject);
    }

    /// <summary>
    /// Opens the dungeon help page in the external browser.
    /// </summary>
    public void buttonHelp()
    {
        Application.OpenURL("http://studio.example/dungeonrpg/help_jp#dungeon");
    }

    /// <summary>
    /// Runs on every move. Stage 9 goes to 10, stages 11 to 13 remove any tutorial mark and return
    /// to 10, and 14 goes to 15. The checks run in order, and a value set by one check matches none
    /// of the later checks.
    /// </summary>
    private void progressTutorial()
    {
        if (gmscript.playerData.tutorial == 9)
        {
            gmscript.playerData.tutorial = 10;
        }

        if (gmscript.playerData.tutorial == 11 || gmscript.playerData.tutorial == 12 || gmscript.playerData.tutorial == 13)
        {
            if (GameObject.Find("tutorialmark(Clone)") != null)
            {
                Destroy(GameObject.Find("tutorialmark(Clone)"));
            }
            gmscript.playerData.tutorial = 10;
        }

        if(gmscript.playerData.tutorial == 14)
        {
            gmscript.playerData.tutorial = 15;
        }
    }
}
