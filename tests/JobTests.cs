// One short test per job of DESIGN.md ("The jobs"), each from the splash through the host, driven as a player
// would (taps, buttons, contacts, waiting), asserting what the job delivers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test seeds PlayerPrefs (Returning) before the first scene loads, since the game reads its
/// saved coins, levels and language while the splash runs, then drives the game only through host
/// command strings passed to Play, which also fails the test on any exception the engine caught.
/// The navigation helpers chain in a fixed order: Launch to the main menu, then ToEpisodes, then
/// ToLevel. Results are read back from the game's statics (GameState, PersistManager), from text
/// meshes and active flags under named children, and from the stubs' Calls lists, which the base
/// constructor clears before every test.
/// </summary>
public class JobTests : GameTest {

	// saved state of a returning player: language chosen, first play done, levels up to `level` unlocked
	static void Returning(int level = 1, int coins = 400) {
		// A saved language keeps the language popup away, as Job01 relies on after its relaunch;
		// level and coins go straight into the game's own keys, so a test can start from any point
		// of progress, with 400 coins unless told otherwise.
		PlayerPrefs.SetString("lang_saved_language", "en");
		PlayerPrefs.SetInt("_is_first_play_", 0);
		PlayerPrefs.SetInt(GameParams.LAST_LEVEL_UNLOCKED_NAME, level);
		PlayerPrefs.SetInt(GameParams.GLOBAL_COINS_NAME, coins);
	}

	// a launch with the language saved: splash, then the main menu
	static void Launch() {
		Engine.LoadScene("splash");
		// Two seconds cover the splash; if no language is saved the popup stays, the scene remains
		// splash and the assertion below fails.
		Play("wait 2");
		Assert.Equal("main_menu", Application.loadedLevelName);
	}

	// a new run of the program (PlayerPrefs kept)
	static void Relaunch() {
		// Does what the base constructor does, except PlayerPrefs.DeleteAll, the biller event
		// reset and clearing the stubs' Calls lists, so saved progress survives and later
		// assertions still see calls made before.
		Engine.Reset();
		// Without this the game's static fields, such as GameState's, would carry the previous
		// run's values into the new one.
		FreshStatics();
		Host.Setup();
		Launch();
	}

	// main menu -> play -> episodes
	static void ToEpisodes() {
		// A returning player lands on the episodes; on a first play the same button goes straight
		// into level 1, as Job02 shows.
		Play("send PlayButtonController PressedClick", "wait 2");
		Assert.Equal("episodes", Application.loadedLevelName);
	}

	// main menu -> episodes -> the level's button; before-start store (after level 1) -> start
	static void ToLevel(int level, bool start = true) {
		ToEpisodes();
		// Level buttons are addressed by their object name, level_N.
		Play("send LevelController@level_" + level + " Play", "wait 1");
		Assert.Equal("poo_gameplay", Application.loadedLevelName);
		// Level 1 has no before-start store, so only later levels need StartGame; with start false
		// the test stays on the store to use it.
		if (start && level > 1) {
			Play("send BeforeStartStoreController StartGame");
		}
		if (start) {
			// Three seconds let the hero drop in; Find<HeroController> is non-null only once it
			// exists.
			Play("wait 3");
			Assert.NotNull(Find<HeroController>());
		}
	}

