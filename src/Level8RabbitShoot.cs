/*
 * Animation event receivers for the rabbit. They end a shot, mark the gun as ready, tint the gun
 * shoot sprite and rewind the press sound.
 */
using UnityEngine;

public class Level8RabbitShoot : MonoBehaviour
{
    public Level8Rabbit rabbit;

    [Header("Shoot Gun")]
    public SpriteRenderer gunShootSR;
    public Color gunShootRed;
    public Color gunShootOrange;
    public Color gunShootGreen;
    public AudioSource gunPressAudioSource;

    /// <summary>
    /// Returns the Right pose to Idle after its shoot clip.
    /// </summary>
    public void EventCallbackShootEnd()
    {
        rabbit.ShowRabbit(Level8Rabbit.RabbitType.Idle);
    }

    public void EventCallbackUpGunEnd()
    {
        // Only here does rabbitType become Gun, so only after this do presses drive the gun.
        rabbit.rabbitType = Level8Rabbit.RabbitType.Gun;
    }

    #region  gun animation event
    public void EventCallbackGunGreen()
    {
        gunShootSR.color = gunShootGreen;
    }
    public void EventCallbackGunRed()
    {
        gunShootSR.color = gunShootRed;
    }
    public void EventCallbackGunOrange()
    {
        gunShootSR.color = gunShootOrange;
    }
    public void EventCallbackResetAudioTime()
    {
        gunPressAudioSource.time = 0;
    }
    #endregion
}
