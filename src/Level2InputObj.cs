/*
 * One timed input target for a blow. StartFrame anchors its windows at the event's preludeFrame
 * and slides the object to x 5.29 over one second. Update steps through Early to Final and
 * registers the object for input once. At Final, an untouched object deregisters, marks the rabbit
 * wrong and destroys itself. GetInputScore grades a press by window and sets the rabbit's flags.
 * After a press, Level2Controller's InputTouchUp destroys the object instead.
 */
using UnityEngine;
using DG.Tweening;

public class Level2InputObj : MonoBehaviour,CheckInputItem
{
    public enum State
    {
        New,
        Early,
        LPai,
        Best,
        RPai,
        Late,
        Final
    }

    private State currentState;
    [Header("帧事件")]
    //泡泡出现的点
    public int stateEarlyStartValue;
    //左轻击打
    public int stateLPaiStartValue;
    //中间击打
    public int stateBestStartValue;
    //右轻击打
    public int stateRPailStartValue;
    //太晚输入打击
    public int stateLateStartValue;
    //泡泡消失的点
    public int stateFinalStartValue;

    /// <summary>
    /// A latch so the object registers for input only once while the windows last over several
    /// frames.
    /// </summary>
    private bool isEarly;

    /// <summary>
    /// Holds the preludeFrame, 7 frames before the blow. The controller also uses it to time the
    /// release of a long blow.
    /// </summary>
    [HideInInspector]
    public float startStateFrame;
    [HideInInspector]
    public Level2FrameEventRabbit.EventType frameType;

    /// <summary>
    /// Once pressed, the object is left alive at Final so the controller can grade the release.
    /// </summary>
    private bool isEffectiveInput;

    private bool isCheckState;

    /// <summary>
    /// isCheckState keeps Update idle until StartFrame has run.
    /// </summary>
    void Update()
    {
        if(isCheckState)
        {
            if (LevelController.Instance.IsArriveFrame(startStateFrame + stateFinalStartValue))
            {
                currentState = State.Final;
                if(!isEffectiveInput)
                {
                    Debug.Log("No input");
                    LevelController.Instance.RemoveCheckObjs(this.gameObject);
                    Level2Controller.Instance.rabbit.isInputWrong = true;

                    if(LevelController.Instance.isTeachingScene)
                    {
                        LevelController.Instance.CheckTeachingInputError();
                    }
                    Destroy(this.gameObject);
                }
            }
            else if(LevelController.Instance.IsArriveFrame(startStateFrame+stateLateStartValue))
            {
                currentState = State.Late;
            }
            else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateRPailStartValue))
            {
                currentState = State.RPai;
            }
            else if(LevelController.Instance.IsArriveFrame(startStateFrame + stateBestStartValue))
            {
                currentState = State.Best;
            }
            else if(LevelController.Instance.IsArriveFrame(startStateFrame + stateLPaiStartValue))
            {
                currentState = State.LPai;
            }
            else if(LevelController.Instance.IsArriveFrame(startStateFrame + stateEarlyStartValue))
            {
                currentState = State.Early;
            }
            // Registered in whichever window before Final it is first seen, so a slow frame that
            // skips Early still leaves it pressable.
            if(!isEarly && currentState >= State.Early && currentState < State.Final)
            {
                isEarly = true;

                LevelController.Instance.AddCheckObjs(this.gameObject);
            }
        }
    }

    public void StartFrame(Level2FrameEventRabbit frameEvent)
    {
        startStateFrame = frameEvent.preludeFrame;
        frameType = frameEvent.type;
        isCheckState = true;
        transform.DOMoveX(5.29f, 1);
    }

    /// <summary>
    /// Deregisters the object first, so a second press cannot pick it. Best scores SCORE_BEST, LPai
    /// and RPai score SCORE_NORMAL and set isInputNormal, and Early and Late score 0 and set
    /// isInputWrong. New and Final score 0 and set no flag.
    /// </summary>
    public float GetInputScore()
    {
        float score = 0;

        LevelController.Instance.RemoveCheckObjs(this.gameObject);

        isEffectiveInput = true;
        switch (currentState)
        {
            case State.Early:
                Level2Controller.Instance.rabbit.isInputWrong = true;
                break;
            case State.LPai:
                Level2Controller.Instance.rabbit.isInputNormal = true;
                score = GameConstant.SCORE_NORMAL;
                break;
            case State.Best:
                score = GameConstant.SCORE_BEST;
                break;
            case State.RPai:
                Level2Controller.Instance.rabbit.isInputNormal = true;
                score = GameConstant.SCORE_NORMAL;
                break;
            case State.Late:
                Level2Controller.Instance.rabbit.isInputWrong = true;
                break;
        }

        return score;
    }
}
