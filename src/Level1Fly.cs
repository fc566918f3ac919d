/*
 * Plays its sprites once at planDeltaTime each. If the fly was correct it shows the rabbit's happy
 * eye, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level1Fly : MonoBehaviour
{
    [Header("帧动画图片")]
    public Sprite[] sequenceFrames;
    SpriteRenderer spriteRenderer;
    public bool isCorrectFly = false;

    void Start(){
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        StartCoroutine(IE_sequenceAction());
    }
    IEnumerator IE_sequenceAction(){
        int spriteFrameIndex = 0;
        while(spriteFrameIndex < sequenceFrames.Length){
            spriteRenderer.sprite = sequenceFrames[spriteFrameIndex];
            yield return new WaitForSeconds(LevelController.Instance.planDeltaTime);
            spriteFrameIndex++;
        }
        if(isCorrectFly){
            Level1Controller.Instance.rabbit.ShowHappyEye();
        }
        Destroy(gameObject);
    }
}
