/*
 * Plays a wolf's cue script. Each cue starts a Roar that lasts until an end frame set by its hold
 * length, then the wolf drops to Idle. Starting a cue also clears the controller's moon flag, so
 * each cue is judged fresh. Wrong, Happy and Rabbit reactions are dropped while the wolf roars, so
 * they only show between the end of a roar and the next cue.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wolf: roars on each cue, then goes idle unless a reaction interrupted it.
/// </summary>
public class Level7Wolf : MonoBehaviour
{
    public Animator anim;
    public IdleAction[] idleActions;

    private int frameEventIndex;
    private float endFrame;
    private bool isRoar;
    private bool isHappy;
    private bool isWrong;

    private List<Level7FrameEvent> frameEvents = new List<Level7FrameEvent>();

    private void Update()
    {
        if (frameEventIndex < frameEvents.Count && LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            roar(frameEvents[frameEventIndex]);
            Level7Controller.Instance.ResetInputCorrect();
            frameEventIndex++;
        }
        // Idle is called every frame after endFrame but acts only while roaring, so it fires once
        // per roar.
        if (LevelController.Instance.IsArriveFrame(endFrame))
        {
            Idle();
        }
    }

    public void ResetFrameEvent()
    {
        frameEventIndex = 0;
        for (int i = 0; i < idleActions.Length; i++)
        {
            idleActions[i].RestartPlayIdle();
        }
    }

    public void StopIdleAction()
    {
        for (int i = 0; i < idleActions.Length; i++)
        {
            idleActions[i].StopIdle();
        }
    }

    public void AddFrameEvent(Level7FrameEvent frameEvent)
    {
        if (frameEvent.type == Level7FrameEvent.EventType.X1)
        {
            frameEvents.Add(frameEvent);
            // An X1 cue roars twice, three frames apart; a cue at frame 100 also adds one at frame
            // 103.
            frameEvents.Add(new Level7FrameEvent(frameEvent.frame + 3, frameEvent.type));
        }
        else
        {
            frameEvents.Add(frameEvent);
        }
    }

    private void roar(Level7FrameEvent frameEvent)
    {
        switch (frameEvent.type)
        {
            case Level7FrameEvent.EventType.X1:
                endFrame = frameEvent.frame + 2f;
                break;
            case Level7FrameEvent.EventType.X2:
                endFrame = frameEvent.frame + 8f;
                break;
            case Level7FrameEvent.EventType.X4:
                endFrame = frameEvent.frame + 18f;
                break;
            case Level7FrameEvent.EventType.X8:
                endFrame = frameEvent.frame + 36f;
                break;
            case Level7FrameEvent.EventType.X16:
                endFrame = frameEvent.frame + 72f;
                break;
        }
        // The roar ends one frame before the hold length, so an X4 cue at frame 200 goes idle at
        // frame 217.
        endFrame -= 1;
        isRoar = true;
        isHappy = false;
        isWrong = false;
        anim.Play("Roar", 0, 0);
    }

    public void Wrong()
    {
        if (!isRoar)
        {
            anim.Play("Wrong");
            isHappy = false;
            isWrong = true;
            isRoar = false;
        }
    }

    public void Happy()
    {
        if (!isRoar)
        {
            anim.Play("Happy");
            isHappy = true;
            isWrong = false;
            isRoar = false;
        }
    }

    public void Rabbit()
    {
        if (!isRoar)
        {
            anim.Play("Rabbit");
            isHappy = true;
            isWrong = false;
            isRoar = false;
        }
    }

    public void Idle()
    {
        if (!isHappy && !isWrong && isRoar)
        {
            anim.Play("Idle");
            isRoar = false;
            isHappy = false;
            isWrong = false;
        }
    }
}
