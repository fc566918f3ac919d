/*
 * Plays the bear's reaction animations on layer 0 from time 0, so a repeated reaction restarts
 * instead of continuing. Each reaction's own clip is passed to AudioController along with 0.5.
 */
using UnityEngine;

/// <summary>
/// 第0关的熊：吃水果、吃空、水果迟到、被水果撞
/// </summary>
public class Level0Bear : MonoBehaviour
{
    public Animator bearAnim;

    [Header("声音")]
    public AudioClip eatClip;
    public AudioClip wrongClip;
    public AudioClip lateClip;
    public AudioClip bumpClip;

    /// <summary>
    /// Always returns true, so nothing here stops the bear from eating.
    /// </summary>
    public bool isCanEat()
    {
        return true;
    }

    /// <summary>
    /// isEat为true时吃到水果，false时吃空
    /// </summary>
    public void Eat(bool isEat)
    {
        if (isEat)
        {
            bearAnim.Play("Eat", 0, 0f);
            DRADELIX.AudioController.Instance.PlaySoundByNewObj(eatClip, 0.5f);
        }
        else
        {
            bearAnim.Play("EatWrong", 0, 0f);
            DRADELIX.AudioController.Instance.PlaySoundByNewObj(wrongClip, 0.5f);
        }
    }

    public void EatLate()
    {
        bearAnim.Play("Late", 0, 0f);
        DRADELIX.AudioController.Instance.PlaySoundByNewObj(lateClip, 0.5f);
    }

    public void EatBump()
    {
        bearAnim.Play("Bump", 0, 0f);
        DRADELIX.AudioController.Instance.PlaySoundByNewObj(bumpClip, 0.5f);
    }
}
