/*
 * Destroys its own object when an animation event reports the end.
 */
using UnityEngine;

public class Level8Dead : MonoBehaviour
{
    public void EventCallbackDeadEnd()
    {
        Destroy(gameObject);
    }
}
