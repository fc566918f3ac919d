/*
 * Public callback that goes to the scene named by startSceneName.
 */
using UnityEngine;
using DRADELIX;

public class UI_Logo : MonoBehaviour {

    public string startSceneName;

	public void EventCallStartScene()
    {
        SceneController.Instance.GotoScene(startSceneName);
    }
}
