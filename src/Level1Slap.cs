/*
 * Moves one jumping fish, frog or rabbit along a frame-keyed timeline. It plays its sprite frames
 * in step with the level's audio time samples and grades taps on it. StartJump records the start
 * frame and its time-sample position, and marks only the Fish4, Frog2 and Rabbit types as
 * slappable. Update then steps currentState through the Early to Final windows, registers a
 * slappable object with LevelController once, and removes it again at Past. Through
 * CheckInputItem, GetInputScore grades a tap by the current window and spawns feedback objects.
 * Nothing happens in Update until StartJump sets isJump, and the object destroys itself on
 * reaching Final.
 */
using UnityEngine;
using DG.Tweening;
public class Level1Slap : MonoBehaviour,CheckInputItem {
    /// <summary>
    /// Update compares states with &gt;= and &lt;, so the windows must stay in this enum order.
    /// </summary>
    public enum State
    {
        New,
        Early,
        LPai,
        Best,
        RPai,
        Late,
        Past,
        Final
    }
    private State currentState;
    /// <summary>
    /// Each value is a frame offset added to startJumpFrame. Update tests them from Final downward
    /// and keeps the first one reached. With ascending offsets such as Early 10 and Best 20, an
    /// object at startJumpFrame + 15 is in Early.
    /// </summary>
    [Header("帧事件")]
    //鱼头轻射击的开始
    public int stateEarlyStartValue;
    //鱼身轻射击的开始
    public int stateLPaiStartValue;
    //最佳射击开始
    public int stateBestStartValue;
    //鱼身重射击的开始
    public int stateRPailStartValue;
    //鱼尾重射击的开始
    public int stateLateStartValue;
    //射击结束
    public int statePastStartValue;
    //终止值
    public int stateFinalStartValue;

    /// <summary>
    /// The frame taken from the event, in the same units that IsArriveFrame receives.
    /// </summary>
    private float startJumpFrame;
    /// <summary>
    /// The time-sample position of startJumpFrame, used as the zero point for sprite progress.
    /// </summary>
    private float startJumpTimeSamples;
    //动作执行的总时间
    private float allSequenceTimeSamples;

    /// <summary>
    /// One-shot latches. isEarly keeps the object from being registered for input twice, and isPast
    /// keeps the Past handling from running twice.
    /// </summary>
    private bool isEarly;
    private bool isPast;

    [Header("帧动画图片")]
    public Sprite[] frameSprites;

    private SpriteRenderer spriteRenderer;

    [Space(20)]
    [Header("拍鱼或青蛙")]
    public int flyPointIndex;
    public GameObject flyObj;
    public GameObject earlyObj;
    public GameObject lateObj;

    [Header("拍潜水兔")]
    public Sprite rabbitPaiSprite;

    /// <summary>
    /// isCanSlap is true only for Fish4, Frog2 and Rabbit. isEffectiveInput records that
    /// GetInputScore accepted a tap.
    /// </summary>
    private bool isCanSlap;
    private bool isEffectiveInput;

    private Level1FrameEvent.EventType slapType;

    private bool isJump;

    /// <summary>
    /// The hidden Y position, 3.2 below the start, that rabbitMoveDown returns the rabbit to.
    /// </summary>
    private float rabbitShowPointY;

    void Start()
    {
        spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
    }

