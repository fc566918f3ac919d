/*
 * Moves the object left in fixed strides on the song timeline. Each time currentFrame is reached,
 * it plans the next stride and moves currentFrame on by fps frames. Every Update then places the
 * object along the current stride.
 */
using UnityEngine;

public class Level5ItemsMove : MonoBehaviour {

    [Header("移动")]
    public float currentFrame;
    private float startMoveTimeSamples;
    private float allMoveTimeSamples;
    private Vector3 startMoveVec;
    private Vector3 endMoveVec;
    private float lerp;

    void Start()
    {
        allMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame(LevelController.Instance.fps);

        startMoveVec = transform.position;
        endMoveVec = transform.position;
    }

    void Update()
    {
        if (LevelController.Instance.GetCurrentTimeSamples() > 0)
        {
            if (LevelController.Instance.IsArriveFrame(currentFrame))
            {
                startMove(currentFrame);
                currentFrame += LevelController.Instance.fps;
            }

            // Vector3.Lerp clamps lerp, so the object rests at endMoveVec between strides; before
            // the first stride, start and end are equal and it stays put.
            lerp = (LevelController.Instance.GetCurrentTimeSamples() - startMoveTimeSamples) / allMoveTimeSamples;
            transform.position = Vector3.Lerp(startMoveVec, endMoveVec, lerp);
        }
    }

    private void startMove(float frame)
    {
        startMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame(frame);
        // Each step starts at the last step's end, even when the last Update fell short of it.
        startMoveVec = endMoveVec;
        // Example: moveLengthFrame 0.05 and fps 30 give a stride of 1.5 units to the left, covered
        // in 30 frames.
        endMoveVec = endMoveVec + Vector3.left * Level5Controller.Instance.moveLengthFrame * LevelController.Instance.fps;
    }

    /// <summary>
    /// Only currentFrame is reset; positions carry on from where the last stride ended.
    /// </summary>
    public void ResetMove()
    {
        currentFrame = 0;
    }
}
