/*
 * Plays the ending animation at a set frame and from then on keeps the ending object at a fixed
 * offset from the moving item row. Fifty frames later it hides itself if its isReceiveEndBucket
 * setting differs from the controller's, so only the matching ending stays visible.
 */
using UnityEngine;

public class Level3ProcessEnd : MonoBehaviour
{
    public Animator procesEndAnim;
    [Header("结束动画")]
    public float processEndFrame;
    private float processTimeSample;
    private bool isProcessEnd;
    private float hideProcessTimeSample;
    private bool isHideProcessEnd;
    public bool isReceiveEndBucket;
    private Vector3 offsetForItems;
    private bool isMove;

    private void Start()
    {
        processTimeSample = LevelController.Instance.GetTimeSamples4Frame(processEndFrame);
        hideProcessTimeSample = LevelController.Instance.GetTimeSamples4Frame(processEndFrame + 50);
    }
    void Update()
    {
        // Each branch runs once. The else means the hide check runs at the earliest one frame
        // after the start.
        if (!isProcessEnd && LevelController.Instance.GetCurrentTimeSamples() >= processTimeSample)
        {
            isProcessEnd = true;
            procesEndAnim.Play("Move");
            // The offset is taken once, so later row moves carry the object along with them.
            offsetForItems = transform.position - Level3Controller.Instance.itemParent.position;
            isMove = true;
        }
        else if (!isHideProcessEnd && LevelController.Instance.GetCurrentTimeSamples() >= hideProcessTimeSample)
        {
            isHideProcessEnd = true;
            if (isReceiveEndBucket != Level3Controller.Instance.isReceiveEndBucket)
            {
                gameObject.SetActive(false);
            }
        }
        if (isMove)
        {
            transform.position = Level3Controller.Instance.itemParent.position + offsetForItems;
        }
    }
}
