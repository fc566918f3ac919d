/*
 * Runs level 2. Awake splits the disc data into bear events and rabbit events, and derives fire
 * show and hide events around each blow. Update plays the fire events, checks sounds, and handles
 * presses while the rabbit may blow. A press is graded against the registered Level2InputObj and
 * starts the blow. A release goes to InputTouchUp, which scores the hold length and destroys the
 * input object. The total available score is the rabbit's needed blow count.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Level2Controller : LevelController
{

    public static Level2Controller Instance;

    [Header("熊")]
    public Level2Bear bear;
    [Header("兔子")]
    public Level2Rabbit rabbit;
    public Animator fireAnim;

    Level2InputObj currentCheckInputItem;

    private float inputDownScore;
    private float inputDownTimeSample;

    private void Awake()
    {
        Instance = this;
        
        // In each entry, x is the frame and y is an event code. Bear codes are 0 to 5 and rabbit
        // codes 6 to 8, which is why the split is at y <= 5.
        Vector2[] discDatas = GetDiscDatas();
        for (int i = 0; i < discDatas.Length; i++)
        {
            if (discDatas[i].y <= 5)
            {
                bear.AddFrameEvent(new Level2FrameEventBear(discDatas[i].x, (Level2FrameEventBear.EventType)(int)discDatas[i].y));
            }
            else
            {
                rabbit.AddFrameEvent(new Level2FrameEventRabbit(discDatas[i].x, (Level2FrameEventRabbit.EventType)(int)discDatas[i].y));

                //火
                if(discDatas[i].y==(int)Level2FrameEventRabbit.EventType.BlowShort)
                {
                    frameEvents.Add(new Level2FrameEventFire(discDatas[i].x - 4, Level2FrameEventFire.EventType.Show));
                    frameEvents.Add(new Level2FrameEventFire(discDatas[i].x, Level2FrameEventFire.EventType.Hide));
                }

                if(discDatas[i].y==(int)Level2FrameEventRabbit.EventType.BlowLongDown)
                {
                    frameEvents.Add(new Level2FrameEventFire(discDatas[i].x - 4, Level2FrameEventFire.EventType.Show));
                    frameEvents.Add(new Level2FrameEventFire(discDatas[i].x + 14, Level2FrameEventFire.EventType.Hide));
                }
            }
        }
    }
    //火的帧事件
    [Header("火")]
    private List<Level2FrameEventFire> frameEvents = new List<Level2FrameEventFire>();

    void Update()
    {
        // One fire event fires per Update, tested only at the head index, so the list must stay in
        // ascending frame order.
        if(frameEventIndex<frameEvents.Count&&IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            switch (frameEvents[frameEventIndex].type)
            {
                case Level2FrameEventFire.EventType.Show:
                    fireAnim.Play("Show");
                    break;
                case Level2FrameEventFire.EventType.Hide:
                    fireAnim.Play("Hide");
                    break;
            }
            frameEventIndex++;
        }

        CheckSoundStart();

        CheckSoundFinish();

        if (rabbit.isCanBlowDown())
        {
            // Presses over UI elements are ignored, so buttons do not start a blow.
            if (Input.GetMouseButtonDown(0)&&!IsPointerOverUIObject(Input.mousePosition))
            {
                // With a registered input object, the press is graded. Without one, a free short
                // blow is allowed. By C# precedence the condition reads as (before stopInputFrame
                // and audio started) or teaching scene.
                if (GetCheckItem<Level2InputObj>() != null)
                {
                    currentCheckInputItem = GetCheckItem<Level2InputObj>();

                    inputDownScore = currentCheckInputItem.GetInputScore();
                    inputDownTimeSample = GetCurrentTimeSamples();

                    // Compared exactly against the constants GetInputScore returns.
                    if (inputDownScore == GameConstant.SCORE_BEST)
                    {
                        mouse.MouseDownBest();
                    }
                    else if(inputDownScore == GameConstant.SCORE_NORMAL)
                    {
                        mouse.MouseDownNormal();
                    }
                    else
                    {
                        mouse.MouseDownWrong();

                        if(isTeachingScene)
                        {
                            CheckTeachingInputError();
                        }
                    }

                    Debug.Log("Down Score : " + inputDownScore);

                    // The blow sound follows the object's expected type, not the grade of the
                    // press.
                    rabbit.StartBlow(currentCheckInputItem.frameType);
                }
                else if (!IsArriveFrame(stopInputFrame) && GetCurrentTimeSamples() > 0||isTeachingScene)
                {
                    rabbit.StartBlow(Level2FrameEventRabbit.EventType.BlowShort);
                }
            }

            if(Input.GetMouseButtonUp(0)&&!IsPointerOverUIObject(Input.mousePosition))
            {
                InputTouchUp();
            }
        }
    }

    /// <summary>
    /// Also called from the rabbit's Nod event to force a release. The down score is clamped to the
    /// range 0 to 1. A short blow scores only if held 6 frames or less. A long blow needs a hold of
    /// more than 6 and at most 20 frames, and then gains an extra release grade. Any other
    /// combination scores nothing and flags the rabbit as wrong.
    /// </summary>
    public void InputTouchUp()
    {
        rabbit.StopBlow();
        if(currentCheckInputItem!=null)
        {
            float inputUpTimeSample = GetCurrentTimeSamples();

            float inputBlowTime = inputUpTimeSample - inputDownTimeSample;
            //小泡泡吹1次 长泡泡吹3次
            if (inputBlowTime <= GetTimeSamples4Frame(6) && currentCheckInputItem.frameType == Level2FrameEventRabbit.EventType.BlowShort)
            {
                gameScore += Mathf.Clamp01(inputDownScore);
            }
            else if (inputBlowTime > GetTimeSamples4Frame(6) && inputBlowTime <= GetTimeSamples4Frame(6+7+7)&& currentCheckInputItem.frameType == Level2FrameEventRabbit.EventType.BlowLongDown)
            {
                // The release point is measured from startStateFrame + 16 in buckets of 3 frames.
                // Example: a release 7 frames after that point gives 7/3, floored to 2, which is
                // Best. Buckets 1 or 3 are Normal, and any other bucket is wrong.
                float inputPointStartValue = GetTimeSamples4Frame(currentCheckInputItem.startStateFrame + 16);

                float dis = inputUpTimeSample - inputPointStartValue;
                int disFrame = Mathf.FloorToInt(dis / GetTimeSamples4Frame(3));

                Debug.Log("start time:" + inputPointStartValue + ",up time:" + inputUpTimeSample + ",use time:" + dis + ",3 Frame Sample:" + GetTimeSamples4Frame(3) + ",index :" + disFrame);
                if (disFrame == 2)
                {
                    gameScore += Mathf.Clamp01(inputDownScore) + GameConstant.SCORE_BEST;
                    mouse.MouseDownBest();
                    Debug.Log("Up Score : " + 1f);
                }
                else if (disFrame == 1 || disFrame == 3)
                {
                    gameScore += Mathf.Clamp01(inputDownScore) + GameConstant.SCORE_NORMAL;
                    mouse.MouseDownNormal();
                    rabbit.isInputNormal = true;
                    Debug.Log("Up Score : " + 0.85f);
                }
                else
                {
                    gameScore +=  Mathf.Clamp01(inputDownScore);
                    mouse.MouseDownWrong();
                    rabbit.isInputWrong = true;
                    Debug.Log("Up Score : 0" );

                    if(isTeachingScene)
                    {
                        CheckTeachingInputError();
                    }
                }
            }
            else
            {
                mouse.MouseDownWrong();
                rabbit.isInputWrong = true;
                Debug.Log("Input Wrong!");
                if (isTeachingScene)
                {
                    CheckTeachingInputError();
                }
            }

            // Each press and release pair consumes one input object. Clearing the reference makes
            // a second release score nothing.
            Destroy(currentCheckInputItem.gameObject);
            currentCheckInputItem = null;
        }
    }

    /// <summary>
    /// Restarting the teaching game rewinds both timelines and returns the bear to its raised-hand
    /// pose.
    /// </summary>
    public override void StartTeachingGame()
    {
        base.StartTeachingGame();

        rabbit.ResetFrameEvent();
        bear.ResetFrameEvent();
        rabbit.rabbitAction.RestartPlayIdle();
        bear.UpHand();
    }

    public override void StopTeachingGame()
    {
        rabbit.rabbitAction.StopIdle();
        bear.UpHand();
    }

    /// <summary>
    /// One point per short blow and two per long blow. This matches a long blow adding both a down
    /// grade and a release grade.
    /// </summary>
    public override int GetTotalScore()
    {
        return rabbit.GetNeedBlowCount();
    }
}
