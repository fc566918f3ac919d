/*
 * Hides the fade mask as soon as this canvas starts.
 */
using UnityEngine;

public class UI_LoadingCanvas : MonoBehaviour {
    public UI_BlackMaskPanel backMask;

    void Start()
    {
        this.backMask.Hide();
    }
}
