using UnityEngine;
using DG.Tweening;

/// <summary>
/// Slides the prompt dots across one tutorial loop, with their position driven by the audio sample
/// clock.
/// </summary>
public class TeachingDot : MonoBehaviour {
	[Header("移动游戏物体")]
	public Transform discDotsShow;
	public Transform discDotsMove;
	public float discDotStartX;
	public float discDotEndX;
	[Header("教程循环帧")]
	public float allFrameCount;

	private float loopFrameTimeSampleLength;
	private bool isStartMovePrompt = false;

    private void Start()
    {
		// Loop length in samples, measured from the end of the prelude, so progress in Update runs
		// from 0 at the loop start to 1 at its end.
		loopFrameTimeSampleLength = LevelController.Instance.GetTimeSamples4Frame(allFrameCount) - LevelController.Instance.preludeFramesTimeSample;
	}

	private void Update()
	{
		if (isStartMovePrompt)
		{
			// Progress is not clamped; past the loop end Lerp clamps the position to discDotEndX.
			float progress = ((LevelController.Instance.GetCurrentTimeSamples() - LevelController.Instance.preludeFramesTimeSample) / loopFrameTimeSampleLength);
			if (discDotsShow.gameObject.activeSelf)
			{
				discDotsShow.localPosition = new Vector3(Mathf.Lerp(discDotStartX, discDotEndX, progress), 0, 0);
			}
			discDotsMove.localPosition = new Vector3(Mathf.Lerp(discDotStartX, discDotEndX, progress), 0, 0);
            // At 80% of the loop the shown dots are swapped for the moving set, and this happens
            // only once because discDotsShow is then inactive.
            if ((discDotsShow.gameObject.activeSelf) && (progress > 0.8f)) {
                discDotsShow.gameObject.SetActive(false);
                discDotsMove.gameObject.SetActive(true);
            }
		}
	}

	public void ShowPrompt()
	{
		gameObject.SetActive(true);
	}

	public void PromptFrontMove2Start()
	{
		discDotsShow.DOLocalMoveX(discDotStartX, 1f);
	}

	public void PromptStartMove()
	{
		this.isStartMovePrompt = true;
	}
}
