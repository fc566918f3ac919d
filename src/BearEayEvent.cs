/*
 * Public callbacks that forward to the home menu panel's BearOpenEye and BearCloseEye methods.
 */
using UnityEngine;

public class BearEayEvent : MonoBehaviour {
	public void EventBearOpenEyeCallback()
	{
        UI_HomeCanvas.Instance.menuPanel.BearOpenEye();
	}

	public void EventBearCloseEyeCallback()
	{
        UI_HomeCanvas.Instance.menuPanel.BearCloseEye();
	}
}
