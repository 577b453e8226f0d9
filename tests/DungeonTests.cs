// The dungeon's jobs, from the town gate, through the game's own scripts.
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact starts a fresh Game through Gate or Enter; seed and jobs are handed to Game and Party.
/// </summary>
public class DungeonTests
{
    /// <summary>
    /// The expected message text for a key, in the language set in systemData, so the checks hold
    /// in any language.
    /// </summary>
    static string T(Game g, string key) { return DataBaseText.getText(key, g.gm.systemData.language); }

    /// <summary>New game, four recruits, out of the guild and through the town gate.</summary>
    static Game Gate(int seed = 1, params int[] jobs)
    {
        // Leaves the guild and opens the town gate, waiting 60 frames each, and ends on the
        // entrance menu.
        return new Game(seed: seed).Party(jobs).Tap("MenuGuild(Clone)/buttonExit", 60).Tap("buttonGate", 60);
    }

    /// <summary>Into the plain, with the debug menu's "encounters off" (gmScript.isencount = -1).</summary>
    static Game Enter(int seed = 1, params int[] jobs)
    {
        var g = Gate(seed, jobs).Tap("MenuEntrance(Clone)/buttonSougen", 120);
        g.gm.isencount = -1;
        return g;
    }


    /// <summary>
    /// Joins all of placeData, so the fifth value, the facing, is part of the string: 0 up, 1
    /// right, 2 down, 3 left, as the moves below show.
    /// </summary>
    static string Place(Game g) { return string.Join(",", g.player.placeData); }

    [Fact]
    public void EntranceRefusesThenEntersAtStartWithFourWalkers()
    {
        var g = Gate();
        Assert.False(g.Has("MenuEntrance(Clone)/buttonIjigen"));   // closed until the ending's flag
        g.player.eventflg[11] = 1;
        // The entrance is left and opened again so its buttons are rebuilt with the new flag.
        g.Tap("MenuEntrance(Clone)/buttonExit", 60).Tap("buttonGate", 60);
        Assert.True(g.Has("MenuEntrance(Clone)/buttonIjigen"));
        // status[1] = -1 on every member leaves nobody able to enter, and the refusal text is
        // "daremoinai".
        foreach (var c in g.player.teamData) c.status[1] = -1;
        g.Tap("MenuEntrance(Clone)/buttonSougen", 60);
        Assert.Contains(T(g, "daremoinai"), g.Show());
        foreach (var c in g.player.teamData) c.status[1] = 0;
        // A shallow copy of the bag array, put back after the overflow check.
        var bag = (ItemData[])g.player.itemData.Clone();
        // Eighty more items overfill the team's bag, so entry is refused with "teambagover1" and
        // the party stays in town at -1.
        for (int i = 0; i < 80; i++) g.player.addItemData(DataBase.getItemDataId("0000"));
        g.Tap("MenuEntrance(Clone)/buttonSougen", 60);
        Assert.Contains(T(g, "teambagover1"), g.Show());
        Assert.Equal(-1, g.player.placeData[0]);
        g.player.itemData = bag;
        g.Tap("MenuEntrance(Clone)/buttonSougen", 120);
        // The plain starts in dungeon 0, floor 0, at row 19, column 3.
        Assert.Equal("0,0,19,3", Place(g));
        Assert.Equal("Dgn", g.gm.windowMode);
        Assert.True(g.Has("MenuDungeon(Clone)") && g.Has("Screen(Clone)"));
        for (int i = 0; i < 4; i++) Assert.True(g.Has("Team(Clone)/WalkChar" + i));
        Assert.Equal("dungeon0", g.host.Music);
        g.NoErrors();
    }

