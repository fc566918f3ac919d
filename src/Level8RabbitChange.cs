/*
 * Animation event at the transition's center. Brings back the main rabbit and, in left mode, shows
 * it moving and hides the decorative copy.
 */
using UnityEngine;

public class Level8RabbitChange : MonoBehaviour
{
    public void EventCallbackRabbitCenter()
    {
        Level8Controller.Instance.rabbit.gameObject.SetActive(true);
        if (!Level8Controller.Instance.isRightRabbit)
        {
            Level8Controller.Instance.rabbit.ShowMoveRabbit();
            Level8Controller.Instance.HideDecorateRabbit();
        }
    }
}
