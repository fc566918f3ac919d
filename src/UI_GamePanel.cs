/*
 * Hides the fade mask on its first Start, which needs the panel active, for example via
 * ShowGamePanel, and opens the pause panel on click.
 */
using UnityEngine;
using DRADELIX;

public class UI_GamePanel : MonoBehaviour {

    void Start()
    {
        UI_GameCanvas.Instance.backMask.Hide();
    }

    public void OnPauseClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        UI_GameCanvas.Instance.pausePanel.ShowPausePanel();
    }
    public void ShowGamePanel()
    {
        this.gameObject.SetActive(true);
    }
}
