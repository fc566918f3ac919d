// Job 4: level 0, fruits kicked to the bear and eaten on the beat.
using System.Linq;
using UnityEngine;
using Xunit;

public class Level0Tests
{
    // Frames after the kick: bump from 8, early 12, best 15, late eat 18, late 20 (the set-up's offsets).
    internal static float[] TapFrames(string scene) =>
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

        Play.Run("", scene);
        Assert.Equal(0f, Play.Result(scene));
        Assert.Equal(Play.Disc(scene).Length, Engine.log.Count(": Kick_"));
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

    [Fact]
    public void AnOffsetFruitFliesThroughItsTargetAndASlowFrameLeavesAFruitTappable()
    {
        Play.Run("", "Level_0_E");
        Engine.Step();
        var c = Level0Controller.Instance;
        c.processes[0].rabbit.fruitPrefabs[0].GetComponent<Level0Fruits>().offset = new Vector3(1, 0, 0);
        // The first fruit (kicked at 60, gone at 90) flies from its offset start, -3 + 1, through its
        // offset target, 1.5 + 1, so it ends as far past the target: at 7.
        Play.Until(() => c.IsArriveFrame(75), 5);
        float t = (c.GetCurrentTimeSamples() - c.GetTimeSamples4Frame(60)) / (c.GetTimeSamples4Frame(90) - c.GetTimeSamples4Frame(60));
        Assert.Equal(-2 + 9 * t, Object.FindObjectsOfType<Level0Fruits>().Single().transform.position.x, 3);

        // A 5-frame step passes the second fruit's bump window (108–111); it is still eaten.
        Play.Hitch(108, 5);
        Play.TapAt(116);
        Assert.Equal(1f, c.gameScore, 3);
    }
}
