/*
 * Moves and animates the bear from move events that Level4Controller adds in frame order. Each
 * Update fires at most the next reached event: a jump, a segment move, or a section end that flips
 * direction. It then places the bear between the segment's start and end points by elapsed audio
 * samples over a 49-frame span. A pai on wood starts a tremble that blocks further pai until the
 * section ends, and PaiFinish then shows the wrong pose. Eye sprites follow the spawn point index
 * and the current direction.
 */
using UnityEngine;
using System.Collections.Generic;
using DRADELIX;

public class Level4Bear : MonoBehaviour
{

    #region field

    /// <summary>
    /// Next unfired entry in frameEvents. ResetFrameEvent sets it back to 0.
    /// </summary>
    private int frameEventIndex = 0;

    [Header("动画")]
    public Animator bearAnim;
    public Animator handAnim;
    public IdleAction handAction;

    [Header("眼睛")]
    public Sprite bearOpenEyeBodySprite;
    public GameObject bearEyeObj;
    public Vector3[] leftToRightEyeVecs;
    public Vector3[] rightToleftEyeVecs;
    public Vector3 endBearOpenEyeVec;

    [Header("拍中木头")]
    public Animator trembleAnim;
    public SpriteRenderer bearBodySpriteRenderer;
    private Sprite initBearBodySprite;
    public GameObject wrongBearObj;

    [Header("固定点坐标")]
    public Vector3 leftJumpPoint;
    public Vector3 rightJumpPoint;
    public Transform bearBodyTF;
    /// <summary>
    /// Segment endpoints and the segment start time in samples. Update lerps between the points.
    /// </summary>
    private Vector3 startMoveVec;
    private Vector3 endMoveVec;
    private float startMoveTimeSamples;
    private float allMoveTimeSamples;
    private float lerp;
    private Vector3 initVec;

    [Header("蘑菇飞参考点")]
    public GameObject inBasketPoint;
    public GameObject flyHightPoint;

    [Header("其他")]
    public Animator backgroundAnim;
    public Animator mushroomsAnim;

    [Header("声音")]
    public AudioSource wrongAudioSource;
    public AudioClip paiClip;

    /// <summary>
    /// isTremble blocks new pai through IsCanPai. isPaiWood tells PaiFinish that the last pai hit
    /// wood. sectionFinish clears both.
    /// </summary>
    private bool isTremble = false;

    private bool isPaiWood = false;
    #endregion

    #region frame

    private List<Level4FrameEventMove> frameEvents = new List<Level4FrameEventMove>();

    #endregion

    #region UnityEvent

    /// <summary>
    /// Starts true and flips at every section end. It chooses which eye table SetBearEyeOpen uses.
    /// </summary>
    private bool isMoveToRight = true;

    // Use this for initialization
    void Start()
    {
        // Start and end both begin at the current position, so the bear stays put until the first
        // Move event.
        initBearBodySprite = bearBodySpriteRenderer.sprite;

        // Every segment lasts 49 frames, measured in audio samples.
        allMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame(49f);

        startMoveVec = transform.position;
        endMoveVec = transform.position;
        initVec = transform.position;
    }

