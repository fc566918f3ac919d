// Level 6: the teaching rabbit shows a step pattern (disc types 0–3), the player's rabbit copies it
// tap by tap (types 4–12, one input prefab each) and the bear mirrors the rabbit with splashes.
using System;
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    static void Level6(LevelSpec spec)
    {

        // One input object is made for each name in Level6FrameEvent.EventType, in declaration
        // order, so adding an enum member adds an input object.
        var inputs = Enum.GetNames(typeof(Level6FrameEvent.EventType)).Select(type =>
        {
            var obj = Engine.Asset(Obj("Input" + type, null, -4, -2));
            obj.tag = "Clear";
            obj.Add<Level6InputObj>(i =>
            {
                // There is no past threshold here. Best runs from frame 6 to 9 after spawn, and
                // the object finishes at 14.
                i.stateEarlyStartValue = 2; i.stateLPaiStartValue = 4; i.stateBestStartValue = 6;
                i.stateRPailStartValue = 9; i.stateLateStartValue = 11; i.stateFinalStartValue = 14;
            });
            return obj;
        }).ToArray();

        LevelKit.Level<Level6Controller>(spec, c =>
        {
            var teacher = Sr("TeachRabbit", null, -4, 0);
            var teacherIdle = Sr("TeachRabbitIdle", teacher);
            c.teachRabbit = teacher.gameObject.Add<Level6TeachRabbit>(t =>
            {
                t.anim = teacher.gameObject.Anim(States("StepOn", "OneTwoQuick", "OneTwoSlow", "OneTwoThreeFour", "Idle"));
                t.idleAction = teacherIdle.Idle(spec.lengthFrames);
                t.idleObj = teacherIdle.gameObject;
                // The wrong-step idle starts switched off beside the normal idle object.
                t.wrongIdleObj = Sr("TeachRabbitWrongIdle", teacher, 0, 0, false).gameObject;
            });

            var bearR = Sr("Bear", null, 3, 0);
            // The bear is never stored on the controller. Only the rabbit reaches it, through
            // r.bear below, so the rabbit drives its mirroring.
            var bear = bearR.gameObject.Add<Level6Bear>(b =>
            {
                b.anim = bearR.gameObject.Anim(States("StepOn", "OneTwoQuick", "OneTwoSlow", "One", "Two", "Three", "Four", "Jump"));
                b.wrongAnim = Sr("BearWrong", bearR).gameObject.Anim(States("Wrong"));
                var water = Sr("Water", null, 0, -2);
                b.waterAnim = water.gameObject.Anim(States("Water")); b.waterTF = water.transform;
                // There are two positions each for the water and the mushroom, at x 2 and 0. The
                // water sits at y -2 and the mushroom at y -1.5.
                b.waterVecs = new[] { new Vector3(2, -2, 0), new Vector3(0, -2, 0) };
                var mushroom = Sr("Mushroom", null, 0, -2);
                b.mushroomAnim = mushroom.gameObject.Anim(States("Mushroom")); b.mushroomTF = mushroom.transform;
                b.mushroomVecs = new[] { new Vector3(2, -1.5f, 0), new Vector3(0, -1.5f, 0) };
            });

            var rabbitR = Sr("Rabbit", null, 0, 0);
            c.rabbit = rabbitR.gameObject.Add<Level6Rabbit>(r =>
            {
                // These are the bear's eight states plus Wrong.
                r.anim = rabbitR.gameObject.Anim(States("StepOn", "OneTwoQuick", "OneTwoSlow", "One", "Two", "Three", "Four", "Jump", "Wrong"));
                r.bear = bear;
                r.inputObjs = inputs;
                r.idleAction = rabbitR.Idle(spec.lengthFrames);
                r.headSpriteRenderer = Sr("RabbitHead", rabbitR, 0, 0.5f);
                // normalSprite uses the same name as the head renderer's initial sprite, so
                // switching back from happy restores the starting look.
                r.happySprite = Sprite("RabbitHappy"); r.normalSprite = Sprite("RabbitHead");
                // This AudioSource is made without a clip; the four clips below are handed over
                // separately.
                r.audioSource = rabbitR.gameObject.Audio();
                r.singleClip = Clip("single"); r.twiceClip = Clip("twice"); r.jumpClip = Clip("jump"); r.wrongClip = Clip("wrong");
            });
        });
    }
}
