/*
 * A record for the rabbit events with codes 6 to 8. A blow gets a preludeFrame 7 frames before its
 * frame; for a blow at 50, that is 43. Nod keeps its own frame.
 */
using UnityEngine;

[System.Serializable]
public class Level2FrameEventRabbit {

    public enum EventType
    {
        //小的泡泡<6 21
        BlowShort=6,
        //大的泡泡<7 14
        BlowLongDown=7,
        //点头<8 18 53>
        Nod=8,
    }

    [Header("Event Info")]
    public EventType type = EventType.BlowShort;

    public float frame;
    //多少帧前音效出现
    public float preludeFrame;

    public Level2FrameEventRabbit(float f,EventType t)
    {
        frame = f;
        type = t;
        if (type == EventType.BlowLongDown || type == EventType.BlowShort)
        {
            preludeFrame = frame - 7;
        }
        else
        {
            preludeFrame = frame;
        }
    }
}
