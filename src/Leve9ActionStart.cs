/*
 * Drives a left-hand and a right-hand Animator, plus a button Animator for each hand, from two
 * lists of frame-stamped button operations timed against the level music. Update walks each list
 * with its own index and passes each reached operation to leftHandAction or rightHandAction, which
 * play states with the same names. Up operations return the button Animator to "Idle".
 */
using UnityEngine;

public class Leve9ActionStart : MonoBehaviour {

    //按钮动作
    public enum BtnOperation
    {
        Down1,Up1,
        Down3,Up3,
        Down4,Up4,
        Down7,Up7,
        Down9,Up9,
    }
    /// <summary>
    /// One timed operation. Each list must be sorted by frame, because only the entry at the
    /// current index is checked.
    /// </summary>
    [System.Serializable]
    public class FrameEvent
    {
        public float frame;
        public BtnOperation operation;
    }

    [Header("左手")]
    public Animator leftHandAnim;
    public FrameEvent[] leftEvents;
    int leftFrameEventIndex;

    [Header("右手")]
    public Animator rightHandAnim;
    public FrameEvent[] rightEvents;
    int rightFrameEventIndex;

    //键盘视觉表现
    [Header("按钮")]
    public Animator btnLeftDownAnim;
    public Animator btnRightDownAnim;
	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
        // At most one event per hand fires per Update, so events that have already passed fire on
        // successive Updates.
        if(leftFrameEventIndex < leftEvents.Length 
            && LevelController.Instance.IsArriveFrame(leftEvents[leftFrameEventIndex].frame))
        {
            leftHandAction(leftEvents[leftFrameEventIndex].operation);
            leftFrameEventIndex ++;
        }

        if(rightFrameEventIndex < rightEvents.Length 
            && LevelController.Instance.IsArriveFrame(rightEvents[rightFrameEventIndex].frame))
        {
            rightHandAction(rightEvents[rightFrameEventIndex].operation);
            rightFrameEventIndex ++;
        }
	}

    /// <summary>
    /// Handles the downs for 1, 3, 4 and 7 and the ups for 4 and 7. Any other operation, Up1 and
    /// Up3 included, falls to default and plays nothing.
    /// </summary>
    void leftHandAction(BtnOperation op)
    {
        switch (op)
        {
            case BtnOperation.Down1:
                leftHandAnim.Play("Down1");
                btnLeftDownAnim.Play("Down1");
                break;
            case BtnOperation.Down3:
                leftHandAnim.Play("Down3");
                btnLeftDownAnim.Play("Down3");
                break;
            case BtnOperation.Down4:
                leftHandAnim.Play("Down4");
                btnLeftDownAnim.Play("Down4");
                break;
            case BtnOperation.Up4:
                leftHandAnim.Play("Up4");
                btnLeftDownAnim.Play("Idle");
                break;
            case BtnOperation.Down7:
                leftHandAnim.Play("Down7");
                btnLeftDownAnim.Play("Down7");
                break;
            case BtnOperation.Up7:
                leftHandAnim.Play("Up7");
                btnLeftDownAnim.Play("Idle");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Handles only Down3, Down9 and Up9, and other operations do nothing. The state names must
    /// exist in both Animators.
    /// </summary>
    void rightHandAction(BtnOperation op)
    {
        switch (op)
        {            
            case BtnOperation.Down3:
                rightHandAnim.Play("Down3");
                btnRightDownAnim.Play("Down3");
                break;            
            case BtnOperation.Down9:
                rightHandAnim.Play("Down9");
                btnRightDownAnim.Play("Down9");
                break;
            case BtnOperation.Up9:
                rightHandAnim.Play("Up9");
                btnRightDownAnim.Play("Idle");
                break;
            default:
                break;
        }
    }

}