    [Fact]
    public void MovesFourWaysWallsHideArrowsQuietRoomsTickPoison()
    {
        var g = Enter();
        var hero = g.player.teamData[0];
        // status[3] at 2 and status[7] at 3 are set so each can be seen dropping by one on a
        // single step.
        hero.status[3] = 2;
        hero.status[7] = 3;
        int hp = hero.getHp(), count = g.player.encountcount;
        g.Tap("MenuDungeon(Clone)/buttonUp", 4);
        // Four frames in, the screen is still sliding: the screen object is up and the dungeon
        // menu is hidden.
        Assert.True(g.Has("screen") && g.Has("Screen(Clone)") && !g.Has("MenuDungeon(Clone)"));   // sliding
        g.Wait(80);
        // Up lowers the row from 19 to 18 and sets the facing to 0.
        Assert.Equal("0,0,18,3,0", Place(g));
        Assert.True(g.Has("MenuDungeon(Clone)") && !g.Has("screen"));
        Assert.Equal(walkScript.WALK_TYPE.UP, GameObject.Find("WalkChar0").GetComponent<walkScript>().walktype);
        // One step lowers status[3] and status[7] by one each, costs HP, and lowers encountcount
        // by one even with encounters off.
        Assert.Equal(1, hero.status[3]);
        Assert.True(hero.getHp() < hp);
        Assert.Equal(2, hero.status[7]);
        Assert.Equal(count - 1, g.player.encountcount);
        g.Tap("MenuDungeon(Clone)/buttonRight", 60).Tap("MenuDungeon(Clone)/buttonDown", 60);
        // Right, then down, ends at row 19, column 4, facing 2.
        Assert.Equal("0,0,19,4,2", Place(g));
        // Row 19 is the bottom row, so the down button is hidden.
        Assert.False(g.Has("MenuDungeon(Clone)/buttonDown"));   // bottom wall
        g.Tap("MenuDungeon(Clone)/buttonLeft", 60);
        Assert.Equal("0,0,19,3,3", Place(g));
        // The turn reaches every walker, down to WalkChar3.
        Assert.Equal(walkScript.WALK_TYPE.LEFT, GameObject.Find("WalkChar3").GetComponent<walkScript>().walktype);
        g.NoErrors();
    }

    [Fact]
    public void DownFromStartReturnsToTown()
    {
        // Down from the start cell on the bottom row leaves the plain for the town.
        var g = Enter().Tap("MenuDungeon(Clone)/buttonDown", 120);
        Assert.Equal(-1, g.player.placeData[0]);
        Assert.Equal("Twn", g.gm.windowMode);
        Assert.True(g.Has("Town(Clone)") && g.Has("MenuTown(Clone)") && !g.Has("Dungeon(Clone)"));
        Assert.Equal("town", g.host.Music);
        g.NoErrors();
    }

    [Fact]
    public void EdgeLinksLeadIntoOtherDungeons()
    {
        // Row 10, column 19 is on the right edge, where no right button shows; one row down at
        // 11,19 the edge links on.
        var g = Enter().Go(0, 0, 10, 19);
        Assert.False(g.Has("MenuDungeon(Clone)/buttonRight"));   // right wall
        g.Tap("MenuDungeon(Clone)/buttonDown", 60).Tap("MenuDungeon(Clone)/buttonRight", 60);
        // The link lands in dungeon 2, floor 0, at row 11, column 0, facing right.
        Assert.Equal("2,0,11,0,1", Place(g));
        Assert.Equal("dungeon2", g.host.Music);
        g.Tap("MenuDungeon(Clone)/buttonLeft", 60);
        // Left from there leads back to row 11, column 19 of the plain.
        Assert.Equal("0,0,11,19,3", Place(g));
        g.Go(3, 0, 19, 10).Tap("MenuDungeon(Clone)/buttonDown", 60);
        // Down from row 19 of dungeon 3, floor 0, leads to floor 1 at row 0 in the same column.
        Assert.Equal("3,1,0,10,2", Place(g));
        g.NoErrors();
    }

