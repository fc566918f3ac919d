/*
 * Public callback, such as an animation event, that deactivates this GameObject.
 */
using UnityEngine;

public class RabbitEvent : MonoBehaviour {
    public void EventRabbitHideCallback()
    {
        gameObject.SetActive(false);
    }
}
