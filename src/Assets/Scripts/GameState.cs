/*
 * Holds the run's shared state as static fields read and written across the game: level and mode,
 * powerup flags and durations, hero speeds and position, collected currency, camera zoom and
 * distance. Helper methods derive values from the current level and from the upgrade levels in
 * GameParams, and log each result. ResetGameState either clears a run fully or, on a revive, only
 * resets the lane and powerups. It then forces the paper doubler on when PersistManager reports it
 * as permanent.
 */
using UnityEngine;

public class GameState {
	public static int CURRENT_EPISODE = 1;
	public static int CURRENT_LEVEL_NUM = 1;
	public static Level CURRENT_LEVEL;
	public static int CURRENT_SEGMENTS_NUM = 0;
	public static bool MODE_CHASE = false;
	public static bool MODE_BOSS = false;
	public static float ENEMY_BOSS_MAX_HP = 30;
	public static float ENEMY_BOSS_DAMAGE_POINTS = 1;
	public static float ENEMY_BOSS_HP;
	/// <summary>
	/// Both thresholds are replaced by their Set methods on a full reset; -1 is the value they use
	/// when none applies.
	/// </summary>
	public static int BOSS_DYNAMITE_TRESHOLD = 5;
	public static int CHASE_DYNAMITE_TRESHOLD = 5;

	public static bool MAGNET_ACTIVE = false;
	public static float MAGNET_ACTIVE_TIME = 5;

	public static bool ARMOR_ACTIVE = false;
	public static float ARMOR_ACTIVE_TIME = 5;

	public static bool TURN_FAST_ACTIVE = false;
	public static bool TURN_SLOW_ACTIVE = false;
	public static float TURN_SPEED_ACTIVE_TIME = 5;

	public static bool PAPER_DOUBLER_ACTIVE = false;
	/// <summary>
	/// Doubler seconds left; PaperController starts blinking its overlay when this is 2 or less.
	/// </summary>
	public static float PAPER_DOUBLER_TIME = 0;
	public static float PAPER_DOUBLER_ACTIVE_TIME = 5;

	public static float STARTING_HERO_SPEED_Y = 800;
	public static float HERO_SPEED_UP_Y = 200;
	public static float STARTING_HERO_SPEED_X = 1000;
	public static float HERO_SPEED_CHANGE = 500;
	public static float FLY_PROJECTILE_SPEED = 1300;

	public static float HERO_SPEED_Y_INCREMENT = 2;
	public static float HERO_SPEED_Y_STARTING_INCREMENT = 3;
	public static float FASTER_DISTANCE = 1000;

	public static GameState.State CURRENT_STATE = State.GAME_INIT;
	public static GameState.GameScreen SCREEN = GameScreen.GAME;
	public static HeroState HERO_STATE = HeroState.NORMAL;

	public static float HERO_SPEED_Y = 0;
	public static float CURRENT_NORMAL_HERO_SPEED_Y = 0;
	public static float HERO_SPEED_X = 0;
	public static float WATER_SEGMENT_SPEED = 0;
	public static float WATER_DARK_WAVE_SPEED = 0;
	public static float WATER_LAYER1_SPEED = 0;
	public static float WATER_LAYER2_SPEED = 0;
	/// <summary>
	/// Starting lane; both reset paths put the hero back to 6.
	/// </summary>
	public static int HERO_LANE_POS = 6;

	public static float HERO_X_POS = 0;
	public static float HERO_Y_POS = 0;

	public static int CURRENCY_COLLECTED = 0;
	public static int CURRENCY_ITEMS_COLLECTED = 0;
	public static int CURRENCY_ITEMS_SPAWNED = 0;

	public static bool HERO_REVIVE_IMMORTAL = false;
	public static float HERO_REVIVE_IMMORTAL_TIME = 3;

	public static float CURRENT_CAM_ZOOM = 1;
	public static float CURRENT_DISTANCE = 0;
	public static int REVIVES_IN_ROW = 0;

	public enum State {
		GAME_INIT,
		GAME_PLAY,
		GAME_BOSS_TUTORIAL,
		GAME_PAUSED,
		GAME_OVER
	}
	
	public enum GameScreen {
		GAME,
		PAUSE_MENU,
		BEFORE_START_STORE_MENU,
		REVIVE_MENU,
		NON_BACK_MENU
	}

	public static void SetState(State s) {
		CURRENT_STATE = s;
		Debug.Log("[SetGameState] state -> " + CURRENT_STATE);
	}

	public static void SetScreen(GameScreen screen) {
		SCREEN = screen;
		Debug.Log("[SetScreen] screen -> " + SCREEN);
	}