    [Fact]
    public void EncounterRollWaitsForTheMarginThenStartsABattle()
    {
        var g = Enter();
        // 0 turns encounters back on.
        g.gm.isencount = 0;
        // A count of 1 with margin 0 makes the first step roll no battle.
        g.player.encountcount = 1;
        g.player.encountmargin = 0;
        g.Tap("MenuDungeon(Clone)/buttonUp", 60);
        Assert.True(g.Has("MenuDungeon(Clone)") && !g.Has("Battle(Clone)"));
        // The first step runs the margin down to -1.
        Assert.Equal(-1, g.player.encountmargin);
        g.Tap("MenuDungeon(Clone)/buttonUp", 60);
        // With the margin at -1, the second step starts a battle.
        Assert.True(g.Has("Battle(Clone)"));
        Assert.Equal("battle", g.host.Music);
        Assert.Equal(2, g.player.encountmargin);
        // The battle sets the margin to 2 and refills the count from getEncountrate.
        Assert.Equal(g.gm.getEncountrate(), g.player.encountcount);
        g.NoErrors();
    }

    /// <summary>
    /// The name of a GUITexture's texture, or null when it has none.
    /// </summary>
    static string Tex(string path) { var t = GameHost.Find(path).GetComponent<GUITexture>().texture; return t == null ? null : t.name; }

    [Fact]
    public void MapButtonTogglesAutomapWithVisitedCellsMarksNamesAndIcons()
    {
        var g = Enter();
        // The plain's random chest is moved to 16,4 so its mark can be looked up.
        var chest = System.Array.Find(g.player.dungeonChest, c => c != null && c.place[0] == 0 && c.place[1] == 0);
        chest.place = new[] { 0, 0, 16, 4 };
        // Both bonus values are set so their icons appear in the icon slots checked below.
        g.player.upDroprate = 3;
        g.player.downEncount = -2;
        g.Tap("MenuDungeon(Clone)/buttonMap", 10);
        Assert.True(g.Has("MenuMap(Clone)") && g.player.isautomap);
        // Chests are marked on the map only while this switch is on.
        g.gm.ismapchest = true;   // the debug switch
        g.Tap("MenuDungeon(Clone)/buttonUp", 30);
        Assert.NotNull(Tex("map18_3"));
        Assert.NotNull(Tex("map19_3"));
        // Visited cells 18,3 and 19,3 have tiles; the unvisited 10,10 has none.
        Assert.Null(Tex("map10_10"));
        // Index 19 * 20 + 3 = 383, the start cell, carries mapchip 5, the start sign.
        Assert.Equal(5, System.Array.Find(g.player.automap_mark, m => m != null && m.dungeon == 0 && m.floor == 0).maprecord[19 * 20 + 3].mapchip);
        Assert.NotNull(Tex("mark19_3"));   // the start sign
        Assert.NotNull(Tex("mark16_4"));   // the chest
        // The map shows the DataBase names for the current place, entry 1 of each name array.
        Assert.Equal(DataBase.getDungeonName(g.player.placeData)[1], GameHost.Find("TextDungeon").GetComponent<GUIText>().text);
        Assert.Equal(DataBase.getDungeonFloorName(g.player.placeData)[1], GameHost.Find("TextFloor").GetComponent<GUIText>().text);
        string blink = Tex("teammark");
        g.Wait(12);
        // The team mark's texture changes within 12 frames.
        Assert.NotEqual(blink, Tex("teammark"));
        Assert.Equal("iconalert", Tex("Dungeon(Clone)/icon0/mark"));
        Assert.Equal("iconupdrop", Tex("Dungeon(Clone)/icon1/icon"));
        Assert.Equal("iconupencount", Tex("Dungeon(Clone)/icon2/icon"));
        g.Tap("MenuDungeon(Clone)/buttonMap", 10);
        // A second tap closes the map and clears isautomap.
        Assert.False(g.Has("MenuMap(Clone)") || g.player.isautomap);
        g.NoErrors();
    }

