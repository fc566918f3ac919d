// The part that every level scene shares: the camera with the tap effect, the level's music as the
// AudioSources LevelController reads, the disc data, and the game canvas with the game, pause,
// quit, result and tutorial panels and the black mask. A level's set-up adds its own objects.
using System;
using System.Linq;
using DRADELIX;
using UnityEngine;
using UnityEngine.EventSystems;
using static Kit;

/// <summary>What a level scene says about itself; the rest of the shared part follows from it.</summary>
public class LevelSpec
{
    public string scene;               // "Level_0_E", tutorial "Level_0_ET"
    public float lengthFrames;         // the music's length in frames (the clip loops)
    public float stopInputFrame;
    public bool haveTeach = true;      // isHaveTeachLevel: the pause panel's tutorial button
    public float preludeFrames;        // tutorials: the loop starts after the prelude
    public string[] teachTexts = { "Teach_Info_1", "Teach_Info_2" };
    public bool Teaching => scene.EndsWith("T");
}

public static class LevelKit
{
    /// <summary>Builds the shared part and the controller T on "LevelController"; set fills the level's own fields.</summary>
    public static void Level<T>(LevelSpec spec, Action<T> set) where T : LevelController
    {
        var camera = MainCamera();
        var clickEffect = Engine.Asset(Obj("MouseClickEffect"));
        clickEffect.Anim(State("Best", 0.5f), State("Normal", 0.5f), State("Wrong", 0.5f));
        var mouse = camera.gameObject.Add<MouseClick>(m => m.mouseClickObj = clickEffect);

        var controllerObj = Obj("LevelController");
        var music = Clip(spec.scene.TrimEnd('T'), spec.lengthFrames / 30);
        var bgm = controllerObj.Audio(music, true);
        var effect = Obj("DiscEffect", controllerObj).Audio(music, true);
        var controller = controllerObj.Add<T>(c =>
        {
            c.discBGMSound = bgm; c.discEffectSound = effect;
            c.discHz = Hz; c.discLengthFrames = spec.lengthFrames; c.fps = 30;
            c.discTxt = Data("Discs/" + spec.scene);
            c.stopInputFrame = spec.stopInputFrame > 0 ? spec.stopInputFrame : spec.lengthFrames;
            c.isTeachingScene = spec.Teaching;
            c.skipSceneName = spec.Teaching ? spec.scene.TrimEnd('T') : "";
            c.teachCurrentLoopCount = 2; c.showPromptErrorCount = 2;
            c.preludeFramesCount = spec.preludeFrames;
            c.isHaveTeachLevel = spec.haveTeach;
            c.overShowSprites = new[] { "Good", "Normal", "Bad" }.Select(s => Sprite("Over" + s)).ToArray();
            c.mouse = mouse;
        });
        set(controller);
        Canvas(spec);
    }

