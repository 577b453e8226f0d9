// The guild's jobs (recruit, team, roster and sheet, equipment, skills, items, event
// items, job change) through its menus, and the refusals their rules name.
using System.Linq;
using UnityEngine;
using Xunit;

public class GuildTests
{
    /// <summary>
    /// Looks up a text key in the language the game is using, so the asserts hold whichever
    /// language the settings pick.
    /// </summary>
    static string T(Game g, string key) { return DataBaseText.getText(key, g.gm.systemData.language); }
    /// <summary>
    /// The last sound the host played; these tests read "seNg" as the sign that a tap was refused.
    /// </summary>
    static string Sound(Game g) { return g.host.LastSound; }
    // Bag items for a test (setup, as if bought); returns the bag ids given.
    static string[] Bag(Game g, params string[] ids)
    {
        foreach (var id in ids) g.player.addItemData(DataBase.getItemDataId(id));
        // Sorts the bag after the additions; the ids returned below are computed from argument
        // order, not read back from the sorted bag.
        g.gm.sortItemData(g.player.itemData);
        // Assumes the bag already holds ids "0" to "3" and new items are numbered in call order,
        // so the i-th argument gets id 4+i: for four items the result is "4", "5", "6", "7".
        return ids.Select((id, i) => (4 + i).ToString()).ToArray();
    }

    [Fact]
    public void RecruitMakesCharacterInFirstFreeSlotSavesAndMovesTutorial()
    {
        var g = new Game().ToTown().Tap("buttonGuild", 30);
        g.Tap("MenuGuild(Clone)/buttonEntry", 30).Type("Ann").Tap("button_female", 30);
        Assert.False(g.Has("button_job08"));   // jobs 9..12 are not offered to a recruit
        Assert.True(g.Has("button_job07"));
        // Job buttons count from zero and jobs from one, so button_job03 makes a job 4 character.
        g.Tap("button_job03", 10).Tap("button_check", 30);
        var c = g.player.charData[0];
        // button_female gives sex 1, and a recruit starts at level 1.
        Assert.Equal(new object[] { "Ann", 1, 4, 1 }, new object[] { c.name[0], c.sex, c.job, c.lv });
        Assert.Equal(new[] { "0", "1", "2", "3" }, c.eq);
        // Strength is the job's base times 1.1, floored: a base of 10 gives 11.
        Assert.Equal(Mathf.FloorToInt(DataBase.jobData[4].str * 1.1f), c.getStr());
        Assert.Equal(c.getMaxHp(), c.hp);
        // A recruit's set skills are every skill whose job[4] flag is 1, in skillData order;
        // unused slots hold "0000" and are filtered out before comparing.
        var jobSkills = DataBase.skillData.Where(s => s.job[4] == 1).Select(s => s.id).ToArray();
        Assert.Equal(jobSkills, c.setskill.Where(s => s != "0000"));
        // The save is checked by finding the name, quoted, in the JSON stored under "playerdata".
        Assert.Contains("\"Ann\"", PlayerPrefs.GetString("playerdata"));
        Assert.Equal("TwnBar", g.gm.windowMode);
        // Tutorial stays at 1 after each of the first three recruits and moves to 2 only once the
        // fourth slot is filled.
        for (int i = 1; i < 4; i++)
        {
            Assert.Equal(1, g.player.tutorial);
            g.Recruit("Bo" + i, i);
            Assert.Equal("Bo" + i, g.player.charData[i].name[0]);
        }
        Assert.Equal(2, g.player.tutorial);
        Assert.Contains(T(g, "letseditteam"), g.Show());
        g.NoErrors();
    }

