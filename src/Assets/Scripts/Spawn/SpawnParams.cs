/*
 * Holds shared spawn settings as statics: depth values, pool names and the paper spawn counter.
 * Its helpers randomize collectible positions, powerup names, and boss shot timing and count from
 * GameState and GameParams.
 */
using UnityEngine;

public class SpawnParams {

	public static int PAPER_SPAWN_INDEX;

	public static float Z_HUD = 100f;
	public static float Z_ACTION = 100;
	public static float Z_SEGMENTS = 200f;
	public static float Z_WATER_SEGMENTS = 400f;
	public static float Z_WATER = 400f;
	public static float Z_FADER = 50f;

	public static float Z_INGAME_MENU = 40f;

	public static string SEGMENTS_POOL_NAME = "Segments";
	public static string DECOS_POOL_NAME = "Decos";
	public static string COLLECTIBLES_POOL_NAME = "Collectibles";
	public static string OBSTACLES_POOL_NAME = "Obstacles";
	public static string ENEMIES_POOL_NAME = "Enemies";
	public static string INGAME_ITEMS_POOL_NAME = "IngameItems";

	public static int PAPER_SPAWN_MAX = 10;

	public static Vector3 GetRandomCollectiblePosition() {

		// Int Random.Range excludes its upper bound, so a lane index from 3 to 8 is picked; half
		// the screen width is added to that anchor, and y is 1.5 screen heights, e.g. 1200 for a
		// height of 800.
		float x = GameParams.LANE_ANCHOR_POINTS[Random.Range(3, 9)] + GScreen.width/2;
		float y = GScreen.height + GScreen.height/2;
		float z = Z_SEGMENTS;
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// A revive keeps PAPER_SPAWN_INDEX so paper spawning carries on; a fresh run restarts it at 0.
	/// </summary>
	public static void ResetParams(bool revive) {
		if (!revive) {
			PAPER_SPAWN_INDEX = 0;
		}
	}

	public static string RandomPowerupName() {

		// Int range gives 0 to 5, and each value maps to one name below.
		int rand = Random.Range(0,6);
		string name = "toilet_paper";

		if (rand == 0) {
			name = "magnet";
		} else if (rand == 1) {
			name = "armor";
		} else if (rand == 2) {
			name = "turn_faster";
		} else if (rand == 3) {
			name = "paper_doubler";
		} else if (rand == 4) {
			name = "turn_slower";
		} else if (rand == 5) {
			name = "mistery_box";
		}

		// When the doubler is permanent, a rolled paper_doubler becomes magnet or armor with even
		// odds.
		if (name == "paper_doubler" && GameParams.DOUBLER_PERMANENT) {

			if (GameUtils.RandBool()) {
				name = "magnet";
			} else {
				name = "armor";
			}
		}

		return name;
	}

	public static float GetBossShootInterval() {

		float nextShootInterval = 1f;

		// EPISODE 1
		if (GameState.CURRENT_EPISODE == 1) {

			// Float Random.Range includes both ends: 1 to 3 s in episode 1, 2 to 6 s in episode 2,
			// and a fixed 1 s for any other episode.
			nextShootInterval = Random.Range(1f,3f);

		} else if (GameState.CURRENT_EPISODE == 2) {

			nextShootInterval = Random.Range(2f, 6f);
		} 

		return nextShootInterval;

	}

	public static int GetBossShootNum() {

		int totalShoots;

			// Int ranges exclude the upper bound, so levels up to 5 fire 1 shot, levels 6 to 10
			// fire 1 or 2, and later levels fire 1 to 3.
			if (GameState.CURRENT_LEVEL_NUM <= 5) {

				totalShoots = Random.Range(1, 2);

			} else if (GameState.CURRENT_LEVEL_NUM > 5 && GameState.CURRENT_LEVEL_NUM <= 10) {

				totalShoots = Random.Range(1, 3);

			} else if (GameState.CURRENT_LEVEL_NUM > 10 && GameState.CURRENT_LEVEL_NUM <= 15) {

				totalShoots = Random.Range(1, 4);

			} else {
				totalShoots = Random.Range(1, 4);
			}
		
		return totalShoots;
	}
}
