// Job 7: level 3, a bucket passed along a row of rabbits; its tutorial.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Level3Tests
{
    // The rabbits' (frame, type, wait) lines; the first one only throws.
    static int[][] Rabbits(string scene) =>
        Play.Rows(scene).Where(e => e[1] >= 2 && e[1] <= 6).Select(e => e.Select(v => (int)v).ToArray()).ToArray();
    // A catch is Best from a frame before the beat to one after; the old rabbit's release 25–27 frames after it.
    static void Catch(int x, int type, int release = 26) { Play.At(x, true); Play.At(type == 6 ? x + release : x + 1, false); }
    static float X(string name) => GameObject.Find(name).transform.position.x;

    [Theory]
    [InlineData("Level_3_E")]
    [InlineData("Level_3_H")]
    public void EveryBucketCaughtScoresOneAndNoTapZero(string scene)
    {
        var rabbits = Rabbits(scene);
        // Each rabbit throws 7.5 frames before its beat plus its throw: 14 frames, 14 more a wait step, 42 the old rabbit.
        var throws = rabbits.Select((e, i) => (e[0] - 7 + (e[1] == 6 ? 42 : 14 + (e.Length > 2 ? e[2] - 1 : 0) * 14),
            i == rabbits.Length - 1 ? "BucketLast(Clone)" : e[1] == 3 || e[1] == 5 ? "BucketBig(Clone)" : "Bucket(Clone)"));
        var seen = new List<(int, string)>();
        var known = new HashSet<Level3Bucket>();
        Action watch = () =>
        {
            foreach (var b in UnityEngine.Object.FindObjectsOfType<Level3Bucket>())
                if (known.Add(b)) seen.Add(((int)Math.Round(LevelController.Instance.GetCurrentTimeSamples() / 1470), b.name));
        };
        Engine.lateFrame += watch;
        try
        {
            Play.Run("", scene);
            foreach (var e in rabbits.Skip(1)) Catch(e[0], e[1]);
            Play.ToFrame(240);
            Assert.Equal(-20f, X("Items"), 3);
            Assert.Equal(-20f, X("BackgroundNear"), 3);
            Assert.Equal(-10f, X("BackgroundFar"), 3);
            Assert.True(X("BackgroundNear0") > -4);     // the tiles that scrolled off were put behind the others
            Assert.Equal(1f, Play.Result(scene), 3);
        }
        finally { Engine.lateFrame -= watch; }
        Assert.Equal(throws, seen);
        Assert.True(Engine.log.Has("SetActive EndMissed false"));

        Play.Run("", scene);
        Assert.Equal(0f, Play.Result(scene));
        var log = Engine.log.ToArray();
        Assert.True(log.Has("SetActive EndCaught false"));
        Assert.Equal(rabbits.Length - 2, log.Count("Play newBucket"));
    }

    [Fact]
    public void TapsAndTheOldRabbitsReleaseAreJudgedByWindow()
    {
        Play.Run("", "Level_3_E");
        Play.TapAt(42);          // 0.85
        Play.TapAt(53);          // early: the bucket drops at Past, a new one comes
        Play.TapAt(89);          // 0.85
        Play.TapAt(128);         // 1
        Catch(170, 6, 5);        // old rabbit: 1, let go too soon, so the bucket flies off
        Play.ToFrame(210);
        var log = Engine.log.ToArray();
        Assert.Equal(3.7f, LevelController.Instance.gameScore, 3);
        Assert.Equal(new[] { "Normal", "Wrong", "Normal", "Best", "Best", "Wrong" }, log.Where(l => l.Contains("MouseClickEffect(Clone): ")).Select(l => l.Split(' ').Last()));
        Assert.True(log.Has("SetActive FlyBucket"));
        Assert.Equal(3, log.Count("Play newBucket"));

        Play.Run("", "Level_3_H");
        Catch(62, 6, 29);        // old rabbit: 1, released a step late: 0.85
        Play.ToFrame(100);
        Assert.Equal(1.85f, LevelController.Instance.gameScore, 3);
    }

    [Fact]
    public void TheRowHoldsWhereItWasPlacedUntilItsFirstMove()
    {
        Play.Run("", "Level_3_E");
        GameObject.Find("Items").transform.position = new Vector3(2, 0, 0);
        Play.ToFrame(30);   // the first move is at 35
        Assert.Equal(2f, X("Items"), 3);
        Play.ToFrame(240);
        Assert.Equal(-18f, X("Items"), 3);
    }

    [Fact]
    public void ASlowFrameOverTheEarlyWindowStillLetsTheCatchBeJudged()
    {
        Play.Run("", "Level_3_E");
        Play.Hitch(44 - 7, 5);   // the rabbit at 44 starts at 36.5: its early window (37.5–40.5) passes in one step
        Catch(44, 2);
        Assert.Equal(1f, LevelController.Instance.gameScore, 3);
    }

    [Fact]
    public void TutorialAddsARowEachLoopAndEndsInTheGame()
    {
        Play.StartTutorial("Level_3_ET");
        Play.Loop(25);
        for (int loop = 0; loop < 2; loop++) Play.Loop(25, () => { Catch(44, 2); Catch(58, 2); });
        Play.ToFrame(90);
        Assert.Equal(-12f, X("Items"), 3);
        Assert.True(Engine.log.Has("Error:1,Correct:0"));
        Play.FinishTutorial("Level_3_ET", "Error:1,Correct:2");
    }
}
