/*
 * Runs the in-level pause menu. Showing it sets Time.timeScale to 0 and pauses the disc sound.
 * Every button resets the time scale to 1 before doing anything else. Tutorial loads the current
 * scene name with "T" appended, replay reloads the current scene, and quit records return data for
 * the map before loading Home. Cancel resumes the disc sound and hides the panel.
 */
using UnityEngine;
using DRADELIX;
using UnityEngine.UI;

public class UI_PausePanel : MonoBehaviour
{
    public Button tutcrialBtnEN;
    public Button tutcrialBtnCN;
    public void ShowPausePanel()
    {
        gameObject.SetActive(true);
        // Both tutorial buttons are clickable only when LevelController reports that a teaching
        // level exists.
        tutcrialBtnEN.interactable = LevelController.Instance.isHaveTeachLevel;
        tutcrialBtnCN.interactable = LevelController.Instance.isHaveTeachLevel;
        Time.timeScale = 0;
        LevelController.Instance.PauseDiscSound();
    }

    public void OnTutcrialClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        Time.timeScale = 1;
        UI_GameCanvas.Instance.backMask.Show(() =>
        {
            // For example, "Level_3_E" loads "Level_3_ET".
            SceneController.Instance.GotoSceneLoading(SceneController.Instance.GetCurrentSceneName() + "T");
        });

    }

    public void OnReplayClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        Time.timeScale = 1;
        UI_GameCanvas.Instance.backMask.Show(() =>
        {
            SceneController.Instance.GotoSceneLoading(SceneController.Instance.GetCurrentSceneName());
        });
    }

    public void OnQuitClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        Time.timeScale = 1;
        UI_GameCanvas.Instance.backMask.Show(() =>
        {
            DataManager.Instance.isBackDiscMap = true;
            // This is false here, whereas the results screen's home button sets it to true.
            DataManager.Instance.isBackDiscMapByAction = false;
            DataManager.Instance.backDiscMapFromLevelName = SceneController.Instance.GetCurrentSceneName();
            SceneController.Instance.GotoSceneLoading("Home");
        });
    }

    public void OnCancelClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        Time.timeScale = 1;
        LevelController.Instance.ContinueDiscSound();
        gameObject.SetActive(false);
    }
}
