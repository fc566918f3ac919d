/*
 * Builds and drives one disc of the level from time-coded data rows. Awake turns the rows into
 * move events, which go to the item row and the backgrounds, and into rabbit events whose spawned
 * items are laid out one slot apart. Update fires those events in order, scores presses against
 * the rabbit GetCheckItem returns, and scores releases through InputTouchUp. In teaching scenes a
 * second disc is built ahead of time and swapped in each time the tutorial loops. The current
 * rabbit event also sets how far and how long each item move lasts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level3Controller : LevelController
{
    public static Level3Controller Instance;
    public Level3Process process;
    public Level3ItemsMove itemsMove;
    [Header("Items")]
    public GameObject firstRabbitObj;
    public Transform itemParent;
    public GameObject[] itemObjs;
    public Transform firstItemPoint;
    public Transform secondItemPoint;
    [HideInInspector]
    public float itemDistance;
    /// <summary>
    /// Counts every item spawned across all discs, so it also gives the next free slot.
    /// </summary>
    private int itemCount;
    private Level3FrameEvent currentFrameEvent;
    private Level3Rabbit currentCheckInputItem;
    private float inputDownScore;
    [HideInInspector]
    public bool isReceiveEndBucket;
    [Header("声音")]
    public AudioSource catchAudioSource;
    [Header("教程")]
    public TextAsset nextTxt;
    /// <summary>
    /// Stays 0 through Awake. Each StartTeachingGame call raises it, and from the second call on
    /// the next disc is swapped in.
    /// </summary>
    private int teachingDiscLoopCount;
    /// <summary>
    /// Remembers whether the last press scored, because a release can score only after a correct
    /// press.
    /// </summary>
    private bool isDownCorrect;

    private List<Level3FrameEvent> frameEvents = new List<Level3FrameEvent>();
    private List<Level3Rabbit> rabbits = new List<Level3Rabbit>();

    private List<Level3FrameEventMove> nextItemMoves = new List<Level3FrameEventMove>();
    private List<Level3FrameEvent> nextFrameEvents = new List<Level3FrameEvent>();
    private List<Level3Rabbit> nextRabbits = new List<Level3Rabbit>();

    void Awake()
    {
        Instance = this;
        itemDistance = secondItemPoint.position.x - firstItemPoint.position.x;
        // Each row holds the frame in x, a type code in y and a wait count in z. Codes 0 and 1 are
        // moves, 2 to 6 are rabbit throws, 7 is an obstacle, and 9 spawns an item that gets no
        // event.
        Vector3[] datasVec3 = GetDiscDatasVec3();
        for (int i = 0; i < datasVec3.Length; i++)
        {
            if (datasVec3[i].y <= 1)
            {
                Level3FrameEventMove frameEvent = new Level3FrameEventMove(datasVec3[i].x, (Level3FrameEventMove.EventType)datasVec3[i].y);
                if (process != null)
                {
                    process.AddFrameEvent(frameEvent);
                }
                itemsMove.AddFrameEvent(frameEvent);
            }
            else if ((datasVec3[i].y > 1 && datasVec3[i].y <= 7) || (datasVec3[i].y == 9))
            {
                GameObject obj = null;
                // The very first item is always the first-rabbit prefab, whatever its code says.
                // Later items use itemObjs at the code minus 2, so code 9 uses itemObjs[7].
                if (itemCount == 0)
                {
                    obj = Instantiate(firstRabbitObj);
                }
                else
                {
                    obj = Instantiate(itemObjs[Mathf.FloorToInt(datasVec3[i].y) - 2]);
                }
                obj.transform.SetParent(itemParent);
                obj.transform.position = firstItemPoint.position + Vector3.right * itemDistance * itemCount;
                itemCount++;
                if (datasVec3[i].y < 7)
                {
                    // The data frame is moved 6 frames earlier here and 1.5 more in the
                    // constructor, so a row at frame 100 fires at 92.5.
                    Level3FrameEvent frameEvent = new Level3FrameEvent(datasVec3[i].x - 6, (Level3FrameEvent.EventType)datasVec3[i].y, (int)datasVec3[i].z);
                    frameEvents.Add(frameEvent);
                    rabbits.Add(obj.GetComponent<Level3Rabbit>());
                }
            }
        }
        // Requires at least one rabbit row. A correct press on this last rabbit sets
        // isReceiveEndBucket.
        rabbits[rabbits.Count - 1].isEndRabbit = true;
        if (isTeachingScene)
        {
            Vector3[] nextDatasVec3 = GetNextDiscDatasVec3();
            for (int i = 0; i < nextDatasVec3.Length; i++)
            {
                if (nextDatasVec3[i].y <= 1)
                {
                    Level3FrameEventMove frameEvent = new Level3FrameEventMove(nextDatasVec3[i].x, (Level3FrameEventMove.EventType)nextDatasVec3[i].y);
                    nextItemMoves.Add(frameEvent);
                }
                else if (nextDatasVec3[i].y > 1 && nextDatasVec3[i].y <= 7)
                {
                    GameObject obj = Instantiate(itemObjs[Mathf.FloorToInt(nextDatasVec3[i].y) - 2]);
                    obj.transform.SetParent(itemParent);
                    // While teachingDiscLoopCount is still 0, the first next-disc item lands on
                    // slot itemCount minus 1, which is the current disc's last slot; with 10 items
                    // that is slot 9. Only codes 2 to 7 are spawned for the next disc.
                    obj.transform.position = firstItemPoint.position + Vector3.right * itemDistance * (itemCount - teachingDiscLoopCount - 1);
                    itemCount++;
                    if (nextDatasVec3[i].y < 7)
                    {
                        Level3FrameEvent frameEvent = new Level3FrameEvent(nextDatasVec3[i].x - 6, (Level3FrameEvent.EventType)nextDatasVec3[i].y, (int)nextDatasVec3[i].z);
                        nextFrameEvents.Add(frameEvent);
                        nextRabbits.Add(obj.GetComponent<Level3Rabbit>());
                    }
                }
            }
            nextRabbits[0].SetTeachLoopFirstRabbit();
        }
    }
    void Update()
    {
        // Fires at most one event per frame, and the previous rabbit returns to idle before the
        // new one starts.
        if (frameEventIndex < frameEvents.Count && IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            if (frameEventIndex > 0)
            {
                rabbits[frameEventIndex - 1].ShowIdle();
            }
            // Set before the switch so that moves started afterwards read this event's size.
            currentFrameEvent = frameEvents[frameEventIndex];
            switch (frameEvents[frameEventIndex].type)
            {
                case Level3FrameEvent.EventType.RabbitThrowSmall:
                case Level3FrameEvent.EventType.RabbitThrowBig:
                case Level3FrameEvent.EventType.RabbitWaitThrowSamll:
                case Level3FrameEvent.EventType.RabbitWaitThrowBig:
                case Level3FrameEvent.EventType.OldRabbitThrowSmall:
                    rabbits[frameEventIndex].StartFrame(frameEvents[frameEventIndex]);
                    break;
            }
            frameEventIndex++;
        }

        CheckSoundStart();
        CheckSoundFinish();

        // A press counts only when a rabbit is checkable and the pointer is not over UI. A
        // positive input score adds its value, capped at 1.
        if (Input.GetMouseButtonDown(0) && !IsPointerOverUIObject(Input.mousePosition) && GetCheckItem<Level3Rabbit>() != null)
        {
            currentCheckInputItem = GetCheckItem<Level3Rabbit>();
            inputDownScore = currentCheckInputItem.GetInputScore();
            if (inputDownScore > 0)
            {
                catchAudioSource.Play();
                isDownCorrect = true;
                gameScore += Mathf.Clamp01(inputDownScore);
            }
            else
            {
                isDownCorrect = false;
            }
            if (inputDownScore > 0 && currentCheckInputItem.isEndRabbit)
            {
                isReceiveEndBucket = true;
            }
        }
        if (Input.GetMouseButtonUp(0) && !IsPointerOverUIObject(Input.mousePosition))
        {
            InputTouchUp();
        }
    }

    public void InputTouchUp()
    {
        // Only the old-rabbit throw scores on release, and only after a correct press; every other
        // case just clears the current item.
        if (currentCheckInputItem != null && currentCheckInputItem.frameType == Level3FrameEvent.EventType.OldRabbitThrowSmall)
        {
            Debug.Log("Up time frame:" + (currentCheckInputItem.startStateFrame + 27));
            if (isDownCorrect)
            {
                // Release time is measured from 27 frames after the rabbit's state start, in
                // three-frame bins. Releasing 34 frames in gives floor(7/3) = 2, the best bin.
                // Bins 1 and 3 count as normal, and anything else, including an early release,
                // counts as wrong.
                int releaseBin = Mathf.FloorToInt((GetCurrentTimeSamples() - GetTimeSamples4Frame(currentCheckInputItem.startStateFrame + 27)) / GetTimeSamples4Frame(3));
                if (releaseBin == 2)
                {
                    gameScore += GameConstant.SCORE_BEST;
                    mouse.MouseDownBest();
                    currentCheckInputItem.SetInputUpState(true);
                }
                else if (releaseBin == 1 || releaseBin == 3)
                {
                    gameScore += GameConstant.SCORE_NORMAL;
                    mouse.MouseDownNormal();
                    currentCheckInputItem.SetInputUpState(true);
                }
                else
                {
                    mouse.MouseDownWrong();
                    currentCheckInputItem.SetInputUpState(false);
                }
            }
        }
        currentCheckInputItem = null;
    }

    /// <summary>
    /// Returns the row's move distance in x and its duration in frames in y, taken from the current
    /// rabbit event. Update must therefore fire a rabbit event before any move starts. Big throws
    /// move two slots over 28 frames, and all others move one slot over 14.
    /// </summary>
    public Vector2 GetItemsMoveLengthAndTime()
    {
        if (currentFrameEvent.type == Level3FrameEvent.EventType.RabbitThrowBig ||
            currentFrameEvent.type == Level3FrameEvent.EventType.RabbitWaitThrowBig)
        {
            return new Vector2(itemDistance * 2, 28);
        }
        return new Vector2(itemDistance, 14);
    }
    public override void StartTeachingGame()
    {
        base.StartTeachingGame();
        teachingDiscLoopCount++;
        // The first call only starts the base game; from the second call on, the prepared next
        // disc replaces the current one.
        if (teachingDiscLoopCount > 1)
        {
            // The old last rabbit is hidden, and its receive state passes to the new first rabbit,
            // which sits on the same slot.
            rabbits[rabbits.Count - 1].gameObject.SetActive(false);
            nextRabbits[0].ChangeTeachLoopFirstRabbit(rabbits[rabbits.Count - 1].rabbitReceive);

            // The same stored move and event lists are reused on every loop, so each loop replays
            // the same timings.
            itemsMove.ResetFrameEvent(nextItemMoves);
            frameEvents.Clear();
            frameEvents.AddRange(nextFrameEvents);
            rabbits.Clear();
            rabbits.AddRange(nextRabbits);
            nextRabbits.Clear();
            // Spawns another copy of the next disc, ready for the following loop. The slot offset
            // drops by one per loop because each disc's first item shares the previous disc's last
            // slot.
            Vector3[] nextDatasVec3 = GetNextDiscDatasVec3();
            for (int i = 0; i < nextDatasVec3.Length; i++)
            {
                if (nextDatasVec3[i].y > 1 && nextDatasVec3[i].y <= 7)
                {
                    GameObject obj = Instantiate(itemObjs[Mathf.FloorToInt(nextDatasVec3[i].y) - 2]);
                    obj.transform.SetParent(itemParent);
                    obj.transform.position = firstItemPoint.position + Vector3.right * itemDistance * (itemCount - teachingDiscLoopCount);
                    itemCount++;
                    if (nextDatasVec3[i].y < 7)
                    {
                        nextRabbits.Add(obj.GetComponent<Level3Rabbit>());
                    }
                }
            }
            nextRabbits[0].SetTeachLoopFirstRabbit();

            for (int i = 0; i < rabbits.Count; i++)
            {
                rabbits[i].transform.Find("Head").GetComponent<IdleAction>().RestartPlayIdle();
            }
        }
    }
    public Vector3[] GetNextDiscDatasVec3()
    {
        // Each line must hold at least two comma-separated numbers: the frame, then an integer
        // type. An optional third integer becomes z; otherwise z stays 0.
        string[] strs = nextTxt.text.Split('\n');
        Vector3[] vec3s = new Vector3[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            vec3s[i].x = float.Parse(strs[i].Split(',')[0]);
            vec3s[i].y = int.Parse(strs[i].Split(',')[1]);
            if (strs[i].Split(',').Length > 2)
            {
                vec3s[i].z = int.Parse(strs[i].Split(',')[2]);
            }
        }
        return vec3s;
    }
    public override void StopTeachingGame()
    {
        for (int i = 0; i < rabbits.Count; i++)
        {
            if (rabbits[i] != null)
            {
                rabbits[i].transform.Find("Head").GetComponent<IdleAction>().StopIdle();
            }
        }
        itemsMove.ResetFrameEvent(nextItemMoves);
        // Passes the current last rabbit's receive state to the waiting first rabbit of the next
        // disc, the same handoff a loop performs.
        nextRabbits[0].ChangeTeachLoopFirstRabbit(rabbits[rabbits.Count - 1].rabbitReceive);
    }
    /// <summary>
    /// An old-rabbit throw counts twice, once for the press and once for the release, and every
    /// other throw counts once. The result is one less than the sum, so three plain throws and one
    /// old-rabbit throw give 4.
    /// </summary>
    public override int GetTotalScore()
    {
        int total = 0;
        for (int i = 0; i < frameEvents.Count; i++)
        {
            if (frameEvents[i].type == Level3FrameEvent.EventType.OldRabbitThrowSmall)
            {
                total += 2;
            }
            else if (frameEvents[i].type == Level3FrameEvent.EventType.RabbitThrowBig ||
                frameEvents[i].type == Level3FrameEvent.EventType.RabbitThrowSmall ||
                frameEvents[i].type == Level3FrameEvent.EventType.RabbitWaitThrowBig ||
                frameEvents[i].type == Level3FrameEvent.EventType.RabbitWaitThrowSamll)
            {
                total += 1;
            }
        }
        return total - 1;
    }
}
