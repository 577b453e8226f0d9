// Floor and map bosses, kings, the final battle and the ending, the another world.
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact builds its own Game through Enter or Tree and moves it only by taps, frame waits and
/// direct edits of g.player and g.gm fields, and ends by checking that the engine logged no errors.
/// </summary>
public class BossTests
{
    /// <summary>New game, a strong party of four, through the town gate into the plain; encounters off.</summary>
    static Game Enter(bool ijigen = false)
    {
        var g = new Game().Party();
        // The flag must be raised before the gate is tapped, because the entrance only offers
        // buttonIjigen while event flag 11 is one.
        if (ijigen) g.player.eventflg[11] = 1;
        // The last tap waits 120 frames so the dungeon scene and its menu are up before the caller
        // goes on.
        g.Tap("MenuGuild(Clone)/buttonExit").Tap("buttonGate").Tap("MenuEntrance(Clone)/" + (ijigen ? "buttonIjigen" : "buttonSougen"), 120);
        // -1 turns random encounters off, so the only fights are the ones a test starts itself.
        g.gm.isencount = -1;
        // Every member is set to level 99 and then filled to the HP and SP maximums reported at
        // that level.
        foreach (var c in g.player.teamData) { c.lv = 99; c.hp = c.getMaxHp(); c.sp = c.getMaxSp(); }
        return g;
    }
    static void Until(Game g, Func<bool> done, int max = 3000)
    {
        // Advances one frame at a time, at most max frames (3000 by default), stopping as soon as
        // done holds; done runs once more for the assert, so a check with side effects runs one
        // extra time.
        for (int i = 0; i < max && !done(); i++) g.Wait(1);
        // On timeout the message carries the screen dump and every error the engine loop
        // collected.
        Assert.True(done(), g.Show() + string.Join("\n", EngineLoop.errors));
    }
    /// <summary>Wins the battle on auto against enemies brought down to 1 HP and no defence.</summary>
    static void Win(Game g, bool result = true)
    {
        // The clamp runs every frame, so enemies that only appear mid-battle, such as a boss's
        // next form, are cut down as well.
        Until(g, () =>
        {
            // Only enemies above 1 HP are touched, and capa[1] is zeroed along with the HP.
            foreach (var e in g.player.enemyData) if (e != null && e.hp > 1) { e.hp = 1; e.capa[1] = 0; }
            // Auto is tapped again whenever the battle menu is up with auto off, because a boss's
            // next form arrives with auto switched off.
            if (g.Has("MenuBattle(Clone)") && !g.gm.isauto) g.Tap("button_auto", 1);
            return g.Has("ResultWindow(Clone)");
        });
        // With result false the window stays open, so the caller can read flags on both sides of
        // the result tap.
        if (result) { g.Wait(10); g.Tap("ResultWindow(Clone)", 120); }
    }
    /// <summary>
    /// Reads btlScript's private eventflg from the Battle(Clone) object by reflection and throws
    /// when no battle is on screen; the facts expect the boss's own flag here, 11 for the tree and
    /// -1 for king items.
    /// </summary>
    static int BattleFlag() { return (int)typeof(btlScript).GetField("eventflg", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameObject.Find("Battle(Clone)").GetComponent<btlScript>()); }
    /// <summary>
    /// Enemy ids in slot order, with empty slots dropped.
    /// </summary>
    static string[] Ids(Game g) { return g.player.enemyData.Where(e => e != null).Select(e => e.id).ToArray(); }
    /// <summary>
    /// Reads back the last saved PlayerData from the "playerdata" PlayerPrefs JSON, to check what a
    /// save held at a given moment.
    /// </summary>
    static PlayerData Saved() { return JsonMapper.ToObject<PlayerData>(PlayerPrefs.GetString("playerdata")); }
    /// <summary>
    /// The automap mark layer for one dungeon and floor; its cells are indexed row * 20 + column,
    /// so row 2, column 10 is index 50.
    /// </summary>
    static AutoMapData Marks(Game g, int d, int f) { return Array.Find(g.player.automap_mark, m => m != null && m.dungeon == d && m.floor == f); }
    /// <summary>Uses a bag item from the camp's item list.</summary>
    static Game Use(Game g, ItemData item, int after = 150)
    {
        // The item is added first, so its bag value can be looked up for the list row.
        g.player.addItemData(item);
        // A MenuList row is matched by this bag value, not by the item id.
        string bag = Array.Find(g.player.itemData, i => i != null && i.id == item.id).bag;
        // Camp button #0 opens the bag's item list.
        g.Tap("MenuDungeon(Clone)/buttonCamp", 30).Tap("MenuCamp(Clone)/button#0", 30);
        // Only the five rows of the list's first page are searched.
        for (int i = 0; i < 5; i++)
        {
            var r = GameHost.Find("MenuList(Clone)/list" + i);
            if (r != null && r.GetComponent<MenuList>().id == bag) return g.Tap("MenuList(Clone)/list" + i, 30).Tap("MenuItem(Clone)/button_use", after);
        }
        // No matching row means the item is not on the first page; the message shows the screen
        // for the cause.
        throw new Exception("no row " + bag + "\n" + g.Show());
    }

