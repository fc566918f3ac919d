// Level 8: insects fly in and the rabbit shoots them: a tap downs a small one, a hold and release a
// middle or big one. The disc's frame-sorted rows "frame,type,point" bring the insects, raise and put
// down the gun and switch the backgrounds (2 window, 5 bear's hip, 7 bear's face, 8 the crossing
// rabbit's wipe into 4, 9 the two-step opening); a missed gun shot hurts what the background shows.
// Easy has the rabbit on the right; hard has the moving rabbit, whose spots small insects 10–13 name.
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>Frames of the timed objects: the opening, the two-step background with the gun unlock, the last event.</summary>
    public class Level8Frames { public float start, stretchV, unlockGun, stretchH, lastOne; }

    static void Level8(LevelSpec spec, bool rightRabbit, Level8Frames f) =>
        LevelKit.Level<Level8Controller>(spec, c => Level8Objects(c, null, rightRabbit, f));

    /// <summary>The level's own objects under root (null: the scene's root), set into the controller; level 9 reuses it.</summary>
    static void Level8Objects(Level8Controller c, GameObject root, bool rightRabbit, Level8Frames f)
    {
        var dead = Engine.Asset(Sr("MosquitoDead", null)).gameObject;
        dead.tag = "Clear";
        dead.Add<Level8Dead>();
        dead.OneShot("Dead", 0.3f, "EventCallbackDeadEnd");

        // Windows from the spawn frame: best 15–18; a hold is released best 30 (upEarly 24 + 6).
        GameObject Insect(string name, float x, float y, float final)
        {
            var go = Engine.Asset(Sr(name, null, x, y)).gameObject;
            go.tag = "Clear";
            var m = go.Add<Level8Mosquito>(m =>
            {
                m.stateEarlyStartValue = 8; m.stateLPaiStartValue = 12; m.stateBestStartValue = 15; m.stateRPailStartValue = 18;
                m.stateLateStartValue = 20; m.statePastStartValue = 23; m.stateFinalStartValue = final; m.hideFrame = final - 4;
                m.inputUpEarlyFrame = 24; m.frameSprites = Sprites(name, 2); m.deadObj = dead;
            });
            var up = Sr(name + "LevelUp", go, 0, 0, false).gameObject;
            m.levelUpObj = up;
            up.Add<Level8LevelUp>(l => l.mosquito = m);
            up.OneShot("LevelUp", 0.3f, "EventCallbackLevelUpEnd");
            return go;
        }
        c.moquitoParent = Obj("Mosquitos", root).transform;
        c.smallMosquitos = Enumerable.Range(0, rightRabbit ? 3 : 13).Select(i => Insect("MosquitoSmall" + (i + 1), -1 + i % 4 * 1.2f, 1 + i / 4 * 0.5f, 30)).ToArray();
        c.middleMosquito = Insect("MosquitoMiddle", 1, 0, 45);
        c.bigMosquito = Insect("MosquitoBig", 2, 0, 60);
        c.bigMosquitoLeft = Insect("MosquitoBigLeft", -1, 0, 60);

        var bgs = Enumerable.Range(1, 7).Select(i => Sr("Background" + i, root, 0, 0, i == 1).gameObject).ToArray();
        c.backgroundObjs = bgs;
        c.backgroundWindowSR = Sr("Window", bgs[1], 1, 1);
        c.backgroundBreakWindowSprite = Sprite("WindowBroken");
        c.bearHipParent = Obj("HipSmokes", bgs[4]).transform;
        c.bearHipPoint = new Vector3(0, -1, 0);
        var face = Obj("BearFaceParent", bgs[6], 0, 0.2f);
        c.bearFaceParent = face.transform;
        c.backgroundBearFaceSR = Sr("BearFace", face);
        c.backgroundBearFaceCloseEyeSprite = Sprite("BearFace"); c.backgroundBearFaceOpenEyeSprite = Sprite("BearFaceOpenEye");
        c.backgroundBearFaceBubbleObj = Sr("BearFaceBubble", face, 1, 1).gameObject;
        c.backgroundBearFaceOpenEyeAS = face.Audio(Clip("openEye"));
        c.bearFacePoint = new Vector3(0, 0.5f, 0);
        c.lastOneFrame = f.lastOne;

        var hurt = Engine.Asset(Sr("Hurt", null)).gameObject;
        hurt.Add<Level8Hurt>();
        hurt.OneShot("Hurt", 0.3f, "EventCallbackHurtEnd");
        Obj("Smoke", hurt).Anim(State("Smoke", 0.5f));
        c.hurtObj = hurt;

        var rabbitObj = Obj("Rabbit", root, -4, -1);
        var rabbit = c.rabbit = rabbitObj.Add<Level8Rabbit>();
        var idle = Sr("RabbitIdle", rabbitObj);
        rabbit.idleRabbit = idle.gameObject;
        rabbit.idleAction = idle.Idle(c.discLengthFrames);
        var right = Sr("RabbitRight", rabbitObj, 0, 0, false).gameObject;
        rabbit.rightRabbit = right;
        rabbit.rightRabbitAnim = right.Anim(State("Shoot", 0.3f, (0.3f, "EventCallbackShootEnd")));
        right.Add<Level8RabbitShoot>(s => s.rabbit = rabbit);
        if (!rightRabbit)
        {
            var move = Sr("RabbitMove", rabbitObj, 0, 0, false).gameObject;
            rabbit.moveRabbit = move;
            rabbit.moveRabbitAnim = move.Anim(State("Shoot"));
            rabbit.moveRabbitPoints = Enumerable.Range(0, 4).Select(i => new Vector3(-4 + i, -1, 0)).ToArray();
            rabbit.initMoveRabbitPoint = new Vector3(-4, -1, 0);
        }
        // The gun's hold shows red, then orange, green while a release would be best, orange, red.
        var gun = Sr("GunRabbit", rabbitObj).gameObject;
        rabbit.gunPressAudioSource = gun.Audio(Clip("gunPress", 2));
        rabbit.gunRabbitAnim = gun.Anim(State("Idle"), State("Show", 0.5f, (0.5f, "EventCallbackUpGunEnd")), State("ShowLeft", 0.5f), State("Hide"),
            State("Shoot", 1, (0, "EventCallbackResetAudioTime"), (0, "EventCallbackGunRed"), (0.3f, "EventCallbackGunOrange"),
                (0.42f, "EventCallbackGunGreen"), (0.52f, "EventCallbackGunOrange"), (0.62f, "EventCallbackGunRed")), State("ShootFinish"));
        rabbit.gunRabbitAnim.defaultState = "Idle";
        gun.Add<Level8RabbitShoot>(s =>
        {
            s.rabbit = rabbit; s.gunShootSR = Sr("GunShoot", gun, 0.5f, 0);
            s.gunShootRed = new Color(1, 0, 0, 1); s.gunShootOrange = new Color(1, 0.5f, 0, 1); s.gunShootGreen = new Color(0, 1, 0, 1);
            s.gunPressAudioSource = rabbit.gunPressAudioSource;
        });

        c.decorateRabbitSR = Sr("DecorateRabbit", root, -4, -1);
        c.decorateRabbitHeadSR = Sr("DecorateRabbitHead", c.decorateRabbitSR, 0, 0.6f);
        c.decorateRabbitSR.enabled = c.decorateRabbitHeadSR.enabled = false;
        c.isRightRabbit = rightRabbit;
        var cross = UI("RabbitCross", root, 692, 0, 200, 200, false);
        cross.Add<Level8RabbitChange>();
        cross.Anim(State("Cross", 1, (0.5f, "EventCallbackRabbitCenter"))).defaultState = "Cross";
        var wipe = Sr("ChangeMask", bgs[3]);
        c.rabbitChangeBG = Obj("RabbitChangeBG", root).Add<Level8RabbitChangeBG>(b => { b.rabbit = cross; b.changeBackgroundSR = wipe; });

        var two = Obj("Change5BG", root, 0, 0, false);
        var v = Sr("BackgroundV", two, 0, 0, false);
        var h = Sr("BackgroundH", two, 3, 0, false);
        c.change5BGAction = two.Add<Level8Change5BGAction>(a =>
        {
            a.gun = gun; a.gunLeftVecX = -6; a.gunNormalVecX = -4; a.unlcokGunFrame = f.unlockGun;
            a.FrameV = f.stretchV; a.backgroundV = v.gameObject; a.backgroundSRV = v; a.SRVStart = 1; a.SRVEnd = 0;
            a.FrameH = f.stretchH; a.backgroundH = h.gameObject; a.backgroundSRH = h; a.SRHStart = 0; a.SRHEnd = 1;
            a.BGHStart = new Vector3(3, 0, 0); a.BGHEnd = Vector3.zero;
        });

        // The opening: the rabbits come in, then the clouds move (the left cloud blanks the right one).
        var opening = Obj("StartAction", root);
        var cloudL = Sr("CloudLeft", opening, -2, 2);
        var cloudR = Sr("CloudRight", opening, 2, 2);
        opening.Add<Level8Cloud>(cl =>
        {
            cl.leftSR = cloudL; cl.rightSR = cloudR; cl.rightDefaultTx = Sprite("CloudRightDefault").texture;
            cl.leftTF = cloudL.transform; cl.rightTF = cloudR.transform;
        });
        opening.Add<Level8StartAction>(s =>
        {
            s.anim = opening.Anim(State("RabbitRight", 0.5f), State("RabbitLeft", 0.5f),
                State("CloudMove", 1, (0.2f, "Move"), (0.5f, "Move"), (0.8f, "Move")));
            s.rabbitRightFrame = f.start; s.rabbitLeftFrame = f.start + 15; s.cloudMoveFrame = f.start + 30; s.startActionEndFrame = f.start + 70;
        });
        Sr("MosquitoStart", root, 1, 2).gameObject.Add<Level8MosquitoStart>(m =>
        {
            m.showFrame = f.start + 5; m.hideFrame = f.start + 60; m.frameSprites = Sprites("MosquitoStart", 2);
        });

        c.shootClip = Clip("shoot"); c.shootWrongClip = Clip("shootWrong"); c.gunShootClip = Clip("gunShoot");
        c.gunShootWrongClip = Clip("gunShootWrong"); c.shootGlassClip = Clip("shootGlass");
        c.promptObj = Sr("TeachPrompt", root, 0, 2).gameObject;
    }
}
