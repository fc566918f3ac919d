// The engine's part as a console program: loads "Logo" (or the scene named after the script), runs the frame loop and feeds input from a
// script (one command a line: wait <s>, tap [x y], press [x y], release [x y], move x y, click <name>,
// show <name>, back, quit). What the game shows is printed as log lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Player
{
    /// <summary>Seconds of game time after which a run ends (PLAYER_TIME_LIMIT).</summary>
    public static float timeLimit = float.Parse(Environment.GetEnvironmentVariable("PLAYER_TIME_LIMIT") ?? "600");

    public static int Main(string[] args)
    {
        Engine.echo = true;
        Run(args.Length > 0 ? File.ReadAllLines(args[0]) : null, args.Length > 1 ? args[1] : "Logo");
        return 0;
    }

    /// <summary>Starts at the first scene and plays the script; with none, runs until quit or the time limit.</summary>
    public static void Run(IEnumerable<string> script, string firstScene = "Logo")
    {
        Scenes.Register();
        Engine.Pointer(new Vector2(Screen.width / 2, Screen.height / 2), null);
        Engine.LoadNow(firstScene);
        Script(script ?? new[] { "wait " + timeLimit });
        PlayerPrefs.Save();
    }

    /// <summary>Plays script lines on the running game.</summary>
    public static void Script(IEnumerable<string> script)
    {
        foreach (var raw in script)
        {
            var line = raw.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Engine.Log("> " + line);
            if (!Command(words[0], words.Skip(1).ToArray()) || Engine.quit || Time.realtimeSinceStartup >= timeLimit) break;
        }
    }

    static bool Command(string verb, string[] args)
    {
        switch (verb)
        {
            case "wait":
                Wait(float.Parse(args[0]));
                return true;
            case "tap":
                Pointer(args, true);
                Pointer(args, false);
                return true;
            case "press":
                Pointer(args, true);
                return true;
            case "release":
                Pointer(args, false);
                return true;
            case "move":
                Pointer(args, null);
                return true;
            case "show":
                Show(string.Join(" ", args));
                return true;
            case "click":
                var target = GameObject.Find(string.Join(" ", args));
                if (target == null || !(target.transform is RectTransform rt)) { Engine.Log("click: no active UI object " + string.Join(" ", args)); return true; }
                return Command("tap", new[] { rt.position.x.ToString(), rt.position.y.ToString() });
            case "back":
                GameObject.Find("Canvas")?.SendMessage("ShowQuitPanel", "back");
                Engine.Step();
                return true;
            case "quit":
                Application.Quit();
                return false;
            default:
                Engine.Log("unknown command " + verb);
                return true;
        }
    }

    // Without a position the pointer stays where it was (the centre of the screen at first).
    static void Pointer(string[] args, bool? down)
    {
        Vector2 at = args.Length >= 2 ? new Vector2(float.Parse(args[0]), float.Parse(args[1])) : (Vector2)Input.mousePosition;
        Engine.Pointer(at, down);
        Engine.Step();
    }

    // What the screen shows of one object: where it is, its turn, and for a camera its size, aspect and background.
    static void Show(string name)
    {
        var go = GameObject.Find(name);
        var cam = go?.GetComponent<Camera>();
        Engine.Log(go == null ? "show: no active object " + name : "Show " + name + ": position " + go.transform.position
            + ", angle " + go.transform.eulerAngles.z.ToString("F1") + (cam == null ? "" : ", size " + cam.orthographicSize.ToString("F2")
            + ", aspect " + cam.aspect.ToString("F3") + ", background " + cam.backgroundColor));
    }

    public static void Wait(float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < end - 1e-4f && !Engine.quit && Time.realtimeSinceStartup < timeLimit) Engine.Step();
    }
}