    [Fact]
    public void FloorTrapsFallTeleportAndPoisonGas()
    {
        var g = Enter();
        g.Go(4, 1, 13, 15, 20);
        Assert.Contains(T(g, "trap16"), g.Show());
        g.Wait(150);
        // After the fall the party is on floor 2 at the same row and column; only the first four
        // values are compared.
        Assert.Equal("4,2,13,15", Place(g).Substring(0, 9));
        // The hole is marked with mapchip 2 at index 13 * 20 + 15 = 275 on floor 1's mark layer.
        Assert.Equal(2, System.Array.Find(g.player.automap_mark, m => m != null && m.dungeon == 4 && m.floor == 1).maprecord[13 * 20 + 15].mapchip);
        Assert.True(g.Has("MenuDungeon(Clone)"));
        g.Go(4, 3, 11, 8, 20);
        Assert.Contains(T(g, "trap6"), g.Show());
        g.Wait(150);
        Assert.Equal(4, g.player.placeData[0]);
        Assert.Equal(3, g.player.placeData[1]);
        // The teleport trap keeps the dungeon and floor but moves the party off its cell.
        Assert.NotEqual("11,8", g.player.placeData[2] + "," + g.player.placeData[3]);
        Assert.True(g.Has("MenuDungeon(Clone)"));
        var hero = g.player.teamData[0];
        int hp = hero.getHp();
        g.Go(1, 4, 9, 9, 80);
        // Standing at 1,4,9,9 puts zonestatus at 3 and costs HP.
        Assert.Equal(3, g.player.zonestatus);
        Assert.True(hero.getHp() < hp);
        Assert.Equal(0, hero.status[3]);   // the gas poisons while the party is in it
        g.NoErrors();
    }

    [Fact]
    public void WholeFloorVisitedAlertsTheBossAndItsCellStartsTheFight()
    {
        var g = Enter();
        var map = System.Array.Find(g.player.automap, m => m != null && m.dungeon == 0 && m.floor == 0);
        // Every cell except 18,3 (index 363) is marked visited, so the first step up completes
        // floor 0.
        for (int i = 0; i < 400; i++) if (i != 18 * 20 + 3) map.maprecord[i] = new MapRecord();
        g.Tap("MenuDungeon(Clone)/buttonUp", 40);
        Assert.True(g.Has("Alert(Clone)"));
        // Flag 151 is the plain's row of the boss table.
        Assert.Equal(1, g.player.eventflg[151]);
        // The boss cell 16,6, index 326, gets mapchip 8 on the mark layer.
        Assert.Equal(8, System.Array.Find(g.player.automap_mark, m => m != null && m.dungeon == 0 && m.floor == 0).maprecord[16 * 20 + 6].mapchip);
        g.Tap("Alert(Clone)", 10);
        Assert.False(g.Has("Alert(Clone)"));
        g.Go(0, 0, 16, 6, 60);
        Assert.True(g.Has("Battle(Clone)"));
        Assert.Equal("battle_boss", g.host.Music);
        Assert.Equal("0016", g.player.enemyData[0].id);
        g.NoErrors();
    }


