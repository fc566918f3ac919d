// Scene set-ups of the scenes around the levels: Logo, Loading, Home (menu, map, about, shop, quit),
// Final and the Android build's first scene, DownLoadObb. Each builds what the scene file would hold.
using System.Collections.Generic;
using System.Linq;
using DRADELIX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>
    /// Each name maps to the method that builds that scene. The level scenes are added last through
    /// RegisterLevels, whose body is in Levels.cs.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Logo"] = Logo;
        Engine.scenes["Loading"] = Loading;
        Engine.scenes["Home"] = Home;
        Engine.scenes["Final"] = Final;
        Engine.scenes["DownLoadObb"] = DownLoadObb;
        Engine.scenes["Dradelix"] = Dradelix;
        RegisterLevels();
    }

    static partial void RegisterLevels();

    /// <summary>
    /// The logo's UI_Logo is pointed at Home, and its 2-second one-shot clip carries the
    /// EventCallStartScene event.
    /// </summary>
    static void Logo()
    {
        var canvas = Canvas();
        var logo = Img("Logo", canvas, 0, 0, 400, 200);
        logo.gameObject.Add<UI_Logo>(l => l.startSceneName = "Home");
        logo.gameObject.OneShot("Logo", 2f, "EventCallStartScene");
    }

    static void Loading()
    {
        var canvas = Canvas();
        Img("LoadingImage", canvas, 0, 0, 300, 100);
        canvas.Add<UI_LoadingCanvas>(l => l.backMask = Mask(canvas));
    }

    /// <summary>
    /// At 30 fps the 240-frame loop lasts 240 / 30 = 8 seconds, which is the length given to the
    /// home clip.
    /// </summary>
    const float HomeFps = 30, HomeLengthFrames = 240;

    static void Home()
    {
        MainCamera();
        // The home music drives the idle actions: one looping clip on both tracks.
        var controllerObj = Obj("HomeController");
        var music = Clip("home", HomeLengthFrames / HomeFps);
        var bg = controllerObj.Audio(music, true, true);
        var fx = Obj("HomeMusicFX", controllerObj).Audio(music, true, true);

        // Bear and rabbits of the menu, with their idle actions on the music frames.
        var bear = Sr("HomeBear", null, 0, -1);
        // There are three rabbits at x = -4 + i × 4, that is -4, 0 and 4, all at y = 1.
        var rabbits = Enumerable.Range(0, 3).Select(i => Sr("MenuRabbit" + i, null, -4 + i * 4, 1, false).gameObject).ToArray();
        // Each shown rabbit plays its clip and hides at its end.
        foreach (var r in rabbits) { r.Add<RabbitEvent>(); r.OneShot("Show", 1f, "EventRabbitHideCallback"); }
        // Only the two side rabbits' IdleActions are gathered here. They become
        // HomeController.actions.
        var idles = new List<IdleAction>();
        foreach (var r in new[] { "HomeRabbitLeft", "HomeRabbitRight" })
        {
            // The left rabbit sits at x = -5 and the right at 5, both at y = -2.
            var sr = Sr(r, null, r.EndsWith("Left") ? -5 : 5, -2);
            idles.Add(sr.gameObject.Add<IdleAction>(a =>
            {
                // endFrame is 240 - 30 = 210, which is one 30-frame interval short of the loop's
                // end.
                a.startFrame = 0; a.endFrame = HomeLengthFrames - 30; a.loopIntervalFrame = 30;
                a.actionRenderer = sr; a.idleSprites = Sprites(r + "Idle", 4);
                // In array order the y scale goes 0.9, then 1.1, then back to 1. The x and z
                // scales stay at 1.
                a.actionScalseTF = sr.transform; a.idleScales = new[] { new Vector3(1, 0.9f, 1), new Vector3(1, 1.1f, 1), Vector3.one };
            }));
        }
        var bearAction = bear.gameObject.Add<HomeBearAction>(b =>
        {
            b.bearTF = bear.transform;
            // Four bear events sit 60 frames apart (0, 60, 120 and 180) across the 240-frame loop.
            // At 30 fps that is one every 2 seconds.
            b.frameEvents = new[] { 0f, 60, 120, 180 }.Select(f => new HomeBearAction.FrameEvent { frame = f }).ToArray();
            b.rotates = new[] { 5f, -5f };
        });
        controllerObj.Add<HomeController>(h =>
        {
            h.discBGMSound = bg; h.discEffectSound = fx;
            h.discHz = Hz; h.discLengthFrames = HomeLengthFrames; h.fps = (int)HomeFps;
            // The music restarts when it wraps past the prelude: one frame, as the wrap never lands on 0.
            h.isTeachingScene = true; h.preludeFramesCount = 1;
            h.actions = idles.ToArray(); h.bearAction = bearAction;
        });

        var canvas = Canvas();
        // UI_HomeCanvas is added first so that its click handlers can be bound to buttons. Its
        // panel fields are filled at the end, once every panel exists.
        var home = canvas.Add<UI_HomeCanvas>();

        // Menu
        var menuObj = UI("MenuPanel", canvas, 0, 0, Screen.width, Screen.height);
        var eyeObj = Img("BearEye", menuObj, 0, 150, 120, 60, raycast: false).gameObject;
        // The eye's Start state lasts 3 seconds, with the open-eye event at 1 second and the
        // close-eye event at 2.5 seconds. Idle is the second state.
        var eyeAnim = eyeObj.Anim(State("Start", 3f, (1f, "EventBearOpenEyeCallback"), (2.5f, "EventBearCloseEyeCallback")), State("Idle", 1f));
        eyeObj.Add<BearEayEvent>();
        var bearAnim = bear.gameObject.Anim(State("Start", 1f), State("Idle", 1f));
        var menu = menuObj.Add<UI_MenuPanel>(m =>
        {
            m.rabbitObjs = rabbits; m.bearTF = bear.transform; m.bearAnim = bearAnim; m.bearEyeAnim = eyeAnim;
            m.bearEyeSprites = Sprites("BearEye", 3); m.bearEyeImg = eyeObj.GetComponent<Image>();
            m.bearOpenEye = Img("BearOpenEye", menuObj, 0, 150, 120, 60, false, false).gameObject;
            m.audioSource = menuObj.Audio(); m.bearClip = Clip("bear");
        });
        // The four bottom buttons sit 200 apart, at x = -300, -100, 100 and 300, with y = -250.
        Btn("MapButton", menuObj, -300, -250, home.OnOpenMapClick);
        Btn("AboutButton", menuObj, -100, -250, home.OnOpenAboutusClick);
        var shopBtn = Btn("ShopButton", menuObj, 100, -250, home.OnOpenShopClick);
        Btn("AchievementButton", menuObj, 300, -250, home.OnOpenAchievementClick);
        // Each toggle reads the current state and sets the opposite, so one button turns it both
        // off and on.
        Btn("MusicButton", menuObj, 500, 300, () => AudioController.Instance.SetMusicState(!AudioController.Instance.IsMusicPlay()));
        Btn("SoundButton", menuObj, 600, 300, () => AudioController.Instance.SetSoundState(!AudioController.Instance.IsSoundPlay()));
        Localized(menuObj, "Title", 0, 300);

        // The map is built before the about and shop panels. Its close button and purchase button
        // use the home canvas passed in.
        var map = Map(canvas, home);

        var about = Img("AboutPanel", canvas, 0, 0, Screen.width, Screen.height, false).gameObject;
        var aboutPanel = about.Add<UI_AboutusPanel>();
        Btn("AboutFinal", about, 0, 0, aboutPanel.OnAboutClick);
        // Closing passes the panel's object to the home canvas, as the shop and map close buttons
        // also do.
        Btn("AboutClose", about, 600, 320, () => home.OnClosePanelClick(about));

        var shop = Img("ShopPanel", canvas, 0, 0, Screen.width, Screen.height, false).gameObject;
        var shopPanel = shop.Add<UI_ShopPanel>(s =>
        {
            s.audioSource = shop.Audio(); s.buySuccessClip = Clip("buySuccess");
            s.buyFinishObj = Img("ShopBuyFinish", shop, 0, 150, 300, 80, false, false).gameObject;
            s.buyPromptObj = Img("ShopBuyPrompt", shop, 0, 150, 300, 80, raycast: false).gameObject;
            // "Purchase to unlock" is the buy button: it goes once the levels are bought.
            s.pruchaseToUnlockObj = Btn("ShopBuy", shop, -150, -150, s.OnIAPUnlock4To9Click).gameObject;
        });
        Btn("ShopRestore", shop, 150, -150, shopPanel.OnIAPRestoreClick);
        Btn("ShopClose", shop, 600, 320, () => home.OnClosePanelClick(shop));

        // home is wired here, after the menu, map, about and shop panels exist. The quit panel is
        // built last.
        home.backMask = Mask(canvas);
        home.menuPanel = menu; home.shopPanel = shopPanel; home.shopBtnObj = shopBtn.gameObject;
        home.aboutusPanel = about; home.mapPanel = map;
        home.quitPanel = QuitPanel(canvas);
    }

    /// <summary>A text in each language, switched by LocalizedObject, under a LocalizedFont.</summary>
    static void Localized(GameObject parent, string name, float x, float y)
    {
        var group = UI(name, parent, x, y, 400, 60);
        group.Add<LocalizedFont>();
        var en = Txt(name + "EN", group);
        var cn = Txt(name + "CN", group);
        // The two texts are set here directly instead of being looked up through
        // LocalizationManager.
        en.text = "Bear and Rabbits";
        cn.text = "熊和兔子";
        group.Localize(en, cn);
    }

    public const float MapItemSpacing = 700;
    // UI_MapPanel scrolls to item i at the normalized position (0.125 - 0.0011959877) × i: the content's range is laid out to match.
    const float MapScrollRange = MapItemSpacing / (0.125f - 0.0011959877f);

    /// <summary>The map: one item per level 0–9 on a scrolled content; press and release on the scroll area drag it.</summary>
    static UI_MapPanel Map(GameObject canvas, UI_HomeCanvas home)
    {
        var mapObj = UI("MapPanel", canvas, 0, 0, Screen.width, Screen.height, false);
        var scroll = Img("MapScroll", mapObj, 0, 0, Screen.width, Screen.height);
        var content = UI("MapContent", scroll, 0, 0, MapScrollRange + Screen.width, Screen.height);
        var scrollRect = scroll.gameObject.Add<ScrollRect>(s => s.content = (RectTransform)content.transform);
        var items = new UI_MapItem[10];
        for (int i = 0; i < 10; i++)
        {
            // Item i sits at i × 700 − MapScrollRange / 2. MapScrollRange is about 700 / 0.1238 ≈
            // 5654, so item 0 is at about −2827 and item 9 at about 3473.
            var itemObj = UI("MapItem" + i, content, i * MapItemSpacing - MapScrollRange / 2, 0, 600, 500);
            var item = itemObj.Add<UI_MapItem>();
            Img("MapItemBG" + i, itemObj, 0, 0, 600, 500, raycast: false);
            // The locks are drawn on the locked buttons, under the unlocked ones.
            var lockEasy = Btn("LockEasy" + i, itemObj, -150, -150, item.OnLockEasyLevelClick);
            var lockHard = Btn("LockHard" + i, itemObj, 150, -150, item.OnLockHardLevelClick);
            Image LockImg(string name, Button on) => Img(name, on, 0, 0, 60, 60, raycast: false);
            item.mapIndex = i;
            // The unlocked buttons start inactive, at the same places as the lock buttons, so at
            // first only the lock buttons show there.
            item.unlockEasyBtnObj = Btn("Easy" + i, itemObj, -150, -150, item.OnEasyLevelClick, active: false).gameObject;
            item.unlockHardBtnObj = Btn("Hard" + i, itemObj, 150, -150, item.OnHardLevelClick, active: false).gameObject;
            item.lockEasyImgEN = LockImg("LockEasyEN" + i, lockEasy); item.lockEasyImgCN = LockImg("LockEasyCN" + i, lockEasy);
            item.lockHardImgEN = LockImg("LockHardEN" + i, lockHard); item.lockHardImgCN = LockImg("LockHardCN" + i, lockHard);
            // Each lock button switches between its own EN and CN lock image.
            lockEasy.gameObject.Localize(item.lockEasyImgEN, item.lockEasyImgCN); lockHard.gameObject.Localize(item.lockHardImgEN, item.lockHardImgCN);
            item.flagEasyNewObj = Img("NewEasy" + i, itemObj, -150, -80, 80, 40, false, false).gameObject;
            item.flagHardNewObj = Img("NewHard" + i, itemObj, 150, -80, 80, 40, false, false).gameObject;
            item.scoreEasyImg = Img("GradeEasy" + i, itemObj, -150, 0, 80, 80, raycast: false);
            item.scoreHardImg = Img("GradeHard" + i, itemObj, 150, 0, 80, 80, raycast: false);
            // The grade sprites are in the order S, A, B, C, so index 0 is S. Each item builds its
            // own array.
            item.scoreSprites = new[] { "S", "A", "B", "C" }.Select(g => Sprite("Grade" + g)).ToArray();
            item.lockShowObj = Img("LevelLock" + i, itemObj, 0, 100, 200, 200, raycast: false).gameObject;
            item.levelLockImg = item.lockShowObj.GetComponent<Image>();
            item.noInputObj = Img("NoInput" + i, itemObj, 0, 0, 600, 500, false).gameObject;
            // Every _H scene in Levels.cs sets haveTeach = false, and this flag matches that for
            // all ten items.
            item.isHardHaveTeach = false;
            if (i == 9) item.isEasyHaveTeach = false;   // level 9, the mix, has no tutorial scene
            items[i] = item;
        }
        // The trigger is added before UI_MapPanel exists and is bound to its drag methods once it
        // does.
        var trigger = scroll.gameObject.Add<EventTrigger>();
        var map = mapObj.Add<UI_MapPanel>(m =>
        {
            m.audioSound = mapObj.Audio();
            m.newClip = Clip("new"); m.disableClip = Clip("disable"); m.unlockClip = Clip("unlock"); m.gradeClip = Clip("grade");
            m.scrollRect = scrollRect;
            // The curve overshoots to 1.05 at 70% of the time, then settles on 1.
            m.backMoveAnimCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.05f), new Keyframe(1, 1));
            m.mapItems = items;
            m.noMovePanel = Img("NoMovePanel", mapObj, 0, 0, Screen.width, Screen.height, false).gameObject;
            m.lockPromptObj = Img("LockPrompt", mapObj, 0, 250, 500, 100, false, false).gameObject;
            m.lockPromptImg = m.lockPromptObj.GetComponent<Image>();
            m.lockEasyPromptObj = Img("LockEasyPrompt", m.lockPromptObj, 0, 0, 400, 80, false, false).gameObject;
            m.lockHardPromptObj = Img("LockHardPrompt", m.lockPromptObj, 0, 0, 400, 80, false, false).gameObject;
        });
        trigger.pointerDown = map.StartDrag;
        trigger.pointerUp = map.EndDrap;
        Btn("MapClose", mapObj, 600, 320, () => home.OnClosePanelClick(mapObj));
        // Buy to unlock: the prompt covers levels 4–9 (the product unlock_level4to9) and takes their presses (they drag
        // the map); the purchase button goes to the shop. The home canvas hides both once the levels are bought.
        home.buyPromptObj = Img("MapBuyPrompt", content, 6.5f * MapItemSpacing - MapScrollRange / 2, 0, 5 * MapItemSpacing + 600, 500).gameObject;
        home.pruchaseToUnlockObj = Btn("MapShop", mapObj, 600, -320, home.OnGoToShopClick).gameObject;
        return map;
    }

    static void Final()
    {
        MainCamera();
        var canvas = Canvas();
        var final = canvas.Add<UI_FinalCanvas>();
        // The final clip is 20 seconds long, the same length as the FinalEnd one-shot below.
        var music = Obj("FinalMusic").Audio(Clip("final", 20), false, true);
        // The ending's music on both disc tracks of a LevelController: the quit panel pauses and resumes it.
        Obj("LevelController").Add<LevelController>(c => { c.discEffectSound = music; c.discBGMSound = c.gameObject.Audio(music.clip, false, true); c.isStartPlayAudio = false; });
        var shots = Enumerable.Range(0, 4).Select(i => Sr("FinalShot" + i, null, 0, 0, false).gameObject).ToArray();
        Obj("FinalAction").Add<FinalAction>(f =>
        {
            f.finalAudioSource = music; f.discHz = Hz; f.fps = 30;
            // The four shot events fall on frames 30 + i × 120, that is 30, 150, 270 and 390. At
            // 30 fps that is 1, 5, 9 and 13 seconds, all within the 20-second music.
            f.frameEvents = shots.Select((s, i) => new FinalAction.FinalFrameEvent { frame = 30 + i * 120, finalObj = s }).ToArray();
        });
        var end = Obj("FinalEnd");
        end.Add<FinalActionEventCallback>();
        // EventCallbackFinalEnd rides on a 20-second clip, the music's length.
        end.OneShot("End", 20f, "EventCallbackFinalEnd");
        // The back button and the black mask go to UI_FinalCanvas, with a quit panel built as in
        // Home.
        final.backObj = Btn("FinalBack", canvas, 600, 320, final.OnBackClick).gameObject;
        final.blackPanel = Mask(canvas);
        final.quitPanel = QuitPanel(canvas);
    }

    static void DownLoadObb()
    {
        var canvas = Canvas();
        // global:: is needed because, inside the method DownLoadObb, the plain name would mean the
        // method and not the component class.
        var obb = canvas.Add<global::DownLoadObb>(d => d.sceneName = "Home");
        Btn("DownloadButton", canvas, 0, 0, obb.DownLoad);
    }
}
