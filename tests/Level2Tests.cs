// Job 6: level 2, fire blown out with short taps and long holds; its tutorial.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class Level2Tests
{
    // The input window opens 7 frames before the beat; Best from 6 after it, so a press one frame
    // after the beat is Best. A long blow's release is Best 16 frames after the beat.
    static void Blow(float x, int hold = 1) { Play.At(x + 1, true); Play.At(x + 1 + hold, false); }
    static void Blows((float frame, int type)[] disc) { foreach (var e in disc.Where(e => e.type == 6 || e.type == 7)) Blow(e.frame, e.type == 6 ? 1 : 15); }
    // The music frame whose Update wrote the line (frame F arrives in the Update of clock F + 1).
    static int Clock(string line) => (int)Math.Round((float.Parse(line.Substring(0, 9)) - 1 / 60f) * 30);

    [Theory]
    [InlineData("Level_2_E")]
    [InlineData("Level_2_H")]
    public void EveryBlowBestScoresOneAndNoPressZero(string scene)
    {
        var disc = Play.Disc(scene);
        Play.Run("", scene);
        Blows(disc);
        Assert.Equal(1f, Play.Result(scene), 3);
        Assert.Equal(disc.Count(e => e.type == 8), Engine.log.Count(l => l.EndsWith("Rabbit: Happy")));

        Play.Run("", scene);
        Assert.Equal(0f, Play.Result(scene));
        var log = Engine.log.ToArray();
        Assert.Equal(disc.Count(e => e.type == 8), log.Count("Rabbit: HitFace"));
        Assert.Equal(disc.Where(e => e.type <= 5).Select(e => (int)e.frame + 1),
            log.Where(l => l.Contains("Animator.Play Bear: ") && !l.EndsWith("Hit")).Select(Clock));
        Assert.Equal(disc.Where(e => e.type == 6 || e.type == 7).SelectMany(e => new[] { (int)e.frame - 3, (int)e.frame + (e.type == 6 ? 1 : 15) }),
            log.Where(l => l.Contains("Animator.Play Fire: ")).Select(Clock));
    }

    [Fact]
    public void PressAndReleaseAreJudgedByWindowAndHoldLength()
    {
        Play.Run("", "Level_2_E");
        Play.TapAt(59);          // short blow at 60 pressed early in the window: 0.85
        Blow(120, 12);           // long blow released one step early: 1 + 0.85
        Blow(200, 8);            // short blow held 8 frames: wrong, nothing
        Blow(250, 3);            // long blow let go within 6 frames: wrong, nothing
        Play.ToFrame(300);
        var log = Engine.log.ToArray();
        Assert.Equal(2.7f, LevelController.Instance.gameScore, 3);
        Assert.Equal(2, log.Count("Debug.Log Input Wrong!"));
        Assert.Equal(new[] { "Nod", "Nod", "HitFace" }, log.Where(l => l.Contains("Rabbit: ") && !l.EndsWith("Idle") && !l.EndsWith("Blow")).Select(l => l.Split(' ').Last()));
    }

    [Fact]
    public void ASlowFrameOverTheEarlyWindowStillLetsTheBlowBeJudged()
    {
        Play.Run("", "Level_2_E");
        Play.Hitch(60 - 6, 5);   // the short blow's early window (54–56) passes in one step
        Blow(60);
        Play.ToFrame(70);
        Assert.Equal(1f, LevelController.Instance.gameScore, 3);
    }

    [Fact]
    public void TutorialCountsItsLoopsAndEndsInTheGame()
    {
        Play.StartTutorial("Level_2_ET");
        Play.Loop(40);
        for (int loop = 0; loop < 2; loop++) Play.Loop(40, () => { Blow(45); Blow(60, 15); });
        Assert.True(Engine.log.Has("Error:1,Correct:0"));
        Play.FinishTutorial("Level_2_ET", "Error:1,Correct:2");
    }
}
