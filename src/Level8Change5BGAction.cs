/*
 * Runs a background change in two stages once StartChange5BGAction activates the object. At FrameV
 * it shows a vertical background and slides its _Mask texture offset. At unlcokGunFrame it
 * switches Level8Controller's rabbit to the Gun type. At FrameH it swaps to a horizontal
 * background, scales its mask and moves it from BGHStart to BGHEnd, carrying the left big mosquito
 * and the gun along. Each stage starts once, and the checks are independent, so several stages can
 * start in one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level8Change5BGAction : MonoBehaviour
{
    public GameObject gun;
    public float gunLeftVecX;
    public float gunNormalVecX;

    [Header("上下伸展")]
    public float FrameV;
    public GameObject backgroundV;
    public SpriteRenderer backgroundSRV;
    public float SRVStart;
    public float SRVEnd;
    [Header("左右伸展")]
    public float FrameH;
    public GameObject backgroundH;
    public SpriteRenderer backgroundSRH;
    public float SRHStart;
    public float SRHEnd;
    public Vector3 BGHStart;
    public Vector3 BGHEnd;

    private bool isAction;
    private bool isHAction;
    private bool isVAction;

    public float unlcokGunFrame;
    private bool isUnlockGun;

    private void Update()
    {
        if (isAction)
        {
            if (!isVAction && LevelController.Instance.IsArriveFrame(FrameV))
            {
                isVAction = true;
                // Six lerp steps run at t = 0, 1/6 … 5/6; t never reaches 1 inside the loop, so
                // the end value is set after it.
                StartCoroutine(VAction(6));
            }
            if (!isUnlockGun && LevelController.Instance.IsArriveFrame(unlcokGunFrame))
            {
                isUnlockGun = true;
                Level8Controller.Instance.rabbit.rabbitType = Level8Rabbit.RabbitType.Gun;
            }
            if (!isHAction && LevelController.Instance.IsArriveFrame(FrameH))
            {
                isHAction = true;
                StartCoroutine(HAction(6));
            }
        }
    }

    public void StartChange5BGAction()
    {
        gameObject.SetActive(true);
        isAction = true;
    }

    IEnumerator VAction(float frameCount)
    {
        gun.transform.position = new Vector3(gunLeftVecX, gun.transform.position.y, 0);
        backgroundV.SetActive(true);
        for (int i = 0; i < frameCount; i++)
        {
            backgroundSRV.material.SetTextureOffset("_Mask", new Vector2(0, Mathf.Lerp(SRVStart, SRVEnd, i / frameCount)));
            yield return new WaitForSeconds(Time.deltaTime);
        }
        backgroundSRV.material.SetTextureOffset("_Mask", new Vector2(0, SRVEnd));
    }

    IEnumerator HAction(float frameCount)
    {
        backgroundV.SetActive(false);
        backgroundH.SetActive(true);
        // Offsets are taken before moving, so the mosquito and the gun keep their placement
        // relative to the background while it travels.
        Vector3 offVec = Level8Controller.Instance.leftBigMosquito.transform.position - backgroundH.transform.position;
        Vector3 offGunVec = gun.transform.position - backgroundH.transform.position;
        for (int i = 0; i < frameCount; i++)
        {
            backgroundSRH.material.SetTextureScale("_Mask", new Vector2(Mathf.Lerp(SRHStart, SRHEnd, i / frameCount), 0));
            backgroundH.transform.position = Vector3.Lerp(BGHStart, BGHEnd, i / frameCount);
            Level8Controller.Instance.leftBigMosquito.transform.position = backgroundH.transform.position + offVec;
            gun.transform.position = backgroundH.transform.position + offGunVec;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        backgroundSRH.material.SetTextureScale("_Mask", new Vector2(SRHEnd, 0));
        backgroundH.transform.position = BGHEnd;
        Level8Controller.Instance.leftBigMosquito.transform.position = BGHEnd + offVec;

        // The gun keeps its current y, gets z 0 and returns to its normal x.
        gun.transform.position = new Vector3(gunNormalVecX, gun.transform.position.y, 0);
    }
}
