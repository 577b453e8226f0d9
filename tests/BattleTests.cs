// Battle: from a dungeon encounter through the battle menu's taps, enemy and pet turns,
// resolution, the research card, the status popup, victory and defeat.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives battles through Game. Each test starts from Fight, taps menu paths such as
/// "MenuBattle(Clone)/button_damage" and waits frames. It then checks windowMode, the player's data
/// and the text dump from g.Show(), and ends with g.NoErrors().
/// </summary>
public class BattleTests
{
    // A new party walks into the first dungeon; setup runs before the step that meets the enemies.
    static Game Fight(int seed = 1, Action<Game> setup = null)
    {
        var g = new Game(seed: seed).Party();
        // The tap chain leaves the guild, opens the gate and enters the first dungeon through
        // buttonSougen.
        g.Tap("MenuGuild(Clone)/buttonExit").Tap("MenuTown(Clone)/buttonGate").Tap("MenuEntrance(Clone)/buttonSougen", 120);
        // Puts every member at level 10 with full HP and SP. This runs before setup, so setup can
        // still change these values.
        foreach (var c in g.player.teamData) { c.lv = 10; c.hp = c.getMaxHp(); c.sp = c.getMaxSp(); }
        setup?.Invoke(g);
        // Reset after setup, so setup cannot undo it. The next step then meets enemies, which the
        // assert checks.
        g.player.encountcount = 0; g.player.encountmargin = -1;
        g.Tap("MenuDungeon(Clone)/buttonUp");
        // On failure, the assert's message is the scene dump from g.Show().
        Assert.True(g.Has("Battle(Clone)"), g.Show());
        return g;
    }
    /// <summary>
    /// Looked up on each use, since each fight creates the battle object and removes it afterwards.
    /// </summary>
    static btlScript Btl { get { return GameObject.Find("Battle(Clone)").GetComponent<btlScript>(); } }
    /// <summary>
    /// Fallen enemies leave null slots in enemyData, which this drops.
    /// </summary>
    static CharData[] Enemies(Game g) { return g.player.enemyData.Where(e => e != null).ToArray(); }
    static void Until(Game g, Func<bool> done, int max = 3000)
    {
        // Polls one frame at a time for up to max frames. The assert after the loop fails with the
        // scene dump if done never turned true.
        for (int i = 0; i < max && !done(); i++) g.Wait(1);
        Assert.True(done(), g.Show());
    }
    // Waits for a member's command menu and returns the member.
    static CharData Turn(Game g)
    {
        Until(g, () => g.Has("MenuBattle(Clone)"));
        // Waits one more frame after the menu shows before reading actionchar.
        g.Wait(1);
        return Btl.actionchar;
    }
    /// <summary>
    /// Returns the text for key in the current language setting.
    /// </summary>
    static string Text(string key, Game g) { return DataBaseText.getText(key, g.gm.systemData.language); }

    [Fact]
    public void EncounterSpawnsEnemiesInBudgetWithRobotAndPet()
    {
        // Member 0 as job 9 at job level 2 brings the robot; member 1 with pet 1 at level 3 brings
        // the pet.
        var g = Fight(setup: x => { x.player.teamData[0].job = 9; x.player.teamData[0].joblv[9] = 2; x.player.teamData[1].pet = 1; x.player.teamData[1].petlv = 3; });
        Assert.StartsWith("Btl", g.gm.windowMode);
        int n = Enemies(g).Length;
        // Checks enemy slots 0 to 4: exactly the first n exist, as Enemy0, Enemy1 and so on.
        for (int i = 0; i < 5; i++) Assert.Equal(i < n, g.Has("Battle(Clone)/Enemy" + i));
        // Enemy sizes add up to 20 at most, and every enemy belongs to group 1.
        Assert.True(Enemies(g).Sum(x => x.size) <= 20);
        Assert.All(Enemies(g), x => Assert.Contains(1, x.group));
        var p = g.player.petData;
        Assert.True(g.Has("karakuri0") && g.Has("pet1"));
        // petData holds the robot in slot 0 (id 8000, level 2 from the job level) and the pet in
        // slot 1 (id 9001, level 3). Member 1's petmaster field points at that pet.
        Assert.Equal("8000", p[0].id); Assert.Equal(2, p[0].lv);
        Assert.Equal("9001", p[1].id); Assert.Equal(3, p[1].lv);
        Assert.Same(p[1], g.player.teamData[1].petmaster);
        // members defend until the pet takes its turn: its name in the caption window
        Until(g, () => { if (g.Has("MenuBattle(Clone)")) g.Tap("MenuBattle(Clone)/button_defense", 1); return Btl.actionchar == p[1]; });
        // 82 frames is the wait before the caption window shows the actor's name; EnemyTurn uses
        // the same count.
        g.Wait(82);
        Assert.Contains("EnemyWindow(Clone)/name: " + p[1].name[g.gm.systemData.language], g.Show());
        g.NoErrors();
    }

