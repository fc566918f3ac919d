// Jobs 1, 2, 16 (home), 18–21: the scenes around the levels, played from the player.
using System;
using System.IO;
using DRADELIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LogoLoadsHomeThroughItsAnimationEvent()
    {
        var log = Play.Run("wait 3");
        Assert.True(log.Index("LoadScene Logo") < log.Index("LoadScene Home"));
        Assert.Equal("Home", SceneController.Instance.GetCurrentSceneName());
        Assert.True(GameObject.Find("MenuPanel").activeInHierarchy);
    }

    [Fact]
    public void HomePanelsOpenAndCloseBehindTheMask()
    {
        var log = Play.Run("wait 3\nclick MapButton\nwait 1\nclick MapClose\nwait 1\nclick AboutButton\nwait 1\nclick AboutClose\nwait 1\nclick ShopButton\nwait 1");
        Assert.True(log.Index("SetActive MapPanel true") > log.Index("Click MapButton"));
        Assert.True(log.Index("SetActive MenuPanel true") > log.Index("SetActive MapPanel false"));
        Assert.True(log.Has("SetActive AboutPanel false"));
        Assert.True(GameObject.Find("ShopPanel").activeSelf);
        Assert.False(Play.Active("MenuPanel"));
        Assert.True(log.Count("Animator.Play BlackMask: Show") >= 5);
    }

    [Fact]
    public void IdleActionsFollowTheMusicAndTheBearBlinks()
    {
        var log = Play.Run("wait 2.2");
        var rabbit = Play.Find<SpriteRenderer>("HomeRabbitLeft");
        var bear = GameObject.Find("HomeBear").transform;
        Assert.Equal("HomeRabbitLeftIdle3", rabbit.sprite.name);
        Assert.Equal(5f, bear.localEulerAngles.z, 2);
        // Frame 60 of the home music turns the bear the other way.
        Player.Wait(2f);
        Assert.Equal(355f, bear.localEulerAngles.z, 2);
        // At 3 s a rabbit shows and the bear's eye animation opens, then closes, its eyes.
        Player.Wait(4f);
        log = Engine.log.ToArray();
        Assert.True(log.Index("Animator.Play HomeBear: Idle") > log.Index("Animator.Play BearEye: Start"));
        Assert.True(log.Has("PlayOneShot bear"));
        Assert.True(log.Index("Animator.Play BearEye: Idle") > log.Index("PlayOneShot bear"));
        // The rabbit shown at 3 s plays its clip and hides at its end, before the next pick at 13 s.
        Assert.True(log.Index("Animator.Play MenuRabbit") > log.Index("Animator.Play BearEye: Start"));
        Assert.All(new[] { 0, 1, 2 }, i => Assert.Null(GameObject.Find("MenuRabbit" + i)));
        // The music's second loop (from 8 s) plays again and turns the bear again.
        Player.Wait(2f);
        Assert.Equal(2, Engine.log.Count("Play home (HomeMusicFX)"));
        Assert.Equal(5f, bear.localEulerAngles.z, 2);
        Player.Wait(2f);
        Assert.Equal(355f, bear.localEulerAngles.z, 2);
        // The next rabbit shown plays its clip from the start again, and hides again.
        Player.Wait(4f);
        Assert.Equal(2, Engine.log.Count("Animator.Play MenuRabbit"));
        Assert.All(new[] { 0, 1, 2 }, i => Assert.Null(GameObject.Find("MenuRabbit" + i)));
    }

    [Fact]
    public void AudioSettingsAreSavedAppliedAndReadBack()
    {
        // The mixer's values are decibels: 0 plays at full volume, -80 is silent.
        var log = Play.Run("wait 3\nclick MusicButton\nquit");
        Assert.True(log.Has("AudioMixer BG = -80"));
        Assert.Equal(-1, PlayerPrefs.GetInt("AUDIO_MUSIC_STATE", 1));
        log = Play.Run("wait 1", keepPrefs: true);
        Assert.True(log.Has("AudioMixer BG = -80"));
        Assert.True(log.Has("AudioMixer FX = 0"));
        Assert.False(AudioController.Instance.IsMusicPlay());
    }

    [Fact]
    public void LanguageChoosesTextsFontsAndObjects()
    {
        var lang = Environment.GetEnvironmentVariable("LANG");
        try
        {
            Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
            Play.Run("wait 3");
            Assert.True(Play.Active("TitleCN"));
            Assert.False(Play.Active("TitleEN"));
            Assert.Equal("CnFont", Play.Find<Text>("TitleCN").font.name);
            Assert.Equal("现在来玩真正的歌曲吧。", LocalizationManager.instance.GetLocalizedValue("Teach_Finish"));
            OneOfEachPair("CN", "EN", "CnFont");
            Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            Play.Run("wait 3");
            Assert.True(Play.Active("TitleEN"));
            Assert.Equal("EnFont", Play.Find<Text>("TitleEN").font.name);
            Assert.Equal("Now let's play the real song.", LocalizationManager.instance.GetLocalizedValue("Teach_Finish"));
            OneOfEachPair("EN", "CN", "EnFont");
        }
        finally { Environment.SetEnvironmentVariable("LANG", lang); }
    }

    // The map's lock images and the pause panel's tutorial buttons show one language; the level canvas's texts take its font.
    static void OneOfEachPair(string on, string off, string font)
    {
        Player.Script(new[] { "click MapButton", "wait 1" });
        Assert.True(Play.Active("LockEasy" + on + "1") && Play.Active("LockHard" + on + "1"));
        Assert.True(!Play.Active("LockEasy" + off + "1") && !Play.Active("LockHard" + off + "1"));
        Play.Run("wait 2\nclick PauseButton", "Level_0_E");
        Assert.True(Play.Active("PauseTutorial" + on) && !Play.Active("PauseTutorial" + off));
        var teach = UI_GameCanvas.Instance.teachingPanel;
        Assert.All(new[] { teach.timeToGoTxt, teach.dialogs[1].dialogTxt }, t => Assert.Equal(font, t.font?.name));
    }

    [Fact]
    public void FinalFromAboutPlaysItsFramesAndGoesBack()
    {
        var log = Play.Run("wait 3\nclick AboutButton\nwait 1\nclick AboutFinal\nwait 2\nclick FinalBack\nwait 2");
        Assert.True(log.Index("SetActive FinalShot0 true") > log.Index("LoadScene Final"));
        Assert.True(log.Index("LoadScene Loading") > log.Index("Click FinalBack"));
        Assert.Equal("Home", SceneController.Instance.GetCurrentSceneName());
        Assert.True(GameObject.Find("AboutPanel").activeSelf);
        // Played to its end, the ending goes home by itself and hides its back button when not
        // reached from About. The back key's quit panel pauses its music and shots until cancelled.
        log = Play.Run("wait 2\nback\nwait 5\nclick QuitCancel\nwait 21", "Final");
        Assert.True(log.Index("SetActive FinalShot1 true") > log.Index("Click QuitCancel"));
        Assert.True(log.Has("SetActive FinalBack false"));
        Assert.True(log.Index("SetActive FinalShot3 true") < log.Index("LoadScene Home"));
    }

    [Fact]
    public void ExpansionCheckWaitsForTheObbThenLoadsItsScene()
    {
        var log = Play.Run("wait 2", "DownLoadObb");
        Assert.False(log.Has("LoadScene Home"));
        var folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            Environment.SetEnvironmentVariable("OBB_FOLDER", folder);
            log = Play.Run("wait 2", "DownLoadObb");
            Assert.False(log.Has("LoadScene Home"));
            File.WriteAllText(Path.Combine(folder, "main.1.com.game.obb"), "obb");
            Player.Wait(1);
            Assert.True(Engine.log.Has("LoadScene Home"));
        }
        finally { Environment.SetEnvironmentVariable("OBB_FOLDER", null); }
    }

    [Fact]
    public void BackKeyOpensTheQuitPanelThatPausesCancelsOrQuits()
    {
        var log = Play.Run("wait 3\nback");
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameObject.Find("QuitPanel").activeSelf);
        log = Play.Run("wait 3\nback\nclick QuitCancel\nwait 1\nback\nclick QuitOk\nwait 5");
        Assert.Equal(1, log.Count("Application.Quit"));
        Assert.True(log.Index("SetActive QuitPanel false") < log.Index("Application.Quit"));
        Assert.False(log.Has("> wait 5"));
    }
}
