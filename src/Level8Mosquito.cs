/*
 * An insect spawned by the controller that moves through timing states, measured in frames from
 * its start. It registers for input once pressable and destroys itself at its final state. The
 * controller presses it through GetInputScore, which grades by the current state; Middle and Big
 * insects also carry a release reference for InputTouchUp. It slides in on spawn and slides out at
 * hideFrame or shortly after a wrong press, flipping between two sprites on the controller's frame
 * parity.
 */
using DG.Tweening;
using UnityEngine;

public class Level8Mosquito : MonoBehaviour, CheckInputItem
{
    State currentState;
    /// <summary>
    /// Update and the registration check compare states by order, so the members must stay in time
    /// order.
    /// </summary>
    public enum State
    {
        New,

        Early, // 帧事件
        LPai,
        Best,
        RPai,
        Late,

        Past, // 帧事件
        Final, // 帧事件
    }
    [Header("帧事件")]
    public float stateEarlyStartValue;
    public float stateLPaiStartValue;
    public float stateBestStartValue;
    public float stateRPailStartValue;
    public float stateLateStartValue;
    public float statePastStartValue;
    public float stateFinalStartValue;

    [HideInInspector]
    public float startShowFrame;
    bool isEarly;
    bool isPast;
    bool isFinal;

    Vector3 showVec;
    [Header("移动")]
    public float showMove = 10.92f;
    public float hideMove = 11.6f;
    public float hideFrame;
    bool isHide;
    float inputErrorHideFrame;
    
    [Header("动画")]
    public Sprite[] frameSprites;
    SpriteRenderer spriteRenderer;

    public GameObject levelUpObj;

    [Header("死亡")]
    public GameObject deadObj;

    /// <summary>
    /// Set by any press, scored or not, so reaching Past does not report a miss for it.
    /// </summary>
    bool isEffectiveInput;

    /// <summary>
    /// False until StartFrame runs; Update does nothing before then.
    /// </summary>
    bool isCheckFrame;

    [HideInInspector]
    public Level8FrameEvent.EventType frameType;
    [HideInInspector]
    public int pointIndex;

    /// <summary>
    /// Offset in frames from the start to the point that release timing is measured from.
    /// </summary>
    public float inputUpEarlyFrame;
    [HideInInspector]
    public float inputUpEarlyTimeSameple;

    float inputDownScore;

    void Update()
    {
        if (isCheckFrame)
        {
            // Example: with a start of 100, Best at 8 and RPai at 10, at frame 109 the Final,
            // Past, Late and RPai tests fail and Best is chosen.
            if (LevelController.Instance.IsArriveFrame(startShowFrame + stateFinalStartValue))
            {
                currentState = State.Final;
                if (!isFinal)
                {
                    isFinal = true;
                    Destroy(gameObject);
                }
            }
            else if (LevelController.Instance.IsArriveFrame(startShowFrame + statePastStartValue))
            {
                currentState = State.Past;
                if (!isPast)
                {
                    isPast = true;
                    // An insect still unpressed at Past counts as a miss. It leaves the check list
                    // and, in teaching, reports the error.
                    if(!isEffectiveInput)
                    {
                        LevelController.Instance.RemoveCheckObjs(gameObject);
                        if (LevelController.Instance.isTeachingScene)
                        {
                            LevelController.Instance.CheckTeachingInputError();
                        }
                    }
                }
            }
            else if (LevelController.Instance.IsArriveFrame(startShowFrame + stateLateStartValue))
            {
                currentState = State.Late;
            }
            else if (LevelController.Instance.IsArriveFrame(startShowFrame + stateRPailStartValue))
            {
                currentState = State.RPai;
            }
            else if (LevelController.Instance.IsArriveFrame(startShowFrame + stateBestStartValue))
            {
                currentState = State.Best;
            }
            else if (LevelController.Instance.IsArriveFrame(startShowFrame + stateLPaiStartValue))
            {
                currentState = State.LPai;
            }
            else if (LevelController.Instance.IsArriveFrame(startShowFrame + stateEarlyStartValue))
            {
                currentState = State.Early;
            }
            // Registered in whichever stage before Past it is first seen, so a slow frame that
            // skips Early still leaves it pressable.
            if (!isEarly && currentState >= State.Early && currentState < State.Past)
            {
                isEarly = true;
                LevelController.Instance.AddCheckObjs(gameObject);
            }
            // Teaching ignores the wrong-press exit and leaves only at hideFrame.
            if(LevelController.Instance.isTeachingScene)
            {
                if (!isHide && LevelController.Instance.IsArriveFrame(startShowFrame + hideFrame))
                {
                    isHide = true;
                    hideAction();
                }
            }
            else
            {
                if (!isHide)
                {
                    // inputErrorHideFrame holds stopInputFrame, or the frame of a wrong press, so
                    // a wrongly pressed insect leaves 4 frames after the press.
                    if (LevelController.Instance.IsArriveFrame(startShowFrame + hideFrame) || LevelController.Instance.IsArriveFrame(inputErrorHideFrame + 4))
                    {
                        isHide = true;
                        hideAction();
                    }
                }
            }
            
            // Needs at least two sprites.
            spriteRenderer.sprite = frameSprites[Level8Controller.Instance.currentFrame % 2];
        }
    }

