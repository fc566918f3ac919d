/*
 * Flies a tapped mushroom in two equal legs: up from its spawn point to the bear's fly-high point
 * while turning 0 to 180 degrees, then into the bear's basket while turning 180 to 360, and then
 * destroys itself. StartFly must run before the first Update, because it sets the sample timings
 * that Update compares with the level's current sample.
 */
using UnityEngine;
using DRADELIX;
using DG.Tweening;
public class Level4FlyMushroom : MonoBehaviour {
	private float startFlyTimeSample;
	private float flyHightPontTimeSample;
	private float flyInBasketTimeSample;
	private float flyTimeSampleValue;
	private Vector3 initVec;
	private Vector3 hightVec;
	private float lerp;

	private SpriteRenderer spriteRenderer;
	private bool isResetLayerSort;

	private void Update () {
		if (LevelController.Instance.GetCurrentTimeSamples () >= flyInBasketTimeSample) {
			Destroy (this.gameObject);
		} else if (LevelController.Instance.GetCurrentTimeSamples () >= flyHightPontTimeSample) {
			// Second-leg progress subtracts one leg; e.g. start 1000, leg 500 and now 1750 give
			// (1750 - 500 - 1000) / 500 = 0.5.
			lerp = (LevelController.Instance.GetCurrentTimeSamples () - flyTimeSampleValue - startFlyTimeSample)/flyTimeSampleValue;
			this.transform.position = Vector3.Lerp (hightVec, Level4Controller.Instance.bear.GetInBasketPoint (), lerp);
			this.transform.rotation = Quaternion.AngleAxis (Mathf.Lerp (180, 360, lerp),Vector3.forward);
			if (!isResetLayerSort) {
				isResetLayerSort = true;
				resetLayerSort ();
			}
		} else {
			// Read every frame of the first leg so the path follows the bear; the last value read
			// becomes the fixed start of the second leg.
			hightVec = Level4Controller.Instance.bear.GetFlyHightPoint ();
			lerp = (LevelController.Instance.GetCurrentTimeSamples () - startFlyTimeSample)/flyTimeSampleValue;
			this.transform.position = Vector3.Lerp (initVec, hightVec, lerp);
			this.transform.rotation = Quaternion.AngleAxis (Mathf.Lerp (0, 180, lerp),Vector3.forward);
		}
	}

	public void StartFly(){
		spriteRenderer = GetComponent<SpriteRenderer> ();
		initVec = this.transform.position;
		startFlyTimeSample = LevelController.Instance.GetCurrentTimeSamples ();
		flyTimeSampleValue = LevelController.Instance.GetTimeSamples4Frame (7);
		flyHightPontTimeSample = startFlyTimeSample + flyTimeSampleValue;
		flyInBasketTimeSample = startFlyTimeSample + (flyTimeSampleValue *2);
	}

	private void resetLayerSort(){
		spriteRenderer.sortingLayerName = "Default";
		spriteRenderer.sortingOrder = 0;
	}
}
