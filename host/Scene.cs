// The host's placeholder scene: what the engine would have loaded from the game's scene files
// (which are missing, like its art). Scene roots the scripts find by name, and one placeholder
// prefab per prefab field, carrying the game's scripts where the code expects them. Everything
// else is blank.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds, on each call to Build, the objects the game's scripts look up at start: a camera root
/// and a GameManager root, both inactive until the end, plus root objects made through P and stored
/// in the fields of gmScript and other scripts. After the wiring, Fill walks every prefab and the
/// manager and puts a blank object into each serialized field that is still empty. Only then are
/// the two roots switched on.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Written into gm.gameVersion during Build.
    /// </summary>
    public const string Version = "1.0.0";
    /// <summary>
    /// Holds every root made through P, in creation order. The fill pass at the end of Build walks
    /// exactly this list, so a root made directly with new Node or new GameObject is not filled.
    /// </summary>
    static readonly List<GameObject> prefabs = new List<GameObject>();

    /// <summary>
    /// Makes a new root with a null parent and true as the third argument, and records its
    /// GameObject in prefabs. Every prefab builder below starts here.
    /// </summary>
    static Node P(string name)
    {
        var n = new Node(name, null, true);
        prefabs.Add(n.go);
        return n;
    }

    // Children with Button.cs, each calling the method of its name on the parent.
    static Node Buttons(this Node n, params string[] actions)
    {
        // Each child is named after its action and gets a Button whose actionid is that same
        // string, plus a tap area. For example, Buttons("buttonExit") yields a child "buttonExit"
        // with actionid "buttonExit".
        foreach (var a in actions) n.Child(a, c => c.Add<Button>().Set("actionid", a).Tap());
        return n;
    }
    // Children carrying the menu's own script and a tap rect, compared by name.
    static Node Own<T>(this Node n, params string[] names) where T : Component
    {
        // Unlike Buttons, this sets no id: each child just gets its own T and a tap area.
        foreach (var a in names) n.Child(a, c => c.Add<T>().Tap());
        return n;
    }
    static Node Cancel(this Node n)
    {
        // Every menu built with Cancel gets a child of the same name, whose buttonid is "cancel".
        return n.Child("button_cancel", c => c.Add<MenuCommand>().Set("buttonid", "cancel").Tap());
    }
    // A MenuCommand on a collider: a tap on it runs its own buttonid.
    static Node Command(this Node n, string name, string id, float x, float y)
    {
        // Name and buttonid are separate arguments, though every caller here passes the same
        // string for both. The child is placed with Box(x, y) instead of a tap rect.
        return n.Child(name, c => c.Add<MenuCommand>().Set("buttonid", id).Box(x, y));
    }
    // The purse: Money writes the player's money into its TextMesh every frame.
    static Node Purse(this Node n) { return n.Child("Money", c => c.Add<TextMesh>().Add<Money>()); }
    // The code pad's hidden trigger: ten taps on its collider.
    static Node Cheat(this Node n) { return n.Child("Cheat", c => c.Add<MenuCommand>().Set("buttonid", "cheat").Box(9, 14)); }
    /// <summary>
    /// Builds a win_text root with three TextMesh children: text0, text1 and text2.
    /// </summary>
    static Node Win() { return P("win_text").Child("text0", c => c.Add<TextMesh>()).Child("text1", c => c.Add<TextMesh>()).Child("text2", c => c.Add<TextMesh>()); }
    /// <summary>
    /// Builds a root carrying T and a tap rect 280 wide starting at x 20. For example,
    /// Row&lt;MenuList&gt;("listchar", 400, 40) taps Rect(20, 400, 280, 40).
    /// </summary>
    static Node Row<T>(string name, float y, float h) where T : Component { return P(name).Add<T>().Tap(new Rect(20, y, 280, h)); }
    /// <summary>
    /// Builds a root whose TimeDelete has time set to 30. The SE, ending roll and battle mark
    /// prefabs are built on it.
    /// </summary>
    static Node Timed(string name) { return P(name).Add<TimeDelete>().Set("time", 30); }
    /// <summary>
    /// Appends each index, formatted with format, to prefix. Names("eqinfo", 4) gives eqinfo0 to
    /// eqinfo3, and a format of "00" would give eqinfo00 to eqinfo03. With n 0 the array is empty.
    /// </summary>
    static string[] Names(string prefix, int n, string format = "")
    {
        var a = new string[n];
        for (int i = 0; i < n; i++) a[i] = prefix + i.ToString(format);
        return a;
    }

    /// <summary>Builds the scene; the game starts at the next frame.</summary>
    public static void Build()
    {
        // Cleared first because every P call below appends to prefabs. Without this, a second
        // Build would fill the old roots again along with the new ones.
        prefabs.Clear();
        Node.slot = 0;
        EngineLoop.Reset();

        // --- roots
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // Kept inactive until after the fill pass, like the manager, so nothing on either root
        // starts before every field has a value.
        camera.SetActive(false);
        // Placed ten units back along z from the plane at z 0.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        var telretia = camera.AddComponent<telretia2DScript>();
        // Sets a 320 by 480 game area. The full-screen tap rects below, such as Rect(0, 0, 320,
        // 480), use the same size.
        telretia.gameWidth = 320; telretia.gameHeight = 480;

        var manager = new GameObject("GameManager");
        manager.SetActive(false);
        // gm is the component that most prefabs below are assigned to. useScript and Sound share
        // its GameObject.
        var gm = manager.AddComponent<gmScript>();
        manager.AddComponent<useScript>();
        var sound = manager.AddComponent<Sound>();
        // SE is a child of the manager with its own AudioSource, separate from the SE prefab built
        // below.
        var se = new GameObject("SE");
        se.AddComponent<AudioSource>();
        se.transform.SetParent(manager.transform);
        var back = new GameObject("BackFeed");
        back.transform.localScale = Vector3.zero;

        // The BGM prefab is a bare AudioSource, while each SE prefab also carries TimeDelete from
        // Timed.
        sound.bgmprefab = P("BGM").Add<AudioSource>().go;
        sound.seprefab = Timed("SE").Add<AudioSource>().go;

        // --- gmScript's prefabs
        gm.gameVersion = Version;
        gm.loading = P("loading").go;
        // StartLogo starts inactive; LoadingLogo is left as created.
        gm.titlePrefab = P("Title").Add<MenuTitle>()
            .Child("StartLogo", c => c.Active(false)).Child("LoadingLogo").go;
        // The town node is created before townManager is added, so the indexer can fetch its
        // iconbagover child (which starts inactive) for the iconbagover field.
        var town = P("Town").Child("iconbagover", c => c.Active(false));
        gm.townPrefab = town.Add<townManager>().Set("iconbagover", town["iconbagover"]).go;

        var dungeon = P("Dungeon").Add<SpriteRenderer>().Add<dgnScript>();
        // Adds six children, icon0 to icon5.
        for (int i = 0; i < 6; i++) dungeon.Child("icon" + i);
        gm.dungeonPrefab = dungeon.go;
        // Runs after Add<dgnScript>, since it writes into that component's fields.
        BuildDungeon(dungeon.go.GetComponent<dgnScript>());

        var team = P("Team").Child("CoverSprite", c => c.Add<SpriteRenderer>()).Child("Frame", c => c.Add<SpriteRenderer>())
            .Child("TeamInfo", c => c.Add<teaminfoScript>());
        // The walkers WalkChar0 to WalkChar3 sit at x = -3 + 2i, so at -3, -1, 1 and 3, all at y
        // -4.
        for (int i = 0; i < 4; i++)
            team.Child("WalkChar" + i, c => c.Add<SpriteRenderer>().Add<walkScript>().go.transform.localPosition = new Vector3(-3 + 2 * i, -4, 0));
        gm.teamPrefab = team.go;

        gm.battlePrefab = BuildBattle();

        var ending = P("Ending").Add<endingScript>();
        // The touch child of EndingRoll3 covers the full 320 by 480 area and carries its own
        // endingScript.
        var roll3 = P("EndingRoll3").Child("touch", c => c.Add<endingScript>().Tap(new Rect(0, 0, 320, 480)));
        // The two roll prefabs are timed TextMesh roots. The two string arrays have five entries
        // each and line up by index.
        ending.Set("endingrollPrefab1", Timed("EndingRoll1").Add<TextMesh>().go)
            .Set("endingrollPrefab2", Timed("EndingRoll2").Add<TextMesh>().go)
            .Set("endingrollPrefab3", roll3.go)
            .Set("endingroll1", new[] { "Director", "Program", "Graphics", "Sound", "Special thanks" })
            .Set("endingroll2", new[] { "telretia", "telretia", "telretia", "telretia", "You" });
        gm.endingPrefab = ending.go;

        // Buttons adds one child per action under the menu; Purse adds a Money child.
        gm.reviewPrefab = P("MenuReview").Add<MenuReview>().Buttons("button_okreview", "button_noreview").go;
        gm.menuTown = P("MenuTown").Add<MenuTown>().Buttons("buttonGuild", "buttonInn", "buttonClinic", "buttonSetting", "buttonShop",
            "buttonGate", "buttonHelp", "buttonDownload1", "buttonDownload2", "buttonDefenseBomb").Purse().go;
        gm.menuGuild = P("MenuGuild").Add<MenuGuild>().Buttons("buttonEntry", "buttonExit", "buttonSkill", "buttonTeam", "buttonChar",
            "buttonItem", "buttonEvent", "buttonJob", "buttonHelp").go;
        gm.menuInn = P("MenuInn").Add<MenuInn>().Buttons("buttonExit", "buttonStay", "buttonStock", "buttonTake", "buttonHelp").Purse().go;
        gm.menuClinic = P("MenuClinic").Add<MenuClinic>().Buttons("buttonExit", "buttonCure", "buttonHelp").Purse().go;
        // The shop's commands form a grid. Five buy commands sit at x -8, -4, 0, 4 and 8 on y 6;
        // sell, judg, modify and changingroom sit at x -8 to 4 on y 2.
        gm.menuShop = P("MenuShop").Add<MenuShop>().Cancel()
            .Command("buyweapon", "buyweapon", -8, 6).Command("buyarmor", "buyarmor", -4, 6).Command("buyshield", "buyshield", 0, 6)
            .Command("buyaccessory", "buyaccessory", 4, 6).Command("buyitem", "buyitem", 8, 6)
            .Command("sell", "sell", -8, 2).Command("judg", "judg", -4, 2).Command("modify", "modify", 0, 2)
            .Command("changingroom", "changingroom", 4, 2).Purse().go;
        // The item menu's buttons each carry MenuItems and are told apart by name; Cancel is added
        // after them.
        gm.menuItem = P("MenuItem").Add<MenuItems>().Own<MenuItems>("button_use", "button_buy", "button_sell", "button_equip",
            "button_modify", "button_remove", "button_extract", "button_dump").Cancel().go;
        gm.menuName = P("MenuName").Add<MenuName>().Add<textboxScript>().Own<MenuName>("button_male", "button_female").Cancel().go;

        var job = P("MenuJob").Add<MenuJob>();
        // Builds twelve job buttons, button_job00 to button_job11, carrying jobno 1 to 12 and
        // tagged job_select. Their symbols get 16 by 16 rects at x 20 + 20i on y 300, so
        // symbol_job11 sits at x 240.
        for (int i = 0; i < 12; i++)
        {
            int no = i + 1;
            job.Child("button_job" + i.ToString("00"), c => c.Add<MenuJob>().Set("jobno", no).Tap().Tag("job_select"));
            job.Child("symbol_job" + i.ToString("00"), c => c.Tap(new Rect(20 + i * 20, 300, 16, 16)));
        }
        // The select child gets a zero-size rect; button_check and the cancel child follow.
        job.Child("select", c => c.Add<MenuJob>().Tap(new Rect(0, 0, 0, 0))).Own<MenuJob>("button_check").Cancel();
        gm.menuJob = job.go;

        // The three row prefabs share one rect, Rect(20, 400, 280, 40). The position child holds
        // the front and back buttons one level down.
        var list = P("MenuList").Add<MenuList>()
            .Set("listcharPrefab", Row<MenuList>("listchar", 400, 40).go)
            .Set("listitemPrefab", Row<MenuList>("listitem", 400, 40).go)
            .Set("listskillPrefab", Row<MenuList>("listskill", 400, 40).go).Add<eventScript>()
            .Own<MenuList>("button_right", "button_left", "button_infochange")
            .Child("position", c => c.Own<MenuList>("button_front", "button_back")).Cancel();
        gm.menuList = list.go;

        // Adds eqinfo0 to eqinfo3 and skillinfo0 to skillinfo5 through Names, all carrying
        // MenuChar.
        gm.menuChar = P("MenuChar").Add<MenuChar>().Own<MenuChar>("arrow_left", "arrow_right", "button_person", "button_changeequip",
            "button_changeskill", "button_changepos", "button_teamout", "button_chardelete")
            .Own<MenuChar>(Names("eqinfo", 4)).Own<MenuChar>(Names("skillinfo", 6)).Child("stateinfo").Cancel().go;
        // The buttons are added before MenuEntrance, so buttonIjigen can be looked up and stored
        // in ijigenobj.
        var entrance = P("MenuEntrance").Buttons("buttonSougen", "buttonIjigen", "buttonExit", "buttonHelp");
        gm.menuEntrance = entrance.Add<MenuEntrance>().Set("ijigenobj", entrance["buttonIjigen"]).go;
        gm.menuTeam = P("MenuTeam").Add<MenuTeam>().Set("listTeam", Row<MenuTeam>("listteam", 400, 60).go).Cancel().go;

        // One tutorialmark prefab is shared by both MenuDungeon prefabs.
        gm.tutorialmark = P("tutorialmark").Add<RectTransform>().go;
        // menuDungeon, menuMap and menuBattle each hold two separately built but identical
        // prefabs.
        gm.menuDungeon = new[] { MenuDungeon(gm.tutorialmark), MenuDungeon(gm.tutorialmark) };
        var camp = P("MenuCamp");
        // All four children are named button and differ only in buttonid. The battle menu's own
        // button child uses Uim the same way.
        foreach (var id in new[] { "Uim", "Ssc", "Stc", "Uei" }) camp.Child("button", c => c.Add<MenuCommand>().Set("buttonid", id).Tap());
        gm.menuCamp = camp.Cancel().go;
        gm.menuMap = new[] { MenuMap(), MenuMap() };
        // The chest menu's baloon field points at a separate root with an Animator.
        gm.menuChest = P("MenuChest").Add<MenuChest>().Set("baloon", P("Baloon_chest").Add<Animator>().go).go;
        gm.menuSetting = P("MenuSetting").Add<MenuSetting>().Own<MenuSetting>("button_backtitle", "button_sound", "button_language",
            "button_type", "button_datasave", "button_datadelete", "button_helpsite").Cancel().Cheat().go;

        // One iconYubi root is shared by both battle menus and the enemy menu.
        var yubi = P("iconYubi").go;
        var ijou = P("MenuIjou").Add<MenuIjou>().Child("close", c => c.Add<MenuIjou>().Tap(new Rect(0, 0, 320, 480)));
        // The balloon's menuIjou field points at the MenuIjou prefab, whose close child covers the
        // full screen. The size of its BoxCollider2D is set to 1 by 1 through Set.
        var baloon = P("baloon").Add<baloonScript>().Set("menuIjou", ijou.go).Add<BoxCollider2D>().Set("size", new Vector2(1, 1))
            .Child("icon", c => c.Add<SpriteRenderer>());
        gm.menuBattle = new[] { MenuBattle(yubi, baloon.go), MenuBattle(yubi, baloon.go) };
        gm.menuEnemy = P("MenuEnemy").Add<MenuEnemy>().Set("iconyubi", yubi).Cancel().go;
        // The type name MenuReasearch is used as it stands; its cancel child carries the same
        // script with a tap area.
        gm.menuResearch = P("MenuResearch").Add<MenuReasearch>().Child("button_cancel", c => c.Add<MenuReasearch>().Tap()).go;
        // Builds the code pad: ten digit buttons, button0 to button9, plus cancel, all through
        // Buttons.
        gm.menuCoad = P("MenuCode").Add<MenuCode>().Buttons(Names("button", 10)).Buttons("cancel").go;
        gm.menuDebug = P("MenuCheat").Add<MenuDebug>().Buttons("debugmode", "checkflag", "changeflag", "movedungeon", "movedimention",
            "setfreeshop", "setencount", "setshowchest", "setdropup", "setraredropup", "uppetlv", "getmoney", "getexp", "getpro",
            "getuse", "getskill", "getmap", "createchar", "deletechar", "changesex", "cancel")
            .Child("Canvas", c => c.Child("background", b => {   // input fields (tap, then type) and the flag display
                // Nine tappable input fields, each with a Text child, sit under Canvas/background
                // next to the FlagStatus Text.
                foreach (var f in new[] { "InputFlagNo", "ChangeFlagNo", "ChangeStatus", "DungeonNo", "DungeonFloar", "DungeonX", "DungeonY", "DimentionLevel", "Getnumber" })
                    b.Child(f, i => i.Tap().Child("Text", t => t.Add<UnityEngine.UI.Text>()));
                b.Child("FlagStatus", t => t.Add<UnityEngine.UI.Text>());
            })).go;
        var debug = P("Debug");
        // Thirteen children, each carrying both GUIText and debugScript.
        foreach (var n in new[] { "debugtext1", "debugtext2", "debuglog0", "debuglog1", "debuglog2", "debuglog3", "debuglog4",
            "debuglog5", "debuglog6", "debuglog7", "debuglog8", "debuglog9", "debugreset" })
            debug.Child(n, c => c.Add<GUIText>().Add<debugScript>());
        gm.debugPrefab = debug.go;
        gm.winText = Win().go;
        gm.skillPrefab = P("Skill").Add<useScript>().Set("effectPrefab", P("Effect").Add<effectScript>().go).go;
        // myadsobj is non-public, so it is set through reflection. GetField returns null if
        // gmScript has no such instance field, and SetValue would then throw.
        typeof(gmScript).GetField("myadsobj", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(gm, P("MyAds").Add<myAds>().Buttons("buttonDownload", "close").go);
        // Two language buttons, boxed at x -4 and 4 and sized 6 by 3, with no script of their own.
        gm.menuLanguage = P("MenuLanguage").Add<MenuLanguage>()
            .Child("Button_ja", c => c.Box(-4, 0, 6, 3)).Child("Button_en", c => c.Box(4, 0, 6, 3)).go;
        // Index 0 holds the ja logo and index 1 the en logo.
        gm.logo_title = new[] { P("logo_title_ja").go, P("logo_title_en").go };
        gm.logo_start = P("logo_start").go;

        // --- what the engine's scene loader leaves in every serialized field
        foreach (var p in prefabs) Fill(p, true);
        Fill(manager, false);
        // The roots are switched on last, after every field is set.
        camera.SetActive(true);
        manager.SetActive(true);
    }

    /// <summary>
    /// Every map object carries SpriteRenderer and eventScript. Passing collider false skips Box(0,
    /// 0); only the gas objects do this.
    /// </summary>
    static GameObject MapObj(string name, bool collider = true)
    {
        var n = P(name).Add<SpriteRenderer>().Add<eventScript>();
        if (collider) n.Box(0, 0);
        return n.go;
    }
    /// <summary>
    /// Names run from name0 to name(count-1).
    /// </summary>
    static GameObject[] MapObjs(string name, int count)
    {
        var a = new GameObject[count];
        for (int i = 0; i < count; i++) a[i] = MapObj(name + i);
        return a;
    }

    static void BuildDungeon(dgnScript d)
    {
        var screen = P("Screen").Add<SpriteRenderer>();
        // Screen sits 5 units up.
        screen.go.transform.localPosition = new Vector3(0, 5, 0);
        d.screenPrefab = screen.go;
        d.MapObj_Entrance = MapObjs("entrance", 7);
        // Renamed after MapObjs has named it entrance0; entrance1 to entrance6 keep their names.
        d.MapObj_Entrance[0].name = "dungeon_gate";
        // Sets the array sizes: 13 shortcuts, 12 enemies, 22 etc objects and 3 chests, each built
        // with a collider.
        d.MapObj_Shortcut = MapObjs("shortcut", 13);
        d.MapObj_Enemy = MapObjs("enemy", 12);
        d.MapObj_Gas = new[] { MapObj("gas0", false), MapObj("gas1", false) };
        d.MapObj_Etc = MapObjs("etc", 22);
        d.chestobj = MapObjs("chest", 3);
        d.MapObj_EnemyIjigen = MapObj("enemy_ijigen");
        d.MapObj_ijigenstep = MapObj("ijigenstep");
        d.MapObj_fall = P("fall").Add<SpriteRenderer>().go;
        // Alert gets alertScript and a tap area.
        d.bossalert = P("Alert").Add<alertScript>().Tap().go;
    }

    static GameObject BuildBattle()
    {
        // The auto button carries a btlScript of its own; icon_sing0 to icon_sing3 each hold a
        // GUITexture.
        var battle = P("Battle").Add<btlScript>()
            .Child("button_auto", c => c.Add<btlScript>().Tap())
            .Child("icon_sing0", c => c.Add<GUITexture>()).Child("icon_sing1", c => c.Add<GUITexture>())
            .Child("icon_sing2", c => c.Add<GUITexture>()).Child("icon_sing3", c => c.Add<GUITexture>());
        var pets = new GameObject[10];
        // Builds ten pet prefabs, all named pet, each with SpriteRenderer, AudioSource and
        // enemyScript.
        for (int i = 0; i < pets.Length; i++) pets[i] = P("pet").Add<SpriteRenderer>().Add<AudioSource>().Add<enemyScript>().go;
        var marks = new GameObject[4];
        // Builds four timed marks, markaction0 to markaction3.
        for (int i = 0; i < marks.Length; i++) marks[i] = Timed("markaction" + i).Add<SpriteRenderer>().go;
        var b = battle.go.GetComponent<btlScript>();
        // Unlike the pets and the robot, the enemy prefab also carries a BoxCollider2D.
        b.enemyPrefab = P("Enemy").Add<SpriteRenderer>().Add<BoxCollider2D>().Add<AudioSource>().Add<enemyScript>().go;
        b.enemyWin = P("EnemyWindow").Add<enemyScript>().Child("name", c => c.Add<GUIText>()).Child("action", c => c.Add<GUIText>()).go;
        b.resultWin = P("ResultWindow").go;
        // The robot array holds one karakuri prefab.
        b.robot = new[] { P("karakuri").Add<SpriteRenderer>().Add<AudioSource>().Add<enemyScript>().go };
        b.pet = pets;
        b.markaction = marks;
        return battle.go;
    }

    static GameObject MenuDungeon(GameObject tutorialmark)
    {
        // The Canvas child is added after the buttons. The indexer then fetches the four direction
        // buttons for MenuDungeon's Obj fields.
        var n = P("MenuDungeon").Buttons("buttonUp", "buttonRight", "buttonDown", "buttonLeft", "buttonCamp", "buttonMap", "buttonHelp")
            .Child("Canvas");
        return n.Add<MenuDungeon>().Set("tutorialmark", tutorialmark).Set("buttonUpObj", n["buttonUp"]).Set("buttonRightObj", n["buttonRight"])
            .Set("buttonDownObj", n["buttonDown"]).Set("buttonLeftObj", n["buttonLeft"]).go;
    }

    static GameObject MenuMap()
    {
        // teammark carries its own MenuMap, map gets a 10 by 10 rect at the origin, and
        // mapchip_box and mapmark_box are empty children.
        return P("MenuMap").Add<CreateMap>().Add<MenuMap>()
            .Child("teammark", c => c.Add<GUITexture>().Add<MenuMap>())
            .Child("map", c => c.Tap(new Rect(0, 0, 10, 10)))
            .Child("mapchip_box").Child("mapmark_box").go;
    }

    static GameObject MenuBattle(GameObject yubi, GameObject baloon)
    {
        // Each call makes its own MarkInfo root, while yubi and baloon are shared. The button
        // child runs Uim, and Cheat adds the code pad trigger.
        return P("MenuBattle").Add<MenuBattle>().Set("iconyubi", yubi).Set("markchar", P("MarkInfo").Add<GUITexture>().go).Set("baloon", baloon)
            .Own<MenuBattle>("button_damage", "button_defense", "button_useskill", "button_pos", "button_escape")
            .Child("button", c => c.Add<MenuCommand>().Set("buttonid", "Uim").Tap()).Cheat().go;
    }

    /// <summary>
    /// These are the types Fill treats as art: a null field of one of these types, or an empty
    /// array of them, gets a blank instance named after the field.
    /// </summary>
    static readonly Type[] art = { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(AudioClip) };

    /// <summary>Fills the serialized fields that the table leaves empty, as the engine's scene
    /// loader would: strings "", arrays empty (art arrays with blank placeholders), missing art
    /// blank, a GameObject or engine component a blank child named after the field.</summary>
    static void Fill(GameObject g, bool asset)
    {
        foreach (var c in g.GetComponents<MonoBehaviour>())
        {
            // FillSerialized runs first; the walk below then finds what is still empty.
            EngineLoop.FillSerialized(c);
            // Walks from the concrete type up to MonoBehaviour with DeclaredOnly, because
            // GetFields does not return private fields declared on base classes. This way each
            // level's own fields are seen exactly once.
            for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields are checked in this order. Empty art arrays are replaced. Any other
                    // non-null value, array, value type or string is kept. A null art field gets a
                    // blank. A null GameObject gets a new child named after the field under
                    // Node.Of(g, asset). A null engine component gets a new child carrying that
                    // component. Null fields typed as a MonoBehaviour stay null.
                    if (!EngineLoop.Serialized(f)) continue;
                    var ft = f.FieldType;
                    var v = f.GetValue(c);
                    if (ft.IsArray && Array.IndexOf(art, ft.GetElementType()) >= 0 && ((Array)v).Length == 0)
                    {
                        // An empty art array becomes 300 entries that all reference one blank. For
                        // example, a Sprite[] named icons would hold the same Sprite named icons
                        // 300 times.
                        var a = Array.CreateInstance(ft.GetElementType(), 300);
                        var blank = Blank(ft.GetElementType(), f.Name);
                        for (int i = 0; i < a.Length; i++) a.SetValue(blank, i);
                        f.SetValue(c, a);
                    }
                    else if (v != null || ft.IsArray || ft.IsValueType || ft == typeof(string)) continue;
                    else if (Array.IndexOf(art, ft) >= 0) f.SetValue(c, Blank(ft, f.Name));
                    else if (ft == typeof(GameObject)) f.SetValue(c, new Node(f.Name, Node.Of(g, asset)).go);
                    else if (typeof(Component).IsAssignableFrom(ft) && !typeof(MonoBehaviour).IsAssignableFrom(ft))
                        f.SetValue(c, new Node(f.Name, Node.Of(g, asset)).Add(ft).go.GetComponent(ft));
                }
        }
        // Children get the same fill with the same asset flag.
        foreach (Transform ch in g.transform) Fill(ch.gameObject, asset);
    }
    static UnityEngine.Object Blank(Type t, string name)
    {
        // Created through Activator and named after the field it fills.
        var o = (UnityEngine.Object)Activator.CreateInstance(t);
        o.name = name;
        return o;
    }
}
