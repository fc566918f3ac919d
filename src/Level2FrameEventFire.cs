/*
 * A record pairing a frame with showing or hiding the fire, built by Level2Controller around each
 * blow.
 */
using UnityEngine;

public class Level2FrameEventFire {


    public enum EventType
    {
        //根兔子的帧数提前4帧
        Show,
        //隐藏火
        Hide
    }

    [Header("Event Info")]
    public EventType type;

    public float frame;

    public Level2FrameEventFire(float f, EventType t)
    {
        frame = f;
        type = t;
    }
}
