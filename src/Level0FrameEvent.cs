/*
 * Describes one kick: its frame and its fruit type. The derived take and second-kick frames, and
 * the flags the rabbit sets as it does each step, are stored alongside.
 */
using UnityEngine;

[System.Serializable]
public class Level0FrameEvent
{
    [Header("Event Info")]
    public EventType type;
    public float frame;
    [HideInInspector] public float takeFrame;
    [HideInInspector] public float kick2Frame;

    [HideInInspector] public bool isTake;
    [HideInInspector] public bool isKick;
    [HideInInspector] public bool isKick2;

    /// <summary>
    /// Values 0 to 2 are single kicks and 3 to 5 double kicks. type % 3 picks the fruit prefab and
    /// type / 3 picks the kick count.
    /// </summary>
    public enum EventType
    {   
        Cherry,
        Orange,
        Lemon,
        Cherry2,
        Orange2,
        Lemon2,
    }
}