    [Fact]
    public void ShortcutAsksForItsEventItemAndOpensOnlyWithTheRightOneThere()
    {
        var g = Enter();
        g.Go(1, 1, 3, 5);
        // The shortcut opens the event item list in window mode DgnUei.
        g.TapObj("hashigo1", 30);
        Assert.Equal("DgnUei", g.gm.windowMode);
        Assert.False(g.Has("MenuList(Clone)/list0"));   // nothing to use yet
        g.Tap("MenuList(Clone)/button_cancel", 30);
        Assert.True(g.Has("MenuDungeon(Clone)"));
        g.player.addEventItem(DataBase.getItemDataId("5902"));   // pick
        g.player.addEventItem(DataBase.getItemDataId("5904"));   // wood
        // Row 0, the pick, is refused here with "eventitemtsukaenai".
        g.TapObj("hashigo1", 30).Tap("MenuList(Clone)/list0", 10);
        Assert.Contains(T(g, "eventitemtsukaenai"), g.Show());
        Assert.Equal(0, g.player.eventflg[101]);
        // Row 1, the wood, opens the shortcut: flag 101 becomes 1 and the dungeon menu returns.
        g.Tap("MenuList(Clone)/list1", 120);
        Assert.Equal(1, g.player.eventflg[101]);
        Assert.Equal("Dgn", g.gm.windowMode);
        g.TapObj("dungeon_step", 120);
        // The new step leads to dungeon 1, floor 0, at the same cell 3,5.
        Assert.Equal("1,0,3,5", Place(g));
        // Camp button #3 opens the same event item list from the camp.
        g.Tap("MenuDungeon(Clone)/buttonCamp", 30).Tap("MenuCamp(Clone)/button#3", 30).Tap("MenuList(Clone)/list1", 10);
        Assert.Contains(T(g, "eventitemtsukaenai"), g.Show());   // the wood does nothing here
        // A refusal leaves the camp's event list open.
        Assert.Equal("DgnCmpUei", g.gm.windowMode);
        g.NoErrors();
    }

    [Fact]
    public void EventItemsRefuseOutsideTheDungeon()
    {
        var g = new Game().Party();
        g.player.addEventItem(DataBase.getItemDataId("5901"));
        // In the guild, the event list refuses the item and its flag stays 0.
        g.Tap("MenuGuild(Clone)/buttonEvent", 30).Tap("MenuList(Clone)/list0", 10);
        Assert.Contains(T(g, "eventitemtsukaenai"), g.Show());
        Assert.Equal(0, g.player.eventflg[100]);
        g.NoErrors();
    }

    /// <summary>
    /// The same reflection read as in BossTests; it throws when no battle is on screen.
    /// </summary>
    static int BattleFlag() { return (int)typeof(btlScript).GetField("eventflg", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameObject.Find("Battle(Clone)").GetComponent<btlScript>()); }

    [Fact]
    public void StairsTakeThePartyAndAMapBossBlocksTheWayUntilItsFight()
    {
        var g = Enter();
        g.player.eventflg[12] = 1;   // the snake is beaten: its gate is a stair
        // Row 0, column 11 of the plain is the snake's cell, where its stair now stands.
        g.Go(0, 0, 0, 11);
        g.TapObj("dungeon_step", 120);
        // The stair leads to dungeon 1, floor 0, row 0, column 1.
        Assert.Equal("1,0,0,1", Place(g));
        Assert.Equal("dungeon1", g.host.Music);
        Assert.True(g.Has("MenuDungeon(Clone)"));
        g.Go(1, 2, 17, 3);
        // The slime boss closes the way up until it is fought.
        Assert.False(g.Has("MenuDungeon(Clone)/buttonUp"));
        g.TapObj("enemy_slimeboss", 40);
        Assert.True(g.Has("Battle(Clone)"));
        Assert.Equal("0402", g.player.enemyData[0].id);
        // The slime boss's fight carries flag 1.
        Assert.Equal(1, BattleFlag());
        Assert.Equal("battle_boss", g.host.Music);
        g.NoErrors();
    }

    [Fact]
    public void PickupsGoToTheEventItemsAndSignsAreRead()
    {
        var g = Enter();
        g.Go(1, 3, 0, 14);
        g.TapObj("item_pick", 10);
        // A pickup goes to the event items, not the bag, raises flag 50, shows the item name with
        // "eventitemget", and leaves the map.
        Assert.Equal("5902", g.player.eventitemData[0].id);
        Assert.Equal(1, g.player.eventflg[50]);
        Assert.Contains(DataBase.getItemDataId("5902").name[1] + T(g, "eventitemget"), g.Show());
        Assert.Null(Game.MapObj("item_pick"));
        g.Go(4, 4, 14, 2);
        g.TapObj("material_1", 10);
        // The second pickup fills the second event item slot and raises flag 60.
        Assert.Equal("5908", g.player.eventitemData[1].id);
        Assert.Equal(1, g.player.eventflg[60]);
        g.Go(0, 0, 11, 19);
        g.TapObj("board_forestalert1", 10);
        // A sign shows the text stored under its own name with "_1" appended.
        Assert.Contains(T(g, "board_forestalert1_1"), g.Show());
        g.NoErrors();
    }

