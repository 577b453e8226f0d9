// The engine's part: frames, taps, typed text and printing the screen, over the placeholder scene.
// The program and the tests drive the game through this one class.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
    /// <summary>Builds the scene; PlayerPrefs are kept in prefsFile (a saved game is there at the
    /// next start).</summary>
    public GameHost(string prefsFile = "PlayerPrefs.json")
    {
        PlayerPrefs.path = prefsFile;
        Scene.Build();
    }

    public void Command(string line)
    {
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1);
        switch (cmd)
        {
            case "wait": Wait(int.Parse(arg)); break;
            case "tap": Tap(arg); break;
            case "type": Type(arg); break;
            case "show": Console.Write(Show()); break;
            default: throw new ArgumentException("unknown command: " + line);
        }
    }

    public void Wait(int frames)
    {
        for (int i = 0; i < frames; i++) EngineLoop.Step();
    }

    /// <summary>Touches an object (a name or a path such as "MenuGuild(Clone)/buttonEntry"; "NAME#k"
    /// takes the k-th of several with that name): pressed for one frame, released the next.</summary>
    public void Tap(string name)
    {
        GameObject g = Find(name);
        if (g == null) throw new ArgumentException("nothing to tap: " + name);
        lastTapped = g;
        Vector3 p;
        var gt = g.GetComponent<GUITexture>();
        var box = g.GetComponent<BoxCollider2D>();
        if (box != null && (gt == null || gt.pixelInset.width == 0))
        {
            var cam = Camera.main;
            float unit = 2 * cam.orthographicSize / Screen.height;
            Vector3 s = g.transform.lossyScale, c = g.transform.position;
            p = new Vector3((c.x + box.offset.x * s.x - cam.transform.position.x) / unit + Screen.width / 2f,
                (c.y + box.offset.y * s.y - cam.transform.position.y) / unit + Screen.height / 2f, 0);
        }
        else if (gt != null) p = new Vector3(gt.pixelInset.x + gt.pixelInset.width / 2, gt.pixelInset.y + gt.pixelInset.height / 2, 0);
        else throw new ArgumentException("nothing to touch on " + name);
        Input.Set(p, true);
        EngineLoop.Step();
        Input.Set(p, false);
        EngineLoop.Step();
    }

    GameObject lastTapped;

    /// <summary>The keyboard text that the next text field receives, or the input field last
    /// tapped (uGUI: its child "Text").</summary>
    public void Type(string text)
    {
        Text field = null;
        if (lastTapped != null) foreach (Transform c in lastTapped.transform) if (c.name == "Text" && c.GetComponents<Text>().Length > 0) field = c.GetComponents<Text>()[0];
        if (field != null) field.text = text;
        else GUI.typed = text;
        EngineLoop.Step();
    }

    public static GameObject Find(string name)
    {
        int k = 0, hash = name.LastIndexOf('#');
        if (hash > 0) { k = int.Parse(name.Substring(hash + 1)); name = name.Substring(0, hash); }
        var found = new List<GameObject>();
        foreach (var g in EngineLoop.ActiveObjects())
            if (PathOf(g) == name || PathOf(g).EndsWith("/" + name)) found.Add(g);
        return k < found.Count ? found[k] : null;
    }

    static string PathOf(GameObject g)
    {
        return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
    }

    /// <summary>Every active object that shows a text, with its path, then the music and the last
    /// sound.</summary>
    public string Show()
    {
        var sb = new StringBuilder();
        foreach (var g in EngineLoop.ActiveObjects())
        {
            string t = g.GetComponent<GUIText>()?.text;
            if (string.IsNullOrEmpty(t)) t = g.GetComponent<TextMesh>()?.text;
            if (string.IsNullOrEmpty(t)) t = g.GetComponent<Text>()?.text;
            if (!string.IsNullOrEmpty(t)) sb.Append(PathOf(g)).Append(": ").Append(t.Replace("\n", " / ")).Append('\n');
        }
        sb.Append("music: ").Append(Music ?? "-").Append(Muted("BGM(Clone)")).Append('\n');
        sb.Append("sound: ").Append(LastSound ?? "-").Append(Muted("GameManager/SE")).Append('\n');
        return sb.ToString();
    }

    static string Muted(string name)
    {
        var s = GameObject.Find(name);
        return s != null && s.GetComponent<AudioSource>().mute ? " (muted)" : "";
    }

    public string Music
    {
        get { var b = GameObject.Find("BGM(Clone)"); return b == null || b.GetComponent<AudioSource>().played == null ? null : b.GetComponent<AudioSource>().played.name; }
    }
    public string LastSound
    {
        get { var s = GameObject.Find("GameManager/SE"); return s == null || s.GetComponent<AudioSource>().played == null ? null : s.GetComponent<AudioSource>().played.name; }
    }
}
