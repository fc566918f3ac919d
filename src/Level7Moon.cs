/*
 * Plays the moon's Up and Down animations at their timeline frames, in the order the controller
 * added them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level7Moon : MonoBehaviour
{
    public Animator anim;

    private int frameEventIndex;
    private List<Level7FrameEventOther> frameEvents = new List<Level7FrameEventOther>();

    private void Update()
    {
        // Handles at most one event per frame, and the index only moves forward, so events must be
        // added in frame order.
        if (frameEventIndex < frameEvents.Count && LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            switch (frameEvents[frameEventIndex].type)
            {
                case Level7FrameEventOther.EventType.Up:
                    anim.Play("Up");
                    break;
                case Level7FrameEventOther.EventType.Down:
                    anim.Play("Down");
                    break;
            }
            frameEventIndex++;
        }
    }

    public void ResetFrameEvent()
    {
        frameEventIndex = 0;
    }

    public void AddFrameEvent(Level7FrameEventOther frameEvent)
    {
        frameEvents.Add(frameEvent);
    }

}
