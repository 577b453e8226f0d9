/*
 * Tests that start the game through the Game harness and check what a player sees: data tables
 * loaded, the first-start language choice, save and continue, the town windows and the bag-over
 * icon. Each test builds a new Game, which gets its own temporary prefs file and seed 1, then
 * drives it by taps and frame waits. A second start passes the earlier prefs path, so it reads
 * what the first start saved. The harness turns off parallel runs, because the engine's statics
 * are shared by every Game in the process.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void DataFilesLoadAndNamedEntriesAreFound()
    {
        // Runs 70 frames before reading DataBase's static tables, which the checks expect the game
        // to have filled by then.
        new Game().Wait(70);
        Assert.Equal(13, DataBase.jobData.Length);
        Assert.NotNull(DataBase.getItemDataId("5506"));
        Assert.NotNull(DataBase.getSkillDataId("8004"));
        Assert.NotNull(DataBase.getJoutaiData(77));
    }

    [Fact]
    public void NewGameReachesTownWithTutorialAndSave()
    {
        var g = new Game().ToTown();
        Assert.Equal("town", g.host.Music);
        // The tutorial line is looked up in the language the game chose, so the check holds
        // whether the first start picked Japanese or English.
        Assert.Contains(DataBaseText.getText("letsgoguild", g.gm.systemData.language), g.Show());
        Assert.NotEqual("", PlayerPrefs.GetString("playerdata"));
        Assert.Equal(99999999, g.player.getMoney());   // a new game's purse is within its cap
        g.NoErrors();
    }

    [Fact]
    public void FirstStartAsksLanguageThenTitleWaitsForIt()
    {
        var g = new Game().Wait(200);
        Assert.True(g.gm.isnewgame);
        Assert.Equal(Application.systemLanguage == SystemLanguage.Japanese ? 0 : 1, g.gm.systemData.language);
        Assert.Contains("Title(Clone)/version: " + Scene.Version, g.Show());
        g.Tap("Title(Clone)", 5);   // the title does not start while the choice is open
        Assert.False(g.Has("MenuTown(Clone)"));
        g.Tap("Button_ja", 2);
        Assert.Equal(0, g.gm.systemData.language);
        Assert.Contains("\"language\":0", PlayerPrefs.GetString("systemdata"));
        Assert.True(g.Has("Title(Clone)/logo_title_ja(Clone)") && g.Has("logo_start(Clone)"));
        Assert.False(g.Has("MenuLanguage(Clone)"));
        g.Tap("Title(Clone)", 80);
        Assert.Contains(DataBaseText.getText("letsgoguild", 0), g.Show());
        g.NoErrors();
        var again = new Game(g.prefs).Wait(200);   // asked at the first start only
        Assert.False(again.Has("MenuLanguage(Clone)"));
        Assert.Equal(0, again.gm.systemData.language);
    }

    [Fact]
    public void SecondStartContinuesTownThenDungeon()
    {
        var g = new Game().ToTown();
        g.player.setMoney(1234);
        g.Tap("buttonSetting", 30).Tap("button_datasave", 30);
        // Passing g.prefs makes this start read the file written by button_datasave; money 1234
        // instead of a new game's 99999999 shows that the save was used.
        var g2 = new Game(g.prefs).Wait(200).Tap("Title(Clone)", 80);
        Assert.True(g2.Has("MenuTown(Clone)"));
        Assert.Equal(1234, g2.player.getMoney());
        g2.NoErrors();

        // This half uses a fresh prefs file: the party leaves the guild and enters the field
        // through the gate, and the next start resumes inside the dungeon at placeData 0, 0, 19, 3
        // with Hero0 leading.
        var p = new Game().Party().Tap("MenuGuild(Clone)/buttonExit", 30).Tap("buttonGate", 30).Tap("buttonSougen", 120);
        Assert.True(p.Has("Dungeon(Clone)"), p.Show());
        var p2 = new Game(p.prefs).Wait(200).Tap("Title(Clone)", 120);
        Assert.Equal(new[] { 0, 0, 19, 3 }, p2.player.placeData);
        Assert.Equal("Hero0", p2.player.teamData[0].name[0]);
        Assert.True(p2.Has("Dungeon(Clone)") && p2.Has("MenuDungeon(Clone)") && !p2.Has("MenuTown(Clone)"), p2.Show());
        p2.NoErrors();
    }

    [Fact]
    public void TownButtonsOpenWindowsAndExitsComeBack()
    {
        var g = new Game().ToTown();
        // Each tuple holds a town button, the window it opens and that window's way back, which is
        // buttonExit in some windows and button_cancel in others; after each round the game's
        // windowMode must be back at "Twn".
        foreach (var (button, menu, exit) in new[] {
            ("buttonGuild", "MenuGuild(Clone)", "buttonExit"), ("buttonInn", "MenuInn(Clone)", "buttonExit"),
            ("buttonClinic", "MenuClinic(Clone)", "buttonExit"), ("buttonShop", "MenuShop(Clone)", "button_cancel"),
            ("buttonSetting", "MenuSetting(Clone)", "button_cancel"), ("buttonGate", "MenuEntrance(Clone)", "buttonExit") })
        {
            g.Tap("MenuTown(Clone)/" + button, 30);
            Assert.True(g.Has(menu) && !g.Has("MenuTown(Clone)"), button);
            g.Tap(menu + "/" + exit, 30);
            Assert.True(g.Has("MenuTown(Clone)") && !g.Has(menu), exit);
            Assert.Equal("Twn", g.gm.windowMode);
        }
        // openedURLs is static and lasts the whole process, so it is cleared first; a count of 4
        // distinct addresses means each of the four buttons opened a different one.
        Application.openedURLs.Clear();
        foreach (var b in new[] { "buttonHelp", "buttonDownload1", "buttonDownload2", "buttonDefenseBomb" }) g.Tap("MenuTown(Clone)/" + b, 2);
        Assert.Equal(4, Application.openedURLs.Distinct().Count());
        g.NoErrors();
    }

    [Fact]
    public void BagOverIconFollowsCarryLimit()
    {
        var g = new Game().ToTown();
        Assert.False(g.Has("Town(Clone)/iconbagover"));
        int limit = g.player.getTeamItemRemitNum();
        while (g.player.getItemNum() <= limit) g.player.addItemData(DataBase.getItemDataId("0000"));
        g.Wait(1);
        Assert.True(g.Has("Town(Clone)/iconbagover"));
        // Clearing the last filled slot brings the count back down to exactly the limit.
        g.player.itemData[System.Array.FindLastIndex(g.player.itemData, d => d != null)] = null;
        g.Wait(1);   // exactly at the limit hides it
        Assert.False(g.Has("Town(Clone)/iconbagover"));
        g.NoErrors();
    }
}
