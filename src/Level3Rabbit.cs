/*
 * Drives one rabbit through a timed catch. StartFrame fixes the start frame and builds per-frame
 * sprite tables. Update then moves through timing windows from Early to Final as LevelController
 * reports frames reached. While the rabbit is between Early and Past, it is registered with
 * LevelController so a tap reaches GetInputScore, which grades the tap by the current window. At
 * Past, a rabbit with no correct catch drops its bucket. At Final, it throws its bucket, throws
 * the last bucket or gets a new one, depending on whether it dropped and on the event type.
 */
using UnityEngine;
using DG.Tweening;

public class Level3Rabbit : MonoBehaviour, CheckInputItem {

	/// <summary>
	/// Timing windows in order. Update compares them with &gt;= and &lt;, so this declared order
	/// must match the order of the start offsets below.
	/// </summary>
	public enum State
	{
		New,
		Early,
		LPai,
		Best,
		RPai,
		Late,
		Past,
		Final
	}

	private State currentState = State.New;

	/// <summary>
	/// Window start offsets in frames, counted from startStateFrame. StartFrame adds the event's
	/// wait frames to stateFinalStartValue, and that sum is also the slot count of every working
	/// sprite table.
	/// </summary>
	[Header ("帧事件")]
	public int stateEarlyStartValue;
	public int stateLPaiStartValue;
	public int stateBestStartValue;
	public int stateRPailStartValue;
	public int stateLateStartValue;
	public int statePastStartValue;
	public int stateFinalStartValue;

	/// <summary>
	/// One-shot latches. Update sees each window on many frames, but the Early registration, the
	/// Past drop, the Final action and the late new bucket each run once.
	/// </summary>
	private bool isEarly = false;
	private bool isPast = false;
	private bool isFinal = false;
	private bool isFinalNewBucket = false;

	[HideInInspector]
	public float startStateFrame;

	/// <summary>
	/// Audio-sample position of the start frame, and the sample length of the whole sequence.
	/// Update divides elapsed samples by the length to get animation progress.
	/// </summary>
	private float startThrowTimeSamples;
	private float allSequenceTimeSamples;

	/// <summary>
	/// A moving-bucket rabbit is never registered for input and never drops at Past. Its thrown
	/// bucket spawns one itemDistance further left.
	/// </summary>
	[Header ("桶")]
	public bool isMoveBucket = false;

	public GameObject bucketObj;
	public GameObject dropBucketObj;
	public GameObject dropFlyBucketObj;
	public GameObject newBucketObj;
	public GameObject lastOneBucketObj;
	public SpriteRenderer receiveBucketSpriteRenderer;

	[Header ("整体帧动画图片")]
	public SpriteRenderer completeSpriteRenderer;
	public Sprite[] completeFrameSprites;

	[Header ("分解帧动画图片")]
	public SpriteRenderer headSpriteRenderer;
	public Sprite[] headFrameSprites;
	public Sprite[] headEndFrameSprites;
	/// <summary>
	/// Built by StartFrame with one slot per frame up to the Final offset. Update indexes it with
	/// the current animation frame.
	/// </summary>
	[SerializeField]
	private Sprite[] useHeadFrameSprites;

	[Space(10)]
	public SpriteRenderer bodySpriteRenderer;
	public Sprite[] bodyFrameSprites;
	public Sprite[] bodyEndFrameSprites;
	[SerializeField]
	private Sprite[] useBodyFrameSprites;

	[Space(10)]
	public SpriteRenderer bucketSpriteRenderer;
	public Sprite[] bucketFrameSprites;
	public Sprite[] bucketEndFrameSprites;
	[SerializeField]
	private Sprite[] useBucketFrameSprites;

	[Header ("高兴表情")]
	public Sprite[] happyHeadSprites;
	public Sprite[] happyEndHeadSprites;
	[SerializeField]
	private Sprite[] useHappyHeadFrameSprites;

	[Header ("惊吓表情")]
	public Sprite shockHeadSprite;
	public Sprite shockBodySprite;

	[Header ("等待状态")]
	public Sprite waitBucketSprite;
	public Sprite waitHappyHeadSprite;

