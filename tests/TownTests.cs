// The inn, the clinic and the shop, opened from the town menu with a recruited team.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own Game and drives it by tapping UI objects found by path. It then checks
/// the player data, `gm.windowMode`, the text shown and the music, and ends with `NoErrors`.
/// </summary>
public class TownTests
{
    // A recruited team (jobs 1, 2, 7, 8), out of the guild and into a town window.
    static Game Open(string button, Action<PlayerData> setup = null)
    {
        // Recruits the party and leaves the guild through its exit button. It runs `setup` on the
        // player before the chosen town button is tapped, so the changed money or status is
        // already in place when that window opens. A null `setup` is skipped.
        var g = new Game().Party().Tap("MenuGuild(Clone)/buttonExit", 30);
        setup?.Invoke(g.player);
        return g.Tap("MenuTown(Clone)/" + button, 30);
    }
    /// <summary>
    /// True when the text the game shows contains the string for `key` in the current language, so
    /// messages are checked by key rather than by wording.
    /// </summary>
    static bool Says(Game g, string key) { return g.Show().Contains(DataBaseText.getText(key, g.gm.systemData.language)); }
    static ItemData Add(Game g, string id)
    {
        // Returns the last filled bag slot after the add, which is the new item only if it lands
        // after every other filled slot. The tests that later expect `itemData[4]` depend on that
        // order.
        g.player.addItemData(DataBase.getItemDataId(id));
        return g.player.itemData[Array.FindLastIndex(g.player.itemData, x => x != null)];
    }
    /// <summary>
    /// Catalogue display names in the current language, compared against the rows `Rows` reads from
    /// the open list.
    /// </summary>
    static string[] Names(Game g, params string[] ids) { return Array.ConvertAll(ids, id => DataBase.getItemDataId(id).name[g.gm.systemData.language]); }
    /// <summary>
    /// Reads the `GUIText` of a row's `name` child in the open `MenuList`; `Price` below does the
    /// same for the `price` child.
    /// </summary>
    static string Name(Game g, string row) { return GameHost.Find("MenuList(Clone)/" + row + "/name").GetComponent<GUIText>().text; }
    static string Price(Game g, string row) { return GameHost.Find("MenuList(Clone)/" + row + "/price").GetComponent<GUIText>().text; }

    // ---------------------------------------------------------------- inn

