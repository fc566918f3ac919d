/*
 * Public callback, such as an animation event, that goes to the Home scene.
 */
using UnityEngine;
using DRADELIX;
public class FinalActionEventCallback : MonoBehaviour {
    public void EventCallbackFinalEnd()
    {
        SceneController.Instance.GotoScene("Home");
    }
}
