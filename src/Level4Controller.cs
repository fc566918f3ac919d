/*
 * Runs level 4. Awake splits the disc data into spawn events kept here and move events handed to
 * the bear. Update spawns one object per reached event at a point transform, starts it with a stop
 * frame and opens the bear's eye toward that point. It also turns left clicks into a score from
 * the current check item, or into an empty pai. The total score counts only mushroom events: 2 for
 * big ones and 1 otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level4Controller : LevelController
{

    #region 共享单例

    /// <summary>
    /// Set in Awake. Level4AnimEvent reaches the bear through it.
    /// </summary>
    public static Level4Controller Instance;

    #endregion

    #region 小熊

    [Space(20)]
    public Level4Bear bear;

    #endregion

    #region 蘑菇和木头

    [Header("蘑菇和木头")]
    public GameObject[] mushroomObjs;

    public GameObject mushroomBigObj;

    public GameObject[] woodObjs;

    public Transform[] pointTFs;

    #endregion

    #region 睁眼

    [Header("睁眼")]
    public float bearOpenEyeFrame;

    private bool isBearOpenEye = false;
    #endregion

    #region 声音

    [Header("声音")]
    public AudioSource nullPaiSource;
    #endregion

    #region mix

    [Header("mix")]
    public float mushroomStopFrame;
    public float mushroomStopFrame2;

    #endregion

    #region 蘑菇帧事件

    private List<Level4FrameEvent> frameEvents = new List<Level4FrameEvent>();

    #endregion

    #region UnityEvent

    void Awake()
    {
        Instance = this;

        #region
        // add diss datas 到事件帧列表，区分出持续拍 分段拍
        Vector3[] datas = GetDiscDatasVec3();

        // Each entry holds the frame in x, the type in y, and the point or direction in z. A y up
        // to 1 becomes a spawn event, a y above 1 up to 4 becomes a bear move event, and larger
        // values are dropped. y is cast straight to the enum.
        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i].y <= 1f)
            {
                frameEvents.Add(new Level4FrameEvent(datas[i].x, (Level4FrameEvent.EventType)(int)datas[i].y,
            (int)datas[i].z));
            }
            else if (datas[i].y <= 4f)
            {
                bear.AddFrameEvent(new Level4FrameEventMove(datas[i].x, (Level4FrameEventMove.EventType)(int)datas[i].y,
            (int)datas[i].z));
            }
        }
    }

    #endregion
    #endregion

    // Update is called once per frame
    void Update()
    {
        #region frame event

        // frameEventIndex is inherited from LevelController. One event is handled per Update, so
        // the data must be in ascending frame order.
        if (frameEventIndex < frameEvents.Count && IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            // 根据不同事件生成物体

            GameObject eventObj = null;
            if (frameEvents[frameEventIndex].type == Level4FrameEvent.EventType.Mushroom)
            {
                // Points 0-8 get a random small mushroom, and 9 and up get the big one. Both are
                // parented to point % 9, so point 11 sits at point 2.
                if (frameEvents[frameEventIndex].point < 9)
                {
                    eventObj = Instantiate(mushroomObjs[Random.Range(0, mushroomObjs.Length)]);
                }
                else
                {
                    eventObj = Instantiate(mushroomBigObj);
                }
            }
            else
            {
                // Any other type spawns a random wood object.
                eventObj = Instantiate(woodObjs[Random.Range(0, woodObjs.Length)]);
            }

            eventObj.transform.SetParent(pointTFs[frameEvents[frameEventIndex].point % 9]);
            eventObj.transform.localPosition = Vector3.zero;

            // start frame of object
            if (!isMixLevel)
            {
                // Outside mix levels, the stop frame is three before the next multiple of 100.
                // Frame 245 gives (2 + 1) * 100 - 3 = 297, and frame 300 gives 397.
                eventObj.GetComponent<Level4Mushroom>().StartFram(frameEvents[frameEventIndex],
                (Mathf.FloorToInt(frameEvents[frameEventIndex].frame) / 100 + 1) * 100 - 3);
            }
            else
            {
                // Mix levels use the first stop frame for events before it and the second stop
                // frame for the rest, each minus 3.
                if (frameEvents[frameEventIndex].frame < mushroomStopFrame)
                {
                    eventObj.GetComponent<Level4Mushroom>().StartFram(frameEvents[frameEventIndex], mushroomStopFrame - 3f);
                }
                else
                {
                    eventObj.GetComponent<Level4Mushroom>().StartFram(frameEvents[frameEventIndex], mushroomStopFrame2 - 3f);
                }
            }

            // start bear open eye
            bear.SetBearEyeOpen(frameEvents[frameEventIndex].point % 9);

            frameEventIndex += 1;
        }
        #endregion

        #region mix mushroom stop frame

        CheckSoundStart();
        CheckSoundFinish();

        #endregion

        #region pai

        #region check click input

        // Clicks are ignored while the bear trembles or the pointer is over UI.
        if (bear.IsCanPai() && Input.GetMouseButtonDown(0) && !IsPointerOverUIObject(Input.mousePosition))
        {
            if (GetCheckItem<Level4Mushroom>() != null)
            {
                float score = GetCheckItem<Level4Mushroom>().GetInputScore();
                gameScore += score;
                Debug.Log("click score : " + score);
                // A zero score plays the empty-pai sound and counts as a teaching input error.
                if (score == 0f)
                {
                    nullPaiSource.Play();

                    if (isTeachingScene)
                    {
                        CheckTeachingInputError();
                    }
                }
            }
            else if ((!IsArriveFrame(stopInputFrame) && GetCurrentTimeSamples() > 0f) || isTeachingScene)
            {
                // With nothing to check, the bear swings at empty air only before stopInputFrame
                // and after audio has started. In teaching scenes it swings regardless.
                bear.Pai(false);
                nullPaiSource.Play();
            }
        }
        #endregion

        #endregion

        #region 睁眼
        // Fires once, when bearOpenEyeFrame is reached.
        if (!isBearOpenEye && IsArriveFrame(bearOpenEyeFrame))
        {
            isBearOpenEye = true;
            bear.EndBearOpenEye();
        }
        #endregion
    }

    #region

    public override void StartTeachingGame()
    {
        base.StartTeachingGame();

        // Replays the bear's events from the start and restarts the hand idle.
        bear.ResetFrameEvent();
        bear.handAction.RestartPlayIdle();
    }

    public override void StopTeachingGame()
    {
        #region
        bear.handAction.StopIdle();
        #endregion
    }

    #endregion

    #region 关卡总分

    public override int GetTotalScore()
    {
        int score = 0;

        // Example: two small mushrooms and one big give 4. Wood entries add nothing.
        for (int i = 0; i < frameEvents.Count; i++)
        {
            if (frameEvents[i].type == Level4FrameEvent.EventType.Mushroom)
            {
                if (frameEvents[i].point < 9)
                {
                    score += 1;
                }
                else
                {
                    score += 2;
                }
            }
        }

        return score;
    }

    #endregion
}
