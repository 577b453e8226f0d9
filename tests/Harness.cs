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
        Tap("Title(Clone)", 80);
        Assert.True(Has("MenuTown(Clone)"), Show());
        return this;
    }

    public void NoErrors()
    {
        Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
    }
}
