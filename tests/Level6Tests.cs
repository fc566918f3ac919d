// Job 10: level 6, the teaching rabbit shows the steps and the player's taps copy them.
using System.Linq;
using UnityEngine;
using Xunit;

public class Level6Tests
{
    // Input windows from the set-up: best from 1.5 frames before the beat, so a tap one frame after it is best.
    static float[] Beats(string scene) => Play.Disc(scene).Where(e => e.type >= 4).Select(e => e.frame).ToArray();

    [Theory]
    [InlineData("Level_6_E")]
    [InlineData("Level_6_H")]
    public void TeacherShowsTheStepsAndEveryBestTapScoresOneNoTapsZero(string scene)
    {
        var disc = Play.Disc(scene);
        Play.Run("", scene);
        foreach (var f in Beats(scene)) Play.TapAt(f + 1);
        Assert.Equal(1f, Play.Result(scene), 3);
        var log = Engine.log.ToArray();
        Assert.True(log.Has("Total Score : " + Beats(scene).Length + ", Your Score : " + Beats(scene).Length));
        Assert.Equal(disc.Count(e => e.type < 4), log.Count("Animator.Play TeachRabbit: "));
        Assert.Equal(Beats(scene).Length, log.Count("MouseClickEffect(Clone): Best"));
        // Each group's last step on the beat grows a mushroom and shows the happy face.
        Assert.Equal(disc.Count(e => e.type is 4 or 6 or 8 or 12), log.Count("Animator.Play Mushroom: Mushroom"));
        Assert.Equal("RabbitHappy", Play.Find<SpriteRenderer>("RabbitHead").sprite.name);

        Play.Run("", scene);
        Assert.Equal(0f, Play.Result(scene));
        Assert.Equal(Beats(scene).Length, Engine.log.Count(l => l.EndsWith("No input")));
    }

    [Fact]
    public void ASlowFrameOverTheEarlyWindowStillLetsTheStepBeJudged()
    {
        Play.ScoreAfterHitch("Level_6_E", 54, 60 + 1);   // the step on 60 starts at 52.5: its early window (54.5–56.5) passes in one step
        Assert.Equal(1, Engine.log.Count(l => l.EndsWith("MouseClickEffect(Clone): Best")));
    }

    [Fact]
    public void TutorialLoopsEndInTheGame()
    {
        Play.StartTutorial("Level_6_ET");
        for (int loop = 0; loop < 2; loop++) Play.Loop(50, () => { foreach (var f in Beats("Level_6_ET")) Play.TapAt(f + 1); });
        Play.FinishTutorial("Level_6_ET", "Error:0,Correct:2");
    }
}