    void Update()
    {
        // Nothing moves until audio time is positive. Only the event at frameEventIndex is tested,
        // so events must come in ascending frame order, and at most one fires per Update.
        if (LevelController.Instance.GetCurrentTimeSamples() > 0f)
        {
            // 事件帧 分段移动的帧事件在正常发帧之前2帧以慢速移动
            if (frameEventIndex < frameEvents.Count
                && LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
            {
                if (frameEvents[frameEventIndex].type == Level4FrameEventMove.EventType.Jump)
                {
                    // jump
                    jump(frameEvents[frameEventIndex]);
                    // Jumping closes the eyes.
                    setBearCloseEye();
                }
                else if (frameEvents[frameEventIndex].type == Level4FrameEventMove.EventType.Move)
                {
                    // start move
                    startMove(frameEvents[frameEventIndex]);
                }
                else
                {
                    // section finish
                    sectionFinish();
                    isMoveToRight = !isMoveToRight;
                }

                frameEventIndex += 1;
            }

            #region 在不持续拍的分段中 执行出发拍 和 到达拍 之间的移动

            // Vector3.Lerp clamps t to 0..1, so the bear holds at the start before the segment and
            // at the end after 49 frames. Example: 24.5 frames in gives 0.5, the midpoint.
            lerp = (LevelController.Instance.GetCurrentTimeSamples() - startMoveTimeSamples) / allMoveTimeSamples;

            // start 到 end 的移动
            transform.position = Vector3.Lerp(startMoveVec, endMoveVec, lerp);

            #endregion
        }
    }

    #endregion

    #region add frame events

    public void AddFrameEvent(Level4FrameEventMove frameEvent)
    {
        frameEvents.Add(frameEvent);
    }

    public void ResetFrameEvent()
    {
        // Rewinds event playback and returns the segment start to the position recorded in Start.
        frameEventIndex = 0;
        startMoveVec = initVec;
    }
    #endregion

    #region 小熊动作

    // 带播放跳鸣叫音效
    private void jump(Level4FrameEventMove frameEvent)
    {
        // Direction 0 is leftward and anything else is rightward. The background and mushrooms
        // play their jump too.
        if (frameEvent.direction == 0)
        {
            bearAnim.Play("JumpLeft");
        }
        else
        {
            bearAnim.Play("JumpRight");
        }

        backgroundAnim.Play("Jump");
        mushroomsAnim.Play("Jump");
    }

    // 分段移动
    private void startMove(Level4FrameEventMove frameEvent)
    {
        #region
        // 设置起点和终点 根据方向
        if (frameEvent.direction == 0)
        {
            // Direction 0 runs from the right point to the left one. Only the start time is set
            // here; the duration stays the fixed 49 frames from Start.
            startMoveVec = rightJumpPoint;
            endMoveVec = leftJumpPoint;
        }
        else
        {
            startMoveVec = leftJumpPoint;
            endMoveVec = rightJumpPoint;
        }
        #endregion

        #region
        // 设置分段持续时间 根据最后一帧事件 根据分段衔接，在replace时间参数时需要自行处理持续帧数
        startMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame(frameEvent.frame);
        #endregion
    }

    #endregion

    #region 拍

    // 是否可拍
    public bool IsCanPai()
    {
        return !isTremble;
    }

    public void PaiFinish()
    {
        // Runs from the hand animation's finish event. Only a wood hit shows the wrong pose.
        if (isPaiWood)
        {
            setBearWrong();
        }
    }

    // bear pai
    public void Pai(bool isWood = false)
    {
        // pai anim
        handAnim.Play("Pai", 0, 0f);

        // Stored for PaiFinish. A wood hit trembles and plays the wrong sound, and the tremble
        // blocks further pai until the section ends.
        isPaiWood = isWood;

        if (isWood)
        {
            startTremble();

            wrongAudioSource.Play();
        }
    }

    #region 拍蘑菇播放音效

    public void PlayPaiMushroomSound()
    {
        AudioController.Instance.PlaySoundByNewObj(paiClip, 1f);
    }

    #endregion
    #endregion

    #region 分段结束
    private void sectionFinish()
    {
        setBearInit();

        stopTremle();

        isPaiWood = false;
    }
    #endregion

    #region 发抖

    private void startTremble()
    {
        #region
        isTremble = true;
        #endregion

        trembleAnim.Play("Tremble");
    }

    private void stopTremle()
    {
        #region
        isTremble = false;
        #endregion

        trembleAnim.Play("Idle");
    }
    #endregion

    #region 拍到homu的表现

    private void setBearWrong()
    {
        wrongBearObj.SetActive(true);

        // The hand snaps to its local origin before its idle motion stops.
        handAction.transform.localPosition = Vector3.zero;

        handAction.StopIdle();
    }

    private void setBearInit()
    {
        wrongBearObj.SetActive(false);

        handAction.ContinueIdle();
    }
    #endregion

    #region 睁眼

    // 分段开始睁眼
    public void SetBearEyeOpen(int index)
    {
        // index is the spawn point, 0-8. Rightward moves use leftToRightEyeVecs[index] while index
        // is in range. Leftward moves open only for index 3 and up, reading
        // rightToleftEyeVecs[index - 3]; for example, 5 reads entry 2. In every other case the
        // eyes close.
        if (isMoveToRight)
        {
            if (index < leftToRightEyeVecs.Length)
            {
                bearEyeObj.SetActive(true);

                bearBodySpriteRenderer.sprite = bearOpenEyeBodySprite;

                bearEyeObj.transform.localPosition = leftToRightEyeVecs[index];
            }
            else
            {
                setBearCloseEye();
            }
        }
        else
        {
            if (index > 2)
            {
                bearEyeObj.SetActive(true);

                bearBodySpriteRenderer.sprite = bearOpenEyeBodySprite;

                bearEyeObj.transform.localPosition = rightToleftEyeVecs[index - 3];
            }
            else
            {
                setBearCloseEye();
            }
        }
    }

    // 闭眼
    private void setBearCloseEye()
    {
        bearEyeObj.SetActive(false);

        bearBodySpriteRenderer.sprite = initBearBodySprite;
    }

    // 放球完毕回起点时同时睁眼
    public void EndBearOpenEye()
    {
        // The controller calls this once, when bearOpenEyeFrame is reached.
        bearEyeObj.SetActive(true);

        bearBodySpriteRenderer.sprite = bearOpenEyeBodySprite;

        bearEyeObj.transform.localPosition = endBearOpenEyeVec;
    }
    #endregion

    #region 蘑菇飞的目标位

    public Vector3 GetInBasketPoint()
    {
        return inBasketPoint.transform.position;
    }

    public Vector3 GetFlyHightPoint()
    {
        return flyHightPoint.transform.position;
    }
    #endregion

    #region 是否从左往右移动

    public bool IsMoveLeftToRight()
    {
        return isMoveToRight;
    }

    #endregion
}
