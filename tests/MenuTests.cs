using System.Linq;
using Heyzap;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests
{
	static ButtonClickActions Buttons() { return Play.Get<ButtonClickActions>(); }
	static GameController GC() { return Play.Get<GameController>(); }
	/// <summary>
	/// Joins the names of the active panels with commas, so an exact match means that one panel and
	/// no other is shown.
	/// </summary>
	static string Shown(GameObject[] panels) { return string.Join(",", panels.Where(p => p.activeSelf).Select(p => p.name)); }
	/// <summary>
	/// Gives null when no object has that name, so tests can assert that a popup has closed.
	/// </summary>
	static PopUp Pop(string name) { GameObject g = Play.Find(name); return g == null ? null : g.GetComponent<PopUp>(); }
	/// <summary>
	/// Returns the first trimmed log line starting with the prefix; First throws when no such line
	/// was logged.
	/// </summary>
	static string Line(string log, string start) { return log.Split('\n').Select(l => l.Trim()).First(l => l.StartsWith(start)); }

	/// <summary>Main opened after a level: the run's keys as a level stores them, then the results panel.</summary>
	static GameUp Results(string status, int level = 1, int xp = 4)
	{
		Play.Start();
		PlayerPrefs.SetString("GameStatus", status);
		PlayerPrefs.SetInt("CashReward", 200);
		PlayerPrefs.SetInt("GoldReward", 20);
		PlayerPrefs.SetInt("XpReward", xp);
		PlayerPrefs.SetInt("LevelBonus", 50);
		PlayerPrefs.SetInt("PlayerGameScore", 700);
		PlayerPrefs.SetString("GPSeason", "Season1");
		PlayerPrefs.SetString("GPSeries", "Primary");
		PlayerPrefs.SetInt("Season1Primary_Level", level);
		Host.Load("Main");
		// 0.04 s lets Main's start-up run before the results panel is fetched.
		Host.Run(0.04f);
		return Play.Get<GameUp>();
	}

	// 1
	[Fact]
	public void MenuButtonsOpenPanelsAndTabsAndGoBack()
	{
		Play.Menu();
		GameController gc = GC();
		// Each step is a button, the menu panel expected after it, and the task tab expected,
		// where "" skips the tab check. The two "back" steps go from Settings to GunStore and then
		// to MainMenu.
		var steps = new[] {
			("store", "GameStore", ""), ("play_to_levels", "SeasonSelection", ""), ("game_tasks", "Tasks", "DailyTasks"),
			("achievements", "Tasks", "GameAch"), ("daily_tasks", "Tasks", "DailyTasks"), ("back_to_main", "MainMenu", ""),
			("GunStore", "GunStore", ""), ("settings", "Settings", ""), ("back", "GunStore", ""), ("back", "MainMenu", "") };
		foreach (var (button, menu, tab) in steps)
		{
			Buttons().actionOfButton(button);
			Assert.Equal(menu, Shown(gc.Menus));
			if (tab != "") Assert.Equal(tab, Shown(gc.TaskTabs));
		}
		Buttons().actionOfButton("leaderboard");
		Host.Frame();
		Assert.Equal("Leaderboard", Application.loadedLevelName);
	}

	// 2
	[Fact]
	public void CurrencyButtonsStoreAndShowAmounts()
	{
		Play.Menu();
		foreach (string b in new[] { "cash", "gold", "xp", "energy" }) Buttons().actionOfButton(b);
		// One press of each button is expected to store and show Cash 50, Gold 100, XP 10 and
		// Energy 1.
		foreach (var (key, shown) in new[] { ("Cash", "50"), ("Gold", "100"), ("XP", "10"), ("Energy", "1") })
		{
			Assert.Equal(shown, Play.Text(key));
			Assert.Equal(shown, PlayerPrefs.GetInt(key).ToString());
		}
	}

	[Fact]
	public void XpRaisesLevelAtTargetCarryingTheRestAndIsKept()
	{
		Play.Menu();
		// 95 plus the xp button's 10 makes 105. That passes the 100 target to reach level 2 with 5
		// left over, and the next target becomes 200.
		GC().UpdateXP(95);
		Buttons().actionOfButton("xp");
		Assert.Equal("2", Play.Text("Level"));
		Assert.Equal("5", Play.Text("XP"));
		Assert.Equal(200, GC().nextTargetXp);
		GC().UpdateXP(495); // 500: 200 to level 3, then 300 to level 4
		Assert.Equal("4", Play.Text("Level"));
		Assert.Equal("0", Play.Text("XP"));
		Host.Load("Main");
		Assert.Equal("4", Play.Text("Level"));
		Assert.Equal(400, GC().nextTargetXp);
	}

	// 3
	[Fact]
	public void SoundAndMusicSettingsDefaultOnAndAreKept()
	{
		// On a first start Sounds and Musics default to "True", the toggles are on and menu music
		// plays.
		string log = Play.Out(Play.Menu);
		ButtonClickActions b = Buttons();
		Assert.Equal("True", PlayerPrefs.GetString("Sounds"));
		Assert.Equal("True", PlayerPrefs.GetString("Musics"));
		Assert.True(b.Sounds.isOn && b.Musics.isOn && b.MusicSource.isPlaying);
		Assert.Contains("[sound] MenuMusic", log);
		Assert.Contains("[sound] Click", Play.Out(() => b.actionOfButton("settings")));
		b.setSound(false);
		b.setMusic(false);
		Assert.Equal("False", PlayerPrefs.GetString("Sounds"));
		Assert.Equal("False", PlayerPrefs.GetString("Musics"));
		Assert.False(b.MusicSource.isPlaying || b.Musics.isOn);
		// With sounds off, a button press logs no click; after reloading Main the toggles stay off
		// and no menu music starts.
		Assert.DoesNotContain("[sound] Click", Play.Out(() => b.actionOfButton("back")));
		log = Play.Out(() => { Host.Load("Main"); Host.Frame(); });
		b = Buttons();
		Assert.False(b.Sounds.isOn || b.Musics.isOn);
		Assert.DoesNotContain("[sound] MenuMusic", log);
	}

	// 4
	[Fact]
	public void WatchVideoPopupLeadsToRewardPaidOnce()
	{
		Play.Menu();
		// Both networks are marked as having a video before the fetch, and the stub's default
		// Finished result ends the Unity Ads video as watched.
		Advertisement.Ready = true;
		HZIncentivizedAd.NetworkHasAd = true;
		AllAds.Instance.HeyzappFetch();
		Buttons().actionOfButton("PopUpBeforeVideo");
		Assert.Equal("Watch Video!", Pop("WatchVideo").Title.text);
		Pop("WatchVideo").ButtonAction();
		Host.Run(0.04f);
		Assert.Null(Play.Find("WatchVideo"));
		Assert.Equal("Video Reward", Pop("VideoCompleted").Title.text);
		Pop("VideoCompleted").ButtonAction();
		Host.Run(0.04f);
		// After the reward popup's button, no PopUp remains and 100 cash is both shown and stored.
		Assert.Empty(Object.FindObjectsOfType<PopUp>());
		Assert.Equal("100", Play.Text("Cash"));
		Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
	}

	[Fact]
	public void ReviewPopupOnThirdResultsScreenOpensStoreAsRateUsAndStopsAsking()
	{
		Play.Menu();
		// The store link the rate-us button logs is kept to compare with the review popup's.
		string store = Line(Play.Out(() => Buttons().actionOfButton("rateus")), "Opening ");
		Assert.StartsWith("Opening https://play.google.com/store/apps/details?id=", store);
		for (int i = 0; i < 3; i++)
		{
			// The loop asserts no popup before each of the first three results screens; the one
			// after the third Continue must be the review.
			Assert.Null(Play.Find("PopUp(Clone)"));
			PlayerPrefs.SetString("GameStatus", "GameOver");
			Host.Load("Main");
			Host.Run(0.04f);
			Play.Get<GameUp>().Continue();
			Host.Frame();
		}
		PopUp review = Pop("PopUp(Clone)");
		Assert.Equal("Do you like the game?", review.Title.text);
		Assert.Contains(store, Play.Out(review.ButtonAction));
		Assert.Equal("Done", PlayerPrefs.GetString("Review"));
	}

	// 10
	[Fact]
	public void ResultsScreenShowsRewardsFillsXpAndCollects()
	{
		GameUp up = Results("GameUp");
		Assert.NotNull(Play.Find("GameUp"));
		foreach (var (name, shown) in new[] { ("LevelRewardCash", "200"), ("LevelRewardGold", "20"), ("BonusRewardCash", "50"), ("RunScore", "700"), ("XP", "4") })
			Assert.Equal(shown, Play.Text(name));
		Assert.False(up.CollectButtton.activeSelf);
		// XP fills one point each 0.5 s, so 1.1 s gives 2 of the 4 points and 2.1 s gives all 4.
		// That matches a fill of 0.04 on a 100-point bar, and only then does the collect button
		// show.
		Host.Run(1.1f); // one XP each 0.5 s
		Assert.Equal("2/100", Play.Text("XPNeeded"));
		Assert.False(up.CollectButtton.activeSelf);
		Host.Run(1);
		Assert.Equal(0.04f, up.xpBar.fillAmount, 3);
		Assert.Equal("4/100", Play.Text("XPNeeded"));
		Assert.True(up.CollectButtton.activeSelf);
		up.collectReward();
		Host.Frame();
		// Collecting pays 250 cash, the 200 reward plus the 50 bonus, and removes every run key
		// checked below.
		Assert.Equal("250", Play.Text("Cash"));
		Assert.Equal("20", Play.Text("Gold"));
		Assert.Equal("700", Play.Text("Score"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelsWon"));
		foreach (string key in new[] { "CashReward", "GoldReward", "LevelBonus", "GameStatus", "XpReward", "PlayerGameScore" })
			Assert.False(PlayerPrefs.HasKey(key), key);
		Assert.Null(Play.Find("GameUp"));
		up = Results("GameUp", xp: 250); // more than the next level takes: the bar stops at its end
		// The test expects the bar to show the next level's full 200 and the collect button after
		// 100 s.
		Host.Run(100.1f);
		Assert.Equal("200/200", Play.Text("XPNeeded"));
		Assert.True(up.CollectButtton.activeSelf);
	}

	[Fact]
	public void DoubledRewardPaysWhatTheScreenShowsBonusIncluded()
	{
		GameUp up = Results("GameUp");
		up.doubleReward("completed");
		Assert.Equal("400", Play.Text("LevelRewardCash"));
		Assert.Equal("100", Play.Text("BonusRewardCash"));
		up.collectReward();
		Assert.Equal(500, PlayerPrefs.GetInt("Cash")); // 200*2 + 50*2; the first commit paid 450
		Assert.Equal(40, PlayerPrefs.GetInt("Gold"));
		// The score is doubled as well, 700 to 1400.
		Assert.Equal(1400, PlayerPrefs.GetInt("Score"));
	}

	[Fact]
	public void ContinueAfterLossPaysBonusAndScoreOnly()
	{
		GameUp up = Results("GameOver");
		Assert.True(up.CollectButtton.activeSelf);
		up.Continue();
		Host.Frame();
		// After a loss, Continue pays only the 50 bonus and the 700 score, with no XP, and counts
		// one level lost.
		Assert.Equal("50", Play.Text("Cash"));
		Assert.Equal("700", Play.Text("Score"));
		Assert.Equal("0", Play.Text("XP"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelsLost"));
		Assert.Equal(0, PlayerPrefs.GetInt("LevelsWon"));
		Assert.False(PlayerPrefs.HasKey("GameStatus"));
		Assert.Null(Play.Find("GameUp"));
	}

	[Fact]
	public void BonusPanelPaysLocksClosesAndLeadsToStore()
	{
		GameUp up = Results("GameUp", level: 4);
		Assert.True(up.BonusUnlocked.activeSelf);
		// A level-4 results screen shows the unlocked bonus with "val" at 1; receiving it pays 500
		// and moves "val" to 2.
		Assert.Equal(1, PlayerPrefs.GetInt("val"));
		up.ReceiveBonus();
		Assert.True(up.CongratsPanel.activeSelf);
		Assert.Equal("Congratulations", up.BonusOnTitle.text);
		Assert.Equal("500", Play.Text("Cash"));
		Assert.Equal(2, PlayerPrefs.GetInt("val"));
		Assert.False(up.BonusUnlocked.activeSelf); // no second tap, no second 500
		Assert.True(up.BonusLocked.activeSelf);
		up.CloseBonusPanel();
		Assert.False(up.CongratsPanel.activeSelf);
		up.LockedBonusFunction();
		Assert.Equal("Sorry", up.BonusOnTitle.text);
		up.BonusInAppFunction();
		Host.Frame();
		Assert.Equal("GameStore", Shown(GC().Menus));
		// The expected 750 equals the 500 bonus plus the run's 200 cash and 50 bonus.
		Assert.Equal("750", Play.Text("Cash"));
		Assert.Null(Play.Find("GameUp"));
	}

	// 17
	[Fact]
	public void AdsStartShowsBanner()
	{
		Play.Menu();
		AllAds ads = AllAds.Instance;
		ads.hideBanner();
		// Start is called again after the banner is hidden, to check that it shows the banner and
		// logs the Home Screen hit.
		string log = Play.Out(ads.Start);
		Assert.True(ads.isBannerOnScreen());
		Assert.Contains("GA screen: Home Screen", log);
	}

	[Fact]
	public void NoAdsKeepsBannerAndInterstitialOffButNotShowBannerNew()
	{
		Play.Menu();
		AllAds ads = AllAds.Instance;
		ads.hideBanner();
		PlayerPrefs.SetString("NoAds", "true");
		AndroidAdMobController.NetworkHasInterstitial = true;
		string log = Play.Out(() => { ads.Start(); ads.ShowInterstitialAd(); });
		Assert.False(ads.isBannerOnScreen());
		Assert.DoesNotContain("AdMob: showing interstitial", log);
		// With NoAds set, Start shows no banner and the interstitial is not shown, yet
		// showBannerNew still puts the banner up.
		ads.showBannerNew();
		Assert.True(ads.isBannerOnScreen());
		PlayerPrefs.DeleteKey("NoAds");
		Assert.Contains("AdMob: showing interstitial", Play.Out(ads.ShowInterstitialAd));
	}

	[Fact]
	public void DoubleRewardButtonDoublesOnlyAfterAFinishedAd()
	{
		GameUp up = Results("GameUp");
		Advertisement.Ready = true;
		// With Advertisement.Ready set, the ad's Finished result doubles both shown amounts.
		up.doublerewardBtn();
		Assert.Equal("congrats! reward has been doubled.", Play.Text("MessageText"));
		Assert.Equal("400", Play.Text("LevelRewardCash"));
		Assert.Equal("100", Play.Text("BonusRewardCash"));
		up = Results("GameUp");
		// This second screen is pressed without setting Advertisement.Ready again, and expects the
		// failure message with the reward left at 200.
		up.doublerewardBtn();
		Assert.Equal("failed! reward can't be doubled.", Play.Text("MessageText"));
		Assert.Equal("200", Play.Text("LevelRewardCash"));
	}

	[Fact]
	public void HeyzapRewardedVideoEndsInItsPopup()
	{
		Play.Menu();
		AllAds ads = AllAds.Instance;
		// Without a fetched ad the unavailable popup opens; the Frame lets the stub's queued fetch
		// failure reach the listener.
		ads.IncentivizedHeyApp();
		Assert.Equal("Video Unavailable", Pop("VideoNotAvailable").Title.text);
		Host.Frame();
		HZIncentivizedAd.NetworkHasAd = true;
		ads.HeyzappFetch();
		ads.IncentivizedHeyApp();
		// The stub reports show, result and hide on the next frame, so the popup is checked after
		// one Frame.
		Host.Frame();
		Assert.Equal("Video Reward", Pop("VideoCompleted").Title.text);
		HZIncentivizedAd.ViewerCompletes = false;
		ads.IncentivizedHeyApp();
		Host.Frame();
		Assert.Equal("Video Skipped", Pop("VideoSkipped").Title.text);
		// No cash is expected, because no reward popup's button is pressed here.
		Assert.Equal("0", Play.Text("Cash"));
	}

	// 18
	[Fact]
	public void TapjoyConnectsAndPaysEarnedCurrencyWithPopup()
	{
		Play.Menu();
		Tapjoy.Balance = 40;
		// The balance is set before the frame in which the stub connects. The first balance check
		// then reports all 40 as earned, paid and named with the stub's "Coins".
		Host.Frame();
		Assert.True(Tapjoy.IsConnected);
		PopUp pop = Pop("TapJoyReward");
		Assert.Equal("Congratulations!", pop.Title.text);
		Assert.Equal("You have been rewarded 40 Coins.", pop.Message.text);
		Assert.Equal("40", Play.Text("Cash"));
		Assert.Equal(40, PlayerPrefs.GetInt("Cash"));
	}

	[Fact]
	public void TapjoyVideoContentShowsAndBalanceIsCheckedASecondAfter()
	{
		Play.Menu();
		TJPlacement.ContentOnServer.Add("Video");
		Assert.Contains("Content available for Video", Play.Out(Host.Frame)); // the first commit wrote no name
		Tapjoy.Balance = 30;
		Assert.Contains("Tapjoy: showing Video", Play.Out(() => Play.Get<TapJoy_Controller>().Call_Content("Video")));
		// Cash is still 0 at 0.9 s and 30 by 1.1 s, so the balance is checked about a second after
		// the content shows.
		Host.Run(0.9f);
		Assert.Equal("0", Play.Text("Cash"));
		Host.Run(0.2f);
		Assert.Equal("30", Play.Text("Cash"));
		Assert.NotNull(Pop("TapJoyReward"));
	}
}
