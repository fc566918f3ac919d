/*
 * Spawns one slap object per timed event. Awake reads GetDiscDatas into events in order. When an
 * event's frame arrives, Update creates slapObjs[type] at jumpPoints[type] and starts its jump
 * with that event. Each Update also runs the sound checks and the input check, whose miss callback
 * makes the bear slap wrong.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level1Controller : LevelController
{
    public static Level1Controller Instance;

    [Header("关卡信息")]
    public Transform[] jumpPoints;
    public GameObject[] slapObjs;
    [Header("拍飞物体坐标点")]
    public Transform[] flyPoints;
    public Transform[] earlyPoints;
    public Transform[] latePoints;

    [Header("熊")]
    public Level1Bear bear;
    public IdleAction bearIdleAction;
    public IdleAction bearHappyAction;

    [Header("兔子")]
    public Level1Rabbit rabbit;
    public IdleAction rabbitAction;

    [Header("教学")]
    public Level1Slap teachRabbit;

    List<Level1FrameEvent> frameEvents = new List<Level1FrameEvent>();

    void Awake(){
        Instance = this;
        Vector2[] datas = GetDiscDatas();
        for (int i = 0; i < datas.Length; i++)
        {
            Level1FrameEvent frameEvent = new Level1FrameEvent();
            frameEvent.type = (Level1FrameEvent.EventType)(int)datas[i].y;
            frameEvent.frame = datas[i].x;
            frameEvents.Add(frameEvent);
        }
    }

    void Update(){
        // frameEventIndex comes from the base class, and at most one event is spawned per Update.
        if(frameEventIndex < frameEvents.Count && IsArriveFrame(frameEvents[frameEventIndex].frame)){
            int type = (int)(frameEvents[frameEventIndex].type);
            // The type indexes both arrays, so each needs an entry for all seven event types.
            GameObject slap = Instantiate(slapObjs[type]);
            slap.transform.position = jumpPoints[type].position;
            slap.GetComponent<Level1Slap>().StartJump(frameEvents[frameEventIndex]);
            slap.transform.SetParent(Level1Controller.Instance.gameObject.transform); //父类
            frameEventIndex++;
        }
        CheckSoundStart();
        CheckSoundFinish();
        //检测点错了
        LevelController.Instance.CheckInput(delegate{ bear.Pai(Level1Bear.BearPai.Wrong); });
    }
    public override void StartTeachingGame()
    {
        base.StartTeachingGame();
        rabbitAction.RestartPlayIdle();
        bearIdleAction.RestartPlayIdle();
        bearHappyAction.RestartPlayIdle();
    }
    public override void StopTeachingGame()
    {
        rabbitAction.StopIdle();
        bearIdleAction.StopIdle();
        bearHappyAction.StopIdle();
    }

    public override int GetTotalScore()
    {
        int score = 0;
        for (int i = 0; i < frameEvents.Count; i++)
        {
            // Only Fish4, Frog2 and Rabbit events count, one point each.
            if(frameEvents[i].type == Level1FrameEvent.EventType.Fish4 || frameEvents[i].type == Level1FrameEvent.EventType.Frog2 || frameEvents[i].type == Level1FrameEvent.EventType.Rabbit){
                score++;
            }
        }
        return score;
    }

    public override void HideTeachPrompt()
    {
        // The teaching rabbit may be unset outside the teaching scene.
        if(teachRabbit != null){
            teachRabbit.AutoMoveDownHide();
        }
    }
}
