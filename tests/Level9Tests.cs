// Job 13: level 9 mixes levels 0 and 8 on one song, each part scored by its own controller
// (the level 0 part is worth 5 and the level 8 part 3 in both scenes).
using System.Linq;
using UnityEngine;
using Xunit;

public class Level9Tests
{
    // The parts in their order: the opening (9), then the levels' parts with their own disc data.
    static void Perfect(string scene)
    {
        foreach (var (_, level) in Play.Disc(scene))
            if (level == 0)
                foreach (var f in Level0Tests.TapFrames(scene + "_0")) Play.TapAt(f);
            else if (level == 8) Level8Tests.Perfect(scene + "_8");
    }

    [Theory]
    [InlineData("Level_9_E", "Part9,Part0,Part8")]
    [InlineData("Level_9_H", "Part9,Part8,Part0")]
    public void PartsSwitchOnAndScoreByTheirControllersSummedOverTotalScore(string scene, string order)
    {
        Play.Run("", scene);
        Perfect(scene);
        Assert.Equal(1f, Play.Result(scene), 3);
        var log = Engine.log.ToArray();
        var on = log.Where(l => l.Contains("SetActive Part") && l.EndsWith(" true")).Select(l => l.Trim().Split(' ')).ToArray();
        Assert.Equal(order, string.Join(",", on.Select(w => w[2])));
        Assert.All(on.Zip(Play.Disc(scene)), p => Assert.InRange(float.Parse(p.First[0]) - p.Second.frame / 30, 0, 0.1f));
        Assert.True(log.Has("Total Score : 8, Your Score : 8") && !log.Has("Exception"));
        var parts = Level9Controller.Instance.frameEvents.Select(e => e.levelObj.GetComponent<LevelController>()).ToArray();
        Assert.Equal(5f, parts.OfType<Level0Controller>().Single().gameScore, 3);
        Assert.Equal(3f, parts.OfType<Level8Controller>().Single().gameScore, 3);
        Assert.Equal(Level9Controller.Instance.totalScore, parts.Where(p => p != null).Sum(p => p.GetTotalScore()));

        Play.Run("", scene);
        Assert.Equal(0f, Play.Result(scene));
    }

    [Fact]
    public void AnotherLevelAfterLevel9ScoresByItsOwnController()
    {
        Play.Run("wait 1", "Level_9_E");
        Play.Run("", "Level_8_E");
        Level8Tests.Perfect("Level_8_E");
        Assert.Equal(1f, Play.Result("Level_8_E"), 3);
    }
}
