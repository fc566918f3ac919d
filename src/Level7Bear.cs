/*
 * Controls the bear for level 7. Update spawns one input object per frame event as its frame
 * arrives, flags the configured last event, and ends a roar on its own once the clip reaches
 * stopRoarSourceTime. Roar start and stop drive the animator and a fading audio source. The Wrong,
 * Happy and Rabbit reactions switch to loop variants after the last event, and Wrong and Happy are
 * ignored during a roar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level7Bear : MonoBehaviour {

    public Animator anim;
    public IdleAction[] idleActions;
    public SpriteRenderer happySR;
    public AudioSource roarSource;
    public float stopRoarSourceTime;

    private int frameEventIndex;
    private List<Level7FrameEvent> frameEvents = new List<Level7FrameEvent>();
    public GameObject[] inputObjs;

    

    private bool isRoar;
    private bool isHappy;

    [Header("最后一个帧事件")]
    public float lastOneFrame;
    private bool isLastOneFrameEvent;

    void Update()
    {
        if (frameEventIndex < frameEvents.Count && LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            // Here inputObjs is indexed directly by the event type value.
            GameObject obj = GameObject.Instantiate(inputObjs[(int)frameEvents[frameEventIndex].type]);
            obj.GetComponent<Level7InputObj>().StartFrame(frameEvents[frameEventIndex]);

            // Exact float comparison with lastOneFrame minus 7.5; only an event whose stored frame
            // matches it switches the reactions to their loop clips.
            if(lastOneFrame - 7.5f == frameEvents[frameEventIndex].frame)
            {
                isLastOneFrameEvent = true;
            }

            frameEventIndex++;
        }

        // roarSource.time is the playback position in seconds, so a held roar ends at
        // stopRoarSourceTime and the controller is told the touch was released.
        if (isRoar && roarSource.time >= stopRoarSourceTime)
        {
            StopRoar();
            Level7Controller.Instance.InputTouchUp();

            Debug.Log("Auto Touch Up");
        }
    }

    public void ResetFrameEvent()
    {
        frameEventIndex = 0;

        for(int i = 0; i < idleActions.Length; i++)
        {
            idleActions[i].RestartPlayIdle();
        }
    }

    public void StopIdleAction()
    {
        for (int i = 0; i < idleActions.Length; i++)
        {
            idleActions[i].StopIdle();
        }
    }

    public void AddFrameEvent(Level7FrameEvent frameEvent)
    {
        frameEvents.Add(frameEvent);
    }

    public void StartRoar()
    {
        isRoar = true;
        isHappy = false;
        // Restarts the Roar state from time 0; stopping coroutines cancels a fade left running by
        // an earlier StopRoar, and the volume goes back to full.
        anim.Play("Roar",0,0);
        StopAllCoroutines();

        roarSource.volume = 1f;
        roarSource.Play();
    }

    public void StopRoar()
    {
        isRoar = false;
        // A happy reaction that has started keeps its animation.
        if (!isHappy)
        {
            isHappy = false;
            anim.Play("Idle");
        }

        // At least 0.15 s of clip plays before the fade: at time 0.05 the fade waits 0.1 s, and
        // past 0.15 it starts at once.
        if (roarSource.time < 0.15f)
        {
            StartCoroutine(IE_RoarStop(0.15f - roarSource.time));
        }
        else
        {
            StartCoroutine(IE_RoarStop(0));
        }
    }

    private IEnumerator IE_RoarStop(float haveTime)
    {
        yield return new WaitForSeconds(haveTime);
        float volume = roarSource.volume;

        while (roarSource.volume > 0)
        {
            // Each pass keeps 60% of the volume (1, 0.6, 0.36 and so on) and waits about one
            // frame; after the loop the source is stopped.
            volume = Mathf.Clamp01(Mathf.Lerp(volume, 0f, 0.4f));
            roarSource.volume = volume;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        roarSource.Stop();
    }

    

    public void Wrong()
    {
        if (!isRoar)
        {
            if (isLastOneFrameEvent)
            {
                anim.Play("WrongLoop");
            }
            else
            {
                anim.Play("Wrong");
            }
            isHappy = false;
        }
    }

    public void Happy()
    {
        if (!isRoar)
        {
            if (isLastOneFrameEvent)
            {
                anim.Play("HappyLoop");
            }
            else
            {
                anim.Play("Happy");
            }

            isHappy = true;
        }
    }

    /// <summary>
    /// These two move happySR between the Default layer at order 1 and the Background layer at
    /// order -2.
    /// </summary>
    public void EventCallbackBearHappyStart()
    {
        happySR.sortingLayerName = "Default";
        happySR.sortingOrder = 1;
    }

    public void EventCallbackBearHappyEnd()
    {
        happySR.sortingLayerName = "Background";
        happySR.sortingOrder = -2;
    }

    /// <summary>
    /// Unlike Wrong and Happy, this runs even during a roar.
    /// </summary>
    public void Rabbit()
    {
        if (isLastOneFrameEvent)
        {
            anim.Play("RabbitLoop");
        }
        else
        {
            anim.Play("Rabbit");
        }

        isHappy = true;
    }

    public int GetAllScore()
    {
        int score = 0;
        // Each event adds 2, whatever its type.
        for(int i = 0; i < frameEvents.Count; i++)
        {
            if (frameEvents[i].type == Level7FrameEvent.EventType.Roar)
            {
                score += 2;
            }
            else
            {
                score += 2;
            }
        }
        return score;
    }
}
