// Job 8: level 4, mushrooms tapped on the beat while the bear walks across; wood is spared.
using System.Linq;
using UnityEngine;
using Xunit;

public class Level4Tests
{
    const float Best = 50;   // a tap this many frames after the mushroom's frame is judged in its Best window (49..51)

    static (float frame, int type, int point)[] Disc(string scene) =>
        Play.Rows(scene).Select(p => (p[0], (int)p[1], (int)p[2])).ToArray();

    // A big mushroom (point ≥ 9) takes a second tap two 3-frame steps after Best - 1, read from the
    // clock's samples (which run a frame ahead of the frames TapAt waits for).
    static float[] TapFrames(string scene) =>
        Disc(scene).Where(e => e.type == 0).SelectMany(e => e.point < 9 ? new[] { e.frame + Best } : new[] { e.frame + Best, e.frame + Best + 4 }).ToArray();

    [Theory]
    [InlineData("Level_4_E")]
    [InlineData("Level_4_H")]
    public void EveryMushroomTappedBestScoresOneAndNoTapsZero(string scene)
    {
        Play.Run("", scene);
        var disc = Disc(scene);
        foreach (var f in TapFrames(scene)) Play.TapAt(f);
        Assert.Equal(1f, Play.Result(scene), 3);
        var log = Engine.log.ToArray();
        Assert.Equal(disc.Count(e => e.type < 2), log.Count("(Clone): Show"));
        Assert.Equal(disc.Count(e => e.type == 2), log.Count("Animator.Play Bear: Jump"));
        Assert.Equal(0, log.Count("Animator.Play BearBody: Tremble"));

        Play.Run("", scene);
        Assert.Equal(0f, Play.Result(scene));
        Assert.Equal(0, Engine.log.Count("Animator.Play Hand: Pai"));
    }

    [Fact]
    public void EarlyEmptyNormalAndWoodTapsAreJudgedAndTheBearWalksItsSection()
    {
        Play.Run("", "Level_4_E");
        var bear = Play.Find<Level4Bear>("Bear");
        Play.TapAt(2 + Best - 4);      // early on the first mushroom: wrong, and it leaves the check list
        Play.TapAt(2 + Best);          // nothing left: the bear taps the air
        Play.TapAt(14 + Best - 2);     // normal: 0.85, the mushroom flies to the basket
        Play.TapAt(26 + Best);         // wood in its window: wrong, the bear trembles
        Play.TapAt(38 + Best);         // ignored while the bear trembles
        Play.ToFrame(97);
        Assert.Equal(4f, bear.transform.position.x, 3);                   // walked 49 frames to the right jump point
        Play.ToFrame(100);
        var log = Engine.log.ToArray();
        Assert.Equal(0.85f, LevelController.Instance.gameScore, 3);
        Assert.Equal(2, log.Count("MouseClickEffect(Clone): Wrong"));
        Assert.Equal(3, log.Count("Play nullPai (NullPai)"));
        Assert.Equal(4, log.Count("Animator.Play Hand: Pai"));
        Assert.True(log.Index("BearBody: Tremble") < log.Index("SetActive WrongBear true"));
        Assert.True(log.Index("SetActive WrongBear true") < log.Index("SetActive WrongBear false"));   // the section's stop ends it
        Assert.True(log.Has("Animator.Play BearBody: Idle"));
    }

    [Fact]
    public void ABigMushroomMissedFirstAndThenTappedWellIsDone()
    {
        Play.Run("", "Level_4_E");
        Play.TapAt(38 + Best - 4);     // the big mushroom at 38, early: wrong, it is not split
        Play.At(38 + Best + 4, true);  // its second tap, before Late at 93: 1; it splits and takes no more input
        Assert.Equal(1f, LevelController.Instance.gameScore, 3);
        Assert.Empty(LevelController.Instance.haveCheckObjList);
    }

    [Fact]
    public void ASlowFrameOverTheEarlyWindowStillLetsTheMushroomBeTapped()
    {
        // The first mushroom's early window (46–48) passes in one step.
        Assert.Equal(1f, Play.ScoreAfterHitch("Level_4_E", 2 + 44, 2 + Best), 3);
    }

    [Fact]
    public void TutorialLoopsEndInTheGame()
    {
        Play.StartTutorial("Level_4_ET");
        for (int loop = 0; loop < 2; loop++) Play.Loop(140, () => { foreach (var f in TapFrames("Level_4_ET")) Play.TapAt(f); });
        Play.FinishTutorial("Level_4_ET", "Error:0,Correct:2");
    }
}
