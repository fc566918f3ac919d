/*
 * Opens a black mask's radius from initRadios to showRadios at startShowFrame and closes it to 0
 * at startHideFrame, each once, using an easing coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level7MaskBlack : MonoBehaviour
{
    public BlackMask blackMask;

    public float actionFrameCount;
    public float initRadios;
    public float showRadios;

    public float startShowFrame;
    public float startHideFrame;

    private float startRadios;
    private float endRadios;

    private bool isShow;
    private bool isHide;

    private void Update()
    {
        // Hide is tested first and the two branches exclude each other, so at most one animation
        // starts per frame.
        if (!isHide && LevelController.Instance.IsArriveFrame(startHideFrame))
        {
            isHide = true;
            startRadios = showRadios;
            endRadios = 0;
            StartCoroutine(action());
        }
        else if (!isShow && LevelController.Instance.IsArriveFrame(startShowFrame))
        {
            isShow = true;
            startRadios = initRadios;
            endRadios = showRadios;
            StartCoroutine(action());
        }
    }

    IEnumerator action()
    {
        float frame = 0;
        float offset = 0;
        while (frame <= actionFrameCount)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            offset += 0.1f;
            // Each step is 0.5 plus the square of a rising offset, giving 0.51, 0.54, 0.59 and so
            // on, so the change speeds up. The last step passes actionFrameCount, and Mathf.Lerp
            // clamps the result to the end radius.
            frame += 0.5f + offset * offset;
            blackMask.maskRadius = Mathf.Lerp(startRadios, endRadios, frame / actionFrameCount);
        }

    }

}
