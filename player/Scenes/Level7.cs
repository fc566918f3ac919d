// Level 7: two wolves howl a call (disc rows "frame,target,type": targets 2 and 3), the player's
// bear answers with presses and holds (targets 4, and 5 for a hold that also wakes the rabbit on the
// moon), the moon (0) and a rabbit (1) rise and set, and a black mask opens around the moon.
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>
    /// The three frames are passed straight through: lastBearFrame to the bear's lastOneFrame, and
    /// the two mask frames to Level7MaskBlack.
    /// </summary>
    static void Level7(LevelSpec spec, float lastBearFrame, float maskShowFrame, float maskHideFrame)
    {
        // idleActions takes an array, so each single idle is wrapped in one.
        IdleAction[] Idle(SpriteRenderer r) => new[] { r.Idle(spec.lengthFrames) };

        // One prefab per hold length X1 … X16; the X1 double howl is answered with two presses.
        var inputs = new[] { "X1", "X2", "X4", "X8", "X16" }.Select(type =>
        {
            var obj = Engine.Asset(Obj("Input" + type));
            obj.tag = "Clear";
            obj.Add<Level7InputObj>(i =>
            {
                bool x1 = type == "X1";
                i.stateEarlyStartValue = 2; i.stateLPaiStartValue = 4; i.stateBestStartValue = 6;
                // X1 keeps early, LPai and best at 2, 4 and 6, but moves RPail, late and final 3
                // frames later, to 12, 14 and 17. That widens best from 6–9 to 6–12 to leave room
                // for its two presses.
                i.stateRPailStartValue = x1 ? 12 : 9; i.stateLateStartValue = x1 ? 14 : 11; i.stateFinalStartValue = x1 ? 17 : 14;
                i.needInputCount = x1 ? 2 : 1;
            });
            return obj;
        }).ToArray();

        LevelKit.Level<Level7Controller>(spec, c =>
        {
            Level7Wolf Wolf(string name, float x)
            {
                var r = Sr(name, null, x, 0);
                // Both wolves get the same five states and their own idle.
                return r.gameObject.Add<Level7Wolf>(w => { w.anim = r.gameObject.Anim(States("Roar", "Idle", "Wrong", "Happy", "Rabbit")); w.idleActions = Idle(r); });
            }
            c.wolfLeft = Wolf("WolfLeft", -5);
            c.wolfCenter = Wolf("WolfCenter", -2);

            // HappyStart fires at 0 and HappyEnd at 0.6, which is the states' length. The looping
            // variants keep only the first event, so they never raise HappyEnd.
            var happy = new[] { (0f, "EventCallbackBearHappyStart"), (0.6f, "EventCallbackBearHappyEnd") };
            var bearR = Sr("Bear", null, 3, 0);
            c.bear = bearR.gameObject.Add<Level7Bear>(b =>
            {
                b.anim = bearR.gameObject.Anim(States("Roar", "Idle", "Wrong", "WrongLoop").Concat(new[] {
                    State("Happy", 0.6f, happy), State("Rabbit", 0.6f, happy),
                    Looping("HappyLoop", 0.6f, happy.Take(1).ToArray()), Looping("RabbitLoop", 0.6f, happy.Take(1).ToArray()) }).ToArray());
                b.idleActions = Idle(bearR);
                b.happySR = Sr("BearHappy", bearR, 0, 1);
                // The happy overlay is drawn on the Background sorting layer at order -2.
                b.happySR.sortingLayerName = "Background"; b.happySR.sortingOrder = -2;
                b.roarSource = Obj("Roar", bearR).Audio(Clip("roar", 3));
                // The roar is stopped at 2.6, before the 3 given to Clip("roar", 3).
                b.stopRoarSourceTime = 2.6f;
                b.inputObjs = inputs;
                b.lastOneFrame = lastBearFrame;
            });

            var rabbits = Obj("Rabbits", null, 0, -2);
            // Three rabbits sit at x -2, 0 and 2 (i * 2 - 2) under a parent at y -2.
            c.rabbit = rabbits.Add<Level7Rabbit>(r => r.anims = Enumerable.Range(0, 3).Select(i => Sr("Rabbit" + i, rabbits, i * 2 - 2, 0).gameObject.Anim(States("Up", "Down"))).ToArray());

            var moon = Sr("Moon", null, 4, 2.5f);
            c.moon = moon.gameObject.Add<Level7Moon>(m => m.anim = moon.gameObject.Anim(States("Up", "Down")));

            var night = Sr("NightMask", null, 0, 0);
            // The mask centre (4, 2.5) is the moon's position, so the opening follows the moon.
            var mask = night.gameObject.Add<BlackMask>(m => { m.maskCenter = new Vector2(4, 2.5f); m.maskRadius = 1; });
            night.gameObject.Add<Level7MaskBlack>(m =>
            {
                // The radius grows from 1, the same as maskRadius, to 9 over 20 frames.
                m.blackMask = mask; m.actionFrameCount = 20; m.initRadios = 1; m.showRadios = 9;
                m.startShowFrame = maskShowFrame; m.startHideFrame = maskHideFrame;
            });
        });
    }
}
