/*
 * Handles one timed item the bear must jump at. StartFrame stores the event frame and type and
 * arms Update. Update steps the item through timing windows offset from that frame, puts it on
 * LevelController's check list once a window opens, and advances its sprite animation. An input
 * reaches GetInputScore, which scores by the current window, reacts through the cursor and bear,
 * and may start the hide coroutine. Reaching Past with no input counts as a miss. Mushroom items
 * also spawn and control a Level5Mushroom.
 */
using UnityEngine;
using System.Collections;

public class Level5Item : MonoBehaviour, CheckInputItem {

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

    private State currentState = State.New;

    /// <summary>
    /// Frame offsets added to the event frame at which each window begins; the Update chain steps
    /// through them only if they increase from Early to Final.
    /// </summary>
    [Header("帧事件")]
    public float stateEarlyStartValue;
    public float stateLPaiStartValue;
    public float stateBestStartValue;
    public float stateRPailStartValue;
    public float stateLateStartValue;
    public float statePastStartValue;
    public float stateFinalStartValue;

    private float startJumpFrame;
    private float startJumpTimeSamples;
    private float allSequenceTimeSamples;

    private bool isEarly;
    private bool isPast;



    [Header("蘑菇")]
    public GameObject mushroomObj;

    private Level5Mushroom mushroom;

    [Header("帧动画图片")]
    public Sprite[] frameSprites;
    private SpriteRenderer spriteRenderer;

    [Header("消失动画")]
    public Sprite[] hideFrameSprites;
    public float hideWaitTime;

    /// <summary>
    /// Cleared by the hide coroutine so the per-frame animation stops overwriting the hide frames.
    /// </summary>
    private bool isChangeFrameSprite = true;

    [Header("鼹鼠高兴")]
    public Sprite mouseHappySprite;

    /// <summary>
    /// Set by any input that reaches GetInputScore, even an Early or Late one, so such an item is
    /// not counted again as a miss at Past.
    /// </summary>
    private bool isEffectiveInput;
    private bool isCheckFrame;
    private float lerp;

    private Level5FrameEvent.EventType frameType;

