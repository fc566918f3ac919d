/*
 * Data for one teaching-rabbit cue: the frame to act at and which of four animations
 * Level6TeachRabbit plays, with codes 0 to 3.
 */
using UnityEngine;

public class Level6FrameEventTeachRabbit {

    public enum EventType
    {
        StepOn,
        OneTwoQuick,
        OneTwoSlow,
        OneTwoThreeFour,
    }

    [Header("Event Info")]
    public EventType type;
    public float frame;

    public Level6FrameEventTeachRabbit(float f, EventType t)
    {
        this.frame = f;
        this.type = t;
    }
}
