/*
 * Runs level 6. Awake publishes the instance and splits the disc data between the teaching rabbit
 * and the player rabbit. Update checks song start and finish and passes input to the base check.
 * The teaching hooks rewind both rabbits' event cursors and restart or stop their idle loops.
 */
using UnityEngine;

public class Level6Controller : LevelController {

	public static Level6Controller Instance;

    [Space(20f)]
    public Level6TeachRabbit teachRabbit;
    public Level6Rabbit rabbit;

    private void Awake()
    {
        Instance = this;

        Vector2[] datas = GetDiscDatas();

        for(int i = 0; i < datas.Length; i++)
        {
            // Each entry is a frame (x) and a type code (y). Codes below StepOn (4) take the
            // teaching enum's values 0 to 3; the rest take Level6FrameEvent's values 4 to 12.
            if (datas[i].y < (int)Level6FrameEvent.EventType.StepOn)
            {
                teachRabbit.AddFrameEvent(new Level6FrameEventTeachRabbit(datas[i].x, (Level6FrameEventTeachRabbit.EventType)datas[i].y));
            }
            else
            {
                rabbit.AddFrameEvent(new Level6FrameEvent(datas[i].x, (Level6FrameEvent.EventType)datas[i].y));
            }
        }
    }

    void Update()
    {
        CheckSoundStart();
        CheckSoundFinish();

        // The callback plays the rabbit's Jump; CheckInput decides when it runs.
        LevelController.Instance.CheckInput(() =>
        {
            rabbit.Jump();
        });
    }

    public override void StartTeachingGame()
    {
        base.StartTeachingGame();
        rabbit.ResetFrameEvent();
        teachRabbit.ResetFrameEvent();

        rabbit.idleAction.RestartPlayIdle();
        teachRabbit.idleAction.RestartPlayIdle();
    }

    public override void StopTeachingGame()
    {
        rabbit.idleAction.StopIdle();
        teachRabbit.idleAction.StopIdle();
    }
    

    public override int GetTotalScore()
    {
        // One point of total per player-side event; teaching cues are not counted.
        return rabbit.GetFrameEventCount();
    }
}
