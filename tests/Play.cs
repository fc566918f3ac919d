// Runs the player on a script in a fresh engine, with its own PlayerPrefs file, and reads the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Starts over (keeping saved prefs when keepPrefs) and plays the script from firstScene.</summary>
    public static string[] Run(string script, string firstScene = "Logo", bool keepPrefs = false)
    {
        if (!keepPrefs) NewPrefs();
        else PlayerPrefs.Save();
        Engine.Reset();
        Player.Run(script.Split('\n'), firstScene);
        return Engine.log.ToArray();
    }

    public static void NewPrefs()
    {
        var file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
    }

    /// <summary>Runs frames until the level's music reaches the frame, then presses, or releases,
    /// so that the level's Update of that frame sees it. Taps go to the screen centre.</summary>
    public static void At(float frame, bool down)
    {
        ToFrame(frame - 1);
        Engine.Pointer(new Vector2(667, 375), down);
        Engine.Step();
    }
    public static void TapAt(float frame) { At(frame, true); At(frame + 1, false); }

    /// <summary>Runs to the frame before `frame`, then one slow step of that many 30 fps frames (1.5, 2, 3, 5 or 6), as a hitch on a phone.</summary>
    public static void Hitch(float frame, float frames)
    {
        ToFrame(frame - 1);
        Application.targetFrameRate = (int)(30 / frames);
        Engine.Step();
        Application.targetFrameRate = 30;
    }

    /// <summary>Starts the scene, lets one 5-frame step pass the early window that opens at `early`, taps at `tap` and returns the score.</summary>
    public static float ScoreAfterHitch(string scene, float early, float tap)
    {
        Run("", scene);
        Hitch(early, 5);
        TapAt(tap);
        return LevelController.Instance.gameScore;
    }

    /// <summary>Steps until the level's music reaches the frame.</summary>
    public static void ToFrame(float frame) =>
        Until(() => LevelController.Instance != null && LevelController.Instance.IsArriveFrame(frame), 300);

    /// <summary>Steps until the condition holds; fails after that many seconds of game time.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (!condition())
        {
            Assert.True(Time.realtimeSinceStartup < end, "timed out");
            Engine.Step();
        }
    }

    /// <summary>Starts a tutorial scene and taps through its opening dialogs.</summary>
    public static void StartTutorial(string scene)
    {
        Run("", scene);
        Until(() => Active("Dialog0"), 5);
        Player.Script(new[] { "tap", "wait 0.5", "tap" });
    }

    /// <summary>One tutorial loop: waits for the music to come round before restartFrame, plays, and lets it pass that frame.</summary>
    public static void Loop(float restartFrame, Action play = null)
    {
        Until(() => !LevelController.Instance.IsArriveFrame(restartFrame), 15);
        play?.Invoke();
        Until(() => LevelController.Instance.IsArriveFrame(restartFrame), 15);
    }

    /// <summary>Taps through the pass and finish dialogs; the log holds the last loop count and the game scene is loaded.</summary>
    public static void FinishTutorial(string scene, string counts)
    {
        Until(() => Active("Dialog1"), 10);
        Player.Script(new[] { "wait 0.5", "tap", "wait 0.5", "tap", "wait 2" });
        Assert.True(Engine.log.Has(counts));
        Assert.Equal(scene.TrimEnd('T'), SceneManager.GetActiveScene().name);
    }

    /// <summary>Plays on until the result panel has saved the scene's score, and returns it.</summary>
    public static float Result(string scene)
    {
        Until(() => PlayerPrefs.GetFloat("KEY_SCORE_" + scene, -1) >= 0, 300);
        return PlayerPrefs.GetFloat("KEY_SCORE_" + scene, -1);
    }

    /// <summary>The disc data lines of a scene, each split into its numbers.</summary>
    public static float[][] Rows(string scene) =>
        Resources.Load<TextAsset>("Discs/" + scene).text.Split('\n').Select(l => l.Split(',').Select(float.Parse).ToArray()).ToArray();

    /// <summary>The disc data lines of a scene: (frame, type).</summary>
    public static (float frame, int type)[] Disc(string scene) => Rows(scene).Select(p => (p[0], (int)p[1])).ToArray();

    public static bool Has(this IEnumerable<string> log, string text) => log.Any(l => l.Contains(text));
    public static int Count(this IEnumerable<string> log, string text) => log.Count(l => l.Contains(text));
    public static int Index(this IEnumerable<string> log, string text) => log.ToList().FindIndex(l => l.Contains(text));
    public static bool Active(string name) => GameObject.Find(name) != null;
    public static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();
}