	/// <summary>
	/// Every component of type T that FindObjectsOfType returns; GameTest.Find takes just the first
	/// of the same list.
	/// </summary>
	static IEnumerable<T> All<T>() where T : Component {
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).OfType<T>();
	}

	static GameObject Child(Component root, string name) {
		return GameUtils.FindChild(root.gameObject, name);
	}

	/// <summary>
	/// The strings compared against this are the displayed ones, such as "Level 2" or a price like
	/// "1000".
	/// </summary>
	static string Text(Component root, string name) {
		return Child(root, name).GetComponent<tk2dTextMesh>().text;
	}

	/// <summary>
	/// This is the saved coin total, not the coins gathered in the current level, which is
	/// GameState.CURRENCY_COLLECTED.
	/// </summary>
	static int Coins() {
		return PersistManager.GetGlobalTrashCurrency();
	}

	/// <summary>
	/// Looked up anew on every use, so it is null while the hero has not dropped in yet (Job10).
	/// </summary>
	static HeroController Hero => Find<HeroController>();

	// a powerup where the hero is, as SpawnController puts one down (the mystery box does the same)
	static void Powerup(string name) {
		// Put on the hero's own position, so a contact command right after meets it at once.
		Find<SpawnController>().SpawnPowerup(name, new Vector3(GameState.HERO_X_POS, GameState.HERO_Y_POS, 100));
	}

	// the hero meets that powerup, put down where it is
	static void Collect(string script, string name) {
		Powerup(name);
		// The contact names the copy by the prefab name with (Clone) appended, which is how the
		// spawned powerup is named.
		Play("contact HeroController " + script + "@" + name + "(Clone)");
	}

	static void WaitFor(Func<bool> done, float seconds) {
		// Steps game time half a second at a time until done() holds or `seconds` have passed; for
		// 3 seconds that is at most 6 steps. The final Assert fails the test on a timeout rather
		// than letting it carry on.
		for (float t = 0; t < seconds && !done(); t += 0.5f) {
			Play("wait 0.5");
		}
		Assert.True(done());
	}

	// the game's Debug.Log lines while `run` runs
	static string Log(Action run) {
		// Everything written to Console while run runs is captured; the finally restores the
		// previous writer even when an assertion inside run throws, so later output does not land
		// in this StringWriter.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			run();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void Job01_StartShowsLanguagePopupThenMainMenu() {
		// Set before the splash, so GamePrice.GLOBAL_TRASH_CURRENCY can only hold 777 if the game
		// loaded it from PlayerPrefs during the start.
		PlayerPrefs.SetInt(GameParams.GLOBAL_COINS_NAME, 777);
		Engine.LoadScene("splash");
		Play("wait 2");
		// No language is saved on this first run, so the game waits on the popup and stays in the
		// splash.
		Assert.Equal("splash", Application.loadedLevelName);
		Assert.NotNull(Find<LangPopupController>());
		// 720 by 1280 is the native resolution the tk2dCamera stub reports.
		Assert.Equal(720, GScreen.width);
		Assert.Equal(1280, GScreen.height);
		Assert.Equal(777, GamePrice.GLOBAL_TRASH_CURRENCY);
		Play("send LangPopupController SetLang en", "wait 1");
		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.Null(Find<LangPopupController>());
		Assert.Equal("en", PersistManager.GetSavedLanguage());

		Relaunch(); // the language is saved: no popup
		// The first launch counted 1; Relaunch keeps PlayerPrefs, so the second start counts 2.
		Assert.Equal(2, PersistManager.GetGamePlayNum());
	}

	[Fact]
	public void Job02_MainMenuPlayUpgradesTabCountersAndEscape() {
		StartToMainMenu();
		Play("send PlayButtonController PressedClick", "wait 2");
		// On a first run the play button skips the episodes and starts level 1 directly.
		Assert.Equal("poo_gameplay", Application.loadedLevelName);
		Assert.Equal(1, GameState.CURRENT_LEVEL_NUM);

		// Written before Relaunch so the next start reads it; the counters then read 1 hero + 4
		// powerups = 5 affordable upgrades.
		PlayerPrefs.SetInt(GameParams.GLOBAL_COINS_NAME, 550); // hero 500 and each powerup's first level affordable
		Relaunch();
		TabController tab = Find<TabController>();
		Func<string, GameObject> counter = name => Child(Child(tab, name).transform, "num");
		Assert.Equal("5", counter("total_counter").GetComponent<tk2dTextMesh>().text);
		// Opening the tab hides the total and shows the two separate counts.
		Play("send TabController ClickTab", "wait 1");
		Assert.False(tab.closed);
		Assert.False(counter("total_counter").activeSelf);
		Assert.Equal("1", counter("poo_counter").GetComponent<tk2dTextMesh>().text); // the hero
		Assert.Equal("4", counter("powerup_counter").GetComponent<tk2dTextMesh>().text); // the four powerups
		// The first escape only closes the open tab; only a second one, with the tab closed, asks
		// the engine to quit.
		Play("key escape", "wait 1");
		Assert.True(tab.closed);
		Assert.False(Engine.QuitRequested);
		Play("key escape");
		Assert.True(Engine.QuitRequested);

		// The first play is now done, so the same button leads to the episodes.
		Relaunch();
		Play("send PlayButtonController PressedClick", "wait 2");
		Assert.Equal("episodes", Application.loadedLevelName);
	}

	[Fact]
	public void Job03_HeroUpgradeWithCoinsElseMoreCoinsPopup() {
		// 600 coins pay the 500 hero upgrade and leave 100, short of the next price of 1000, so
		// the second Upgrade opens the more-coins popup instead and changes nothing.
		Returning(coins: 600);
		Launch();
		Play("send TabController UpgradePoo", "wait 1");
		Assert.Equal(MainMenuController.MenuScreen.POO_UPGRADE, MainMenuController.SCREEN);
		HeroUpgradeController hero = Find<HeroUpgradeController>();
		Play("send HeroUpgradeController Upgrade", "wait 1");
		Assert.Equal(2, PersistManager.GetHeroUpgradeLevel());
		Assert.Equal(100, Coins());
		Assert.Equal("Level 2", Text(hero, "level_value"));
		Assert.Equal("1000", Text(hero, "upgrade_value"));
		Assert.Contains("Design.NewEvent " + AnalyticsParams.DSGN_HERO_UPGRD, GA.Calls);

		Play("send HeroUpgradeController Upgrade", "wait 1");
		Assert.Equal(2, PersistManager.GetHeroUpgradeLevel());
		Assert.Equal(100, Coins());
		Assert.NotNull(Find<UnibillMoreCoinsController>());
		Assert.Equal(MainMenuController.MenuScreen.MORE_COINS_POPUP, MainMenuController.SCREEN);

		// too few coins while play's flush blocks the buttons: no more-coins popup, the menu stays
		Play("send UnibillMoreCoinsController Play", "send MainMenuController Back", "wait 1");
		Play("send PlayButtonController PressedClick", "send HeroUpgradeController Upgrade", "wait 0.5");
		Assert.True(Child(Find<MainMenuController>(), "main_menu").activeSelf && Child(Find<MainMenuController>(), "poo_upgrade").activeSelf);
		Assert.Null(Find<UnibillMoreCoinsController>());
	}

	[Fact]
	public void Job04_PowerupUpgradesFromMainMenuAndBeforeStartStore() {
		// With 1000 coins, armor's first level costs 150 (850 left, next price 250), then magnet's
		// costs 250 (600 left, next price 450).
		Returning(2, 1000);
		Launch();
		Play("send TabController UpgradePowerups", "wait 1");
		PowerupUpgradeController armor = All<PowerupUpgradeController>().First(p => p.powerupName == "armor");
		Play("send PowerupUpgradeController@armor Upgrade", "wait 0.5");
		Assert.Equal(1, PersistManager.GetPowerupLevel("armor"));
		Assert.Equal(850, Coins());
		Assert.Equal("250", Text(armor, "upgrade_value"));

		Play("send MainMenuController Back", "wait 1");
		// With start false the test stops on level 2's before-start store, whose upgrade buttons
		// are PowerupUpgradeControllers too.
		ToLevel(2, false);
		Play("send PowerupUpgradeController@magnet Upgrade");
		Assert.Equal(1, PersistManager.GetPowerupLevel("magnet"));
		Assert.Equal(600, Coins());
		Assert.Equal("450", Text(All<PowerupUpgradeController>().First(p => p.powerupName == "magnet"), "upgrade_value"));
		Play("send BeforeStartStoreController StartGame", "wait 3");
		Assert.Equal(6, GameState.MAGNET_ACTIVE_TIME); // 4 s + 2 s a level
		Assert.Equal(7, GameState.ARMOR_ACTIVE_TIME); // 5 s + 2 s a level
	}

	[Fact]
	public void Job05_PurchasesFailUnpaidAndGrantWhenMadeToSucceed() {
		// 400 coins, so the bundle's coins show below as a plain sum.
		Returning();
		Launch();
		Play("send TabController UpgradePoo", "wait 1");
		PermanentFeatureController all = All<PermanentFeatureController>().First(f => f.featureName == "upgrade_all");
		// while the language popup blocks the buttons, neither purchase opens and the page stays
		Play("send MainMenuController ShowLangPopup", "wait 1");
		Play("send PermanentFeatureController@buy_doubler Buy", "send PermanentFeatureController@buy_upgrade_all Buy");
		Assert.True(Child(Find<MainMenuController>(), "poo_upgrade").activeSelf);
		Assert.Null(Find<UnibillPermanentPowerupController>());
		Play("send LangPopupController Back", "wait 1");
		// With no success queued the stub biller fails the purchase at once: the failure panel
		// shows and nothing is granted, so the buy button is still shown and the hero stays at
		// level 1.
		Play("send PermanentFeatureController@buy_upgrade_all Buy", "wait 1");
		Assert.True(Child(Find<UnibillPermanentPowerupController>(), "payment_failed").activeSelf);
		Play("send UnibillPermanentPowerupController Play", "wait 0.5");
		Assert.Equal(MainMenuController.MenuScreen.POO_UPGRADE, MainMenuController.SCREEN);
		Assert.True(Child(all, "buy").activeSelf);
		Assert.Equal(1, PersistManager.GetHeroUpgradeLevel());

		Play("send MainMenuController Back", "wait 1");
		ToEpisodes();
		// Queued just before the purchase; it makes only the next purchase of bundle 1 succeed,
		// once.
		Unibiller.SucceedNextPurchaseOf(UnibillPaymentController.BUNDLE_1_PRODUCT_ID);
		Play("send EpisodeController MoreCoins", "wait 0.5", "send UnibillMoreCoinsController BuyBundle1", "wait 1");
		Assert.True(Child(Find<UnibillMoreCoinsController>(), "payment_success").activeSelf);
		Assert.Equal(400 + UnibillPaymentController.BUNDLE_1_COINS, Coins());
		Assert.Contains("ReportPurchase " + DataspinController.DS_PURCHASE_BUNDLE_1, DataspinController.Calls);
		Play("send UnibillMoreCoinsController Play", "wait 0.5");
		Assert.Null(Find<UnibillMoreCoinsController>());
		Assert.True(Child(Find<EpisodeController>(), "episodes").activeSelf);
	}

	[Fact]
	public void Job06_LanguageChoiceSavedAndTextsFromLocaleFile() {
		// With no language saved, choosing de in the popup both saves it and moves on to the main
		// menu, whose texts are then German.
		Engine.LoadScene("splash");
		Play("wait 2", "send LangPopupController SetLang de", "wait 1");
		Assert.Equal("de", PersistManager.GetSavedLanguage());
		Assert.Equal("Stufe 1", Text(Find<HeroUpgradeController>(), "level_value"));

		// Back in the popup leaves the saved language as it was.
		Play("send MainMenuController ShowLangPopup", "wait 1", "send LangPopupController Back", "wait 1");
		Assert.Equal("de", PersistManager.GetSavedLanguage());
		Assert.NotNull(Find<PlayButtonController>()); // the main menu is shown again

		// Choosing another language brings the main menu back with the new texts and the matching
		// flag.
		Play("send MainMenuController ShowLangPopup", "wait 1", "send LangPopupController SetLang it", "wait 1");
		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.Equal("it", PersistManager.GetSavedLanguage());
		Assert.Equal("Livello 1", Text(Find<HeroUpgradeController>(), "level_value"));
		Assert.True(Child(Find<LocaleButtonController>(), "flag_it").activeSelf);
		Assert.False(Child(Find<LocaleButtonController>(), "flag_de").activeSelf);
	}

	[Fact]
	public void Job07_ShareLeaderboardAndScorePostedAfterLevel() {
		StartToMainMenu();
		// Both buttons are sent in one step; the share goes out as a share intent for the
		// facebook.katana package, and the GPS stub's list holds only the leaderboard call, since
		// the constructor cleared it.
		Play("send SocialActionController ShareOnFB", "send SocialActionController ShowLeaderBoard");
		Assert.Contains(AndroidSocialGate.Calls, c => c.StartsWith("StartShareIntent facebook.katana"));
		Assert.Contains("Design.NewEvent " + AnalyticsParams.DSGN_SHARE_FB, GA.Calls);
		Assert.Equal(new[] { "ShowLeaderBoard" }, GPSController.Calls);

		Play("send PlayButtonController PressedClick", "wait 3");
		// Level 1 is then played out by waiting; WaitFor allows up to 40 s, 80 half-second steps,
		// for its end.
		Play("contact HeroController PaperController");
		WaitFor(() => Find<LevelCompletedController>() != null, 40);
		Play("wait 3", "send LevelCompletedController ShareResult");
		// The score posted is the level number just passed, 1, and the shared text is
		// SHARE_LEVEL_TEXT filled with that number.
		Assert.Equal("PostScoreToLeaderBoard 1", GPSController.Calls.Last());
		Assert.Contains(AndroidSocialGate.Calls, c => c.Contains(string.Format(NativeShareController.SHARE_LEVEL_TEXT, 1)));
	}

	[Fact]
	public void Job08_EpisodesUnlockedStarsArrowsSelectPlayMoreCoinsBack() {
		// Stars saved for levels 1 and 2 (3 and 1) are what the star marks below check.
		Returning(16);
		PlayerPrefs.SetInt(GameParams.LEVEL_STAR_NUM_PREFIX + 1, 3);
		PlayerPrefs.SetInt(GameParams.LEVEL_STAR_NUM_PREFIX + 2, 1);
		Launch();
		ToEpisodes();
		EpisodeController episodes = Find<EpisodeController>();
		Assert.NotNull(Find<EpisodeUnlockedController>()); // episode 2 opened at level 16
		Assert.True(PersistManager.EpisodeUnlockedNotified());
		Assert.Equal(Episode.EPISODE_2, EpisodeController.CURRENT_EPISODE);
		Play("wait 3");
		Assert.Null(Find<EpisodeUnlockedController>());
		// Whether the named part under that level's button is active, such as locked, selected or
		// star2_value.
		Func<int, string, bool> shown = (level, part) => Child(All<LevelController>().First(l => l.levelNum == level), part).activeSelf;
		Assert.True(shown(16, "selected"));
		Assert.True(shown(17, "locked"));
		Assert.True(shown(1, "star3_value"));
		Assert.True(shown(2, "star1_value") && !shown(2, "star2_value"));
		// On episode 2 only the left arrow shows; after Left, on episode 1, only the right one
		// does.
		Assert.True(Child(episodes, "arrow_left").activeSelf && !Child(episodes, "arrow_right").activeSelf);

		Play("send EpisodeController Left", "wait 1");
		Assert.Equal(Episode.EPISODE_1, EpisodeController.CURRENT_EPISODE);
		Assert.True(Child(episodes, "arrow_right").activeSelf && !Child(episodes, "arrow_left").activeSelf);
		// Select moves the mark from 16 to 2 without starting a level, and 16 falls back to plain
		// unlocked.
		Play("send LevelController@level_2 Select");
		Assert.True(shown(2, "selected") && shown(16, "unlocked"));

		Play("send EpisodeController MoreCoins", "wait 0.5");
		Assert.NotNull(Find<UnibillMoreCoinsController>());
		Assert.False(Child(episodes, "episodes").activeSelf);
		Play("send UnibillMoreCoinsController Play", "wait 0.5");
		Assert.True(Child(episodes, "episodes").activeSelf);

		// Escape from the episodes returns to the main menu.
		Play("key escape", "wait 1");
		Assert.Equal("main_menu", Application.loadedLevelName);
		ToEpisodes();
		Assert.Null(Find<EpisodeUnlockedController>()); // shown once
		Play("send EpisodeController Left", "wait 1");
		Play("send LevelController@level_2 Play", "wait 1");
		Assert.Equal("poo_gameplay", Application.loadedLevelName);
		Assert.Equal(2, GameState.CURRENT_LEVEL_NUM);
		// Playing level 2 from episode 1's page sets both the level and the episode in GameState.
		Assert.Equal(1, GameState.CURRENT_EPISODE);
	}

	[Fact]
	public void Job09_LevelScrollsRecyclesZoomsAndLastSegmentWins() {
		Returning(3);
		Launch();
		ToLevel(3);
		Assert.Equal(14, GameState.CURRENT_SEGMENTS_NUM); // start, 6 x 7, glue, 5 x 9, end
		Transform miniPoo = Child(Find<TrackLineController>(), "mini_poo").transform;
		HashSet<float> zooms = new HashSet<float>();
		int most = 0;
		// At most 60 one-second steps; each step meets as many papers as are on the track at its
		// start, then records the segment count, checks the water layers and notes the zoom.
		for (int t = 0; t < 60 && Find<LevelCompletedController>() == null; t++) {
			for (int papers = All<PaperController>().Count(); papers > 0; papers--) {
				Play("contact HeroController PaperController");
			}
			most = Math.Max(most, All<SegmentController>().Count());
			// The water layer count must equal twice the buffer size at every step, not merely
			// stay within it.
			Assert.Equal(2 * WaterComposer.BUFFER_LAYER_SIZE, All<WaterLayerSegmentController>().Count());
			zooms.Add(GameState.CURRENT_CAM_ZOOM);
			Play("wait 1");
		}
		// The most segments seen at once equal the composer's buffer size, although the level has
		// 14.
		Assert.Equal(SegmentComposer.BUFFER_SIZE, most);
		// Both zoom values must have been seen during the run, and no other.
		Assert.Equal(new HashSet<float> { 1f, 0.8f }, zooms);
		Assert.InRange(miniPoo.localPosition.y, 200, 240); // the track line's poo near its top
		Assert.NotNull(Find<LevelCompletedController>());
		Play("wait 5");
		// Three stars, the collected paper added to the 400 saved coins and level 4 unlocked are
		// checked after 5 more seconds on the completion screen.
		Assert.Equal(3, PersistManager.GetStarsForLevel(3));
		Assert.Equal(400 + GameState.CURRENCY_COLLECTED, Coins());
		Assert.Equal(4, PersistManager.GetLastLevelUnlocked());
		Assert.Contains("Design.NewEvent " + AnalyticsParams.DSGN_LEVEL_PASSED_PREFIX + 3, GA.Calls);
	}

	[Fact]
	public void Job10_TapsMoveTheHeroLaneByLaneTurnSpeedChangesIt() {
		StartToMainMenu();
		Play("send PlayButtonController PressedClick");
		WaitFor(() => GameState.CURRENT_STATE == GameState.State.GAME_PLAY, 3);
		Assert.Null(Hero); // the poo still drops in: a tap does nothing
		// x 100 is on the left half of the 720-wide screen; this tap moves nothing, and 1.8 s
		// later the hero stands in its starting lane, 6.
		Play("tap 100 400", "wait 1.8");
		Assert.Equal(6, GameState.HERO_LANE_POS);
		Func<float> x = () => Hero.transform.localPosition.x;
		Play("tap 100 400");
		// Lanes count from 1 while LANE_ANCHOR_POINTS is indexed from 0, so lane 5 sits at index
		// 4; right after the tap the hero is still right of it, on its way.
		Assert.Equal(5, GameState.HERO_LANE_POS);
		Assert.True(x() > GameParams.LANE_ANCHOR_POINTS[4]); // on its way
		Play("wait 0.5");
		Assert.Equal(GameParams.LANE_ANCHOR_POINTS[4], x());
		// x 620 is on the right half: two taps take the hero from lane 5 to 7.
		Play("tap 620 400", "tap 620 400", "wait 0.5");
		Assert.Equal(7, GameState.HERO_LANE_POS);
		Assert.Equal(GameParams.LANE_ANCHOR_POINTS[6], x());

		// With turn_faster the change from lane 7 to 8 lands within the same step.
		Collect("TurnSpeedController", "turn_faster");
		Play("tap 620 400");
		Assert.Equal(GameParams.LANE_ANCHOR_POINTS[7], x()); // at once

		// turn_slower ends the fast turn; going from lane 8 back to 7, the hero is still more than
		// 20 units short 0.2 s in, and has arrived after 0.7 s in all.
		Collect("TurnSpeedController", "turn_slower");
		Assert.False(GameState.TURN_FAST_ACTIVE);
		Play("tap 100 400", "wait 0.2");
		Assert.True(x() > GameParams.LANE_ANCHOR_POINTS[6] + 20); // a third of the speed
		Play("wait 0.5");
		Assert.Equal(GameParams.LANE_ANCHOR_POINTS[6], x());
	}

	[Fact]
	public void Job11_CollectiblesFillThePaperMeterPowerupsLastTheirTime() {
		StartToMainMenu();
		Play("send PlayButtonController PressedClick", "wait 3");
		for (int i = 0; i < 3; i++) {
			Play("contact HeroController PaperController"); // a combo: 1 + 2 + 3
		}
		Assert.Equal(6, GameState.CURRENCY_COLLECTED);
		Assert.Equal("6", Text(Find<PaperMeterController>(), "trash_currency_value"));
		Assert.Contains(All<NotifyAnimController>(), n => Child(n, "combo_3").activeSelf);

		Collect("CoinDoublerController", "paper_doubler");
		// The paper after the doubler adds 2, so 6 + 2 = 8.
		Play("wait 1", "contact HeroController PaperController");
		Assert.Equal(8, GameState.CURRENCY_COLLECTED);

		Collect("MagnetController", "magnet");
		Collect("ArmorController", "armor");
		Assert.True(GameState.MAGNET_ACTIVE && GameState.ARMOR_ACTIVE && GameState.PAPER_DOUBLER_ACTIVE);
		// Half a second past the magnet's time both the magnet and the doubler have run out, while
		// the armor still runs.
		Play("wait " + (GameState.MAGNET_ACTIVE_TIME + 0.5f));
		Assert.False(GameState.MAGNET_ACTIVE);
		Assert.False(GameState.PAPER_DOUBLER_ACTIVE);
		// a new doubler shows on every paper, those it ran out on while blinking too
		Collect("CoinDoublerController", "paper_doubler");
		Play("wait 0.1");
		Assert.All(All<PaperController>(), p => Assert.True(Child(p, "doubler").activeSelf && Child(p, "doubler").renderer.enabled));
		// The waits since the armor was collected add up to (MAGNET + 0.5) + 0.1 + (ARMOR - MAGNET
		// - 0.1) = ARMOR_ACTIVE_TIME + 0.5.
		Play("wait " + (GameState.ARMOR_ACTIVE_TIME - GameState.MAGNET_ACTIVE_TIME - 0.1f));
		Assert.False(GameState.ARMOR_ACTIVE);

		// each box gives one of the five powerups; boxes enough give each of them
		string[] gifts = { "magnet", "armor", "turn_faster", "turn_slower", "paper_doubler" };
		Func<List<AbstractItemController>> powerups = () => All<AbstractItemController>().Where(p => gifts.Any(g => p.name.StartsWith(g))).ToList();
		HashSet<string> given = new HashSet<string>();
		// Up to 20 boxes, stopping once all five kinds have come out; each box must add exactly
		// one new powerup within 0.3 s.
		for (int box = 0; box < 20 && given.Count < gifts.Length; box++) {
			List<AbstractItemController> before = powerups();
			Powerup("mistery_box");
			Play("wait 0.3");
			AbstractItemController gift = Assert.Single(powerups().Except(before));
			given.Add(gifts.First(g => gift.name.StartsWith(g)));
		}
		Assert.Equal(gifts.Length, given.Count);
	}

	[Fact]
	public void Job12_ObstaclesKillUnlessArmorOrReviveImmunityThenLevelFailedKeepsCoins() {
		Returning(2);
		Launch();
		ToLevel(2);
		// the obstacles that kill: predators, explosives, acid, steam
		Type[] killers = { typeof(CrocoController), typeof(SharkController), typeof(MovingCrocoController), typeof(MineController),
			typeof(MovingMineController), typeof(BombController), typeof(DynamiteController), typeof(StaticDynamiteController),
			typeof(AcidController), typeof(SteamController) };
		// Whether any object of that obstacle type is in the scene; killer() gives the contact
		// command for the first such type, and First throws when none is on the track.
		Func<Type, bool> onTrack = k => UnityEngine.Object.FindObjectsOfType(k).Any();
		Func<string> killer = () => "contact HeroController " + killers.First(onTrack).Name;
		// a bomb that went off at the hero comes back from the pool with the collider it had
		SpawnController spawn = Find<SpawnController>();
		// Spawns a water bomb on the first segment found; the pool hands back despawned bombs
		// before it makes new ones.
		Func<Transform> bomb = () => spawn.SpawnObstacleWater(Find<SegmentController>().transform, "obstacle_bomb_water");
		Transform exploded = bomb();
		Vector3 size = Child(exploded, "my_collider").GetComponent<BoxCollider>().size;
		// Put on the hero so it goes off there; 2.5 s later it is despawned and inactive.
		exploded.position = new Vector3(GameState.HERO_X_POS, GameState.HERO_Y_POS, 100);
		Play("wait 2.5");
		Assert.False(exploded.gameObject.activeSelf);
		// Spawns spares until the pool returns the exploded bomb, whose collider size must then
		// match what it was before it went off.
		while (bomb() != exploded) { } // the pool hands out its other spare bombs first
		Assert.Equal(size, Child(exploded, "my_collider").GetComponent<BoxCollider>().size);
		Play("contact HeroController PaperController");
		// The coins gathered before death, which are kept in full when the level fails at the end.
		int collected = GameState.CURRENCY_COLLECTED;
		Collect("ArmorController", "armor");
		// Every killer type on the track in turn; the armor absorbs them all.
		foreach (Type kind in killers.Where(onTrack).ToList()) {
			Play("contact HeroController " + kind.Name);
		}
		Assert.Equal(HeroState.HERO_PLAYING, GameState.HERO_STATE); // the armor takes them all
		Assert.Contains(All<iTween>(), t => t.name == "segments"); // the track shakes
		// The armor runs out before the crocodile below meets the hero.
		Play("wait " + GameState.ARMOR_ACTIVE_TIME);
		// a crocodile right of the hero turns to it to bite; what the dead hero meets next kills it no more
		spawn.SpawnObstacleWater(Find<SegmentController>().transform, "obstacle_croco_water");
		Play("wait 0.2");
		CrocoController croco = Find<CrocoController>();
		croco.transform.position = new Vector3(GameState.HERO_X_POS + 200, GameState.HERO_Y_POS, 100);
		Play("contact HeroController CrocoController");
		Assert.Equal(HeroState.HERO_DESTROYED, GameState.HERO_STATE);
		Assert.Equal(180, Child(croco, "pivot").transform.localEulerAngles.y);
		// Two more hits on the dead hero must not add a second revive offer.
		Play("contact HeroController CrocoController", "contact HeroController BombController", "wait 2");
		Assert.Single(All<ReviveController>());
		// The first revive costs 50, so 400 - 50 = 350 coins are left.
		Assert.Equal("50", Text(Find<ReviveController>(), "item_price_value"));
		Play("send ReviveController Revive");
		WaitFor(() => GameState.HERO_STATE == HeroState.HERO_PLAYING, 3);
		Assert.Equal(350, Coins());
		// During revive immunity the next killer, whichever is first on the track, leaves the hero
		// playing.
		Assert.True(GameState.HERO_REVIVE_IMMORTAL);
		Play(killer());
		Assert.Equal(HeroState.HERO_PLAYING, GameState.HERO_STATE);

		// Once immunity is over, the acid kills.
		Play("wait " + GameState.HERO_REVIVE_IMMORTAL_TIME);
		// acid: the hero fades out green
		spawn.SpawnObstacleGround(Find<SegmentController>().transform, "obstacle_acid_ground");
		// The sprite is added under death_acid/img before the contact, so the colour the acid
		// death sets can be read back.
		tk2dSprite acid = Child(Child(Hero, "death_acid").transform, "img").AddComponent<tk2dSprite>();
		Play("contact HeroController AcidController", "wait 0.1");
		Assert.Equal(HeroState.HERO_DESTROYED, GameState.HERO_STATE);
		Assert.StartsWith("RGBA(0.478, 0.996, 0.667, 0.9", acid.color.ToString());
		Play("wait 2");
		// The second revive costs 100, twice the first.
		Assert.Equal("100", Text(Find<ReviveController>(), "item_price_value"));
		Play("send ReviveController Exit", "wait 2");
		Assert.NotNull(Find<LevelFailedController>());
		// Exit keeps both the 350 left after reviving and the coins collected before.
		Assert.Equal(350 + collected, Coins());
		Assert.Contains("Design.NewEvent " + AnalyticsParams.DSGN_LEVEL_FAILED_PREFIX + 2, GA.Calls);
	}

	[Fact]
	public void Job13_ChaseEnemyComesSmallHitsBringItCloserItsBiteEndsTheLevel() {
		Returning(4);
		Launch();
		ToLevel(4);
		// Up to 30 s until the level switches to chase mode; the music then plays at pitch 1.2.
		WaitFor(() => GameState.MODE_CHASE, 30);
		Assert.Equal(1.2f, Music().pitch);
		Play("wait 3");
		EnemyChaseController enemy = Find<EnemyChaseController>();
		// The enemy starts between -450 and -350; three hits of 40 each move that range to -330
		// and -230.
		Assert.InRange(enemy.transform.localPosition.y, -450, -350);
		for (int i = 0; i < 3; i++) {
			Play("contact HeroController SmallObstacleController");
		}
		Play("wait 1");
		Assert.InRange(enemy.transform.localPosition.y, -330, -230); // 3 x 40 closer
		Assert.Equal(HeroState.HERO_PLAYING, GameState.HERO_STATE);
		// a hit obstacle's smoke goes with it; back from the pool and gone again unhit, it takes no other's smoke
		SpawnController spawn = Find<SpawnController>();
		SmallObstacleController hit = Find<SmallObstacleController>();
		Play("contact HeroController SmallObstacleController");
		// hit goes back to the pool after its contact while next is then hit; hit is spawned again
		// and despawned unhit, and next's smoke must still be active.
		spawn.DespawnObstacle(hit.transform);
		SmallObstacleController next = Find<SmallObstacleController>();
		Play("contact HeroController SmallObstacleController");
		SmokeController smoke = next.gameObject.GetComponentsInChildren<SmokeController>()[0];
		// Keeps spawning small ground obstacles until the pool hands hit back.
		while (spawn.SpawnObstacleGround(Find<SegmentController>().transform, "obstacle_small_ground") != hit.transform) { }
		spawn.DespawnObstacle(hit.transform);
		Assert.True(smoke.gameObject.activeSelf);

		Play("contact HeroController EnemyChaseController");
		Assert.Equal(HeroState.HERO_DESTROYED, GameState.HERO_STATE);
		Play("wait 2");
		Assert.NotNull(Find<LevelFailedController>()); // no revive after the bite
		Assert.Null(Find<ReviveController>());
		spawn.SpawnChaseEnemy(); // another one that reaches the dead hero ends nothing more
		Play("contact HeroController EnemyChaseController", "wait 2");
		// Still one failed screen: the second bite started nothing.
		Assert.Single(All<LevelFailedController>());
	}

	[Fact]
	public void Job14_BossTutorialThenGreenDynamiteHitsEmptyTheBarAndExplodeIt() {
		Returning(5);
		Launch();
		ToLevel(5);
		// Level 5 reaches the boss tutorial within 30 s, and the boss appears only after it, 6.5 s
		// later.
		WaitFor(() => GameState.CURRENT_STATE == GameState.State.GAME_BOSS_TUTORIAL, 30);
		Assert.Null(Find<EnemyBossController>());
		Play("wait 6.5");
		Assert.Equal(GameState.State.GAME_PLAY, GameState.CURRENT_STATE);
		EnemyBossController boss = Find<EnemyBossController>();
		Assert.Equal(3f, boss.HP); // levels 1 to 5
		Assert.Equal(1.2f, Music().pitch);
		for (int hits = 1; hits <= 3; hits++) {
			// Each round waits up to 10 s for a green dynamite, picks it up, and its flying copy
			// hits the boss: HP goes 3, 2, 1, 0.
			WaitFor(() => All<GreenDynamiteController>().Any(), 10);
			Play("contact HeroController GreenDynamiteController", "contact GreenDynamiteFlyingController EnemyBossController");
			Assert.Equal(3 - hits, GameState.ENEMY_BOSS_HP);
			if (hits < 3) {
				// The bar's clip width is the HP share, 2/3 = 0.67 after the first hit and 1/3 =
				// 0.33 after the second, matched as Rect's two-decimal ToString prints it.
				Assert.Contains("width:" + ((3 - hits) / 3f).ToString("F2", System.Globalization.CultureInfo.InvariantCulture),
					Child(boss, "enemy_bar_value").GetComponent<tk2dClippedSprite>().ClipRect.ToString());
			}
		}
		// A flying dynamite spawned at a boss already at 0 HP, while it explodes, must not take
		// its HP below 0.
		Find<SpawnController>().SpawnGreenDynamiteFlying(boss.transform.position);
		Play("contact GreenDynamiteFlyingController EnemyBossController"); // a late hit while it explodes
		Assert.Equal(0, GameState.ENEMY_BOSS_HP);
		Play("wait 0.5");
		Assert.Null(Find<EnemyBossController>());
		Assert.NotNull(Find<EnemyBossExplosionController>());
		Assert.Equal(HeroState.HERO_PLAYING, GameState.HERO_STATE);

		// the next boss, the same one back from the pool, is seen and can be hit
		Find<SpawnController>().SpawnBossEnemy();
		Play("wait 1");
		Assert.True(Child(boss, "pivot").activeSelf);
		Find<SpawnController>().SpawnGreenDynamiteFlying(boss.transform.position);
		Play("contact GreenDynamiteFlyingController EnemyBossController");
		// The boss back from the pool starts again at 3 HP, so one hit leaves 2.
		Assert.Equal(2f, GameState.ENEMY_BOSS_HP);
	}

	[Fact]
	public void Job15_EscapePausesResumeReplayAndMenu() {
		Returning(2);
		Launch();
		ToLevel(2);
		// Escape during play pauses: the pause screen is up, the music stops and the distance does
		// not grow over a second.
		Play("key escape");
		Assert.Equal(GameState.GameScreen.PAUSE_MENU, GameState.SCREEN);
		Assert.NotNull(Find<PauseMenuController>());
		Assert.False(Music().isPlaying);
		float distance = GameState.CURRENT_DISTANCE;
		Play("wait 1");
		Assert.Equal(distance, GameState.CURRENT_DISTANCE);

		Play("send PauseMenuController Resume", "wait 1");
		Assert.Equal(GameState.GameScreen.GAME, GameState.SCREEN);
		Assert.True(Music().isPlaying);
		Assert.True(GameState.CURRENT_DISTANCE > distance);

		// GameController Pause opens the same pause menu as escape; Replay restarts level 2
		// without the before-start store.
		Play("send GameController Pause", "send PauseMenuController Replay", "wait 4");
		Assert.Equal("poo_gameplay", Application.loadedLevelName);
		Assert.Null(Find<BeforeStartStoreController>()); // a replay starts at once
		Assert.NotNull(Hero);

		Play("key escape", "send PauseMenuController GoToMenu", "wait 1");
		Assert.Equal("main_menu", Application.loadedLevelName);
	}

	[Fact]
	public void Job16_BeforeStartStoreUpgradesMoreCoinsBackAndStart() {
		// 100 coins, less than armor's first level at 150.
		Returning(3, 100);
		Launch();
		ToLevel(2, false);
		Play("wait 1");
		BeforeStartStoreController store = Find<BeforeStartStoreController>();
		Assert.Equal(GameState.GameScreen.BEFORE_START_STORE_MENU, GameState.SCREEN);
		Assert.Equal("2", Text(store, "level_num"));
		Assert.Null(Hero);
		Play("send PowerupUpgradeController@armor Upgrade", "wait 0.5"); // 150 > 100 coins
		Assert.Equal(0, PersistManager.GetPowerupLevel("armor"));
		Assert.NotNull(Find<UnibillMoreCoinsController>());
		Assert.False(store.gameObject.activeSelf);
		Play("send UnibillMoreCoinsController Play", "wait 0.5");
		Assert.True(store.gameObject.activeSelf);

		// Back from the store leads to the episodes; playing level 2 again shows the store, and
		// StartGame begins the level.
		Play("send BeforeStartStoreController Back", "wait 1");
		Assert.Equal("episodes", Application.loadedLevelName);
		Play("send LevelController@level_2 Play", "wait 1", "send BeforeStartStoreController StartGame", "wait 3");
		Assert.Null(Find<BeforeStartStoreController>());
		Assert.NotNull(Hero);
		Assert.Equal(GameState.State.GAME_PLAY, GameState.CURRENT_STATE);
	}

	[Fact]
	public void Job17_SoundAndMusicFollowSettingsAdsStopAfterPurchase() {
		Returning();
		// Music is turned off before the launch, so the menu music does not play.
		PlayerPrefs.SetInt(GameParams.MUSIC_ENABLED_NAME, 0);
		Launch();
		Assert.False(Music().isPlaying);
		// Ads are still on, so the menu asks for an interstitial.
		Assert.Equal("ShowInterstitialInMenu", AdManager.Calls.Last());
		// The permanent doubler is queued to succeed, so the buy below completes, plays the
		// level_completed sound and removes the ads.
		Unibiller.SucceedNextPurchaseOf(UnibillPaymentController.PERMANENT_DOUBLER_PRODUCT_ID);
		Play("send TabController UpgradePoo", "wait 1");
		string log = Log(() => {
			Play("send PermanentFeatureController@buy_doubler Buy", "wait 1", "send UnibillPermanentPowerupController Play");
		});
		Assert.Contains("PlaySound -> level_completed", log);
		Assert.Contains("RemoveAds", AdManager.Calls);

		PlayerPrefs.SetInt(GameParams.MUSIC_ENABLED_NAME, 1);
		PlayerPrefs.SetInt(GameParams.SOUND_ENABLED_NAME, 0);
		// After the relaunch the removal is remembered and the interstitial is skipped; sound off
		// means no PlaySound line while starting to play.
		Relaunch();
		Assert.True(Music().isPlaying);
		Assert.Equal("ShowInterstitialInMenu skipped: ads removed", AdManager.Calls.Last());
		Assert.DoesNotContain("PlaySound", Log(() => Play("send PlayButtonController PressedClick", "wait 2")));
	}

	// MusicManager's music source (the looping one)
	static AudioSource Music() {
		return All<AudioSource>().First(a => a.loop);
	}
}