	public static void SetHeroState(HeroState s) {
		HERO_STATE = s;
		Debug.Log("[SetHeroState] screen -> " + HERO_STATE);
	}

	/// <summary>
	/// With revive true, level values, distance, currency and the revive count are kept; only the
	/// lane is reset and the powerups are cleared.
	/// </summary>
	public static void ResetGameState(bool revive) {

		if(!revive) {
			SetBossDynamiteTreshold();
			SetChaseDynamiteTreshold();
			// Example: level 11 gives 600 + 10*5 = 650, so segment speed 216.7, dark wave and
			// layer 1 162.5, and layer 2 325.
			float water_level_speed = 600 + (CURRENT_LEVEL_NUM - 1) * 5;
			WATER_SEGMENT_SPEED = water_level_speed / 3;
			WATER_DARK_WAVE_SPEED = water_level_speed / 4;
			WATER_LAYER1_SPEED = water_level_speed / 4;
			WATER_LAYER2_SPEED = water_level_speed / 2;
			HERO_LANE_POS = 6;
			MODE_CHASE = false;
			MODE_BOSS = false;
			MAGNET_ACTIVE = false;
			ARMOR_ACTIVE = false;
			TURN_FAST_ACTIVE = false;
			TURN_SLOW_ACTIVE = false;
			PAPER_DOUBLER_ACTIVE = false;
			CURRENT_DISTANCE = 0;
			HERO_REVIVE_IMMORTAL = false;
			SetHeroSpeedX();
			SetPowerupTimes();
			CURRENCY_ITEMS_SPAWNED = 0;
			CURRENCY_ITEMS_COLLECTED = 0;
			CURRENCY_COLLECTED = 0;
			REVIVES_IN_ROW = 0;
			
		} else {
			HERO_LANE_POS = 6;
			MAGNET_ACTIVE = false;
			ARMOR_ACTIVE = false;
			TURN_FAST_ACTIVE = false;
			TURN_SLOW_ACTIVE = false;
			PAPER_DOUBLER_ACTIVE = false;
		}
		// Runs after either branch, so a permanent doubler survives the reset, with 10000 seconds
		// as both its remaining and total time.
		if(PersistManager.IsDoublerPermanent()) {
			PAPER_DOUBLER_ACTIVE = true;
			PAPER_DOUBLER_TIME = 10000;
			PAPER_DOUBLER_ACTIVE_TIME = 10000;
		}
	}

	/// <summary>
	/// Levels up to 5 get 3 HP; later levels get 3 + 0.2 per level, so level 10 gives 5. Levels 15
	/// and 30 are fixed at 15 and 20. Current HP is refilled to the max and returned.
	/// </summary>
	public static float SetEnemyMaxHP() {
		if(CURRENT_LEVEL_NUM <= 5) {
			ENEMY_BOSS_MAX_HP = 3;
		} else {
			ENEMY_BOSS_MAX_HP = 3 + (CURRENT_LEVEL_NUM * 0.2f);
		}
		if(CURRENT_LEVEL_NUM == 15) {
			ENEMY_BOSS_MAX_HP = 15;
		} else if(CURRENT_LEVEL_NUM == 30) {
			ENEMY_BOSS_MAX_HP = 20;
		}
		ENEMY_BOSS_HP = ENEMY_BOSS_MAX_HP;
		Debug.Log("[SetEnemyMaxHP] ENEMY_BOSS_MAX_HP -> " + ENEMY_BOSS_MAX_HP);
		return ENEMY_BOSS_HP;
	}

	public static void SetHeroSpeedX() {
		
		// Upgrade level 1 gives 1000 and level 3 gives 1000 + 2*300 = 1600. Above 3 every step
		// counts 350, so level 4 gives 1000 + 3*350 = 2050.
		float increment = 300;
		if(GameParams.HERO_UPGRADE_LEVEL > 3) {
			increment = 350;
		}
		STARTING_HERO_SPEED_X = 1000f + ((GameParams.HERO_UPGRADE_LEVEL - 1) * increment);
		HERO_SPEED_X = STARTING_HERO_SPEED_X;
		Debug.Log("[SetHeroSpeedX] STARTING_HERO_SPEED_X -> " + STARTING_HERO_SPEED_X + " | HERO_UPGRADE_LEVEL -> " + GameParams.HERO_UPGRADE_LEVEL);
		Debug.Log("[SetHeroSpeedX] HERO_SPEED_X -> " + HERO_SPEED_X);
	}

