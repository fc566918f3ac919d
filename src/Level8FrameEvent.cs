/*
 * Holds one scheduled event: its frame, its kind and a point parameter.
 */
using UnityEngine;

public class Level8FrameEvent
{
    [Header("Event Info")]
    public EventType type;
    public float frame;
    public int point;

    public Level8FrameEvent(float f, EventType t, int p)
    {
        frame = f;
        type = t;
        point = p;
    }

    /// <summary>
    /// Order matters because Awake casts stored indices to this: Small is 0, GunDown 6.
    /// </summary>
    public enum EventType
    {
        Small,
        Middle,
        Big,
        GunUp,
        GunHide,
        ChangeBackground,
        GunDown,
    }
}
