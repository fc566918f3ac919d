/*
 * Switches the level from its intro objects to its game objects. It also passes each move event on
 * to every game background so they scroll with the item row.
 */
using UnityEngine;

public class Level3Process : MonoBehaviour
{
    [Header("场景切换")]
    public GameObject startProcessObj;
    public GameObject gameProcessObj;
    public Level3Background[] gameBackgrounds;

    public void AddFrameEvent(Level3FrameEventMove frameEvent)
    {
        for (int i = 0; i < gameBackgrounds.Length; i++)
        {
            gameBackgrounds[i].AddFrameEvent(frameEvent);
        }
    }

    public void ChangeStartProcessToGame()
    {
        startProcessObj.SetActive(false);
        gameProcessObj.SetActive(true);
    }
}
