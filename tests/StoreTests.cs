/*
 * Tests for the store and ads: diamond spending, in-app purchases and the ad networks chosen by
 * remote settings. Each test either starts plainly or starts through startWithRemote, which feeds
 * a settings JSON before launch. Tests then drive the game with typed commands through Run and
 * Printed, and inspect the shared singletons for diamonds, unlocks, the no-ads flag and the music
 * mute state. Purchases are declined unless StoreStandIn.ApproveNextPurchaseForTest is called from
 * test code first, and approval covers only the next purchase. Calling Start again relaunches the
 * game, so the tests can check what carries across a launch.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    private static AdsManager Ads => Singleton<AdsManager>.Instance;

    /// <summary>
    /// Every ad test starts this way, so the settings are in place before launch and the checks run
    /// after three seconds of game time.
    /// </summary>
    private void startWithRemote(string i_Json)
    {
        UseRemoteSettings(i_Json);
        Start();
        Run("wait 3");
    }

    /// <summary>The reward's source and whether the music was muted while it was given.</summary>
    private static string rewardVideo()
    {
        string reward = "none";
        // The callback must run before ShowRewardVideo returns; if it doesn't, the method returns
        // "none".
        Ads.ShowRewardVideo(i_Ad => reward = i_Ad + (Singleton<SoundManager>.Instance.MusicSource.mute ? " muted" : " loud"));
        return reward;
    }

    [Fact]
    public void StoreBuysAndAppliesTheChoiceAcrossALaunch()
    {
        Start();
        // 460 diamonds buy Fire, Neon and Gold for a total of 450, which leaves the 10 checked
        // below.
        Data.AddDiamonds(460, false, true);
        Run("click OpenStore", "click Balls/Fire", "click Lanes/Neon", "click CloseStore", "click OpenPins", "click Pins/Gold", "click ClosePins");
        Assert.Equal(10, Data.Diamonds);
        string look = "look: ball Fire, lane Neon, pins Gold, dots #FF00FFFF";
        Assert.Contains(look, Run("screen"));
        Run("tap 540 600");
        // The chosen look must survive a finished level, and then a relaunch once Start runs
        // again.
        Game.LevelComplete();
        Run("wait 3");
        Assert.Equal("GameB", Game.CurrentGame.name);
        Assert.Contains(look, Run("screen"));

        Start();
        Assert.Contains(look, Run("screen"));
        Assert.Contains("(Fire selected)", Run("click OpenStore", "screen"));
        // Choosing the already owned Classic ball swaps only the ball and charges nothing, so the
        // balance stays at 10.
        Assert.Contains("look: ball Classic, lane Neon", Run("click Balls/Classic", "screen"));
        Assert.Equal(10, Data.Diamonds);
    }

    [Fact]
    public void TooFewDiamondsFlashThePriceAndUnlockAllFreesEveryItem()
    {
        Start();
        Data.AddDiamonds(99, false, true);
        // 99 is one short of Fire's price of 100, so the click must fail and flash the price.
        Run("click OpenStore", "click Balls/Fire", "wait 0.1");
        Text price = Program.Find("Balls/Fire/PriceText/CostText").GetComponent<Text>();
        Assert.Equal("100", price.text);
        // Shortly after the click the price is tinted, with a low green channel; by 0.4 s it is
        // back to white.
        Assert.True(price.color.g < 0.5f);
        Run("wait 0.3");
        Assert.Equal(Color.white, price.color);
        Assert.Equal(99, Data.Diamonds);
        Assert.Contains("(Classic selected)  (Fire)", Run("screen"));

        // Approval covers only the next purchase, which here is unlock_all.
        StoreStandIn.ApproveNextPurchaseForTest();
        // After unlock_all, Galaxy and Ice are chosen without spending the 99 diamonds, and the
        // price label is hidden.
        Run("click unlock_all", "click CloseStore", "click OpenStore", "click Balls/Galaxy", "click Lanes/Ice");
        Assert.Equal(99, Data.Diamonds);
        Assert.False(price.gameObject.activeInHierarchy);
        Assert.Contains("look: ball Galaxy, lane Ice", Run("screen"));
    }

    [Fact]
    public void StoreButtonsAreDeclinedUntilPaidThenAddDiamondsAndTurnOff()
    {
        startWithRemote("{\"IsBannerEnabled\": true, \"IsInterstitialEnabled\": true, \"AppLovinVideosEnabled\": true}");
        Run("click OpenStore");
        int diamonds = 0;
        // Without approval each product is declined, and nothing is credited or unlocked; the
        // banner also stays up.
        foreach (string product in GameScene.k_ProductIds)
        {
            string log = Printed(() => Run("click " + product));
            Assert.Contains("OnPurchaseFailed - IsRestore: False, Reason: PaymentDeclined, Product Id: " + product, log);
        }
        Assert.Equal(0, Data.Diamonds);
        Assert.False(Data.IsAllUnlocked || Data.IsNoAds);
        Assert.NotNull(Ads.Banner);

        foreach (string product in GameScene.k_ProductIds)
        {
            // Each purchase needs its own approval.
            StoreStandIn.ApproveNextPurchaseForTest();
            Assert.Contains("Purchase Complete-" + product, Printed(() => Run("click " + product)));
            // A product such as 500_diamonds adds the number before the first underscore, 500.
            // unlock_all and no_ads_iap add 0, and the diamond products add up to 1750.
            diamonds += product.EndsWith("_diamonds") ? int.Parse(product.Split('_')[0]) : 0;
            Assert.Equal(diamonds, Data.Diamonds);
        }
        Assert.Equal(1750, diamonds);
        Assert.True(Data.IsAllUnlocked && Data.IsNoAds);
        // Once bought, both one-time products are disabled, and the no-ads purchase removes the
        // banner and the interstitial.
        Assert.Contains("unlock_all can't be clicked now", Run("click unlock_all"));
        Assert.Contains("no_ads_iap can't be clicked now", Run("click no_ads_iap"));
        Assert.Null(Ads.Banner);
        Assert.Null(Ads.Interstitial);

        // After a relaunch the no-ads state holds, but rewarded videos still play, with music
        // muted while they run.
        Start();
        Run("wait 3", "click OpenStore");
        Assert.Contains("no_ads_iap can't be clicked now", Run("click no_ads_iap"));
        Assert.Null(Ads.Banner);
        Assert.Null(Ads.Interstitial);
        Assert.Equal("UnityAds muted", rewardVideo());
    }

    [Fact]
    public void TypedCommandsCannotMakeAPurchasePaid()
    {
        Start();
        // A typed call to the approval method must not approve anything, so the next purchase is
        // still declined as unpaid.
        string output = Printed("click OpenStore", "call UnityEngine.Purchasing.StoreStandIn ApproveNextPurchaseForTest", "click 500_diamonds");
        Assert.Contains("Store: purchase of 500_diamonds declined (unpaid)", output);
        foreach (string call in new[] { "IAPManager OnPurchaseComplete 150_diamonds", "Canvas ContinueGameUIWithDiamonds -500", "Balls/Fire SelectThis", "BowlingBall ChooseBall Galaxy", "AdsManager DestroyAds",
            "DataManager set_IsNoAds True", "DataManager SaveInt Diamonds 900", "DataManager SaveUnique Galaxy", "DataManager AddDiamonds 500", "DataManager TrySetStrikesHighScore" })
        {
            // None of these state-changing methods can be reached from a typed call.
            Assert.StartsWith("No method", Run("call " + call));
        }
        Assert.False(Data.LoadUnique("Galaxy"));
        Assert.Equal(0, Data.Diamonds);
        Assert.Equal("Classic", Data.GetString(eDataTypeString.CurrBallSelected));
        Assert.False(Data.IsAllUnlocked || Data.IsNoAds);
        Assert.Contains("State: StartScreen", Run("screen"));
    }

    [Fact]
    public void RemoteFlagsChooseTheAdNetworks()
    {
        // With every AppLovin flag set, no banner exists at start, and interstitials and rewarded
        // videos go through AppLovin.
        startWithRemote("{\"IsBannerEnabled\": true, \"IsInterstitialEnabled\": true, \"AppLovinBannerEnabled\": true, \"AppLovinInterstitialEnabled\": true, \"AppLovinVideosEnabled\": true}");
        Assert.Null(Ads.Banner);
        Assert.Contains("Ad: AppLovin interstitial shown", Printed(() => { Ads.ShowInterstitial(); Engine.Frame(); }));
        Assert.Equal("AppLovin muted", rewardVideo());
        // A banner load failure reported by the AppLovin listener makes another banner load in its
        // place.
        GameObject.Find("AppLovinEventsListener").SendMessage("onAppLovinEventReceived", "LOADBANNERFAILED");
        Engine.Frame();
        Assert.True(Ads.Banner.IsLoaded());
        Run("click CrossPromotion");
        Assert.True(Ads.CrossPromotionAd.activeSelf);

        // Without the AppLovin flags the banner and interstitial come from AdMob. With Unity Ads
        // videos turned off, rewarded videos come from AdMob too.
        startWithRemote("{\"IsBannerEnabled\": true, \"IsInterstitialEnabled\": true, \"UnityAdsVideosEnabled\": false}");
        Assert.True(Ads.Banner.IsLoaded());
        Assert.Contains("Ad: AdMob interstitial", Printed(() => { Ads.ShowInterstitial(); Engine.Frame(); }));
        Assert.StartsWith("AdMob-RewardVideo", rewardVideo());

        // With empty settings there is no banner or interstitial, rewarded videos fall back to
        // Unity Ads, and the music is unmuted afterwards.
        startWithRemote("{}");
        Assert.Null(Ads.Banner);
        Assert.Null(Ads.Interstitial);
        Assert.Equal("UnityAds muted", rewardVideo());
        Assert.False(Data.IsMusicMuted || Singleton<SoundManager>.Instance.MusicSource.mute);

        // On an iPhone the AdMob ads ask for the iOS ad units.
        StandIn.Platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("Ad: AdMob banner admob-banner-ios", Printed(() => startWithRemote("{\"IsBannerEnabled\": true, \"IsInterstitialEnabled\": true}")));
        Assert.Contains("Ad: AdMob interstitial admob-interstitial-ios", Printed(() => { Ads.ShowInterstitial(); Engine.Frame(); }));
    }

    [Fact]
    public void MusicIsMutedOnlyWhileAnAdShows()
    {
        startWithRemote("{\"IsInterstitialEnabled\": true, \"AppLovinVideosEnabled\": true}");
        // An interstitial shown first must not leave the music muted once the later reward video
        // ends.
        Ads.ShowInterstitial();
        Engine.Frame();
        Assert.Equal("AppLovin muted", rewardVideo());
        Assert.False(Data.IsMusicMuted || Singleton<SoundManager>.Instance.MusicSource.mute);

        // Music the player turned off in settings stays off after an ad, rather than being
        // restored.
        Run("click OpenSettings", "click MusicOn", "click CloseSettings");
        Assert.Equal("AppLovin muted", rewardVideo());
        Assert.True(Data.IsMusicMuted && Singleton<SoundManager>.Instance.MusicSource.mute);
    }
}
