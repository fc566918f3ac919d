/*
 * Holds one item-row move event from data code 0 or 1; a stop event fires half a frame earlier
 * than its row.
 */
using UnityEngine;

public class Level3FrameEventMove
{
    public enum EventType { StartMove,  StopMove }
    [Header("Event Info")]
    public EventType type;
    public float frame;
    public Level3FrameEventMove(float f, EventType t)
    {
        frame = f;
        type = t;
        if (type == EventType.StopMove)
        {
            frame -= 0.5f;
        }
    }
}
