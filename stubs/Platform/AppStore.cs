// Stand-in for the phone's app store, the native side of NativePlugin. No purchase is ever paid
// here: a buy or restore answers "not paid" and unlocks nothing. Only a test's own call to
// MarkBought makes the store hold a product; then it answers as the native side would, by
// UnitySendMessage to the receiver object.
using System.Collections.Generic;
using UnityEngine;

public static class AppStore
{
    internal static HashSet<string> bought = new HashSet<string>();

    /// <summary>For tests only: the player has paid for the product.</summary>
    public static void MarkBought(string productId) => bought.Add(productId);

    public static void Buy(string productId, string receiver, string method)
    {
        Engine.Log("AppStore buy " + productId + ": " + (bought.Contains(productId) ? "paid" : "not paid"));
        if (bought.Contains(productId)) UnitySendMessage(receiver, method, productId);
    }

    public static void Restore(string receiver, string method)
    {
        Engine.Log("AppStore restore: " + (bought.Count > 0 ? string.Join(",", bought) : "nothing paid"));
        foreach (var productId in bought) UnitySendMessage(receiver, method, productId);
    }

    public static void ShowReviewPage() => Engine.Log("AppStore review page opens");

    static void UnitySendMessage(string objectName, string method, string message) =>
        GameObject.Find(objectName)?.SendMessage(method, message);
}
