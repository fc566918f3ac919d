/*
 * Animates the menu scene's bear and rabbits. ShowMenuPanel starts the bear, resumes
 * HomeController's idle, and repeatedly calls showRandomRabbit, first after 3 s and then every 10
 * s. Each call shows one random rabbit and gives the bear the eye sprite at the same index.
 * HideMenuPanel returns the animators to Idle, hides everything and cancels the repetition.
 * BearOpenEye and BearCloseEye toggle the bear's state and stop or resume the home idle to match.
 */
using UnityEngine;
using DRADELIX;
using UnityEngine.UI;

public class UI_MenuPanel : MonoBehaviour
{
    [Header("兔子")]
    public GameObject[] rabbitObjs;

    [Header("熊")]
    public Transform bearTF;
    public Animator bearAnim;
    public Animator bearEyeAnim;
    /// <summary>
    /// These sprites are indexed in parallel with rabbitObjs, so this array needs at least as many
    /// entries.
    /// </summary>
    public Sprite[] bearEyeSprites;
    public Image bearEyeImg;
    public GameObject bearOpenEye;

    [Header("声音")]
    public AudioSource audioSource;
    public AudioClip bearClip;

    #region 显示隐藏菜单界面

    public void ShowMenuPanel()
    {
        gameObject.SetActive(true);
        bearAnim.Play("Start");

        HomeController.Instance.ContinueIdle();

        InvokeRepeating("showRandomRabbit", 3, 10);
    }

    public void HideMenuPanel()
    {
        bearEyeAnim.Play("Idle");
        bearAnim.Play("Idle");

        for (int i = 0; i < rabbitObjs.Length; i++)
        {
            rabbitObjs[i].SetActive(false);
        }
        bearOpenEye.SetActive(false);
        // With no arguments, CancelInvoke stops every pending Invoke on this component, including
        // the repeating rabbit call.
        CancelInvoke();
        gameObject.SetActive(false);
    }

    #endregion

    #region 兔子出现

    private void showRandomRabbit()
    {
        bearEyeAnim.Play("Start");
        // Random.Range with integers excludes the upper bound, so chooseIndex is always a valid
        // rabbit index.
        int chooseIndex = Random.Range(0, rabbitObjs.Length);

        for (int i = 0; i < rabbitObjs.Length; i++)
        {
            if (i == chooseIndex)
            {
                rabbitObjs[i].SetActive(true);
                bearEyeImg.sprite = bearEyeSprites[i];
            }
            else
            {
                rabbitObjs[i].SetActive(false);
            }
        }

        // Resets the bear's scale and rotation each time a rabbit appears.
        bearTF.localScale = Vector3.one;
        bearTF.rotation = Quaternion.identity;
    }

    #endregion

    #region 睁开眼睛

    public void BearOpenEye()
    {
        bearAnim.Play("Idle");
        HomeController.Instance.StopIdle();
        audioSource.PlayOneShot(bearClip);
    }

    public void BearCloseEye()
    {
        bearAnim.Play("Start");
        bearEyeAnim.Play("Idle");
        HomeController.Instance.ContinueIdle();
    }

    #endregion

}
