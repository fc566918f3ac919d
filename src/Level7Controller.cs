/*
 * Builds the level's cue script and judges mouse presses and releases against it. Awake reads the
 * disc data as vectors and hands each cue to the moon, the rabbit, a wolf or the bear. On each
 * press, Update asks the registered Level7InputObj to score it, and each release goes to
 * InputTouchUp, which scores holds. moonInputCorrect is set here, read by Level7InputObj at its
 * moon check, and cleared by Level7Wolf whenever a cue starts.
 */
using UnityEngine;

public class Level7Controller : LevelController
{
    public static Level7Controller Instance;

    [Space(20)]

    public Level7Wolf wolfLeft;
    public Level7Wolf wolfCenter;
    public Level7Bear bear;
    public Level7Rabbit rabbit;
    public Level7Moon moon;

    /// <summary>
    /// The item hit by the latest scored press; InputTouchUp lets it go once it has taken all its
    /// presses.
    /// </summary>
    private Level7InputObj currentCheckInputItem;
    /// <summary>
    /// Score of the press that began the hold; a best release shows Happy only when this press was
    /// best too.
    /// </summary>
    private float inputDownScore;
    private bool moonInputCorrect;

    private void Awake()
    {
        Instance = this;
        // In each vector, x is the frame and y picks the receiver: 0 moon, 1 rabbit, 2 left wolf,
        // 3 centre wolf, 4 bear, 5 bear with the moon flag, and other values are ignored. z is
        // cast to the receiver's event type.
        Vector3[] discDatas = GetDiscDatasVec3();
        for (int i = 0; i < discDatas.Length; i++)
        {
            if (discDatas[i].y == 0)
            {
                moon.AddFrameEvent(new Level7FrameEventOther(discDatas[i].x, (Level7FrameEventOther.EventType)discDatas[i].z));
            }
            else if (discDatas[i].y == 1)
            {
                rabbit.AddFrameEvent(new Level7FrameEventOther(discDatas[i].x, (Level7FrameEventOther.EventType)discDatas[i].z));
            }
            else if (discDatas[i].y == 2)
            {
                wolfLeft.AddFrameEvent(new Level7FrameEvent(discDatas[i].x, (Level7FrameEvent.EventType)discDatas[i].z));
            }
            else if (discDatas[i].y == 3)
            {
                wolfCenter.AddFrameEvent(new Level7FrameEvent(discDatas[i].x, (Level7FrameEvent.EventType)discDatas[i].z));
            }
            else if (discDatas[i].y == 4)
            {
                // Bear cues are shifted 7.5 frames earlier, so x = 100 gives a bear cue at frame
                // 92.5.
                bear.AddFrameEvent(new Level7FrameEvent(discDatas[i].x - 7.5f, (Level7FrameEvent.EventType)discDatas[i].z));
            }
            else if (discDatas[i].y == 5)
            {
                bear.AddFrameEvent(new Level7FrameEvent(discDatas[i].x - 7.5f, (Level7FrameEvent.EventType)discDatas[i].z, true));
            }
        }
    }

    private void Update()
    {
        CheckSoundStart();
        CheckSoundFinish();
        if (Input.GetMouseButtonDown(0) && !IsPointerOverUIObject(Input.mousePosition))
        {
            bear.StartRoar();
            if (GetCheckItem<Level7InputObj>() != null)
            {
                // A later press before the release replaces the item being held.
                currentCheckInputItem = GetCheckItem<Level7InputObj>();
                inputDownScore = currentCheckInputItem.GetInputScore();
                Debug.Log("down score:" + inputDownScore);
                // Early or late presses add 0, and GetInputScore has already played their wrong
                // reactions.
                gameScore += inputDownScore;
                if (inputDownScore > 0)
                {

                }
                else
                {
                    if (isTeachingScene)
                    {
                        CheckTeachingInputError();
                    }

                }
            }
            else
            {
                // A press with nothing to judge counts as wrong while playback has started and
                // stopInputFrame is not yet reached. In the teaching scene it always counts as
                // wrong. Wolf.Wrong does nothing while a wolf is roaring.
                if (!IsArriveFrame(stopInputFrame) && GetCurrentTimeSamples() > 0)
                {
                    wolfLeft.Wrong();
                    wolfCenter.Wrong();
                }
                else if (isTeachingScene)
                {
                    wolfLeft.Wrong();
                    wolfCenter.Wrong();
                }
            }
        }
        if (Input.GetMouseButtonUp(0) && !IsPointerOverUIObject(Input.mousePosition))
        {
            bear.StopRoar();
            InputTouchUp();
        }
    }