    [Fact]
    public void InnStayLevelsUpRefillsListsLearnedSkillsAndSaves()
    {
        var g = Open("buttonInn");
        CharData hero = g.player.teamData[0], other = g.player.teamData[1];
        // `jobexp` is indexed by the hero's current job. Both amounts are set so the stay raises
        // the character level and the job level, which the asserts after the wait require.
        hero.charexp = 500; hero.jobexp[hero.job] = 2000;
        // The second member is hurt and drained so the refill to `getMaxHp`/`getMaxSp` can be
        // seen.
        other.hp = 1; other.sp = 0;
        g.Tap("MenuInn(Clone)/buttonStay", 10);
        // Right after the tap the inn music plays and the inn window is already closed, before the
        // stay has finished.
        Assert.Equal("inn", g.host.Music);
        Assert.False(g.Has("MenuInn(Clone)"));
        // After the wait the mode ends in `InnLup`, the list of members who learned something.
        // `hero` is its only row, since `list1` is absent even though the second member was
        // refilled.
        g.Wait(400);
        Assert.EndsWith("InnLup", g.gm.windowMode);
        Assert.True(hero.lv > 1 && hero.getJobLv() > 1);
        Assert.Contains("1001", hero.skill);
        Assert.Equal(other.getMaxHp(), other.hp);
        Assert.Equal(other.getMaxSp(), other.sp);
        Assert.Equal(hero.name[0], Name(g, "list0"));
        Assert.True(Says(g, "getnewskill"));
        Assert.False(g.Has("MenuList(Clone)/list1"));
        // The stay wrote the player to `PlayerPrefs` under `playerdata`. Parsing it back with
        // LitJson shows the raised level was saved.
        var saved = LitJson.JsonMapper.ToObject<PlayerData>(PlayerPrefs.GetString("playerdata"));
        Assert.Equal(hero.lv, saved.getCharDataId(hero.id).lv);
        // Cancelling the level-up list returns to the inn window.
        g.Tap("MenuList(Clone)/button_cancel", 30);
        Assert.True(g.Has("MenuInn(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void InnStayWithNothingToLearnReturnsToInnAndShowsMyAdsEveryFourth()
    {
        var g = Open("buttonInn");
        // Console output is captured to count the interstitial message and is restored in
        // `finally`, so a failed assert does not leave it redirected.
        var output = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            // With nothing to learn, each stay goes straight back to `TwnInn`. `adsnum` reads 1,
            // 2, 3 and then 0 on the fourth stay, the only one that shows `MyAds`, which must be
            // closed before the loop ends.
            for (int stay = 1; stay <= 4; stay++)
            {
                g.Tap("MenuInn(Clone)/buttonStay", 400);
                Assert.True(g.Has("MenuInn(Clone)"));
                Assert.Equal("TwnInn", g.gm.windowMode);
                Assert.Equal(stay == 4, g.Has("MyAds(Clone)"));
                Assert.Equal(stay % 4, g.gm.systemData.adsnum);
                if (stay == 4) g.Tap("MyAds(Clone)/close", 10);
            }
        }
        finally { Console.SetOut(output); }
        // Splitting on the message gives one more piece than there are occurrences, so this checks
        // it was printed three times over the four stays.
        Assert.Equal(3, printed.ToString().Split("interstitial ad would be shown").Length - 1);
        Assert.False(g.Has("MyAds(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void InnStayIsRefusedWhenNobodyCanStand()
    {
        var g = Open("buttonInn");
        // Every member has `status[1]` set and 0 hp. `charexp` is raised so any stay that ran
        // would show as a level change.
        foreach (var c in g.player.teamData) { c.status[1] = 1; c.hp = 0; c.charexp = 500; }
        g.Tap("MenuInn(Clone)/buttonStay", 60);
        Assert.True(Says(g, "daremoinai"));
        // The music stays `town` and level and hp are unchanged, so the stay never began and
        // nothing was refilled.
        Assert.Equal("town", g.host.Music);
        Assert.True(g.Has("MenuInn(Clone)"));
        Assert.Equal(1, g.player.teamData[0].lv);
        Assert.Equal(0, g.player.teamData[0].hp);
        g.NoErrors();
    }

    [Fact]
    public void InnVaultStoresAndTakesBackWithRefusals()
    {
        var g = Open("buttonInn");
        var staff = Add(g, "1001");
        var herb = Add(g, "5001");
        // The staff is equipped, so it is listed first in the stock list but cannot be stored.
        g.player.teamData[0].setArm(staff);
        g.Tap("MenuInn(Clone)/buttonStock", 30);
        Assert.Equal("TwnInnKii", g.gm.windowMode);
        Assert.Equal(staff.getName(g.gm.systemData.language), Name(g, "list0"));
        g.Tap("MenuList(Clone)/list0", 10);
        Assert.True(Says(g, "soubiirenai"));
        // Storing the herb empties its bag slot, puts it in `kinkoData[0]` and rebuilds the list,
        // leaving only one row.
        g.Tap("MenuList(Clone)/list1", 10);
        Assert.Null(g.player.getItemDataId(herb.bag));
        Assert.Equal("5001", g.player.kinkoData[0].id);
        Assert.False(g.Has("MenuList(Clone)/list1"));
        g.Tap("MenuList(Clone)/button_cancel", 30).Tap("MenuInn(Clone)/buttonTake", 30);
        Assert.Equal(herb.getName(g.gm.systemData.language), Name(g, "list0"));
        // Every empty bag slot is filled, so taking the herb back is refused with `bagover` and it
        // stays in the vault.
        for (int i = 0; i < g.player.itemData.Length; i++) if (g.player.itemData[i] == null) g.player.itemData[i] = DataBase.getItemDataId("5002").getClone();
        g.Tap("MenuList(Clone)/list0", 10);
        Assert.True(Says(g, "bagover"));
        Assert.NotNull(g.player.kinkoData[0]);
        // Clearing slots from 4 upward frees room, and the taken item lands in slot 4, the first
        // free one.
        for (int i = 4; i < g.player.itemData.Length; i++) g.player.itemData[i] = null;
        g.Tap("MenuList(Clone)/list0", 10);
        Assert.Null(g.player.kinkoData[0]);
        Assert.Equal("5001", g.player.itemData[4].id);
        // a full vault refuses the next item
        for (int i = 0; i < g.player.kinkoData.Length; i++) g.player.kinkoData[i] = DataBase.getItemDataId("5002").getClone();
        g.Tap("MenuList(Clone)/button_cancel", 30).Tap("MenuInn(Clone)/buttonStock", 30).Tap("MenuList(Clone)/list0", 10);
        Assert.True(Says(g, "kinkoover"));
        Assert.Equal("5001", g.player.itemData[4].id);
        g.NoErrors();
    }

    [Fact]
    public void InnLevelUpsAfterADismissalSurviveTheNextLoad()
    {
        var g = new Game().Party();
        // Takes the first member out of the team, then deletes a character from the guild's
        // character list.
        g.Tap("MenuGuild(Clone)/buttonTeam", 30).Tap("MenuTeam(Clone)/list0", 30).Tap("MenuChar(Clone)/button_teamout", 30);
        g.Tap("MenuTeam(Clone)/button_cancel", 30).Tap("MenuGuild(Clone)/buttonChar", 30).Tap("MenuList(Clone)/list0", 30);
        g.Tap("MenuChar(Clone)/button_chardelete", 30);
        // Later entries shift down to close the gap in `charData`. `teamData[1]` is still the very
        // object stored under id `1`.
        Assert.Equal(new[] { "1", "2", "3", null }, Array.ConvertAll(g.player.charData[..4], c => c?.id));
        Assert.Same(g.player.getCharDataId("1"), g.player.teamData[1]);
        g.Tap("MenuList(Clone)/button_cancel", 30).Tap("MenuGuild(Clone)/buttonExit", 30).Tap("MenuTown(Clone)/buttonInn", 30);
        g.player.teamData[1].charexp = 500;
        g.Tap("MenuInn(Clone)/buttonStay", 400);
        // A new Game built on the same prefs reloads the save. It shows the level gained at the
        // inn after the deletion was kept for character `1`.
        var again = new Game(g.prefs).ToTown();
        Assert.True(again.player.getCharDataId("1").lv > 1);
        again.NoErrors();
    }

    // ---------------------------------------------------------------- clinic

    [Fact]
    public void ClinicListsFeesCuresAndRefuses()
    {
        var g = Open("buttonClinic", p =>
        {
            // The first member has `status[2]` and `status[3]` set, the second is down with
            // `status[1]` at level 3, and the purse holds 25.
            p.teamData[0].status[2] = 3; p.teamData[0].status[3] = 1;
            p.teamData[1].status[1] = 1; p.teamData[1].hp = 0; p.teamData[1].lv = 3;
            p.money = 25;
        });
        g.Tap("MenuClinic(Clone)/buttonCure", 30);
        // The fees are 20 and 30 for the two sick members and 0 for the healthy third. The 0 row
        // is refused with `chiryouiranai`, and the 30 row with `okanegatarinai` while 25 is held,
        // leaving the status untouched.
        Assert.Equal(new[] { "20", "30", "0" }, new[] { Price(g, "list0"), Price(g, "list1"), Price(g, "list2") });
        g.Tap("MenuList(Clone)/list2", 10);
        Assert.True(Says(g, "chiryouiranai"));
        g.Tap("MenuList(Clone)/list1", 10);
        Assert.True(Says(g, "okanegatarinai"));
        Assert.Equal(1, g.player.teamData[1].status[1]);
        // Curing the first member costs 20 (25 leaves 5) and clears both statuses, so that row's
        // fee then reads 0.
        g.Tap("MenuList(Clone)/list0", 10);
        Assert.Equal(5, g.player.money);
        Assert.Equal(0, g.player.teamData[0].status[2] + g.player.teamData[0].status[3]);
        Assert.Equal("0", Price(g, "list0"));
        g.player.money = 100;
        // Reviving costs 30 (100 leaves 70), clears `status[1]` and sets hp to 1.
        g.Tap("MenuList(Clone)/list1", 10);
        Assert.Equal(70, g.player.money);
        Assert.Equal(0, g.player.teamData[1].status[1]);
        Assert.Equal(1, g.player.teamData[1].hp);
        g.Tap("MenuList(Clone)/button_cancel", 30).Tap("MenuClinic(Clone)/buttonExit", 30);
        Assert.True(g.Has("MenuTown(Clone)"));
        g.NoErrors();
    }

    // ---------------------------------------------------------------- shop

    static string[] Rows(Game g)
    {
        var names = new System.Collections.Generic.List<string>();
        // Collects the names of whichever of the first five rows exist, in order.
        for (int i = 0; i < 5; i++) if (g.Has("MenuList(Clone)/list" + i)) names.Add(Name(g, "list" + i));
        return names.ToArray();
    }

    [Fact]
    public void ShopBuysFromEachCategory()
    {
        var g = Open("buttonShop", p => p.money = 10000);
        string[] buttons = { "buyweapon", "buyarmor", "buyshield", "buyaccessory", "buyitem" };
        for (int cat = 0; cat < 5; cat++)
        {
            // The expected stock for category `cat` is every catalogue item with nonzero `sell`,
            // `item` equal to `cat` and `eve` of -1. The row assert needs the shop to list them in
            // catalogue order.
            var sold = Array.FindAll(DataBase.itemData, x => x.sell != 0 && x.item == cat && x.eve == -1);
            g.Tap("MenuShop(Clone)/" + buttons[cat], 30);
            Assert.Equal("TwnShpBim", g.gm.windowMode);
            // Only the list's own two `win_text` objects are active, so opening a category shows
            // no message window.
            Assert.Equal(2, System.Linq.Enumerable.Count(EngineLoop.ActiveObjects(), o => o.name == "win_text(Clone)"));   // the list's own two
            Assert.Equal(Array.ConvertAll(sold[..Math.Min(5, sold.Length)], x => x.name[g.gm.systemData.language]), Rows(g));
            Assert.Equal("" + sold[0].price, Price(g, "list0"));
            int money = g.player.money;
            // Buying takes exactly the listed price. The item enters the bag unequipped (`chara`
            // "-1"), and the mode stays `TwnShpBim` for further buys.
            g.Tap("MenuList(Clone)/list0", 30).Tap("MenuItem(Clone)/button_buy", 30);
            Assert.Equal(money - sold[0].price, g.player.money);
            Assert.Contains(g.player.itemData, x => x != null && x.id == sold[0].id && x.chara == "-1");
            Assert.Equal("TwnShpBim", g.gm.windowMode);
            g.Tap("MenuList(Clone)/button_cancel", 30);
            Assert.True(g.Has("MenuShop(Clone)"));
        }
        // One purchase per category gives five items.
        Assert.Equal(5, g.player.getItemNum());
        g.Tap("MenuShop(Clone)/button_cancel", 30);   // the purse on the town menu
        Assert.Contains("MenuTown(Clone)/Money: " + g.player.money + "\n", g.Show());
        g.NoErrors();
    }

    [Fact]
    public void ShopBuyIsRefusedWithoutMoneyOrRoom()
    {
        var g = Open("buttonShop", p => p.money = 99);
        // 99 is too little for the first weapon, so the buy is refused and nothing enters the bag.
        g.Tap("MenuShop(Clone)/buyweapon", 30).Tap("MenuList(Clone)/list0", 30).Tap("MenuItem(Clone)/button_buy", 10);
        Assert.True(Says(g, "okanegatarinai"));
        Assert.Equal(0, g.player.getItemNum());
        g.player.money = 1000;
        // Filling slots 4 onward leaves no room. With 1000 the buy is refused with
        // `nimotsumotenai`, the money is kept and the item window stays open.
        for (int i = 4; i < g.player.itemData.Length; i++) g.player.itemData[i] = DataBase.getItemDataId("5001").getClone();
        g.Tap("MenuItem(Clone)/button_buy", 10);
        Assert.True(Says(g, "nimotsumotenai"));
        Assert.Equal(1000, g.player.money);
        Assert.True(g.Has("MenuItem(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void ShopSellsAtHalfPriceButNotWhatIsWorn()
    {
        var g = Open("buttonShop", p => p.money = 0);
        g.player.teamData[0].setArm(Add(g, "1002"));
        Add(g, "5002");
        g.Tap("MenuShop(Clone)/sell", 30);
        Assert.Equal("TwnShpSim", g.gm.windowMode);
        // The sell prices read 400 for the worn item and 40 for the other.
        Assert.Equal(new[] { "400", "40" }, new[] { Price(g, "list0"), Price(g, "list1") });
        g.Tap("MenuList(Clone)/list0", 30).Tap("MenuItem(Clone)/button_sell", 10);
        Assert.True(Says(g, "soubiurenai"));
        Assert.Equal(0, g.player.money);
        // The worn item is refused with `soubiurenai` and no money. Selling the second adds its
        // 40, removes it from the bag and leaves one row.
        g.Tap("MenuItem(Clone)/button_cancel", 30).Tap("MenuList(Clone)/list1", 30).Tap("MenuItem(Clone)/button_sell", 30);
        Assert.Equal(40, g.player.money);
        Assert.DoesNotContain(g.player.itemData, x => x != null && x.id == "5002");
        Assert.Equal(Names(g, "1002"), Rows(g));
        g.NoErrors();
    }

    [Fact]
    public void ShopAppraisesForATenthAndRefusesTwice()
    {
        var g = Open("buttonShop", p => p.money = 50);
        // `jg` of 0 makes the item show its `unknown` name and appear in the appraisal list with a
        // fee of 80.
        Add(g, "1302").jg = 0;
        g.Tap("MenuShop(Clone)/judg", 30);
        Assert.Equal("TwnShpJim", g.gm.windowMode);
        Assert.Equal(DataBase.getItemDataId("1302").unknown[g.gm.systemData.language], Name(g, "list0"));
        Assert.Equal("80", Price(g, "list0"));
        g.Tap("MenuList(Clone)/list0", 10);
        Assert.True(Says(g, "okanegatarinai"));
        g.player.money = 100;
        // With 100 the fee of 80 leaves 20 and `jg` becomes 1. The price column then shows the
        // `kanteichokugo` text, and a second tap gives `kanteizumi` without charge.
        g.Tap("MenuList(Clone)/list0", 10);
        Assert.Equal(20, g.player.money);
        Assert.Equal(1, g.player.itemData[4].jg);
        Assert.Equal(DataBaseText.getText("kanteichokugo", g.gm.systemData.language), Price(g, "list0"));
        g.Tap("MenuList(Clone)/list0", 10);
        Assert.True(Says(g, "kanteizumi"));
        Assert.Equal(20, g.player.money);
        g.NoErrors();
    }

    /// <summary>
    /// First bag item with this id, or null.
    /// </summary>
    static ItemData Item(Game g, string id) { return Array.Find(g.player.itemData, x => x != null && x.id == id); }

    [Fact]
    public void ShopModifyWorksAMaterialInByItsRulesAndTakesItOut()
    {
        var g = Open("buttonShop", p => p.money = 1000);
        Add(g, "1302"); Add(g, "5104"); Add(g, "5102");
        g.Tap("MenuShop(Clone)/modify", 30);
        Assert.Equal(Names(g, "1302"), Rows(g));
        // Only `5104` is offered as material for the weapon; `5102` is in the bag but not listed.
        // The 1800 fee is refused at 1000.
        g.Tap("MenuList(Clone)/list0", 30).Tap("MenuItem(Clone)/button_modify", 30);
        Assert.Equal("TwnShpSmiIicSmo", g.gm.windowMode);
        Assert.Equal(Names(g, "5104"), Rows(g));
        Assert.Equal("1800", Price(g, "list0"));
        g.Tap("MenuList(Clone)/list0", 10);
        Assert.True(Says(g, "okanegatarinai"));
        g.player.money = 2000;
        g.Tap("MenuList(Clone)/list0", 30);
        // At 2000 the fee leaves 200. The material goes into `modify[0]`, sets `atri` to 1, is
        // consumed, and the mode drops back to `TwnShpSmiIic`.
        Assert.Equal(200, g.player.money);
        Assert.Equal("5104", Item(g, "1302").modify[0]);
        Assert.Equal(1, Item(g, "1302").atri);
        Assert.Null(Item(g, "5104"));
        Assert.Equal("TwnShpSmiIic", g.gm.windowMode);
        // a second attribute is refused on an item that has one; a plain material is not
        Add(g, "5105"); Add(g, "5101");
        g.player.money = 5000;
        // On a weapon whose `atri` is set, `5105` is refused with `zokuseihenkouhuka` and kept.
        // `5101` in the next row is worked into `modify[1]` with `atri` unchanged.
        g.Tap("MenuItem(Clone)/button_modify", 30).Tap("MenuList(Clone)/list0", 10);
        Assert.True(Says(g, "zokuseihenkouhuka"));
        Assert.NotNull(Item(g, "5105"));
        g.Tap("MenuList(Clone)/list1", 30);
        Assert.Equal("5101", Item(g, "1302").modify[1]);
        Assert.Equal(1, Item(g, "1302").atri);
        // take the fire stone out again: the attribute goes with it
        int money = g.player.money;
        // Removing the first material costs 180. It clears `modify[0]` and `atri` but keeps `5101`
        // in slot 1.
        g.Tap("MenuItem(Clone)/button_remove", 30);
        Assert.Equal("TwnShpSmiIicSro", g.gm.windowMode);
        Assert.Equal("180", Price(g, "list0"));
        g.Tap("MenuList(Clone)/list0", 30);
        Assert.Equal(new string[] { null, "5101" }, Item(g, "1302").modify[..2]);
        Assert.Equal(0, Item(g, "1302").atri);
        Assert.Equal(money - 180, g.player.money);
        Assert.True(g.Has("MenuItem(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void ShopExtractMovesWorkedMaterialsAndKeepsTheTargetsOwn()
    {
        var g = Open("buttonShop", p => p.money = 1000);
        // The source carries a material in slot 0 and the target one in slot 1.
        Add(g, "1301").modify[0] = "5101";
        Add(g, "1302").modify[1] = "5103";
        g.Tap("MenuShop(Clone)/modify", 30).Tap("MenuList(Clone)/list0", 30).Tap("MenuItem(Clone)/button_extract", 30);
        Assert.Equal(Names(g, "1302"), Rows(g));
        Assert.Equal("1000", Price(g, "list0"));
        // Extracting costs 1000 and consumes the source item. The source's material fills the
        // target's first free slot (0) beside its own in slot 1, and the mode returns to
        // `TwnShpSmi`.
        g.Tap("MenuList(Clone)/list0", 30);
        Assert.Equal(0, g.player.money);
        Assert.Null(Item(g, "1301"));
        Assert.Equal(new[] { "5101", "5103", null }, Item(g, "1302").modify[..3]);
        Assert.Equal("TwnShpSmi", g.gm.windowMode);
        Assert.Equal(Names(g, "1302"), Rows(g));
        g.NoErrors();
    }

    [Fact]
    public void ShopModifyRefusals()
    {
        var g = Open("buttonShop", p => p.money = 10000);
        Add(g, "1301").jg = 0;
        g.player.teamData[0].setArm(Add(g, "1302"));
        // An unappraised item in row 0 is refused with `mikanteikaizoumuri` when picked.
        g.Tap("MenuShop(Clone)/modify", 30).Tap("MenuList(Clone)/list0", 10);
        Assert.True(Says(g, "mikanteikaizoumuri"));
        // The equipped weapon with no material in the bag gets `hougyokunai` on modify and
        // `soubitoridasanai` on extract.
        g.Tap("MenuList(Clone)/list1", 30).Tap("MenuItem(Clone)/button_modify", 10);
        Assert.True(Says(g, "hougyokunai"));
        g.Tap("MenuItem(Clone)/button_extract", 10);
        Assert.True(Says(g, "soubitoridasanai"));
        // Unequipping by setting `chara` to "-1" changes the extract refusal to `hougyokunashi`.
        Item(g, "1302").chara = "-1";
        g.Tap("MenuItem(Clone)/button_extract", 10);
        Assert.True(Says(g, "hougyokunashi"));
        Add(g, "5101");
        // With every modify slot taken, modify is refused with `kaizouakinashi` even though `5101`
        // is in the bag. No refusal charged anything.
        Array.Fill(Item(g, "1302").modify, "5103");
        g.Tap("MenuItem(Clone)/button_modify", 10);
        Assert.True(Says(g, "kaizouakinashi"));
        Assert.Equal("TwnShpSmiIic", g.gm.windowMode);
        Assert.Equal(10000, g.player.money);
        g.NoErrors();
    }

    [Fact]
    public void ShopChangingRoomOpensASheetToChangeEquipmentOnly()
    {
        var g = Open("buttonShop");
        Add(g, "1301");
        var hero = g.player.teamData[0];
        g.Tap("MenuShop(Clone)/changingroom", 30);
        Assert.Equal("TwnShpSei", g.gm.windowMode);
        // The changing room lists the team by name, and a row opens that member's sheet.
        Assert.Equal(Array.ConvertAll(g.player.teamData, c => c.name[0]), Rows(g));
        g.Tap("MenuList(Clone)/list0", 30);
        Assert.True(g.Has("MenuChar(Clone)/stateinfo"));
        // Team-out does nothing here: the hero is still first with `pos` 0.
        g.Tap("MenuChar(Clone)/button_teamout", 10);
        Assert.Same(hero, g.player.teamData[0]);
        Assert.Equal(0, hero.pos);
        // The skill tap moves the mode to `TwnShpSeiIch` but opens no list.
        g.Tap("MenuChar(Clone)/button_changeskill", 10).Tap("MenuChar(Clone)/skillinfo1", 10);
        Assert.Equal("TwnShpSeiIch", g.gm.windowMode);
        Assert.False(g.Has("MenuList(Clone)"));
        // Equipment change does work: it opens the item list for the first equipment slot.
        g.Tap("MenuChar(Clone)/button_changeequip", 10).Tap("MenuChar(Clone)/eqinfo0", 30);
        Assert.Equal("TwnShpSeiIchEim", g.gm.windowMode);
        g.Tap("MenuList(Clone)/list1", 30).Tap("MenuItem(Clone)/button_equip", 10);
        // Equipping sets the item's `chara` to the hero's id and `eq[0]` to the item's `bag`.
        Assert.Equal(hero.id, Item(g, "1301").chara);
        Assert.Equal(Item(g, "1301").bag, hero.eq[0]);
        // Four cancels back out through item, list, sheet and member list to the shop.
        g.Tap("MenuItem(Clone)/button_cancel", 30).Tap("MenuList(Clone)/button_cancel", 30).Tap("MenuChar(Clone)/button_cancel", 30);
        g.Tap("MenuList(Clone)/button_cancel", 30);
        Assert.True(g.Has("MenuShop(Clone)"));
        g.NoErrors();
    }
}
