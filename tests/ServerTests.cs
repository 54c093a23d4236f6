using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Redeem codes and remote config against the server stand-in on loopback, analytics
/// through the SDK stand-ins, the Android helpers, and AppConfig's and TDProxy's rules.
/// </summary>
public class ServerTests : GameTest
{
	/// <summary>
	/// The canned server answers: GIFT200 is accepted, "ab" is accepted by the server but refused
	/// on the client for length, BOMB5 answers the v2 query, and the ios and android lines set
	/// per-platform flags.
	/// </summary>
	static readonly string[] Lines = { "redeem GIFT200", "redeem ab", "v2 BOMB5 5", "ios redeem=false", "ios umeng=true", "android ad=true" };
	/// <summary>
	/// Stays null when no server was started; Dispose stops it only if set.
	/// </summary>
	GameServer server;

	public ServerTests()
	{
		// Starts from an unloaded AppConfig and an uninitialised TalkinDataStarter, whatever ran
		// before.
		Reset();
	}

	public override void Dispose()
	{
		if (server != null) server.Stop();
		// Restores the platform that the constructor's Reset and most tests assume, since
		// AppConfig defaults depend on it.
		Application.platform = RuntimePlatform.WindowsPlayer;
		Reset();
		base.Dispose();
	}

	// AppConfig and TalkinDataStarter keep their state in private statics with no way to clear it.
	static void Reset()
	{
		ForgetConfig();
		// With inited false again, the next TalkinDataStarter starts the SDKs. A second starter in
		// the same test does not start them a second time.
		typeof(TalkinDataStarter).GetField("inited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	// Points the clients at the loopback stand-in (started unless serve is false) before anything dials.
	void Serve(bool serve = true)
	{
		AppConfig.Get().InitWithString("server=127.0.0.1");
		// Two ports are passed. The started server stays in the field so Dispose can stop it.
		if (serve) server = GameServer.Start(9981, 9982, Lines);
	}

	// Runs frames until the answer is in, for at most 5 s of real time.
	static void Until(Func<bool> done)
	{
		// A timeout does not fail by itself; the assertions that follow catch an answer that never
		// came.
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.ElapsedMilliseconds < 5000) Host.Frame();
	}

	// A code typed into the redeem panel that the settings' redeem button opens.
	static RedeemUser Redeem(string code)
	{
		OpenSettings();
		Host.Click(Play.Find("redeemButton"));
		// Gives the redeem panel 0.3 s of game time before it is looked up.
		Host.Run(0.3f);
		// Single throws unless exactly one RedeemUser exists.
		RedeemUser user = All<RedeemUser>().Single();
		user.input.text = code;
		Host.Send(user.gameObject, "StartQuery");
		// Either panel ends the wait, so success and failure both return here.
		Until(() => user.finishPanel.activeSelf || user.failedPanel.activeSelf);
		return user;
	}

	static bool Flag(string key)
	{
		// An unknown key makes GetProperty return null and throws; a non-bool property fails the
		// cast.
		return (bool)typeof(AppConfig).GetProperty(key).GetValue(AppConfig.Get());
	}

	[Fact]
	public void RedeemCodeAddsGemsAndBombsOnce()
	{
		Serve();
		// The surrounding spaces show the code is trimmed before it is sent.
		RedeemUser user = Redeem(" GIFT200 ");
		AppModel model = AppModel.Get();
		Assert.True(user.finishPanel.activeSelf);
		Assert.False(user.loadingPanel.activeSelf || user.redeemButton.activeSelf || user.gameObject.activeSelf);
		// Gems go from 100 to 300, slot 1 of propCounts becomes 6, and useRedeem is set.
		Assert.Equal(new object[] { 300, 6, true }, new object[] { model.gems, model.propCounts[1], model.useRedeem });
		// The flag must also reach the saved model file, not just memory.
		Assert.Contains("\"useRedeem\":true", File.ReadAllText(Application.persistentDataPath + "/model.data"));
		Assert.Empty(Errors());
	}

	[Theory]
	[InlineData("ab", true)]	// too short, though the server would take it
	[InlineData("NOPE", true)]	// refused
	[InlineData("GIFT200", false)]	// no server
	public void RedeemFailsOnShortInputRefusedCodeOrNoServer(string code, bool serve)
	{
		Serve(serve);
		RedeemUser user = Redeem(code);
		Assert.True(user.failedPanel.activeSelf);
		Assert.False(user.finishPanel.activeSelf || user.loadingPanel.activeSelf);
		Assert.True(user.redeemButton.activeSelf && user.gameObject.activeSelf);
		// Gems stay at 100, the starting value, whatever the cause of failure.
		Assert.Equal(100, AppModel.Get().gems);
		Assert.Empty(Errors());
	}

	[Fact]
	public void RedeemV2AddsTheAnsweredCount()
	{
		Serve();
		RedeemV2 v2 = new GameObject("v2").AddComponent<RedeemV2>();
		Host.Frame();
		v2.StartQuery("BOMB5");
		// RedeemV2 has no panels, so the wait watches gems leave 100.
		Until(() => AppModel.Get().gems != 100);
		// 100 becomes 300 gems and slot 1 reaches 8.
		Assert.Equal(new[] { 300, 8 }, new[] { AppModel.Get().gems, AppModel.Get().propCounts[1] });
		Assert.Empty(Errors());
	}

	[Fact]
	public void FetchedConfigIsSavedAndDrivesRedeemButtonAndUmeng()
	{
		Serve();
		new GameObject("config").AddComponent<ConfigUser>();
		// Waits until the fetched config has arrived and turned umeng on.
		Until(() => AppConfig.Get().umeng);
		server.Stop();
		server = null;
		Reset();	// the next start, with the server down, reads the saved config
		SettingsController settings = OpenSettings();
		TDProxy.OnUse("bomb", 1);
		// The redeem button is hidden and Umeng gets the use event, so the saved config alone
		// drove both.
		Assert.False(settings.redeemButton.activeSelf);
		Assert.Contains("GA.Use(bomb,1,50)", Umeng.Analytics.Calls);
		Assert.Empty(Errors());
	}

	// The splash loads the saved config, then asks the server for its platform's lines.
	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, true, false)]
	[InlineData(RuntimePlatform.Android, false, true)]
	public void OnAPhoneTheSplashLoadsTheConfigAndAsksForItsPlatform(RuntimePlatform platform, bool umeng, bool ad)
	{
		Application.platform = platform;
		// Seeds the saved config with only a server address for the splash to load.
		File.WriteAllText(Application.persistentDataPath + "/config.data", "server=127.0.0.1\n");
		server = GameServer.Start(9981, 9982, Lines);
		Application.LoadLevel("splash");
		Host.Frame();
		Until(() => Flag("umeng") || Flag("ad"));
		// The iPhone gets umeng only and Android gets ad only, matching their lines in Lines.
		Assert.Equal(new[] { umeng, ad }, new[] { Flag("umeng"), Flag("ad") });
		Assert.Empty(Errors());
	}

	[Theory]
	[InlineData(" ad = true ", "ad", true)]
	[InlineData("ad=true\r\nad=false", "ad", false)]
	[InlineData("ad=true=1", "ad", false)]
	[InlineData("ad=TRUE", "ad", false)]
	[InlineData("\n\nredeem=false\n", "redeem", false)]
	[InlineData("exception", "redeem", true)]	// what ConfigClient hands over when the server can't be reached
	public void AppConfigParsesKeyValueLines(string config, string key, bool value)
	{
		// Worked cases: spaces around key and value are trimmed; the last duplicate wins;
		// "ad=true=1" and "ad=TRUE" both read false; blank lines are skipped; "exception" leaves
		// redeem at its default of true.
		AppConfig.Get().InitWithString(config);
		Assert.Equal(value, Flag(key));
	}

	[Theory]
	[InlineData(RuntimePlatform.WindowsPlayer, true, true)]
	[InlineData(RuntimePlatform.IPhonePlayer, false, false)]
	[InlineData(RuntimePlatform.Android, false, true)]
	public void AppConfigHasPlatformDefaults(RuntimePlatform platform, bool loadsOnGet, bool redeem)
	{
		Application.platform = platform;
		// On Windows, Get loads a config at once; on phones it returns null until one is loaded.
		Assert.Equal(loadsOnGet, AppConfig.Get() != null);
		AppConfig.LoadDefault();
		// Only iPhone turns redeem off by default. ad false, hack true and umeng false are the
		// same on every platform.
		Assert.Equal(new[] { redeem, false, true, false }, new[] { Flag("redeem"), Flag("ad"), Flag("hack"), Flag("umeng") });
		Assert.Equal("203.0.113.10", AppConfig.Get().server);
	}

	[Fact]
	public void AppConfigSaveRoundTripReplacesDefaults()
	{
		AppConfig.Get().InitWithString("redeem=false\numeng=true\nserver=127.0.0.1");
		AppConfig.Get().Save();
		Reset();
		// The saved keys come back after Reset, and ad and hack keep their default values.
		Assert.Equal(new[] { false, false, true, true }, new[] { Flag("redeem"), Flag("ad"), Flag("hack"), Flag("umeng") });
		Assert.Equal("127.0.0.1", AppConfig.Get().server);
		File.WriteAllText(Application.persistentDataPath + "/config.data", "umeng=true\n");
		Reset();
		// A saved file replaces the defaults outright: with only umeng in it, hack reads false
		// though its default is true.
		Assert.Equal(new[] { false, true }, new[] { Flag("hack"), Flag("umeng") });
	}

	[Fact]
	public void AnalyticsReachTalkingDataAndUmeng()
	{
		AppConfig.Get().InitWithString("umeng=true");
		new GameObject("iap").AddComponent<IAPService>();
		new GameObject("td").AddComponent<TalkinDataStarter>();
		new GameObject("td2").AddComponent<TalkinDataStarter>();
		Host.Frame();
		// The account is set here because umeng is on; without it the next test gets none.
		Assert.Equal(new[] { "TalkingDataGA.OnStart(YOUR_TALKINGDATA_APP_KEY,360)", "TDGAAccount.SetAccount(0123456789abcdef)" }, TalkingDataGA.Calls);
		Assert.Equal(new[] { "Analytics.StartWithAppKeyAndChannelId(YOUR_UMENG_APP_KEY,360)", "Analytics.SetLogEnabled(False)" }, Umeng.Analytics.Calls);
		TalkingDataGA.Calls.Clear();
		Umeng.Analytics.Calls.Clear();
		TDProxy.SetLevel(4);
		TDProxy.OnReward(50, "daily");
		TDProxy.OnPurchase("bomb", 1, 30);
		TDProxy.OnUse("bomb", 2);
		TDProxy.OnMissionBegin("L1");
		TDProxy.OnMissionComplete("L1");
		TDProxy.OnMissionFailed("L2", "wave 3");
		TDProxy.OnEvent("share", new Dictionary<string, object> { { "to", "wx" } });
		// TalkingData receives all eight calls, including the custom event.
		Assert.Equal(new[] { "TDGAAccount.SetLevel(4)", "TDGAVirtualCurrency.OnReward(50,daily)", "TDGAItem.OnPurchase(bomb,1,30)", "TDGAItem.OnUse(bomb,2)",
			"TDGAMission.OnBegin(L1)", "TDGAMission.OnCompleted(L1)", "TDGAMission.OnFailed(L2,wave 3)", "TalkingDataGA.OnEvent(share,[to, wx])" }, TalkingDataGA.Calls);
		// Umeng receives seven calls: none for OnEvent, the reward under a fixed label instead of
		// "daily", and the failure without its reason.
		Assert.Equal(new[] { "GA.SetUserLevel(4)", "GA.Bonus(50,玩家赠送)", "GA.Buy(bomb,1,30)", "GA.Use(bomb,2,50)",
			"GA.StartLevel(L1)", "GA.FinishLevel(L1)", "GA.FailLevel(L2)" }, Umeng.Analytics.Calls);
		Assert.Empty(Errors());
	}

	[Fact]
	public void AnalyticsWithoutUmengStartOnlyTalkingDataAndSwallowFailures()
	{
		// With no account, SetLevel has nothing to act on.
		TalkinDataStarter.account = null;
		new GameObject("iap").AddComponent<IAPService>();
		new GameObject("td").AddComponent<TalkinDataStarter>();
		Host.Frame();
		TDProxy.SetLevel(4);	// no account without Umeng: the call fails
		TDProxy.OnMissionBegin("L1");
		Assert.Equal(new[] { "TalkingDataGA.OnStart(YOUR_TALKINGDATA_APP_KEY,360)", "TDGAMission.OnBegin(L1)" }, TalkingDataGA.Calls);
		Assert.Empty(Umeng.Analytics.Calls);
		// Exactly one error, a NullReferenceException, is logged, and the later OnMissionBegin
		// still reaches TalkingData.
		Assert.Contains("NullReferenceException", Assert.Single(Errors()));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TDProxyPaysUmengTheRecordedOrder(bool umeng)
	{
		// Lower-cased because AppConfig reads "TRUE" as false.
		AppConfig.Get().InitWithString("umeng=" + umeng.ToString().ToLower());
		string id = Guid.NewGuid().ToString();
		TDProxy.OnChargeRequest(id, "gems_600", 6, "CNY", 600);
		TDProxy.OnChargeSuccess(id);
		Assert.Equal(new[] { "TDGAVirtualCurrency.OnChargeRequest(" + id + ",gems_600,6,CNY,600,Sms)", "TDGAVirtualCurrency.OnChargeSuccess(" + id + ")" }, TalkingDataGA.Calls);
		// Umeng is paid once, on success, from the values recorded at request time, and only when
		// umeng is on.
		Assert.Equal(umeng ? new[] { "GA.Pay(6,移动,gems_600,600,100)" } : new string[0], Umeng.Analytics.Calls);
	}

	[Fact]
	public void AndroidHelpersAnswerOnTheDeviceStandIn()
	{
		Assert.Equal("yd", AndroidUtils.GetTelephoneService());
		Assert.Equal(Path.Combine(Application.persistentDataPath, "sdcard"), AndroidUtils.GetStoragePath());
		Assert.Equal("com.studio.towerdefence", AndroidUtils.GetPackageName());
		Assert.Empty(Errors());
	}
}