	void Update () {
        if (isJump)
        {
            // The thresholds are checked from the latest one down, so only the first match in this
            // order sets the state.
            if (LevelController.Instance.IsArriveFrame(startJumpFrame + stateFinalStartValue))
            {
                currentState = State.Final;
            }
            else if (LevelController.Instance.IsArriveFrame(startJumpFrame + statePastStartValue))
            {
                currentState = State.Past;
                // The Past handling runs once. It removes the object from input checking, then
                // treats a rabbit and a fish or frog differently.
                if (isCanSlap && !isPast)
                {
                    isPast = true;

                    LevelController.Instance.RemoveCheckObjs(this.gameObject);

                    if (isRabbit())
                    {
                        // The rabbit must not be slapped, so reaching Past untouched adds one to
                        // gameScore and plays the fly-away object.
                        if (!isEffectiveInput)
                        {
                            createSlapFlyObj();
                            LevelController.Instance.gameScore++;
                        }
                        // The delay of five plan steps matches the length of the rabbitMoveUp
                        // tween.
                        Invoke("rabbitMoveDown", LevelController.Instance.planDeltaTime * 5);
                    }
                    else
                    {
                        //没有拍击粉色区域，教学场景自动检测输入错误
                        if (!isEffectiveInput && LevelController.Instance.isTeachingScene)
                        {
                            LevelController.Instance.CheckTeachingInputError();
                        }
                    }
                }

            }
            else if (LevelController.Instance.IsArriveFrame(startJumpFrame + stateLateStartValue))
            {
                currentState = State.Late;
            }
            else if (LevelController.Instance.IsArriveFrame(startJumpFrame + stateRPailStartValue))
            {
                currentState = State.RPai;
            }
            else if (LevelController.Instance.IsArriveFrame(startJumpFrame + stateBestStartValue))
            {
                currentState = State.Best;
            }
            else if (LevelController.Instance.IsArriveFrame(startJumpFrame + stateLPaiStartValue))
            {
                currentState = State.LPai;
            }
            else if (LevelController.Instance.IsArriveFrame(startJumpFrame + stateEarlyStartValue))
            {
                currentState = State.Early;
            }
            // Registered in whichever window before Past it is first seen, so a slow frame that
            // skips Early still leaves it tappable.
            if (isCanSlap && !isEarly && currentState >= State.Early && currentState < State.Past)
            {
                // isEarly keeps the object from being registered for input more than once
                // while these windows hold over several frames.
                isEarly = true;
                LevelController.Instance.AddCheckObjs(this.gameObject);
            }

            if (currentState != State.Final)
            {
                // Sprites advance only once the audio position is above zero.
                if (LevelController.Instance.GetCurrentTimeSamples() > 0)
                {
                    //当前经过的时间比上总的时间，得到经历的百分比
                    float progress = (LevelController.Instance.GetCurrentTimeSamples() - startJumpTimeSamples) / allSequenceTimeSamples;
                    //转换成经历的帧数
                    int frameIndex = Mathf.FloorToInt(progress * frameSprites.Length);
                    if (frameIndex < frameSprites.Length)
                    {
                        spriteRenderer.sprite = frameSprites[Mathf.Clamp(frameIndex, 0, frameSprites.Length - 1)];
                    }
                }
            }
            else
            {
                // On Final the object removes itself, including slapped objects that were already
                // made invisible.
                Destroy(this.gameObject);
            }
         
        }
	}

    /// <summary>
    /// Arms the timeline. This must run before Update does anything, because isJump gates all of
    /// it.
    /// </summary>
    public void StartJump(Level1FrameEvent frameEvent)
    {
        isJump = true;
        startJumpFrame = frameEvent.frame;
        slapType = frameEvent.type;
        if (frameEvent.type == Level1FrameEvent.EventType.Fish4 || frameEvent.type == Level1FrameEvent.EventType.Frog2 || frameEvent.type == Level1FrameEvent.EventType.Rabbit)
        {
            isCanSlap = true;
        }

        if (isRabbit())
        {
            rabbitMoveUp();
        }

        startJumpTimeSamples = LevelController.Instance.GetTimeSamples4Frame(startJumpFrame);
        //动作执行的总时间
        allSequenceTimeSamples = LevelController.Instance.GetTimeSamples4Frame(frameSprites.Length);
    }

