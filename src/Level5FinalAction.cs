/*
 * Drives the level's closing sequence on the song timeline. Start turns the move window from
 * frames into time samples. Update waits for startMoveFrame, then records the current position,
 * hides the last ground piece and slides toward moveEndVec by the fraction of that window that has
 * elapsed. While the object moves, it fires the bear's four final jumps, then its drop, then the
 * end audio and objects. A flag guards each of these so it fires once.
 */
using UnityEngine;

public class Level5FinalAction : MonoBehaviour {

    [Header("移动")]

    private float startMoveTimeSamples;
    private float allMoveTimeSamples;
    private Vector3 startMoveVec;

    private float lerp;
    private bool isMove;

    [Header("城堡")]
    public float startMoveFrame;
    public float stopMoveFrame;

    public Vector3 moveEndVec;

    public Level5Background ground;
    public Level5Background tree;

    [Header("跳")]
    public float jumpFrame0;
    public float jumpFrame1;
    public float jumpFrame2;
    public float jumpFrame3;


    private bool isJump0;
    private bool isJump1;
    private bool isJump2;
    private bool isJump3;

    [Header("下落")]
    public float startDropFrame;
    public float stopDropFrame;

    private bool isDrop;
    private bool isStop;

    [Header("结束")]
    public AudioSource audioSource;
    public GameObject springObj;
    public GameObject endActionObj;

    void Start()
    {
        allMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame(stopMoveFrame - startMoveFrame);
        startMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame(startMoveFrame);
    }

    void Update()
    {
        // Nothing runs until the current time samples are positive.
        if (LevelController.Instance.GetCurrentTimeSamples() > 0)
        {


            if (!isMove && LevelController.Instance.IsArriveFrame(startMoveFrame))
            {
                startMoveVec = transform.position;
                isMove = true;

                //result前边一格消失
                ground.ResetLastOneGround();
            }

            if (isMove)
            {
                // With S0 = startMoveTimeSamples and N = allMoveTimeSamples, a current time of S0
                // + N/2 gives lerp 0.5, halfway; Vector3.Lerp clamps lerp to 0..1, so the object
                // rests on moveEndVec once the window has passed.
                lerp = (LevelController.Instance.GetCurrentTimeSamples() - startMoveTimeSamples) / allMoveTimeSamples;
                transform.position = Vector3.Lerp(startMoveVec, moveEndVec, lerp);


                // The checks form one else-if chain, so at most one of these events fires per
                // Update and the rest are taken on later frames; none is checked before the move
                // has started.
                if (!isJump0 && LevelController.Instance.IsArriveFrame(jumpFrame0))
                {
                    isJump0 = true;
                    Level5Controller.Instance.bear.FinalJump(0);
                }
                else if (!isJump1 && LevelController.Instance.IsArriveFrame(jumpFrame1))
                {
                    isJump1 = true;
                    Level5Controller.Instance.bear.FinalJump(1);
                }
                else if (!isJump2 && LevelController.Instance.IsArriveFrame(jumpFrame2))
                {
                    isJump2 = true;
                    Level5Controller.Instance.bear.FinalJump(2);
                }
                else if (!isJump3 && LevelController.Instance.IsArriveFrame(jumpFrame3))
                {
                    isJump3 = true;
                    Level5Controller.Instance.bear.FinalJump(3);
                }
                else if (!isDrop && LevelController.Instance.IsArriveFrame(startDropFrame))
                {
                    isDrop = true;
                    Level5Controller.Instance.bear.Drop();
                }
                else if (!isStop && LevelController.Instance.IsArriveFrame(stopDropFrame))
                {
                    isStop = true;
                    audioSource.Play();
                    springObj.SetActive(true);
                    endActionObj.SetActive(true);
                }

            }
        }
    }
}
