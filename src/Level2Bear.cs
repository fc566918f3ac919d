/*
 * Plays the bear's animations at scheduled frames and passes each move on to its wood. Events are
 * appended by AddFrameEvent, and Update fires the one at frameEventIndex once its frame is
 * reached, then advances. ResetFrameEvent rewinds the list so the same timeline can play again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level2Bear : MonoBehaviour {

    public Animator anim;
    public Level2Wood wood;

    private int frameEventIndex;

    private List<Level2FrameEventBear> frameEvents = new List<Level2FrameEventBear>();

    void Update()
    {
        // Only the event at the head of the list is tested, so events must be in ascending frame
        // order. Events that share a frame fire on consecutive Updates, one per Update.
        if(frameEventIndex<frameEvents.Count&&LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            switch (frameEvents[frameEventIndex].type)
            {
                case Level2FrameEventBear.EventType.UpHand:
                    UpHand();
                    break;
                case Level2FrameEventBear.EventType.MoveLeftShort:
                    Move("MoveLeft_Short");
                    break;
                case Level2FrameEventBear.EventType.MoveRightShort:
                    Move("MoveRight_Short");
                    break;
                case Level2FrameEventBear.EventType.MoveLeftLong:
                    Move("MoveLeft_Long");
                    break;
                case Level2FrameEventBear.EventType.MoveRightLong:
                    Move("MoveRight_Long");
                    break;
                case Level2FrameEventBear.EventType.FreeHand:
                    FreeHand();
                    break;
            }
            frameEventIndex++;
        }
    }

    public void ResetFrameEvent()
    {
        frameEventIndex = 0;
    }

    public void AddFrameEvent(Level2FrameEventBear frameEvent)
    {
        frameEvents.Add(frameEvent);
    }

    #region 帧事件
    /// <summary>
    /// UpHand also returns the wood to Idle, while the move events send the wood the same clip name
    /// the bear plays.
    /// </summary>
    public void UpHand()
    {
        anim.Play("UpHand");
        wood.Idle();
    }

    public void FreeHand()
    {
        anim.Play("FreeHand");
    }

    public void Move(string name)
    {
        anim.Play(name);
        wood.Move(name);
    }

    public void Hit()
    {
        anim.Play("Hit");
    }
    #endregion
}