    [Fact]
    public void FastestActsFirst()
    {
        // Raising capa[4] on every enemy record in DataBase makes an enemy (cate 1) take the first
        // turn, with its ap at 0.
        var g = Fight(setup: x => { foreach (var c in DataBase.enemyData) c.capa[4] = 100000; });
        Assert.Equal(1, Btl.actionchar.cate);
        Assert.Equal(0, Btl.actionchar.ap);
        g.NoErrors();
    }

    [Fact]
    public void AttackHitsThePickedEnemy()
    {
        var g = Fight();
        Turn(g);
        // Afterwards, enemy 0 keeps its HP, while enemy 1 either falls (leaving null) or loses HP.
        int hp0 = g.player.enemyData[0].hp, hp1 = g.player.enemyData[1].hp;
        g.Tap("MenuBattle(Clone)/button_damage", 5);
        Assert.True(g.Has("MenuEnemy(Clone)"));
        // The mode is BtlSde while an enemy is being picked and goes back to Btl after the tap
        // resolves.
        Assert.Equal("BtlSde", g.gm.windowMode);
        g.Tap("Enemy1", 60);
        Assert.Equal("Btl", g.gm.windowMode);
        Assert.Equal(hp0, g.player.enemyData[0].hp);
        Assert.True(g.player.enemyData[1] == null || g.player.enemyData[1].hp < hp1);
        g.NoErrors();
    }

    [Fact]
    public void TapOnAJustFallenEnemyPicksNothing()
    {
        // a big first enemy: its box keeps a width while it shrinks until the next member's turn
        var g = Fight(seed: 5, setup: x => { foreach (var e in DataBase.enemyData) if (e.group.Contains(1)) e.size = e.id == "0600" ? 16 : 4; });
        Turn(g);
        // At 1 HP, enemy 0 falls to the attack, and its slot is null by the next member's turn.
        g.player.enemyData[0].hp = 1;
        g.Tap("MenuBattle(Clone)/button_damage", 5).Tap("Enemy0", 1);
        Turn(g);
        Assert.Null(g.player.enemyData[0]);
        g.Tap("MenuBattle(Clone)/button_damage", 5);
        // Enemy0's object still has width while it shrinks. A tap on it leaves the mode at BtlSde,
        // so nothing is picked until Enemy1.
        Assert.True(GameObject.Find("Enemy0").transform.localScale.x > 0);   // still shrinking away
        g.Tap("Enemy0", 5);
        Assert.Equal("BtlSde", g.gm.windowMode);
        g.Tap("Enemy1", 60);
        Assert.Equal("Btl", g.gm.windowMode);
        g.NoErrors();
    }

    [Fact]
    public void CodeEntryFromTheBattleMenuAndBack()
    {
        var g = Fight();
        Turn(g);
        // Ten taps on the battle menu's Cheat collider replace the menu with the code pad in
        // BtlCht. The pad's cancel brings the battle menu back in Btl.
        for (int i = 0; i < 10; i++) g.Tap("MenuBattle(Clone)/Cheat", 2);
        Assert.True(g.Has("MenuCode(Clone)") && !g.Has("MenuBattle(Clone)"));
        Assert.Equal("BtlCht", g.gm.windowMode);
        g.Tap("MenuCode(Clone)/cancel", 2);
        Assert.True(g.Has("MenuBattle(Clone)"));
        Assert.Equal("Btl", g.gm.windowMode);
        g.NoErrors();
    }

