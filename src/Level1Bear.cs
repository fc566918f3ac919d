/*
 * Plays the bear's slap reaction. Pai restarts the Pai animator state and the sprite coroutine,
 * and plays the sound for the result through AudioController at 0.5. The coroutine shows each
 * sprite for planDeltaTime, then switches to Happy or Idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class Level1Bear : MonoBehaviour
{
    public enum BearPai{
        Wrong,
        Best,
        Normal,
        Rabbit,
    }

    public Animator bearAnim;

    [Header("帧动画图片")]
    public SpriteRenderer spriteRenderer;
    public Sprite[] paiSequenceFrames;
    bool isPai = false;

    [Header("声音")]
    public AudioClip paiClip;
    public AudioClip paiNormalClip;
    public AudioClip wrongClip;
    public AudioClip paiRabbitClip;
    AudioSource audioSource;

    void Start(){
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    public bool isCanPai(){
        // Slapping is allowed at any time.
        return true;
    }

    public void Pai(BearPai pai){
        bearAnim.Play("Pai");
        isPai = false;
        // Stops an unfinished sequence so a new slap starts from sprite 0.
        StopAllCoroutines();
        StartCoroutine(IE_paiAction(pai));
        switch(pai){
            case BearPai.Wrong:
                DRADELIX.AudioController.Instance.PlaySoundByNewObj(wrongClip, 0.5f);
                break;
            case BearPai.Best:
                DRADELIX.AudioController.Instance.PlaySoundByNewObj(paiClip, 0.5f);
                break;
            case BearPai.Normal:
                DRADELIX.AudioController.Instance.PlaySoundByNewObj(paiNormalClip, 0.5f);
                break;
            case BearPai.Rabbit:
                DRADELIX.AudioController.Instance.PlaySoundByNewObj(paiRabbitClip, 0.5f);
                break;
        }
    }

    IEnumerator IE_paiAction(BearPai pai){
        isPai = true;
        int frameIndex = 0;
        while(frameIndex < paiSequenceFrames.Length){
            spriteRenderer.sprite = paiSequenceFrames[frameIndex];
            yield return new WaitForSeconds(LevelController.Instance.planDeltaTime);
            frameIndex++;
        }
        // Best and Normal end happy; Wrong and Rabbit go back to Idle.
        if(pai == BearPai.Best || pai == BearPai.Normal){
            bearAnim.Play("Happy");
        }else{
            bearAnim.Play("Idle");
        }
        isPai = false;
    }
}