    [Fact]
    public void AnotherWorldStairsGoUpALevelAndItsBossFights()
    {
        var g = Gate();
        g.player.eventflg[11] = 1;
        // The entrance is reopened so buttonIjigen appears with flag 11 set.
        g.Tap("MenuEntrance(Clone)/buttonExit", 60).Tap("buttonGate", 60).Tap("MenuEntrance(Clone)/buttonIjigen", 120);
        g.gm.isencount = -1;
        Assert.Equal(50, g.player.placeData[0]);
        Assert.Equal(1, g.player.ijigenlevel);
        // From level 4 the stairs lead to level 5, the boss floor.
        g.player.ijigenlevel = g.player.ijigenmaxlevel = 4;
        g.Go(50, 0, g.player.ijigenstep[0], g.player.ijigenstep[1]);
        g.TapObj("ijigen_step", 120);
        Assert.Equal(5, g.player.ijigenlevel);
        Assert.True(g.player.ijigenboss);
        Assert.Equal("50,0,14,10", Place(g));
        g.Go(50, 0, 5, 10);
        g.TapObj("enemy_ijigenboss", 40);
        Assert.True(g.Has("Battle(Clone)"));
        // The fight's first enemy is the first member of the boss party.
        Assert.Equal(g.player.ijigenbosschar[0].id, g.player.enemyData[0].id);
        Assert.True(g.player.ijigenboss);   // kept until it is beaten (BossTests)
        g.NoErrors();
    }

    /// <summary>A chest of the kind (red: random, blue: fixed, wood: the enemies' drop) one cell above the start.</summary>
    static ChestData Chest(Game g, string kind, int trap, int traplv, params string[] ids)
    {
        // The chest always stands at 0,0,18,3, one row above the start, with the given trap and
        // trap level.
        var c = new ChestData { place = new[] { 0, 0, 18, 3 }, trap = trap, traplv = traplv };
        c.itemdata = System.Array.ConvertAll(ids, id => DataBase.getItemDataId(id).getClone());
        // Wood replaces the enemies' chest, blue the last fixed-chest slot, and red the plain's
        // random chest.
        if (kind == "wood") g.player.enemyChest = c;
        else if (kind == "blue") g.player.fixChest[g.player.fixChest.Length - 1] = c;
        else g.player.dungeonChest[System.Array.FindIndex(g.player.dungeonChest, x => x != null && x.place[0] == 0 && x.place[1] == 0)] = c;
        // The party steps up onto the chest and taps it, which opens the trap menu in window mode
        // DgnRmc.
        g.Tap("MenuDungeon(Clone)/buttonUp", 60);
        g.TapObj("chest_" + kind, 30);
        Assert.Equal("DgnRmc", g.gm.windowMode);
        return c;
    }
    /// <summary>
    /// True if the id is anywhere in the bag.
    /// </summary>
    static bool InBag(Game g, string id) { return System.Array.Exists(g.player.itemData, i => i != null && i.id == id); }

