// Level 0: rabbits kick fruits to the bear, who eats them on the beat. Two rabbit/bear processes
// take turns, then the camera moves; the tutorial has one process. Level 9's level 0 part reuses
// the fruits and a process.
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    static void Level0(LevelSpec spec, float[] changeProcessFrames, int processCount)
    {
        var fruits = Level0Fruits();
        LevelKit.Level<Level0Controller>(spec, c =>
        {
            c.processes = Enumerable.Range(0, processCount).Select(p => Level0Process(c, p, fruits, 0, spec.lengthFrames)).ToArray();
            c.changeProcessFrames = changeProcessFrames;
            c.cameraActions = processCount > 1 ? new[] { new Level0Controller.CameraAction { point = new Vector3(3, 0, -10), size = 4 } } : new Level0Controller.CameraAction[0];
            c.useCamera = Camera.main;
        });
    }

    /// <summary>The fruit prefabs; offsets in frames from the kick: bump 8, early 12, best 15, late eat 18, late 20.</summary>
    static GameObject[] Level0Fruits() => new[] { "Cherry", "Orange", "Lemon" }.Select((name, i) =>
    {
        var fruit = Engine.Asset(Sr(name, null));
        fruit.gameObject.tag = "Clear";
        fruit.gameObject.Add<Level0Fruits>(f =>
        {
            f.stateBumpStartValue = 8; f.stateLEatStartValue = 12; f.stateBestStartValue = 15; f.stateREatlStartValue = 18;
            f.stateLateStartValue = 20; f.statePastStartValue = 23; f.stateFinalStartValue = 30;
            f.isCalculatedMode = i < 2;
            f.sequenceFrames = Sprites(name, 6);
        });
        return fruit.gameObject;
    }).ToArray();

    /// <summary>A rabbit that kicks and a bear that eats, idling every 15 frames from "from" to "to"; only process 0 starts active.</summary>
    static Level0Process Level0Process(Object parent, int p, GameObject[] fruits, float from, float to)
    {
        var process = Obj("Process" + p, parent, p * 3, 0, p == 0);
        var rabbit = Sr("Rabbit" + p, process, -3, 0);
        var bear = Sr("Bear" + p, process, 2, 0);
        return process.Add<Level0Process>(pr =>
        {
            pr.rabbit = rabbit.gameObject.Add<Level0Rabbit>(r =>
            {
                r.rabbitAnim = rabbit.gameObject.Anim(State("Take", 0.3f), State("Kick_0", 0.3f), State("Kick_1", 0.5f));
                r.fruitPrefabs = fruits;
            });
            pr.rabbitAction = rabbit.Idle(to, from);
            pr.bear = bear.gameObject.Add<Level0Bear>(b =>
            {
                b.bearAnim = bear.gameObject.Anim(State("Eat", 0.3f), State("EatWrong", 0.3f), State("Late", 0.5f), State("Bump", 0.5f));
                b.eatClip = Clip("eat"); b.wrongClip = Clip("eatWrong"); b.lateClip = Clip("late"); b.bumpClip = Clip("bump");
            });
            pr.bearAction = bear.Idle(to, from);
            pr.newFruitPoint = Obj("NewFruitPoint" + p, process, -3, 1).transform;
            pr.targetFruitPoint = Obj("TargetFruitPoint" + p, process, 1.5f, 0.5f).transform;
            pr.fruitsOrderInLayer = 1;
        });
    }
}