	/// <summary>
	/// Sprites the renderers show at Awake. They are reused as wait-frame filler and by ShowIdle.
	/// </summary>
	private Sprite initHeadSprite;
	private Sprite initBodySprite;
	/// <summary>
	/// Last computed animation frame. DropBucket reads it, so a fly drop starts from the frame the
	/// rabbit was on.
	/// </summary>
	private int spriteFrameIndex;
	private float lerp;

	/// <summary>
	/// isCheckState gates all of Update until StartFrame runs. isEffectiveInput and
	/// isReceiveCorrect record whether a tap came and whether it was graded as a catch.
	/// isBucketDrop and isBackHand stop the sprite refresh.
	/// </summary>
	private bool isCheckState = false;
	private bool isEffectiveInput = false;
	private bool isReceiveCorrect = false;
	private bool isBucketDrop = false;
	private bool isBackHand = false;

	[HideInInspector]
	public Level3FrameEvent.EventType frameType;

	private int waitFrameCount;

	[HideInInspector]
	public bool isEndRabbit;
	/// <summary>
	/// Set by SetTeachLoopFirstRabbit. Such a rabbit is kept out of input checks and never drops at
	/// Past.
	/// </summary>
	private bool isTeachLoopFirstRabbit = false;

	/// <summary>
	/// Release result from SetInputUpState. Final reads both flags for OldRabbitThrowSmall events.
	/// </summary>
	private bool isInputUpCorrect;
	private bool isInputUp = false;

	public enum RabbitReceive
	{
		Normal,
		Happy,
		Shock
	}

	/// <summary>
	/// Receive pose. It is set by showRabbitHappy and showRabbitShock, and read by StartFrame and
	/// setRabbitReceiveShow for the teaching rabbit.
	/// </summary>
	public RabbitReceive rabbitReceive;

	void Awake()
	{
		// Captured here, before StartFrame builds the tables that use these sprites as filler.
		initHeadSprite = headSpriteRenderer.sprite;
		initBodySprite = bodySpriteRenderer.sprite;
	}