    [Fact]
    public void ChestDisarmedThenGoldToPurseItemsToBagAndAFullBagRefused()
    {
        var g = Enter();
        g.player.setMoney(1000);
        var c = Chest(g, "red", 2, 0, "1001", "2001", "5800");
        // Item 5800, row 2 of the list, pays this price into the purse when taken.
        c.itemdata[2].price = 500;
        // With trap level 0 the disarm succeeds.
        g.Tap("MenuList(Clone)/list0", 210);
        Assert.Contains(T(g, "trapsuccess"), g.Show());
        g.Wait(100);
        // After a successful disarm the chest's item list opens in window mode DgnCim.
        Assert.Equal("DgnCim", g.gm.windowMode);
        int gold = g.player.getMoney();
        g.Tap("MenuList(Clone)/list2", 10);
        // Taking 5800 adds its 500 to the money and takes no bag slot.
        Assert.Equal(gold + 500, g.player.getMoney());
        g.Tap("MenuList(Clone)/list0", 10);
        // Row 0 was 1001, which goes to the bag.
        Assert.True(InBag(g, "1001"));
        while (g.player.getItemNum() < g.player.getTeamItemRemitNum()) g.player.addItemData(DataBase.getItemDataId("0000"));
        g.Tap("MenuList(Clone)/list0", 10);
        // Row 0 is now 2001, refused with "bagover".
        Assert.Contains(T(g, "bagover"), g.Show());
        Assert.Equal("2001", c.itemdata[0].id);   // left in the chest
        g.Tap("MenuList(Clone)/button_cancel", 30);
        Assert.True(g.Has("MenuDungeon(Clone)"));
        Assert.Equal("dungeon0", g.host.Music);
        g.NoErrors();
    }

