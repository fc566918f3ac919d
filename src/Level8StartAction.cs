/*
 * Plays three one-shot Animator states, a cloud move and two rabbits, when the music reaches their
 * frames. At startActionEndFrame it turns off its own GameObject, which stops these checks.
 */
using UnityEngine;

public class Level8StartAction : MonoBehaviour {

    public Animator anim;

    public float startActionEndFrame;

    [Header ("Cloud")]
    public float cloudMoveFrame;
    /// <summary>
    /// Each of these flags keeps its state from playing more than once.
    /// </summary>
    bool isMove;

    [Header ("右侧兔子")]
    public float rabbitRightFrame;
    bool isRabbitRight;
    [Header ("左侧兔子")]
    public float rabbitLeftFrame;
    bool isRabbitLeft;
	// Update is called once per frame
	void Update () 
    {
        if(!isMove && LevelController.Instance.IsArriveFrame(cloudMoveFrame))
        {
            isMove = true;
            anim.Play("CloudMove");
        }

        //右侧兔子
        if(!isRabbitRight && LevelController.Instance.IsArriveFrame(rabbitRightFrame))
        {
            isRabbitRight = true;
            anim.Play("RabbitRight");
        }
        //左侧兔子
        if(!isRabbitLeft && LevelController.Instance.IsArriveFrame(rabbitLeftFrame))
        {
            isRabbitLeft = true;
            anim.Play("RabbitLeft");
        }

        if(LevelController.Instance.IsArriveFrame(startActionEndFrame))
        {
            gameObject.SetActive(false);
        }
	}
}