    void Update()
    {
        if (isCheckFrame)
        {
            //检查完成后销毁
            if (LevelController.Instance.IsArriveFrame(startJumpFrame + stateFinalStartValue))
            {
                currentState = State.Final;
            }
            //Past状态下操作无效
            else if (LevelController.Instance.IsArriveFrame(startJumpFrame + statePastStartValue))
            {
                currentState = State.Past;

                //在太晚状态下检查是否有操作
                if (!isPast)
                {
                    isPast = true;
                    // With no input the item leaves the check list, a Mouse item kills the bear,
                    // and the teaching scene reports the miss.
                    if (!isEffectiveInput)
                    {
                        LevelController.Instance.RemoveCheckObjs(gameObject);

                        if (frameType == Level5FrameEvent.EventType.Mouse)
                        {
                            Level5Controller.Instance.bear.Dead();//太慢死熊熊
                                                                 
                        }
                        if (LevelController.Instance.isTeachingScene)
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
            //在检查状态中检查是否有操作（跳过Early的慢帧也在Past之前加入）
            if (!isEarly && currentState >= State.Early && currentState < State.Past)
            {
                isEarly = true;
                LevelController.Instance.AddCheckObjs(gameObject);
            }
            if (isChangeFrameSprite && LevelController.Instance.GetCurrentTimeSamples() > 0)
            {
                if (currentState != State.Final)
                {
                    // allSequenceTimeSamples spans frameSprites.Length frames, so lerp * Length is
                    // the number of frames elapsed since the event: with 8 sprites and 3.5 frames
                    // elapsed, index is 3. Before the event or after the last sprite the index is
                    // out of range and the sprite is left unchanged.
                    lerp = (LevelController.Instance.GetCurrentTimeSamples() - startJumpTimeSamples) / allSequenceTimeSamples;
                    int index = Mathf.FloorToInt(lerp * frameSprites.Length);
                    if (index < frameSprites.Length && index >= 0)
                    {
                        spriteRenderer.sprite = frameSprites[index];
                    }
                }
            }

            // Items that have scrolled past x = -13 are destroyed, whatever their state.
            if (transform.position.x < -13)
                Destroy(gameObject);
        }
    }

    /// <summary>
    /// Must run before Update does anything: it caches the SpriteRenderer and sets isCheckFrame.
    /// </summary>
    public void StartFrame(Level5FrameEvent frameEvent)
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        isCheckFrame = true;

        startJumpFrame = frameEvent.frame;
        frameType = frameEvent.type;

        startJumpTimeSamples = LevelController.Instance.GetTimeSamples4Frame(startJumpFrame);
        allSequenceTimeSamples = LevelController.Instance.GetTimeSamples4Frame(frameSprites.Length);

        // A Mushroom item spawns its own Level5Mushroom from the same frame and keeps the
        // reference, so a hit can stop and remove it.
        if (frameEvent.type == Level5FrameEvent.EventType.Mushroom)
        {
            mushroom = GameObject.Instantiate(mushroomObj).GetComponent<Level5Mushroom>();
            mushroom.StartFrameEvent(frameEvent.frame);
        }
    }


    //小熊输入
    public float GetInputScore()
    {
        // Each call takes the item off the check list and marks the input effective; a state with
        // no case below scores 0 and the bear does not react.
        float score = 0;

        isEffectiveInput = true;

        LevelController.Instance.RemoveCheckObjs(gameObject);

        switch (currentState)
        {
            case State.Early:
            case State.Late:
                // Early or Late gives the wrong cursor and 0 score, and the bear jumps with
                // NoItem; on a Mouse item it also dies.
                LevelController.Instance.mouse.MouseDownWrong();
                if (frameType == Level5FrameEvent.EventType.Mouse)
                {
                    Level5Controller.Instance.bear.Dead();//太快死熊熊
                }
                bearJump(false);
                break;
            case State.LPai:
            case State.RPai:
                LevelController.Instance.mouse.MouseDownNormal();
                score = GameConstant.SCORE_NORMAL;
                hideItem();
                bearJump(true);
                break;
            case State.Best:
                LevelController.Instance.mouse.MouseDownBest();
                score = GameConstant.SCORE_BEST;
                hideItem();
                bearJump(true);
                break;
        }

        return score;

    }

    /// <summary>
    /// A correct input on a Mushroom uses the mushroom jump, other correct inputs pass the item
    /// type, and a wrong one passes NoItem.
    /// </summary>
    private void bearJump(bool isCorrect)
    {
        if (isCorrect)
        {
            if (frameType == Level5FrameEvent.EventType.Mushroom)
            {
                Level5Controller.Instance.bear.JumpMushroom();
            }
            else
            {
                Level5Controller.Instance.bear.Jump(frameType);
            }
        }
        else
        {
            Level5Controller.Instance.bear.Jump(Level5FrameEvent.EventType.NoItem);
        }
    }

    private void hideItem()
    {
        StartCoroutine(IE_HideItemAction());
    }



    private IEnumerator IE_HideItemAction()
    {
        // Waits hideWaitTime frame lengths of planDeltaTime each. With no hide sprites the item is
        // destroyed at once; otherwise the mushroom is stopped and destroyed and the hide frames
        // play one per planDeltaTime, leaving the last one shown.
        yield return new WaitForSeconds(hideWaitTime * LevelController.Instance.planDeltaTime);

        isChangeFrameSprite = false;
        if (hideFrameSprites == null || hideFrameSprites.Length == 0)
        {
            Destroy(gameObject);
        }
        else
        {
            if (frameType == Level5FrameEvent.EventType.Mushroom && mushroom != null)
            {
                mushroom.StopMove();
                mushroom.EventCallbackMoveEnd();
            }
            //播放正确按下的动画
            for (int i = 0; i < hideFrameSprites.Length; i++)
            {
                spriteRenderer.sprite = hideFrameSprites[i];

                yield return new WaitForSeconds(LevelController.Instance.planDeltaTime);

            }

        }
    }

    //若是鼹鼠 换表情
    public void SetMouseHappy()
    {
        if(frameType == Level5FrameEvent.EventType.Mouse)
        {
            // Overwriting every entry keeps the happy face for the rest of the per-frame
            // animation, which would otherwise put the normal frames back on the next Update.
            for(int i = 0; i < frameSprites.Length; i++)
            {
                frameSprites[i] = mouseHappySprite;
            }

            spriteRenderer.sprite = mouseHappySprite;
        }
    }

}