	public static void SetStartSpeedY() {
		
		// Level 1 starts at 500 and each further level adds 5, so level 21 gives 600; this
		// replaces the field's default.
		STARTING_HERO_SPEED_Y = 500 +  (CURRENT_LEVEL_NUM - 1) * 5;
		
		HERO_SPEED_Y = STARTING_HERO_SPEED_Y;
		Debug.Log("[SetInitialSpeed] STARTING_HERO_SPEED_Y -> " + STARTING_HERO_SPEED_Y);
		Debug.Log("[SetInitialSpeed] HERO_SPEED_Y -> " + HERO_SPEED_Y);
	}

	/// <summary>
	/// The magnet lasts 4 + 2 per upgrade level and the others 5 + 2 per level, so at level 2 the
	/// magnet lasts 8 and armor 9.
	/// </summary>
	public static void SetPowerupTimes() {
		SetMagnetPowerupTime();
		SetArmorPowerupTime();
		SetTurnFastPowerupTime();
		SetDoublerPowerupTime();
	}

	public static void SetMagnetPowerupTime() {
		MAGNET_ACTIVE_TIME = 4 + GameParams.POWERUP_MAGNET_LEVEL * 2;
		Debug.Log("[SetMagnetPowerupTime] MAGNET_ACTIVE_TIME -> " + MAGNET_ACTIVE_TIME + " | POWERUP_MAGNET_LEVEL -> " + GameParams.POWERUP_MAGNET_LEVEL);
	}

	public static void SetArmorPowerupTime() {
		ARMOR_ACTIVE_TIME = 5 + GameParams.POWERUP_ARMOR_LEVEL * 2;
		Debug.Log("[SetArmorPowerupTime] ARMOR_ACTIVE_TIME -> " + ARMOR_ACTIVE_TIME + " | POWERUP_ARMOR_LEVEL -> " + GameParams.POWERUP_ARMOR_LEVEL);
	}

	public static void SetTurnFastPowerupTime() {
		TURN_SPEED_ACTIVE_TIME = 5 + GameParams.POWERUP_FASTMOVE_LEVEL * 2;
		Debug.Log("[SetTurnFastPowerupTime] TURN_SPEED_ACTIVE_TIME -> " + TURN_SPEED_ACTIVE_TIME + " | POWERUP_FASTMOVE_LEVEL -> " + GameParams.POWERUP_FASTMOVE_LEVEL);
	}

	public static void SetDoublerPowerupTime() {
		PAPER_DOUBLER_ACTIVE_TIME = 5 + GameParams.POWERUP_DOUBLER_LEVEL * 2;
		Debug.Log("[SetDoublerPowerupTime] PAPER_DOUBLER_ACTIVE_TIME -> " + PAPER_DOUBLER_ACTIVE_TIME + " | POWERUP_DOUBLER_LEVEL -> " + GameParams.POWERUP_DOUBLER_LEVEL);
	}

	public static void SetBossDynamiteTreshold() {
		// Stays -1 for levels up to 5 and for episodes other than 1 and 2. Example at level 10:
		// episode 1 gives 15 - 7 = 8, and episode 2 gives 30 - 8 = 22.
		BOSS_DYNAMITE_TRESHOLD = -1;
		if(CURRENT_LEVEL_NUM <= 5) {
			BOSS_DYNAMITE_TRESHOLD = -1;
		} else if(CURRENT_EPISODE == 1) {
			BOSS_DYNAMITE_TRESHOLD = 15 - (CURRENT_LEVEL_NUM - 3);
		} else if(CURRENT_EPISODE == 2) {
			BOSS_DYNAMITE_TRESHOLD = 30 - (CURRENT_LEVEL_NUM - 2);
		}
		Debug.Log("BOSS_DYNAMITE_TRESHOLD -> " + BOSS_DYNAMITE_TRESHOLD);
	}

	public static void SetChaseDynamiteTreshold() {
		CHASE_DYNAMITE_TRESHOLD = -1;
		// Starts from level 5 rather than 6 as for the boss. Level 10 gives 20 in episode 1 and 30
		// in episode 2; any other case gives -1.
		if(CURRENT_LEVEL_NUM >= 5) {
			if(CURRENT_EPISODE == 1) {
				CHASE_DYNAMITE_TRESHOLD = 30 - (CURRENT_LEVEL_NUM);
			} else if(CURRENT_EPISODE == 2) {
				CHASE_DYNAMITE_TRESHOLD = 40 - (CURRENT_LEVEL_NUM);
			}
		}
		Debug.Log("CHASE_DYNAMITE_TRESHOLD -> " + CHASE_DYNAMITE_TRESHOLD);
	}
}
