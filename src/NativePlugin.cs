/*
 * Passes purchase, restore and review requests on to AppStore. Buy and restore both name the same
 * callback object and method, so one handler on ShopPanel serves both.
 */
using UnityEngine;

/// <summary>
/// 与手机商店的桥接：购买、恢复购买、打开评论页。商店的回调以UnitySendMessage发回商店面板
/// </summary>
public static class NativePlugin
{
    //接收商店回调的物体与方法
    public const string CallbackObjectName = "ShopPanel";
    public const string CallbackMethodName = "IAP_Unlock4To9Callback";

    public static void IAPBuy(string productId)
    {
        AppStore.Buy(productId, CallbackObjectName, CallbackMethodName);
    }

    public static void IAPRestore()
    {
        AppStore.Restore(CallbackObjectName, CallbackMethodName);
    }

    public static void ShowComment()
    {
        AppStore.ShowReviewPage();
    }
}
