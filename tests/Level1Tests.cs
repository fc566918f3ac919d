// Job 5: level 1, fish, frogs and diving rabbits jump on their frames; the bear slaps Fish4 and Frog2
// and leaves the rabbits.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Level1Tests
{
    // Windows after the jump frame (the set-up's offsets): early 8, normal 11, best 13, normal 16,
    // late 18, past 21. The controller judges before the slap's own Update, so a tap on frame n sees
    // the state of n - 1: jump + 15 is best.
    static bool Slapped(int type) => type is 3 or 5;

    [Theory]
    [InlineData("Level_1_E")]
    [InlineData("Level_1_H")]
    public void SlapsJumpOnTheirFramesBestTapsScoreOneNoTapsOnlyTheRabbits(string scene)
    {
        var disc = Play.Disc(scene);
        Play.Run("", scene);
        var seen = new HashSet<Level1Slap>();
        // Events sharing a frame jump one frame after another.
        var steps = disc.Select((e, i) => (frame: e.frame + disc.Take(i).Count(d => d.frame == e.frame), jump: (Action)(() =>
        {
            var c = (Level1Controller)LevelController.Instance;
            var slap = UnityEngine.Object.FindObjectsOfType<Level1Slap>().Where(seen.Add).Single();
            Assert.Equal((Level1FrameEvent.EventType)e.type + "(Clone)", slap.name);
            Assert.Equal(c.jumpPoints[e.type].position.x, slap.transform.position.x);
        })))
            .Concat(disc.Where(e => Slapped(e.type)).Select(e => (frame: e.frame + 15, jump: (Action)null)))
            .OrderBy(s => s.frame).ToList();
        foreach (var s in steps)
        {
            if (s.jump == null) { Play.TapAt(s.frame); continue; }
            Play.ToFrame(s.frame);
            s.jump();
        }
        Assert.Equal(1f, Play.Result(scene), 3);
        int total = disc.Count(e => e.type >= 5 || e.type == 3), slapped = disc.Count(e => Slapped(e.type));
        Assert.True(Engine.log.Has($"Total Score : {total}, Your Score : {total}"));
        Assert.Equal(slapped, Engine.log.Count(l => l.EndsWith("MouseClickEffect(Clone): Best")));

        var log = Play.Run("", scene);
        Assert.Equal((float)(total - slapped) / total, Play.Result(scene), 3);
        Assert.Equal(total - slapped, Engine.log.Count(l => l.EndsWith("SetActive RabbitEye true")));
    }

    [Fact]
    public void EarlyNormalLateRabbitAndEmptyTapsAreJudged()
    {
        Play.Run("", "Level_1_E");
        Play.TapAt(90 + 10);                  // Fish4 early: wrong
        Play.TapAt(160 + 13);                 // Frog2 first normal window: 0.85
        Play.TapAt(200 + 15);                 // rabbit slapped: no point
        Play.TapAt(270 + 17);                 // Fish4 second normal window: 0.85
        Play.TapAt(340 + 19);                 // Frog2 late: wrong
        Play.TapAt(450);                      // nothing there: the bear slaps wrong; the rabbit at 380 scores
        var log = Engine.log.ToArray();
        Assert.Equal(3, log.Count("PlayOneShot paiWrong"));
        Assert.Equal(2, log.Count("PlayOneShot paiNormal"));
        Assert.Equal(1, log.Count("PlayOneShot paiRabbit"));
        Assert.Equal(2.7f, LevelController.Instance.gameScore, 3);
    }

    [Fact]
    public void ASlowFrameOverTheEarlyWindowStillLetsTheSlapBeJudged()
    {
        Play.ScoreAfterHitch("Level_1_E", 90 + 8, 90 + 15);   // Fish4's early window (98–100) passes in one step
        Assert.Equal(1, Engine.log.Count(l => l.EndsWith("MouseClickEffect(Clone): Best")));
    }

    [Fact]
    public void TutorialLoopsEndInTheGame()
    {
        Play.StartTutorial("Level_1_ET");
        for (int loop = 0; loop < 2; loop++)
            Play.Loop(50, () =>
            {
                foreach (var e in Play.Disc("Level_1_ET").Where(e => Slapped(e.type))) Play.TapAt(e.frame + 15);
                Assert.Null(GameObject.Find("TeachRabbit"));
            });
        Play.FinishTutorial("Level_1_ET", "Error:0,Correct:2");
    }
}
