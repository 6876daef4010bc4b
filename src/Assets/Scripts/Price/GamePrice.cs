/*
 * Static price table holding the starting currency and the price formulas, driven by the levels in
 * GameParams. A powerup costs its start price plus a step times its level. The step is 200 for
 * magnet and 100 for the other three. Passing next = true prices the level after the current one.
 * The hero costs 500 times its level.
 */
using UnityEngine;

public class GamePrice {
	public static int INITIAL_GLOBAL_TRASH_CURRENCY = 400;
	/// <summary>
	/// Starts at the initial 400 and is kept as a static field that other code can change.
	/// </summary>
	public static int GLOBAL_TRASH_CURRENCY = INITIAL_GLOBAL_TRASH_CURRENCY;

	public static float HERO_LEVEL_START_PRICE 	= 500.0f;
	public static float ARMOR_START_PRICE 		= 50.0f;
	public static float MAGNET_START_PRICE 		= 50.0f;
	public static float FASTMOVE_START_PRICE 	= 50.0f;
	public static float DOUBLER_START_PRICE 	= 50.0f;

	public static int REVIVE_UNIT_PRICE			= 50;

	public static float GetPowerupPrice(string powerupName, bool next){
		if(powerupName == "armor"){

			if(next){
				// For example, armor at level 2 with next = true costs 50 + 100 × 3 = 350, and
				// with next = false it costs 250.
				return ARMOR_START_PRICE + (100 * (GameParams.POWERUP_ARMOR_LEVEL+1));
			}else{
				return ARMOR_START_PRICE + (100 * GameParams.POWERUP_ARMOR_LEVEL);
			}

		}else if(powerupName == "magnet"){

			if(next){
				return MAGNET_START_PRICE + (200 * (GameParams.POWERUP_MAGNET_LEVEL+1));
			}else{
				return MAGNET_START_PRICE + (200 * GameParams.POWERUP_MAGNET_LEVEL);
			}

		}else if(powerupName == "fastmove"){

			if(next){
				return FASTMOVE_START_PRICE + (100 * (GameParams.POWERUP_FASTMOVE_LEVEL+1));
			}else{
				return FASTMOVE_START_PRICE + (100 * GameParams.POWERUP_FASTMOVE_LEVEL);
			}

		}else if(powerupName == "doubler"){

			if(next){
				return DOUBLER_START_PRICE + (100 * (GameParams.POWERUP_DOUBLER_LEVEL+1));
			}else{
				return DOUBLER_START_PRICE + (100 * GameParams.POWERUP_DOUBLER_LEVEL);
			}

		}
		
		// Unrecognised names get -1 rather than a real price.
		return -1;
	}
	
	public static float GetHeroLevelPrice(int heroLevel){
		// Level 0 is treated as level 1, so both cost 500.
		if(heroLevel == 0){
			heroLevel = 1;
		}
		return HERO_LEVEL_START_PRICE * heroLevel;
	}
}
