/*
 * Holds one rabbit event: its trigger frame, moved 1.5 frames earlier, its type, whose values
 * match data codes 2 to 7, and its wait length.
 */
using UnityEngine;

public class Level3FrameEvent
{
    public float frame;
    public enum EventType { RabbitThrowSmall = 2, RabbitThrowBig, RabbitWaitThrowSamll, RabbitWaitThrowBig, OldRabbitThrowSmall, Obstacle }
    [Header("Event Info")]
    public EventType type = EventType.RabbitThrowSmall;
    public int waitFramesCount;
    public Level3FrameEvent(float f, EventType t, int wait)
    {
        frame = f - 1.5f;
        type = t;
        // Each wait after the first adds 14 frames, so a wait of 3 gives 28; a wait of 0 or less
        // leaves it at 0.
        if (wait > 0)
        {
            waitFramesCount = (wait - 1) * 14;
        } else
        {
            wait = 0;
        }
    }
}
