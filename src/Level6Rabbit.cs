/*
 * Acts as the player-side rabbit for level 6. Update spawns an input object for each frame event
 * in turn when its frame arrives. Those objects call back into the move methods, which play the
 * rabbit and bear animations and a sound and reset the head sprite. A happy flag tracks each group
 * of hits so the closing move can show a happy face and, on a best hit, a mushroom.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level6Rabbit : MonoBehaviour {

    public Animator anim;
    public Level6Bear bear;

    public GameObject[] inputObjs;

    [Header("Idle")]
    public IdleAction idleAction;

    public SpriteRenderer headSpriteRenderer;
    public Sprite happySprite;
    public Sprite normalSprite;

    [Header("声音")]
    public AudioSource audioSource;
    public AudioClip singleClip;
    public AudioClip twiceClip;
    public AudioClip jumpClip;
    public AudioClip wrongClip;

    private int frameEventIndex;
    private List<Level6FrameEvent> frameEvents = new List<Level6FrameEvent>();

    private bool isCanHappyIdle;

    void Update()
    {
        // One event per Update in list order; ResetFrameEvent rewinds the cursor to the first
        // event.
        if(frameEventIndex < frameEvents.Count && LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            //生成物体
            GameObject obj =  GameObject.Instantiate(inputObjs[(int)frameEvents[frameEventIndex].type - (int)Level6FrameEvent.EventType.StepOn]);

            obj.GetComponent<Level6InputObj>().StartFrame(frameEvents[frameEventIndex]);

            // The first hit of a group (StepOn, OneTwoQuick1, OneTwoSlow1, One) sets the happy
            // flag, and a miss or non-best hit then clears it through SetNoHappy. For example, One
            // to Four all Best keeps it set, so Four shows happySprite.
            if(frameEvents[frameEventIndex].type == Level6FrameEvent.EventType.StepOn ||
                frameEvents[frameEventIndex].type == Level6FrameEvent.EventType.OneTwoQuick1 ||
                frameEvents[frameEventIndex].type == Level6FrameEvent.EventType.OneTwoSlow1 ||
                frameEvents[frameEventIndex].type == Level6FrameEvent.EventType.One)
            {
                isCanHappyIdle = true;
            }

            frameEventIndex++;
        }
    }

    public void ResetFrameEvent()
    {
        frameEventIndex = 0;
    }

    public void AddFrameEvent(Level6FrameEvent frameEvent)
    {
        frameEvents.Add(frameEvent);
    }

    public int GetFrameEventCount()
    {
        return frameEvents.Count;
    }

    /// <summary>
    /// Closes a group: checkHappyIdle may replace the normal head just set, a splash plays at
    /// position 1, and a best hit adds a mushroom.
    /// </summary>
    public void StepOn(bool isBest)
    {
        anim.Play("StepOn");
        bear.StepOn();

        audioSource.PlayOneShot(singleClip);

        headSpriteRenderer.sprite = normalSprite;

        checkHappyIdle();

        checkWaterMushroom(isBest, 1);
    }

    public void OneTwoQuick()
    {
        anim.Play("OneTwoQuick");
        bear.OneTwoQuick();

        audioSource.PlayOneShot(twiceClip);

        headSpriteRenderer.sprite = normalSprite;
    }

    public void OneTwoSlow()
    {
        anim.Play("OneTwoSlow");
        bear.OneTwoSlow();

        audioSource.PlayOneShot(twiceClip);

        headSpriteRenderer.sprite = normalSprite;
    }

    public void One()
    {
        anim.Play("One");
        bear.One();

        audioSource.PlayOneShot(singleClip);

        headSpriteRenderer.sprite = normalSprite;
    }

    public void Two()
    {
        anim.Play("Two");
        bear.Two();

        audioSource.PlayOneShot(twiceClip);

        headSpriteRenderer.sprite = normalSprite;
    }

    public void Three()
    {
        anim.Play("Three");
        bear.Three();

        audioSource.PlayOneShot(singleClip);

        headSpriteRenderer.sprite = normalSprite;
    }

    public void Four(bool isBest)
    {
        anim.Play("Four");
        bear.Four();

        audioSource.PlayOneShot(singleClip);

        headSpriteRenderer.sprite = normalSprite;

        checkHappyIdle();

        // Four closes the One-to-Four group the same way, at position 0.
        checkWaterMushroom(isBest, 0);
    }

    public void Jump()
    {
        anim.Play("Jump");
        bear.Jump();

        audioSource.PlayOneShot(jumpClip);

        headSpriteRenderer.sprite = normalSprite;
    }

    public void Wrong()
    {
        anim.Play("Wrong");
        bear.Wrong();

        audioSource.PlayOneShot(wrongClip);

        headSpriteRenderer.sprite = normalSprite;
    }

    public void SetNoHappy()
    {
        isCanHappyIdle = false;
    }

    private void checkHappyIdle()
    {
        if (isCanHappyIdle)
        {
            headSpriteRenderer.sprite = happySprite;
        }
    }

    private void checkWaterMushroom(bool isBest,int index)
    {
        bear.Water(index);
        if (isBest)
        {
            bear.Mushroom(index);
        }
    }
    
}