    [Fact]
    public void DisarmFailsAgainstAHighTrapLevelAndTheTrapHitsTheOpener()
    {
        var g = Enter();
        var c = Chest(g, "red", 2, 100000, "1001");
        var hero = g.player.teamData[0];
        int hp = hero.getHp();
        g.Tap("MenuList(Clone)/list0", 260);
        // A trap level of 100000 makes the disarm fail; the message joins "trapfailed" with the
        // trap's own text, and the trap hurts the opener.
        Assert.Contains(T(g, "trapfailed") + T(g, "trap2"), g.Show());
        Assert.True(hero.getHp() < hp);
        g.Wait(60);
        Assert.Equal("DgnCim", g.gm.windowMode);
        // The sprung trap is cleared to 0, and the chest's item list opens afterwards.
        Assert.Equal(0, c.trap);
        g.NoErrors();

        g = Enter();
        Chest(g, "blue", 5, 100000, "1001");
        // A failed disarm of trap 5 on a blue chest starts a battle.
        g.Tap("MenuList(Clone)/list0", 360);
        Assert.True(g.Has("Battle(Clone)"), g.Show() + string.Join("\n", EngineLoop.errors));
        Assert.Equal("0207", g.player.enemyData[0].id);   // mimic

        g = Enter();
        Chest(g, "red", 6, 100000, "1001");
        g.Tap("MenuList(Clone)/list0", 400);
        // A failed disarm of trap 6 sends the party to another cell and closes the chest.
        Assert.NotEqual("18,3", g.player.placeData[2] + "," + g.player.placeData[3]);   // teleported
        Assert.True(g.Has("MenuDungeon(Clone)") && !g.Has("MenuChest(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void ChestSecondPageTakesItsOwnRow()
    {
        var g = Enter();
        // Seven items fill one page of five rows and two rows of the next.
        var c = Chest(g, "wood", 0, 0, "1001", "1002", "1003", "1004", "1101", "1102", "1103");
        // Row 0 opens the untrapped chest; on page two row 0 is item index 5, 1102.
        g.Tap("MenuList(Clone)/list0", 30).Tap("MenuList(Clone)/button_right", 10).Tap("MenuList(Clone)/list0", 10);
        Assert.True(InBag(g, "1102"));
        Assert.False(InBag(g, "1001"));
        // 1001 stays first in the chest.
        Assert.Equal("1001", c.itemdata[0].id);
        g.NoErrors();
    }

    [Fact]
    public void CampTurnsWalkersInwardOpensItsListsAndCancelReturnsToTheDungeon()
    {
        var g = Enter().Tap("MenuDungeon(Clone)/buttonCamp", 30);
        Assert.Equal("DgnCmp", g.gm.windowMode);
        // At camp the four walkers face down, left, up and right.
        var face = new[] { walkScript.WALK_TYPE.DOWN, walkScript.WALK_TYPE.LEFT, walkScript.WALK_TYPE.UP, walkScript.WALK_TYPE.RIGHT };
        for (int i = 0; i < 4; i++) Assert.Equal(face[i], GameObject.Find("WalkChar" + i).GetComponent<walkScript>().walktype);
        // Camp buttons 0 to 3 open lists whose window modes append these codes to DgnCmp.
        string[] codes = { "Uim", "Ssc", "Stc", "Uei" };
        for (int k = 0; k < 4; k++)
        {
            g.Tap("MenuCamp(Clone)/button#" + k, 30);
            Assert.Equal("DgnCmp" + codes[k], g.gm.windowMode);
            Assert.True(g.Has("MenuList(Clone)"));
            // Each list's cancel returns to the camp menu.
            g.Tap("MenuList(Clone)/button_cancel", 30);
            Assert.True(g.Has("MenuCamp(Clone)"));
        }
        // The camp's own cancel returns to the dungeon in window mode Dgn.
        g.Tap("MenuCamp(Clone)/button_cancel", 30);
        Assert.Equal("Dgn", g.gm.windowMode);
        Assert.True(g.Has("MenuDungeon(Clone)"));
        g.NoErrors();
    }

    /// <summary>The list row whose id is the given one.</summary>
    static string Row(Game g, string id)
    {
        // Only the five rows of the current page are searched.
        for (int i = 0; i < 5; i++)
        {
            var r = GameHost.Find("MenuList(Clone)/list" + i);
            if (r != null && r.GetComponent<MenuList>().id == id) return "MenuList(Clone)/list" + i;
        }
        throw new System.Exception("no row " + id + "\n" + g.Show());
    }
    static void AtHome(Game g)
    {
        // A place of -1 means the party is in town.
        Assert.Equal(-1, g.player.placeData[0]);
        Assert.True(g.Has("MenuTown(Clone)") && !g.Has("Dungeon(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void ReturnScrollReturnSkillAndDefeatTakeThePartyHome()
    {
        var g = Enter();
        var scroll = DataBase.getItemDataId("5009");
        g.player.addItemData(scroll);
        // The scroll's bag value finds its row in the item list.
        string bag = System.Array.Find(g.player.itemData, i => i != null && i.id == "5009").bag;
        g.Tap("MenuDungeon(Clone)/buttonCamp", 30).Tap("MenuCamp(Clone)/button#0", 30).Tap(Row(g, bag), 30);
        // Using the scroll takes the party home and removes it from the bag.
        g.Tap("MenuItem(Clone)/button_use", 200);
        AtHome(g);
        Assert.False(InBag(g, "5009"));

        g = Enter();
        // 1909 is placed in the second skill slot of member 2.
        g.player.teamData[2].setskill[1] = "1909";   // the mage, who has the SP
        // Camp button #1 opens the skill lists; row 2 picks member 2.
        g.Tap("MenuDungeon(Clone)/buttonCamp", 30).Tap("MenuCamp(Clone)/button#1", 30).Tap("MenuList(Clone)/list2", 30);
        // Casting 1909 from its row takes the party home.
        g.Tap(Row(g, "1909"), 200);
        AtHome(g);

        g = Enter();
        g.gm.isencount = 0;
        g.player.encountcount = 0;
        // Encounters on, count 0 and margin -1, so the first step starts a battle.
        g.player.encountmargin = -1;
        g.Tap("MenuDungeon(Clone)/buttonUp", 40);
        // Every member at zero HP loses the battle, which plays the defeated music.
        foreach (var c in g.player.teamData) c.setHp(0);
        g.Wait(300);
        Assert.Equal("defeated", g.host.Music);
        // The result tap after a defeat returns the party to town.
        g.Tap("ResultWindow(Clone)", 120);
        AtHome(g);
    }
}
