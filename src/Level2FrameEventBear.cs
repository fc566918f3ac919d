/*
 * A record pairing a frame with a bear action. The codes 0 to 5 are the y values read from the
 * disc data.
 */
using UnityEngine;

public class Level2FrameEventBear {

    public enum EventType
    {
        //抬手 0为默认值
        UpHand=0,
        //向左行动短
        MoveLeftShort = 1,
        MoveRightShort = 2,
        MoveLeftLong = 3,
        MoveRightLong = 4,
        //无操作 5 56 66
        FreeHand = 5,
    }

    [Header("Event Info")]
    public EventType type;

    public float frame;

    public Level2FrameEventBear(float f, EventType t)
    {
        frame = f;
        type = t;
    }
}
