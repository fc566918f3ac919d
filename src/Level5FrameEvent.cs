/*
 * Plain data pairing a timeline frame with an item kind; Level5Item reads both in StartFrame.
 */
using UnityEngine;

public class Level5FrameEvent {

    public enum EventType
    {
        Candy,
        Mouse,
        Mushroom,
        NoItem
    }

    [Header("Event Info")]
    public EventType type;
    public float frame;

    public Level5FrameEvent(float f, EventType t)
    {
        this.frame = f;
        this.type = t;
    }
}
