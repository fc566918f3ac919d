/*
 * Animation event hook that ends an insect's level-up effect and restores its sprite.
 */
using UnityEngine;

public class Level8LevelUp : MonoBehaviour
{
    public Level8Mosquito mosquito;

    public void EventCallbackLevelUpEnd()
    {
        mosquito.LevelUpFinish();
    }
}
