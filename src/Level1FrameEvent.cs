/*
 * A level-one event: the frame it fires at and the type that picks the slap prefab and jump point.
 */
using UnityEngine;

public class Level1FrameEvent
{
    [Header("Event Info")]
    public EventType type;
    public float frame;

    public enum EventType
    {
        Fish1,
        Fish2,
        Fish3,
        Fish4,
        Frog1,
        Frog2,
        Rabbit,
    }
}