    [Fact]
    public void RecruitRefusesEmptyOrLongNameAndFullRoster()
    {
        var g = new Game().ToTown().Tap("buttonGuild", 30).Tap("MenuGuild(Clone)/buttonEntry", 30);
        // Tapping a sex button before typing a name is refused and the name input stays open.
        g.Tap("button_male", 10);
        Assert.Equal("seNg", Sound(g));
        Assert.Equal("TwnBarIpn", g.gm.windowMode);
        // Nine letters are refused with the "moziover" text, while eight are accepted next, so
        // eight is the longest name allowed.
        g.Type("ABCDEFGHI").Tap("button_male", 10);
        Assert.Equal("TwnBarIpn", g.gm.windowMode);
        Assert.Contains(T(g, "moziover"), g.Show());
        Assert.False(g.Has("MenuJob(Clone)"));
        g.Type("ABCDEFGH").Tap("button_male", 30);
        Assert.True(g.Has("MenuJob(Clone)"));
        g.Tap("button_check", 30);
        var first = g.player.charData[0];
        // Fills every other slot with a clone of the first character, each with its own id, so the
        // roster is full.
        for (int i = 1; i < g.player.charData.Length; i++) { g.player.charData[i] = first.getClone(); g.player.charData[i].id = "" + i; }
        // With no free slot, entry is refused and the guild menu stays up in plain TwnBar mode.
        g.Tap("MenuGuild(Clone)/buttonEntry", 30);
        Assert.Equal("seNg", Sound(g));
        Assert.Equal("TwnBar", g.gm.windowMode);
        Assert.True(g.Has("MenuGuild(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void TeamPlacesInRowsOpensMemberSheetAndTakesOut()
    {
        var g = new Game().Party();
        Assert.Equal(3, g.player.tutorial);   // moved on by the first placement
        // The first two team members stand in row 0 and the last two in row 1.
        Assert.Equal(new[] { 0, 0, 1, 1 }, g.player.teamData.Select(c => c.pos));
        g.Tap("MenuGuild(Clone)/buttonTeam", 30).Tap("MenuTeam(Clone)/list1", 30);
        Assert.Equal("TwnBarCtmIch", g.gm.windowMode);
        Assert.Contains("MenuChar(Clone)/name: Hero1", g.Show());
        // Taking a member out empties the team slot and marks the character with position -1.
        g.Tap("MenuChar(Clone)/button_teamout", 30);
        Assert.Null(g.player.teamData[1]);
        Assert.Equal(-1, g.player.charData[1].pos);
        Assert.Equal("TwnBarCtm", g.gm.windowMode);
        // Tapping the emptied slot lists only characters outside the team; here that is just
        // Hero1.
        g.Tap("MenuTeam(Clone)/list1", 30);
        Assert.Equal("TwnBarCtmSta", g.gm.windowMode);
        Assert.Contains("list0/name: Hero1", g.Show());   // only characters outside the team
        Assert.False(g.Has("MenuList(Clone)/list1"));
        // Placing the character puts the same object back into the slot, not a copy, and gives it
        // the slot's row.
        g.Tap("MenuList(Clone)/list0", 30).Tap("button_back", 30);
        Assert.Same(g.player.charData[1], g.player.teamData[1]);
        Assert.Equal(1, g.player.teamData[1].pos);
        Assert.True(g.Has("MenuTeam(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void RosterSheetTabsArrowsRowAndDismiss()
    {
        // A fifth character makes the roster list one longer than the team and leaves one
        // character outside it.
        var g = new Game().Party().Recruit("Extra", 2);
        // From the team the arrows cycle only the team.
        g.Tap("MenuGuild(Clone)/buttonTeam", 30).Tap("MenuTeam(Clone)/list3", 30).Tap("MenuChar(Clone)/arrow_right", 10);
        // From the last team member the right arrow wraps round to the first.
        Assert.Contains("MenuChar(Clone)/name: Hero0", g.Show());
        g.Tap("MenuChar(Clone)/button_cancel", 30).Tap("MenuTeam(Clone)/button_cancel", 30);
        g.Tap("MenuGuild(Clone)/buttonChar", 30);
        Assert.Contains("list4/name: Extra", g.Show());
        // Row 3 of the roster list is team member 3, opened in the roster's own mode,
        // TwnBarSicIch.
        g.Tap("MenuList(Clone)/list3", 30);
        Assert.Equal("TwnBarSicIch", g.gm.windowMode);
        Assert.True(g.Has("MenuChar(Clone)/stateinfo"));
        // Each tab replaces the info shown by the one before.
        g.Tap("MenuChar(Clone)/button_changeequip", 10);
        Assert.True(g.Has("MenuChar(Clone)/eqinfo3") && !g.Has("MenuChar(Clone)/stateinfo"));
        g.Tap("MenuChar(Clone)/button_changeskill", 10);
        Assert.True(g.Has("MenuChar(Clone)/skillinfo5") && !g.Has("MenuChar(Clone)/eqinfo0"));
        g.Tap("MenuChar(Clone)/button_person", 10);
        Assert.True(g.Has("MenuChar(Clone)/stateinfo") && !g.Has("MenuChar(Clone)/skillinfo0"));
        // The row switch moves member 3 from row 1 to row 0.
        g.Tap("MenuChar(Clone)/button_changepos", 10);
        Assert.Equal(0, g.player.teamData[3].pos);
        g.Tap("MenuChar(Clone)/arrow_right", 10);   // from the roster list: every character
        Assert.Contains("MenuChar(Clone)/name: Extra", g.Show());
        Assert.True(g.Has("button_chardelete"));   // not in the team: dismiss only
        Assert.False(g.Has("button_teamout") || g.Has("button_changeequip") || g.Has("button_changepos"));
        // Dismissing takes the count from five to four and returns to the roster list.
        g.Tap("MenuChar(Clone)/button_chardelete", 30);
        Assert.Equal(4, g.player.charData.Count(c => c != null));
        Assert.DoesNotContain("Extra", g.Show());
        Assert.Equal("TwnBarSic", g.gm.windowMode);
        g.NoErrors();
    }

    [Fact]
    public void EquipmentListForJobAndSlotTwoHandsTakeOffAndUnappraisedRefused()
    {
        var g = new Game().Party();
        var bag = Bag(g, "3001", "1201", "1301", "1001");   // shield, two-handed axe, sword, staff
        // A jg of 0 makes the sword unappraised, so it lists under its unknown name and is refused
        // below.
        g.player.getItemDataId(bag[2]).jg = 0;
        // Set to 4 so that the first equip can be seen moving it to 5.
        g.player.tutorial = 4;
        var c = g.player.teamData[0];   // Fighter
        g.Tap("MenuGuild(Clone)/buttonTeam", 30).Tap("MenuTeam(Clone)/list0", 30).Tap("MenuChar(Clone)/button_changeequip", 10);
        // Slot 1's list has the shield in row 1; equipping records the character's id on the item.
        g.Tap("MenuChar(Clone)/eqinfo1", 30).Tap("MenuList(Clone)/list1", 30).Tap("MenuItem(Clone)/button_equip", 30);
        Assert.Equal(bag[0], c.eq[1]);
        Assert.Equal(c.id, g.player.getItemDataId(bag[0]).chara);
        Assert.Equal(5, g.player.tutorial);
        g.Tap("MenuItem(Clone)/button_cancel", 30).Tap("MenuList(Clone)/button_cancel", 30).Tap("MenuChar(Clone)/eqinfo0", 30);
        string rows = g.Show();   // bare hands, axe, unappraised sword; no staff, no shield
        Assert.Contains("list1/name: " + DataBase.getItemDataId("1201").name[g.gm.systemData.language], rows);
        Assert.Contains("list2/name: " + DataBase.getItemDataId("1301").unknown[g.gm.systemData.language], rows);
        // Only three rows: the staff is not for a Fighter and the shield does not fit slot 0.
        Assert.False(g.Has("MenuList(Clone)/list3"));
        g.Tap("MenuList(Clone)/list2", 30);
        // The unappraised sword is refused with the "mikanteisoubi" text and slot 0 is unchanged.
        Assert.Contains(T(g, "mikanteisoubi"), g.Show());
        Assert.Equal("0", c.eq[0]);
        g.Tap("MenuList(Clone)/list1", 30).Tap("MenuItem(Clone)/button_equip", 30);
        // The two-handed axe fills slot 0 and sets slot 1 to "1", so the shield there is released.
        Assert.Equal(new[] { bag[1], "1" }, c.eq.Take(2));   // both hands
        Assert.Equal("-1", g.player.getItemDataId(bag[0]).chara);
        // Row 0 of the slot's list takes the item off: the slot goes back to "0" and the axe is
        // released.
        g.Tap("MenuItem(Clone)/button_cancel", 30).Tap("MenuList(Clone)/list0", 30);   // bare hands: take off
        Assert.Equal("0", c.eq[0]);
        Assert.Equal("-1", g.player.getItemDataId(bag[1]).chara);
        Assert.Equal("TwnBarCtmIch", g.gm.windowMode);
        g.NoErrors();
    }

    [Fact]
    public void SetSkillsSlotZeroTakesOnlyJobSkillOthersTakeLearnedOrClear()
    {
        var g = new Game().Party();
        var c = g.player.teamData[3];   // Priest: 1700 Heal, 1701 Cure
        // Set to 17 so the slot 0 pick can be seen moving it to 18.
        g.player.tutorial = 17;
        g.Tap("MenuGuild(Clone)/buttonTeam", 30).Tap("MenuTeam(Clone)/list3", 30).Tap("MenuChar(Clone)/button_changeskill", 10);
        g.Tap("MenuChar(Clone)/skillinfo0", 30);
        Assert.Equal("TwnBarCtmIchCsk", g.gm.windowMode);
        // Slot 0 offers only one row, the job skill.
        Assert.False(g.Has("MenuList(Clone)/list1"));
        g.Tap("MenuList(Clone)/list0", 30);
        Assert.Equal("1700", c.setskill[0]);
        Assert.Equal(18, g.player.tutorial);
        g.Tap("MenuChar(Clone)/skillinfo3", 30);
        Assert.Contains("list1/name: " + DataBase.getSkillDataId("1701").name[g.gm.systemData.language], g.Show());
        // Row 0 of slot 1's list clears the slot instead of setting a skill.
        g.Tap("MenuList(Clone)/list1", 30).Tap("MenuChar(Clone)/skillinfo1", 30).Tap("MenuList(Clone)/list0", 30);
        // Slot 2 was never touched and keeps the 1702 it already held.
        Assert.Equal(new[] { "1700", "0000", "1702", "1701" }, c.setskill.Take(4));
        Assert.Equal("TwnBarCtmIch", g.gm.windowMode);
        g.NoErrors();
    }

    [Fact]
    public void SkillOfNewCharacterHealsAllyAndPaysSp()
    {
        var g = new Game().Party();
        var priest = g.player.teamData[3];
        var hurt = g.player.teamData[0];
        Assert.Equal("", priest.obj);   // never in the dungeon: no pet slot to read
        // Low hp so that any healing shows.
        hurt.hp = 5;
        int sp = priest.sp;
        // Row 3 of the skill menu is team member 3, the Priest.
        g.Tap("MenuGuild(Clone)/buttonSkill", 30).Tap("MenuList(Clone)/list3", 30);
        Assert.Equal("TwnBarSscUsk", g.gm.windowMode);
        g.Tap("MenuList(Clone)/list0", 30);   // Heal, target 2: pick an ally
        Assert.Equal("TwnBarSscUskSuc", g.gm.windowMode);
        // Row 0 of the target list is team member 0, the hurt one.
        g.Tap("MenuList(Clone)/list0", 120);
        Assert.True(hurt.hp > 5);
        // Exactly the skill's sp cost is paid.
        Assert.Equal(sp - DataBase.getSkillDataId("1700").sp, priest.sp);
        Assert.Equal("TwnBar", g.gm.windowMode);
        Assert.True(g.Has("MenuGuild(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void SkillRefusedForSpStatusAndPlace()
    {
        var g = new Game().Party();
        var priest = g.player.teamData[3];
        // One sp is below Heal's cost, so its use is refused with the "sptarinai" text.
        priest.sp = 1;
        g.player.teamData[0].setskill[1] = "1305";   // a dungeon-only skill
        g.Tap("MenuGuild(Clone)/buttonSkill", 30).Tap("MenuList(Clone)/list3", 30).Tap("MenuList(Clone)/list0", 30);
        Assert.Contains(T(g, "sptarinai"), g.Show());
        Assert.Equal("TwnBarSscUsk", g.gm.windowMode);
        // A refused skill takes no sp.
        Assert.Equal(1, priest.sp);
        // Back to the member list, then member 0 and its first skill row; it is refused with seNg
        // and its sp stays full.
        g.Tap("MenuList(Clone)/button_cancel", 30).Tap("MenuList(Clone)/list0", 30).Tap("MenuList(Clone)/list0", 30);
        Assert.Equal("seNg", Sound(g));
        Assert.Equal("TwnBarSscUsk", g.gm.windowMode);
        Assert.Equal(g.player.teamData[0].getMaxSp(), g.player.teamData[0].sp);
        g.Tap("MenuList(Clone)/button_cancel", 30);
        priest.status[8] = 5;   // paralysis
        // A paralysed member is refused before its skills are listed, and the mode stays
        // TwnBarSsc.
        g.Tap("MenuList(Clone)/list3", 30);
        Assert.Contains(T(g, "skilltsukaenai"), g.Show());
        Assert.Equal("TwnBarSsc", g.gm.windowMode);
        g.NoErrors();
    }

    [Fact]
    public void ItemsUseOnAllyDumpAndRefusals()
    {
        var g = new Game().Party();
        var bag = Bag(g, "5001", "5009", "2001", "5002");   // herb, return scroll, clothes, potion
        // The potion is left unappraised.
        g.player.getItemDataId(bag[3]).jg = 0;
        // Member 0 wears the clothes, so they cannot be dumped later.
        g.player.teamData[0].setArm(g.player.getItemDataId(bag[2]));
        var hurt = g.player.teamData[1];
        hurt.hp = 3;
        // Rows by id: clothes (worn), herb, potion (unappraised), scroll.
        g.Tap("MenuGuild(Clone)/buttonItem", 30).Tap("MenuList(Clone)/list1", 30).Tap("MenuItem(Clone)/button_use", 30);
        Assert.Equal("TwnBarUimIiuSuc", g.gm.windowMode);
        // Row 1 of the target list is team member 1, the hurt one.
        g.Tap("MenuList(Clone)/list1", 120);
        Assert.True(hurt.hp > 3);
        Assert.Null(g.player.getItemDataId(bag[0]));   // used up
        Assert.Equal("TwnBar", g.gm.windowMode);
        // With the herb gone the rows shift up, so row 2 is now the scroll.
        g.Tap("MenuGuild(Clone)/buttonItem", 30).Tap("MenuList(Clone)/list2", 30).Tap("MenuItem(Clone)/button_use", 30);
        Assert.Equal("seNg", Sound(g));   // dungeon only
        Assert.Equal("TwnBarUimIiu", g.gm.windowMode);
        // Dumping removes the item and returns to the item list.
        g.Tap("MenuItem(Clone)/button_dump", 30);
        Assert.Null(g.player.getItemDataId(bag[1]));
        Assert.Equal("TwnBarUim", g.gm.windowMode);
        g.Tap("MenuList(Clone)/list0", 30).Tap("MenuItem(Clone)/button_use", 30);   // no use skill
        Assert.Equal("TwnBarUimIiu", g.gm.windowMode);
        // Worn clothes are refused with the "soubisutenai" text and stay in the bag.
        g.Tap("MenuItem(Clone)/button_dump", 30);
        Assert.Contains(T(g, "soubisutenai"), g.Show());
        Assert.NotNull(g.player.getItemDataId(bag[2]));
        // With the scroll dumped, row 1 is now the unappraised potion.
        g.Tap("MenuItem(Clone)/button_cancel", 30).Tap("MenuList(Clone)/list1", 30).Tap("MenuItem(Clone)/button_use", 30);
        Assert.Contains(T(g, "mikanteisoubi"), g.Show());
        Assert.Equal("TwnBarUimIiu", g.gm.windowMode);
        g.NoErrors();
    }

    [Fact]
    public void EventItemsListedAndRefusedOutsideDungeon()
    {
        var g = new Game().Party();
        // Event items are kept apart from the bag and have their own list.
        g.player.addEventItem(DataBase.getItemDataId("5901"));
        g.Tap("MenuGuild(Clone)/buttonEvent", 30);
        Assert.Contains("list0/name: " + DataBase.getItemDataId("5901").name[g.gm.systemData.language], g.Show());
        Assert.Contains(T(g, "ueitext0"), g.Show());
        // Tapping an event item outside the dungeon is refused and the item is kept.
        g.Tap("MenuList(Clone)/list0", 30);
        Assert.Equal("seNg", Sound(g));
        Assert.Equal("TwnBarUei", g.gm.windowMode);
        Assert.NotNull(g.player.eventitemData[0]);
        g.NoErrors();
    }

    [Fact]
    public void JobChangeNeedsLevelTwentyNoAilmentAndOpensAdvancedJobs()
    {
        var g = new Game().Party();
        var c = g.player.teamData[0];   // Fighter
        c.joblv[1] = 20; c.joblv[5] = 20;   // Fighter and Thief at 20: job 9 opens
        // Member 1 reaches level 20 but is poisoned; member 2 reaches no level 20, and each gets a
        // different refusal text.
        g.player.teamData[1].joblv[2] = 20;
        g.player.teamData[1].status[3] = 5;   // poison
        var bag = Bag(g, "3001");
        // Member 0 wears the shield so that the job change can be seen releasing it.
        c.setArm(g.player.getItemDataId(bag[0]));
        g.Tap("MenuGuild(Clone)/buttonJob", 30).Tap("MenuList(Clone)/list2", 30);
        Assert.Contains(T(g, "tenshokudekinai2"), g.Show());
        g.Tap("MenuList(Clone)/list1", 30);
        Assert.Contains(T(g, "tenshokudekinai1"), g.Show());
        Assert.Equal("TwnBarSjc", g.gm.windowMode);
        g.Tap("MenuList(Clone)/list0", 30);
        Assert.Equal("TwnBarSjcScb", g.gm.windowMode);
        // Fighter and Thief at 20 open job 9 only; jobs 10 to 12 stay hidden.
        Assert.True(g.Has("button_job08"));
        Assert.False(g.Has("button_job09") || g.Has("button_job10") || g.Has("button_job11"));
        // Button 08 is job 9, counting from zero as with recruits.
        g.Tap("button_job08", 10).Tap("button_check", 30);
        Assert.Equal(9, c.job);
        // Job 9 is recorded as opened at index 8.
        Assert.True(g.player.jobkaihou[8]);
        // The change resets the equipment slots to "0" to "3" and releases the worn shield.
        Assert.Equal(new[] { "0", "1", "2", "3" }, c.eq);
        Assert.Equal("-1", g.player.getItemDataId(bag[0]).chara);
        // Stats come from job 9's base, with the same 1.1 factor floored as for a recruit.
        Assert.Equal(Mathf.FloorToInt(DataBase.jobData[9].str * 1.1f), c.getStr());
        Assert.Equal(c.getMaxHp(), c.hp);
        Assert.Contains("1800", c.skill);   // the new job's first skills
        // Every set skill slot is cleared, though the new job's skills are learned.
        Assert.All(c.setskill, s => Assert.Equal("0000", s));
        Assert.Equal("TwnBar", g.gm.windowMode);
        g.NoErrors();
    }
}
