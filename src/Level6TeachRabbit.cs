/*
 * Shows each pattern on the teaching rabbit. Update plays the animation for each cue when its
 * frame arrives and shows the normal idle object. Wrong switches to the wrong idle object until
 * the next cue or a reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level6TeachRabbit : MonoBehaviour {

    public Animator anim;
    public IdleAction idleAction;

    public GameObject idleObj;
    public GameObject wrongIdleObj;

    private int frameEventIndex;
    private List<Level6FrameEventTeachRabbit> frameEvents = new List<Level6FrameEventTeachRabbit>();

    void Update()
    {
        // Cues are taken in list order, one per Update; the cursor waits on the next cue's frame,
        // so a later cue cannot fire first.
        if (frameEventIndex < frameEvents.Count && LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            switch (frameEvents[frameEventIndex].type)
            {
                case Level6FrameEventTeachRabbit.EventType.StepOn:
                    anim.Play("StepOn");
                    break;
                case Level6FrameEventTeachRabbit.EventType.OneTwoQuick:
                    anim.Play("OneTwoQuick");
                    break;
                case Level6FrameEventTeachRabbit.EventType.OneTwoSlow:
                    anim.Play("OneTwoSlow");
                    break;
                case Level6FrameEventTeachRabbit.EventType.OneTwoThreeFour:
                    anim.Play("OneTwoThreeFour");
                    break;
            }

            idleObj.SetActive(true);
            wrongIdleObj.SetActive(false);

            frameEventIndex++;
        }
    }

    public void ResetFrameEvent()
    {
        frameEventIndex = 0;

        idleObj.SetActive(true);
        wrongIdleObj.SetActive(false);
    }

    public void AddFrameEvent(Level6FrameEventTeachRabbit frameEvent)
    {
        frameEvents.Add(frameEvent);
    }

    /// <summary>
    /// Plays Idle and swaps the idle objects; ResetFrameEvent and the next cue restore them.
    /// </summary>
    public void Wrong()
    {
        anim.Play("Idle");

        idleObj.SetActive(false);
        wrongIdleObj.SetActive(true);
    }

}
