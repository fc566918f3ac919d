// Job 17: the shop of the Home scene. The app-store stand-in answers unpaid, so "buy to unlock" stays;
// only the test's own MarkBought makes it call back with the product.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    const string Product = "unlock_level4to9";
    // Level 4 is open by its score; a fast drag goes four items on, to it.
    const string ToLevel4 = "press 1000 375\nwait 0.02\nrelease 460 375\nwait 3\nclick Easy4\nwait 2";

    [Fact]
    public void UnpaidBuyAndRestoreFromMenuAndMapUnlockNothing()
    {
        var log = MapTests.Map(ToLevel4 + "\nclick MapShop\nwait 1\nclick ShopBuy\nclick ShopRestore\nclick ShopClose\nwait 1\n" +
                               "click AchievementButton\nclick ShopButton\nwait 1\nclick ShopBuy\nwait 1", ("Level_3_E", 0.9f));
        Assert.True(log.Has("SetActive NoInput4 false"));
        Assert.False(log.Has("Click Easy4"));
        Assert.Equal(2, log.Count("AppStore buy " + Product + ": not paid"));
        Assert.True(log.Has("AppStore restore: nothing paid") && log.Has("AppStore review page opens"));
        Assert.False(log.Has("PlayOneShot buySuccess"));
        Assert.Equal(-1, PlayerPrefs.GetInt("KEY_UNLOCK_ALL_LEVEL", -1));
        Assert.True(new[] { "ShopBuyPrompt", "ShopBuy" }.All(Play.Active) && !Play.Active("ShopBuyFinish"));
    }

    [Fact]
    public void APaidPurchaseIsSavedAndItsPromptsHideOnTheNextHomeStart()
    {
        Play.Run("wait 3\nclick ShopButton\nwait 1");
        AppStore.MarkBought(Product);
        Player.Script(new[] { "click ShopBuy", "click ShopClose", "wait 1", "click MapButton", "wait 1" });
        var log = Engine.log.ToArray();
        Assert.True(log.Has("PlayOneShot buySuccess") && log.Has("SetActive ShopBuyFinish true") && log.Has("SetActive ShopBuy false"));
        Assert.Equal(1, PlayerPrefs.GetInt("KEY_UNLOCK_ALL_LEVEL", -1));
        // The map's prompt is hidden only when Home starts again.
        Assert.True(Play.Active("MapBuyPrompt") && Play.Active("MapShop"));
        PlayerPrefs.SetFloat("KEY_SCORE_Level_3_E", 0.9f);
        log = Play.Run("wait 3\nclick MapButton\nwait 1\n" + ToLevel4, keepPrefs: true);
        Assert.False(Play.Active("MapBuyPrompt") || Play.Active("MapShop"));
        Assert.True(log.Has("Click Easy4") && log.Has("Level_4_ET"));
        Play.Run("wait 3\nclick ShopButton\nwait 1", keepPrefs: true);
        Assert.True(Play.Active("ShopBuyFinish") && !Play.Active("ShopBuy"));
    }
}
