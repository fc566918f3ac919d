/*
 * Data for one player-side event: the frame its input object is spawned at and its type, whose
 * codes continue after the teaching codes.
 */
using UnityEngine;

public class Level6FrameEvent {

    public enum EventType
    {
        StepOn = 4,
        OneTwoQuick1 = 5,
        OneTwoQuick2 = 6,
        OneTwoSlow1 = 7,
        OneTwoSlow2 = 8,
        One = 9,
        Two = 10,
        Three = 11,
        Four = 12,
    }

    [Header("Event Info")]
    public EventType type = EventType.StepOn;
    public float frame;

    public Level6FrameEvent(float f, EventType t)
    {
        // Stored 7.5 frames before the given frame; Level6Rabbit spawns the input object at this
        // stored value.
        this.frame = f - 7.5f;
        this.type = t;
    }
}
