/*
 * Plays a rabbit's Up and Down animations at their timeline frames, taking events in the order
 * added, at most one per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level7Rabbit : MonoBehaviour
{
    public Animator[] anims;
    private Animator currentAnim;

    private int frameEventIndex;
    private List<Level7FrameEventOther> frameEvents = new List<Level7FrameEventOther>();

    private void Update()
    {
        if (frameEventIndex < frameEvents.Count && LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            switch (frameEvents[frameEventIndex].type)
            {
                case Level7FrameEventOther.EventType.Up:
                    // Up picks one of the animators at random and keeps it, so the following Down
                    // plays on the same rabbit.
                    currentAnim = anims[Random.Range(0, anims.Length)];
                    currentAnim.Play("Up");
                    break;
                case Level7FrameEventOther.EventType.Down:
                    currentAnim.Play("Down");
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
