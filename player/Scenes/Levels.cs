// Registers the level scene set-ups by name: easy, hard and tutorial scenes.
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterLevels()
    {
        Engine.scenes["Level_0_E"] = () => Level0(new LevelSpec { scene = "Level_0_E", lengthFrames = 900 }, new[] { 0f, 450, 700, 860 }, 2);
        Engine.scenes["Level_0_H"] = () => Level0(new LevelSpec { scene = "Level_0_H", lengthFrames = 900, haveTeach = false }, new[] { 0f, 450, 700, 860 }, 2);
        Engine.scenes["Level_0_ET"] = () => Level0(new LevelSpec { scene = "Level_0_ET", lengthFrames = 150, preludeFrames = 30 }, new[] { 0f, 149 }, 1);
        Engine.scenes["Level_1_E"] = () => Level1(new LevelSpec { scene = "Level_1_E", lengthFrames = 480 });
        Engine.scenes["Level_1_H"] = () => Level1(new LevelSpec { scene = "Level_1_H", lengthFrames = 270, haveTeach = false });
        Engine.scenes["Level_1_ET"] = () => Level1(new LevelSpec { scene = "Level_1_ET", lengthFrames = 150, preludeFrames = 30 });
    }
}