	void Update () {
		
		// Nothing runs until StartFrame has set the frame data.
		if (isCheckState) {

			// Thresholds are tested from latest to earliest, so the latest one LevelController
			// reports as reached decides the branch. This branch, 14 frames after Final, only
			// gives a new bucket to big-throw rabbits that dropped theirs; their Final branch
			// skips it.
			if (LevelController.Instance.IsArriveFrame (startStateFrame + stateFinalStartValue + 14f)) {
				#region final

				if (frameType == Level3FrameEvent.EventType.RabbitThrowBig
				    || frameType == Level3FrameEvent.EventType.RabbitWaitThrowBig) {
					if (!isFinalNewBucket) {
						isFinalNewBucket = true;

						if (isBucketDrop && !isEndRabbit) {
							getNewBucket (true);
						}
					}
				}
				#endregion
			} else if (LevelController.Instance.IsArriveFrame (startStateFrame + stateFinalStartValue)) {
				#region final
				currentState = State.Final;

				if (!isFinal) {
					isFinal = true;

					// A dropped bucket is replaced at Final, except for the big-throw types, which
					// get theirs in the branch above.
					if (isBucketDrop && !isEndRabbit) {

						if (frameType != Level3FrameEvent.EventType.RabbitThrowBig
						    && frameType != Level3FrameEvent.EventType.RabbitWaitThrowBig) {
							getNewBucket (false);
						}
					} else if (frameType == Level3FrameEvent.EventType.OldRabbitThrowSmall) {
						// mix level
						if (isInputUpCorrect) {
							throwBucket();
						} else if (!isInputUp) {
							Level3Controller.Instance.InputTouchUp ();
							DropBucket (false);
							getNewBucket(false, false);
						}
					} else if (isEndRabbit) {
						throwLastOneBucket();
					} else {
						throwBucket ();
					}
				}
				#endregion
			} else if (LevelController.Instance.IsArriveFrame (startStateFrame + statePastStartValue)) {
				#region past
				currentState = State.Past;

				if (!isPast) {
					isPast = true;

					// Reaching Past with no tap, or after a tap graded Early or Late, drops the
					// bucket. RemoveCheckObjs stops later taps from reaching this rabbit.
					if (!isEffectiveInput || !isReceiveCorrect) {
						if (!isMoveBucket && !isTeachLoopFirstRabbit) {
							LevelController.Instance.RemoveCheckObjs (this.gameObject);
							DropBucket (true);
						}
					}
				}
				#endregion
			} else if (LevelController.Instance.IsArriveFrame (startStateFrame + stateLateStartValue)) {
				#region late
				currentState = State.Late;
				#endregion
			} else if (LevelController.Instance.IsArriveFrame (startStateFrame + stateRPailStartValue)) {
				#region R Paite
				currentState = State.RPai;
				#endregion
			} else if (LevelController.Instance.IsArriveFrame (startStateFrame + stateBestStartValue)) {
				#region Best
				currentState = State.Best;
				#endregion
			} else if (LevelController.Instance.IsArriveFrame (startStateFrame + stateLPaiStartValue)) {
				#region L Paite
				currentState = State.LPai;
				#endregion
			} else if (LevelController.Instance.IsArriveFrame (startStateFrame + stateEarlyStartValue)) {
				#region Early Start
				currentState = State.Early;
				#endregion
			}

			// Registered in whichever window before Past it is first seen, so a slow frame that
			// skips Early still leaves it tappable.
			if (!isEarly && currentState >= State.Early && currentState < State.Past) {
				isEarly = true;

				if (!isMoveBucket && !isTeachLoopFirstRabbit) {
					LevelController.Instance.AddCheckObjs (this.gameObject);
				}
			}

			// Animation runs only once audio time is positive, and stops for good after a shock or
			// idle pose so those sprites are not overwritten. Example: stateFinalStartValue 24
			// with half the sequence's samples elapsed gives lerp 0.5 and frame 12. The clamps pin
			// times before the start to frame 0 and times past the end to the last frame.
			if (LevelController.Instance.GetCurrentTimeSamples () > 0f && !isBucketDrop && !isBackHand) {
				lerp = (LevelController.Instance.GetCurrentTimeSamples () - startThrowTimeSamples) 
					/ allSequenceTimeSamples;

				#region refresh sprite frame
				spriteFrameIndex = Mathf.FloorToInt (lerp * stateFinalStartValue);

				bodySpriteRenderer.sprite = useBodyFrameSprites [Mathf.Clamp (spriteFrameIndex, 0, useBodyFrameSprites.Length - 1)];

				headSpriteRenderer.sprite = useHeadFrameSprites [Mathf.Clamp (spriteFrameIndex, 0, useHeadFrameSprites.Length - 1)];

				bucketSpriteRenderer.sprite = useBucketFrameSprites [Mathf.Clamp (spriteFrameIndex, 0, useBucketFrameSprites.Length - 1)];

				// The combined renderer is optional.
				if (completeSpriteRenderer) {
					completeSpriteRenderer.sprite = completeFrameSprites [Mathf.Clamp (spriteFrameIndex, 0, completeFrameSprites.Length - 1)];
				}
				#endregion
			}

			if (transform.position.x < -13f) {
				Destroy (gameObject);
			}
		}
	}

	// start a frame
	public void StartFrame(Level3FrameEvent frameEvent)
	{
		frameType = frameEvent.type;
		startStateFrame = frameEvent.frame;
		waitFrameCount = frameEvent.waitFramesCount;

		// Wait frames extend the Final offset, so the sprite tables, the sequence length and the
		// Final time all include them. Example: an offset of 20 with 4 wait frames gives 24.
		stateFinalStartValue += frameEvent.waitFramesCount;

		// Update measures progress in samples from these two values.
		startThrowTimeSamples = LevelController.Instance.GetTimeSamples4Frame (startStateFrame);
		allSequenceTimeSamples = LevelController.Instance.GetTimeSamples4Frame (stateFinalStartValue);

		#region set rabbit frame sprites
		// head
		setHeadFrames ();
		// body
		setBodyFrames ();
		// bucket
		setBucketFrames ();

		// The happy head table must exist before showRabbitHappy below copies from it.
		setHappyHeadFrames ();
		#endregion

		// The teaching rabbit shows its preset receive pose from the start instead of waiting for
		// a tap.
		if (isTeachLoopFirstRabbit) {
			switch (rabbitReceive) {
			case RabbitReceive.Happy:
				showRabbitHappy ();
				break;
			case RabbitReceive.Shock:
				showRabbitShock ();
				break;
			}
		}

		isCheckState = true;
	}

