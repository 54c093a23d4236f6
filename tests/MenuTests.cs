/*
 * Tests that drive the menu, save and level-result scripts through Host, which runs frames and
 * time, sends messages, taps and clicks, and records loaded scenes, ChannelSdk calls, analytics
 * calls and quits. Each test starts from the state AppStart sets. The constructor and Dispose both
 * run AppStart, so static values one test changes do not carry into the next. Saved results are
 * checked on the model Reload returns, which the test at 79 shows is a different instance from the
 * one written.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Saved progress, finishing and losing a level, and the menu screens, through their scripts.
/// Every scene is built as examples/Play builds it.
/// </summary>
public class MenuTests : GameTest
{
	public MenuTests()
	{
		// Runs before every test so each one starts logged out on the main screen of the 360
		// channel.
		AppStart();
	}

	public override void Dispose()
	{
		// Resets the statics before base.Dispose as well, so a test that changed the channel, demo
		// flag or login does not leave them changed.
		AppStart();
		base.Dispose();
	}

	// A fresh app start: nobody logged in, the first screen, the channel as it ships.
	static void AppStart()
	{
		// Clears the login flag first, so the first open of the main screen logs in and can hand
		// out the channel reward.
		Relaunch();
		UILoader.sceneName = SceneEnum.Main;
		AppCurrent.isDemo = false;
		// On "360" the first main-screen open raises gems from 100 to 250, while "uc" stays at
		// 100, as The360LoginRewardIsGivenOnce checks.
		ChannelSdk.channel = "360";
		ChannelSdk.login = ChannelSdk.exit = true;
	}

	// The app starts again: the channel login runs anew.
	static void Relaunch()
	{
		// didLogin is a private static on MainUI, so it is set through reflection; without this, a
		// second open of the main screen in one test would count the login as done.
		typeof(MainUI).GetField("didLogin", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	// The model as a new session reads it from disk.
	static AppModel Reload()
	{
		string path = Application.persistentDataPath;
		// AppModel.Get is called once under another path and then again under the real one, so the
		// second call yields a model other than the one already held, read from disk.
		Application.persistentDataPath = Path.Combine(path, "elsewhere");
		AppModel.Get();
		Application.persistentDataPath = path;
		return AppModel.Get();
	}

	static T Add<T>(string name) where T : Component
	{
		// The component sits on a new object with the given name and is returned through
		// Play.Wire.
		return Play.Wire(new GameObject(name).AddComponent<T>());
	}

	[Fact]
	public void ProgressStartsFromDefaultsAndIsSaved()
	{
		Add<TestAppModel>("test");
		Host.Frame();
		// The log holds the values TestAppModel finds on a fresh model, before its own values are
		// saved.
		Assert.Equal(new[] { "effect:True", "sound:True", "gems:100", "hp:5" }, Host.Log);
		AppModel model = Reload();
		// The reloaded values differ from the logged defaults, so they can only have come from the
		// save.
		Assert.Equal(new object[] { false, false, 200, 3 }, new object[] { model.effect, model.sound, model.gems, model.hp });
		Assert.Equal(new[] { 3, 3, 3 }, model.propCounts);
	}

	[Fact]
	public void SavedModelComesBackWhole()
	{
		AppModel model = AppModel.Get();
		Assert.Equal(TowerData.TOWERS.Length, model.levels.Count);
		// On a fresh model only level index 0 is unlocked.
		Assert.Equal(new[] { 0 }, Enumerable.Range(0, model.levels.Count).Where(i => !model.levels[i].locked));
		model.propCounts[2] = 7;
		model.reward360 = model.useRedeem = true;
		model.levels[5] = new UserLevelData { locked = false, finished = true, taskFinished = true, collectedCount = 2 };
		model.Save();
		AppModel saved = Reload();
		Assert.NotSame(model, saved);
		Assert.Equal(new[] { 3, 3, 7 }, saved.propCounts);
		Assert.True(saved.reward360 && saved.useRedeem);
		UserLevelData level = saved.levels[5];
		// perfected was left at its default, so it must come back false while the other four
		// fields keep what was set.
		Assert.Equal(new object[] { false, true, false, true, 2 }, new object[] { level.locked, level.finished, level.perfected, level.taskFinished, level.collectedCount });
	}

	// Level 3 won with three towers, then its next level left from the in-game menu.
	[Fact]
	public void ResultsAndMenuCompleteReplayAndLeaveALevel()
	{
		// StartLevel takes a 1-based number, so 3 plays level index 2, and "next" then gives
		// Current.level 3.
		StartLevel(3);
		Host.Run(4);
		// The three tapped cells each get the first candidate tower.
		foreach (Vector3 cell in new[] { new Vector3(410, 166), new Vector3(480, 236), new Vector3(340, 236) })
		{
			Host.Tap(cell);
			Host.Click(Play.Find("towers/candidates(Clone)/candidatetower_0(Clone)"));
		}
		Host.Run(45);
		Assert.Equal(2, Current.GAME_STATUS);
		Host.Click(Play.Find("finish/body/f_win/next"));
		Host.Run(0.1f);
		Assert.Equal(3, Current.level);
		// Two scene loads for the first level, then loading and two more after "next".
		Assert.Equal(new[] { "game_load", "ingame", "loading", "game_load", "ingame" }, Host.LoadedScenes);
		AppModel model = Reload();
		// The model holds 110 gems after the win, levels[2] is finished and perfected, index 3 is
		// unlocked and index 4 still locked.
		Assert.Equal(110, model.gems);
		Assert.True(model.levels[2].finished && model.levels[2].perfected && !model.levels[3].locked && model.levels[4].locked);

		Host.Send(Play.Find("menu/menu/Panel"), "restartgame");
		Host.Run(0.1f);
		Assert.Equal(3, Current.level);
		// A restart adds three scene loads, 5 to 8.
		Assert.Equal(8, Host.LoadedScenes.Count);
		Host.Send(Play.Find("menu/menu/Panel"), "exit");
		Host.Run(0.3f);
		Assert.Equal("UI", Host.LoadedScenes.Last());
		// Leaving goes to the level cards of theme 0 with themeLevel 3, the level being played.
		Assert.Equal(new[] { 0, 3 }, new[] { AppCurrent.theme, AppCurrent.themeLevel });
		Assert.Equal(25, All<LevelCard>().Length);
		// Analytics use the 0-based index, and both the restart and the exit are reported as
		// failures at wave 0, each restart followed by a new begin.
		Assert.Equal(new[] { "TDGAMission.OnCompleted(level_2)", "TDGAMission.OnBegin(level_3)", "TDGAMission.OnFailed(level_3,wave 0)",
			"TDGAMission.OnBegin(level_3)", "TDGAMission.OnFailed(level_3,wave 0)" }, TalkingDataGA.Calls.Where(c => c.StartsWith("TDGAMission")));
		Assert.Empty(Errors());
	}

	[Fact]
	public void AReplayNeverLowersTheResult()
	{
		StartLevel(3);
		// The first run wins through ForTest, the replay through TestInGameController without the
		// gold sunflower on.
		Host.Send(Add<ForTest>("test").gameObject, "win");
		Host.Run(0.1f);
		Assert.Equal(3, Current.level);
		StartLevel(3);
		TestInGameController test = Add<TestInGameController>("test");
		Host.Frame();
		Host.Send(test.gameObject, "Win");
		Host.Frame();
		Assert.Equal("UI", Host.LoadedScenes.Last());
		AppModel model = Reload();
		UserLevelData level = model.levels[2];
		Assert.True(level.finished && level.perfected && level.taskFinished);
		// The replay's result is merged into the stored one: perfected stays true and the next
		// level stays unlocked, with collectedCount 1.
		Assert.Equal(1, level.collectedCount);
		Assert.True(!model.levels[3].locked && model.levels[4].locked);
	}

	[Fact]
	public void TheLastLevelGoesBackToItsCards()
	{
		// Number 50 is index 49, the last one: 49 = 1 × 25 + 24, so a win returns to theme 1,
		// themeLevel 24.
		StartLevel(50);
		Host.Send(Add<ForTest>("test").gameObject, "win");
		Host.Run(0.3f);
		Assert.Equal("UI", Host.LoadedScenes.Last());
		Assert.Equal(new[] { 1, 24 }, new[] { AppCurrent.theme, AppCurrent.themeLevel });
		Assert.Equal(25, All<LevelCard>().Length);
		Assert.True(AppModel.Get().levels[49].finished);
		Assert.Empty(Errors());
	}

	[Fact]
	public void MainScreenLeadsToThemesAndTheirLevelCards()
	{
		Open(SceneEnum.Main);
		MainUI main = All<MainUI>().Single();
		Assert.True(main.logoAudio.isPlaying && main.moreGame.activeSelf && main.rewardPanel.gameObject.activeSelf);
		// The 360 channel reward has lifted the gems from 100 to 250.
		Assert.Equal(250, AppModel.Get().gems);
		Host.Send(main.gameObject, "ShowSettings");
		Host.Run(0.3f);
		Assert.True(main.settingsPanel2.gameObject.activeSelf && !main.settingsPanel1.gameObject.activeSelf);
		Host.Send(main.gameObject, "MoreGames");
		// With login on, opening the main screen calls Init and Login before MoreGames.
		Assert.Equal(new[] { "Init", "Login", "MoreGames" }, ChannelSdk.Calls);

		// The theme page's content scaled, as under a scaled canvas: the cells keep their own scale.
		Transform content = All<UILoader>().Single().themeScene.GetComponent<ThemeController>().pageContent;
		content.localScale = new Vector3(2, 2, 1);
		try
		{
			Host.Send(main.gameObject, "onAdventureMode");
			Host.Run(0.3f);
		}
		finally
		{
			// The scale is put back even if the send throws, so later tests see content at scale
			// 1.
			content.localScale = new Vector3(1, 1, 1);
		}
		Assert.All(All<ThemeCell>(), c => Assert.Equal(new Vector3(1, 1, 1), c.transform.localScale));
		Assert.Empty(All<MainUI>());
		PageView pages = All<PageView>().Single();
		Host.Click(pages.leftButton.gameObject);
		Host.Run(1);
		// One tap of the left button moves the page content to x -960 within a second.
		Assert.Equal(-960, pages.contentRect.localPosition.x, 1);
		Host.Click(All<ThemeCell>()[1].button.gameObject);
		Host.Run(0.3f);
		Assert.Equal(1, AppCurrent.theme);
		Assert.Equal("Images/LevelIcons/1_0", All<LevelCard>()[0].icon.sprite.name);
		Assert.Empty(Errors());
	}

	[Theory]
	[InlineData("360", 250)]
	[InlineData("uc", 100)]
	public void The360LoginRewardIsGivenOnce(string channel, int gems)
	{
		ChannelSdk.channel = channel;
		Open(SceneEnum.Main);
		Assert.Equal(gems, AppModel.Get().gems);
		// The reward panel shows only when the reward was given, that is, on the 360 channel.
		Assert.Equal(gems > 100, All<MainUI>().Single().rewardPanel.gameObject.activeSelf);
		// A relaunch logs in again; gems must not rise a second time and the panel stays hidden.
		Relaunch();
		Open(SceneEnum.Main);
		Assert.Equal(gems, Reload().gems);
		Assert.False(All<MainUI>().Single().rewardPanel.gameObject.activeSelf);
	}

	[Fact]
	public void WithoutChannelLoginSettingsOpenTheOtherPanel()
	{
		ChannelSdk.login = false;
		Open(SceneEnum.Main);
		MainUI main = All<MainUI>().Single();
		Host.Send(main.gameObject, "ShowSettings");
		Host.Run(0.3f);
		Assert.True(main.settingsPanel1.gameObject.activeSelf && !main.settingsPanel2.gameObject.activeSelf);
		// Without login only Init reaches the channel SDK and no reward is given.
		Assert.Equal(new[] { "Init" }, ChannelSdk.Calls);
		Assert.Equal(100, AppModel.Get().gems);
	}

	[Fact]
	public void LevelCardsShowTheThemesLevelsAndStartAnOpenOne()
	{
		AppCurrent.theme = 1;
		// Index 25 is the first card of theme 1 (1 × 25 + 0), so only that card is unlocked.
		AppModel.Get().levels[25].locked = false;
		Open(SceneEnum.Level);
		LevelCard[] cards = All<LevelCard>();
		Assert.Equal(25, cards.Length);
		for (int i = 0; i < cards.Length; i++)
		{
			Assert.Equal("Images/LevelIcons/1_" + i, cards[i].icon.sprite.name);
			Assert.Equal(i > 0, cards[i].lockImage.activeSelf);
			// Each card shows one icon per tower of its level in ThemeData, in the same order.
			Assert.Equal(ThemeData.models[1].levels[i].towers.Select(t => "Images/TowerIcons/" + t),
				cards[i].towerPanel.Cast<Transform>().Select(t => t.GetComponent<TowerIcon>().image.sprite.name));
		}
		Host.Click(cards[0].button.gameObject);
		Host.Frame();
		UILoading loading = All<UILoading>().Single();
		Host.Frame();
		// On the frame after the loading screen appears its label reads "0%".
		Assert.Equal("0%", loading.progressLabel.text);
		Host.Run(0.1f);
		Assert.Equal(new[] { 25, 1 }, new[] { Current.level, Current.theme });
		Assert.Equal(new[] { "UI", "loading", "game_load", "ingame" }, Host.LoadedScenes);
		Assert.Contains("TDGAMission.OnBegin(level_25)", TalkingDataGA.Calls);
		Assert.Empty(Errors());
	}

	[Theory]
	[InlineData(true, false, false, false, "lock")]
	[InlineData(false, false, false, false, "")]
	[InlineData(false, true, false, false, "cu")]
	[InlineData(false, true, true, false, "gold")]
	[InlineData(false, true, false, true, "cu prize")]
	[InlineData(false, true, true, true, "gold prize")]
	public void CardsShowTheSavedResult(bool locked, bool finished, bool perfected, bool task, string shown)
	{
		AppCurrent.theme = 0;
		AppModel.Get().levels[3] = new UserLevelData { locked = locked, finished = finished, perfected = perfected, taskFinished = task };
		Open(SceneEnum.Level);
		LevelCard card = All<LevelCard>()[3];
		GameObject[] parts = { card.lockImage, card.cuSunFlower, card.goldSunFlower, card.goldPrize };
		string[] names = { "lock", "cu", "gold", "prize" };
		// The shown text joins the names of the active parts in the order lock, cu, gold, prize,
		// so "gold prize" means both of those and nothing else.
		Assert.Equal(shown, string.Join(" ", names.Where((n, i) => parts[i].activeSelf)));
	}

	[Theory]
	[InlineData(1, 100, 5, "lock")]
	[InlineData(10, 100, 5, "unlocked")]
	[InlineData(10, 99, 5, "lock")]
	[InlineData(0, 100, 0, "heart")]
	public void AClickOnACardThatCannotStart(int index, int gems, int hp, string result)
	{
		AppCurrent.theme = 0;
		AppModel model = AppModel.Get();
		model.gems = gems;
		model.hp = hp;
		Open(SceneEnum.Level);
		LevelViewController view = All<LevelViewController>().Single();
		LevelCard card = All<LevelCard>()[index];
		Host.Click(card.button.gameObject);
		Host.Frame();
		// Card 1 is locked and cannot be bought with 100 gems, card 10 costs all 100 (100 to 0)
		// and fails at 99, and card 0 with no hp opens the hp shop.
		Assert.Equal(new[] { result == "lock", result == "unlocked", result == "heart" },
			new[] { view.lockTipsPanel.activeSelf, view.unlockSuccess.activeSelf, view.hpShop.activeSelf });
		Assert.Equal(result == "unlocked" ? 0 : gems, AppModel.Get().gems);
		Assert.Equal(index > 0 && result != "unlocked", card.lockImage.activeSelf);
		// None of these clicks loads a scene.
		Assert.Equal(new[] { "UI" }, Host.LoadedScenes);
		// Card 0 is never locked, so only an unlock of a later card shows up as unlocked after
		// reload.
		Assert.Equal(result == "unlocked", index > 0 && !Reload().levels[index].locked);
	}

	// The main screen's shop, on a channel without the login reward.
	static PropShop Shop()
	{
		// The "uc" channel keeps the starting 100 gems, so prices can be checked against that.
		ChannelSdk.channel = "uc";
		Open(SceneEnum.Main);
		Host.Click(Play.Find("shopButton"));
		Host.Run(0.3f);
		return All<PropShop>().Single();
	}

	static string Digits(ImageFont font)
	{
		// Reads the number an ImageFont shows from the part after the last '_' in each active
		// digit sprite's name.
		return string.Concat(font.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Image>().sprite.name.Split('_').Last()));
	}

	[Fact]
	public void APurchaseTakesGemsAddsThePropAndSaves()
	{
		PropShop shop = Shop();
		PropCell[] cells = All<PropCell>();
		Assert.Equal(PropShop.models.Select(m => m.name), cells.Select(c => c.nameText.text));
		Assert.Equal("100", Digits(shop.gemsLabel));
		// Cell 1 costs 50, so 100 gems become 50 and that prop count goes from 3 to 4.
		Host.Click(cells[1].gameObject);
		Host.Frame();
		Assert.Equal("50", Digits(shop.gemsLabel));
		Assert.Single(All<Toast>());
		// The toast is gone after 1.1 seconds.
		Host.Run(1.1f);
		Assert.Empty(All<Toast>());
		AppModel model = Reload();
		Assert.Equal(50, model.gems);
		Assert.Equal(new[] { 3, 4, 3 }, model.propCounts);
		Assert.Contains("TDGAItem.OnPurchase(" + PropShop.models[1].name + ",1,50)", TalkingDataGA.Calls);
		Assert.Empty(Errors());
	}

	[Theory]
	[InlineData(50, true)]
	[InlineData(49, false)]
	public void TheShopSellsOnlyWhenTheGemsCoverThePrice(int gems, bool sold)
	{
		AppModel model = AppModel.Get();
		model.gems = gems;
		// Cell 0 costs 50: 50 gems buy it and leave 0, 49 gems do not and open the not-enough-gems
		// panel.
		PropShop shop = Shop();
		Host.Click(All<PropCell>()[0].gameObject);
		Host.Run(0.3f);
		Assert.Equal(sold ? 0 : gems, model.gems);
		Assert.Equal(sold ? 4 : 3, model.propCounts[0]);
		Assert.Equal(!sold, shop.notEnoughGemsPanel.activeSelf);
	}

	[Fact]
	public void SettingsSwitchesAreSavedAndTheMusicFollows()
	{
		SettingsController settings = OpenSettings();
		MusicMgr music = All<MusicMgr>().Single();
		ClickSound click = All<ClickSound>().Single();
		Assert.True(music.audioSource.isPlaying && settings.redeemButton.activeSelf);
		Assert.Equal("on", settings.sound.image.sprite.name);
		// The sound switch drives the music, the effect switch drives the click sound.
		Host.Send(settings.sound.gameObject, "Switch");
		Assert.False(music.audioSource.isPlaying);
		Host.Send(click.gameObject, "Click");
		Assert.True(click.audio.isPlaying);
		click.audio.Stop();
		Host.Send(settings.effect.gameObject, "Switch");
		Assert.Equal("off", settings.effect.image.sprite.name);
		Host.Send(click.gameObject, "Click");
		Assert.False(click.audio.isPlaying);
		Host.Send(settings.sound.gameObject, "Switch");
		Assert.True(music.audioSource.isPlaying);
		AppModel model = Reload();
		// After the four switches sound is back on and effect is off, and that is what was saved.
		Assert.True(model.sound && !model.effect);
	}

	[Fact]
	public void AUsedRedeemHidesTheRedeemButton()
	{
		AppModel.Get().useRedeem = true;
		Assert.False(OpenSettings().redeemButton.activeSelf);
	}

	[Fact]
	public void SplashLogoAndLoadingLeadOn()
	{
		Application.LoadLevel("splash");
		Host.Frame();
		SplashController splash = All<SplashController>().Single();
		// At 0.9 seconds the splash is still the only scene loaded; by 1.1 seconds the UI scene
		// has followed.
		Host.Run(0.9f);
		Assert.Single(Host.LoadedScenes);
		Assert.Equal("Images/Splash/Splash", splash.splash.sprite.name);
		Host.Run(0.2f);
		Assert.Equal(new[] { "splash", "UI" }, Host.LoadedScenes);
		Host.Run(0.2f);
		Host.Send(All<LoadLevel>().Single().gameObject, "Load", "Theme");
		Host.Run(0.5f);
		Assert.Single(All<ThemeController>());

		new GameObject("logo").AddComponent<LogoController>();
		// The logo changes scene between 4.9 and 5.1 seconds.
		Host.Run(4.9f);
		Assert.Equal(2, Host.LoadedScenes.Count);
		Host.Run(0.2f);
		Assert.Equal(3, Host.LoadedScenes.Count);
		Assert.Empty(Errors());
	}

	[Theory]
	[InlineData(SceneEnum.Level, false, true, "Theme")]
	[InlineData(SceneEnum.Main, false, true, "Exit")]
	[InlineData(SceneEnum.Main, false, false, "Quit")]
	[InlineData(SceneEnum.Main, true, true, "Quit")]
	public void TheBackKey(SceneEnum screen, bool demo, bool exit, string result)
	{
		AppCurrent.isDemo = demo;
		ChannelSdk.exit = exit;
		Open(screen);
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.3f);
		Assert.Equal(result == "Exit", ChannelSdk.Calls.Contains("Exit"));
		// Every case but the level cards ends in a quit; with the channel exit on and no demo, the
		// channel SDK's Exit is called first.
		Assert.Equal(result != "Theme", Host.QuitCalled);
		Assert.Equal(result == "Theme" ? 1 : 0, All<ThemeController>().Length);
	}

	[Fact]
	public void TheDebugChooserStartsALevelAndRemembersIt()
	{
		StartLevel(27);
		// Number 27 is level index 26, in theme 1.
		Assert.Equal(new[] { 26, 1 }, new[] { Current.level, Current.theme });
		Assert.Equal(new[] { "game_load", "ingame" }, Host.LoadedScenes);
		// The chooser with 0 loads no scene, and PlayerPrefs keep 27 and theme 1 from the earlier
		// start.
		StartLevel(0);
		Assert.Equal(2, Host.LoadedScenes.Count);
		Assert.Equal(new[] { 27, 1 }, new[] { PlayerPrefs.GetInt("level"), PlayerPrefs.GetInt("theme") });
	}

	[Fact]
	public void TheTestScreensShowTheLevelAndFinishIt()
	{
		AppCurrent.theme = 1;
		AppModel.Get().levels[27].locked = false;
		Open(SceneEnum.Level);
		// Card 2 of theme 1 is index 27 (1 × 25 + 2), the one unlocked above.
		Host.Click(All<LevelCard>()[2].button.gameObject);
		Host.Run(0.1f);
		TestInGameController test = Add<TestInGameController>("test");
		test.goldSunflower.isOn = true;
		Host.Frame();
		Assert.Equal(new[] { "主题:1", "关数:2", "绝对关数:27" }, new[] { test.themeText.text, test.levelText.text, test.absLevelText.text });
		Host.Send(test.gameObject, "Win");
		Host.Frame();
		UserLevelData level = AppModel.Get().levels[27];
		// With the gold sunflower on, a win marks the level perfected, leaves the task unfinished
		// and unlocks index 28.
		Assert.True(level.perfected && !level.taskFinished && !AppModel.Get().levels[28].locked);
		Assert.Equal("UI", Host.LoadedScenes.Last());

		Host.Send(Add<TestInGameController>("test").gameObject, "Lose", "time");
		Host.Frame();
		Host.Send(Add<TestGameController>("game").gameObject, "OnWin", 3);
		Host.Frame();
		Host.Send(Add<TestGameController>("game").gameObject, "OnFail");
		Host.Frame();
		// After the five earlier scene loads, Lose loads the level view, and OnWin and OnFail each
		// load the scene view.
		Assert.Equal(new[] { "LevelView", "SceneView", "SceneView" }, Host.LoadedScenes.Skip(5));
	}
}
