// Job 12: level 8, the rabbit shoots insects: taps for small ones, holds for middle and big ones.
using System.Linq;
using DRADELIX;
using UnityEngine;
using Xunit;

public class Level8Tests
{
    // The set-up's windows from the spawn frame: best 15–18, a hold released best at 30.
    static (float frame, int type)[] Insects(string scene) => Play.Disc(scene).Where(e => e.type <= 2).ToArray();
    internal static void Perfect(string scene)
    {
        foreach (var (frame, type) in Insects(scene))
            if (type == 0) Play.TapAt(frame + 16);
            else { Play.At(frame + 16, true); Play.At(frame + 30, false); }
    }

    [Theory]
    [InlineData("Level_8_E", "RabbitRight")]
    [InlineData("Level_8_H", "RabbitMove")]
    public void EveryInsectShotBestScoresOneAndNoInputZero(string scene, string pose)
    {
        int n = Insects(scene).Length, holds = Insects(scene).Count(e => e.type > 0);
        Play.Run("", scene);
        Perfect(scene);
        Assert.Equal(1f, Play.Result(scene), 3);
        var log = Engine.log.ToArray();
        Assert.True(log.Has("Total Score : " + n + ", Your Score : " + n));
        Assert.Equal(n, log.Count("Animator.Play MosquitoDead(Clone): Dead"));
        Assert.Equal(holds, log.Count("LevelUp false"));
        Assert.True(log.Has("Animator.Play " + pose + ": Shoot") && log.Has("GunRabbit: ShootFinish") && log.Has("GunRabbit: ShowLeft"));
        Assert.True(log.Has("SetActive RabbitCross true") && log.Has("SetActive Change5BG true") && log.Has("SetActive Background7 true"));
        Assert.True(log.Has("PlayOneShot gunShoot (") && !log.Has("gunShootWrong") && !log.Has("Exception"));
        Assert.Equal(new Color(0, 1, 0, 1), Play.Find<SpriteRenderer>("GunShoot").color);

        Play.Run("", scene);
        Assert.Equal(0f, Play.Result(scene));
        log = Engine.log.ToArray();
        Assert.Equal(holds, log.Count("LevelUp: LevelUp"));
        Assert.False(log.Has("Exception") || log.Has("Dead(Clone)") || log.Has("Hurt(Clone)"));
    }

    [Fact]
    public void MissedGunShotsHurtWindowHipAndFaceAndAWrongPressSendsTheInsectAway()
    {
        Play.Run("", "Level_8_E");
        Play.TapAt(30 + 9);                              // early on the first small insect: wrong, no score
        Play.ToFrame(30 + 15);
        Assert.True(GameObject.Find("MosquitoSmall1(Clone)").transform.position.x < -2);   // it leaves 4 frames after the press
        Play.At(216, true); Play.At(220, false);         // gun released early on the window background
        Play.At(476, true); Play.At(478, false);         // on the bear's hip
        Play.TapAt(670);                                 // on the bear's face: it closes its eye again
        Play.TapAt(740);                                 // after the last event it does not
        Assert.Equal(0f, Play.Result("Level_8_E"));
        var log = Engine.log.ToArray();
        Assert.Equal(1, log.Count("PlayOneShot shootGlass ("));
        Assert.True(log.Has("Debug.Log bear hip") && log.Has("Animator.Play MouseClickEffect(Clone): Wrong"));
        Assert.Equal(3, log.Count("Animator.Play Smoke: Smoke"));
        Assert.Equal(2, log.Count("SetActive BearFaceBubble false"));
        Assert.Equal(1, log.Count("SetActive BearFaceBubble true"));
    }

    [Fact]
    public void TheLeftCloudBlanksOnlyWhereItNowCoversTheRightOne()
    {
        Play.Run("", "Level_8_E");
        var cloud = Object.FindObjectsOfType<Level8Cloud>().Single();
        Texture2D Texture(int opaqueColumns)
        {
            var t = new Texture2D(100, 100);
            for (int i = 0; i < 10000; i++) if (i % 100 < opaqueColumns) t.SetPixel(i % 100, i / 100, Color.white);
            return t;
        }
        Sprite Of(Texture2D t) => Sprite.Create(t, new Rect(0, 0, 100, 100), new Vector2(0, 0));
        cloud.leftSR.sprite = Of(Texture(50));                // the left cloud's left half is opaque
        cloud.rightSR.sprite = Of(Texture(100));
        cloud.rightDefaultTx = Texture(100);
        float Alpha(int x) => cloud.rightSR.sprite.texture.GetPixels()[50 * 100 + x].a;
        int Moves() => Engine.log.Count(l => l.EndsWith("Debug.Log Move"));

        cloud.rightTF.position = new Vector3(-0.3f, 2, 0);    // the right cloud left of the origin
        Play.Until(() => Moves() == 1, 5);
        Assert.False(Engine.log.Has("Exception"));
        Assert.Equal(0, Alpha(75));                           // with the left cloud at -2, columns 30–79 lie under it
        cloud.rightTF.position = new Vector3(0, 2, 0);
        cloud.leftTF.position = new Vector3(0.2f, 2, 0);      // now columns 20–69 lie under it
        Play.Until(() => Moves() == 2, 5);
        Assert.Equal(1, Alpha(75));
        Assert.Equal(0, Alpha(30));
    }

    [Fact]
    public void ASlowFrameOverTheEarlyWindowStillLetsTheInsectBeShot()
    {
        // The first small insect's early window (38–41) passes in one step.
        Assert.Equal(1f, Play.ScoreAfterHitch("Level_8_E", 30 + 8, 30 + 16), 3);
    }

    [Fact]
    public void EasyPassedGoesToFinalOnceFromHome()
    {
        foreach (var next in new[] { "Final", "Home" })
        {
            Play.Run("", "Level_8_E", keepPrefs: next == "Home");
            Perfect("Level_8_E");
            Play.Until(() => Engine.log.Has("OverBottom: Show"), 60);
            Player.Script(new[] { "click OverHome", "wait 2" });
            Assert.Equal(next, SceneController.Instance.GetCurrentSceneName());
        }
    }

    [Fact]
    public void TutorialLoopsEndInTheGame()
    {
        Play.StartTutorial("Level_8_ET");
        for (int loop = 0; loop < 2; loop++) Play.Loop(50, () => { foreach (var e in Insects("Level_8_ET")) Play.TapAt(e.frame + 16); });
        Assert.True(Engine.log.Has("SetActive TeachPrompt false"));
        Play.FinishTutorial("Level_8_ET", "Error:0,Correct:2");
    }
}