	#region CheckInputItem implementation
	public float GetInputScore ()
	{
		float score = 0f;

		// Moving-bucket and teaching rabbits never score. Otherwise the rabbit leaves the check
		// list first, so one tap grades it only once. Early and Late count as wrong, the two Pai
		// windows as normal, and Best also shows the happy head. Any other state leaves the score
		// at 0 and isReceiveCorrect false, so the bucket still drops at Past.
		if (!isMoveBucket && !isTeachLoopFirstRabbit) {
			LevelController.Instance.RemoveCheckObjs (this.gameObject);

			isEffectiveInput = true;

			switch (currentState) {
			case State.Early:
				Level3Controller.Instance.mouse.MouseDownWrong ();
				isReceiveCorrect = false;
				break;
			case State.LPai:
				Level3Controller.Instance.mouse.MouseDownNormal ();
				LevelController.Instance.SoundAppear(false);
				isReceiveCorrect = true;
				score = GameConstant.SCORE_NORMAL;
				showReceiveBucket ();
				break;
			case State.Best:
				Level3Controller.Instance.mouse.MouseDownBest ();
				LevelController.Instance.SoundAppear(false);
				isReceiveCorrect = true;
				score = GameConstant.SCORE_BEST;
				showRabbitHappy ();
				showReceiveBucket ();
				break;
			case State.RPai:
				Level3Controller.Instance.mouse.MouseDownNormal ();
				LevelController.Instance.SoundAppear(false);
				isReceiveCorrect = true;
				score = GameConstant.SCORE_NORMAL;
				showReceiveBucket ();
				break;
			case State.Late:
				Level3Controller.Instance.mouse.MouseDownWrong ();
				isReceiveCorrect = false;
				break;
			}
		}

		return score;
	}

	private void showReceiveBucket()
	{
		// Shows the catch sprite fully opaque. After a delay of two planDeltaTime, its alpha fades
		// to 0 over another two.
		receiveBucketSpriteRenderer.color = new Color (1f, 1f, 1f, 1f);
		receiveBucketSpriteRenderer.DOColor (new Color (1f, 1f, 1f, 0f), 2f * LevelController.Instance.planDeltaTime)
			.SetDelay (2f * LevelController.Instance.planDeltaTime);
	}
	#endregion

	#region mix level, touch up
	/// <summary>
	/// Called on release in mix levels. A wrong release drops the fly bucket at once, and Final
	/// reads the stored result.
	/// </summary>
	public void SetInputUpState(bool isCorrect)
	{
		isInputUpCorrect = isCorrect;
		isInputUp = true;
		if (!isCorrect) {
			DropBucket (false);
			showRabbitShock ();
		}
	}
	#endregion

	// throw bucket
	private void throwBucket()
	{
		GameObject bucketObject = null;

		// Both variants start 0.5 right of the origin, the moving one shifted left by
		// itemDistance. Each is thrown with the Final frame and a left offset of 0.5.
		if (isMoveBucket) {
			bucketObject = Instantiate (bucketObj, Vector3.right * (-Level3Controller.Instance.itemDistance + 0.5f), 
				Quaternion.identity);
		} else {
			bucketObject = Instantiate (bucketObj, Vector3.right * 0.5f, 
				Quaternion.identity);
		}

		bucketObject.GetComponent<Level3Bucket> ().ThrowBucket (startStateFrame + stateFinalStartValue, Vector3.left * 0.5f);
	}

	// throw last one bucket
	private void throwLastOneBucket()
	{
		if (Level3Controller.Instance.isReceiveEndBucket) {
			GameObject bucketObject = Instantiate (lastOneBucketObj);

			bucketObject.GetComponent<Level3Bucket> ().ThrowBucket (startStateFrame + stateFinalStartValue, Vector3.zero);
		}
	}

