/*
 * Provides a callback that switches the process from the intro to the game.
 */
using UnityEngine;

public class Level3ProcessEvent : MonoBehaviour
{
    public Level3Process process;

    public void StartActionFinishCallback()
    {
        process.ChangeStartProcessToGame();
    }
}