    // dgnScript's boss table: dungeon/floor flag cell enemies.
    const string Table = "0/0 151 16,6 0016,0016,0016|1/0 152 15,13 0261|1/1 153 9,4 0155|1/2 154 8,1 0019|1/3 155 5,10 0088|"
        + "1/4 156 0,11 0049,0049|2/0 157 14,16 0184|2/1 158 8,9 0009|2/2 159 15,8 0235|2/3 160 16,13 0198|3/0 161 12,8 0126|"
        + "3/1 162 13,3 0067|3/2 163 16,8 0278|3/3 164 13,5 0229|4/0 165 13,14 0075|4/1 166 1,0 0143|4/2 167 14,10 0030|"
        + "4/3 168 12,9 0079|4/4 169 12,12 0316|4/5 170 5,5 0309|4/6 171 11,4 0036|4/7 172 15,4 0118|4/8 173 2,10 0101";

    [Fact]
    public void EveryFloorHasItsBossAtItsCellWhileItsFlagIsOne()
    {
        var g = Enter();
        var dgn = GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>();
        // Each row reads "d/f flag row,col ids"; for example "1/3 155 5,10 0088" is dungeon 1,
        // floor 3, flag 155, boss cell row 5, column 10, and one enemy 0088.
        var rows = Table.Split('|');
        // One row per floor of every dungeon in DataBase, so a floor without a row makes the
        // counts differ.
        Assert.Equal(DataBase.dungeonData.Sum(d => d.floorData.Length), rows.Length);
        foreach (var row in rows)
        {
            var r = row.Split(' ');
            // Dungeon and floor are single digits read from positions 0 and 2 of "d/f"; "4/8"
            // gives d = 4 and f = 8.
            int d = r[0][0] - '0', f = r[0][2] - '0', flag = int.Parse(r[1]);
            var cell = r[2].Split(',').Select(int.Parse).ToArray();
            var place = new[] { d, f, cell[0], cell[1] };
            // Each row's flag is left at 3 by the checks below, a value that hides its boss again.
            g.player.eventflg[flag] = 1;
            var s = dgn.alertBoss(place, 1);
            // Nulls are dropped from what alertBoss returns; the rest must be the flag and then
            // the enemy ids, "151,0016,0016,0016" for the first row.
            Assert.Equal(r[1] + "," + r[3], string.Join(",", s.Where(x => x != null)));
            // XOR 1 moves to the paired column, 6 to 7 or 11 to 10, so the boss must show only on
            // its exact cell.
            Assert.Null(dgn.alertBoss(new[] { d, f, cell[0], cell[1] ^ 1 }, 1));
            // The boss answers only while its flag is exactly 1; 0, 2 and 3 all give null.
            foreach (int v in new[] { 0, 2, 3 }) { g.player.eventflg[flag] = v; Assert.Null(dgn.alertBoss(place, 1)); }
        }
        g.NoErrors();
    }

