// Registers the level scene set-ups by name: easy, hard and tutorial scenes.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Each entry stores a lambda, so the LevelSpec and the arrays are built anew every time the
    /// scene is set up rather than once here. A name set twice keeps the later entry.
    /// </summary>
    static partial void RegisterLevels()
    {
        // Easy level 0 gives Level0 the frames 0, 450, 700 and 860, all before its 900-frame end,
        // with 2 as the last argument.
        Engine.scenes["Level_0_E"] = () => Level0(new LevelSpec { scene = "Level_0_E", lengthFrames = 900 }, new[] { 0f, 450, 700, 860 }, 2);
        // Hard level 0 keeps the easy frames and length. Like every _H entry, it sets haveTeach =
        // false.
        Engine.scenes["Level_0_H"] = () => Level0(new LevelSpec { scene = "Level_0_H", lengthFrames = 900, haveTeach = false }, new[] { 0f, 450, 700, 860 }, 2);
        // Each _ET entry is shorter and sets preludeFrames. Here the one frame, 149, is the last
        // of its 150 frames, and 1 replaces the 2.
        Engine.scenes["Level_0_ET"] = () => Level0(new LevelSpec { scene = "Level_0_ET", lengthFrames = 150, preludeFrames = 30 }, new[] { 0f, 149 }, 1);
        Engine.scenes["Level_1_E"] = () => Level1(new LevelSpec { scene = "Level_1_E", lengthFrames = 480 });
        Engine.scenes["Level_1_H"] = () => Level1(new LevelSpec { scene = "Level_1_H", lengthFrames = 270, haveTeach = false });
        Engine.scenes["Level_1_ET"] = () => Level1(new LevelSpec { scene = "Level_1_ET", lengthFrames = 150, preludeFrames = 30 });
        Engine.scenes["Level_2_E"] = () => Level2(new LevelSpec { scene = "Level_2_E", lengthFrames = 360 });
        Engine.scenes["Level_2_H"] = () => Level2(new LevelSpec { scene = "Level_2_H", lengthFrames = 330, haveTeach = false });
        Engine.scenes["Level_2_ET"] = () => Level2(new LevelSpec { scene = "Level_2_ET", lengthFrames = 120, preludeFrames = 30 });
        // The number after the spec is 220 for easy, 224 for hard and 0 for the tutorial.
        Engine.scenes["Level_3_E"] = () => Level3(new LevelSpec { scene = "Level_3_E", lengthFrames = 300 }, 220);
        Engine.scenes["Level_3_H"] = () => Level3(new LevelSpec { scene = "Level_3_H", lengthFrames = 300, haveTeach = false }, 224);
        Engine.scenes["Level_3_ET"] = () => Level3(new LevelSpec { scene = "Level_3_ET", lengthFrames = 100, preludeFrames = 20 }, 0);
        // stopInputFrame 400 comes 100 frames before the 500-frame end. The _ET entry sets none
        // and passes 1000, which is past its 300 frames.
        Engine.scenes["Level_4_E"] = () => Level4(new LevelSpec { scene = "Level_4_E", lengthFrames = 500, stopInputFrame = 400 }, 420);
        Engine.scenes["Level_4_H"] = () => Level4(new LevelSpec { scene = "Level_4_H", lengthFrames = 500, stopInputFrame = 400, haveTeach = false }, 420);
        Engine.scenes["Level_4_ET"] = () => Level4(new LevelSpec { scene = "Level_4_ET", lengthFrames = 300, preludeFrames = 100 }, 1000);
        Engine.scenes["Level_5_E"] = () => Level5(new LevelSpec { scene = "Level_5_E", lengthFrames = 600, stopInputFrame = 470 });
        Engine.scenes["Level_5_H"] = () => Level5(new LevelSpec { scene = "Level_5_H", lengthFrames = 600, stopInputFrame = 470, haveTeach = false });
        Engine.scenes["Level_5_ET"] = () => Level5(new LevelSpec { scene = "Level_5_ET", lengthFrames = 210, preludeFrames = 30 });
        Engine.scenes["Level_6_E"] = () => Level6(new LevelSpec { scene = "Level_6_E", lengthFrames = 330 });
        Engine.scenes["Level_6_H"] = () => Level6(new LevelSpec { scene = "Level_6_H", lengthFrames = 330, haveTeach = false });
        Engine.scenes["Level_6_ET"] = () => Level6(new LevelSpec { scene = "Level_6_ET", lengthFrames = 150, preludeFrames = 30 });
        // In each level 7 entry the last number stays within the length: 515 of 540, 435 of 480
        // and 150 of 150.
        Engine.scenes["Level_7_E"] = () => Level7(new LevelSpec { scene = "Level_7_E", lengthFrames = 540 }, 430, 10, 515);
        Engine.scenes["Level_7_H"] = () => Level7(new LevelSpec { scene = "Level_7_H", lengthFrames = 480, haveTeach = false }, 340, 5, 435);
        Engine.scenes["Level_7_ET"] = () => Level7(new LevelSpec { scene = "Level_7_ET", lengthFrames = 150, preludeFrames = 30, teachTexts = new[] { "Teach_Info_1", "Teach_Hold" } }, 1000, 0, 150);
        // The Level8Frames values rise in order (552, 565, 570, 680) and stay below the 780-frame
        // length. Hard moves the first three 60 frames later and lastOne 40 frames later, in an
        // 800-frame scene.
        Engine.scenes["Level_8_E"] = () => Level8(new LevelSpec { scene = "Level_8_E", lengthFrames = 780 }, true, new Level8Frames { stretchV = 552, stretchH = 565, unlockGun = 570, lastOne = 680 });
        Engine.scenes["Level_8_H"] = () => Level8(new LevelSpec { scene = "Level_8_H", lengthFrames = 800, haveTeach = false }, false, new Level8Frames { stretchV = 612, stretchH = 625, unlockGun = 630, lastOne = 720 });
        // The tutorial sets only lastOne, at 1000, which is beyond its 150 frames; the other three
        // fields are left unset.
        Engine.scenes["Level_8_ET"] = () => Level8(new LevelSpec { scene = "Level_8_ET", lengthFrames = 150, preludeFrames = 30 }, true, new Level8Frames { lastOne = 1000 });
        // Level 9 has no _ET entry, and its easy scene also sets haveTeach = false.
        Engine.scenes["Level_9_E"] = () => Level9(new LevelSpec { scene = "Level_9_E", lengthFrames = 540, haveTeach = false }, 8);
        Engine.scenes["Level_9_H"] = () => Level9(new LevelSpec { scene = "Level_9_H", lengthFrames = 500, haveTeach = false }, 8);
    }
}
