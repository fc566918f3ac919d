/*
 * Plays a short step-by-step idle sequence each time the level music reaches one of a list of
 * trigger frames, changing a sprite, a position offset, a scale and a Z rotation. Awake builds the
 * trigger list, either from a text asset or evenly spaced from startFrame, and saves the starting
 * values of the targets. Update restarts the coroutine at each trigger it reaches, and the
 * coroutine applies one step per rendered frame. StopIdle, PlayIdle, RestartPlayIdle and
 * ContinueIdle switch playback on or off, and ContinueIdle also jumps into the sequence at the
 * point the music has reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class IdleAction : MonoBehaviour
{
    [Header("帧数据")]
    public TextAsset idleTxt;
    /// <summary>
    /// Trigger frames in music frames, in ascending order, because Update only ever checks the next
    /// unreached one.
    /// </summary>
    float[] idleFrames;
    public float startFrame;
    public float endFrame;
    public float loopIntervalFrame;
    [Header("序列帧变换")]
    public SpriteRenderer actionRenderer;
    public Sprite[] idleSprites;
    [Header("位置变换")]
    public Transform actionTF;
    public Vector3[] idlePositions;
    [Header("缩放变换")]
    public Transform actionScalseTF;
    public Vector3[] idleScales;
    [Header("旋转变换")]
    public Transform actionRotateTF;
    public float[] idleRotates;

    /// <summary>
    /// Number of steps in one pass, set in Awake from the lengths of the step arrays.
    /// </summary>
    int frameCount;
    int frameIndex;
    /// <summary>
    /// Trigger frame of the latest pass, kept so ContinueIdle can work out how far into that pass
    /// the music is.
    /// </summary>
    float currentFrameStartValue;

    Vector3 initPosition;
    Vector3 initScale;
    Sprite initSprite;
    Quaternion initRotate;

    bool isPlayIdleAction = true;

    void Awake()
    {
        if (idleTxt != null)
        {
            // The text asset holds one frame per line; empty lines, such as after a trailing
            // newline, are skipped.
            string[] txtStr = idleTxt.text.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            idleFrames = new float[txtStr.Length];
            for (int i = 0; i < txtStr.Length; i++)
            {
                idleFrames[i] = float.Parse(txtStr[i]);
            }
        }
        else
        {
            List<float> frameList = new List<float>();
            // Example: startFrame 0, endFrame 100 and loopIntervalFrame 30 give ceil(3.33) + 1 = 5
            // triggers, at 0, 30, 60, 90 and 120, so the last one can fall after endFrame.
            float allLoop = Mathf.CeilToInt((endFrame - startFrame) / loopIntervalFrame) + 1;
            for (int i = 0; i < allLoop; i++)
            {
                frameList.Add(startFrame + loopIntervalFrame * i);
            }
            idleFrames = frameList.ToArray();
        }

        // The sprite count only counts toward frameCount when idlePositions is assigned.
        if (idlePositions != null)
            frameCount = Mathf.Max(idleSprites.Length, idlePositions.Length);
        if (idleScales != null)
            frameCount = Mathf.Max(frameCount, idleScales.Length);
        if (idleRotates != null)
            frameCount = Mathf.Max(frameCount, idleRotates.Length);

        if (actionRenderer)
            initSprite = actionRenderer.sprite;
        if (actionTF)
            initPosition = actionTF.localPosition;
        if (actionScalseTF)
            initScale = actionScalseTF.localScale;
        if (actionRotateTF)
            initRotate = actionRotateTF.localRotation;
    }

    void Update()
    {
        // At most one trigger fires per Update, so triggers that have already passed fire on the
        // Updates that follow. frameIndex moves on even while playback is off, so a stopped idle
        // skips those triggers.
        if (frameIndex < idleFrames.Length && LevelController.Instance.IsArriveFrame(idleFrames[frameIndex]))
        {
            currentFrameStartValue = idleFrames[frameIndex];
            if (isPlayIdleAction)
            {
                StopAllCoroutines();
                StartCoroutine(IE_idleAction(0));
            }
            frameIndex++;
        }
    }

    /// <summary>
    /// Each step waits Time.deltaTime, so there is about one step per rendered frame. Positions are
    /// added to the saved start position, while scale and rotation replace the current value.
    /// </summary>
    System.Collections.IEnumerator IE_idleAction(int index)
    {
        while (index < frameCount)
        {
            if (idleSprites != null && index < idleSprites.Length && actionRenderer != null)
            {
                actionRenderer.sprite = idleSprites[index];
            }

            if (idlePositions != null && index < idlePositions.Length && actionTF != null)
            {
                actionTF.localPosition = initPosition + idlePositions[index];
            }

            if (idleScales != null && index < idleScales.Length && actionScalseTF != null)
            {
                actionScalseTF.localScale = idleScales[index];
            }

            if (idleRotates != null && index < idleRotates.Length && actionRotateTF != null)
            {
                actionRotateTF.localRotation = Quaternion.AngleAxis(idleRotates[index],Vector3.forward);
            }

            index++;

            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    public void StopIdle()
    {
        isPlayIdleAction = false;
        StopAllCoroutines();
    }
    public void PlayIdle()
    {
        isPlayIdleAction = true;
    }
    public void RestartPlayIdle()
    {
        isPlayIdleAction = true;
        // Triggers that have already passed then fire again, one per Update, until frameIndex
        // catches up with the music.
        frameIndex = 0;
    }

    public void ContinueIdle()
    {
        isPlayIdleAction = true;

        // Every target goes back to its saved start before the jump into the sequence.
        if (actionRenderer)
            actionRenderer.sprite = initSprite;
        if (actionTF)
            actionTF.localPosition = initPosition;
        if (actionScalseTF)
            actionScalseTF.localScale = initScale;
        if (actionRotateTF)
            actionRotateTF.localRotation = initRotate;

        // Example: the last trigger is at 30, the next at 60, there are 1470 samples per frame and
        // the music is at sample 66150. That gives (66150 - 44100) / 44100 = 0.5, so with
        // frameCount 10 playback resumes at step 5. Lerp clamps the fraction, so index stays
        // within 0..frameCount.
        if (idleFrames != null && frameIndex < idleFrames.Length)
        {
            //当前播放进度
            float playerPercent = (LevelController.Instance.GetCurrentTimeSamples() - LevelController.Instance.GetTimeSamples4Frame(currentFrameStartValue)) / LevelController.Instance.GetTimeSamples4Frame(idleFrames[frameIndex] - currentFrameStartValue);
            //插值计算当前播放动作
            int index = Mathf.FloorToInt(Mathf.Lerp(0f, frameCount, playerPercent));
            // StartCoroutine needs an active GameObject, so the jump is skipped while this object
            // is inactive.
            if (gameObject.activeInHierarchy == true)
            {
                StopAllCoroutines();
                StartCoroutine(IE_idleAction(Mathf.Clamp(index,0,frameCount)));
            }
        }
    }
}
