/*
 * Drives ADManager, PayManager and the Demo scene through the Play helpers and the PlayerLoop
 * stub, and checks results through the "[activity] …" and "[toast] …" lines in the captured
 * output, the PlayerPrefs values and the scene objects. Ad reads the static ADManager._instance at
 * each use, so it follows whichever manager the last boot left. Recorder keeps every ADCallback
 * call as a string in arrival order, so tests can compare exact sequences. UnityMainActivity.paid
 * is static, so the pay test restores it in a finally block.
 */
using System.Collections.Generic;
using com.game.common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Ads and billing, through ADManager, PayManager and Demo as the host makes them.</summary>
public class AdTests
{
    class Recorder : ADCallback
    {
        public readonly List<string> calls = new List<string>();
        public void onVideoComplete(int index) => calls.Add("complete " + index);
        public void onVideoFailed(int index) => calls.Add("failed " + index);
        public void onVideoClose(int index) => calls.Add("close " + index);
        public void onVideoShow(int index) => calls.Add("show " + index);
    }

    static ADManager Ad => ADManager._instance;

    /// <summary>
    /// The action runs under Play.Output, and Play.Count is given that output and the showInsert
    /// activity line.
    /// </summary>
    static int Inserts(System.Action action) => Play.Count(Play.Output(action), "[activity] showInsert");

    [Fact]
    public void AdManager_OneInstanceSurvivesSceneLoads_AndShowsTheBannerEvery15s()
    {
        string output = Play.Boot("Demo");
        ADManager ad = Ad;
        Assert.Equal(3, ad.ggtype);
        Assert.Contains("[activity] showBanner", output);
        // Only the banner lines written during the 15 s wait are counted here, not those from the
        // boot.
        Assert.Equal(1, Play.Count(Play.Run("wait 15"), "[activity] showBanner"));

        UnityEngine.SceneManagement.SceneManager.LoadScene("1");
        ADManager duplicate = new GameObject("ADManager").AddComponent<ADManager>();
        // The wait lets a frame run, and the assertions below expect the scene swap to have
        // happened and the second manager to be destroyed by then.
        Play.Run("wait 0.1");
        Assert.Equal("1", Play.Scene);
        Assert.True(ad);
        Assert.Same(ad, Ad);
        Assert.False(duplicate);
    }

    [Theory]
    [InlineData("1", 60)]
    [InlineData("2", 20)]
    [InlineData("3", 1)]
    public void Interstitial_IsRefusedInsideTheStrategysInterval(string ggtype, float seconds)
    {
        Play.Boot("GridCreation", locale: "CN", ggtype: ggtype);
        Assert.Equal(1, Inserts(() => { Ad.showInsert(); Ad.showInsert(); }));
        // For strategy "2" this waits 19.8 s, still inside the 20 s interval, and the next 0.3 s
        // brings the total to 20.1 s, past it.
        Play.Run("wait " + (seconds - 0.2f));
        Assert.Equal(0, Inserts(Ad.showInsert));
        Play.Run("wait 0.3");
        Assert.Equal(1, Inserts(Ad.showInsert));
    }

    [Theory]
    [InlineData("EN", "3", 1)]
    [InlineData("CN", "0", 0)]
    public void NoAds_WithPayNoadOrStrategy0_AndTheRewardAtOnce(string locale, string ggtype, int noad)
    {
        Play.Boot("GridCreation", locale: locale, ggtype: ggtype);
        PlayerPrefs.SetInt("pay_noad", noad);
        int rewards = 0;
        string output = Play.Output(() =>
        {
            Ad.showInsert();
            Ad.showBanner();
            Ad.showVideo(() => rewards++);
        });
        // Any "[activity] show" line fails the test, so this checks the insert, banner and video
        // calls together.
        Assert.DoesNotContain("[activity] show", output);
        Assert.Equal(1, rewards);
    }

    [Theory]
    [InlineData("EN", 1)]
    [InlineData("CN", 0)]
    public void AutomaticInterstitial_OnlyOverseas_AtTheInspectorsInterval(string locale, int expected)
    {
        Play.Boot("GridCreation", locale: locale);
        Ad.hasInsert_Seconds_time = 10;
        Assert.Equal(expected, Play.Count(Play.Run("wait 10.5"), "[activity] showInsert"));
    }

    [Fact]
    public void SetTimeOut_FiresEachActionOnce_TwoDueInTheSameFrameTogether()
    {
        Play.Boot("GridCreation");
        int a = 0, b = 0;
        Ad.setTimeOut(() => a++, 0.5f);
        Ad.setTimeOut(() => b++, 0.5f);
        // Frames run one at a time so that b is checked in the very frame where a first fires.
        while (a == 0)
        {
            PlayerLoop.Step();
        }
        Assert.Equal(1, b);
        Play.Run("wait 1");
        Assert.Equal((1, 1), (a, b));

        System.Action again = null;
        // a is 1 here, and again is registered twice. It ends at 4 only if the two registrations
        // of the same delegate fire as one, going 1→2→3→4. Two separate firings would take it to
        // 5.
        again = () => { if (++a < 4) Ad.setTimeOut(again, 0.5f); };
        Ad.setTimeOut(again, 0.5f);
        Ad.setTimeOut(again, 0.5f);
        Play.Run("wait 2");
        Assert.Equal(4, a);
    }

