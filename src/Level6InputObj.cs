/*
 * Judges the timing of one input in level 6. StartFrame arms it with the event's frame and type
 * and tweens it to x = 4 over two seconds. Update steps it through windows offset from that frame,
 * adds it to LevelController's check list once a window opens, and at Final handles a miss and
 * destroys it. GetInputScore scores an input by the current window and has the rabbit perform the
 * move for the event type.
 */
using UnityEngine;
using DG.Tweening;

public class Level6InputObj : MonoBehaviour, CheckInputItem {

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

    private State currentState = State.New;

    /// <summary>
    /// Whole-frame offsets from the event frame at which each window begins; the Update chain
    /// relies on them increasing from Early to Final.
    /// </summary>
    [Header("帧事件")]
    public int stateEarlyStartValue;
    public int stateLPaiStartValue;
    public int stateBestStartValue;
    public int stateRPailStartValue;
    public int stateLateStartValue;
    public int stateFinalStartValue;
    private bool isEarly;

    private float startStateFrame;

    private Level6FrameEvent.EventType frameType;

    private bool isEffectiveInput;

    private bool isCheckState;

    void Update()
    {
        if (isCheckState)
        {
            //检查完成后销毁
            if (LevelController.Instance.IsArriveFrame(startStateFrame + stateFinalStartValue))
            {
                currentState = State.Final;
                if (!isEffectiveInput)
                {
                    Debug.Log("No input");
                    LevelController.Instance.RemoveCheckObjs(gameObject);
                    Level6Controller.Instance.rabbit.SetNoHappy();

                    if (LevelController.Instance.isTeachingScene)
                    {
                        LevelController.Instance.CheckTeachingInputError();
                    }
                }
                Destroy(gameObject);

            }
            else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateLateStartValue))
            {
                currentState = State.Late;
            }
            else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateRPailStartValue))
            {
                currentState = State.RPai;
            }
            else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateBestStartValue))
            {
                currentState = State.Best;
            }
            else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateLPaiStartValue))
            {
                currentState = State.LPai;
            }
            else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateEarlyStartValue))
            {
                currentState = State.Early;
            }
            //在检查状态中检查是否有操作（跳过Early的慢帧也在Final之前加入）
            if (!isEarly && currentState >= State.Early && currentState < State.Final)
            {
                isEarly = true;
                LevelController.Instance.AddCheckObjs(gameObject);
            }
        }
    }

    public void StartFrame(Level6FrameEvent frameEvent)
    {
        startStateFrame = frameEvent.frame;
        frameType = frameEvent.type;

        isCheckState = true;

        // DOTween moves the object to x = 4 over 2 seconds, independent of the frame windows.
        transform.DOMoveX(4, 2);
    }

    public float GetInputScore()
    {
        float score = 0;

        LevelController.Instance.RemoveCheckObjs(gameObject);

        // Any input, even Early or Late, marks the input effective so Final does not count a
        // second miss.
        isEffectiveInput = true;

        switch (currentState)
        {
            // Early or Late gives the wrong cursor and 0 score, clears the happy flag and shows
            // Wrong on both rabbits; no move is performed.
            case State.Early:
            case State.Late:
                LevelController.Instance.mouse.MouseDownWrong();
                Level6Controller.Instance.rabbit.SetNoHappy();
                Level6Controller.Instance.rabbit.Wrong();
                Level6Controller.Instance.teachRabbit.Wrong();
                break;
            // LPai and RPai give the normal score and clear the happy flag but still perform the
            // move without a mushroom; Best keeps the flag and passes isBest.
            case State.LPai:
            case State.RPai:
                LevelController.Instance.mouse.MouseDownNormal();
                Level6Controller.Instance.rabbit.SetNoHappy();
                score = GameConstant.SCORE_NORMAL;
                jump(false);
                break;
            case State.Best:
                LevelController.Instance.mouse.MouseDownBest();
                score = GameConstant.SCORE_BEST;
                jump(true);
                break;
        }

        return score;
    }

    /// <summary>
    /// Maps the event type to a rabbit move: StepOn and the second hit of each one-two share the
    /// StepOn move, and only StepOn and Four use isBest.
    /// </summary>
    private void jump(bool isBest)
    {
        switch (frameType)
        {
            case Level6FrameEvent.EventType.StepOn:
            case Level6FrameEvent.EventType.OneTwoQuick2:
            case Level6FrameEvent.EventType.OneTwoSlow2:
                Level6Controller.Instance.rabbit.StepOn(isBest);
                break;
            case Level6FrameEvent.EventType.OneTwoQuick1:
                Level6Controller.Instance.rabbit.OneTwoQuick();
                break;
            case Level6FrameEvent.EventType.OneTwoSlow1:
                Level6Controller.Instance.rabbit.OneTwoSlow();
                break;
            case Level6FrameEvent.EventType.One:
                Level6Controller.Instance.rabbit.One();
                break;
            case Level6FrameEvent.EventType.Two:
                Level6Controller.Instance.rabbit.Two();
                break;
            case Level6FrameEvent.EventType.Three:
                Level6Controller.Instance.rabbit.Three();
                break;
            case Level6FrameEvent.EventType.Four:
                Level6Controller.Instance.rabbit.Four(isBest);
                break;
        }
    }
}