    static void Canvas(LevelSpec spec)
    {
        var canvas = Kit.Canvas();
        var game = canvas.Add<UI_GameCanvas>();
        canvas.Add<LocalizedFont>();   // the tutorial dialogs and the loop count get the language's font

        var gameObj = UI("GamePanel", canvas, 0, 0, Screen.width, Screen.height, false);
        game.gamePanel = gameObj.Add<UI_GamePanel>();
        Btn("PauseButton", gameObj, -600, 320, game.gamePanel.OnPauseClick, 80, 80);

        game.teachingPanel = TeachingPanel(canvas, spec);

        var pauseObj = Img("PausePanel", canvas, 0, 0, Screen.width, Screen.height, false).gameObject;
        var pause = game.pausePanel = pauseObj.Add<UI_PausePanel>();
        pause.tutcrialBtnEN = Btn("PauseTutorialEN", pauseObj, -300, 0, pause.OnTutcrialClick);
        pause.tutcrialBtnCN = Btn("PauseTutorialCN", pauseObj, -300, -80, pause.OnTutcrialClick);
        pauseObj.Localize(pause.tutcrialBtnEN, pause.tutcrialBtnCN);
        Btn("PauseReplay", pauseObj, -100, 0, pause.OnReplayClick);
        Btn("PauseQuit", pauseObj, 100, 0, pause.OnQuitClick);
        Btn("PauseContinue", pauseObj, 300, 0, pause.OnCancelClick);

        game.quitPanel = QuitPanel(canvas);

        var overObj = Img("OverPanel", canvas, 0, 0, Screen.width, Screen.height, false).gameObject;
        game.overPanel = overObj.Add<UI_OverPanel>(o =>
        {
            o.scoreImg = Img("OverScore", overObj, 0, 150, 400, 40, raycast: false);
            o.showImg = Img("OverGrade", overObj, 0, 20, 200, 200, raycast: false);
            o.showImageAnim = o.showImg.gameObject.Anim(State("Show", 0.5f));
            var bottom = UI("OverBottom", overObj, 0, -250, 600, 100);
            o.bottomAnim = bottom.Anim(State("Show", 0.5f));
            o.bgmSource = overObj.Audio(); o.soundSource = Obj("OverSound", overObj).Audio();
            o.bgmClip = new[] { "Good", "Normal", "Bad" }.Select(s => Clip("over" + s)).ToArray();
            o.addScoreClip = Clip("addScore", 0.1f); o.showImageClip = Clip("showGrade");
            Btn("OverHome", bottom, -200, 0, o.OnHomeClick);
            Btn("OverReplay", bottom, 0, 0, o.OnReplayClick);
            Btn("OverShare", bottom, 200, 0, o.OnShareClick);
        });

        game.backMask = Mask(canvas);
    }

    /// <summary>Dialogs that advance on a tap anywhere (the teaching images cover the screen), the dots, skip and back.</summary>
    static UI_TeachingPanel TeachingPanel(GameObject canvas, LevelSpec spec)
    {
        var panelObj = UI("TeachingPanel", canvas, 0, 0, Screen.width, Screen.height, false);
        var panel = panelObj.Add<UI_TeachingPanel>();
        panel.teachingBGImg = Img("TeachBG", panelObj, 0, 0, Screen.width, Screen.height);
        panel.teachingPointImg = Img("TeachPoint", panelObj, 0, 0, Screen.width, Screen.height);
        panel.teachingPointImg.gameObject.Add<EventTrigger>(t => t.pointerDown = panel.OnTeachPointDown);
        panel.dialogs = Enumerable.Range(0, 2).Select(i =>
        {
            var d = Img("Dialog" + i, panelObj, i == 0 ? -250 : 250, 200, 450, 150, false, false).gameObject;
            return new UI_TeachingPanel.Dialog { dialogObj = d, dialogTxt = Txt("DialogText" + i, d) };
        }).ToArray();
        panel.textLevel = spec.teachTexts;
        panel.levelUseDialogIndexs = spec.teachTexts.Select((_, i) => i % 2).ToArray();
        panel.textFail = "Teach_Fail"; panel.textPrompt = "Teach_Prompt"; panel.failPromptUseDialogIndex = 0;
        panel.textPass = "Teach_Pass"; panel.textFinish = "Teach_Finish"; panel.passFinishUseDialogIndex = 1;
        panel.textSupplementaryPrompt = "Teach_Supplementary"; panel.supplementaryPromptDialogIndex = 0;
        panel.timeToGoTxt = Txt("TimeToGo", panelObj, 0, 320);
        panel.bgmSource = panelObj.Audio(); panel.soundSource = Obj("TeachSound", panelObj).Audio();
        panel.teachingPassClip = Clip("teachingPass");
        var dots = UI("TeachDots", panelObj, 0, -250, 600, 40, false);
        panel.discDot = dots.Add<TeachingDot>(d =>
        {
            d.discDotsShow = Img("DotsShow", dots, 0, 0, 40, 40, raycast: false).transform;
            d.discDotsMove = Img("DotsMove", dots, 0, 0, 40, 40, false, false).transform;
            d.discDotStartX = -300; d.discDotEndX = 300;
            d.allFrameCount = spec.lengthFrames;
        });
        panel.promptNoClickRenderer = Sr("PromptNoClick", null, 0, 0);
        Btn("TeachSkip", panelObj, 600, 320, panel.OnSkipClick, 100, 60);
        Btn("TeachBack", panelObj, -600, 320, panel.OnBackClick, 100, 60);
        return panel;
    }
}
