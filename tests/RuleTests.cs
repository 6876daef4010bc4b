// The rules under the jobs: segment definitions, prices, powerup times and thresholds, stars, revive
// price, saved progress, combos and the doubler, the composers' FIFO order, billing, the boss's HP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest {

	// a level of episode 1 from its first segment (a replay start skips the before-start store)
	static GameController RunLevel(int level) {
		// Every level here is run in episode 1.
		GameState.CURRENT_EPISODE = 1;
		GameState.CURRENT_LEVEL_NUM = level;
		// A replay start skips the store before the start, so the level runs from its first
		// segment.
		GameController.REPLAY_START = true;
		Engine.LoadScene("poo_gameplay");
		Play("wait 0.1");
		return Find<GameController>();
	}

	static IEnumerable<T> All<T>() where T : Component {
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).OfType<T>();
	}

	static bool Shown(Component root, string child) {
		return GameUtils.FindChild(root.gameObject, child).activeInHierarchy;
	}

	static string Text(Component root, string child) {
		return GameUtils.FindChild(root.gameObject, child).GetComponent<tk2dTextMesh>().text;
	}

	static int Coins() {
		return PersistManager.GetGlobalTrashCurrency();
	}

	// a segment's definition type by its prefab: "segment_9_chase(Clone)" -> 9_chase
	static string Kind(Transform segment) {
		// "segment_7_9_glue(Clone)" → 7_9_glue.
		return segment.name.Replace("segment_", "").Replace("(Clone)", "");
	}

	// "7_start 7*2 9_chase:BC" -> 7_start 7 7 9_chase:BC
	static List<string> Expand(string run) {
		// Tokens are split on single spaces. "7*2" becomes two "7"s, and any other token is kept
		// as it is.
		return run.Split(' ').SelectMany(s => s.Contains('*')
			? Enumerable.Repeat(s.Split('*')[0], int.Parse(s.Split('*')[1])) : new[] { s }).ToList();
	}

	// LevelCreator's steps: a start, a glue where the width changes (7 <-> 9, chase and boss are 9 wide), the
	// steps' segments, an end; chase and boss marked on their first and last segment; the count for the track
	// line; Last on the final segment, then nothing more
	[Theory]
	[InlineData(4, "7_start 7*5 7_9_glue 9_chase:BC 9_chase*5 9_chase:AC 9_7_glue 7*5 7_end:L")]
	[InlineData(12, "7_start 7*5 7_9_glue 9_chase:BC 9_chase*8 9_chase:AC 9_boss:BB 9_boss*8 9_boss:AB 9*4 9_7_glue 7*4 7_end:L")]
	[InlineData(15, "7_start 7 7_9_glue 9_boss:BB 9_boss*28 9_boss:AB 9_end:L")]
	public void LevelStepsBecomeSegmentDefinitions(int level, string expected) {
		StartToMainMenu();
		RunLevel(level);
		int count = GameState.CURRENT_SEGMENTS_NUM;
		SpawnController spawner = Find<SpawnController>();
		spawner.PrepareSegmentDefs();
		List<string> got = new List<string>();
		Transform t;
		while ((t = spawner.SpawnNextSegment(Vector3.zero)) != null) {
			SegmentController s = t.GetComponent<SegmentController>();
			string name = Kind(t);
			// For a glue, the third character is the width it leads to. "9_7_glue" → '7' → type 0,
			// and any 9-wide segment → type 1.
			Assert.Equal(name[name.EndsWith("glue") ? 2 : 0] == '7' ? 0 : 1, s.segmentType); // a glue: the width it leads to
			got.Add(name + (s.BeforeChase ? ":BC" : "") + (s.AfterChase ? ":AC" : "") + (s.BeforeBoss ? ":BB" : "")
				+ (s.AfterBoss ? ":AB" : "") + (s.Last ? ":L" : ""));
			// Each segment goes straight back to the pool, so the loop only walks the definitions
			// and never builds a track.
			PoolManager.Pools[SpawnParams.SEGMENTS_POOL_NAME].Despawn(t);
		}
		Assert.Equal(Expand(expected), got);
		// The track line's count must match the definitions actually spawned.
		Assert.Equal(got.Count, count);
		// After the Last segment the spawner keeps returning null.
		Assert.Null(spawner.SpawnNextSegment(Vector3.zero));
	}

	// in a chase every CHASE_DYNAMITE_TRESHOLD-th ground obstacle is dynamite, in a boss fight every
	// BOSS_DYNAMITE_TRESHOLD-th is green dynamite (level 12: 18 and 6, counted from each one's start); the
	// others are small obstacles, or what their holder asks for
	[Fact]
	public void ChasesAndBossFightsHoldDynamiteEveryTresholdThGroundObstacle() {
		StartToMainMenu();
		RunLevel(12);
		SpawnController spawner = Find<SpawnController>();
		spawner.PrepareSegmentDefs();
		var asked = new Dictionary<string, List<string>> { ["9_chase"] = new List<string>(), ["9_boss"] = new List<string>() };
		var got = new Dictionary<string, List<string>> { ["9_chase"] = new List<string>(), ["9_boss"] = new List<string>() };
		Transform t;
		while ((t = spawner.SpawnNextSegment(Vector3.zero)) != null) {
			string kind = Kind(t);
			foreach (ObstacleHolder h in t.gameObject.GetComponentsInChildren<ObstacleHolder>().Where(h => h.obstacleType == 2 && asked.ContainsKey(kind))) {
				// A holder without a name gets the small ground obstacle.
				asked[kind].Add(h.obstacleName ?? "obstacle_small_ground");
				got[kind].Add(h.transform.GetChild(0).name.Replace("(Clone)", ""));
			}
		}
		// Every 18th obstacle is replaced, counted from 1, so positions 18, 36 and so on are
		// dynamite.
		Assert.Equal(asked["9_chase"].Select((n, i) => (i + 1) % 18 == 0 ? "obstacle_dynamite_ground" : n), got["9_chase"]);
		Assert.Equal(asked["9_boss"].Select((n, i) => (i + 1) % 6 == 0 ? "obstacle_green_dynamite_ground" : n), got["9_boss"]);
		// At least one replacement must fall inside each run, or the checks above would be empty.
		Assert.True(got["9_chase"].Count >= 18 && got["9_boss"].Count >= 6);
	}

	// the next level costs 500 x the hero's level, 50 + a step x the powerup's next level (magnet 200, others
	// 100), shown on the button; with too few coins nothing is bought or paid and the more-coins popup opens
	[Theory]
	[InlineData("hero", 500, 500)]
	[InlineData("armor", 150, 100)]
	[InlineData("magnet", 250, 200)]
	[InlineData("fastmove", 150, 100)]
	[InlineData("doubler", 150, 100)]
	public void UpgradesCostMoreEachLevelAndNeedTheCoins(string item, int first, int step) {
		// These are exactly the first two prices, first + (first + step). Armor, for example: 150
		// + 250 = 400. The third upgrade then costs more than is left.
		PlayerPrefs.SetInt(GameParams.GLOBAL_COINS_NAME, first + first + step);
		StartToMainMenu();
		bool hero = item == "hero";
		Play("send MainMenuController " + (hero ? "GoToPooUpgradeMenu" : "GoToPowerupsMenu"), "wait 1");
		Component button = hero ? Find<HeroUpgradeController>() : All<PowerupUpgradeController>().First(p => p.powerupName == item);
		// The hero starts at level 1, so one is subtracted to count upgrades bought.
		Func<int> bought = () => hero ? PersistManager.GetHeroUpgradeLevel() - 1 : PersistManager.GetPowerupLevel(item);
		for (int level = 0; level <= 2; level++) {
			int price = first + level * step, coins = Coins();
			Assert.Equal("" + price, Text(button, "upgrade_value"));
			// Powerup buttons are told apart by object name.
			Play("send " + button.GetType().Name + (hero ? "" : "@" + button.name) + " Upgrade");
			// The third try, at level 2, finds 0 coins, so nothing is paid.
			Assert.Equal(level < 2 ? coins - price : coins, Coins());
			Assert.Equal(Math.Min(level + 1, 2), bought());
		}
		Assert.Equal(0, Coins());
		Assert.Equal(MainMenuController.MenuScreen.MORE_COINS_POPUP, MainMenuController.SCREEN);
		Assert.NotNull(Find<UnibillMoreCoinsController>());
	}

	// a level starts with the powerup times of the saved levels: 2 s a level, magnet from 4 s, the others from 5 s
	[Fact]
	public void PowerupTimesGrowWithTheirLevels() {
		PlayerPrefs.SetInt("magnet_level", 1);
		PlayerPrefs.SetInt("armor_level", 2);
		PlayerPrefs.SetInt("fastmove_level", 3);
		PlayerPrefs.SetInt("doubler_level", 4);
		StartToMainMenu();
		RunLevel(3);
		// magnet 4 + 2 × 1 = 6, armor 5 + 2 × 2 = 9, fastmove 5 + 2 × 3 = 11, doubler 5 + 2 × 4 =
		// 13.
		Assert.Equal(6f, GameState.MAGNET_ACTIVE_TIME);
		Assert.Equal(9f, GameState.ARMOR_ACTIVE_TIME);
		Assert.Equal(11f, GameState.TURN_SPEED_ACTIVE_TIME);
		Assert.Equal(13f, GameState.PAPER_DOUBLER_ACTIVE_TIME);
	}

	// dynamite every TRESHOLD-th ground obstacle: boss fights after level 5 (episode 1: 18 - level, 2: 32 - level),
	// chases from level 5 (30 - level, 40 - level), else -1; boss HP 3 up to level 5, then 3 + level / 5, 15 at 15,
	// 20 at 30
	[Theory]
	[InlineData(1, 4, -1, -1, 3f)]
	[InlineData(1, 5, -1, 25, 3f)]
	[InlineData(1, 12, 6, 18, 5.4f)]
	[InlineData(1, 15, 3, 15, 15f)]
	[InlineData(2, 20, 12, 20, 7f)]
	[InlineData(2, 30, 2, 10, 20f)]
	public void TresholdsAndBossHpFollowTheLevel(int episode, int level, int boss, int chase, float hp) {
		GameState.CURRENT_EPISODE = episode;
		GameState.CURRENT_LEVEL_NUM = level;
		GameState.ResetGameState(false);
		// Level 12 of episode 1: boss 18 − 12 = 6 and chase 30 − 12 = 18. Episode 2, level 20: 32
		// − 20 = 12 and 40 − 20 = 20.
		Assert.Equal(boss, GameState.BOSS_DYNAMITE_TRESHOLD);
		Assert.Equal(chase, GameState.CHASE_DYNAMITE_TRESHOLD);
		// Level 12 → 3 + 12/5 = 5.4 and level 20 → 3 + 4 = 7. Levels 15 and 30 are fixed at 15 and
		// 20, not 6 and 9. Compared to 3 decimals.
		Assert.Equal(hp, GameState.SetEnemyMaxHP(), 3);
	}

	// stars from the share of spawned paper collected: up to 10 % one, up to 40 % two, more three; none
	// spawned: three. The completed menu shows them and they are saved
	[Theory]
	[InlineData(1, 10, 1)]
	[InlineData(4, 10, 2)]
	[InlineData(5, 10, 3)]
	[InlineData(0, 0, 3)]
	public void StarsFollowTheShareOfPaperCollected(int collected, int spawned, int stars) {
		StartToMainMenu();
		GameController game = RunLevel(3);
		// 1/10 is 10 % → one star, 4/10 is 40 % → two, 5/10 → three. 0 of 0 gives three, with no
		// division by zero.
		GameState.CURRENCY_ITEMS_COLLECTED = collected;
		GameState.CURRENCY_ITEMS_SPAWNED = spawned;
		game.LevelCompleted();
		Play("wait 4");
		Assert.Equal(stars, PersistManager.GetStarsForLevel(3));
		LevelCompletedController menu = Find<LevelCompletedController>();
		// A star counts as shown when its star_jar child is visible.
		Assert.Equal(stars, Enumerable.Range(1, 3).Count(i => Shown(GameUtils.FindChild(menu.gameObject, "star_" + i).transform, "star_jar")));
	}

	// reviving costs 50 x (revives in a row + 1), always 10 on level 1; too few coins: no revive, no payment,
	// the more-coins popup
	[Theory]
	[InlineData(3, 50, 100, 150)]
	[InlineData(1, 10, 10, 10)]
	public void RevivePriceRisesWithEachReviveInARow(int level, int first, int second, int third) {
		// The coins cover only the first two revives, so the third finds too few.
		PlayerPrefs.SetInt(GameParams.GLOBAL_COINS_NAME, first + second);
		StartToMainMenu();
		GameController game = RunLevel(level);
		Play("wait 3");
		int[] prices = { first, second, third };
		for (int i = 0; i < 3; i++) {
			// The level runs on its own for 3 s before the first death.
			game.GameOver(false, 0, true);
			ReviveController revive = Find<ReviveController>();
			int coins = Coins();
			Assert.Equal("" + prices[i], Text(revive, "item_price_value"));
			Play("send ReviveController Revive", "wait 4");
			Assert.Equal(i < 2 ? coins - prices[i] : coins, Coins());
			// The count stays at 2 because the third revive is never paid for.
			Assert.Equal(Math.Min(i + 1, 2), GameState.REVIVES_IN_ROW);
		}
		Assert.Null(Find<ReviveController>());
		Assert.NotNull(Find<UnibillMoreCoinsController>());
	}

	// a better result raises a level's stars, a worse one keeps them; the last unlocked level only grows; both
	// come back from the saved prefs file through the splash
	[Fact]
	public void StarsAndUnlockedLevelAreKeptAcrossLoads() {
		string file = Path.GetTempFileName();
		try {
			PlayerPrefs.Load(file);
			StartToMainMenu();
			// Level 3 with 2/10 gives two stars, 5/10 raises that to three, and 1/10 keeps three.
			// Level 2 then leaves the last unlocked level at 4.
			foreach (int[] run in new[] { new[] { 3, 2 }, new[] { 3, 5 }, new[] { 3, 1 }, new[] { 2, 5 } }) {
				GameController game = RunLevel(run[0]);
				GameState.CURRENCY_ITEMS_COLLECTED = run[1];
				GameState.CURRENCY_ITEMS_SPAWNED = 10;
				game.LevelCompleted();
				Play("wait 0.1");
			}
			Assert.Equal(3, PersistManager.GetStarsForLevel(3));
			Assert.Equal(4, GameParams.LAST_UNLOCKED_LEVEL);

			// Clearing prefs and the static unlock before reloading the file proves the values
			// come from the file.
			PlayerPrefs.DeleteAll();
			GameParams.LAST_UNLOCKED_LEVEL = 1;
			Engine.Reset();
			PlayerPrefs.Load(file);
			Engine.LoadScene("splash");
			Play("wait 3");
			Assert.Equal(4, GameParams.LAST_UNLOCKED_LEVEL);
			Engine.LoadScene("episodes");
			Play("wait 1");
			LevelController[] levels = All<LevelController>().OrderBy(l => l.levelNum).ToArray();
			// The array is ordered by level number from index 0, so levels[2] is level 3.
			Assert.True(Shown(levels[2], "star3_value"));
			Assert.True(Shown(levels[1], "star3_value"));
			Assert.True(Shown(levels[3], "selected"));
			Assert.True(Shown(levels[4], "locked"));
		} finally {
			// Done in finally so the temp file is always removed and the prefs are detached from
			// it.
			PlayerPrefs.Load(null);
			File.Delete(file);
		}
	}

	// each paper within half a second of the last counts one more (1..5), after 5 or a pause it starts over
	[Fact]
	public void PaperCombosCountUpThenStartOver() {
		StartToMainMenu();
		GameController game = RunLevel(3);
		GameState.CURRENCY_COLLECTED = 0;
		GameState.CURRENCY_ITEMS_COLLECTED = 0;
		for (int i = 0; i < 5; i++) {
			game.PaperCollected(Vector3.zero);
		}
		// 1 + 2 + 3 + 4 + 5 = 15.
		Assert.Equal(15, GameState.CURRENCY_COLLECTED);
		Play("wait 0.1");
		game.PaperCollected(Vector3.zero);
		game.PaperCollected(Vector3.zero);
		// After 5 the combo restarts even within half a second: 1 + 2 = 3, giving 18.
		Assert.Equal(18, GameState.CURRENCY_COLLECTED);
		Play("wait 0.6");
		game.PaperCollected(Vector3.zero);
		// The 0.6 s pause restarts the combo at 1. The item count goes by papers, not value: 5 + 2
		// + 1 = 8.
		Assert.Equal(19, GameState.CURRENCY_COLLECTED);
		Assert.Equal(8, GameState.CURRENCY_ITEMS_COLLECTED);
	}

	// while the doubler lasts each paper counts twice its combo value
	[Fact]
	public void DoublerDoublesPaperWhileItLasts() {
		StartToMainMenu();
		GameController game = RunLevel(3);
		GameState.CURRENCY_COLLECTED = 0;
		game.EnablePaperDoubler();
		game.PaperCollected(Vector3.zero);
		game.PaperCollected(Vector3.zero);
		// 2 × 1 + 2 × 2 = 6.
		Assert.Equal(6, GameState.CURRENCY_COLLECTED);
		Play("wait 3");
		game.PaperCollected(Vector3.zero);
		// The 3 s pause restarts the combo, and the doubler still runs: 2 × 1 → 8.
		Assert.Equal(8, GameState.CURRENCY_COLLECTED);
		Play("wait " + GameState.PAPER_DOUBLER_ACTIVE_TIME);
		game.PaperCollected(Vector3.zero);
		// Once the doubler has run out, a paper after the pause counts 1.
		Assert.Equal(9, GameState.CURRENCY_COLLECTED);
	}

	// a recycled segment goes above the newest one, a recycled water layer below the newest one: after many
	// recycles the track and both water layers are still unbroken rows
	[Fact]
	public void ComposersPlaceRecycledPiecesNextToTheNewest() {
		StartToMainMenu();
		RunLevel(13);
		// 16 s of level 13 recycle enough pieces for gaps to show if the placement were off.
		Play("wait 16");
		// Neighbouring segments are one segment height minus one tile apart, so they overlap by a
		// tile.
		AssertRow(All<SegmentController>().Select(s => s.transform), 3, SegmentComposer.SEGMENT_H - SegmentComposer.TILE_H);
		for (int layer = 1; layer <= 2; layer++) {
			AssertRow(All<WaterLayerSegmentController>().Where(w => w.layerId == layer).Select(w => w.transform),
				WaterComposer.BUFFER_LAYER_SIZE, WaterComposer.WATER_LAYER_H);
		}
	}

	static void AssertRow(IEnumerable<Transform> pieces, int count, float step) {
		float[] ys = pieces.Select(t => t.localPosition.y).OrderBy(y => y).ToArray();
		Assert.Equal(count, ys.Length);
		for (int i = 1; i < ys.Length; i++) {
			// Positions are compared to 1 decimal.
			Assert.Equal(step, ys[i] - ys[i - 1], 1);
		}
	}

	// unpaid: a coin bundle fails, shows the failed screen and grants nothing
	[Fact]
	public void UnpaidBundleFailsAndGrantsNothing() {
		StartToMainMenu();
		Play("send MainMenuController GoToMoreCoins", "send UnibillMoreCoinsController BuyBundle3", "wait 0.5");
		Assert.True(Shown(Find<UnibillMoreCoinsController>(), "payment_failed"));
		// Unpaid purchases fail, so the coins stay at their initial amount and no purchase is
		// recorded.
		Assert.Equal(GamePrice.INITIAL_GLOBAL_TRASH_CURRENCY, Coins());
		Assert.False(PersistManager.IsDoublerPermanent());
		Assert.False(PersistManager.IsAnyPurchaseDone());
	}

	// a purchase that succeeds: the permanent doubler is on in every level from then on, upgrade-all takes the
	// hero and all powerups to level 5
	[Fact]
	public void PaidPermanentFeaturesAreGranted() {
		StartToMainMenu();
		Play("send MainMenuController GoToPooUpgradeMenu", "wait 1");
		foreach (string feature in new[] { "doubler", "upgrade_all" }) {
			Unibiller.SucceedNextPurchaseOf(feature == "doubler" ? UnibillPaymentController.PERMANENT_DOUBLER_PRODUCT_ID
				: UnibillPaymentController.PERMANENT_UPGRADE_ALL_PRODUCT_ID);
			Play("send PermanentFeatureController@buy_" + feature + " Buy", "wait 1", "send UnibillPermanentPowerupController Play", "wait 1");
		}
		Assert.True(PersistManager.IsDoublerPermanent());
		Assert.Equal(5, PersistManager.GetHeroUpgradeLevel());
		Assert.All(new[] { "armor", "magnet", "fastmove", "doubler" }, p => Assert.Equal(5, PersistManager.GetPowerupLevel(p)));

		GameController game = RunLevel(3);
		GameState.CURRENCY_COLLECTED = 0;
		// A level 5 doubler would last 5 + 2 × 5 = 15 s, well under the 20 s waited.
		Play("wait 20"); // longer than a timed doubler of level 5 would last
		game.PaperCollected(Vector3.zero);
		// The first paper of a combo is worth 1, and the permanent doubler makes it 2.
		Assert.Equal(2, GameState.CURRENCY_COLLECTED);
	}
}