    [Fact]
    public void FloorBossBeatenCountsItsFlagAndClearsItsMark()
    {
        var g = Enter();
        // Row 3, column 10 sits just above row 4, column 10, the one cell the loop below leaves
        // unvisited.
        g.Go(4, 8, 3, 10);
        var map = Array.Find(g.player.automap, m => m != null && m.dungeon == 4 && m.floor == 8);
        // Every cell except index 4 * 20 + 10 = 90 is marked visited, so the step down onto it
        // completes the floor.
        for (int i = 0; i < 400; i++) if (i != 4 * 20 + 10) map.maprecord[i] = new MapRecord();
        g.Tap("MenuDungeon(Clone)/buttonDown", 40);
        // Completing the floor shows the alert and raises flag 173, the "4/8" row of the table,
        // from 0 to 1.
        Assert.True(g.Has("Alert(Clone)"));
        Assert.Equal(1, g.player.eventflg[173]);
        // The boss cell 2,10, index 50, gets mapchip 8 on the mark layer.
        Assert.Equal(8, Marks(g, 4, 8).maprecord[2 * 20 + 10].mapchip);
        g.Tap("Alert(Clone)", 10);
        // Standing on the boss cell starts the fight; no object is tapped.
        g.Go(4, 8, 2, 10);
        Assert.Equal(new[] { "0101" }, Ids(g));
        Assert.Equal(173, BattleFlag());
        // The window is left open so the flag can be read before and after the result tap.
        Win(g, false);
        g.Wait(10).Tap("ResultWindow(Clone)", 1);
        // The result tap moves the flag to 2; it reaches 3 only once the dungeon menu is back.
        Assert.Equal(2, g.player.eventflg[173]);
        g.Wait(120);
        Assert.True(g.Has("MenuDungeon(Clone)") && !g.Has("Alert(Clone)"));
        Assert.Equal("dungeon4", g.host.Music);
        Assert.Equal(3, g.player.eventflg[173]);   // once the menu is back
        Assert.Equal(0, Marks(g, 4, 8).maprecord[2 * 20 + 10].mapchip);
        // Stepping off the boss cell and back proves that a beaten boss neither fights nor alerts
        // again.
        g.Tap("MenuDungeon(Clone)/buttonDown", 60).Tap("MenuDungeon(Clone)/buttonUp", 60);
        Assert.False(g.Has("Battle(Clone)") || g.Has("Alert(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void MapBossesFightWithTheirFlagsAndAreGoneOnceBeaten()
    {
        var g = Enter();
        // Each entry is the boss object's name, the dungeon, floor, row and column it is reached
        // from, its enemy id and its event flag.
        var bosses = new[] {
            ("enemy_snake", "0,0,0,11", "0401", 12), ("enemy_slimeboss", "1,2,17,3", "0402", 1), ("enemy_funkychicken", "1,4,3,15", "0403", 2),
            ("enemy_queenbee", "2,1,4,19", "0404", 3), ("enemy_trent", "2,3,1,9", "0405", 4), ("enemy_roper", "3,1,12,19", "0406", 5),
            ("enemy_grifin", "4,2,14,6", "0407", 6), ("enemy_whale", "3,3,2,17", "0408", 7), ("enemy_bag", "4,4,15,2", "0409", 8),
            ("enemy_wyvern", "4,8,17,13", "0410", 9), ("enemy_frostdragon", "4,6,4,19", "0411", 10), ("enemy_dog", "4,8,14,9", "0412", 13) };
        // The entries run in order on one Game, so the earlier wins stay flagged while later
        // bosses are fought.
        foreach (var (id, cell, enemy, flag) in bosses)
        {
            var p = cell.Split(',').Select(int.Parse).ToArray();
            g.Go(p[0], p[1], p[2], p[3]);
            // The way up is closed while the boss stands there.
            Assert.False(g.Has("MenuDungeon(Clone)/buttonUp"));   // the snake's cell by a wall
            g.TapObj(id, 40);
            Assert.Equal(new[] { enemy }, Ids(g));
            Assert.Equal(flag, BattleFlag());
            Assert.Equal("battle_boss", g.host.Music);
            Win(g);
            // A map boss's flag goes straight to 1 when beaten, unlike the 1, 2, 3 steps of a
            // floor boss.
            Assert.Equal(1, g.player.eventflg[flag]);
            Assert.Null(Game.MapObj(id));
            // For flag 12 a dungeon_step object takes the snake's place.
            if (flag == 12) Assert.NotNull(Game.MapObj("dungeon_step"));   // the gate opens
            // After the win the way up opens for every boss except the snake.
            Assert.Equal(flag != 12, g.Has("MenuDungeon(Clone)/buttonUp"));
        }
        g.NoErrors();
    }

    [Fact]
    public void KingItemsStartTheirFixedBattlesOnlyInTheirDungeon()
    {
        var g = Enter();
        // 5601 starts its fight in dungeon 1; 5600 does not.
        g.Go(1, 0, 5, 5);
        // Here 5600 only plays seNg; no battle starts and its menus stay open.
        Use(g, DataBase.getItemDataId("5600"), 30);
        Assert.Equal("seNg", g.host.LastSound);
        Assert.False(g.Has("Battle(Clone)"), g.Show() + g.gm.windowMode);
        // The item, list and camp windows are closed in that order so the next Use starts from the
        // dungeon menu.
        g.Tap("MenuItem(Clone)/button_cancel", 30).Tap("MenuList(Clone)/button_cancel", 30).Tap("MenuCamp(Clone)/button_cancel", 30);
        Use(g, DataBase.getItemDataId("5601"), 60);
        Assert.Equal(new[] { "1001", "1002", "1003" }, Ids(g));
        // King fights carry flag -1.
        Assert.Equal(-1, BattleFlag());
        Assert.Equal("battle_boss", g.host.Music);
        // The game is saved just before the fight: the unused 5600 is in that save and the spent
        // 5601 is not.
        Assert.Contains(Saved().itemData, i => i != null && i.id == "5600");   // saved before the fight, without the used one
        Assert.DoesNotContain(Saved().itemData, i => i != null && i.id == "5601");
        Win(g);
        // Dungeon 0 is where 5600 starts its fight.
        g.Go(0, 0, 10, 10);
        Use(g, Array.Find(g.player.itemData, i => i != null && i.id == "5600"), 60);
        Assert.Equal(new[] { "1000" }, Ids(g));
        g.NoErrors();
    }

    /// <summary>At the flag-11 tree (dungeon 4, floor 8) with its fight started.</summary>
    static Game Tree()
    {
        // The party is placed in dungeon 4, floor 8, at row 8, column 9, before the tree object is
        // tapped.
        var g = Enter().Go(4, 8, 8, 9);
        g.TapObj("enemy_tree", 40);
        Assert.Equal(new[] { "0213" }, Ids(g));
        // The tree's fight carries flag 11, the flag that later opens the Another World.
        Assert.Equal(11, BattleFlag());
        Assert.Equal("battle_boss", g.host.Music);
        return g;
    }
    /// <summary>
    /// The dungeon's current background sprite, compared by reference with backImage[5].
    /// </summary>
    static Sprite Back() { return GameObject.Find("Dungeon(Clone)").GetComponent<SpriteRenderer>().sprite; }

    [Fact]
    public void FinalBattleWonStartsTheEndingWhoseLastTapSavesAndReturnsToTheTitle()
    {
        var g = Tree();
        var dgn = GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>();
        // A fresh named sprite in slot 5 lets the last form's background be told apart by
        // identity.
        dgn.backImage[5] = new Sprite { name = "lastboss" };
        var forms = new System.Collections.Generic.List<string>();
        Until(g, () =>
        {
            var e = g.player.enemyData[0];
            // Each form is recorded once, in the order it first appears.
            if (e != null && !forms.Contains(e.id)) forms.Add(e.id);
            // While form 0217 is up, the music must be battle_last2 and the background must be
            // slot 5.
            if (e != null && e.id == "0217") { Assert.Equal("battle_last2", g.host.Music); Assert.Same(dgn.backImage[5], Back()); }
            // The same clamp as in Win, kept inline so the form checks above run in the same
            // frame.
            foreach (var x in g.player.enemyData) if (x != null && x.hp > 1) { x.hp = 1; x.capa[1] = 0; }
            if (g.Has("MenuBattle(Clone)") && !g.gm.isauto) g.Tap("button_auto", 1);
            return g.Has("ResultWindow(Clone)");
        });
        Assert.Equal(new[] { "0213", "0215", "0216", "0217" }, forms);
        // The last save was made before the ending, so flag 11 is still 0 in it.
        Assert.Equal(0, Saved().eventflg[11]);
        g.Wait(10).Tap("ResultWindow(Clone)", 1);
        // The result tap raises flag 11 in memory and replaces the battle and dungeon with the
        // ending.
        Assert.Equal(1, g.player.eventflg[11]);
        Assert.True(g.Has("Ending(Clone)") && !g.Has("Battle(Clone)") && !g.Has("Dungeon(Clone)"));
        Assert.False(g.gm.isCommand);
        var end = GameHost.Find("Ending(Clone)").GetComponent<endingScript>();
        var lines = new System.Collections.Generic.List<string>();
        Until(g, () =>
        {
            var a = GameObject.Find("EndingRoll1(Clone)");
            // A roll line is the pair of EndingRoll1 and EndingRoll2 texts, or null while no roll
            // is shown.
            string l = a == null ? null : a.GetComponent<TextMesh>().text + "/" + GameObject.Find("EndingRoll2(Clone)").GetComponent<TextMesh>().text;
            // Only changes are recorded, so a pair shown for many frames counts once.
            if (l != null && (lines.Count == 0 || lines[lines.Count - 1] != l)) lines.Add(l);
            // Commands must stay off until the touch object appears.
            Assert.False(g.gm.isCommand && !g.Has("touch"));
            return g.Has("touch");
        });
        Assert.Equal("ending", g.host.Music);
        // The roll must show every endingroll1 entry with the endingroll2 entry at the same index,
        // in order, with none skipped.
        Assert.Equal(end.endingroll1.Select((l, i) => l + "/" + end.endingroll2[i]), lines);
        g.Tap("touch", 60);
        // The last tap leaves the ending for the title and removes the walking team.
        Assert.True(g.Has("Title(Clone)") && !g.Has("Ending(Clone)") && !g.Has("Team(Clone)"));
        // That same tap saves flag 11 as 1.
        Assert.Equal(1, Saved().eventflg[11]);
        // Tapping the title continues from that save.
        g.Wait(200).Tap("Title(Clone)", 80);   // continues by the cut tree
        Assert.NotNull(Game.MapObj("cut_tree"));
        g.NoErrors();
    }

    [Fact]
    public void BossFormsChainAtZeroHpWithFullHpAndAutoOffLastOneAfterTheMusicStops()
    {
        var g = Tree();
        foreach (var next in new[] { "0215", "0216", "0217" })
        {
            // A handle to the outgoing form is kept, because enemyData[0] is replaced by the next
            // one.
            var old = g.player.enemyData[0];
            // Each new form arrives with auto off, so the battle menu has to be back before auto
            // is tapped again.
            Until(g, () => g.Has("MenuBattle(Clone)"));
            g.Tap("button_auto", 1);
            // Zero HP, not the 1 HP that Win uses, is what hands over to the next form.
            old.hp = 0;
            int frames = 0;
            // frames counts the checks, about one per waited frame; 250 frames into the change
            // from 0216 the music must already be stopped.
            Until(g, () => { frames++; if (old.id == "0216" && frames == 250) Assert.Null(g.host.Music); return g.player.enemyData[0].id == next; }, 600);
            // The change from 0216 takes 300 to 400 frames and the others 200 to 300.
            Assert.InRange(frames, old.id == "0216" ? 300 : 200, old.id == "0216" ? 400 : 300);
            var e = g.player.enemyData[0];
            Assert.Equal(e.getMaxHp(), e.hp);
            Assert.Equal("Enemy0", e.obj);
            Assert.False(g.gm.isauto);
            Assert.True(g.Has("Battle(Clone)/Enemy0"));
        }
        // After 0217 arrives the music stays battle_last2.
        Assert.Equal("battle_last2", g.host.Music);
        Until(g, () => g.Has("MenuBattle(Clone)"));
        g.Tap("button_auto", 1);
        g.player.enemyData[0].hp = 0;
        Until(g, () => g.Has("ResultWindow(Clone)"));
        // The last form at zero HP ends the battle and leaves slot 0 empty.
        Assert.Null(g.player.enemyData[0]);
        g.NoErrors();
    }

    /// <summary>
    /// Dungeon, floor, row and column, without the facing.
    /// </summary>
    static string Place(Game g) { return string.Join(",", g.player.placeData.Take(4)); }
    /// <summary>
    /// The boss layout has map value 2 at the centre cell, index 10 * 20 + 10 = 210.
    /// </summary>
    static bool BossLayout(Game g) { return g.player.ijigenmap[10 * 20 + 10].map == 2; }   // the boss layout's inside
    /// <summary>The stairs stand on a chip whose up side is a wall (goIjigen's re-roll rule).</summary>
    static bool StairsUnderWall(Game g) { return new[] { 18, 22, 26, 30, 33, 35, 36, 39, 40, 43, 44, 45 }.Contains(DataBase.getDungeonMap(new[] { 50, 0, g.player.ijigenstep[0], g.player.ijigenstep[1] }) - 1); }
    /// <summary>
    /// The floor label on the map screen, "Level n" in the Another World.
    /// </summary>
    static string Floor(Game g) { return GameHost.Find("TextFloor").GetComponent<GUIText>().text; }
    static Game Stairs(Game g)
    {
        // Goes to the stairs cell kept in ijigenstep; the tap then waits 120 frames for the next
        // level to load.
        g.Go(50, 0, g.player.ijigenstep[0], g.player.ijigenstep[1]);
        return g.TapObj("ijigen_step", 120);
    }

    [Fact]
    public void AnotherWorldOpensAtLevelOneWithItsLayoutStartAndStairsThatGoUpALevel()
    {
        var g = Enter(ijigen: true);
        Assert.Equal(1, g.player.ijigenlevel);
        // Dungeon 50 is the Another World.
        Assert.Equal(50, g.player.placeData[0]);
        // The start row and column both fall between 5 and 14.
        Assert.All(g.player.placeData.Skip(2).Take(2), v => Assert.InRange(v, 5, 14));
        Assert.False(g.player.ijigenboss || BossLayout(g));
        Assert.Equal("dungeonijigen", g.host.Music);
        Assert.True(StairsUnderWall(g));
        // Opening the map shows the dungeon name and the level label.
        g.Tap("MenuDungeon(Clone)/buttonMap", 10);
        Assert.Equal("Another World", GameHost.Find("TextDungeon").GetComponent<GUIText>().text);
        Assert.Equal("Level 1", Floor(g));
        Stairs(g);
        Assert.Equal(2, g.player.ijigenlevel);
        // One stairs tap raises the level and the highest level together.
        Assert.Equal(2, g.player.ijigenmaxlevel);
        Assert.True(g.Has("MenuDungeon(Clone)"));
        Assert.Equal("Level 2", Floor(g));
        g.NoErrors();
    }

    [Fact]
    public void AnotherWorldBossFloorKeepsItsBossUntilBeatenThenItsStairsTakeTheBossCell()
    {
        var g = Enter(ijigen: true);
        // From level 4 the stairs lead to level 5, a fifth level that is also a new highest.
        g.player.ijigenlevel = g.player.ijigenmaxlevel = 4;
        // The boss party's reference is kept to check that the level change does not replace it.
        var party = g.player.ijigenbosschar;
        Stairs(g);
        Assert.Equal(5, g.player.ijigenlevel);
        Assert.True(g.player.ijigenboss && BossLayout(g));
        // The boss layout starts the party at 14,10 and puts the stairs at 5,10, the boss's own
        // cell.
        Assert.Equal("50,0,14,10", Place(g));
        Assert.Equal(new[] { 5, 10 }, g.player.ijigenstep);
        Assert.Same(party, g.player.ijigenbosschar);
        g.Go(50, 0, 5, 10);
        Assert.False(g.Has("MenuDungeon(Clone)/buttonUp"));
        // No stairs object exists while the boss stands on that cell.
        Assert.Null(Game.MapObj("ijigen_step"));
        g.TapObj("enemy_ijigenboss", 40);
        // The fight uses the boss party's ids in slot order.
        Assert.Equal(party.Where(e => e != null).Select(e => e.id), Ids(g));
        Assert.Equal("battle_boss", g.host.Music);
        // The boss flag stays set through the start of the fight.
        Assert.True(g.player.ijigenboss);   // not before it is beaten
        Win(g);
        Assert.False(g.player.ijigenboss);
        Assert.Null(g.player.ijigenbosschar);
        Assert.Null(Game.MapObj("enemy_ijigenboss"));
        // The enemies' chest holds a 5506 wand whose rare is 6 after the level-5 boss.
        var wand = g.player.enemyChest.itemdata.First(i => i != null && i.id == "5506");
        Assert.Equal(6, wand.rare);
        // The stairs now stand where the boss was.
        g.TapObj("ijigen_step", 120);
        Assert.Equal(6, g.player.ijigenlevel);
        Assert.False(g.player.ijigenboss || BossLayout(g));
        Assert.NotNull(g.player.ijigenbosschar);   // a new boss party for the next one
        g.NoErrors();
    }

    [Fact]
    public void GoIjigenMakesABossFloorOnlyAtAFifthLevelThatIsTheHighest()
    {
        var g = Enter(ijigen: true);
        // Captured once; none of the jumps below may replace it.
        var party = g.player.ijigenbosschar;
        // back at the highest boss level; down to a fifth level with the item; a new highest but no fifth; up past the highest
        foreach (var (max, lv, boss) in new[] { (5, 5, true), (10, 5, false), (5, 7, false), (10, 15, true) })
        {
            g.player.ijigenmaxlevel = max;
            g.gm.goIjigen(lv, 2);
            g.Wait(80);
            // The highest level becomes the larger of the two, so (5, 7) gives 7.
            Assert.Equal(Math.Max(max, lv), g.player.ijigenmaxlevel);
            // A boss floor needs a fifth level at or above the old highest: (5, 5) and (10, 15)
            // qualify, (10, 5) is below the highest and 7 is no fifth level.
            Assert.Equal(boss, g.player.ijigenboss);
            Assert.Equal(boss, BossLayout(g));
            if (boss) { Assert.Equal("50,0,14,10", Place(g)); Assert.Equal(new[] { 5, 10 }, g.player.ijigenstep); }
            else { Assert.True(StairsUnderWall(g)); Assert.NotEqual("50,0,14,10/5,10", Place(g) + "/" + string.Join(",", g.player.ijigenstep)); }
            Assert.Same(party, g.player.ijigenbosschar);
        }
        g.NoErrors();
    }

    [Fact]
    public void LevelItemMovesThePartyToItsLevel()
    {
        var g = Enter();
        // With the highest level at 10, level 5 lies below it.
        g.player.ijigenmaxlevel = 10;
        var wand = DataBase.getItemDataId("5506").getClone();
        // The wand's rare is the level it leads to.
        wand.rare = 5;
        Use(g, wand);
        Assert.Equal(50, g.player.placeData[0]);
        Assert.Equal(5, g.player.ijigenlevel);
        Assert.False(g.player.ijigenboss);   // below the highest level
        Assert.DoesNotContain(g.player.itemData, i => i != null && i.id == "5506");
        // The party ends on the dungeon menu in window mode Dgn.
        Assert.True(g.Has("MenuDungeon(Clone)") && g.gm.windowMode == "Dgn");
        g.NoErrors();
    }

    [Fact]
    public void CompletedFloorGivesTheNextFloorItsBonus()
    {
        var g = Enter(ijigen: true);
        // Row 9, column 9 sits just above row 10, column 9.
        g.Go(50, 0, 9, 9);
        // Every cell of rows and columns 5 to 14 is marked visited except 10,9 (index 209), so the
        // step down onto it completes the floor.
        for (int x = 5; x < 15; x++) for (int y = 5; y < 15; y++) if (x != 10 || y != 9) g.player.ijigenautomap[x * 20 + y] = new MapData();
        Assert.Equal(0, g.player.ijigencomplete);
        g.Tap("MenuDungeon(Clone)/buttonDown", 60);
        Assert.Equal(1, g.player.ijigencomplete);
        Stairs(g);
        // The next stairs turn the completion into bonuses on the new floor: upChestrate 2 and
        // upDroprate above 90.
        Assert.Equal(2, g.player.upChestrate);
        Assert.True(g.player.upDroprate > 90);
        // The completion count resets once it is spent.
        Assert.Equal(0, g.player.ijigencomplete);
        Stairs(g);
        // A floor left unfinished gives the next one upChestrate 1.
        Assert.Equal(1, g.player.upChestrate);
        g.NoErrors();
    }
}
