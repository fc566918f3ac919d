/*
 * Game-scene canvas singleton that picks the teaching or game panel at start from
 * LevelController.isTeachingScene, and wraps the result screen and the move to the Final scene in
 * the fade mask: each change runs in the mask's Show callback, and the result path hides the mask
 * again afterwards.
 */
using UnityEngine;
using DRADELIX;

public class UI_GameCanvas : MonoBehaviour {

    public static UI_GameCanvas Instance;

    public UI_OverPanel overPanel;
    public UI_TeachingPanel teachingPanel;
    public UI_PausePanel pausePanel;
    public UI_GamePanel gamePanel;
    public UI_BlackMaskPanel backMask;

    public UI_QuitPanel quitPanel;

    /// <summary>
    /// Set in Awake so other components' Start, such as UI_GamePanel's, can reach it.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (LevelController.Instance.isTeachingScene)
        {
            teachingPanel.ShowTeachingPanel();
        }
        else
        {
            gamePanel.ShowGamePanel();
        }
    }

    public void ShowQuitPanel(string info)
    {
        quitPanel.ShowQuitPanel();
    }

    public void ShowOver(float score)
    {
        this.backMask.Show(
                delegate
                {
                    // This guard stops a repeated ShowOver from reopening the result panel; the
                    // fade is removed either way.
                    if (!overPanel.gameObject.activeSelf)
                    {
                        overPanel.ShowOverPanel(score);
                    }
                    backMask.Hide();
                }
            );
    }

    public void GotoFinal()
    {
        // Cleared so UI_FinalCanvas hides its back button on arrival.
        DataManager.Instance.isBackAboutPanel = false;
        this.backMask.Show(
                delegate
                {
                    SceneController.Instance.GotoScene("Final");
                }
            );
    }
}