	// drop back bucket
	public void DropBucket(bool isNormalDrop)
	{
		// A normal drop at Past gets the Past frame. A fly drop gets the clamped animation frame
		// minus 6, so frame 10 gives 4. Either way, showRabbitShock sets isBucketDrop, which
		// freezes the animation and makes Final hand out a new bucket.
		if (isNormalDrop) {
			GameObject bucketObject = Instantiate (dropBucketObj);
			
			bucketObject.GetComponent<Level3Bucket> ().ThrowBucket (startStateFrame + statePastStartValue, Vector3.zero);
		} else {
			GameObject bucketObject = Instantiate (dropFlyBucketObj);

			bucketObject.GetComponent<Level3BucketFly> ().ThrowBucket (Mathf.Clamp(spriteFrameIndex, 0, useBodyFrameSprites.Length - 1) - 6);
		}

		LevelController.Instance.SoundDisappear (false);

		showRabbitShock ();

		// In teaching scenes, every drop counts as an input error.
		if (LevelController.Instance.isTeachingScene) {
			LevelController.Instance.CheckTeachingInputError ();
		}
	}

	// get new bucket
	private void getNewBucket(bool isBigThrow, bool isPlaySound = true)
	{
		GameObject newBucket = Instantiate (newBucketObj);

		// The forced mix-level release passes false here to replace the bucket silently.
		if (isPlaySound) {
			newBucket.GetComponent<AudioSource> ().Play ();	
		}

		// Big throws get their bucket 14 frames after Final, matching the Update branch that calls
		// this for them.
		if (!isBigThrow) {
			newBucket.GetComponent<Level3Bucket> ().ThrowBucket (startStateFrame + stateFinalStartValue, Vector3.zero);
		} else {
			newBucket.GetComponent<Level3Bucket> ().ThrowBucket (startStateFrame + stateFinalStartValue + 14f, Vector3.zero);
		}
	}

	// show rabbit shock
	private void showRabbitShock()
	{
		// Setting isBucketDrop stops Update's sprite refresh, so the shock sprites stay and the
		// bucket and combined renderers stay empty.
		isBucketDrop = true;

		rabbitReceive = RabbitReceive.Shock;

		bodySpriteRenderer.sprite = shockBodySprite;
		headSpriteRenderer.sprite = shockHeadSprite;
		bucketSpriteRenderer.sprite = null;
		if (completeSpriteRenderer) {
			completeSpriteRenderer.sprite = null;
		}
	}

	// show happy
	private void showRabbitHappy()
	{
		rabbitReceive = RabbitReceive.Happy;

		// Overwrites the working head table slot by slot with the happy table, so later refreshes
		// show the happy head. Both tables have stateFinalStartValue slots after StartFrame.
		// OldRabbitThrowSmall rabbits keep their normal head.
		if (frameType != Level3FrameEvent.EventType.OldRabbitThrowSmall) {
			for (int i = 0; i < useHeadFrameSprites.Length; i++) {
				useHeadFrameSprites[i] = useHappyHeadFrameSprites [i];
			}
		}
	}

	// show idle
	public void ShowIdle()
	{
		// isBackHand stops Update's sprite refresh, so these Awake sprites stay.
		isBackHand = true;
		headSpriteRenderer.sprite = initHeadSprite;
		bodySpriteRenderer.sprite = initBodySprite;
		bucketSpriteRenderer.sprite = null;
		if (completeSpriteRenderer) {
			completeSpriteRenderer.sprite = null;
		}
	}

	// set head sprites
	private void setHeadFrames()
	{
		// Every table uses the same layout: source frames, then waitFrameCount filler slots, then
		// end frames. Example: 10 head frames, 4 wait frames and 24 slots give head frames at 0-9,
		// initHeadSprite at 10-13 and headEndFrameSprites[0..9] at 14-23. With no end frames, the
		// tail slots stay null.
		useHeadFrameSprites = new Sprite[stateFinalStartValue];

		for (int i = 0; i < stateFinalStartValue; i++) {

			if (i < headFrameSprites.Length) {
					
				useHeadFrameSprites [i] = headFrameSprites [i];

			} else if (i < headFrameSprites.Length + waitFrameCount) {

				useHeadFrameSprites [i] = initHeadSprite;

			} else if (headEndFrameSprites != null && headEndFrameSprites.Length > 0) {

				useHeadFrameSprites [i] = headEndFrameSprites [i - (headFrameSprites.Length + waitFrameCount)];

			}
		}
	}

