/*
 * Click handler: plays the click sound, then hands off to UI_HomeCanvas.GotoFinal.
 */
using UnityEngine;
using DRADELIX;
public class UI_AboutusPanel : MonoBehaviour {
    public void OnAboutClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        UI_HomeCanvas.Instance.GotoFinal();
    }
}
