// Level 2: the bear moves the wood (disc types 0–5), fire flares up on it and the rabbit blows it
// out (types 6 short blow, 7 long blow, 8 nod that judges the phrase). Each blow spawns an input
// window object; a short blow is a tap, a long blow a hold judged on the press and on the release.
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    static void Level2(LevelSpec spec)
    {
        var moves = new[] { "MoveLeft_Short", "MoveRight_Short", "MoveLeft_Long", "MoveRight_Long" };

        var blowObj = Engine.Asset(Sr("BlowInput", null, -5, 2)).gameObject;
        blowObj.tag = "Clear";
        blowObj.Add<Level2InputObj>(o =>
        {
            o.stateEarlyStartValue = 1; o.stateLPaiStartValue = 4; o.stateBestStartValue = 6;
            o.stateRPailStartValue = 9; o.stateLateStartValue = 11; o.stateFinalStartValue = 14;
        });

        LevelKit.Level<Level2Controller>(spec, c =>
        {
            var bearR = Sr("Bear", null, 2, 0);
            var woodR = Sr("Wood", bearR, -1, 1);
            var wood = woodR.gameObject.Add<Level2Wood>(w => w.anim = woodR.gameObject.Anim(States(moves.Prepend("Idle").ToArray())));
            c.bear = bearR.gameObject.Add<Level2Bear>(b =>
            {
                b.anim = bearR.gameObject.Anim(States(moves.Concat(new[] { "UpHand", "FreeHand", "Hit" }).ToArray()));
                b.wood = wood;
            });
            c.fireAnim = Sr("Fire", woodR, 0, 0.5f).gameObject.Anim(States("Show", "Hide"));

            var rabbitR = Sr("Rabbit", null, -3, 0);
            c.rabbit = rabbitR.gameObject.Add<Level2Rabbit>(r =>
            {
                r.anim = rabbitR.gameObject.Anim(States("Idle", "Blow", "HitFace", "Happy", "Nod"));
                var idle = Sr("RabbitIdle", rabbitR);
                r.rabbitAction = idle.Idle(spec.lengthFrames);
                r.audioSource = rabbitR.gameObject.Audio();
                r.blowShortClip = Clip("blowShort", 0.3f); r.blowLongClip = Clip("blowLong", 0.8f);
                r.hitClip = Clip("hit"); r.nodClip = Clip("nod");
                r.inputBlowObj = blowObj;
            });
        });
    }
}
