// Job 3: the map of the Home scene: locks, "new" flags and grades from saved scores, the animations
// after a level, dragging by items, input for the item in view only, locked prompts, choosing a level.
using System.Linq;
using DRADELIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    /// <summary>
    /// GameObject.Find only finds active objects, so for a hidden or missing name this returns null
    /// and reading its sprite or enabled throws.
    /// </summary>
    static Image Img(string name) => Play.Find<Image>(name);

    /// <summary>Starts at Logo with these saved scores, opens the map and plays the script.</summary>
    public static string[] Map(string script, params (string level, float score)[] scores)
    {
        // A fresh prefs file and a reset engine come first so that the scores written below land
        // in a clean save that belongs to this run.
        Play.NewPrefs();
        Engine.Reset();
        foreach (var (level, score) in scores) PlayerPrefs.SetFloat("KEY_SCORE_" + level, score);
        // keepPrefs makes Run save the scores set above instead of starting a new file. The script
        // waits 3 s on Logo, then opens the map and waits 1 s for it to show.
        return Play.Run("wait 3\nclick MapButton\nwait 1\n" + script, keepPrefs: true);
    }

    [Fact]
    public void ItemsShowLocksNewFlagsAndGradesFromSavedScores()
    {
        // Saved scores 0.9, 0.5 and 0.6 must show as grades A, C and B. Easy 1 is played, so its
        // Hard unlocks with a "new" flag. Level 2 opens as new, and level 3 stays locked.
        Map("", ("Level_0_E", 0.9f), ("Level_0_H", 0.5f), ("Level_1_E", 0.6f));
        Assert.True(new[] { "Easy0", "Hard0", "Easy1", "NewHard1", "Easy2", "NewEasy2", "LevelLock3" }.All(Play.Active));
        Assert.False(new[] { "LevelLock0", "NewEasy0", "NewHard0", "Hard1", "LevelLock2", "Easy3" }.Any(Play.Active));
        Assert.Equal(new[] { "GradeA", "GradeC", "GradeB" }, new[] { "GradeEasy0", "GradeHard0", "GradeEasy1" }.Select(g => Img(g).sprite.name));
        Assert.True(Img("GradeEasy1").enabled);
        // An unplayed item keeps its grade image but disabled.
        Assert.False(Img("GradeEasy2").enabled);
    }

    [Fact]
    public void BackFromANewBestThePanelFlipsTheGradeUnlocksAndScrollsToTheNextLevel()
    {
        // A perfect level 0 Easy run, then Result waits until the score is saved, so the map opens
        // after a new best.
        Play.Run("", "Level_0_E");
        foreach (var f in Level0Tests.TapFrames("Level_0_E")) Play.TapAt(f);
        Play.Result("Level_0_E");
        Player.Script(new[] { "click OverHome", "wait 4" });
        var log = Engine.log.ToArray();
        // Index gives -1 for a missing line, so any absent event breaks the ascending-order check
        // below.
        var order = new[] { "PlayOneShot grade", "SetActive NewHard0 true", "SetActive Hard0 true", "SetActive NoInput1 false",
                            "PlayOneShot unlock", "SetActive NewEasy1 true", "SetActive Easy1 true" }.Select(log.Index).ToArray();
        Assert.True(order[0] > log.Index("LoadScene Home") && order.SequenceEqual(order.OrderBy(i => i)), string.Join(",", order));
        Assert.True(log.Has("SetActive LevelLock1 false") && Play.Active("NoInput0"));
        Assert.Equal("GradeS", Img("GradeEasy0").sprite.name);
        // After the unlock the map has scrolled so that item 1 sits at the screen centre, within
        // one pixel.
        Assert.Equal(Screen.width / 2, GameObject.Find("MapItem1").transform.position.x, 1);
    }

    [Fact]
    public void ADragScrollsByItemsAndOnlyTheItemInViewTakesInput()
    {
        // The first click on Easy1 comes while item 0 is in view and must be ignored. The
        // 600-pixel drag left brings item 1 into view, after which Easy0 no longer takes input.
        // Only the last click on Easy1 counts, and with no saved score it opens the tutorial.
        var log = Map("click Easy1\nwait 1\npress 1000 375\nwait 0.5\nrelease 400 375\nwait 1\nclick Easy0\nwait 1\nclick Easy1\nwait 2", ("Level_0_E", 0.9f));
        Assert.Equal(1, log.Count("Click Easy1"));
        Assert.False(log.Has("Click Easy0"));
        Assert.True(log.Index("SetActive NoInput1 false") < log.Index("Click Easy1"));
        Assert.True(log.Has("Level_1_ET"));
    }

    [Fact]
    public void ALockedButtonShowsItsPromptThatHidesItself()
    {
        // With no saved scores, the Hard button of level 0 is locked.
        var log = Map("click LockHard0\nwait 0.5");
        Assert.True(log.Has("PlayOneShot disable") && Play.Active("LockHardPrompt") && !Play.Active("LockEasyPrompt"));
        // After another 1.2 s the prompt has hidden itself. Its alpha and scale are back at 1,
        // ready to show again.
        Player.Wait(1.2f);
        Assert.False(Play.Active("LockPrompt"));
        var map = UI_HomeCanvas.Instance.mapPanel;
        Assert.Equal(1f, map.lockPromptImg.color.a);
        Assert.Equal(1f, map.lockHardPromptObj.transform.localScale.y);
    }

    /// <summary>
    /// A saved score of -1 or 0 still counts as unplayed and leads to the tutorial. A score of 0.8
    /// opens the game itself, for either difficulty.
    /// </summary>
    [Theory]
    [InlineData(-1, "Easy0", "Level_0_ET")]
    [InlineData(0, "Easy0", "Level_0_ET")]
    [InlineData(0.8f, "Easy0", "Level_0_E")]
    [InlineData(0.8f, "Hard0", "Level_0_H")]
    public void EasyAndHardGoToTheTutorialUntilPlayedThenToTheGame(float score, string button, string scene)
    {
        Map("click " + button + "\nwait 2", ("Level_0_E", score));
        Assert.Equal(scene, SceneController.Instance.GetCurrentSceneName());
    }
}
