/*
 * Holds game-wide static settings and progress, plus the PlayerPrefs key names and scene object
 * names. InitParams copies saved progress from PersistManager into these fields, into GamePrice
 * and into UnibillPaymentController, so it has to run before code reads any of them.
 * SetTrackAnchors fills LANE_ANCHOR_POINTS from SegmentComposer.TILE_W.
 */
using UnityEngine;

public class GameParams {
	// scene object names and tags
	public static string GAME_CONTROLLER_NAME = "game_controller";
	public static string MAIN_CAMERA_NAME = "main_camera";
	public static string HUD_CAMERA_NAME = "hud_camera";
	public static string PURCHASE_MANAGER_NAME = "purchase_manager"; // tag

	// PlayerPrefs keys
	public static string GLOBAL_COINS_NAME = "global_coins";
	public static string LAST_LEVEL_UNLOCKED_NAME = "last_level_unlocked";
	public static string LEVEL_STAR_NUM_PREFIX = "level_star_num_";
	public static string MUSIC_ENABLED_NAME = "music_enabled";
	public static string SOUND_ENABLED_NAME = "sound_enabled";

	public static float DEFAULT_FIXED_TIMESTAMP = 0.02f;
	public static int BOSS_TUTORIAL_LEVEL = 5;

	// track
	public static int TRACK_LANE_NUM = 11;
	/// <summary>
	/// Sized when the static fields initialise. Initialisers run in textual order, so
	/// TRACK_LANE_NUM above is already 11 at that point; a later change to the lane count does not
	/// resize the array.
	/// </summary>
	public static float[] LANE_ANCHOR_POINTS = new float[TRACK_LANE_NUM];

	// settings
	public static bool MUSIC_ENABLED = true;
	public static bool SOUND_ENABLED = true;

	// progress
	public static int HERO_UPGRADE_LEVEL = 1;
	public static int POWERUP_ARMOR_LEVEL = 0;
	public static int POWERUP_MAGNET_LEVEL = 0;
	public static int POWERUP_FASTMOVE_LEVEL = 0;
	public static int POWERUP_DOUBLER_LEVEL = 0;
	public static int LAST_UNLOCKED_LEVEL = 1;
	public static int SELECTED_LEVEL = 1;
	public static bool DOUBLER_PERMANENT = false;
	public static bool UPGRADE_ALL_PERMANENT = false;

	public static void InitParams() {
		HERO_UPGRADE_LEVEL = PersistManager.GetHeroUpgradeLevel();
		POWERUP_ARMOR_LEVEL = PersistManager.GetPowerupLevel("armor");
		POWERUP_MAGNET_LEVEL = PersistManager.GetPowerupLevel("magnet");
		POWERUP_FASTMOVE_LEVEL = PersistManager.GetPowerupLevel("fastmove");
		POWERUP_DOUBLER_LEVEL = PersistManager.GetPowerupLevel("doubler");

		LAST_UNLOCKED_LEVEL = PersistManager.GetLastLevelUnlocked();
		// The level chosen in menus starts at the last unlocked level.
		SELECTED_LEVEL = LAST_UNLOCKED_LEVEL;

		DOUBLER_PERMANENT = PersistManager.IsDoublerPermanent();
		UPGRADE_ALL_PERMANENT = PersistManager.IsUpgradeAllPermanent();

		PersistManager.GetMusic();
		PersistManager.GetSound();

		GamePrice.GLOBAL_TRASH_CURRENCY = PersistManager.GetGlobalTrashCurrency();
		UnibillPaymentController.ANY_PURCHASE_DONE = PersistManager.IsAnyPurchaseDone();

		Debug.Log("[InitParams] HERO_UPGRADE_LEVEL -> " + HERO_UPGRADE_LEVEL + " | LAST_UNLOCKED_LEVEL -> " + LAST_UNLOCKED_LEVEL
			+ " | COINS -> " + GamePrice.GLOBAL_TRASH_CURRENCY + " | MUSIC -> " + MUSIC_ENABLED + " | SOUND -> " + SOUND_ENABLED);
		Debug.Log("[InitParams] ARMOR -> " + POWERUP_ARMOR_LEVEL + " | MAGNET -> " + POWERUP_MAGNET_LEVEL
			+ " | FASTMOVE -> " + POWERUP_FASTMOVE_LEVEL + " | DOUBLER -> " + POWERUP_DOUBLER_LEVEL
			+ " | DOUBLER_PERMANENT -> " + DOUBLER_PERMANENT + " | UPGRADE_ALL_PERMANENT -> " + UPGRADE_ALL_PERMANENT
			+ " | ANY_PURCHASE_DONE -> " + UnibillPaymentController.ANY_PURCHASE_DONE);
	}

	// lane anchors: x of each lane's centre, relative to the track's middle (lane 6 -> 0)
	public static void SetTrackAnchors() {
		// Integer division: 11 / 2 = 5, so index 5 (lane 6) is the centre.
		int middle = TRACK_LANE_NUM / 2;
		for (int i = 0; i < TRACK_LANE_NUM; i++) {
			// With TILE_W 64, index 0 gets -320, index 5 gets 0 and index 10 gets 320.
			LANE_ANCHOR_POINTS[i] = (i - middle) * SegmentComposer.TILE_W;
		}
		Debug.Log("[SetTrackAnchors] lane 1 -> " + LANE_ANCHOR_POINTS[0] + " | lane " + TRACK_LANE_NUM + " -> " + LANE_ANCHOR_POINTS[TRACK_LANE_NUM - 1]);
	}
}