    [Fact]
    public void DefendGuardsTheMember()
    {
        var g = Fight();
        var a = Turn(g);
        g.Tap("MenuBattle(Clone)/button_defense", 60);
        // Status 52 reads 1 after the defend tap.
        Assert.Equal(1, a.getStatus(52));
        g.NoErrors();
    }

    [Fact]
    public void SkillNeedsSpThenHitsThePickedEnemyOrHealsThePickedAlly()
    {
        var g = Fight();
        var a = Turn(g);
        // Skill 1000 costs 3 SP. With 2 SP the list shows the sptarinai text; after refilling, a
        // cast leaves max SP minus 3.
        a.setskill = new[] { "1000", "1700", "0000", "0000", "0000", "0000" };
        a.sp = 2;
        g.Tap("MenuBattle(Clone)/button_useskill", 5);
        Assert.Equal("BtlUsk", g.gm.windowMode);
        g.Tap("MenuList(Clone)/list0", 5);
        Assert.Contains(Text("sptarinai", g), g.Show());
        a.sp = a.getMaxSp();
        g.Tap("MenuList(Clone)/list0", 5);
        // An enemy-targeted skill opens BtlUskSse. The ally-targeted 1700 opens BtlUskSuc, where
        // list3 picks teamData[3].
        Assert.Equal("BtlUskSse", g.gm.windowMode);
        int hp = g.player.enemyData[0].hp;
        g.Tap("Enemy0", 60);
        Assert.Equal(a.getMaxSp() - 3, a.sp);
        Assert.True(g.player.enemyData[0] == null || g.player.enemyData[0].hp < hp);
        a = Turn(g);
        a.setskill = new[] { "1700", "0000", "0000", "0000", "0000", "0000" };
        var hurt = g.player.teamData[3];
        hurt.hp = 1;
        g.Tap("MenuBattle(Clone)/button_useskill", 5).Tap("MenuList(Clone)/list0", 5);
        Assert.Equal("BtlUskSuc", g.gm.windowMode);
        g.Tap("MenuList(Clone)/list3", 60);
        Assert.True(hurt.hp > 1);
        g.NoErrors();
    }

    [Fact]
    public void ItemFromTheBattleListHealsThePickedAlly()
    {
        var g = Fight();
        // Only the 5001 herb is listed, as list0; the 1101 item gets no list1 row.
        var herb = DataBase.getItemDataId("5001");
        g.player.addItemData(herb);
        g.player.addItemData(DataBase.getItemDataId("1101"));
        Turn(g);
        var hurt = g.player.teamData[2];
        hurt.hp = 1;
        // The battle menu's button child runs Uim, opening the item list in BtlUim. list2 in the
        // ally list picks teamData[2], and the herb is used up.
        g.Tap("MenuBattle(Clone)/button", 5);
        Assert.Equal("BtlUim", g.gm.windowMode);
        Assert.Contains("list0/name: " + herb.name[g.gm.systemData.language], g.Show());
        Assert.False(g.Has("MenuList(Clone)/list1"));
        g.Tap("MenuList(Clone)/list0", 5);
        Assert.Equal("BtlUimSuc", g.gm.windowMode);
        g.Tap("MenuList(Clone)/list2", 60);
        Assert.Equal("Btl", g.gm.windowMode);
        Assert.True(hurt.hp > 1);
        Assert.DoesNotContain(g.player.itemData, i => i != null && i.id == "5001");
        g.NoErrors();
    }

    [Fact]
    public void RowSwitchMovesTheMemberAndEndsTheTurn()
    {
        var g = Fight();
        var a = Turn(g);
        // a.obj names the member's walker object.
        var walker = GameObject.Find(a.obj).transform;
        float y = walker.position.y;
        int pos = a.pos;
        // pos flips between 0 and 1. Going from 0 to 1 moves the walker down by 1, going from 1 to
        // 0 moves it up by 1, and the turn passes to someone else.
        g.Tap("MenuBattle(Clone)/button_pos", 2);
        Assert.Equal(1 - pos, a.pos);
        Assert.Equal(y + (pos == 0 ? -1 : 1), walker.position.y, 3);
        Assert.NotSame(a, Btl.actionchar);
        g.NoErrors();
    }