	// set body sprites
	private void setBodyFrames()
	{
		// Same layout as setHeadFrames, with initBodySprite as filler.
		useBodyFrameSprites = new Sprite[stateFinalStartValue];

		for (int i = 0; i < stateFinalStartValue; i++) {

			if (i < bodyFrameSprites.Length) {

				useBodyFrameSprites [i] = bodyFrameSprites [i];

			} else if (i < bodyFrameSprites.Length + waitFrameCount) {

				useBodyFrameSprites [i] = initBodySprite;

			} else if (bodyEndFrameSprites != null && bodyEndFrameSprites.Length > 0) {

				useBodyFrameSprites [i] = bodyEndFrameSprites [i - (bodyFrameSprites.Length + waitFrameCount)];

			}
		}
	}

	// set bucket sprites
	private void setBucketFrames()
	{
		// Same layout, with waitBucketSprite as filler.
		useBucketFrameSprites = new Sprite[stateFinalStartValue];

		for (int i = 0; i < stateFinalStartValue; i++) {

			if (i < bucketFrameSprites.Length) {

				useBucketFrameSprites [i] = bucketFrameSprites [i];

			} else if (i < bucketFrameSprites.Length + waitFrameCount) {

				useBucketFrameSprites [i] = waitBucketSprite;

			} else if (bucketEndFrameSprites != null && bucketEndFrameSprites.Length > 0) {

				useBucketFrameSprites [i] = bucketEndFrameSprites [i - (bucketFrameSprites.Length + waitFrameCount)];

			}
		}
	}

	// set happy head sprites
	private void setHappyHeadFrames()
	{
		// Same layout, with waitHappyHeadSprite as filler. showRabbitHappy copies this table over
		// the head table.
		useHappyHeadFrameSprites = new Sprite[stateFinalStartValue];

		for (int i = 0; i < stateFinalStartValue; i++) {
			
			if (i < happyHeadSprites.Length) {
				
				useHappyHeadFrameSprites [i] = happyHeadSprites [i];
				
			} else if (i < happyHeadSprites.Length + waitFrameCount) {

				useHappyHeadFrameSprites [i] = waitHappyHeadSprite;
				
			} else if (happyEndHeadSprites != null && happyEndHeadSprites.Length > 0) {
				
				useHappyHeadFrameSprites [i] = happyEndHeadSprites [i - (happyHeadSprites.Length + waitFrameCount)];
				
			}
		}
	}

	public void SetTeachLoopFirstRabbit()
	{
		// Hides the rabbit and replaces the leading source frames with still sprites, so the
		// tables StartFrame builds hold a static pose until the end frames. It must run before
		// StartFrame to take effect. bodyFrameSprites, bucketFrameSprites and happyHeadSprites
		// must each be at least as long as headFrameSprites.
		gameObject.SetActive (false);
		isTeachLoopFirstRabbit = true;

		for (int i = 0; i < headFrameSprites.Length; i++) {
			headFrameSprites [i] = headSpriteRenderer.sprite;
			bodyFrameSprites [i] = bodySpriteRenderer.sprite;
			bucketFrameSprites [i] = waitBucketSprite;
			happyHeadSprites [i] = waitHappyHeadSprite;
		}
	}

	public void ChangeTeachLoopFirstRabbit(RabbitReceive receive)
	{
		gameObject.SetActive (true);
		rabbitReceive = receive;
		setRabbitReceiveShow ();
	}

	private void setRabbitReceiveShow()
	{
		// Still pose for the given outcome. Shock leaves the bucket renderer as it was.
		switch (rabbitReceive) {
		case RabbitReceive.Happy:
			bucketSpriteRenderer.sprite = waitBucketSprite;
			headSpriteRenderer.sprite = waitHappyHeadSprite;
			break;
		case RabbitReceive.Shock:
			headSpriteRenderer.sprite = shockHeadSprite;
			break;
		case RabbitReceive.Normal:
			bucketSpriteRenderer.sprite = waitBucketSprite;
			break;
		}
	}
}
