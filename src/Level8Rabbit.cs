/*
 * Switches the rabbit between idle, shooting, moving and gun poses and records the current pose in
 * rabbitType. The controller reads rabbitType to decide how presses and releases are shown.
 * ShowRabbit toggles the pose objects, while the gun is driven only through its animator, with its
 * press sound playing while held.
 */
using UnityEngine;

public class Level8Rabbit : MonoBehaviour
{
    /// <summary>
    /// Default means no pose reacts to input. Gun is set only by Level8RabbitShoot when the raise
    /// animation ends.
    /// </summary>
    public RabbitType rabbitType;
    public enum RabbitType
    {
        Default,
        Idle,
        Right,
        Move,
        Gun,
    }
    
    [Header("Idle")]
    public GameObject idleRabbit;
    public IdleAction idleAction;

    [Header("Right Rabbit")]
    public GameObject rightRabbit;
    public Animator rightRabbitAnim;

    [Header("Move Rabbit")]
    public GameObject moveRabbit;
    public Animator moveRabbitAnim;
    public Vector3[] moveRabbitPoints;
    public Vector3 initMoveRabbitPoint;

    [Header("Gun Rabbit")]
    public Animator gunRabbitAnim;
    public AudioSource gunPressAudioSource;

    public void DownRightRabbit()
    {
        ShowRabbit(RabbitType.Right);
        rightRabbitAnim.Play("Shoot", 0, 0);
    }

    public void ShowMoveRabbit(int index = -1)
    {
        ShowRabbit(RabbitType.Move);
        if(index == -1)
        {
            moveRabbit.transform.position = initMoveRabbitPoint;
        }
        else
        {
            // The index must lie within moveRabbitPoints; -1 uses initMoveRabbitPoint instead.
            moveRabbit.transform.position = moveRabbitPoints[index];
        }
    }

    public void DownMoveRabbit(int point)
    {
        moveRabbitAnim.Play("Shoot", 0, 0);
        // Points above 9 pick a spot by (point - 10) % 4, so 13 gives index 3 and 14 wraps to 0;
        // this needs at least four spots. Lower points shoot in place.
        if (point > 9)
        {
            moveRabbit.transform.position = moveRabbitPoints[(point - 10) % 4];
        }
    }

    public void ShowGunRabbit()
    {
        ShowRabbit(RabbitType.Gun);
        // Default keeps presses from driving the gun until the raise animation reports its end.
        rabbitType = RabbitType.Default;
        gunRabbitAnim.Play("Show");
    }
    /// <summary>
    /// Plays the left raise only; the pose objects and rabbitType are left as they are.
    /// </summary>
    public void ShowGunRabbitLeft()
    {
        gunRabbitAnim.Play("ShowLeft");
    }

    /// <summary>
    /// Unlike PutGunRabbit, this keeps rabbitType, so a gun already raised still takes input.
    /// </summary>
    public void HideGunRabbit()
    {
        gunRabbitAnim.Play("Idle");
        gunPressAudioSource.Stop();
    }
    public void PutGunRabbit()
    {
        gunRabbitAnim.Play("Hide");
        rabbitType = RabbitType.Default;
        gunPressAudioSource.Stop();
    }
    
    public void DownGunRabbit()
    {
        gunRabbitAnim.Play("Shoot");
        gunPressAudioSource.Play();
    }

    public void UpGunRabbit()
    {
        gunRabbitAnim.Play("ShootFinish");
        gunPressAudioSource.Stop();
    }

    /// <summary>
    /// Only Idle, Right and Move are recorded in rabbitType; Default and Gun just switch all three
    /// pose objects off. moveRabbit may be absent.
    /// </summary>
    public void ShowRabbit(RabbitType type)
    {
        switch (type)
        {
            case RabbitType.Default:
                idleRabbit.SetActive(false);
                rightRabbit.SetActive(false);
                if (moveRabbit != null)
                {
                    moveRabbit.SetActive(false);
                }
                break;
            case RabbitType.Idle:
                rabbitType = type;
                idleRabbit.SetActive(true);
                rightRabbit.SetActive(false);
                if (moveRabbit != null)
                {
                    moveRabbit.SetActive(false);
                }
                break;
            case RabbitType.Right:
                rabbitType = type;
                idleRabbit.SetActive(false);
                rightRabbit.SetActive(true);
                if (moveRabbit != null)
                {
                    moveRabbit.SetActive(false);
                }
                break;
            case RabbitType.Move:
                rabbitType = type;
                idleRabbit.SetActive(false);
                rightRabbit.SetActive(false);
                if (moveRabbit != null)
                {
                    moveRabbit.SetActive(true);
                }
                break;
            case RabbitType.Gun:
                idleRabbit.SetActive(false);
                rightRabbit.SetActive(false);
                if (moveRabbit != null)
                {
                    moveRabbit.SetActive(false);
                }
                break;
        }
    }
}