    /// <summary>
    /// Must be called right after spawning. Copies the event's frame, type and point, and presets
    /// the wrong-press exit to stopInputFrame.
    /// </summary>
    public void StartFrame(Level8FrameEvent frameEvent)
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        startShowFrame = frameEvent.frame;
        frameType = frameEvent.type;
        pointIndex = frameEvent.point;
        if (frameType != Level8FrameEvent.EventType.Small)
        {
            // Converted to audio samples here because InputTouchUp compares it with
            // GetCurrentTimeSamples.
            inputUpEarlyTimeSameple = LevelController.Instance.GetTimeSamples4Frame(startShowFrame + inputUpEarlyFrame);
        }
        inputErrorHideFrame = LevelController.Instance.stopInputFrame;
        isCheckFrame = true;
        showAction();
    }

    /// <summary>
    /// Called once per press on the held insect. Removes it from the check list so no later press
    /// can reach it, and returns 0 outside LPai, Best and RPai, which the controller treats as a
    /// wrong press.
    /// </summary>
    public float GetInputScore()
    {
        float score = 0;
        isEffectiveInput = true;
        LevelController.Instance.RemoveCheckObjs(gameObject);
        switch (currentState)
        {
            case State.New:
                break;
            case State.Early:
                LevelController.Instance.mouse.MouseDownWrong();
                // Converts the current sample position to a frame so the insect leaves four frames
                // later. For example, 88200 samples at 4410 per frame gives frame 20, with the
                // exit at 24.
                inputErrorHideFrame = LevelController.Instance.GetCurrentTimeSamples() / LevelController.Instance.discTimeSamplesFps;
                break;
            case State.LPai:
                LevelController.Instance.mouse.MouseDownNormal();
                score = GameConstant.SCORE_NORMAL;
                break;
            case State.Best:
                LevelController.Instance.mouse.MouseDownBest();
                score = GameConstant.SCORE_BEST;
                break;
            case State.RPai:
                LevelController.Instance.mouse.MouseDownNormal();
                score = GameConstant.SCORE_NORMAL;
                break;
            case State.Late:
                LevelController.Instance.mouse.MouseDownWrong();
                inputErrorHideFrame = LevelController.Instance.GetCurrentTimeSamples() / LevelController.Instance.discTimeSamplesFps;
                break;
            case State.Past:
                break;
            case State.Final:
                break;
        }
        inputDownScore = score;
        return score;
    }

    /// <summary>
    /// Starts showMove units to the right and slides back to its placed x in 0.48 seconds. Middle
    /// and Big insects hide their sprite behind the level-up effect until LevelUpFinish is called.
    /// </summary>
    void showAction()
    {
        showVec = transform.position;
        transform.position += Vector3.right * showMove;
        transform.DOMoveX(showVec.x, 0.48f);
        if (frameType != Level8FrameEvent.EventType.Small)
        {
            levelUp();
        }
    }
    /// <summary>
    /// Slides to hideMove units left of the placed x in 0.32 seconds; the object stays until Final
    /// destroys it.
    /// </summary>
    void hideAction()
    {
        transform.DOMoveX(showVec.x - hideMove, 0.32f);
    }

    void levelUp()
    {
        levelUpObj.SetActive(true);
        spriteRenderer.enabled = false;

    }
    public void LevelUpFinish()
    {
        levelUpObj.SetActive(false);
        spriteRenderer.enabled = true;
    }

    /// <summary>
    /// Leaves a death effect at the same spot under the same parent, half size for Small insects,
    /// then removes itself.
    /// </summary>
    public void Dead()
    {
        GameObject deadEffect = Instantiate(deadObj);
        deadEffect.transform.SetParent(transform.parent);
        deadEffect.transform.position = transform.position;
        if (frameType == Level8FrameEvent.EventType.Small)
        {
            deadEffect.transform.localScale = Vector3.one * 0.5f;
        }
        Destroy(gameObject);
    }
}