    [Fact]
    public void CleanData_ClearsThePrefsOnAwake()
    {
        Play.Boot("GridCreation");
        PlayerPrefs.SetInt("level", 4);
        // Build runs Awake only after the builder returns, so cleanData is already true when
        // ADManager wakes.
        PlayerLoop.Build(() => new GameObject("ADManager").AddComponent<ADManager>().cleanData = true);
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void RewardedVideo_RewardsThroughTheActionOrTheCallback_WithToasts()
    {
        Play.Boot("GridCreation");
        int rewards = 0;
        string output = Play.Output(() => Ad.showVideo(() => rewards++));
        Assert.Equal(1, rewards);
        Assert.Contains("[toast] Watch the full video for a reward", output);
        Assert.Contains("[toast] Reward for success", output);

        var recorder = new Recorder();
        Ad.showVideo(recorder, 7);
        Assert.Equal(new[] { "show 7", "complete 7" }, recorder.calls);
        // The callback request must not run the earlier action again, so the count stays at 1.
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void FailedOrClosedVideo_ReachesOnlyTheCurrentRequestsCallbacks()
    {
        Play.Boot("GridCreation");
        var recorder = new Recorder();
        int failures = 0;
        Ad.showVideo(recorder, 1);
        Ad.showVideo(() => { }, () => failures++);
        Assert.Contains("[toast] No advertising for the time being", Play.Output(Ad.onVideoFailed));
        Assert.Equal(1, failures);
        // The failure goes only to the most recent request: the action's failure callback runs,
        // and recorder 1 gets nothing.
        Assert.DoesNotContain("failed 1", recorder.calls);

        Ad.showVideo(recorder, 2);
        Ad.onVideoClose();
        Assert.Equal(1, failures);
        Assert.Contains("close 2", recorder.calls);
    }

    [Fact]
    public void ExitMorePrivacyGameCenter_CallTheActivity_AndRunTheCallbacks()
    {
        Play.Boot("GridCreation");
        bool exited = false, entered = false;
        Ad.registerExitCb(() => exited = true);
        Assert.Contains("[activity] exitGame", Play.Output(Ad.exitGame));
        Assert.Contains("[activity] enterVivoGameCenter", Play.Output(() => Ad.enterVivoGameCenter(() => entered = true)));
        Assert.True(exited && entered);
        Assert.Contains("[activity] more", Play.Output(Ad.more));
        Assert.Contains("[activity] yszc", Play.Output(Ad.yszc));
    }

    [Fact]
    public void AdHelpers_ADGGTypeHidesWithStrategy0_InertEnableAsksAfterStartAdtimeEnables()
    {
        Play.Boot("Demo", locale: "CN", ggtype: "0");
        Assert.False(Play.Find("UI").transform.Find("Menu").gameObject.activeInHierarchy);

        Play.Boot("Demo");
        GameObject menu = Play.Find("Menu");
        Ad.startAdtime = int.MaxValue;
        // Deactivating and reactivating Menu runs OnEnable again through the stub's SetActive.
        // With startAdtime at int.MaxValue, no insert is shown.
        Assert.Equal(0, Inserts(() => { menu.SetActive(false); menu.SetActive(true); }));
        Ad.startAdtime = 0;
        Assert.Equal(1, Inserts(() => { menu.SetActive(false); menu.SetActive(true); }));
        Play.Run("wait 0.1");
        Assert.True(menu.activeInHierarchy);
    }

    [Fact]
    public void Demo_AWatchedVideoAddsAnItem_AndTheMenuHidesAt2sAndReturnsAt4s()
    {
        Play.Boot("Demo");
        Text goods = Play.Find("GoodNum").GetComponent<Text>();
        Assert.Equal("0", goods.text);
        Play.Run("click showVideo");
        Assert.Equal("1", goods.text);
        // The count is stored under the key spelled "gooditme".
        Assert.Equal(1, PlayerPrefs.GetInt("gooditme"));

        Play.Run("wait 2");
        Assert.Null(Play.Find("Menu"));
        Play.Run("wait 2");
        Assert.NotNull(Play.Find("Menu"));
    }

    [Fact]
    public void Pay_UnpaidGrantsNothing_PaidOneItem_LateOrderGoesToTheRegisteredCallback()
    {
        Play.Boot("Demo");
        Text goods = Play.Find("GoodNum").GetComponent<Text>();
        bool failed = false;
        PayManager._instance.pay(5, 1, "x", null, () => failed = true);
        Assert.True(failed);
        Play.Run("click pay 1");
        Assert.Equal("0", goods.text);

        UnityMainActivity.paid = true;
        try
        {
            Play.Run("click pay 1");
            Assert.Equal("1", goods.text);
            PayManager._instance.onPaySuccess("2");
            Assert.Equal("2", goods.text);
        }
        finally
        {
            // paid is static and would otherwise leak into later tests.
            UnityMainActivity.paid = false;
        }
    }
}
