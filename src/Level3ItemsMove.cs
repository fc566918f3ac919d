/*
 * Moves the row of rabbits and items left in timed steps. Move events arrive one at a time through
 * AddFrameEvent at setup, or as a whole list through ResetFrameEvent when a tutorial loop starts.
 * Update consumes them in order against the level's playback time and lerps the row toward each
 * StartMove target. Each target's length and duration come from the controller's current rabbit
 * event.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level3ItemsMove : MonoBehaviour
{
    private int frameEventIndex;
    private float startMoveTimeSamples;
    private float allMoveTimeSamples;
    private Vector3 startMoveVec;
    private Vector3 endMoveVec;
    private float lerp;
    /// <summary>
    /// Target of the last started move, kept so that a reset can snap the row there even if that
    /// move had not finished.
    /// </summary>
    private Vector3 lastOneEndVec;
    private List<Level3FrameEventMove> frameEvents = new List<Level3FrameEventMove>();

    void Start()
    {
        // Until the first move the row holds where it was placed.
        startMoveVec = transform.position;
        endMoveVec = transform.position;
        lastOneEndVec = transform.position;
    }

    void Update()
    {
        if (LevelController.Instance.GetCurrentTimeSamples() > 0)
        {
            if (frameEventIndex < frameEvents.Count &&
                LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
            {
                if (frameEvents[frameEventIndex].type == Level3FrameEventMove.EventType.StartMove)
                {
                    startMove(frameEvents[frameEventIndex].frame);
                }
                frameEventIndex++;
            }
            // t runs from 0 to 1 during a move. After that, Vector3.Lerp clamps it, so the row
            // rests on the target until the next StartMove.
            lerp = (LevelController.Instance.GetCurrentTimeSamples() - startMoveTimeSamples) / allMoveTimeSamples;
            transform.position = Vector3.Lerp(startMoveVec, endMoveVec, lerp);
        }
    }

    public void ResetFrameEvent(List<Level3FrameEventMove> moves)
    {
        frameEvents.Clear();
        frameEvents.AddRange(moves);
        frameEventIndex = 0;

        // With both ends pinned to the same point, the lerp returns that point whatever t is,
        // until the next move starts.
        startMoveVec = lastOneEndVec;
        endMoveVec = lastOneEndVec;
    }

    public void AddFrameEvent(Level3FrameEventMove frameEvent)
    {
        frameEvents.Add(frameEvent);
    }
    private void startMove(float frame)
    {
        allMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame(Level3Controller.Instance.GetItemsMoveLengthAndTime().y);
        startMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame(frame);
        startMoveVec = transform.position;
        endMoveVec = transform.position + Vector3.left * Level3Controller.Instance.GetItemsMoveLengthAndTime().x;
        lastOneEndVec = endMoveVec;
    }
}
