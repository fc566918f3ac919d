// Job 4: level 0, fruits kicked to the bear and eaten on the beat.
using System.Linq;
using UnityEngine;
using Xunit;

public class Level0Tests
{
    // Frames after the kick: bump from 8, early 12, best 15, late eat 18, late 20 (the set-up's offsets).
    static float[] TapFrames(string scene) =>
        Play.Disc(scene).SelectMany(e => e.type / 3 > 0 ? new[] { e.frame + 16, e.frame + 22 } : new[] { e.frame + 16 }).ToArray();

    [Theory]
    [InlineData("Level_0_E")]
    [InlineData("Level_0_H")]
    public void EveryFruitEatenBestScoresOneAndNoTapsZero(string scene)
    {
        Play.Run("", scene);
        foreach (var f in TapFrames(scene)) Play.TapAt(f);
        Assert.Equal(1f, Play.Result(scene), 3);
        Assert.Equal(TapFrames(scene).Length, Engine.log.Count(l => l.Contains("Animator.Play Bear") && l.EndsWith(": Eat")));

        var log = Play.Run("wait 40", scene);
        Assert.Equal(0f, PlayerPrefs.GetFloat("KEY_SCORE_" + scene, -1));
        Assert.Equal(Play.Disc(scene).Length, log.Count(": Kick_") + 0);
    }

    [Fact]
    public void EarlyLateBumpAndEmptyTapsAreJudged()
    {
        var log = Play.Run("", "Level_0_E");
        var disc = Play.Disc("Level_0_E");
        Play.TapAt(disc[0].frame + 13);                  // early: 0.85
        Play.TapAt(disc[1].frame + 19);                  // late eat: 0.85
        Play.TapAt(disc[2].frame + 10);                  // bump: 0, the fruit bounces back
        Play.TapAt(disc[2].frame + 40);                  // nothing to eat: the bear misses
        log = Engine.log.ToArray();
        Assert.Equal(2, log.Count("PlayOneShot eat ("));
        Assert.True(log.Has("Animator.Play Bear0: Bump"));
        Assert.True(log.Has("Animator.Play Bear0: EatWrong"));
        Assert.True(log.Has("Animator.Play MouseClickEffect(Clone): Wrong"));
        Assert.Equal(1.7f, LevelController.Instance.gameScore, 3);
    }
}