    [Fact]
    public void EscapeLeavesForTheDungeon()
    {
        // With seed 3 the escape succeeds, and escapenum counts up to 1.
        var g = Fight(3);
        Turn(g);
        g.Tap("MenuBattle(Clone)/button_escape", 1);
        Until(g, () => g.Has("MenuDungeon(Clone)"), 300);
        Assert.False(g.Has("Battle(Clone)"));
        Assert.Equal("Dgn", g.gm.windowMode);
        Assert.Equal(1, g.player.escapenum);
        g.NoErrors();
    }

    [Fact]
    public void EscapeChanceFallsToNothingAfterEnoughEscapes()
    {
        // After four earlier escapes the chance is nil: after 110 frames the battle is still
        // there, and another member's menu comes up.
        var g = Fight(setup: x => x.player.escapenum = 4);
        Turn(g);
        g.Tap("MenuBattle(Clone)/button_escape", 110);
        Assert.True(g.Has("Battle(Clone)"));
        Turn(g);
        g.NoErrors();
    }

    [Fact]
    public void AutoAttacksUntilSwitchedOff()
    {
        var g = Fight();
        Turn(g);
        int sum = Enemies(g).Sum(e => e.hp);
        // The auto button sits directly under the battle root and is found by name.
        g.Tap("button_auto", 1);
        Assert.True(g.gm.isauto);
        var acted = new System.Collections.Generic.HashSet<CharData>();
        // While auto is on, the command menu must never show. The wait ends once three distinct
        // members (cate 0) have acted.
        Until(g, () => { Assert.False(g.Has("MenuBattle(Clone)")); if (Btl.actionchar.cate == 0) acted.Add(Btl.actionchar); return acted.Count > 2; });
        Assert.True(Enemies(g).Sum(e => e.hp) < sum);
        g.Tap("button_auto", 1);
        Assert.False(g.gm.isauto);
        // After auto is switched off, the menu comes back.
        Turn(g);
        g.NoErrors();
    }

    // Members defend until an enemy's turn comes; its caption shows when its wait is over.
    static CharData EnemyTurn(Game g)
    {
        // Each pass defends with whoever has the menu, until an enemy (cate 1) is acting.
        Until(g, () => { if (g.Has("MenuBattle(Clone)")) g.Tap("MenuBattle(Clone)/button_defense", 1); return Btl.actionchar.cate == 1; });
        var e = Btl.actionchar;
        g.Wait(82);
        return e;
    }

    [Fact]
    public void EnemyUsesItsLowHpSkillOnTheTaunter()
    {
        var g = Fight();
        var team = g.player.teamData;
        // Member 2 moves to the front row with status 51 at -1. Every enemy is at 1 HP, with 1003
        // in its first skill slot and the whole of rateskill3 on that slot.
        team[2].pos = 0;
        team[2].status[51] = -1;
        foreach (var e in Enemies(g)) { e.setskill[0] = "1003"; e.rateskill3 = new[] { 100, 0, 0, 0, 0, 0 }; e.hp = 1; }
        int[] hp = team.Select(c => c.hp).ToArray();
        var who = EnemyTurn(g);
        // preskill records the skill the enemy chose; its name appears in the caption's action
        // line.
        Assert.Equal("1003", who.preskill);
        Assert.Contains("EnemyWindow(Clone)/action: " + DataBase.getSkillDataId("1003").name[g.gm.systemData.language], g.Show());
        g.Wait(60);
        Assert.True(team[2].hp < hp[2]);
        // Only member 2 loses HP; the others keep theirs.
        for (int i = 0; i < 4; i++) if (i != 2) Assert.Equal(hp[i], team[i].hp);
        g.NoErrors();
    }

    [Fact]
    public void FullResistanceMissesAndACounterHitsBack()
    {
        var g = Fight();
        var e = g.player.enemyData;
        // Enemy 0 has resist1[0] at 100, so the attack on it misses. Enemy 1 has status 60 at -1
        // and capa[0] at 60, so attacking it hits back.
        e[0].resist1[0] = 100;
        e[1].status[60] = -1;
        e[1].capa[0] = 60;
        Turn(g);
        int hp = e[0].hp;
        g.Tap("MenuBattle(Clone)/button_damage", 2).Tap("Enemy0", 45);
        Assert.Contains("damage0: miss", g.Show());
        Assert.Equal(hp, e[0].hp);
        var a = Turn(g);
        int ahp = a.hp;
        g.Tap("MenuBattle(Clone)/button_damage", 2).Tap("Enemy1", 120);
        Assert.True(a.hp < ahp);
        g.NoErrors();
    }

