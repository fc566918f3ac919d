/*
 * Judges one cue's presses against timed windows around its start frame. StartFrame arms the item.
 * Update then moves it through Early, LPai, Best, RPai, Late and Final as the timeline passes each
 * offset, registers it with the controller on entering its first window, and records a miss if no
 * press completed it before Final. The controller calls GetInputScore on each press and, after the
 * last press, judges the release in InputTouchUp. Moon items also wait for a later moon frame,
 * then react using the controller's moon flag.
 */
using UnityEngine;

public class Level7InputObj : MonoBehaviour, CheckInputItem
{
    public enum State
    {
        New,
        Early,
        LPai,
        Best,
        RPai,
        Late,
        Final,
    }

    private State currentState;

    [Header("帧事件")]
    public int stateEarlyStartValue;
    public int stateLPaiStartValue;
    public int stateBestStartValue;
    public int stateRPailStartValue;
    public int stateLateStartValue;
    public float stateFinalStartValue;

    private bool isEarly;

    [HideInInspector]
    public float startStateFrame;
    [HideInInspector]
    public Level7FrameEvent.EventType frameType;
    public bool isMoonFrame;
    /// <summary>
    /// The number of frames after the start at which the moon result is checked.
    /// </summary>
    private float moonFrame;
    private bool isMoon;

    /// <summary>
    /// Set when the last needed press lands, so reaching Final is not counted as a miss.
    /// </summary>
    private bool isEffectiveInput;
    private bool isCheckState;
    private bool isFirstDownBest;
    /// <summary>
    /// The number of presses this cue needs; each GetInputScore call takes one.
    /// </summary>
    public int needInputCount = 1;

    private void Update()
    {
        if (isCheckState)
        {
            // This check runs once. X4, X8 and X16 moon cues check 12 frames after their release
            // target in InputTouchUp; for example, 30.5 against 18.5 for X4.
            if (isMoon && LevelController.Instance.IsArriveFrame(startStateFrame + moonFrame))
            {
                isMoon = false;
                if (Level7Controller.Instance.IsInputCorrect())
                {
                    Level7Controller.Instance.wolfLeft.Rabbit();
                    Level7Controller.Instance.wolfCenter.Rabbit();
                    Level7Controller.Instance.bear.Rabbit();
                }
                else
                {
                    Level7Controller.Instance.wolfLeft.Wrong();
                    Level7Controller.Instance.wolfCenter.Wrong();
                    Level7Controller.Instance.bear.Wrong();
                }
                Destroy(gameObject);
            }
            // Offsets are checked from last to first, so the state becomes the latest window
            // passed, even when several are passed in one frame.
            if (LevelController.Instance.IsArriveFrame(startStateFrame + stateFinalStartValue))
            {
                // No press landed before the final window: counts as a miss, once, when the window
                // is reached. Moon items are only unregistered here and left to their moon check.
                if (!isEffectiveInput && currentState != State.Final)
                {
                    if (LevelController.Instance.isTeachingScene)
                    {
                        LevelController.Instance.CheckTeachingInputError();
                    }
                    LevelController.Instance.RemoveCheckObjs(gameObject);
                    if (!isMoonFrame)
                    {
                        Level7Controller.Instance.wolfLeft.Wrong();
                        Level7Controller.Instance.wolfCenter.Wrong();
                        Level7Controller.Instance.bear.Wrong();
                        Destroy(gameObject);
                    }
                }
                currentState = State.Final;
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
            // Relies on the enum order, with New before Early and Final last.
            if (!isEarly && currentState >= State.Early && currentState < State.Final)
            {
                isEarly = true;
                // Registers with the controller once, in the first window it reaches (Early unless
                // a slow frame skipped it), so presses can find this item.
                LevelController.Instance.AddCheckObjs(gameObject);
            }
        }
    }


    public void StartFrame(Level7FrameEvent frameEvent)
    {
        this.startStateFrame = frameEvent.frame;
        this.frameType = frameEvent.type;
        this.isMoonFrame = frameEvent.isMoon;
        isMoon = isMoonFrame;
        if (isMoonFrame)
        {
            // Other types leave moonFrame at 0, so their moon check runs as soon as the start
            // frame is reached.
            switch (frameType)
            {
                case Level7FrameEvent.EventType.X4:
                    moonFrame = 30.5f;
                    break;
                case Level7FrameEvent.EventType.X8:
                    moonFrame = 48.5f;
                    break;
                case Level7FrameEvent.EventType.X16:
                    moonFrame = 84.5f;
                    break;
            }
        }
        // Update does nothing until this is set.
        isCheckState = true;
    }

    public float GetInputScore()
    {
        // The press that brings the count to exactly zero unregisters the item and marks the cue
        // answered.
        needInputCount--;
        if (needInputCount == 0)
        {
            LevelController.Instance.RemoveCheckObjs(gameObject);
            isEffectiveInput = true;
        }
        float score = 0;
        // The New and Final states score 0 and give no feedback.
        switch (currentState)
        {
            case State.Early:
            case State.Late:
                LevelController.Instance.mouse.MouseDownWrong();
                Level7Controller.Instance.wolfLeft.Wrong();
                Level7Controller.Instance.wolfCenter.Wrong();
                Level7Controller.Instance.bear.Wrong();
                break;
            case State.LPai:
            case State.RPai:
                LevelController.Instance.mouse.MouseDownNormal();
                score = GameConstant.SCORE_NORMAL;
                break;
            case State.Best:
                LevelController.Instance.mouse.MouseDownBest();
                score = GameConstant.SCORE_BEST;
                // If needInputCount starts at 2, a best first press leaves 1 and sets the flag,
                // and a best second press leaves 0 and plays Happy. With the default of 1, the
                // count reaches 0 at once, the flag stays unset, and Happy is left to
                // InputTouchUp.
                if (needInputCount == 1)
                {
                    isFirstDownBest = true;
                }
                else if (needInputCount == 0 && isFirstDownBest)
                {
                    Level7Controller.Instance.wolfLeft.Happy();
                    Level7Controller.Instance.wolfCenter.Happy();
                    Level7Controller.Instance.bear.Happy();
                }

                break;
        }
        return score;
    }
}
