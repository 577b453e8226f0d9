// Test helpers: a fresh scene with its own prefs file and a fixed seed, driven by the host's
// tap, type and wait steps, as a user would.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
    public readonly GameHost host;
    public readonly string prefs;

    /// <summary>A start of the game; prefs is kept from an earlier start when given.</summary>
    public Game(string prefs = null, int seed = 1)
    {
        this.prefs = prefs ?? Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid() + ".prefs.json");
        UnityEngine.Random.InitState(seed);
        host = new GameHost(this.prefs);
    }

    public gmScript gm { get { return GameObject.Find("GameManager").GetComponent<gmScript>(); } }
    public PlayerData player { get { return gm.playerData; } }

    public Game Wait(int n) { host.Wait(n); return this; }
    public Game Tap(string name, int after = 60) { host.Tap(name); host.Wait(after); return this; }
    public Game Type(string text) { host.Type(text); return this; }
    public string Show() { return host.Show(); }
    public bool Has(string name) { return GameHost.Find(name) != null; }

    /// <summary>From the first frame to the town menu of a new game.</summary>
    public Game ToTown()
    {
        Wait(200);
        if (Has("Button_en")) Tap("Button_en", 1);  // the first start's language choice
        Tap("Title(Clone)", 80);
        Assert.True(Has("MenuTown(Clone)"), Show());
        return this;
    }

    /// <summary>Guild entry: name, sex and one of the offered jobs (button_jobNN, job NN+1).</summary>
    public Game Recruit(string name, int jobButton = 0, bool female = false)
    {
        Tap("MenuGuild(Clone)/buttonEntry", 30).Type(name);
        Tap(female ? "button_female" : "button_male", 30);
        Tap("button_job" + jobButton.ToString("00"), 10).Tap("button_check", 30);
        return this;
    }

    /// <summary>A new game with four recruits (jobs from the buttons given) put in the team's
    /// slots 0..3 (front row for the first two), standing in the guild.</summary>
    public Game Party(params int[] jobButtons)
    {
        if (jobButtons.Length == 0) jobButtons = new[] { 0, 1, 6, 7 };
        ToTown().Tap("buttonGuild", 30);
        for (int i = 0; i < 4; i++) Recruit("Hero" + i, jobButtons[i]);
        for (int i = 0; i < 4; i++)
        {
            Tap("MenuGuild(Clone)/buttonTeam", 30).Tap("MenuTeam(Clone)/list" + i, 30);
            Tap("MenuList(Clone)/list0", 30).Tap(i < 2 ? "button_front" : "button_back", 30);
            Tap("MenuTeam(Clone)/button_cancel", 30);
        }
        Assert.True(Has("MenuGuild(Clone)"), Show());
        return this;
    }

    /// <summary>Walks into a dungeon cell through the game's own move: the first arrow shown is
    /// pointed at it.</summary>
    public Game Go(int d, int f, int x, int y, int after = 60)
    {
        string[] b = { "buttonUp", "buttonRight", "buttonDown", "buttonLeft" };
        for (int k = 0; k < 4; k++)
        {
            if (!Has("MenuDungeon(Clone)/" + b[k])) continue;
            var m = new[] { d, f, x, y, k };
            if (k == 0) gm.move0 = m; else if (k == 1) gm.move1 = m; else if (k == 2) gm.move2 = m; else gm.move3 = m;
            return Tap("MenuDungeon(Clone)/" + b[k], after);
        }
        throw new Exception("no arrow shown\n" + Show());
    }

    /// <summary>The dungeon's map object with that event id, or null.</summary>
    public static GameObject MapObj(string id)
    {
        foreach (var go in EngineLoop.ActiveObjects())
            if (go.GetComponent<eventScript>() != null && go.GetComponent<eventScript>().id == id && go.transform.parent != null) return go;
        return null;
    }
    public Game TapObj(string id, int after = 60)
    {
        var go = MapObj(id);
        Assert.True(go != null, "no map object " + id + "\n" + Show());
        return Tap(go.transform.parent.name + "/" + go.name, after);
    }

    public void NoErrors()
    {
        Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
    }
}