    [Fact]
    public void PoisonTicksOnItsHoldersTurnAndItsBalloonOpensTheStatusPopup()
    {
        // Every member starts with status 3 at 3. On the first member's turn, only that member's
        // count drops to 2 and its HP falls below max.
        var g = Fight(setup: x => { foreach (var c in x.player.teamData) c.status[3] = 3; });
        var a = Turn(g);
        int i = Array.IndexOf(g.player.teamData, a);
        Assert.True(a.hp < a.getMaxHp());
        Assert.Equal(2, a.getStatus(3));
        Assert.All(g.player.teamData, c => Assert.Equal(c == a ? 2 : 3, c.getStatus(3)));
        var info = GameObject.Find("TeamInfo").transform;
        // For the member at index i, TeamInfo's CharHp row shows "hp/max" and CharName turns
        // magenta.
        Assert.Equal(a.hp + "/" + a.getMaxHp(), info.FindChild("CharHp" + i).GetComponent<GUIText>().text);
        Assert.Equal(Color.magenta, info.FindChild("CharName" + i).GetComponent<GUIText>().color);
        // Tapping that member's balloon clears isCommand and opens MenuIjou with the status text;
        // close restores both the menu and isCommand.
        g.Tap("baloonteam" + i, 2);
        Assert.False(g.gm.isCommand);
        Assert.Contains("MenuIjou(Clone)/text0: " + DataBase.getJoutaiData(3).text[g.gm.systemData.language], g.Show());
        g.Tap("MenuIjou(Clone)/close", 2);
        Assert.False(g.Has("MenuIjou(Clone)"));
        Assert.True(g.gm.isCommand && g.Has("MenuBattle(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void ResearchShowsTheEnemysCardUntilItsCancel()
    {
        var g = Fight();
        var a = Turn(g);
        // Skill 1303 opens the research card for the picked enemy.
        a.setskill[0] = "1303";
        g.Tap("MenuBattle(Clone)/button_useskill", 2).Tap("MenuList(Clone)/list0", 2).Tap("Enemy0", 60);
        var e = g.player.enemyData[0];
        string card = g.Show();
        Assert.Contains("MenuResearch(Clone)/name: " + e.name[g.gm.systemData.language], card);
        Assert.Contains("MenuResearch(Clone)/hp: " + e.hp + "/" + e.getMaxHp(), card);
        // After 300 frames the card is still up and the same member still holds the turn; only the
        // cancel passes it on.
        g.Wait(300);
        Assert.True(g.Has("MenuResearch(Clone)"));
        Assert.Same(a, Btl.actionchar);
        g.Tap("MenuResearch(Clone)/button_cancel", 2);
        Assert.False(g.Has("MenuResearch(Clone)"));
        Assert.NotSame(a, Btl.actionchar);
        g.NoErrors();
    }

    // A press anywhere (the result window takes any press).
    static void Press(Game g)
    {
        // Holds a press at (160, 300) for one frame and releases it the next; 160 is the middle of
        // the 320-wide game area.
        Input.Set(new Vector3(160, 300, 0), true); g.Wait(1);
        Input.Set(new Vector3(160, 300, 0), false); g.Wait(1);
    }
    // Every enemy at level 1 and 1 HP and dropping item drop; auto mode finishes them; waits for the result.
    static void Win(Game g, string drop = "1101")
    {
        Turn(g);
        // Level 1 and 1 HP make any hit fatal, and drop[0] sets what each enemy leaves. Auto then
        // ends the fight without further taps.
        foreach (var e in Enemies(g)) { e.hp = 1; e.lv = 1; e.drop[0] = drop; }
        g.Tap("button_auto", 1);
        Until(g, () => g.Has("ResultWindow(Clone)"));
    }

    [Fact]
    public void VictoryPaysTheStandingMembersAndLeavesTheDropsInAChestOnTheSpot()
    {
        ItemData mallet = null;
        var g = Fight(setup: x =>
        {
            // Member 0 equips a 1101: the item's chara is the member's id, and eq[0] holds its bag
            // slot. Member 1 gets a level 1 pet, member 3 is down with 0 HP and status 1 at -1,
            // and money starts at 1000.
            var t = x.player.teamData;
            x.player.addItemData(DataBase.getItemDataId("1101"));
            mallet = x.player.itemData.First(i => i != null && i.id == "1101");
            mallet.chara = t[0].id; t[0].eq[0] = mallet.bag;
            t[1].pet = 1; t[1].petlv = 1;
            t[3].hp = 0; t[3].status[1] = -1;
            x.player.setMoney(1000);
        });
        var foes = Enemies(g);
        var t0 = g.player.teamData;
        // Keeps the saved player data from before the fight, to show that victory writes a new
        // save.
        string saved = PlayerPrefs.GetString("playerdata");
        Win(g);
        // foes was taken before the fight, so gold and exp are summed over every enemy fought, not
        // only the survivors.
        int gold = foes.Sum(e => e.getGold()), exp = foes.Sum(e => e.getExp());
        Assert.Contains("ResultWindow(Clone)/gold: " + gold, g.Show());
        Press(g);
        Until(g, () => g.Has("MenuDungeon(Clone)"), 300);
        g.Wait(2);
        Assert.Equal("Dgn", g.gm.windowMode);
        Assert.False(g.Has("Battle(Clone)"));
        Assert.Equal(1000 + gold, g.player.getMoney());
        // Member 0 gets exp as both character and job exp; fallen member 3 gets none.
        Assert.Equal(exp, t0[0].charexp);
        Assert.Equal(exp, t0[0].jobexp[t0[0].job]);
        Assert.Equal(0, t0[3].charexp);
        // The equipped item gets 1.5 times the exp, truncated: 7 exp would give 10.
        Assert.Equal((int)(exp * 1.5f), mallet.exp);
        Assert.True(t0[1].petlv > 1);
        var chest = g.player.enemyChest;
        // The chest sits at the first four placeData values and holds one 1101 with jg 0 per foe;
        // chest2 appears under the Screen.
        Assert.Equal(g.player.placeData.Take(4), chest.place);
        Assert.Equal(foes.Length, chest.itemdata.Count(i => i != null && i.id == "1101" && i.jg == 0));
        Assert.True(g.Has("Screen(Clone)/chest2(Clone)"));
        Assert.NotEqual(saved, PlayerPrefs.GetString("playerdata"));
        g.NoErrors();
    }

    [Fact]
    public void DefeatWakesEveryoneInTownAt1HpWithoutTheUnappraisedItems()
    {
        var g = Fight(setup: x =>
        {
            x.player.addItemData(DataBase.getItemDataId("1101"));
            for (int k = 0; k < 2; k++) x.player.addItemData(DataBase.getItemDataId("1102"));
            // Both 1102 items are set to jg 0, while the 1101 keeps its value.
            foreach (var i in x.player.itemData) if (i != null && i.id == "1102") i.jg = 0;
        });
        Turn(g);
        // With everyone at 0 HP, the defend tap leads to defeat and the defeated music.
        foreach (var c in g.player.teamData) c.hp = 0;
        g.Tap("MenuBattle(Clone)/button_defense", 1);
        Until(g, () => g.Has("ResultWindow(Clone)"));
        Assert.Equal("defeated", g.host.Music);
        Press(g);
        Until(g, () => g.Has("MenuTown(Clone)"), 300);
        Assert.Equal("Twn", g.gm.windowMode);
        // placeData[0] is -1 after waking in town.
        Assert.Equal(-1, g.player.placeData[0]);
        // Every member wakes at 1 HP with status 1 cleared. The 1101 stays, and both jg 0 items
        // are gone.
        Assert.All(g.player.teamData, c => { Assert.Equal(1, c.hp); Assert.Equal(0, c.getStatus(1)); });
        Assert.Contains(g.player.itemData, i => i != null && i.id == "1101");
        Assert.DoesNotContain(g.player.itemData, i => i != null && i.id == "1102");
        g.NoErrors();
    }

    [Fact]
    public void EnemyChestTrapRangeGrowsWithTheFloorsBefore()
    {
        // 6 floors come before dungeon 2 floor 0: traps 0..8 (seed 1 rolls 6); comparing the
        // floor with the dungeon number gave 0..2 here.
        var g = Fight(1, x => x.gm.move0 = new[] { 2, 0, 9, 10, 0 });
        // move0's first four values become placeData, so the fight takes place at dungeon 2, floor
        // 0, x 9, y 10.
        Assert.Equal(new[] { 2, 0, 9, 10 }, g.player.placeData.Take(4));
        Win(g);
        Press(g);
        var chest = g.player.enemyChest;
        Assert.Equal(new[] { 2, 0, 9, 10 }, chest.place);
        // traplv is entry 3 of getDungeonDrop(2, 0), and trap must fall in the range 3 to 8.
        Assert.Equal(DataBase.getDungeonDrop(2, 0)[3], chest.traplv);
        Assert.InRange(chest.trap, 3, 8);
        g.NoErrors();
    }

    [Fact]
    public void SpeedBuffsRaiseSpeedAndDexterityBuffsDoNot()
    {
        new Game().ToTown();
        // Uses a level 10 clone of enemy record 9001, so the shared record is untouched.
        var c = DataBase.getEnemyData("9001").getClone();
        c.lv = 10;
        int spr = c.getSpr();
        foreach (var b in new[] { 32, 33, 34, 35, 36, 37 })
        {
            // A fresh 78-entry status array each pass means only one buff is active. 34 and 36
            // give 1.5 times the speed, 35 and 37 give twice, and 32 and 33 give nothing; with spr
            // 20 that is 30, 40 and 20.
            c.status = new int[78];
            c.status[b] = 3;
            Assert.Equal(b == 34 || b == 36 ? (int)(spr * 1.5f) : b == 35 || b == 37 ? spr * 2 : spr, c.getSpr());
        }
    }

    [Fact]
    public void FloorBossCannotBeFledAndItsWinCountsItsFlag()
    {
        // eventflg[151] at 1, with move0 at dungeon 0, floor 0, x 16, y 6, gives three 0016
        // enemies and the battle_boss music.
        var g = Fight(setup: x => { x.player.eventflg[151] = 1; x.gm.move0 = new[] { 0, 0, 16, 6, 0 }; });
        Assert.Equal(new[] { "0016", "0016", "0016" }, Enemies(g).Select(e => e.id));
        Assert.Equal("battle_boss", g.host.Music);
        Turn(g);
        // After an escape tap and 110 frames, the battle is still on.
        g.Tap("MenuBattle(Clone)/button_escape", 110);
        Assert.True(g.Has("Battle(Clone)"));
        // Wins with no drop; afterwards the flag must be at least 2.
        Win(g, "");
        Press(g);
        Until(g, () => g.Has("MenuDungeon(Clone)"), 300);
        Assert.True(g.player.eventflg[151] >= 2);
        g.NoErrors();
    }

    [Fact]
    public void SongLastsUntilTheSingersNextTurnAndBuffsCountDown()
    {
        var g = Fight();
        var a = Turn(g);
        // 1501 is the song in slot 0 and 1004 the buff in slot 1.
        a.setskill = new[] { "1501", "1004", "0000", "0000", "0000", "0000" };
        g.Tap("MenuBattle(Clone)/button_useskill", 2).Tap("MenuList(Clone)/list0", 60);
        // sing is 1 and only icon_sing0 has a texture; at the singer's next turn sing is back to
        // 0.
        Assert.Equal(1, a.sing);
        Assert.NotNull(GameObject.Find("icon_sing0").GetComponent<GUITexture>().texture);
        Assert.Null(GameObject.Find("icon_sing1").GetComponent<GUITexture>().texture);
        while (Turn(g) != a) g.Tap("MenuBattle(Clone)/button_defense", 1);
        Assert.Equal(0, a.sing);
        g.Tap("MenuBattle(Clone)/button_useskill", 2).Tap("MenuList(Clone)/list1", 60);
        // Status 26 stands at 3 after 1004 and drops to 2 by the singer's next turn.
        Assert.Equal(3, a.getStatus(26));
        while (Turn(g) != a) g.Tap("MenuBattle(Clone)/button_defense", 1);
        Assert.Equal(2, a.getStatus(26));
        g.NoErrors();
    }
}
