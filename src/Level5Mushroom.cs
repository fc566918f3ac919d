/*
 * Plays the mushroom's move clips on the timeline. After StartFrameEvent, each entry of
 * frameEvents, offset by the start frame and waitFrame, plays Move_<index> once and in order.
 */
using UnityEngine;

public class Level5Mushroom : MonoBehaviour {

    public Animator anim;
    public float waitFrame;
    public float[] frameEvents;

    private int frameIndex;
    private float startFrame;
    private bool isMove;

    public void StartFrameEvent(float frame)
    {
        startFrame = frame;
        isMove = true;

    }

    void Update()
    {
        if (isMove)
        {
            // At most one clip per Update; the bounds check stops it after the last entry.
            if (frameIndex < frameEvents.Length && LevelController.Instance.IsArriveFrame(frameEvents[frameIndex] + startFrame + waitFrame))
            {
                anim.Play("Move_" + frameIndex);
                frameIndex++;
            }
        }
    }

    /// <summary>
    /// Level5Item calls StopMove, which freezes the animator, and then this, which destroys the
    /// mushroom.
    /// </summary>
    public void EventCallbackMoveEnd()
    {
        Destroy(gameObject);
    }

    public void StopMove()
    {
        isMove = false;
        anim.enabled = false;
    }
}
