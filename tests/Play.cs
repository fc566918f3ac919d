// Runs the player on a script in a fresh engine, with its own PlayerPrefs file, and reads the log.
using System;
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
    public static void At(float frame, bool down, float x = 667, float y = 375)
    {
        Until(() => LevelController.Instance != null && LevelController.Instance.IsArriveFrame(frame - 1), 300);
        Engine.Pointer(new Vector2(x, y), down);
        Engine.Step();
    }
    public static void TapAt(float frame) { At(frame, true); At(frame + 1, false); }

    /// <summary>Runs to the frame before `frame`, then one slow step of that many 30 fps frames (1.5, 2, 3, 5 or 6), as a hitch on a phone.</summary>
    public static void Hitch(float frame, float frames)
    {
        Until(() => LevelController.Instance != null && LevelController.Instance.IsArriveFrame(frame - 1), 300);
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
        Until(() => GameObject.Find("Dialog0") != null, 5);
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
        Until(() => GameObject.Find("Dialog1") != null, 10);
        Player.Script(new[] { "wait 0.5", "tap", "wait 0.5", "tap", "wait 2" });
        Assert.True(Engine.log.ToArray().Has(counts));
        Assert.Equal(scene.TrimEnd('T'), SceneManager.GetActiveScene().name);
    }

    /// <summary>Plays on until the result panel has saved the scene's score, and returns it.</summary>
    public static float Result(string scene)
    {
        Until(() => PlayerPrefs.GetFloat("KEY_SCORE_" + scene, -1) >= 0, 300);
        return PlayerPrefs.GetFloat("KEY_SCORE_" + scene, -1);
    }

    /// <summary>The disc data lines of a scene: (frame, type).</summary>
    public static (float frame, int type)[] Disc(string scene) =>
        Resources.Load<TextAsset>("Discs/" + scene).text.Split('\n').Select(l => l.Split(',')).Select(p => (float.Parse(p[0]), int.Parse(p[1]))).ToArray();

    public static bool Has(this string[] log, string text) => log.Any(l => l.Contains(text));
    public static int Count(this string[] log, string text) => log.Count(l => l.Contains(text));
    public static int Index(this string[] log, string text) => Array.FindIndex(log, l => l.Contains(text));
    public static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();
}
