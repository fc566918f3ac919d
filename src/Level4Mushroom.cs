/*
 * Runs one Level 4 tap target, which is a small mushroom, a big mushroom or wood. StartFram fixes
 * its start frame and type, and Update walks a state ladder of frame offsets from that start: at
 * Early the object joins LevelController's input check list, and at Late it leaves the list if no
 * tap took effect. GetInputScore grades a tap by state, plays mouse and bear feedback and returns
 * the score. A good tap on a small or split big mushroom hands off to a Level4FlyMushroom and
 * destroys this object, while untapped targets play a hide animation at the final frame and
 * EventCallbackHideEnd destroys them.
 */
using UnityEngine;
using DRADELIX;
using DG.Tweening;
public class Level4Mushroom : MonoBehaviour,CheckInputItem{
	public Animator anim;
	public GameObject flyMushroomObj;

	[Header("大蘑菇")]
	public SpriteRenderer spriteRenderer;
	public GameObject bigMushroomLeft;
	public GameObject bigMushroomRight;
	/// <summary>
	/// The six state values are frame offsets added to the start frame and must rise in order,
	/// since Update tests from the latest down and the first match wins.
	/// </summary>
	[Header("帧事件")]
	public float stateEarlyStartValue;
	public float stateLPaiStartValue;
	public float stateBestStartValue;
	public float stateRPailStartValue;
	public float stateLateStartValue;
	public float statePastStartValue;
	/// <summary>
	/// Unlike the offsets, this is an absolute frame passed in by StartFram.
	/// </summary>
	private float stateFinalStartValue;
	private bool isFinal;
	private bool isEarly;
	private bool isPast;
	public enum State{
		New = 0,Early = 1,LPai = 2, Best = 3,RPai = 4, Late = 5,Past = 6,Final = 7
	} 
	private State currentState;

	private float startStateFrame;
	private Level4FrameEvent.EventType frameType;
	/// <summary>
	/// Set once a tap has been handled for good, so the Late step does not treat the target as
	/// missed.
	/// </summary>
	private bool isEffectiveInput;

	private bool isCheckState;
	private bool isBigMushroom;
	public int needInputCount = 1;//大蘑菇需要拍几个
	private bool isBigMushroomSplit;//大蘑菇是否被拍开了