    /// <summary>
    /// Scores the release of a held cue. X1 cues have no hold and only get cleaned up here, once
    /// they have taken all their presses.
    /// </summary>
    public void InputTouchUp()
    {
        // A release that comes before all presses are taken leaves the item current, so a later
        // release judges it.
        if (currentCheckInputItem != null && currentCheckInputItem.needInputCount <= 0)
        {
            if (currentCheckInputItem.frameType != Level7FrameEvent.EventType.X1)
            {
                // The expected release point, in frames after the cue start; types not listed keep
                // 0.
                float frameCount = 0;
                switch (currentCheckInputItem.frameType)
                {
                    case Level7FrameEvent.EventType.X2:
                        frameCount = 8.5f;
                        break;
                    case Level7FrameEvent.EventType.X4:
                        frameCount = 18.5f;
                        break;
                    case Level7FrameEvent.EventType.X8:
                        frameCount = 36.5f;
                        break;
                    case Level7FrameEvent.EventType.X16:
                        frameCount = 72.5f;
                        break;
                }
                // The rounded distance from the target to now, in steps of
                // GetTimeSamples4Frame(3). 2 is best, 1 or 3 is normal, and anything else is
                // wrong, including 0 and negative values. For example, an X4 cue starting at frame
                // 200 targets frame 218.5.
                int index = Mathf.RoundToInt((GetCurrentTimeSamples() - GetTimeSamples4Frame(currentCheckInputItem.startStateFrame + frameCount)) / GetTimeSamples4Frame(3));
                Debug.Log("up score index:" + index + ",frame:" + currentCheckInputItem.startStateFrame);
                if (index == 2)
                {
                    gameScore += GameConstant.SCORE_BEST;
                    mouse.MouseDownBest();
                    // Moon cues react later, at the item's own moon check, which reads this flag.
                    if (currentCheckInputItem.isMoonFrame)
                    {
                        moonInputCorrect = true;
                    }
                    else
                    {
                        if (inputDownScore == GameConstant.SCORE_BEST)
                        {
                            wolfLeft.Happy();
                            wolfCenter.Happy();
                            bear.Happy();
                        }
                    }
                }
                else if (index == 1 || index == 3)
                {
                    gameScore += GameConstant.SCORE_NORMAL;
                    mouse.MouseDownNormal();
                    if (currentCheckInputItem.isMoonFrame)
                    {
                        moonInputCorrect = true;
                    }
                }
                else
                {
                    mouse.MouseDownWrong();
                    wolfLeft.Wrong();
                    wolfCenter.Wrong();
                    bear.Wrong();
                    if (isTeachingScene)
                    {
                        CheckTeachingInputError();
                    }
                }
            }

            // Moon items are only unregistered here; their moon check destroys them.
            RemoveCheckObjs(currentCheckInputItem.gameObject);
            if (!currentCheckInputItem.isMoonFrame)
            {
                Destroy(currentCheckInputItem.gameObject);
            }
            currentCheckInputItem = null;
        }
    }

    public bool IsInputCorrect()
    {
        return moonInputCorrect;
    }

    /// <summary>
    /// Each wolf calls this as a cue starts.
    /// </summary>
    public void ResetInputCorrect()
    {
        moonInputCorrect = false;
    }

    public override void StartTeachingGame()
    {
        // Rewinds each performer's cue index so the script replays from its first event.
        base.StartTeachingGame();

        wolfLeft.ResetFrameEvent();
        wolfCenter.ResetFrameEvent();
        bear.ResetFrameEvent();
        rabbit.ResetFrameEvent();
        moon.ResetFrameEvent();
    }

    public override void StopTeachingGame()
    {
        wolfLeft.StopIdleAction();
        wolfCenter.StopIdleAction();
        bear.StopIdleAction();
    }

    public override int GetTotalScore ()
    {
        // The total comes from the bear, not from gameScore.
        return bear.GetAllScore();
    }
   
}

/// <summary>
/// An Up/Down animation cue for the moon and the rabbit; disc z values 0 and 1 select Up and Down.
/// </summary>
public class Level7FrameEventOther
{
    public enum EventType
    {
        Up,
        Down,
    }

    [Header("Event Info")]
    public EventType type;
    public float frame;

    public Level7FrameEventOther(float f, EventType t)
    {
        this.frame = f;
        this.type = t;
    }
}
