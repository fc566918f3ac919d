// Job 9: level 5, the bear jumps on a tap to meet candies, mushrooms and mice, then ends at the castle.
using System.Linq;
using UnityEngine;
using Xunit;

public class Level5Tests
{
    const float Best = 36;   // a tap this many frames after the item's frame is judged in its Best window (35..37)

    [Theory]
    [InlineData("Level_5_E")]
    [InlineData("Level_5_H")]
    public void EveryItemMetBestScoresOneAndNoTapsDieAtTheFirstMouse(string scene)
    {
        var disc = Play.Disc(scene);
        Play.Run("", scene);
        foreach (var e in disc) Play.TapAt(e.frame + Best);
        Assert.Equal(1f, Play.Result(scene), 3);
        var log = Engine.log.ToArray();
        Assert.Equal(disc.Count(e => e.type == 0), log.Count("PlayOneShot candy"));
        Assert.Equal(disc.Count(e => e.type == 1), log.Count("PlayOneShot mouse"));
        Assert.Equal(disc.Count(e => e.type == 2), log.Count("PlayOneShot mushroom"));
        Assert.Equal(1, log.Count("Bear: JumpMushroom"));                  // small to big once
        Assert.Equal(4, log.Count("Bear: FinalJumpBig_"));
        Assert.True(log.Index("Bear: DropBig") < log.Index("EndAction: End"));
        Assert.False(log.Has("Bear: Dead"));

        log = Play.Run("", scene);
        Assert.Equal(0f, Play.Result(scene));
        log = Engine.log.ToArray();
        Assert.True(log.Index("Play gameover") < log.Index("Animator.Play Bear: Dead"));
        Assert.Equal(1, log.Count("Bear: Dead"));
        Assert.False(log.Has("EndAction: End"));
    }

    [Fact]
    public void EarlyNormalAndMissedItemsShrinkThenKillTheBear()
    {
        Play.Run("", "Level_5_E");
        Play.TapAt(60 + Best - 4);       // early on a candy: wrong, a plain jump
        Play.TapAt(90 + Best - 2);       // normal on the second candy: 0.85; the third passes untapped
        Play.TapAt(130 + Best);          // mushroom: big
        // the mouse at 180 passes untapped: the big bear only shrinks
        Play.TapAt(260 + Best - 4);      // early on a mouse: the small bear dies
        Assert.Equal(0.185f, Play.Result("Level_5_E"), 3);
        var log = Engine.log.ToArray();
        Assert.Equal(2, log.Count("PlayOneShot jump"));               // the two wrong taps
        int shrink = System.Array.FindLastIndex(log, l => l.Contains("Bear: RunSmall"));   // the missed mouse
        Assert.True(log.Index("Bear: JumpMushroom") < shrink && shrink < log.Index("Bear: Dead"));
        Assert.Contains(Object.FindObjectsOfType<Level5Item>(), i => i.GetComponent<SpriteRenderer>().sprite.name == "MouseHappy");
    }

    [Fact]
    public void ASlowFrameOverTheEarlyWindowStillLetsTheItemBeMet()
    {
        // The first candy's early window (90–92) passes in one step.
        Assert.Equal(1f, Play.ScoreAfterHitch("Level_5_E", 60 + 30, 60 + Best), 3);
    }

    [Fact]
    public void TutorialDeathPromptsThenLoopsEndInTheGame()
    {
        Play.StartTutorial("Level_5_ET");
        Play.Until(() => Engine.log.Has("Supplementary Prompt"), 20);   // no taps: the mouse kills the bear
        Player.Script(new[] { "wait 0.5", "tap" });
        for (int loop = 0; loop < 2; loop++) Play.Loop(60, () => { foreach (var e in Play.Disc("Level_5_ET")) Play.TapAt(e.frame + Best); });
        Play.FinishTutorial("Level_5_ET", "Error:1,Correct:2");
    }

    [Fact]
    public void TheItemsMoveOnWithoutFallingBehindTheMusic()
    {
        Play.Run("", "Level_5_E");
        Play.Hitch(29, 1.5f);   // one step passes the items' step at frame 30 before their first step has ended
        Play.ToFrame(100);
        var c = Level5Controller.Instance;
        // A steady moveLengthFrame a frame of the music, from 0 at frame 0, step after step.
        Assert.Equal(-c.moveLengthFrame * c.GetCurrentTimeSamples() / c.GetTimeSamples4Frame(1), GameObject.Find("Items").transform.position.x, 3);
    }
}