	private void Update () {
		if (isCheckState) {
			if (LevelController.Instance.IsArriveFrame(stateFinalStartValue)){
				currentState = State.Final;
				if (!isFinal) {
					isFinal = true;
					if(isBigMushroom){
						anim.Play("HideBig");
					}else{
						anim.Play("Hide");
					}
				}
			}else if (LevelController.Instance.IsArriveFrame(startStateFrame + statePastStartValue)){
				currentState = State.Past;
			}else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateLateStartValue)){
				currentState = State.Late;
				if (!isPast) {
					isPast = true;
					// A big mushroom that only its first tap has split still has this false, so it
					// is removed here and, in a teaching scene, reported as an input error.
					if (!isEffectiveInput) {
						LevelController.Instance.RemoveCheckObjs (this.gameObject);
						if (LevelController.Instance.isTeachingScene) {
							LevelController.Instance.CheckTeachingInputError ();
						}
					}
				}
			}else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateRPailStartValue)){
				currentState = State.RPai;
			}else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateBestStartValue)){
				currentState = State.Best;
			}else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateLPaiStartValue)){
				currentState = State.LPai;
			}else if (LevelController.Instance.IsArriveFrame(startStateFrame + stateEarlyStartValue)){
				currentState = State.Early;
			}
			// The item only joins the input check list once Early is reached, so earlier taps
			// never reach it; a slow frame that skips Early still lets it join before Late.
			if (!isEarly && currentState >= State.Early && currentState < State.Late) {
				isEarly = true;
				LevelController.Instance.AddCheckObjs (this.gameObject);
			}
		}
	}

	public void StartFram(Level4FrameEvent frame,float finalFrame){
		startStateFrame = frame.frame;
		frameType = frame.type;
		stateFinalStartValue = finalFrame;
		// A point of 9 or more makes a big mushroom; e.g. point 8 plays "Show" and point 9 plays
		// "ShowBig".
		if (frame.point < 9) {
			anim.Play ("Show");
			isBigMushroom = false;
		} else {
			anim.Play ("ShowBig");
			isBigMushroom = true;
		}
		isCheckState = true;
	}

	public void EventCallbackHideEnd(){
		Destroy (this.gameObject);
	}

	public float GetInputScore(){
		float score= 0;
		if (frameType == Level4FrameEvent.EventType.Mushroom) {
			//点到蘑菇事件
			if (isBigMushroom) {
				// The count drops before it is tested, so the state-graded first tap only happens
				// when needInputCount starts at 2 or more; starting from 1, the first tap goes
				// straight to the second-tap timing check.
				needInputCount--;
				if (needInputCount == 1) {
					// Early and Late taps are wrong here but leave the target in the check list,
					// so a second tap can still count; New, Past and Final fall through with score
					// 0.
					switch (currentState) {
					case State.Early:
					case State.Late:
						LevelController.Instance.mouse.MouseDownWrong ();
						break;
					case State.LPai:
					case State.RPai:
						LevelController.Instance.mouse.MouseDownNormal ();
						Level4Controller.Instance.bear.PlayPaiMushroomSound ();
					score = GameConstant.SCORE_NORMAL;
						paiBigMusroomOnce ();
						break;
					case State.Best:
						LevelController.Instance.mouse.MouseDownBest ();
						Level4Controller.Instance.bear.PlayPaiMushroomSound ();
						score = GameConstant.SCORE_BEST;
						paiBigMusroomOnce ();
						break;
					}
				} else if (needInputCount == 0) {
					// The second tap is timed in three-frame units from one frame before Best;
					// e.g. if a frame were 100 samples and that frame sat at 2000, a tap at 2600
					// gives round(600 / 300) = 2, a Best, while 1 or 3 is Normal and any other
					// value is wrong.
					float startSecondInputFrame = startStateFrame + stateBestStartValue - 1f;
					int inputCase = Mathf.RoundToInt ((LevelController.Instance.GetCurrentTimeSamples () - LevelController.Instance.GetTimeSamples4Frame (startSecondInputFrame))
						/ LevelController.Instance.GetTimeSamples4Frame (3f));
					if (inputCase == 2) {
						LevelController.Instance.mouse.MouseDownBest ();
						Level4Controller.Instance.bear.PlayPaiMushroomSound ();
						score = GameConstant.SCORE_BEST;
						// If the first tap never split the mushroom, a good second tap only splits
						// it and no fly mushroom is made; it is still a good tap, so the mushroom
						// stops taking input.
						if (isBigMushroomSplit) {
							createFlyMushroom ();
						} else {
							paiBigMusroomOnce ();//第二次拍到了，判断为对的。
							LevelController.Instance.RemoveCheckObjs (this.gameObject);
							isEffectiveInput = true;
							Debug.Log ("second pai but first hit");
						}
					} else if (inputCase == 1 || inputCase == 3) {
						LevelController.Instance.mouse.MouseDownNormal ();
						Level4Controller.Instance.bear.PlayPaiMushroomSound ();
						score = GameConstant.SCORE_NORMAL;
						if (isBigMushroomSplit) {
							createFlyMushroom ();
						} else {
							paiBigMusroomOnce ();//第二次拍到了，判断为对的。
							LevelController.Instance.RemoveCheckObjs (this.gameObject);
							isEffectiveInput = true;
							Debug.Log ("second pai but first hit");
						}
					} else {
						LevelController.Instance.RemoveCheckObjs (this.gameObject);
						isEffectiveInput = true;
						LevelController.Instance.mouse.MouseDownWrong ();
					}
				}
			} else {
				// A small mushroom takes one tap: a good tap flies it off, and an Early or Late
				// tap ends it as wrong.
				switch (currentState) {
				case State.Early:
				case State.Late:
					LevelController.Instance.RemoveCheckObjs (this.gameObject);
					isEffectiveInput = true;
					LevelController.Instance.mouse.MouseDownWrong ();
					break;
				case State.LPai:
				case State.RPai:
					LevelController.Instance.mouse.MouseDownNormal ();
					Level4Controller.Instance.bear.PlayPaiMushroomSound ();
					score = GameConstant.SCORE_NORMAL;
					createFlyMushroom ();
					break;
				case State.Best:
					LevelController.Instance.mouse.MouseDownBest ();
					Level4Controller.Instance.bear.PlayPaiMushroomSound ();
					score = GameConstant.SCORE_BEST;
					createFlyMushroom ();
					break;
				}
			}
			// The bear swings on every mushroom tap, whatever the grade.
			Level4Controller.Instance.bear.Pai ();
		} else {
			//点到木头事件
			LevelController.Instance.RemoveCheckObjs (this.gameObject);
			isEffectiveInput = true;
			// Wood is graded the other way round: a tap inside the hit window is wrong and tilts
			// it 20 degrees, an off-beat tap is a plain swing, and the score is always 0.
			switch(currentState){
			case State.Early:
			case State.Late:
				Level4Controller.Instance.bear.Pai ();
				break;
			case State.LPai:
			case State.Best:
			case State.RPai:
				LevelController.Instance.mouse.MouseDownWrong ();
				Level4Controller.Instance.bear.Pai (true);
				transform.Rotate (Vector3.forward,20);
				break;
			}
		}
		return score;
	}

	/// <summary>
	/// Hides the whole sprite, shows both halves and tilts by 30 degrees the half chosen by the
	/// bear's direction; the split flag lets the next good tap send it flying.
	/// </summary>
	private void paiBigMusroomOnce(){
		isBigMushroomSplit = true;
		spriteRenderer.enabled = false;
		bigMushroomLeft.SetActive (true);
		bigMushroomRight.SetActive (true);
		if (Level4Controller.Instance.bear.IsMoveLeftToRight ()) {
			bigMushroomLeft.transform.Rotate (Vector3.forward, 30);
		} else {
			bigMushroomRight.transform.Rotate (Vector3.forward, 30);
		}
	}

	/// <summary>
	/// Leaves the check list and marks the tap effective before it destroys itself; StartFly runs
	/// after the copy is placed because it records the current position as the flight's start.
	/// </summary>
	private void createFlyMushroom(){
		LevelController.Instance.RemoveCheckObjs (this.gameObject);
		isEffectiveInput = true;
		GameObject flyMushroom = Instantiate (flyMushroomObj);
		flyMushroom.transform.position = this.transform.position;
		flyMushroom.GetComponent<Level4FlyMushroom> ().StartFly ();
		flyMushroom.transform.SetParent (Level4Controller.Instance.gameObject.transform);
		Destroy (this.gameObject);
	}
}
