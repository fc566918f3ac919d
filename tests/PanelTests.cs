// Jobs 14–16 through level 0: the tutorial, the result panel, the pause and quit panels.
using System.Linq;
using DRADELIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Throws when the named object is inactive, so each call also asserts that the text is shown.
    /// </summary>
    static string Text(string name) => Play.Find<Text>(name).text;

    // One tutorial loop of Level_0_ET: the music restarts past the prelude; taps eat both fruits.
    static void TutorialLoop(bool tap) => Play.Loop(50, tap ? () => { Play.TapAt(76); Play.TapAt(116); } : null);

    [Fact]
    public void TutorialCountsLoopsPromptsAfterErrorsAndEndsInTheGame()
    {
        Play.Run("", "Level_0_ET");
        // Waits up to 5 s of game time for the first dialog; the counter starts at 2 needed
        // successes.
        Play.Until(() => Play.Active("Dialog0"), 5);
        Assert.Equal("2 successful moves to go", Text("TimeToGo"));
        Assert.Equal("Listen to the music and watch the rabbit.", Text("DialogText0"));
        // Two taps close the opening dialogs, and the pass dialog must not show yet.
        Player.Script(new[] { "tap", "wait 0.5", "tap" });
        Assert.False(Play.Active("Dialog1"));
        // Two untapped loops count as errors, which brings up the dots hint with its own dialog
        // text.
        TutorialLoop(false);
        TutorialLoop(false);
        Play.Until(() => Play.Active("TeachDots"), 5);
        Assert.Equal("Not quite. Watch the dots move with the beat.", Text("DialogText0"));
        // These taps dismiss the hint. Each tapped loop that follows lowers the counter by one,
        // from 2 to 1 and then to the pass dialog.
        Player.Script(new[] { "wait 0.5", "tap", "wait 0.5", "tap" });
        TutorialLoop(true);
        Play.Until(() => Text("TimeToGo") == "1 successful moves to go", 10);
        TutorialLoop(true);
        Play.Until(() => Play.Active("Dialog1"), 10);
        Assert.Equal("Well done!", Text("DialogText1"));
        Assert.True(Engine.log.Has("PlayOneShot teachingPass"));
        // FinishTutorial checks that the log holds a Loading scene load and that Level_0_E, the
        // name without the trailing T, is the active scene.
        Play.FinishTutorial("Level_0_ET", "LoadScene Loading");
    }

    [Fact]
    public void TutorialSkipGoesToTheGameAndBackToTheMap()
    {
        // Skip leads to the game scene. Back leads to the map, with the flag for returning by
        // action left false.
        Play.Run("wait 2\nclick TeachSkip\nwait 2", "Level_0_ET");
        Assert.Equal("Level_0_E", SceneController.Instance.GetCurrentSceneName());
        Play.Run("wait 2\nclick TeachBack\nwait 2", "Level_0_ET");
        Assert.Equal("Home", SceneController.Instance.GetCurrentSceneName());
        Assert.True(Play.Active("MapPanel"));
        Assert.False(DataManager.Instance.isBackDiscMapByAction);
    }

    [Fact]
    public void ResultFillsGradesSavesTheBestAndGoesHomeOrReplays()
    {
        Play.Run("", "Level_0_E");
        // Tapping only the first 14 disc entries, each 16 frames late, gives a part score between
        // 0.6 and 0.8. On a fresh save that still counts as a new best and unlocks the next level.
        foreach (var e in Play.Disc("Level_0_E").Take(14)) Play.TapAt(e.frame + 16);
        float score = Play.Result("Level_0_E");
        Assert.True(score >= 0.6f && score < 0.8f, score.ToString());
        Assert.True(DataManager.Instance.isBackDiscNewScore && DataManager.Instance.isUnlockNewLevel);
        // After 3 s the panel's fill shows the saved score and the normal grade.
        Player.Wait(3);
        Assert.Equal(score, Play.Find<Image>("OverScore").fillAmount, 3);
        Assert.Equal("OverNormal", Play.Find<Image>("OverGrade").sprite.name);
        Assert.True(Engine.log.Has("PlayOneShot overNormal"));
        Player.Script(new[] { "click OverHome", "wait 2" });
        Assert.True(Play.Active("MapPanel"));
        // Going home opens the map and records which level it came from.
        Assert.Equal("Level_0_E", DataManager.Instance.backDiscMapFromLevelName);

        // A worse run keeps the saved score and clears the flags; replay reloads the scene.
        Play.Run("wait 35", "Level_0_E", keepPrefs: true);
        Assert.Equal(score, PlayerPrefs.GetFloat("KEY_SCORE_Level_0_E"));
        Assert.False(DataManager.Instance.isBackDiscNewScore || DataManager.Instance.isUnlockNewLevel);
        Assert.Equal("OverBad", Play.Find<Image>("OverGrade").sprite.name);
        // The log snapshot is taken before the replay so that the difference counts only the
        // replay's scene load.
        var log = Engine.log.ToArray();
        Player.Script(new[] { "click OverReplay", "wait 2" });
        Assert.Equal(1, Engine.log.Count("LoadScene Level_0_E") - log.Count("LoadScene Level_0_E"));
    }

    [Fact]
    public void PausePanelContinuesReplaysTeachesAndQuitsToTheMap()
    {
        // Pausing sets the time scale to 0 and stops the music. The effect sound's sample position
        // is kept to prove that it moves again after Continue.
        Play.Run("wait 2\nclick PauseButton\nwait 1", "Level_0_E");
        Assert.Equal(0, Time.timeScale);
        Assert.False(LevelController.Instance.discBGMSound.isPlaying);
        int samples = LevelController.Instance.discEffectSound.timeSamples;
        Player.Script(new[] { "click PauseContinue", "wait 1" });
        Assert.True(LevelController.Instance.discEffectSound.timeSamples > samples);
        Assert.Equal(1, Time.timeScale);

        // Run resets the log, so the two loads are the first start and the replay.
        Play.Run("wait 2\nclick PauseButton\nclick PauseReplay\nwait 2", "Level_0_E");
        Assert.Equal(2, Engine.log.Count("LoadScene Level_0_E"));
        // From Easy, the tutorial button goes to the tutorial scene, but from Hard the scene stays
        // Level_0_H.
        Play.Run("wait 2\nclick PauseButton\nclick PauseTutorialEN\nwait 2", "Level_0_E");
        Assert.Equal("Level_0_ET", SceneController.Instance.GetCurrentSceneName());
        Play.Run("wait 2\nclick PauseButton\nclick PauseTutorialEN\nwait 2", "Level_0_H");
        Assert.Equal("Level_0_H", SceneController.Instance.GetCurrentSceneName());
        // Quitting from the pause panel opens the map and records the level it left.
        Play.Run("wait 2\nclick PauseButton\nclick PauseQuit\nwait 2", "Level_0_H");
        Assert.True(Play.Active("MapPanel"));
        Assert.Equal("Level_0_H", DataManager.Instance.backDiscMapFromLevelName);
    }

    [Fact]
    public void BackKeyInALevelPausesUntilCancelled()
    {
        // The back key opens the quit panel and stops the music. Cancel resumes the music and
        // restores the time scale to 1.
        Play.Run("wait 2\nback", "Level_0_E");
        Assert.True(Play.Active("QuitPanel"));
        Assert.False(LevelController.Instance.discBGMSound.isPlaying);
        Player.Script(new[] { "click QuitCancel", "wait 0.5" });
        Assert.True(LevelController.Instance.discBGMSound.isPlaying);
        Assert.Equal(1, Time.timeScale);
    }
}
