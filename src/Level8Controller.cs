/*
 * Drives a timed level from a list of scheduled events. Each Update fires at most the next due
 * event, which spawns an insect, changes the rabbit's pose or switches the background, and then
 * turns mouse presses and releases into score. Small insects score on the press alone, while
 * Middle and Big insects need a correct press followed by a release timed against their own
 * reference point. The controller, the insects and the rabbit share state through the static
 * Instance, the base class's check list and the rabbit's rabbitType, which decides how presses are
 * shown. Wrong gun releases leave marks on some backgrounds.
 */
using System.Collections.Generic;
using UnityEngine;
using DRADELIX;

public class Level8Controller : LevelController
{
    /// <summary>
    /// Set in Awake. Insect and helper scripts reach members declared here through it.
    /// </summary>
    public static Level8Controller Instance;
    [Space(20)]
    public Level8Rabbit rabbit;

    [Space(20), Header("蚊子")]
    public Transform moquitoParent;
    /// <summary>
    /// Indexed by an event's point minus one, so point 1 spawns the first prefab.
    /// </summary>
    public GameObject[] smallMosquitos;
    public GameObject middleMosquito;
    public GameObject bigMosquito;
    /// <summary>
    /// Spawned instead of bigMosquito when a Big event's point is 1.
    /// </summary>
    public GameObject bigMosquitoLeft;

    [Header("背景")]
    public GameObject[] backgroundObjs;
    /// <summary>
    /// Index into backgroundObjs of the background last switched on. shootUp reads the values 1, 4
    /// and 6 to decide what a wrong gun shot marks.
    /// </summary>
    int backgroundIndex;

    [Header("窗口背景")]
    public SpriteRenderer backgroundWindowSR;
    public Sprite backgroundBreakWindowSprite;

    public GameObject hurtObj;
    /// <summary>
    /// Animator of the most recently spawned hurt object; Smoke plays it.
    /// </summary>
    Animator currentSmokeAnim;

    [Header("熊大脸背景")]
    public SpriteRenderer backgroundBearFaceSR;
    public Sprite backgroundBearFaceOpenEyeSprite;
    public Sprite backgroundBearFaceCloseEyeSprite;
    public GameObject backgroundBearFaceBubbleObj;
    public AudioSource backgroundBearFaceOpenEyeAS;
    /// <summary>
    /// World position of the first hurt mark on the face background; each later mark sits 0.4 units
    /// higher.
    /// </summary>
    public Vector3 bearFacePoint;
    public Transform bearFaceParent;

    /// <summary>
    /// Frame of the final event. Once that event fires, the face is no longer reset after a wrong
    /// shot.
    /// </summary>
    public float lastOneFrame;
    bool isLastOneFrameEvent;

    [Header("熊大屁股背景")]
    public Vector3 bearHipPoint;
    public Transform bearHipParent;

    [Header("兔子转场背景（3转4）")]
    public Level8RabbitChangeBG rabbitChangeBG;
    /// <summary>
    /// Chooses which rabbit pose table the background switch uses, and whether the point-8
    /// transition hides the rabbit behind the decorative copy.
    /// </summary>
    public bool isRightRabbit;
    public SpriteRenderer decorateRabbitSR;
    public SpriteRenderer decorateRabbitHeadSR;

    [Header("两个场景（4和5同时）")]
    public Level8Change5BGAction change5BGAction;

    [HideInInspector]
    public GameObject leftBigMosquito;

    [Header("声音")]
    public AudioClip shootClip;
    public AudioClip shootWrongClip;
    public AudioClip gunShootClip;
    public AudioClip gunShootWrongClip;
    public AudioClip shootGlassClip;

    [HideInInspector]
    public int currentFrame;
    /// <summary>
    /// Built once in Awake and walked in order through frameEventIndex, so the data must be sorted
    /// by frame.
    /// </summary>
    List<Level8FrameEvent> frameEvents = new List<Level8FrameEvent>();

