/*
 * Animation event hook that asks the controller to play the latest mark's smoke.
 */
using UnityEngine;

public class Level8Hurt : MonoBehaviour
{
    public void EventCallbackHurtEnd()
    {
        Level8Controller.Instance.Smoke();
    }
}
