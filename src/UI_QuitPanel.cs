/*
 * Shows a quit confirmation. Opening it sets the time scale to 0 and pauses the disc sound. Cancel
 * reverses both and hides the panel, and quit calls Application.Quit.
 */
using UnityEngine;
using DRADELIX;

public class UI_QuitPanel : MonoBehaviour
{

    public void OnQuitClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        Application.Quit();
    }

    public void OnCancelClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        gameObject.SetActive(false);
        Time.timeScale = 1;
        LevelController.Instance.ContinueDiscSound();
    }

    public void ShowQuitPanel()
    {
        gameObject.SetActive(true);
        Time.timeScale = 0;
        LevelController.Instance.PauseDiscSound();
    }

}
