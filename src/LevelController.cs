/*
 * Base controller for a rhythm level that uses the music as its clock. Level frames become audio
 * sample counts at discHz / fps samples per frame, and IsArriveFrame compares them with the
 * playback position of the effect track. Clicks that are not over UI are scored through the
 * CheckInputItem on the first registered check object, or passed to a callback when no such object
 * exists. Sound start and finish checks end a normal level with a score screen. A teaching level
 * instead replays its music loop by loop, counting clean and faulty loops until it reaches the
 * pass count or the prompt threshold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

//关卡控制器
public class LevelController : MonoBehaviour
{
    [Header("mix关卡")]
    public static bool isMixLevel = false;

    /// <summary>
    /// Set in Start, so the last controller to start wins.
    /// </summary>
    public static LevelController Instance = null;
    [Header("音乐文件")]
    [Tooltip("当声音文件一有一个时，需要赋值给该变量")]
    public AudioSource discEffectSound;
    public AudioSource discBGMSound;
    public AudioSource[] discOtherEffectSounds;
    [Tooltip("声音文件声音频率，单位Hz")]
    public int discHz;
    public float discLengthFrames;

    [HideInInspector]
    public float discTimeSamplesFps;
    [HideInInspector]
    public float planDeltaTime;

    [Header("帧事件数据")]
    public TextAsset discTxt;

    [HideInInspector]
    public int frameEventIndex;

    public bool isStartPlayAudio = true;
    public int fps = 30;


    [Header("结束游戏")]
    public float gameScore;

    bool isGameOver;
    /// <summary>
    /// Set once playback passes the prelude. Until then, IsSoundFinish ignores early playback
    /// positions.
    /// </summary>
    bool isSoundStart;

    public Sprite[] overShowSprites;
    [Header("最后输入帧的帧值")]
    public float stopInputFrame;//最后输入帧的帧值

    [Header("教学关卡")]
    public bool isTeachingScene;//是否是教学关卡
    [Tooltip("跳转场景名称，如果是游戏关卡此处参数不填")]
    public string skipSceneName;//跳转场景名称，如果是游戏关卡此处参数不填
    [Tooltip("完成教学关卡需要完全正确的次数，如果是游戏关卡此处参数不填")]
    public int teachCurrentLoopCount = 4; //完成教学关卡需要完全正确的次数，如果是游戏关卡此处参数不填
    [Tooltip("显示提示需要累计错误次数，如果是游戏关卡此处参数不填")]
    public int showPromptErrorCount = 2; //显示提示需要累计错误次数，如果是游戏关卡此处参数不填
    int currentTeachErrorCount = 0;
    int currentTeachCorrectCount = 0;
    /// <summary>
    /// Whether the current teaching loop has already had a wrong click. A loop with an error does
    /// not count as correct.
    /// </summary>
    bool isCurrentTeachError = false;
    /// <summary>
    /// The prompt is shown at most once per level.
    /// </summary>
    bool isPromptDotShow = false;
    [Tooltip("前奏帧数，如果是游戏关卡此处参数不填")]
    public float preludeFramesCount;//前奏帧数，如果是游戏关卡此处参数不填
    /// <summary>
    /// False until the first PlayDiscSound, which plays the prelude. Later calls skip the prelude.
    /// </summary>
    bool isPlayPrelude = false;
    [HideInInspector]
    public float preludeFramesTimeSample;

    [Header("是否有教程")]
    public bool isHaveTeachLevel = true;

    [Header("点击效果")]
    public MouseClick mouse;

    #region 附加功能
    /// <summary>
    /// 播放音乐
    /// </summary>
    public void PlayDiscSound()
    {
        // Example: a prelude of 90 frames at 30 fps makes later replays start at 3 s.
        if (!isPlayPrelude)
        {
            isPlayPrelude = true;
            discBGMSound.time = 0;
            discEffectSound.time = 0;
            setOtherEffectTime(0);
        }
        else
        {
            discBGMSound.time = preludeFramesCount * planDeltaTime;
            discEffectSound.time = preludeFramesCount * planDeltaTime;
            setOtherEffectTime(preludeFramesCount * planDeltaTime);
        }

        // Volumes go back to 1 because a fade may have left them lower.
        discEffectSound.volume = 1f;
        discBGMSound.volume = 1f;
        discBGMSound.Play();
        discEffectSound.Play();
        playOtherEffectSound();
    }

    /// <summary>
    /// 暂停音乐
    /// </summary>
    public void PauseDiscSound()
    {
        discBGMSound.Pause();
        discEffectSound.Pause();
        pauseOtherEffectSound();
    }

    /// <summary>
    /// 恢复音乐
    /// </summary>
    public void ContinueDiscSound()
    {
        discBGMSound.Play();
        discEffectSound.Play();
        playOtherEffectSound();
    }

    /// <summary>
    /// StopAllCoroutines cancels any fade in progress, and any other coroutine on this component,
    /// before the new fade starts.
    /// </summary>
    public void SoundDisappear(bool isBGM)
    {
        StopAllCoroutines();
        StartCoroutine(IE_disappearSound(isBGM));
    }

    public void SoundAppear(bool isBGM)
    {
        StopAllCoroutines();
        StartCoroutine(IE_appearSound(isBGM));
    }

    /// <summary>
    /// Each step moves the volume 12 × deltaTime of the remaining way, which is 0.4 per step at 30
    /// fps. A frame of 1/12 s or longer jumps straight to the target. The loop watches
    /// discEffectSound, and the BGM volume is left unchanged when isBGM is false.
    /// </summary>
    System.Collections.IEnumerator IE_disappearSound(bool isBGM)
    {
        float volume = discEffectSound.volume;
        while (discEffectSound.volume > 0)
        {
            volume = Mathf.Clamp01(Mathf.Lerp(volume, 0, Time.deltaTime * 12f));
            if (isBGM)
                discBGMSound.volume = volume;
            discEffectSound.volume = volume;
            setOtherEffectVolume(volume);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
    System.Collections.IEnumerator IE_appearSound(bool isBGM)
    {
        float volume = discEffectSound.volume;
        while (discEffectSound.volume < 1)
        {
            volume = Mathf.Clamp01(Mathf.Lerp(volume, 1, Time.deltaTime * 12f));
            if (isBGM)
                discBGMSound.volume = volume;
            discEffectSound.volume = volume;
            setOtherEffectVolume(volume);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    void playOtherEffectSound()
    {
        if (discOtherEffectSounds != null)
        {
            for (int i = 0; i < discOtherEffectSounds.Length; i++)
            {
                discOtherEffectSounds[i].volume = 1f;
                discOtherEffectSounds[i].Play();
            }
        }
    }

    void pauseOtherEffectSound()
    {
        if (discOtherEffectSounds != null)
        {
            for (int i = 0; i < discOtherEffectSounds.Length; i++)
            {
                discOtherEffectSounds[i].Pause();
            }
        }
    }

    void setOtherEffectTime(float time)
    {
        if (discOtherEffectSounds != null)
        {
            for (int i = 0; i < discOtherEffectSounds.Length; i++)
            {
                discOtherEffectSounds[i].time = time;
            }
        }
    }

    void setOtherEffectVolume(float volume)
    {
        if (discOtherEffectSounds != null)
        {
            for (int i = 0; i < discOtherEffectSounds.Length; i++)
            {
                discOtherEffectSounds[i].volume = volume;
            }
        }
    }

    /// <summary>
    /// 根据当前的声音播放时间，判断帧是否到达
    /// </summary>
    /// <param name="frame"></param>
    /// <returns></returns>
    public bool IsArriveFrame(float frame)
    {
        // Example: at 1470 samples per frame, frame 60 is reached at sample 88200, 2 s into the
        // clip. Only discEffectSound is checked, so that track must be playing for frames to
        // advance.
        return discEffectSound.timeSamples >= (discTimeSamplesFps * frame);
    }
    /// <summary>
    /// 根据帧数，得到声音播放时间，用于设置声音
    /// </summary>
    /// <param name="frame"></param>
    /// <returns></returns>
    public float GetTimeSamples4Frame(float frame)
    {
        return discTimeSamplesFps * frame;
    }
    /// <summary>
    /// 得到当前声音播放时间
    /// </summary>
    /// <returns></returns>

    public float GetCurrentTimeSamples()
    {
        return discEffectSound.timeSamples;
    }

    public float GetDiscAllTimeSamples()
    {
        return GetTimeSamples4Frame(discLengthFrames);
    }

    #endregion

    #region 与Check脚本交互
    public List<GameObject> haveCheckObjList = new List<GameObject>();
    /// <summary>
    /// Returns the component from the first non-null entry only. If that object lacks T, the result
    /// is null even when later entries have it.
    /// </summary>
    public T GetCheckItem<T>()
    {
        for (int i = 0; i < haveCheckObjList.Count; i++)
        {
            if (haveCheckObjList[i] != null)
                return haveCheckObjList[i].GetComponent<T>();
        }
        return default(T);
    }

    public void AddCheckObjs(GameObject obj)
    {
        haveCheckObjList.Add(obj);
    }
    public bool RemoveCheckObjs(GameObject obj)
    {
        return haveCheckObjList.Remove(obj);
    }
    #endregion

    #region 文件交互
    public Vector2[] GetDiscDatas()
    {
        // Each line must read "number,integer". The line count also sets GetTotalScore, at one
        // point per line.
        string[] txtStr = discTxt.text.Split('\n');
        Vector2[] datas = new Vector2[txtStr.Length];
        for (int i = 0; i < txtStr.Length; i++)
        {
            datas[i].x = float.Parse(txtStr[i].Split(',')[0]);
            datas[i].y = int.Parse(txtStr[i].Split(',')[1]);
        }
        return datas;
    }

    public Vector3[] GetDiscDatasVec3()
    {
        string[] txtStr = discTxt.text.Split('\n');
        Vector3[] datas = new Vector3[txtStr.Length];
        for (int i = 0; i < txtStr.Length; i++)
        {
            datas[i].x = float.Parse(txtStr[i].Split(',')[0]);
            datas[i].y = int.Parse(txtStr[i].Split(',')[1]);
            // The third value is optional. Without it, z stays 0.
            if(txtStr[i].Split(',').Length > 2)
            {
                 datas[i].z = int.Parse(txtStr[i].Split(',')[2]);
            }
        }
        return datas;
    }

    #endregion

    #region 输入

    /// <summary>
    /// 输入检测。UI：跳过输入检测；Check：有输入检测
    /// </summary>
    public bool IsPointerOverUIObject(Vector2 screenPosition)
    {
        // A hit from any registered raycaster counts as being over UI.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public delegate void InputCallBack();
    /// <summary>
    /// 如果是教学关卡，得分不大于0则记一次错误
    /// 如果是游戏关卡，则分数累加，到达最后输入帧后不再执行回调
    /// </summary>
    public void CheckInput(InputCallBack noCheckObjCallback)
    {
        // Only a fresh left click that misses every raycast target is handled.
        if (Input.GetMouseButtonDown(0) && !IsPointerOverUIObject(Input.mousePosition))
        {
            //检测输入
            if (GetCheckItem<CheckInputItem>() != null)
            {
                float score = GetCheckItem<CheckInputItem>().GetInputScore();
                if (isTeachingScene)
                {
                    //教学
                    if (score <= 0)
                    {
                        CheckTeachingInputError();
                    }
                }
                else
                {
                    // Clamp01 limits each click to between 0 and 1 point, so a score below 0 adds
                    // nothing.
                    gameScore += Mathf.Clamp01(score);
                }
            }
            else
            {
                if (isTeachingScene)
                {
                    //教学模式下也会调用
                    noCheckObjCallback();
                }
                else
                {
                    // Outside teaching, the fallback runs only after playback has started and
                    // before stopInputFrame is reached.
                    if (!IsArriveFrame(stopInputFrame) && GetCurrentTimeSamples() > 0)
                        noCheckObjCallback();
                }
            }
        }
    }
    #endregion

    #region 计算得分
    /// <summary>
    /// 出游戏结果，score数值范围为[0,1]
    /// </summary>
    public float CalculatedScore()
    {
        // Mix mode divides the summed sub-level scores by the Inspector total. A total of 0 gives
        // infinity or NaN instead of an exception.
        if (isMixLevel)
        {
            Debug.Log("Total Score : " + Level9Controller.Instance.GetTotalScore() + ", Your Score : " + Level9Controller.Instance.GetGameScore());
            return Level9Controller.Instance.GetGameScore() / Level9Controller.Instance.GetTotalScore();
        }
        else
        {
            Debug.Log("Total Score : " + GetTotalScore() + ", Your Score : " + gameScore);
            return gameScore / GetTotalScore();
        }
    }
    public virtual int GetTotalScore()
    {
        // One point per line of disc data.
        return (GetDiscDatas().Length);
    }
    public bool IsSoundFinish()
    {
        // Returns true once per start: after CheckSoundStart, it fires the first time the effect
        // track's time is back at or before the end of the prelude.
        if (!isGameOver && isSoundStart && discEffectSound.time <= preludeFramesCount * planDeltaTime)
        {
            isGameOver = true;
            return true;
        }
        return false;
    }

    public void CheckSoundStart()
    {
        // Waits until 5 frames past the prelude, because IsSoundFinish treats any position up to
        // the prelude end as finished.
        if (!isSoundStart && IsArriveFrame(5 + preludeFramesCount))
        {
            isSoundStart = true;
            isGameOver = false;
        }
    }

    public void CheckSoundFinish()
    {
        if (isTeachingScene)
        {
            if (IsSoundFinish())
            {
                CheckTeachingLoop();
            }
        }
        else
        {
            if (IsSoundFinish())
            {
                // Invoke finds the method by its name, so renaming showGameOver breaks this
                // without an error. The score screen appears 1 s later.
                Invoke("showGameOver", 1f);
            }
        }
    }

    public void DestroyByTag(string tag)
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag(tag);
        for (int i = 0; i < gos.Length; i++)
        {
            Destroy(gos[i]);
        }
    }
    #endregion

    #region 教学模式
    public virtual void StartTeachingGame()
    {
        // Objects tagged "Clear" are removed between loops.
        DestroyByTag("Clear");
        frameEventIndex = 0;
        isCurrentTeachError = false;
        // Clearing isSoundStart makes the finish check wait until the new pass has started.
        isSoundStart = false;
        isGameOver = false;
        PlayDiscSound();
    }
    public virtual void StopTeachingGame()
    {

    }

    /// <summary>
    /// 压线检测
    /// </summary>
    /// <param name="isAutoNewTeachLoop"></param>
    public void CheckTeachingLoop(bool isAutoNewTeachLoop =true)
    {
        // Example: with teachCurrentLoopCount 4 and two clean loops, the panel shows 2 remaining.
        // Finishing is checked before the prompt, and the prompt fires only when the error count
        // equals showPromptErrorCount exactly.
        if (!isCurrentTeachError)
        {
            currentTeachCorrectCount++;
        }
        UI_GameCanvas.Instance.teachingPanel.ShowLoopTime(teachCurrentLoopCount - currentTeachCorrectCount);
        Debug.Log("Error:" + currentTeachErrorCount + ",Correct:" + currentTeachCorrectCount);

        if (currentTeachCorrectCount == teachCurrentLoopCount)
        {
            Debug.Log("show finish teaching dialog");
            StopTeachingGame();
            UI_GameCanvas.Instance.teachingPanel.InputFinishTeaching();
        }
        else if (!isPromptDotShow && currentTeachErrorCount == showPromptErrorCount)
        {
            Debug.Log("show prompt");
            StopTeachingGame();
            isPromptDotShow = true;
            UI_GameCanvas.Instance.teachingPanel.InputErrorShowPrompt();
        }
        else if (isAutoNewTeachLoop)
        {
            StartTeachingGame();
        }
    }
    /// <summary>
    /// 输入检测错误
    /// </summary>
    public void CheckTeachingInputError()
    {
        // Only the first error in a loop is counted.
        if (!isCurrentTeachError)
        {
            isCurrentTeachError = true;
            currentTeachErrorCount++;
        }
    }

    public virtual void HideTeachPrompt()
    {

    }

    #endregion

    void Start()
    {
        Instance = this;
        Application.targetFrameRate = fps;

        discTimeSamplesFps = (1f / fps) * discHz;
        planDeltaTime = (1f / fps);

        // Teaching scenes do not start the music here. StartTeachingGame plays it instead.
        if (isStartPlayAudio)
        {
            if (!isTeachingScene)
                PlayDiscSound();
            else
                preludeFramesTimeSample = GetTimeSamples4Frame(preludeFramesCount);
        }

    }

    void showGameOver()
    {
        // Runs 1 s after the finish, through the Invoke in CheckSoundFinish.
        UI_GameCanvas.Instance.ShowOver(CalculatedScore());
    }
}
