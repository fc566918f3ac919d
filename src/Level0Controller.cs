/*
 * Turns the timed data from GetDiscDatas (x is the frame, y is the event type) into fruit events.
 * It works out each event's take frame and second-kick frame, then gives each event to the rabbit
 * of the stage whose frame range holds it. Update walks changeProcessFrames in order: the first
 * boundaries switch to one stage at a time and hide leftover fruits, and the later ones move the
 * camera. Fruits and rabbits read currentProcess through Instance when they start. A teaching
 * restart clears the event flags and hands the events out again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level0Controller : LevelController
{
    /// <summary>
    /// Set in Awake so that Level0Fruits and Level0Rabbit can reach currentProcess and
    /// removeFruitsList.
    /// </summary>
    public static Level0Controller Instance;

    [System.Serializable]
    public class CameraAction{
        public Vector3 point;
        public float size;
    }

    [Header("场景过程")]
    public Level0Process[] processes;
    /// <summary>
    /// Index of the next boundary in changeProcessFrames that Update waits for. It runs past the
    /// process entries into the camera entries.
    /// </summary>
    int processIndex = 0;
    /// <summary>
    /// The stage that fruits read their points, bear, sorting order and facing from. The miss
    /// callback also eats with this stage's bear.
    /// </summary>
    [HideInInspector]public Level0Process currentProcess;
    [Tooltip("参数为当前场景过程的第一帧的值，长度是processes+cameraActions+1")]
    public float[] changeProcessFrames;

    [Header("相机过程")]
    public CameraAction[] cameraActions;
    public Camera useCamera;

    /// <summary>
    /// Built once in Awake in the order GetDiscDatas returns. The stage assignment assumes the
    /// frames are ascending.
    /// </summary>
    List<Level0FrameEvent> frameEvents = new List<Level0FrameEvent>();

    /// <summary>
    /// Fruits spawned by rabbits and not yet destroyed. The ones still here at the next stage
    /// switch are made invisible.
    /// </summary>
    [HideInInspector] public List<GameObject> removeFruitsList = new List<GameObject>();

    void Awake(){
        Instance = this;
        Vector2[] datas = GetDiscDatas();
        for (int i = 0; i < datas.Length; i++)
        {
            Level0FrameEvent frameEvent = new Level0FrameEvent();
            // The type is stored as a float in y, and the int cast truncates it.
            frameEvent.type = (Level0FrameEvent.EventType)(int)datas[i].y;
            frameEvent.frame = datas[i].x;
            frameEvents.Add(frameEvent);
        }
        for (int i = 0; i < frameEvents.Count; i++)
        {
            // The rabbit picks up the fruit 8 frames before the kick. For example, an event at
            // frame 120 gets a take frame of 112.
            frameEvents[i].takeFrame = frameEvents[i].frame - 8;
            // Types 3 to 5 divide to 1, so only these double events get a second kick 6 frames
            // later. For example, frame 120 gives a kick2Frame of 126.
            if((int)(frameEvents[i].type)/3 > 0)
            {
                frameEvents[i].kick2Frame = frameEvents[i].frame + 6;
            }
        }
        // In the teaching scene the events are handed out in StartTeachingGame instead.
        if (isTeachingScene == false)
        {
            addFrameEventToRabbit();
        }
        // Set here so that fruits and rabbits that start before the first boundary fires already
        // find a stage.
        currentProcess = processes[0]; //记载第一个
    }

    // 将兔子帧事件放入对应兔子中
    void addFrameEventToRabbit()
    {
        // Each loop pass either assigns one event or moves to the next boundary. For example, with
        // boundaries {0,300,600} and events at 100 and 350: 100<300 goes to stage 0; 350 is not
        // <300, so the index moves on; 350<600 goes to stage 1. The pass count is capped by the
        // last boundary's frame value.
        int processIndex = 0;
        int frameEventListIndex = 0;
        for (int j = 0; j < changeProcessFrames[changeProcessFrames.Length-1]; j++)
        {
            if (processIndex + 1 < changeProcessFrames.Length && frameEventListIndex < frameEvents.Count)
            {
                // processIndex + 1 is read, so the steps end at the last boundary; events at or
                // after it are never assigned.
                if (frameEvents[frameEventListIndex].frame < changeProcessFrames[processIndex + 1])
                {
                    // Boundaries past the processes belong to camera actions, so their events go
                    // to the last stage's rabbit.
                    if(processIndex < processes.Length)
                    {
                        processes[processIndex].rabbit.AddFrameEvent(frameEvents[frameEventListIndex]);
                    }else{
                        processes[processes.Length-1].rabbit.AddFrameEvent(frameEvents[frameEventListIndex]);
                    }
                    frameEventListIndex++;
                }
                else
                {
                    processIndex++;
                }
            }
        }
    }
    /// <summary>
    /// Clears the per-event progress flags so the rabbits can play the events again.
    /// </summary>
    void resetFrameEventState(){
        for (int i = 0; i < frameEvents.Count; i++)
        {
            frameEvents[i].isTake = false;
            frameEvents[i].isKick = false;
            frameEvents[i].isKick2 = false;
        }
    }

    void Update(){
        // At most one boundary is handled per Update call.
        if(processIndex < changeProcessFrames.Length && IsArriveFrame(changeProcessFrames[processIndex])){
            if(processIndex < processes.Length){
                // Copied to an array because entries are removed inside the loop. Destroyed fruits
                // test false and are skipped.
                GameObject[] fruits = removeFruitsList.ToArray();
                for (int i = 0; i < fruits.Length; i++)
                {
                    if(fruits[i])
                    {
                        removeFruitsList.Remove(fruits[i]);
                        fruits[i].GetComponent<Level0Fruits>().SetHideByAlpha();
                    }
                }
                currentProcess = processes[processIndex];
                // Exactly one stage object is left active: the one matching processIndex.
                for (int i = 0; i < processes.Length; i++)
                {
                    if(processIndex == i)
                    {
                        processes[i].gameObject.SetActive(true);
                    }else{
                        processes[i].gameObject.SetActive(false);
                    }
                }
            }
            else if(processIndex < processes.Length + cameraActions.Length){
                // Indices after the process entries map to camera entries in order.
                useCamera.transform.position = cameraActions[processIndex - processes.Length].point;
                useCamera.orthographicSize = cameraActions[processIndex - processes.Length].size;
            }
            processIndex++;
        }
        CheckSoundStart();
        CheckSoundFinish();
        // The callback reads currentProcess when it runs, so after a stage switch it targets the
        // new bear.
        LevelController.Instance.CheckInput(delegate{ currentProcess.bear.Eat(false); });
    }

    public override void StartTeachingGame()
    {
        base.StartTeachingGame();
        // Only the index and currentProcess are reset here. Stage objects keep their active state
        // until the next boundary is reached in Update.
        processIndex = 0;
        currentProcess = processes[0];
        currentProcess.rabbitAction.RestartPlayIdle();
        currentProcess.bearAction.RestartPlayIdle();
        resetFrameEventState();
        this.addFrameEventToRabbit();
    }
    public override void StopTeachingGame()
    {
        currentProcess.rabbitAction.StopIdle();
        currentProcess.bearAction.StopIdle();
    }

    public override int GetTotalScore()
    {
        int score = 0;
        for (int i = 0; i < frameEvents.Count; i++)
        {
            // Single events score 1 and double events score 2. For example, Cherry2 (3) gives
            // 3/3+1 = 2.
            score += ((int)(frameEvents[i].type) / 3 + 1);
        }
        return score;
    }
}
