/*
 * Scrolls a row of two or three background tiles to the left in fixed legs. Once a tile has
 * drifted far enough, it leapfrogs past the rightmost tile and gets a random sprite from
 * backgroundSprites. Every fps frames, starting at currentFrame, Update begins a leg that moves
 * the whole object left by (moveLengthFrame + offsetMoveLength) * fps over the same span of time
 * samples, so the legs join end to end. Recycling stops for good when isResetPosition turns false,
 * either at the castle in tree mode or through ResetLastOneGround, which caps the ground with
 * small tiles.
 */
using UnityEngine;
using DRADELIX;
public class Level5Background : MonoBehaviour {
	[Header("移动")]
	public Transform firstTF;
	public Transform secondTF;
	public Transform thirdTF;

	private float initFirstPosX;
	private float initSecondPosX;
	private float initThirdPosX;
	private float imgWidth;

	[Header("替换图片")]
	public Sprite[] backgroundSprites;//要换的图片候选

	private SpriteRenderer firstSpriteRenderer;
	private SpriteRenderer secondSpriteRenderer;
	private SpriteRenderer thirdSpriteRenderer;

	[Header("Ground结束")]
	public GameObject smallGround;

	[Header("Tree结束")]
	public bool isTree;
	public GameObject castle;
	public float checkCastleFrame;

	public float currentFrame;
	private float startMoveTimeSamples;
	private float allMoveTimeSamples;
	private Vector3 startMoveVec;
	private Vector3 endMoveVec;
	private float lerp;
	public float offsetMoveLength;
	[HideInInspector]
	public bool isResetPosition = true;



	private void Start () {
		initFirstPosX = firstTF.position.x;
		initSecondPosX = secondTF.position.x;
		if (thirdTF != null) {
			initThirdPosX = thirdTF.position.x;
		}
		firstSpriteRenderer = firstTF.gameObject.GetComponent<SpriteRenderer> ();
		secondSpriteRenderer = secondTF.gameObject.GetComponent<SpriteRenderer> ();
		if (thirdTF != null) {
			thirdSpriteRenderer = thirdTF.gameObject.GetComponent<SpriteRenderer> ();
		}
		secondSpriteRenderer.sprite = backgroundSprites[Random.Range (0, backgroundSprites.Length)];
		imgWidth = firstSpriteRenderer.bounds.size.x;
		allMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame (LevelController.Instance.fps);
		startMoveVec = this.transform.position;
		endMoveVec = this.transform.position;
	}

	private void Update () {
		if (LevelController.Instance.GetCurrentTimeSamples () > 0) {
			if (LevelController.Instance.IsArriveFrame (currentFrame)) {
				startMove (currentFrame);
				currentFrame += LevelController.Instance.fps;
			}
			// The leg is timed from the scheduled frame's samples rather than from when Update
			// noticed it, so a late frame does not shift later legs; Vector3.Lerp clamps lerp to
			// the range 0 to 1.
			lerp = (LevelController.Instance.GetCurrentTimeSamples () - startMoveTimeSamples) / allMoveTimeSamples;
			this.transform.position = Vector3.Lerp (startMoveVec, endMoveVec, lerp);
		}
		if (isResetPosition) {
		if (thirdTF != null) {
			// Each tile's drift is measured from its own start x, so with the tiles laid side by
			// side the thresholds W, 2W and 3W fire in turn; e.g. with W = 10 the first tile moves
			// after 10 units of scroll, the second after 20 and the third after 30, and each then
			// moves again every 30.
			if (initFirstPosX - firstTF.position.x >= imgWidth) {
				firstTF.position = thirdTF.position + Vector3.right * imgWidth;
				firstSpriteRenderer.sprite = backgroundSprites [Random.Range (0, backgroundSprites.Length)];
			}
			if (initSecondPosX - secondTF.position.x >= imgWidth * 2) {
				secondTF.position = firstTF.position + Vector3.right * imgWidth;
				secondSpriteRenderer.sprite = backgroundSprites [Random.Range (0, backgroundSprites.Length)];
			}
			if (initThirdPosX - thirdTF.position.x >= imgWidth * 3) {
				thirdTF.position = secondTF.position + Vector3.right * imgWidth;
				thirdSpriteRenderer.sprite = backgroundSprites [Random.Range (0, backgroundSprites.Length)];
			}
		} else {
			// With two tiles the same scheme repeats every 2W.
			if (initFirstPosX - firstTF.position.x >= imgWidth) {
				firstTF.position = secondTF.position + Vector3.right * imgWidth;
				firstSpriteRenderer.sprite = backgroundSprites [Random.Range (0, backgroundSprites.Length)];
				if (isTree) {
					//如果是tree判断，如果超过城堡，就隐藏。
					if (LevelController.Instance.IsArriveFrame (checkCastleFrame)) {
						// Only after checkCastleFrame: a moved tile whose position plus half its
						// width passes the castle's x is hidden, and all recycling ends.
						if (firstTF.position.x + imgWidth*0.5f > castle.transform.position.x) {
							isResetPosition = false;
							firstSpriteRenderer.enabled = false;
						}
					}
				}
			}
			if (initSecondPosX - secondTF.position.x >= imgWidth * 2) {
				secondTF.position = firstTF.position + Vector3.right * imgWidth;
				secondSpriteRenderer.sprite = backgroundSprites [Random.Range (0, backgroundSprites.Length)];
				if (isTree) {
					//如果是tree判断，如果超过城堡，就隐藏。
					if (LevelController.Instance.IsArriveFrame (checkCastleFrame)) {
						if (secondTF.position.x+imgWidth*0.5f > castle.transform.position.x) {
							isResetPosition = false;
							secondSpriteRenderer.enabled = false;
						}
					}
				}
			}
		}
		}
	}

	private void startMove(float frame){
		startMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame (frame);
		startMoveVec = this.transform.position;
		endMoveVec = this.transform.position + Vector3.left * (Level5Controller.Instance.moveLengthFrame +offsetMoveLength) * LevelController.Instance.fps;
	}

	public void ResetLastOneGround(){
		isResetPosition = false;
		float xValue = 0;
		// The tile further to the right is hidden, and the small tiles start half a width left of
		// its position.
		if (firstTF.position.x < secondTF.position.x) {
			secondSpriteRenderer.enabled = false;
			xValue = secondTF.position.x-imgWidth*0.5f;
		} else {
			firstSpriteRenderer.enabled = false;
			xValue = firstTF.position.x - imgWidth * 0.5f;
		}
		float smallGroundWidth = smallGround.GetComponent<SpriteRenderer> ().sprite.bounds.size.x;
		// The copies run from xValue past x 6.67 with one spare; e.g. xValue 1.67 and width 1 give
		// ceil(5) + 1 = 6 copies.
		int imgCount = Mathf.CeilToInt ((6.67f - xValue) / smallGroundWidth) +1;
		for (int i = 0; i < imgCount; i++) {
			GameObject obj = Instantiate (smallGround, new Vector3(xValue+smallGroundWidth*i, smallGround.transform.position.y, 0), Quaternion.identity);
			obj.transform.SetParent (this.gameObject.transform);
		}
	}

	/// <summary>
	/// The legs restart from frame 0 on the next Update.
	/// </summary>
	public void ResetMove(){
		currentFrame = 0;
	}
}
