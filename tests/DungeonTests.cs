// Issue 8: the dungeon's jobs, from the town gate, through the game's own scripts.
using UnityEngine;
using Xunit;

public class DungeonTests
{
    static string T(Game g, string key) { return DataBaseText.getText(key, g.gm.systemData.language); }

    /// <summary>New game, four recruits, out of the guild and through the town gate.</summary>
    static Game Gate(int seed = 1, params int[] jobs)
    {
        return new Game(seed: seed).Party(jobs).Tap("MenuGuild(Clone)/buttonExit", 60).Tap("buttonGate", 60);
    }

    /// <summary>Into the plain, with the debug menu's "encounters off" (gmScript.isencount = -1).</summary>
    static Game Enter(int seed = 1, params int[] jobs)
    {
        var g = Gate(seed, jobs).Tap("MenuEntrance(Clone)/buttonSougen", 120);
        g.gm.isencount = -1;
        return g;
    }

    /// <summary>Walks into a cell through the game's own move: the first arrow shown is pointed at it.</summary>
    static Game Go(Game g, int d, int f, int x, int y, int after = 60)
    {
        string[] b = { "buttonUp", "buttonRight", "buttonDown", "buttonLeft" };
        for (int k = 0; k < 4; k++)
        {
            if (!g.Has("MenuDungeon(Clone)/" + b[k])) continue;
            var m = new[] { d, f, x, y, k };
            if (k == 0) g.gm.move0 = m; else if (k == 1) g.gm.move1 = m; else if (k == 2) g.gm.move2 = m; else g.gm.move3 = m;
            return g.Tap("MenuDungeon(Clone)/" + b[k], after);
        }
        throw new System.Exception("no arrow shown\n" + g.Show());
    }

    static string Place(Game g) { return string.Join(",", g.player.placeData); }

    [Fact]
    public void EntranceRefusesThenEntersAtStartWithFourWalkers()
    {
        var g = Gate();
        Assert.False(g.Has("MenuEntrance(Clone)/buttonIjigen"));   // closed until the ending's flag
        g.player.eventflg[11] = 1;
        g.Tap("MenuEntrance(Clone)/buttonExit", 60).Tap("buttonGate", 60);
        Assert.True(g.Has("MenuEntrance(Clone)/buttonIjigen"));
        foreach (var c in g.player.teamData) c.status[1] = -1;
        g.Tap("MenuEntrance(Clone)/buttonSougen", 60);
        Assert.Contains(T(g, "daremoinai"), g.Show());
        foreach (var c in g.player.teamData) c.status[1] = 0;
        var bag = (ItemData[])g.player.itemData.Clone();
        for (int i = 0; i < 80; i++) g.player.addItemData(DataBase.getItemDataId("0000"));
        g.Tap("MenuEntrance(Clone)/buttonSougen", 60);
        Assert.Contains(T(g, "teambagover1"), g.Show());
        Assert.Equal(-1, g.player.placeData[0]);
        g.player.itemData = bag;
        g.Tap("MenuEntrance(Clone)/buttonSougen", 120);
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
        hero.status[3] = 2;
        hero.status[7] = 3;
        int hp = hero.getHp(), count = g.player.encountcount;
        g.Tap("MenuDungeon(Clone)/buttonUp", 4);
        Assert.True(g.Has("screen") && g.Has("Screen(Clone)") && !g.Has("MenuDungeon(Clone)"));   // sliding
        g.Wait(80);
        Assert.Equal("0,0,18,3,0", Place(g));
        Assert.True(g.Has("MenuDungeon(Clone)") && !g.Has("screen"));
        Assert.Equal(walkScript.WALK_TYPE.UP, GameObject.Find("WalkChar0").GetComponent<walkScript>().walktype);
        Assert.Equal(1, hero.status[3]);
        Assert.True(hero.getHp() < hp);
        Assert.Equal(2, hero.status[7]);
        Assert.Equal(count - 1, g.player.encountcount);
        g.Tap("MenuDungeon(Clone)/buttonRight", 60).Tap("MenuDungeon(Clone)/buttonDown", 60);
        Assert.Equal("0,0,19,4,2", Place(g));
        Assert.False(g.Has("MenuDungeon(Clone)/buttonDown"));   // bottom wall
        g.Tap("MenuDungeon(Clone)/buttonLeft", 60);
        Assert.Equal("0,0,19,3,3", Place(g));
        Assert.Equal(walkScript.WALK_TYPE.LEFT, GameObject.Find("WalkChar3").GetComponent<walkScript>().walktype);
        g.NoErrors();
    }

    [Fact]
    public void DownFromStartReturnsToTown()
    {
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
        var g = Go(Enter(), 0, 0, 10, 19);
        Assert.False(g.Has("MenuDungeon(Clone)/buttonRight"));   // right wall
        g.Tap("MenuDungeon(Clone)/buttonDown", 60).Tap("MenuDungeon(Clone)/buttonRight", 60);
        Assert.Equal("2,0,11,0,1", Place(g));
        Assert.Equal("dungeon2", g.host.Music);
        g.Tap("MenuDungeon(Clone)/buttonLeft", 60);
        Assert.Equal("0,0,11,19,3", Place(g));
        Go(g, 3, 0, 19, 10).Tap("MenuDungeon(Clone)/buttonDown", 60);
        Assert.Equal("3,1,0,10,2", Place(g));
        g.NoErrors();
    }
}
