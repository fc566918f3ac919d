/*
 * While idle, rotates bearTF about Z to the next angle in rotates whenever LevelController's clock
 * reaches the next frameEvents frame, then advances the event index past frames already reached.
 * HomeController calls ResetIdle, StopIdle and ContinueIdle.
 */
using UnityEngine;

public class HomeBearAction : MonoBehaviour {
    public Transform bearTF;

    [System.Serializable]
    public class FrameEvent
    {
        public float frame;
    }
    public FrameEvent[] frameEvents;
    private int frameEventIndex = 0;

    public float[] rotates;
    private int rotateIndex = 0;

    private bool isIdle = true;

    private void Update()
    {
        if (isIdle && frameEventIndex < frameEvents.Length && LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            // Angles cycle; an empty rotates array makes this modulo throw.
            bearTF.localRotation = Quaternion.AngleAxis(rotates[rotateIndex % rotates.Length], Vector3.forward);
            rotateIndex++;
            int arriveFrameIndex = getLastOneArriveFrameIndex(frameEventIndex);
            // Moves to arriveFrameIndex + 1: frames 10, 20, 30 with the clock at 25 take the index
            // from 0 to 2.
            frameEventIndex += 1 + (arriveFrameIndex - frameEventIndex);
        }
    }
    private int getLastOneArriveFrameIndex(int index)
    {
        for (int i = index; i < frameEvents.Length; i++)
        {
            if (!LevelController.Instance.IsArriveFrame(frameEvents[i].frame))
            {
                // Returns the last event reached, the one before the first not yet reached.
                return i - 1;
            }
        }
        // Reached only when every remaining event has passed; the caller then advances by one per
        // Update.
        return index;
    }

    public void ResetIdle()
    {
        this.isIdle = true;
        this.frameEventIndex = 0;
    }
    public void ContinueIdle()
    {
        this.isIdle = true;
    }
    public void StopIdle()
    {
        this.isIdle = false;
    }
}
