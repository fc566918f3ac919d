/*
 * Home-scene LevelController: once IsSoundFinish is true in a teaching scene it restarts every
 * IdleAction and resets the bear, and StopIdle and ContinueIdle pause or resume them together.
 */
using UnityEngine;

public class HomeController : LevelController
{
    public static HomeController Instance;

    public IdleAction[] actions;
    public HomeBearAction bearAction;

	/// <summary>
	/// Sets the static Instance and turns off Unity's default logger, silencing Debug.Log output
	/// from here on.
	/// </summary>
	void Awake () {
        Instance = this;
        Debug.logger.logEnabled = false;
	}
	
	void Update () {
        CheckSoundStart();
        if (this.isTeachingScene && IsSoundFinish())
        {
            this.StartTeachingGame();
        }
	}

    public override void StartTeachingGame()
    {
        base.StartTeachingGame();

        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].RestartPlayIdle();
        }
        bearAction.ResetIdle();
    }

    public void ContinueIdle()
    {
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].ContinueIdle();
        }
        bearAction.ContinueIdle();
    }
    public void StopIdle()
    {
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].StopIdle();
        }
        bearAction.StopIdle();
    }

}
