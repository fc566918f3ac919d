// Job 11: level 7, the wolves howl a call and the player's bear answers with presses and holds.
using System.Linq;
using UnityEngine;
using Xunit;

public class Level7Tests
{
    // Disc rows (frame, target, type); targets 4 and 5 are the bear's cues.
    static float[][] Cues(string scene) => Play.Rows(scene).Where(r => r[1] >= 4).ToArray();

    // Best press one frame after the cue; best release one frame before the hold ends (X2 8, X4 18,
    // X8 36, X16 72 frames); the X1 double howl is answered with two presses.
    static void Answer(float[] cue)
    {
        float x = cue[0];
        if (cue[2] == 0) { Play.TapAt(x + 1); Play.TapAt(x + 4); }
        else { Play.At(x + 1, true); Play.At(x + new[] { 0, 8, 18, 36, 72 }[(int)cue[2]] - 1, false); }
    }

    static float MaskRadiusAt(float frame)
    {
        Play.ToFrame(frame);
        return Play.Find<BlackMask>("NightMask").maskRadius;
    }

    [Theory]
    [InlineData("Level_7_E", 10, 515)]
    [InlineData("Level_7_H", 5, 435)]
    public void WolvesCallTheBearAnswersPressesAndReleasesAreScored(string scene, float maskShow, float maskHide)
    {
        var rows = Play.Rows(scene);
        Play.Run("", scene);
        // The black mask opens around the moon from its show frame and closes from its hide frame.
        Assert.Equal(1, MaskRadiusAt(maskShow - 1));
        Assert.Equal(9, MaskRadiusAt(maskShow + 25));
        foreach (var cue in Cues(scene)) Answer(cue);
        Assert.Equal(0, MaskRadiusAt(maskHide + 20));
        float score = Play.Result(scene);
        var log = Engine.log.ToArray();
        Assert.Equal(rows.Count(r => r[1] == 2) + rows.Count(r => r[1] == 2 && r[2] == 0), log.Count("Animator.Play WolfLeft: Roar"));   // X1 howls twice
        Assert.Equal(rows.Count(r => r[1] == 0), log.Count("Animator.Play Moon: "));
        Assert.Equal(rows.Count(r => r[1] == 1), log.Count("Animator.Play Rabbit") - log.Count("Animator.Play Rabbits"));
        int x1 = Cues(scene).Count(c => c[2] == 0);
        Assert.Equal(Cues(scene).Length + x1, log.Count("down score:1"));   // both presses of an X1
        Assert.Equal(Cues(scene).Count(c => c[2] > 0), log.Count("up score index:2"));
        Assert.True(log.Has("Animator.Play Bear: Rabbit"));          // the moon cue's good release wakes the rabbit
        Assert.True(log.Has("Animator.Play Bear: HappyLoop"));       // the last cue cheers in a loop
        Assert.Equal("Default", Play.Find<SpriteRenderer>("BearHappy").sortingLayerName);
        Assert.False(log.Has("Animator.Play WolfLeft: Wrong"));     // an X1 takes its second press after the first release
        Assert.Equal(1f, score, 3);

        log = Play.Run("", scene);
        Assert.Equal(0f, Play.Result(scene));
        Assert.Equal(Cues(scene).Length, Engine.log.Count(l => l.EndsWith("Animator.Play Bear: Wrong") || l.EndsWith("Bear: WrongLoop")));
    }

    [Fact]
    public void ASlowFrameOverTheEarlyWindowStillLetsTheCueBeAnswered()
    {
        Play.Run("", "Level_7_E");
        Play.Hitch(130 - 6, 5);   // the X2 cue on 130 starts at 122.5: its early window (124.5–126.5) passes in one step
        Answer(new float[] { 130, 4, 1 });
        Assert.True(Engine.log.Has("down score:1"));
    }

    [Fact]
    public void TutorialLoopsEndInTheGame()
    {
        Play.StartTutorial("Level_7_ET");
        for (int loop = 0; loop < 2; loop++) Play.Loop(50, () => { foreach (var cue in Cues("Level_7_ET")) Answer(cue); });
        // The tutorial has no last cue: every loop ends in the plain reactions, not the level's ending ones.
        Assert.Equal(4, Engine.log.Count(l => l.EndsWith("Animator.Play Bear: Happy")));
        Play.FinishTutorial("Level_7_ET", "Error:0,Correct:2");
    }
}
