/*
 * Home-scene canvas singleton that chooses the opening panel from DataManager's return flags and
 * switches between menu, map, about and shop panels. Each switch follows the same order: play the
 * click sound, show the fade mask, and in its callback swap panels and hide the mask again, so the
 * swap happens while the mask is up. GotoFinal records where to come back to before leaving for
 * the Final scene.
 */
using UnityEngine;
using DRADELIX;

public class UI_HomeCanvas : MonoBehaviour {

    public static UI_HomeCanvas Instance;

    public UI_BlackMaskPanel backMask;

    [Header("Menu")]
    public UI_MenuPanel menuPanel;
    [Header("Shop")]
    public UI_ShopPanel shopPanel;
    public GameObject shopBtnObj;
    [Header("About")]
    public GameObject aboutusPanel;
    [Header("Map")]
    public UI_MapPanel mapPanel;
    public GameObject buyPromptObj;
    public GameObject pruchaseToUnlockObj;

    [Header("Quit")]
    public UI_QuitPanel quitPanel;

    void Awake()
    {
        // Caps rendering at 24 frames per second for the whole app from here on.
        Application.targetFrameRate = 24;
        Instance = this;
    }

    void Start()
    {
        // Map first, then about, else menu; GotoFinal clears isBackDiscMap and sets
        // isBackAboutPanel, so returning from Final opens the about panel.
        if (DataManager.Instance.isBackDiscMap)
        {
            mapPanel.gameObject.SetActive(true);
        }
        else if (DataManager.Instance.isBackAboutPanel)
        {
            aboutusPanel.SetActive(true);
        }
        else
        {
            showMenuPanel();
        }
        //如果解锁所有关卡 隐藏按钮 隐藏弹窗
        if (DataManager.Instance.IsUnlockAllLevel())
        {
            buyPromptObj.SetActive(false);
            pruchaseToUnlockObj.SetActive(false);
        }
        // Runs last, after the starting panel has been chosen.
        backMask.Hide();
    }

    public void ShowQuitPanel(string info)
    {
        quitPanel.ShowQuitPanel();
    }

    public void OnClosePanelClick(GameObject closePanel)
    {
        AudioController.Instance.ClickBtnSound.Play();
        this.backMask.Show(
                //归还菜单
                delegate
                {
                    // Deactivates whichever panel the button passed in, then restores the menu.
                    closePanel.SetActive(false);
                    showMenuPanel();
                    backMask.Hide();
                })
            ;
    }

    void closeMenuPanel()
    {
        menuPanel.HideMenuPanel();
    }
    void showMenuPanel()
    {
        menuPanel.ShowMenuPanel();
    }

    public void OnOpenMapClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        // Cleared so map items set unlock and New states directly instead of animating them.
        DataManager.Instance.isBackDiscMapByAction = false;
        this.backMask.Show(
                //去往map
                delegate
                {
                    mapPanel.gameObject.SetActive(true);
                    closeMenuPanel();
                    backMask.Hide();
                }
            );
    }

    public void OnOpenAboutusClick()
    {
        Debug.Log("about us ...");
        AudioController.Instance.ClickBtnSound.Play();
        this.backMask.Show(
                delegate
                {
                    aboutusPanel.SetActive(true);
                    closeMenuPanel();
                    backMask.Hide();
                }
            );
    }

    public void OnOpenShopClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        this.backMask.Show(
                delegate
                {
                    shopPanel.Show();
                    closeMenuPanel();
                    backMask.Hide();
                }
            );
    }

    public void OnGoToShopClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        this.backMask.Show(
            delegate
            {
                shopPanel.Show();
                // Opened from the map, so the map rather than the menu is closed.
                mapPanel.gameObject.SetActive(false);
                backMask.Hide();
            }
        );
    }

    public void OnOpenAchievementClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        // No panel opens here; only NativePlugin.ShowComment is called.
        NativePlugin.ShowComment();
    }

    public void GotoFinal()
    {
        DataManager.Instance.isBackAboutPanel = true;
        DataManager.Instance.isBackDiscMap = false;
        this.backMask.Show(
                delegate
                {
                    SceneController.Instance.GotoScene("Final");
                }
            );
    }
}
