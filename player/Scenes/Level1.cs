// Level 1: fish, frogs and a diving rabbit jump out of the water on their frames (one prefab and
// jump point per Level1FrameEvent type); the bear slaps Fish4 and Frog2 and must leave the rabbit.
// The tutorial also shows a teaching rabbit that sinks when the dialogs end.
using System;
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>
    /// Builds one slap prefab per Level1FrameEvent.EventType name and the fly prefabs behind them,
    /// then hands both to the controller together with the points, the bear and the rabbit.
    /// </summary>
    static void Level1(LevelSpec spec)
    {
        // Makes a prefab with a four-frame sprite sequence; correct is true only for the fly that
        // follows a well-timed slap, false for the early and late variants.
        GameObject Fly(string name, bool correct)
        {
            var fly = Engine.Asset(Sr(name, null));
            fly.gameObject.Add<Level1Fly>(f => { f.sequenceFrames = Sprites(name, 4); f.isCorrectFly = correct; });
            return fly.gameObject;
        }
        // Slappable types and their index into flyPoints, earlyPoints and latePoints.
        var slappable = new[] { "Fish4", "Frog2", "Rabbit" };
        // The prefabs come out in the enum's name order, so slaps[i] pairs with JumpPoint i built
        // below.
        var slaps = Enum.GetNames(typeof(Level1FrameEvent.EventType)).Select(type =>
        {
            var slap = Engine.Asset(Sr(type, null));
            slap.gameObject.tag = "Clear";
            slap.gameObject.Add<Level1Slap>(s =>
            {
                s.stateEarlyStartValue = 8; s.stateLPaiStartValue = 11; s.stateBestStartValue = 13; s.stateRPailStartValue = 16;
                s.stateLateStartValue = 18; s.statePastStartValue = 21; s.stateFinalStartValue = 30;
                s.frameSprites = Sprites(type, 10);
                // IndexOf gives -1 for types outside slappable, and Max turns that into 0; for
                // example "Frog2" gives 1 and "Rabbit" gives 2, but any other type also points at
                // flyPoints[0].
                s.flyPointIndex = Math.Max(0, Array.IndexOf(slappable, type));
                // Only the three slappable types get a correct fly and wrong early and late flies;
                // the rest leave these fields unset.
                if (slappable.Contains(type)) { s.flyObj = Fly(type + "Fly", true); s.earlyObj = Fly(type + "Early", false); s.lateObj = Fly(type + "Late", false); }
                if (type == "Rabbit") s.rabbitPaiSprite = Sprite("RabbitPai");
            });
            return slap.gameObject;
        }).ToArray();

        LevelKit.Level<Level1Controller>(spec, c =>
        {
            // Builds one point per slappable type under the controller, at x = -1, 1 and 3, all at
            // height y.
            Transform[] Points(string name, float y) =>
                Enumerable.Range(0, slappable.Length).Select(i => Obj(name + i, c, -1 + i * 2, y).transform).ToArray();
            // Jump points start at x = -4 and step 1.2 units apart at y = -2; for example, index 2
            // sits at -1.6.
            c.jumpPoints = slaps.Select((s, i) => Obj("JumpPoint" + i, c, -4 + i * 1.2f, -2).transform).ToArray();
            c.slapObjs = slaps;
            c.flyPoints = Points("FlyPoint", 3); c.earlyPoints = Points("EarlyPoint", 1); c.latePoints = Points("LatePoint", 1.5f);

            var bear = Sr("Bear", null, 4, 0);
            c.bear = bear.gameObject.Add<Level1Bear>(b =>
            {
                b.bearAnim = bear.gameObject.Anim(State("Pai", 0.3f), State("Happy", 0.5f), State("Idle", 0.5f));
                b.spriteRenderer = Sr("BearPai", bear);
                b.paiSequenceFrames = Sprites("BearPai", 4);
                b.paiClip = Clip("pai"); b.paiNormalClip = Clip("paiNormal"); b.wrongClip = Clip("paiWrong"); b.paiRabbitClip = Clip("paiRabbit");
            });
            // Idle with only an end frame idles from frame 0, switching every 15 frames.
            c.bearIdleAction = Sr("BearIdle", bear).Idle(spec.lengthFrames);
            c.bearHappyAction = Sr("BearHappy", bear).Idle(spec.lengthFrames);

            var rabbit = Sr("Rabbit", null, -5, 1);
            c.rabbit = rabbit.gameObject.Add<Level1Rabbit>(r =>
            {
                r.head = Obj("RabbitHead", rabbit, 0, 0.5f).transform;
                // The eye starts inactive and is a child of the head, so it moves with the head.
                r.eyeObj = Sr("RabbitEye", r.head, 0, 0, false).gameObject;
            });
            c.rabbitAction = rabbit.Idle(spec.lengthFrames);

            // Only the tutorial gets the teaching rabbit, a one-frame slap placed under the
            // controller.
            if (spec.Teaching)
                c.teachRabbit = Sr("TeachRabbit", c, 0, -2).gameObject.Add<Level1Slap>(s => s.frameSprites = Sprites("TeachRabbit", 1));
        });
    }
}
