/*
 * Drives the settings menu end to end: saving, sound, language, button layout, data delete, back
 * to title, help address, the cheat code pad, the debug menu and overlay, and the review prompt on
 * phones. Small helpers chain the taps that each test repeats: Settings opens the menu from town,
 * Code taps one pad button per digit, DebugMenu combines the ten Cheat taps with the right code,
 * and Field taps a debug input before typing into it. Saved and SavedSystem read the stored JSON
 * back, so the asserts check what was written as well as the live state. OnPhone swaps the
 * reported operating system for one test and always restores it.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// Settings, code entry, debug menu, debug overlay, review prompt.
public class SettingsTests
{
    static Game Settings(Game g) { return g.Tap("MenuTown(Clone)/buttonSetting", 20); }
    static Game Code(Game g, string digits)
    {
        // Each character of the string taps the pad button named after it, so "0123456789" is ten
        // taps.
        foreach (var d in digits) g.Tap("MenuCode(Clone)/button" + d, 2);
        return g;
    }
    // From the town menu: settings, ten taps on Cheat, the right code.
    static Game DebugMenu(Game g)
    {
        Settings(g);
        for (int i = 0; i < 10; i++) g.Tap("Cheat", 2);
        // The wait lets the debug menu appear before the check; the screen dump becomes the
        // failure message.
        Code(g, "0123456789").Wait(2);
        Assert.True(g.Has("MenuCheat(Clone)"), g.Show());
        return g;
    }
    static Game Field(Game g, string field, string text) { g.Tap("MenuCheat(Clone)/Canvas/background/" + field, 1); return g.Type(text); }
    static string Text(string path) { return GameHost.Find(path).GetComponent<UnityEngine.UI.Text>().text; }
    static string Overlay(string line) { return GameHost.Find("Debug(Clone)/" + line).GetComponent<GUIText>().text; }
    /// <summary>
    /// Deserialises the stored record with LitJson, so it shows only what was saved, not the live
    /// objects.
    /// </summary>
    static PlayerData Saved() { return JsonMapper.ToObject<PlayerData>(PlayerPrefs.GetString("playerdata")); }
    static SystemData SavedSystem() { return JsonMapper.ToObject<SystemData>(PlayerPrefs.GetString("systemdata")); }

    [Fact]
    public void SaveStoresBothRecordsAndMovesTutorialOn()
    {
        var g = new Game().ToTown();
        // Saving at tutorial 5 moves it to 6, and the stored record holds 6, so the move comes
        // before the write.
        g.player.tutorial = 5;
        g.player.setMoney(4321);
        g.gm.systemData.buttontype = 1;
        Settings(g).Tap("button_datasave", 2);
        Assert.Equal(6, g.player.tutorial);
        Assert.Equal(6, Saved().tutorial);
        Assert.Equal(4321, Saved().getMoney());
        Assert.Equal(1, SavedSystem().buttontype);
        // Language 1 is the one in use at start; the language switch moves it to 0.
        Assert.Contains(DataBaseText.getText("datasave", 1), g.Show());
        g.NoErrors();
    }

    [Fact]
    public void SoundSwitchMutesMusicAndEffectsAndIsKept()
    {
        var g = Settings(new Game().ToTown()).Tap("button_sound", 2);
        // One tap sets the sound flag and saves it, and both music and effects are muted while it
        // is set.
        Assert.True(g.gm.systemData.sound && SavedSystem().sound);
        Assert.True(GameObject.Find("BGM(Clone)").GetComponent<AudioSource>().mute);
        Assert.True(GameObject.Find("GameManager/SE").GetComponent<AudioSource>().mute);
        Assert.Equal("soundon", GameHost.Find("button_sound").GetComponent<GUITexture>().texture.name);
        g.NoErrors();

        // A new game built from the same prefs starts muted without any tap.
        var g2 = new Game(g.prefs).Wait(200);   // the next start keeps it muted
        Assert.True(GameObject.Find("BGM(Clone)").GetComponent<AudioSource>().mute);
        Assert.True(GameObject.Find("GameManager/SE").GetComponent<AudioSource>().mute);
        // The title tap reaches the town, and a second tap on the switch clears the flag and
        // unmutes.
        Settings(g2.Tap("Title(Clone)", 80)).Tap("button_sound", 2);
        Assert.False(g2.gm.systemData.sound || GameObject.Find("BGM(Clone)").GetComponent<AudioSource>().mute);
        Assert.Equal("soundoff", GameHost.Find("button_sound").GetComponent<GUITexture>().texture.name);
        g2.NoErrors();
    }

    [Fact]
    public void LanguageSwitchChangesTextsAndNames()
    {
        var g = Settings(new Game().ToTown()).Tap("button_language", 5);
        // One tap moves the language from 1 to 0, saves it, and leaves the settings menu open.
        Assert.Equal(0, g.gm.systemData.language);
        Assert.Equal(0, SavedSystem().language);
        Assert.True(g.Has("MenuSetting(Clone)"));
        g.Tap("MenuSetting(Clone)/button_cancel", 20);
        Assert.Contains(DataBaseText.getText("letsgoguild", 0), g.Show());
        g.Tap("buttonGuild", 20).Tap("MenuGuild(Clone)/buttonEntry", 20).Type("Ann");
        // button_job00 is job 1, whose name then shows in angle brackets in the new language.
        g.Tap("button_male", 20).Tap("button_job00", 5);
        Assert.Contains("<" + DataBase.jobData[1].name[0] + ">", g.Show());
        g.NoErrors();
    }

    [Fact]
    public void ButtonLayoutSwitchPicksLayoutMenus()
    {
        var g = Settings(new Game().Party().Tap("MenuGuild(Clone)/buttonExit", 20)).Tap("button_type", 5);
        Assert.Equal(1, g.gm.systemData.buttontype);
        Assert.Equal(1, SavedSystem().buttontype);
        // With layout 0's dungeon menu removed, the dungeon menu that appears can only come from
        // layout 1.
        g.gm.menuDungeon[0] = null;   // only the layout-1 menu may be used now
        g.Tap("MenuSetting(Clone)/button_cancel", 20).Tap("buttonGate", 20).Tap("buttonSougen", 120);
        Assert.True(g.Has("MenuDungeon(Clone)"), g.Show());
        g.NoErrors();
        // Two taps on a fresh game, the second through its menu path, bring the saved layout back
        // to 0.
        Settings(new Game().ToTown()).Tap("button_type", 5).Tap("MenuSetting(Clone)/button_type", 5);
        Assert.Equal(0, SavedSystem().buttontype);
    }

    [Fact]
    public void DataDeleteTakesThreeTapsThenStartsFresh()
    {
        var g = new Game().ToTown();
        g.player.tutorial = 3;
        // Saving first puts tutorial 3 in the stored record; the first delete tap only shows the
        // first warning.
        Settings(g).Tap("button_datasave", 2).Tap("button_datadelete", 2);
        Assert.Contains(DataBaseText.getText("checkdeldata0", 1), g.Show());
        g.Tap("button_datadelete", 2);
        g.Tap("MenuSetting(Clone)/button_cancel", 20);   // leaving resets the count
        // Two taps after reopening do not delete, so the stored tutorial is still 3.
        Settings(g).Tap("button_datadelete", 2).Tap("button_datadelete", 2);
        Assert.Equal(3, Saved().tutorial);
        // The third tap deletes the stored record and returns to the title.
        g.Tap("button_datadelete", 60);
        Assert.True(string.IsNullOrEmpty(PlayerPrefs.GetString("playerdata")));
        Assert.True(g.Has("Title(Clone)") && !g.Has("Town(Clone)") && !g.Has("MenuSetting(Clone)"));
        g.Wait(200).Tap("Title(Clone)", 80);
        // The next start begins again from tutorial 1.
        Assert.Equal(1, g.player.tutorial);
        Assert.Contains(DataBaseText.getText("letsgoguild", 1), g.Show());
        g.NoErrors();
    }

    [Fact]
    public void BackToTitleThenContinueAndHelpAddress()
    {
        var g = new Game().ToTown();
        // Cleared so the single URL counted is the help tap's.
        Application.openedURLs.Clear();
        Settings(g).Tap("button_helpsite", 2);
        Assert.Single(Application.openedURLs);
        g.player.tutorial = 3;   // not saved: the title loads the save again
        g.Tap("button_backtitle", 60);
        Assert.True(g.Has("Title(Clone)") && !g.Has("Town(Clone)") && !g.Has("MenuSetting(Clone)"));
        g.Wait(200).Tap("Title(Clone)", 80);
        Assert.True(g.Has("MenuTown(Clone)"));
        Assert.Equal(1, g.player.tutorial);
        g.NoErrors();
    }

    [Fact]
    public void CheatTapsOpenCodePadAndOnlyRightCodeOpensDebug()
    {
        var g = Settings(new Game().ToTown());
        // Five taps and then reopening the menu leave nine taps one short, and the tenth opens the
        // code pad.
        for (int i = 0; i < 5; i++) g.Tap("Cheat", 2);
        Settings(g.Tap("MenuSetting(Clone)/button_cancel", 20));   // reopening resets the count
        for (int i = 0; i < 9; i++) g.Tap("Cheat", 2);
        Assert.False(g.Has("MenuCode(Clone)"));
        g.Tap("Cheat", 2);
        Assert.True(g.Has("MenuCode(Clone)") && !g.Has("MenuSetting(Clone)"));
        Assert.Equal("TwnStgCht", g.gm.windowMode);
        // A wrong last digit does not open the debug menu.
        Code(g, "0123456780");
        Assert.False(g.Has("MenuCheat(Clone)"));
        g.Tap("MenuCode(Clone)/cancel", 5);
        Assert.True(g.Has("MenuSetting(Clone)"));
        Assert.Equal("TwnStg", g.gm.windowMode);
        g.Tap("MenuSetting(Clone)/button_cancel", 20);
        // After cancelling, the full path still opens the debug menu.
        DebugMenu(g).NoErrors();
    }

    [Fact]
    public void DebugFlagsFieldsAndSwitches()
    {
        var g = DebugMenu(new Game().ToTown());
        g.Tap("MenuCheat(Clone)/checkflag", 1);
        Assert.Equal("seNg", g.host.LastSound);   // empty field
        Field(g, "InputFlagNo", "x").Tap("MenuCheat(Clone)/checkflag", 1);
        // A field that is not a number shows "ERROR".
        Assert.Equal("ERROR", Text("FlagStatus"));
        Field(g, "InputFlagNo", "12").Tap("MenuCheat(Clone)/checkflag", 1);
        Assert.Equal("0", Text("FlagStatus"));
        Field(g, "ChangeFlagNo", "12");
        // Writes 3 into flag 12 and reads it back through the check.
        Field(g, "ChangeStatus", "3").Tap("MenuCheat(Clone)/changeflag", 1).Tap("MenuCheat(Clone)/checkflag", 1);
        Assert.Equal(3, g.player.eventflg[12]);
        Assert.Equal("3", Text("FlagStatus"));
        Field(g, "Getnumber", "5000").Tap("MenuCheat(Clone)/getmoney", 1);
        Assert.Equal(5000, g.player.getMoney());
        // Each switch turns on one flag; encounters go to -1, and a second tap sets them to 0.
        foreach (var b in new[] { "setfreeshop", "setencount", "setshowchest", "setdropup", "setraredropup" }) g.Tap("MenuCheat(Clone)/" + b, 1);
        Assert.True(g.gm.isfree && g.gm.isallsell && g.gm.ismapchest && g.gm.isdropfull && g.gm.israredropfull);
        Assert.Equal(-1, g.gm.isencount);
        g.Tap("MenuCheat(Clone)/setencount", 1);
        Assert.Equal(0, g.gm.isencount);

        g.player.placeData = new[] { 0, 0, 19, 3 };   // the map is revealed for the current place
        g.Tap("MenuCheat(Clone)/getmap", 1);
        var map = g.player.automap.First(a => a != null && a.dungeon == 0 && a.floor == 0);
        // The record is a row-major grid 20 wide: the cell read from the map at [0,0,5,7] sits at
        // 5*20+7 = 107 and holds the map value minus 1.
        Assert.Equal(DataBase.getDungeonMap(new[] { 0, 0, 5, 7 }) - 1, map.maprecord[5 * 20 + 7].mapchip);
        // Back to a town place, which the overlay line then shows.
        g.player.placeData = new[] { -1, 0, 0, 0 };

        g.Tap("MenuCheat(Clone)/debugmode", 5);   // the overlay
        // The overlay's second line is the window mode followed by the four place values.
        Assert.Equal(g.gm.windowMode + " Place:-1 0 0 0", Overlay("debugtext2"));
        Assert.Contains(SystemInfo.operatingSystem, Overlay("debugtext1"));
        Assert.Equal(g.gm.log[0], Overlay("debuglog0"));
        Assert.True(g.Has("MenuSetting(Clone)"));
        Assert.Equal("TwnStg", g.gm.windowMode);   // one tap leaves the settings
        g.Tap("MenuSetting(Clone)/button_cancel", 20);
        Assert.True(g.Has("MenuTown(Clone)"));
        g.NoErrors();
    }

    [Fact]
    public void DebugCharacterFunctions()
    {
        var g = DebugMenu(new Game().Party().Tap("MenuGuild(Clone)/buttonExit", 20));
        var c = g.player.teamData[0];
        // Taken before the taps so each change can be checked as a difference.
        int exp = c.charexp, jobexp = c.jobexp[c.job], pet = c.petlv, sex = c.sex;
        Field(g, "Getnumber", "70");
        // The number 70 feeds both experience taps; the others act on their own.
        foreach (var b in new[] { "getexp", "getpro", "uppetlv", "changesex", "getuse", "getskill" }) g.Tap("MenuCheat(Clone)/" + b, 1);
        Assert.Equal(exp + 70, c.charexp);
        Assert.Equal(jobexp + 70, c.jobexp[c.job]);
        Assert.Equal(pet + 1, c.petlv);
        Assert.Equal(1 - sex, c.sex);
        // The first bag item with item type 0 to 2 is filled to its next experience value.
        var weapon = g.player.itemData.First(i => i != null && i.item >= 0 && i.item < 3);
        Assert.Equal(weapon.getNextExp(), weapon.exp);
        int n = g.player.charData.Count(x => x != null);
        g.Tap("MenuCheat(Clone)/createchar", 1);
        // One tap adds 132 characters.
        Assert.Equal(n + 132, g.player.charData.Count(x => x != null));
        g.Tap("MenuCheat(Clone)/deletechar", 1);
        // Deleting empties roster and team, and every item is released.
        Assert.True(g.player.charData.All(x => x == null) && g.player.teamData.All(x => x == null));
        Assert.All(g.player.itemData.Where(i => i != null), i => Assert.Equal("-1", i.chara));
        g.Tap("MenuCheat(Clone)/cancel", 5).Tap("MenuSetting(Clone)/button_cancel", 20);
        Assert.True(g.Has("MenuTown(Clone)"), g.gm.windowMode);
        g.NoErrors();
    }

    [Fact]
    public void DebugMovesToDungeonPlaceAndOtherWorldLevel()
    {
        var g = DebugMenu(new Game().Party().Tap("MenuGuild(Clone)/buttonExit", 20));
        Field(g, "DungeonNo", "1");
        Field(g, "DungeonFloar", "2").Tap("MenuCheat(Clone)/movedungeon", 1);
        // X and Y are still empty, so the move is refused.
        Assert.Equal("seNg", g.host.LastSound);   // a field left empty
        Field(g, "DungeonX", "10");
        Field(g, "DungeonY", "9").Tap("MenuCheat(Clone)/movedungeon", 80);
        // The place takes dungeon, floor, X and Y in the order typed.
        Assert.Equal(new[] { 1, 2, 10, 9 }, g.player.placeData);
        Assert.True(g.Has("Dungeon(Clone)") && g.Has("MenuDungeon(Clone)") && !g.Has("MenuCheat(Clone)"), g.Show());
        Assert.Equal("Dgn", g.gm.windowMode);
        g.NoErrors();

        var w = DebugMenu(new Game().Party().Tap("MenuGuild(Clone)/buttonExit", 20));
        Field(w, "DimentionLevel", "3").Tap("MenuCheat(Clone)/movedimention", 80);
        // The other world is reached as dungeon 50 with the typed level.
        Assert.Equal(50, w.player.placeData[0]);
        Assert.Equal(3, w.player.ijigenlevel);
        Assert.True(w.Has("Dungeon(Clone)") && !w.Has("MenuCheat(Clone)"), w.Show());
        w.NoErrors();
    }

    static void OnPhone(Action a)
    {
        string os = SystemInfo.operatingSystem;
        SystemInfo.operatingSystem = "Android OS 12";
        // The finally restores the real value even when an assert throws, so other tests never see
        // the swap.
        try { a(); } finally { SystemInfo.operatingSystem = os; }
    }

    [Fact]
    public void ReviewPromptOnPhoneRewardsAndStopsAsking()
    {
        OnPhone(() =>
        {
            var g = new Game().ToTown();
            // Flag 12 is set to 1 before the inn visit.
            g.player.eventflg[12] = 1;
            g.Tap("buttonInn", 20).Tap("MenuInn(Clone)/buttonExit", 20);
            // Leaving the inn shows the review prompt in place of the town menu.
            Assert.True(g.Has("MenuReview(Clone)") && !g.Has("MenuTown(Clone)"));
            Application.openedURLs.Clear();
            // Accepting opens one URL, gives item 8000, and stores review 1 in the system record
            // and the item in the player record.
            g.Tap("button_okreview", 20);
            Assert.Single(Application.openedURLs);
            Assert.NotNull(g.player.itemData.FirstOrDefault(i => i != null && i.id == "8000"));
            Assert.Equal(1, SavedSystem().review);
            Assert.Contains(Saved().itemData, i => i != null && i.id == "8000");
            // Once answered, leaving the inn goes straight back to the town menu.
            g.Tap("buttonInn", 20).Tap("MenuInn(Clone)/buttonExit", 20);
            Assert.True(g.Has("MenuTown(Clone)") && !g.Has("MenuReview(Clone)"));
            g.NoErrors();

            var n = new Game().ToTown();
            n.player.eventflg[12] = 1;
            // Declining stores review 2, gives no item, and the prompt does not come back.
            n.Tap("buttonInn", 20).Tap("MenuInn(Clone)/buttonExit", 20).Tap("button_noreview", 20);
            Assert.Equal(2, SavedSystem().review);
            n.Tap("buttonInn", 20).Tap("MenuInn(Clone)/buttonExit", 20);
            Assert.True(n.Has("MenuTown(Clone)") && !n.Has("MenuReview(Clone)"));
            Assert.DoesNotContain(n.player.itemData, i => i != null && i.id == "8000");
            n.NoErrors();
        });
    }

    [Fact]
    public void NoReviewPromptOnDesktop()
    {
        // With the real desktop system the prompt never shows, even with flag 12 set.
        var g = new Game().ToTown();
        g.player.eventflg[12] = 1;
        g.Tap("buttonInn", 20).Tap("MenuInn(Clone)/buttonExit", 20);
        Assert.True(g.Has("MenuTown(Clone)") && !g.Has("MenuReview(Clone)"));
        g.NoErrors();
    }
}
