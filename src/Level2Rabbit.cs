/*
 * Plays the rabbit's timeline, sounds and reactions. Update reads events at their preludeFrame:
 * blow events spawn a Level2InputObj, and Nod forces a release through the controller. It then
 * picks a hit, nod or happy reaction from the flags set during the preceding input, and clears
 * them. StartBlow and StopBlow play and fade the blow sound. Each reaction disables blowing, and
 * idle re-enables it after a delay.
 */
using UnityEngine;
using System.Collections.Generic;
using DRADELIX;
using System.Collections;

public class Level2Rabbit : MonoBehaviour {

    [Header("动画")]
    public Animator anim;
    public IdleAction rabbitAction;

    [Header("声音")]
    public AudioSource audioSource;
    public AudioClip blowShortClip;
    public AudioClip blowLongClip;
    public AudioClip hitClip;
    public AudioClip nodClip;
    public GameObject inputBlowObj;

    //帧事件索引，记录正在读取的帧事件
    private int frameEventIndex;
    //保存帧事件
    private List<Level2FrameEventRabbit> frameEvents = new List<Level2FrameEventRabbit>();

    /// <summary>
    /// Set during input and cleared at each Nod. When both are set, isInputWrong wins.
    /// </summary>
    public bool isInputWrong;
    public bool isInputNormal;

    /// <summary>
    /// False during a reaction, while the controller ignores presses.
    /// </summary>
    private bool isCanBlow = true;

    void Update()
    {
        // Uses preludeFrame rather than frame, so input objects appear 7 frames before their blow.
        if (frameEventIndex < frameEvents.Count && LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].preludeFrame))
        {
            switch (frameEvents[frameEventIndex].type)
            {
                case Level2FrameEventRabbit.EventType.BlowShort:
                    Instantiate(inputBlowObj).GetComponent<Level2InputObj>().StartFrame(frameEvents[frameEventIndex]);
                    break;

                case Level2FrameEventRabbit.EventType.BlowLongDown:
                    Instantiate(inputBlowObj).GetComponent<Level2InputObj>().StartFrame(frameEvents[frameEventIndex]);
                    break;
                case Level2FrameEventRabbit.EventType.Nod:
                    Level2Controller.Instance.InputTouchUp();
                    if (isInputWrong)
                    {
                        hitFace();
                    }
                    else if (isInputNormal)
                    {
                        nod();
                    }
                    else
                    {
                        happy();
                    }

                    isInputWrong = false;
                    isInputNormal = false;
                    break;
            }
            frameEventIndex++;
        }
    }

    public void ResetFrameEvent()
    {
        frameEventIndex = 0;
    }

    public void AddFrameEvent(Level2FrameEventRabbit frameEvent)
    {
        frameEvents.Add(frameEvent);
    }

    public bool isCanBlowDown()
    {
        return isCanBlow;
    }

    public void StartBlow(Level2FrameEventRabbit.EventType type)
    {
        blow();
        if (type == Level2FrameEventRabbit.EventType.BlowShort)
        {
            audioSource.clip = blowShortClip;
        }
        else
        {
            audioSource.clip = blowLongClip;
        }

        // Stops any running fade first, so the new sound starts at full volume.
        StopAllCoroutines();
        audioSource.volume = 1;
        audioSource.Play();
    }

    public void StopBlow()
    {
        idle();
        //如果没有输入直接抬起，音频不直接关掉
        StopAllCoroutines();
        StartCoroutine(IE_disappearSound());
    }

    /// <summary>
    /// Lets the sound play for at least 0.25 s, then scales the volume by (1 - 24 * deltaTime) each
    /// step. At 60 fps that is 0.6 per step.
    /// </summary>
    IEnumerator IE_disappearSound()
    {
        //音频播放达不到250ms就进行退出，等音频播放完再慢慢退出
        if (audioSource.time < 0.25f)
        {
            yield return new WaitForSeconds(0.25f - audioSource.time);
        }
        while (audioSource.volume > 0)
        {
            audioSource.volume = Mathf.Lerp(audioSource.volume, 0, Time.deltaTime * 24);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    /// <summary>
    /// Counts one per short blow and two per long blow. Nod counts nothing.
    /// </summary>
    public int GetNeedBlowCount()
    {
        int count = 0;

        for(int i = 0; i < frameEvents.Count; i++)
        {
            if(frameEvents[i].type==Level2FrameEventRabbit.EventType.BlowShort)
            {
                count++;
            }
            else if(frameEvents[i].type==Level2FrameEventRabbit.EventType.BlowLongDown)
            {
                count += 2;
            }
        }

        return count;
    }

    #region 帧事件
    public void idle()
    {
        isCanBlow = true;
        anim.Play("Idle");
        rabbitAction.PlayIdle();
    }

    /// <summary>
    /// Only animates the blow while blowing is allowed.
    /// </summary>
    void blow()
    {
        if(isCanBlow)
        {
            rabbitAction.StopIdle();
            anim.Play("Blow");
        }
    }

    /// <summary>
    /// Locks blowing for 15 plan steps and makes the bear play Hit.
    /// </summary>
    void hitFace()
    {
        isCanBlow = false;
        rabbitAction.StopIdle();
        anim.Play("HitFace");
        Level2Controller.Instance.bear.Hit();
        AudioController.Instance.PlaySoundByNewObj(hitClip, 1);
        Invoke("idle", 15 * LevelController.Instance.planDeltaTime);
        Debug.Log("*********** HitFace ***********");
    }

    /// <summary>
    /// Locks blowing for 14 plan steps.
    /// </summary>
    void happy()
    {
        isCanBlow = false;
        rabbitAction.StopIdle();
        anim.Play("Happy");
        AudioController.Instance.PlaySoundByNewObj(nodClip, 1);
        Invoke("idle", 14 * LevelController.Instance.planDeltaTime);
        Debug.Log("*********** Happy ***********");
    }

    /// <summary>
    /// Locks blowing for 4 plan steps.
    /// </summary>
    void nod()
    {
        isCanBlow = false;
        rabbitAction.StopIdle();
        anim.Play("Nod");
        AudioController.Instance.PlaySoundByNewObj(nodClip, 1);
        Invoke("idle", 4 * LevelController.Instance.planDeltaTime);
        Debug.Log("*********** Rabbit Nod ***********");
    }
    #endregion
}
