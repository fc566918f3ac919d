/*
 * Animation event hook that tells the level's bear its pai animation finished.
 */
using UnityEngine;

public class Level4AnimEvent : MonoBehaviour
{

    #region 动画事件

    public void EventCallbackPaiFinish()
    {
        Level4Controller.Instance.bear.PaiFinish();
    }

    #endregion

}
