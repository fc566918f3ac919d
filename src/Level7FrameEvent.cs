/*
 * One wolf or bear cue, holding its timeline frame, its hold-length type and a moon flag; the type
 * is cast from disc data, so enum order matters.
 */
using UnityEngine;

[System.Serializable]
public class Level7FrameEvent
{
    public enum EventType
    {
        X1,
        X2,
        X4,
        X8,
        X16,
        Roar,
    }

    [Header("Event Info")]
    public EventType type;
    public float frame;
    public bool isMoon;

    public Level7FrameEvent(float f, EventType t, bool m = false)
    {
        this.frame = f;
        this.type = t;
        this.isMoon = m;
    }
}
