/*
 * Final-scene canvas: shows the back button only if DataManager.isBackAboutPanel is set, which
 * UI_HomeCanvas.GotoFinal sets and UI_GameCanvas.GotoFinal clears; back shows the mask, then goes
 * Home through GotoSceneLoading.
 */
using UnityEngine;
using DRADELIX;

public class UI_FinalCanvas : MonoBehaviour {

    public GameObject backObj;

    public UI_BlackMaskPanel blackPanel;

    [Header("Quit")]
    public UI_QuitPanel quitPanel;

    void Start()
    {
        if (DataManager.Instance.isBackAboutPanel)
        {
            backObj.SetActive(true);
        }
        else
        {
            backObj.SetActive(false);
        }
    }

    public void ShowQuitPanel(string info)
    {
        quitPanel.ShowQuitPanel();
    }

    public void OnBackClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        blackPanel.Show(delegate
        {
            SceneController.Instance.GotoSceneLoading("Home");
        });
    }
}
