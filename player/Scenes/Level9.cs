// Level 9 mixes earlier levels on one song. Its disc lists the parts, "frame,level": at its frame
// Level9Controller switches a part's object on and the last one off. Level 9's part is the opening
// (hands press the keys 1, 3, 4, 7, 9); a level's part holds that level's controller on the same
// music (no music of its own), with its own disc data Level_9_X_<level>, and its objects. The
// result is the parts' scores summed over totalScore.
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    static void Level9(LevelSpec spec, int totalScore)
    {
        LevelKit.Level<Level9Controller>(spec, c =>
        {
            c.totalScore = totalScore;
            var parts = c.GetDiscDatas().Select(p => (frame: p.x, level: (int)p.y)).ToArray();
            c.frameEvents = parts.Select((p, i) => new Level9Controller.FrameEvent
            {
                frame = p.frame,
                levelObj = Level9Part(c, spec.scene, p.level, p.frame, i + 1 < parts.Length ? parts[i + 1].frame : spec.lengthFrames),
            }).ToArray();

            var bear = Sr("Bear9", null, 4, -1);
            bear.gameObject.Add<Level9ActionBear>(b =>
            {
                b.bearAnim = bear.gameObject.Anim(State("Idle"), State("Bear"));
                b.bearAnim.defaultState = "Idle";
                b.changeBearFrame = parts[1].frame;
            });
            var keyboards = c.frameEvents.Select(e => e.levelObj.transform.Find("Keyboard")).Where(k => k != null).Select(k => k.gameObject);
            Obj("Level9Scale").Add<Level9Scale>(s => { s.scaleObjs = keyboards.ToArray(); s.offsetY = 0.5f; });
        });
    }

    static GameObject Level9Part(Level9Controller main, string scene, int level, float from, float to)
    {
        var part = Obj("Part" + level, null, 0, 0, false);
        // A level's controller as the part's scene gives it: level 9's music and tap effect, its own disc data.
        T Controller<T>() where T : LevelController => part.Add<T>(c =>
        {
            c.discBGMSound = main.discBGMSound; c.discEffectSound = main.discEffectSound; c.isStartPlayAudio = false;
            c.discHz = main.discHz; c.discLengthFrames = main.discLengthFrames; c.fps = main.fps; c.stopInputFrame = main.stopInputFrame;
            c.discTxt = Data("Discs/" + scene + "_" + level);
            c.isHaveTeachLevel = false; c.overShowSprites = main.overShowSprites; c.mouse = main.mouse;
        });
        switch (level)
        {
            case 0: Level9Part0(Controller<Level0Controller>(), from, to); break;
            case 8:
                var c8 = Controller<Level8Controller>();
                Level8Objects(c8, part, true, new Level8Frames { start = from, lastOne = c8.GetDiscDatas().Last().x });
                break;
            default: Level9Opening(part, from); break;
        }
        return part;
    }

    /// <summary>Level 0 with one rabbit and bear: fruits kicked to the bear.</summary>
    static void Level9Part0(Level0Controller c, float from, float to)
    {
        c.processes = new[] { Level0Process(c, 0, Level0Fruits(), from, to) };
        c.changeProcessFrames = new[] { from, to };
        c.cameraActions = new Level0Controller.CameraAction[0];
        c.useCamera = Camera.main;
    }

    /// <summary>The opening: the left hand presses 1, 3, 4 and 7, the right hand 3 and 9, and the keys go down with them.</summary>
    static void Level9Opening(GameObject part, float from)
    {
        var keyboard = Sr("Keyboard", part, 0, -2);
        Animator A(string name, float x, params string[] states) =>
            Sr(name, keyboard, x, 0).gameObject.Anim(states.Select(s => State(s)).ToArray());
        Leve9ActionStart.FrameEvent[] Events(params (float frame, Leve9ActionStart.BtnOperation op)[] e) =>
            e.Select(x => new Leve9ActionStart.FrameEvent { frame = from + x.frame, operation = x.op }).ToArray();
        part.Add<Leve9ActionStart>(s =>
        {
            s.leftHandAnim = A("LeftHand", -2, "Down1", "Down3", "Down4", "Up4", "Down7", "Up7");
            s.rightHandAnim = A("RightHand", 2, "Down3", "Down9", "Up9");
            s.btnLeftDownAnim = A("KeysLeft", -1, "Idle", "Down1", "Down3", "Down4", "Down7");
            s.btnRightDownAnim = A("KeysRight", 1, "Idle", "Down3", "Down9");
            s.leftEvents = Events((5, Leve9ActionStart.BtnOperation.Down1), (10, Leve9ActionStart.BtnOperation.Up1), (15, Leve9ActionStart.BtnOperation.Down3),
                (20, Leve9ActionStart.BtnOperation.Down4), (25, Leve9ActionStart.BtnOperation.Up4), (30, Leve9ActionStart.BtnOperation.Down7), (35, Leve9ActionStart.BtnOperation.Up7));
            s.rightEvents = Events((10, Leve9ActionStart.BtnOperation.Down3), (20, Leve9ActionStart.BtnOperation.Down9), (30, Leve9ActionStart.BtnOperation.Up9));
        });
    }
}
