/*
 * Tests of the interstitial ads, each driving the game through the Play harness. A Range round is
 * played to its end screen, then the ad log, adsManager's shown count and AdMob's ready flag are
 * checked. A WebAnswer serves the ad timing as interval]decay rate]cap], which is read at
 * start-up, and without one the defaults hold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests {
    static adsManager Ads => Play.Get<adsManager>("adsManager");
    /// <summary>
    /// Counts ads by their log line, so this total keeps growing across rounds, while totalAdsShown
    /// can fall back to 0.
    /// </summary>
    static int Shown(Play play) => play.Log.Count(l => l == "Ad: interstitial shown");

    static Play Menu() => new Play(false, ("User", "Bob"), ("CurrentMap", 0)).Run("tap PlayGame");

    /// <summary>A Range round from the play-game screen, left without a shot until its end screen.</summary>
    static Play PlayRound(Play play) => play.Run("wait 1", "tap MapDisplay", "wait 64");

    [Fact]
    public void ARoundsEndShowsTheLoadedInterstitialAndTheNextRoundAsksForAnother() {
        var play = PlayRound(Menu());
        Assert.Equal((1, 1, false), (Shown(play), Ads.totalAdsShown, AdMob.isInterstitalReady()));
        play.Run("tap Menu", "wait 1", "tap MapDisplay", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(AdMob.isInterstitalReady());
    }

    [Fact]
    public void TheCapHoldsAnAdBackUntilTheCountDecays() {
        // With a cap of one, the second round's ad is held back, and only the third round, after
        // the count has decayed, shows one.
        using var settings = new WebAnswer("30]100]1]");
        var play = PlayRound(Menu());
        Assert.Equal(1, Shown(play));
        PlayRound(play.Run("tap Menu"));
        Assert.Equal((1, 0, true), (Shown(play), Ads.totalAdsShown, AdMob.isInterstitalReady()));
        PlayRound(play.Run("tap Menu"));
        Assert.Equal(2, Shown(play));
    }

    [Fact]
    public void TheTimingComesFromTheSettingsAddress() {
        using var settings = new WebAnswer("30]100]5]");
        new Play(false, ("User", "Bob"));
        Assert.Contains("/adTiming.txt", settings.Paths);
        Assert.Equal((30, 100, 5), (Ads.interstitalTimeInterval, Ads.decreaseRate, Ads.maxAds));
    }

    [Fact]
    public void WithNoSettingsTheDefaultsStayAndTheGameGoesOn() {
        var play = new Play(false, ("User", "Bob")).Run("tap PlayGame");
        Assert.Equal((45, 225, 8), (Ads.interstitalTimeInterval, Ads.decreaseRate, Ads.maxAds));
        Assert.Equal("PlayGame", MainMenu.CurrentLocation);
    }
}