    /// <summary>
    /// Insect taken on the last press. It is kept until release so InputTouchUp can score or drop
    /// it.
    /// </summary>
    Level8Mosquito currentCheckInputItem;
    /// <summary>
    /// Whether that press scored above zero; a Middle or Big release is judged only when it did.
    /// </summary>
    bool isDownCorrect;
    bool isUpCorrect;
    float inputDownScore;

    [Header("教程")]
    public GameObject promptObj;

    void Awake()
    {
        Instance = this;

        // Each vector packs one event: x is the frame, y the EventType index and z the point. For
        // example, (120, 5, 2) becomes a ChangeBackground at frame 120 that shows the second
        // background.
        var discDatas = GetDiscDatasVec3();
        for (int i = 0; i < discDatas.Length; i++)
        {
            frameEvents.Add(new Level8FrameEvent(discDatas[i].x, (Level8FrameEvent.EventType)discDatas[i].y, (int)discDatas[i].z));
        }
    }

    void Update()
    {
        // An if rather than a loop, so several events due on the same frame fire on consecutive
        // Updates, one each.
        if(frameEventIndex < frameEvents.Count && IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            // Exact float comparison, so lastOneFrame must equal the data value exactly.
            if(lastOneFrame == frameEvents[frameEventIndex].frame)
            {
                isLastOneFrameEvent = true;
            }
            switch (frameEvents[frameEventIndex].type)
            {
                case Level8FrameEvent.EventType.Small:
                    // The point must lie between 1 and smallMosquitos.Length.
                    GameObject mosquitoS = Instantiate(smallMosquitos[frameEvents[frameEventIndex].point - 1]);
                    mosquitoS.transform.SetParent(moquitoParent);
                    // StartFrame must follow Instantiate, because the insect's Update does nothing
                    // until it has run.
                    mosquitoS.GetComponent<Level8Mosquito>().StartFrame(frameEvents[frameEventIndex]);
                    break;
                case Level8FrameEvent.EventType.Middle:
                    GameObject mosquitoM = Instantiate(middleMosquito);
                    mosquitoM.transform.SetParent(moquitoParent);
                    mosquitoM.GetComponent<Level8Mosquito>().StartFrame(frameEvents[frameEventIndex]);
                    break;
                case Level8FrameEvent.EventType.Big:
                    GameObject mosquitoB = null;
                    if (frameEvents[frameEventIndex].point == 1)
                    {
                        mosquitoB = Instantiate(bigMosquitoLeft);
                        leftBigMosquito = mosquitoB;
                    }
                    else
                    {
                        mosquitoB = Instantiate(bigMosquito);
                    }
                    mosquitoB.transform.SetParent(moquitoParent);
                    mosquitoB.GetComponent<Level8Mosquito>().StartFrame(frameEvents[frameEventIndex]);
                    break;
                case Level8FrameEvent.EventType.GunUp:
                    // Point 1 plays only the left raise animation. Point 2 switches the pose
                    // objects off without changing rabbitType. Any other point plays the normal
                    // raise and sets rabbitType to Default until that animation ends.
                    if(frameEvents[frameEventIndex].point == 1)
                    {
                        rabbit.ShowGunRabbitLeft();
                    }
                    else if (frameEvents[frameEventIndex].point == 2)
                    {
                        rabbit.ShowRabbit(Level8Rabbit.RabbitType.Gun);
                    }
                    else
                    {
                        rabbit.ShowGunRabbit();
                    }
                    break;
                case Level8FrameEvent.EventType.GunHide:
                    rabbit.HideGunRabbit();
                    break;
                case Level8FrameEvent.EventType.GunDown:
                    rabbit.PutGunRabbit();
                    break;
                case Level8FrameEvent.EventType.ChangeBackground:
                    // Points 1 to backgroundObjs.Length select a background. Point 0 also passes
                    // this test but matches no index, so every background is switched off and
                    // backgroundIndex keeps its old value.
                    if(frameEvents[frameEventIndex].point < backgroundObjs.Length + 1)
                    {
                        DestroyByTag("Clear");
                        for (int i = 0; i < backgroundObjs.Length; i++)
                        {
                            if (i == frameEvents[frameEventIndex].point - 1)
                            {
                                backgroundObjs[i].SetActive(true);
                                backgroundIndex = i;
                                // Index 6 is the seventh background, the one shootUp treats as the
                                // face. Arriving there closes its eyes and shows the bubble,
                                // undoing earlier wrong shots.
                                if(backgroundIndex == 6)
                                {
                                    resetBearFaceBackground();
                                }
                                // The two tables differ only at points 4 and 5. With
                                // isRightRabbit, point 4 shows Idle and point 5 switches the poses
                                // off. Otherwise, point 4 shows the move rabbit at its start point
                                // and point 5 changes no pose.
                                if (isRightRabbit)
                                {
                                    switch (frameEvents[frameEventIndex].point)
                                    {
                                        case 1:
                                        case 3:
                                        case 4:
                                        case 6:
                                            rabbit.ShowRabbit(Level8Rabbit.RabbitType.Idle);
                                            break;
                                        case 2:
                                        case 5:
                                        case 7:
                                            rabbit.ShowRabbit(Level8Rabbit.RabbitType.Default);
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (frameEvents[frameEventIndex].point)
                                    {
                                        case 1:
                                        case 3:
                                        case 6:
                                            rabbit.ShowRabbit(Level8Rabbit.RabbitType.Idle);
                                            break;
                                        case 4:
                                            rabbit.ShowMoveRabbit();
                                            break;
                                        case 2:
                                        case 7:
                                            rabbit.ShowRabbit(Level8Rabbit.RabbitType.Default);
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                backgroundObjs[i].SetActive(false);
                            }
                        }
                    }
                    else if(frameEvents[frameEventIndex].point == 8)
                    {
                        // Keeps the fourth background on while the transition plays over it.
                        backgroundObjs[3].SetActive(true);
                        rabbitChangeBG.StartRabbitChangeBackground();
                        if(!isRightRabbit)
                        {
                            // In left mode the real rabbit is hidden and a decorative copy is
                            // shown; Level8RabbitChange swaps them back when the moving rabbit
                            // reaches the center.
                            rabbit.gameObject.SetActive(false);
                            ShowDecorateRabbit();
                        }
                    }
                    else if (frameEvents[frameEventIndex].point == 9)
                    {
                        change5BGAction.StartChange5BGAction();
                    }
                    break;
            }
            // Advances even for a point that matches no branch, so such an event is passed over
            // rather than tried again.
            frameEventIndex++;
        }

        if (LevelController.Instance.IsArriveFrame(currentFrame))
            currentFrame++;

        CheckSoundStart();
        CheckSoundFinish();

        if (Input.GetMouseButtonDown(0))
        {
            if(!IsPointerOverUIObject(Input.mousePosition))
            {
                // GetCheckItem is called twice, and the item used comes from the second call.
                if (GetCheckItem<Level8Mosquito>() != null)
                {
                    currentCheckInputItem = GetCheckItem<Level8Mosquito>();
                    // GetInputScore also removes the insect from the check list and marks it as
                    // answered, so each insect is judged by one press only.
                    inputDownScore = currentCheckInputItem.GetInputScore();
                    Debug.Log("down score:" + inputDownScore);
                    // Passes the insect's point so the move rabbit can jump to the matching spot.
                    shootDown(currentCheckInputItem.pointIndex);
                    if (inputDownScore > 0)
                    {
                        isDownCorrect = true;
                        // Middle and Big insects add nothing here; they score in InputTouchUp.
                        if (currentCheckInputItem.frameType == Level8FrameEvent.EventType.Small)
                        {
                            gameScore += inputDownScore;
                            currentCheckInputItem.Dead();
                            AudioController.Instance.PlaySoundByNewObj(shootClip, 0.5f);
                        }
                    }
                    else
                    {
                        isDownCorrect = false;
                        if (currentCheckInputItem.frameType == Level8FrameEvent.EventType.Small)
                        {
                            AudioController.Instance.PlaySoundByNewObj(shootWrongClip, 0.5f);
                        }
                        if (isTeachingScene)
                        {
                            CheckTeachingInputError();
                        }
                    }
                }
                else if((!IsArriveFrame(stopInputFrame) && GetCurrentTimeSamples() > 0) || isTeachingScene)
                {
                    // Point 0 never moves the move rabbit, which repositions only for points above
                    // 9.
                    shootDown(0);
                    if (rabbit.rabbitType == Level8Rabbit.RabbitType.Idle
                        || rabbit.rabbitType == Level8Rabbit.RabbitType.Right
                        || rabbit.rabbitType == Level8Rabbit.RabbitType.Move)
                    {
                        if(rabbit.gameObject.activeSelf)
                        {
                            AudioController.Instance.PlaySoundByNewObj(shootWrongClip, 0.5f);
                        }
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (!IsPointerOverUIObject(Input.mousePosition))
            {
                InputTouchUp();
            }
        }
    }

    /// <summary>
    /// Judges the release for a Middle or Big insect whose press scored, then drops the insect and
    /// finishes the shot. The release is measured from the insect's inputUpEarlyTimeSameple in
    /// steps of GetTimeSamples4Frame(3): index 2 is Best, 1 or 3 is Normal, and anything else is
    /// wrong. For example, 1.6 steps rounds to 2 and scores Best, while 3.6 rounds to 4 and misses.
    /// </summary>
    public void InputTouchUp()
    {
        isUpCorrect = false;
        if (currentCheckInputItem != null)
        {
            if (currentCheckInputItem.frameType != Level8FrameEvent.EventType.Small && isDownCorrect)
            {
                // Mathf.RoundToInt rounds halves to the even neighbour, so exactly 2.5 steps gives
                // 2 and 3.5 gives 4. A release before the reference point gives 0 or less.
                int upScoreIndex = Mathf.RoundToInt((GetCurrentTimeSamples() - currentCheckInputItem.inputUpEarlyTimeSameple) / GetTimeSamples4Frame(3));
                Debug.Log("up score index:" + upScoreIndex);
                if (upScoreIndex == 2)
                {
                    gameScore += GameConstant.SCORE_BEST;
                    mouse.MouseDownBest();
                    currentCheckInputItem.Dead();
                    isUpCorrect = true;
                }
                else if (upScoreIndex == 1 || upScoreIndex == 3)
                {
                    gameScore += GameConstant.SCORE_NORMAL;
                    mouse.MouseDownNormal();
                    currentCheckInputItem.Dead();
                    isUpCorrect = true;
                }
                else
                {
                    mouse.MouseDownWrong();
                    if (isTeachingScene)
                    {
                        CheckTeachingInputError();
                    }
                }
            }
            // Runs for every held insect, scored or not, so a release cannot be tried again.
            RemoveCheckObjs(currentCheckInputItem.gameObject);
            currentCheckInputItem = null;
        }
        // Runs even with no held insect, so a gun release always plays its finish animation and a
        // sound.
        shootUp();
    }

    /// <summary>
    /// Right and Default poses ignore presses. An Idle press switches to the Right pose, which
    /// returns to Idle when its shoot animation ends.
    /// </summary>
    void shootDown(int point)
    {
        switch (rabbit.rabbitType)
        {
            case Level8Rabbit.RabbitType.Idle:
                rabbit.DownRightRabbit();
                break;
            case Level8Rabbit.RabbitType.Move:
                rabbit.DownMoveRabbit(point);
                break;
            case Level8Rabbit.RabbitType.Gun:
                rabbit.DownGunRabbit();
                break;
        }
    }

    /// <summary>
    /// Only the gun pose reacts to release. A wrong release swaps in the broken window on
    /// background index 1, stacks hurt marks on 4 or 6, and on 6 also opens the face's eyes.
    /// </summary>
    void shootUp()
    {
        if (rabbit.rabbitType == Level8Rabbit.RabbitType.Gun)
        {
            rabbit.UpGunRabbit();
            if (isUpCorrect)
            {
                AudioController.Instance.PlaySoundByNewObj(gunShootClip, 0.5f);
            }
            else
            {
                AudioController.Instance.PlaySoundByNewObj(gunShootWrongClip, 0.5f);
                if (backgroundIndex == 1)
                {
                    AudioController.Instance.PlaySoundByNewObj(shootGlassClip, 0.5f);
                    backgroundWindowSR.sprite = backgroundBreakWindowSprite;

                }
                else if (backgroundIndex == 4)
                {
                    Debug.Log("bear hip");
                    GameObject smokeObj = Instantiate(hurtObj, bearHipParent);
                    // Each new mark rises 0.4 units and draws one order higher than the last. For
                    // example, the third mark, with childCount 3, sits 0.8 up at sortingOrder plus
                    // 2.
                    smokeObj.transform.position = bearHipPoint + Vector3.up * 0.4f * (bearHipParent.childCount - 1);
                    SpriteRenderer sr = smokeObj.GetComponent<SpriteRenderer>();
                    sr.sortingOrder += bearHipParent.childCount - 1;
                    currentSmokeAnim = smokeObj.transform.GetChild(0).GetComponent<Animator>();
                }
                else if(backgroundIndex == 6)
                {
                    Debug.Log("bear face");
                    // The face parent sits at zero while the eyes are open and 0.2 up after a
                    // reset.
                    bearFaceParent.position = Vector3.zero;
                    GameObject smokeObj = Instantiate(hurtObj, bearFaceParent);
                    smokeObj.transform.position = bearFacePoint + Vector3.up * 0.4f * (bearFaceParent.childCount - 1);
                    SpriteRenderer sr = smokeObj.GetComponent<SpriteRenderer>();
                    sr.sortingOrder += bearFaceParent.childCount - 1;
                    currentSmokeAnim = smokeObj.transform.GetChild(0).GetComponent<Animator>();
                    backgroundBearFaceSR.sprite = backgroundBearFaceOpenEyeSprite;
                    backgroundBearFaceBubbleObj.SetActive(false);
                    backgroundBearFaceOpenEyeAS.Play();
                    if (!isLastOneFrameEvent)
                    {
                        // Invoke finds the method by its name, so renaming resetBearFaceBackground
                        // stops the reset without any error. Twenty times this frame's deltaTime
                        // is about twenty frames at the present rate. After the final event the
                        // face stays open.
                        Invoke("resetBearFaceBackground", 20 * Time.deltaTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores the closed-eye state of the face background, used on entering it and after a wrong
    /// shot.
    /// </summary>
    void resetBearFaceBackground()
    {
        bearFaceParent.position = Vector3.up * 0.2f;
        backgroundBearFaceSR.sprite = backgroundBearFaceCloseEyeSprite;
        backgroundBearFaceBubbleObj.SetActive(true);
    }

    /// <summary>
    /// Called from Level8Hurt's animation event. Plays the smoke on the mark spawned last,
    /// whichever background it belongs to.
    /// </summary>
    public void Smoke()
    {
        currentSmokeAnim.Play("Smoke");
    }

    public override void StartTeachingGame()
    {
        base.StartTeachingGame();
        // Restarts the sprite flip count with the teaching run.
        currentFrame = 0;
        rabbit.idleAction.PlayIdle();
        
    }

    public override void StopTeachingGame()
    {
        rabbit.idleAction.StopIdle();
    }

    public override void HideTeachPrompt()
    {
        promptObj.SetActive(false);
    }

    /// <summary>
    /// Counts insect events rather than summing points, so 10 Small and 2 Big events give 12
    /// whatever Best or Normal are worth.
    /// </summary>
    public override int GetTotalScore()
    {
        int count = 0;
        for (int i = 0; i < frameEvents.Count; i++)
        {
            if (frameEvents[i].type == Level8FrameEvent.EventType.Small
                || frameEvents[i].type == Level8FrameEvent.EventType.Middle
                || frameEvents[i].type == Level8FrameEvent.EventType.Big)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Shown in place of the hidden rabbit during the point-8 transition in left mode;
    /// Level8RabbitChange hides it again.
    /// </summary>
    public void ShowDecorateRabbit()
    {
        decorateRabbitSR.enabled = true;
        decorateRabbitHeadSR.enabled = true;
    }
    public void HideDecorateRabbit()
    {
        decorateRabbitSR.enabled = false;
        decorateRabbitHeadSR.enabled = false;
    }
}