    /// <summary>
    /// Returns 0 unless the object is slappable and the bear can slap. An accepted tap deregisters
    /// the object first, so it cannot be graded twice. Every rabbit window from Early to Late
    /// counts as wrong and scores 0. Fish and frogs score SCORE_BEST in Best and SCORE_NORMAL in
    /// LPai or RPai, and 0 in Early or Late.
    /// </summary>
    public float GetInputScore()
    {
        float score = 0;
        if (isCanSlap && Level1Controller.Instance.bear.isCanPai())
        {
            isEffectiveInput = true;
            LevelController.Instance.RemoveCheckObjs(this.gameObject);

            if (isRabbit())
            {
                if (currentState == State.Early
                    || currentState == State.LPai
                    || currentState == State.Best
                    || currentState == State.RPai
                    || currentState == State.Late)
                {
                    LevelController.Instance.mouse.MouseDownWrong();
                    Level1Controller.Instance.bear.Pai(Level1Bear.BearPai.Rabbit);

                    // Every remaining animation frame is replaced, so the rest of the jump shows
                    // the slapped rabbit.
                    for (int i = 0; i < frameSprites.Length; i++)
                    {
                        frameSprites[i] = rabbitPaiSprite;
                    }

                    createLateSlapObj();
                }
            }
            else
            {
                switch (currentState)
                {
                    case State.Early:
                        LevelController.Instance.mouse.MouseDownWrong();
                        Level1Controller.Instance.bear.Pai(Level1Bear.BearPai.Wrong);
                        break;
                    case State.LPai:
                        LevelController.Instance.mouse.MouseDownNormal();
                        Level1Controller.Instance.bear.Pai(Level1Bear.BearPai.Normal);
                        score = GameConstant.SCORE_NORMAL;
                        createEarlySlapObj();
                        // Setting alpha to zero hides the fish while Update keeps running until
                        // Final destroys it.
                        spriteRenderer.color = new Color(1, 1, 1, 0);
                        break;
                    case State.Best:
                        LevelController.Instance.mouse.MouseDownBest();
                        Level1Controller.Instance.bear.Pai(Level1Bear.BearPai.Best);
                        score = GameConstant.SCORE_BEST;
                        createSlapFlyObj();
                        spriteRenderer.color = new Color(1, 1, 1, 0);
                        break;
                    case State.RPai:
                        LevelController.Instance.mouse.MouseDownNormal();
                        Level1Controller.Instance.bear.Pai(Level1Bear.BearPai.Normal);
                        score = GameConstant.SCORE_NORMAL;
                        createLateSlapObj();
                        spriteRenderer.color = new Color(1, 1, 1, 0);
                        break;
                    case State.Late:
                        LevelController.Instance.mouse.MouseDownWrong();
                        Level1Controller.Instance.bear.Pai(Level1Bear.BearPai.Wrong);
                        break;
                }
            }
        }

        return score;
    }

    /// <summary>
    /// The three spawners place their prefab at the matching Level1Controller point list by
    /// flyPointIndex and parent it under the controller. flyPointIndex must be in range for each
    /// list.
    /// </summary>
    void createSlapFlyObj()
    {
        GameObject obj = Instantiate(flyObj);
        obj.transform.position = Level1Controller.Instance.flyPoints[flyPointIndex].position;
        obj.transform.SetParent(Level1Controller.Instance.gameObject.transform);
    }

    void createEarlySlapObj()
    {
        GameObject obj = Instantiate(earlyObj);
        obj.transform.position = Level1Controller.Instance.earlyPoints[flyPointIndex].position;
        obj.transform.SetParent(Level1Controller.Instance.gameObject.transform);
    }

    void createLateSlapObj()
    {
        GameObject obj = Instantiate(lateObj);
        obj.transform.position = Level1Controller.Instance.latePoints[flyPointIndex].position;
        obj.transform.SetParent(Level1Controller.Instance.gameObject.transform);
    }

    bool isRabbit()
    {
        return slapType == Level1FrameEvent.EventType.Rabbit;
    }

    /// <summary>
    /// Drops the rabbit 3.2 units and sets z to 0, then eases it back up to its start Y over five
    /// plan steps.
    /// </summary>
    void rabbitMoveUp()
    {
        float initPoint = this.transform.position.y;
        rabbitShowPointY = initPoint - 3.2f;
        this.transform.position = new Vector3(this.transform.position.x, rabbitShowPointY, 0);
        this.transform.DOMoveY(initPoint, LevelController.Instance.planDeltaTime * 5).SetEase(Ease.OutQuad);
    }

    void rabbitMoveDown()
    {
        this.transform.DOMoveY(rabbitShowPointY, LevelController.Instance.planDeltaTime * 5).SetEase(Ease.InQuad);
    }

    /// <summary>
    /// Sinks 3.2 units from the current position and destroys the object when the tween completes.
    /// </summary>
    public void AutoMoveDownHide()
    {
        this.transform.DOMoveY(this.transform.position.y - 3.2f, LevelController.Instance.planDeltaTime * 5).SetEase(Ease.InQuad).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }

}
