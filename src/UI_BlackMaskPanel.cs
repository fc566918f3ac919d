/*
 * Show and Hide play the Animator's Show or Hide state and store a callback that runs only when
 * ShowEventCall or HideEventCall is invoked, such as from an animation event.
 */
using UnityEngine;

public class UI_BlackMaskPanel : MonoBehaviour {
	public Animator anim;

    public delegate void ShowFinishCallBack();
    public delegate void HideFinishCallBack();

    private ShowFinishCallBack showCallBack;
    private HideFinishCallBack hideCallBack;

    public void ShowEventCall()
    {
        if (showCallBack != null)
            showCallBack();
    }
    public void HideEventCall()
    {
        if (hideCallBack != null)
            hideCallBack();
    }

    /// <summary>
    /// Calling without a callback clears the stored one.
    /// </summary>
    public void Show(ShowFinishCallBack action = null)
    {
        anim.Play("Show");
        this.showCallBack = action;
    }

    public void Hide(HideFinishCallBack action = null)
    {
        anim.Play("Hide");
        this.hideCallBack = action;
    }
}
