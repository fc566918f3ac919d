/*
 * Runs the shop for a single in-app purchase that unlocks levels. The buy and restore buttons
 * forward to NativePlugin. IAP_Unlock4To9Callback receives a product id string; on a match it
 * plays a sound, saves the unlock and switches to the purchased view. Show uses the same view when
 * DataManager already reports every level unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_ShopPanel : MonoBehaviour {

    public AudioSource audioSource;
    public AudioClip buySuccessClip;

    public GameObject buyFinishObj;
    public GameObject buyPromptObj;
    public GameObject pruchaseToUnlockObj;

    /// <summary>
    /// The callback compares incoming strings against this id, so it must match the id the store
    /// returns.
    /// </summary>
    public string IAPProductID_UnlockLevel4To9 = "unlock_level4to9";

    public void Show()
    {
        gameObject.SetActive(true);
        if (DataManager.Instance.IsUnlockAllLevel())
        {
            buyFinishObj.SetActive(true);
            buyPromptObj.SetActive(false);
            pruchaseToUnlockObj.SetActive(false);
        }
    }

    public void OnIAPUnlock4To9Click()
    {
        AudioController.Instance.ClickBtnSound.Play();
        NativePlugin.IAPBuy(IAPProductID_UnlockLevel4To9);
    }

    public void OnIAPRestoreClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        NativePlugin.IAPRestore();
    }

    public void IAP_Unlock4To9Callback(string info)
    {
        // Only an exact id match acts, and any other string is ignored.
        if(info == IAPProductID_UnlockLevel4To9)
        {
            audioSource.PlayOneShot(buySuccessClip);
            DataManager.Instance.SaveUnlockAllLevel();
            buyFinishObj.SetActive(true);
            buyPromptObj.SetActive(false);
            pruchaseToUnlockObj.SetActive(false);
        }
    }

}
