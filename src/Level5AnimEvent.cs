/*
 * Forwards EventCallbackFinish to Level5Controller.ShowGameover.
 */
using UnityEngine;

public class Level5AnimEvent : MonoBehaviour {
	public void EventCallbackFinish(){
		Level5Controller.Instance.ShowGameover ();
	}
}
