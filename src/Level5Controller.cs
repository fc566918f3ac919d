/*
 * Runs Level 5. Awake turns the disc data into frame events, and each Update spawns the item for
 * the next event once its frame arrives, then passes taps to the bear's jump while the bear
 * accepts input. Mouse items are kept so the bear's death can make them happy and the teaching
 * loop can clear them. ShowGameover either restarts teaching after a pause or shows the score
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;
using DRADELIX;
public class Level5Controller : LevelController {
	public static Level5Controller Instance;
	private List<Level5FrameEvent> frameEvents = new List<Level5FrameEvent>();
	private List<Level5Item> mouseItems = new List<Level5Item>();

	[Space(20)]
	public Level5Bear bear;
	[HideInInspector]
	public float moveLengthFrame;

	public Animator backgroundAnim;
	public Transform itemParent;
	public GameObject[] itemObjs;
	private Vector3 lastItemVec;
	public AudioSource audioSource;

	[Header("教学")]
	public Level5Background ground;
	public Level5ItemsMove itemMove;
	private bool isSupplementaryPromptShow;

	private void Awake () {
		Instance = this;
		Vector2[] datas = GetDiscDatas ();
		for (int i = 0; i < datas.Length; i++) {
			// Each entry's x is the frame, and its y is cast to the event type.
			frameEvents.Add (new Level5FrameEvent(datas[i].x,(Level5FrameEvent.EventType)datas[i].y));
		}
		moveLengthFrame = 0.14822222f;
		if (!isTeachingScene) {
			bear.Run ();
		}
	}

	private void Update () {
		// At most one event spawns per Update, so events that share a frame appear on successive
		// frames.
		if (frameEventIndex < frameEvents.Count) {
			if (IsArriveFrame (frameEvents [frameEventIndex].frame)) {
				// The type's value indexes itemObjs, so the prefab order must follow the enum.
				GameObject itemObj = Instantiate (itemObjs [(int)frameEvents [frameEventIndex].type]);
				itemObj.transform.SetParent (itemParent);
				// A non-mushroom item of the same type exactly 7.5 frames after the previous one
				// is placed 7.5 × moveLengthFrame to the right of that item's local position;
				// other items keep their prefab position.
				if (frameEventIndex > 0 && frameEvents[frameEventIndex].type == frameEvents[frameEventIndex-1].type && frameEvents[frameEventIndex].frame - frameEvents[frameEventIndex-1].frame == 7.5f && frameEvents[frameEventIndex].type != Level5FrameEvent.EventType.Mushroom) {
					itemObj.transform.localPosition = lastItemVec + new Vector3 (moveLengthFrame * 7.5f,0,0);
				}
				lastItemVec = itemObj.transform.localPosition;
				itemObj.GetComponent<Level5Item> ().StartFrame (frameEvents [frameEventIndex]);
				if (frameEvents [frameEventIndex].type == Level5FrameEvent.EventType.Mouse) {
					mouseItems.Add (itemObj.GetComponent<Level5Item> ());
				}
				frameEventIndex++;
			}
		}
		CheckSoundStart ();
		if (isTeachingScene && IsSoundFinish()) {
			//如果是教学并且播放完毕了。
			CheckTeachingLoop ();
			//新的循环
		}
		//判断Jump
		if (bear.isCanInput()) {
			LevelController.Instance.CheckInput (delegate {
				bear.Jump(Level5FrameEvent.EventType.NoItem);
			});
		}
	}

	public override void StartTeachingGame(){
		base.StartTeachingGame ();
		itemMove.ResetMove ();
		ground.ResetMove ();
		bear.Run ();
	}

	public override void StopTeachingGame(){
		bear.Idle ();
		UI_GameCanvas.Instance.teachingPanel.ResetDialogUse (bear.isBig ? 1 : 0);
	}

	public override int GetTotalScore(){
		// The total is one point per event, whatever its type.
		return frameEvents.Count;
	}

	public void SetAllMouseHappy(){
		for (int i = 0; i < mouseItems.Count; i++) {
			if (mouseItems[i] != null) {
				mouseItems [i].SetMouseHappy ();
			}
		}
	}

	public void PlayGameoverSound(){
		discEffectSound.volume = 0;
		audioSource.Play ();
	}

	public void StopMoveBackground(){
		PauseDiscSound ();
		if (backgroundAnim != null) {
			backgroundAnim.enabled = false;
		}
	}

	public void ShowGameover(){
		//如果弹出游戏结束，说明音乐肯定是暂停了。
		if (isTeachingScene) {
			//如果是教程模式。播放完以后，直接继续下一步
			Invoke("checkNewTeachLoop",2.5f);
		} else {
			// Teaching mode instead waits 2.5 s and then starts the next loop through
			// checkNewTeachLoop.
			UI_GameCanvas.Instance.ShowOver (CalculatedScore ());
		}
	}

	private void checkNewTeachLoop(){
		bear.Idle();
		for (int i = 0; i < mouseItems.Count; i++) {
			if (mouseItems[i] != null) {
				Destroy (mouseItems [i].gameObject);
			}
		}
		mouseItems.Clear ();
		// The first time through, the supplementary prompt is shown and the loop restarts with
		// false; on later passes it restarts normally.
		if (isSupplementaryPromptShow) {
			CheckTeachingLoop ();
		} else {
			isSupplementaryPromptShow = true;
			UI_GameCanvas.Instance.teachingPanel.InputSupplementaryPrompt ();
			CheckTeachingLoop (false);
		}
	}

	//停掉蘑菇的移动
	public void StopMushroomMove(){
		// FindObjectsOfType returns only active objects, so only active Level5Mushroom objects are
		// stopped.
		Level5Mushroom[] mushrooms = FindObjectsOfType<Level5Mushroom>();
		for (int i = 0 ;i< mushrooms.Length;i++) {
			if(mushrooms[i] != null){
				mushrooms[i].StopMove();
			}
		}
	}
}
