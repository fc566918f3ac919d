/*
 * Drives the bear's animations and sounds, choosing the Big or Small variant from isBig.
 * JumpMushroom turns a small bear big. Dead then either shrinks a big bear through a blinking,
 * invulnerable spell or runs the game-over sequence for a small one. After that sequence starts,
 * isCanInput returns false, and only Idle turns input back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRADELIX;
public class Level5Bear : MonoBehaviour {
	public Animator bearAnim;
	public SpriteRenderer spriteRenderer;

	public AudioClip jumpClip;
	public AudioClip mushroomClip;
	public AudioClip candyClip;
	public AudioClip mouseClip;

	[HideInInspector]
	public bool isBig;
	private bool isInvulnerable;//是否无敌状态
	private bool isCanController = true;
	public void Idle(){
		spriteRenderer.enabled = true;
		isCanController = true;
		if (isBig) {
			bearAnim.Play ("IdleBig");
		} else {
			bearAnim.Play ("IdleSmall");
		}
	}

	public void Run(){
		if (isBig) {
			bearAnim.Play ("RunBig");
		} else {
			bearAnim.Play ("RunSmall");
		}
	}

	public void Jump(Level5FrameEvent.EventType type){
		if (isBig) {
			// Passing normalized time 0 restarts the jump animation even when it is already
			// playing.
			bearAnim.Play ("JumpBig",0,0);
		} else {
			bearAnim.Play ("JumpSmall",0,0);
		}
		// Types not listed here, such as Mushroom, play no sound; JumpMushroom plays its own.
		switch (type) {
		case Level5FrameEvent.EventType.Candy:
			AudioController.Instance.PlaySoundByNewObj(candyClip);
			break;
		case Level5FrameEvent.EventType.Mouse:
			AudioController.Instance.PlaySoundByNewObj(mouseClip);
			break;
		case Level5FrameEvent.EventType.NoItem:
			AudioController.Instance.PlaySoundByNewObj (jumpClip);
			break;
		}
	}

	public void JumpMushroom(){
		AudioController.Instance.PlaySoundByNewObj(mushroomClip);
		if (isBig) {
			bearAnim.Play ("JumpBig",0,0);
		} else {
			bearAnim.Play ("JumpMushroom");
			isBig = true;
		}
	}

	public bool isCanInput(){
		return isCanController;
	}

	public void Dead(){
		// Calls during either sequence are ignored, since both set isInvulnerable at their start
		// and clear it at their end.
		if (isInvulnerable) {
			//如果是不可损伤的状态。
		} else {
			if (isBig) {
				StartCoroutine(IE_DeadBigAction());
			} else {
				StartCoroutine(IE_DeadSmallAction());
				// This is set after the coroutine starts, and input stays off until Idle.
				isCanController = false;
			}
		}
	}

	private IEnumerator IE_DeadBigAction(){
		isInvulnerable = true;
		yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 5);
		spriteRenderer.enabled = false;
		yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 1);
		spriteRenderer.enabled = true;
		yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 1);
		spriteRenderer.enabled = false;
		yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 1);
		spriteRenderer.enabled = true;
		bearAnim.Play ("RunSmall");
		isBig = false;
		// Fourteen toggles end with the sprite visible, and the next line sets it visible anyway;
		// in all, the bear stays invulnerable for 22 planDeltaTime steps, e.g. 1.1 s at 0.05.
		for (int i = 0; i < 14; i++) {
			spriteRenderer.enabled = !spriteRenderer.enabled;
			yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 1);
		}
		spriteRenderer.enabled = true;
		isInvulnerable = false;
	}

	private IEnumerator IE_DeadSmallAction(){
		isInvulnerable = true;
		yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 5);
		spriteRenderer.enabled = false;
		Level5Controller.Instance.PlayGameoverSound ();
		yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 1);
		spriteRenderer.enabled = true;
		Level5Controller.Instance.SetAllMouseHappy ();
		yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 1);
		spriteRenderer.enabled = false;
		yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 1);
		spriteRenderer.enabled = true;
		yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 1);
		// The sequence holds invulnerability for 60 planDeltaTime steps in all, so a second Dead
		// cannot restart it before ShowGameover.
		Level5Controller.Instance.StopMoveBackground ();//stop move and stop sound.
		//把蘑菇停了。
		Level5Controller.Instance.StopMushroomMove();

		bearAnim.Play ("Dead");
		spriteRenderer.sortingLayerName = "Foreground";

		spriteRenderer.sortingOrder = 7;
		yield return new WaitForSeconds (LevelController.Instance.planDeltaTime * 51);

		Level5Controller.Instance.ShowGameover ();
		isInvulnerable = false;
	}

	public void EventCallbackDead(){
		spriteRenderer.enabled = false;
	}

	public void FinalJump(int index){
		AudioController.Instance.PlaySoundByNewObj(jumpClip);
		if (isBig) {
			// The state name carries the index; e.g. index 2 on a big bear plays "FinalJumpBig_2".
			bearAnim.Play ("FinalJumpBig_"+index);
		} else {
			bearAnim.Play ("FinalJumpSmall_"+index);
		}
	}

	public void Drop(){
		if (isBig) {
			bearAnim.Play ("DropBig");
		} else {
			bearAnim.Play ("DropSmall");
		}
	}
}
