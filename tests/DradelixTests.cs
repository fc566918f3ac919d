// Job 22: the DRADELIX example scene: self-destroying objects, drag, camera colours, joystick,
// camera follow inside the ground's bounds and the player clamped in its box.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DradelixTests
{
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    static void Near(float x, float y, Vector3 p) { Assert.Equal(x, p.x, 2); Assert.Equal(y, p.y, 2); }
    static (int, int, int) Rgb(Color c) => (Mathf.RoundToInt(c.r * 255), Mathf.RoundToInt(c.g * 255), Mathf.RoundToInt(c.b * 255));

    [Fact]
    public void JoystickMovesAndTurnsCameraFollowsInBoundsColoursCycleDragFollowsAndObjectsGoInTime()
    {
        var log = Play.Run("wait 0.9", "Dradelix");
        Assert.True(log.Has("Debug.Log 更短 new orthographicSize = 3.75"));
        Assert.Equal(640 / 1136f, Play.Find<Camera>("UICamera").aspect, 4);
        Assert.True(Play.Active("Spark") && Play.Active("TimedBox") && Play.Active("Smoke") && Play.Active("Stone"));
        Player.Script(new[] { "wait 0.2" });
        Assert.False(Play.Active("Spark"));                       // its particles ended at 1 s
        Assert.True(Play.Active("TimedBox"));
        Player.Script(new[] { "wait 1" });
        Assert.False(Play.Active("TimedBox"));                    // 2 s

        Player.Script(new[] { "press 967 525", "move 1067 425", "release" });
        Near(4, 0.5f, At("DragBox"));                      // grabbed at (3, 1.5), moved 1 unit right and down

        Player.Script(new[] { "click ColorStart" });
        var seen = new List<(int, int, int)>();
        for (int i = 0; i < 200; i++) { Engine.Step(); seen.Add(Rgb(Camera.main.backgroundColor)); }
        int last = -1;
        foreach (var corner in new[] { (110, 110, 100), (100, 110, 100), (100, 110, 110), (100, 100, 110), (110, 100, 110), (110, 100, 100) })
        {
            int at = seen.IndexOf(corner, last + 1);
            Assert.True(at > last, corner + " after " + last);
            last = at;
        }
        Player.Script(new[] { "click ColorStop" });
        var stopped = Rgb(Camera.main.backgroundColor);
        Player.Script(new[] { "wait 0.5" });
        Assert.Equal(stopped, Rgb(Camera.main.backgroundColor));

        // Dragged 300 px up and right: the joystick keeps its handle at 75 px radius.
        Player.Script(new[] { "press 200 175", "move 500 475" });
        var handle = (Vector2)GameObject.Find("JoystickHandle").transform.localPosition;
        Assert.Equal(75, Mathf.Sqrt(handle.sqrMagnitude), 2);
        Assert.Equal(handle.x, handle.y, 3);
        Play.Until(() => !Play.Active("Stone"), 2);               // left the view: the camera passed x 0.67
        Assert.InRange(Camera.main.transform.position.x, 0.67f, 0.73f);
        Near(At("Player").x, At("Player").y, At("Main Camera"));
        Play.Until(() => !Play.Active("Smoke"), 2);               // its sprite left the view at camera x 1.67
        Assert.InRange(Camera.main.transform.position.x, 1.67f, 1.73f);
        Player.Script(new[] { "wait 6" });
        Assert.Equal(315, GameObject.Find("PlayerSprite").transform.eulerAngles.z, 1);
        Near(9.5f, 5.5f, At("Player"));                    // ground 20 x 12, player box 1 x 1
        Near(10 - 3.75f * 1334 / 750, 6 - 3.75f, At("Main Camera"));

        Player.Script(new[] { "release", "wait 0.5" });
        Assert.Equal(Vector3.zero, GameObject.Find("JoystickHandle").transform.localPosition);
        Assert.False(Engine.log.Has("Exception"));
    }
}
