/*
 * Reads and writes player settings and progress in PlayerPrefs, and copies several values into
 * static fields on GameParams, GamePrice, LocaleManager or UnibillPaymentController so other code
 * can read them without a lookup. Every write is followed at once by PlayerPrefs.Save. Flags are
 * stored as 1 or 0. Level, star and currency keys come from GameParams names, while the rest use
 * fixed string keys.
 */
using UnityEngine;

public class PersistManager  {
	
	/*************************************SOUND*******************************************/
	public static bool GetMusic(){
		// Music counts as on when nothing is stored; reading also refreshes
		// GameParams.MUSIC_ENABLED as a side effect.
		GameParams.MUSIC_ENABLED = PlayerPrefs.GetInt(GameParams.MUSIC_ENABLED_NAME,1)==1?true:false;
		return GameParams.MUSIC_ENABLED;
	}
	
	public static void SetMusic(bool musicEnabled){
		PlayerPrefs.SetInt(GameParams.MUSIC_ENABLED_NAME, musicEnabled?1:0);		
		GameParams.MUSIC_ENABLED = musicEnabled;
		PlayerPrefs.Save();
	}
	
	
	public static bool GetSound(){
		// Same default-on rule as music, and it refreshes GameParams.SOUND_ENABLED the same way.
		GameParams.SOUND_ENABLED = PlayerPrefs.GetInt(GameParams.SOUND_ENABLED_NAME, 1)==1?true:false;
		return GameParams.SOUND_ENABLED;
	}
	
	public static void SetSound(bool soundEnabled){
		PlayerPrefs.SetInt(GameParams.SOUND_ENABLED_NAME, soundEnabled?1:0);		
		GameParams.SOUND_ENABLED = soundEnabled;		
		PlayerPrefs.Save();
	}
	
	
	/***************************Level Unlocked and stars*************************/
	
	public static int GetLastLevelUnlocked(){
		// Level 1 counts as unlocked on a fresh install.
		return PlayerPrefs.GetInt(GameParams.LAST_LEVEL_UNLOCKED_NAME, 1);
	}
	
	public static void SetNewLevelUnlocked(int levelNum) {
		int lastLevelUnlocked = GetLastLevelUnlocked();		
		// Unlocks only move forward: with 7 stored, passing 5 saves nothing and sets
		// LAST_UNLOCKED_LEVEL to 7, while passing 9 stores and copies 9.
		if (levelNum > lastLevelUnlocked){
			PlayerPrefs.SetInt(GameParams.LAST_LEVEL_UNLOCKED_NAME, levelNum);		
			PlayerPrefs.Save();
			GameParams.LAST_UNLOCKED_LEVEL = levelNum;
		}else{
			GameParams.LAST_UNLOCKED_LEVEL = lastLevelUnlocked;
		}
	}
	
	public static bool EpisodeUnlockedNotified(){
		return PlayerPrefs.GetInt("episode_unlocked_notified", 0)==1?true:false;
	}
	
	public static void NotifyEpisodeUnlocked(){
		PlayerPrefs.SetInt("episode_unlocked_notified", 1);
		PlayerPrefs.Save();
	}
	
	
	public static int GetStarsForLevel(int levelNum){
		// One key per level, the prefix followed by the number, so level 3 uses the prefix plus
		// "3"; levels never scored give 0.
		return PlayerPrefs.GetInt(GameParams.LEVEL_STAR_NUM_PREFIX+levelNum, 0);
	}
	
	public static void SetStarsForLevel(int levelNum, int stars){
		int currentStars = GetStarsForLevel(levelNum);
		// Keeps the best result only; a lower or equal count is ignored and nothing is saved.
		if (stars > currentStars){
			PlayerPrefs.SetInt(GameParams.LEVEL_STAR_NUM_PREFIX+levelNum, stars);
			PlayerPrefs.Save();
		}
	}
	
	
	/********************Currency*******************/
	
	//GLOBAL_TRASH_CURRENCY
	public static  int GetGlobalTrashCurrency(){
		return PlayerPrefs.GetInt(GameParams.GLOBAL_COINS_NAME, GamePrice.INITIAL_GLOBAL_TRASH_CURRENCY);
	}
	
	public static void AddGlobalTrashCurrency(int currencyToAdd){
		// Starts from the initial currency when nothing is stored, so the first add builds on that
		// amount; negative amounts subtract.
		int curr = PlayerPrefs.GetInt(GameParams.GLOBAL_COINS_NAME, GamePrice.INITIAL_GLOBAL_TRASH_CURRENCY);
		curr += currencyToAdd;
		PlayerPrefs.SetInt(GameParams.GLOBAL_COINS_NAME, curr);		
		PlayerPrefs.Save();
		GamePrice.GLOBAL_TRASH_CURRENCY = curr;
		Debug.Log("[AddGlobalTrashCurrency] GLOBAL_TRASH_CURRENCY -> "+GamePrice.GLOBAL_TRASH_CURRENCY);
	}
	
	public static int GetHeroUpgradeLevel(){
		// Hero upgrade level starts at 1 when nothing is stored.
		int level = PlayerPrefs.GetInt("hero_upgrade_level", 1);
		return level;
	}
	
	public static void IncreaseHeroUpgradeLevel(){
		int level = GetHeroUpgradeLevel();
		level++;
		PlayerPrefs.SetInt("hero_upgrade_level", level);		
		PlayerPrefs.Save();
		GameParams.HERO_UPGRADE_LEVEL = level;
	}	
	
	public static void MaximizeHeroUpgradeLevel(){
		// Writes 5 directly instead of stepping through IncreaseHeroUpgradeLevel.
		int level = 5;
		PlayerPrefs.SetInt("hero_upgrade_level", level);
		PlayerPrefs.Save();
		GameParams.HERO_UPGRADE_LEVEL = level;
	}
	
	public static void  EnableDoublerPermanently(){
		PlayerPrefs.SetInt("paper_doubler_permanent", 1);		
		PlayerPrefs.Save();
		GameParams.DOUBLER_PERMANENT = true;
	}	
	
	public static bool IsDoublerPermanent(){
		int isp = PlayerPrefs.GetInt("paper_doubler_permanent", 0);
		return isp==1?true:false;		
	}
	
	
	public static void  EnableUpgradeAllPermanently(){
		PlayerPrefs.SetInt("upgrade_all_permanent", 1);		
		PlayerPrefs.Save();
		GameParams.UPGRADE_ALL_PERMANENT = true;
	}		
	
	public static bool IsUpgradeAllPermanent(){
		int isp = PlayerPrefs.GetInt("upgrade_all_permanent", 0);
		return isp==1?true:false;		
	}
	
	//POWERUP LEVELS
	public static int GetPowerupLevel(string name){
		// The key is name plus "_level", so "magnet" reads "magnet_level"; a name never raised
		// gives 0.
		int level = PlayerPrefs.GetInt(name+"_level", 0);
		return level;
	}
	
	public static void IncreasePowerupLevel(string name){
		int level = GetPowerupLevel(name);
		level++;
		PlayerPrefs.SetInt(name+"_level", level);		
		PlayerPrefs.Save();
		
		// Only these four names are copied into GameParams; any other name is still saved under
		// its own key.
		if (name == "armor"){
			GameParams.POWERUP_ARMOR_LEVEL = level;
		}else if (name == "magnet"){
			GameParams.POWERUP_MAGNET_LEVEL = level;
		}else if (name == "fastmove"){
			GameParams.POWERUP_FASTMOVE_LEVEL = level;
		}else if (name == "doubler"){
			GameParams.POWERUP_DOUBLER_LEVEL = level;
		}
	}
	
	
	public static void MaximizePowerupLevels(){
		int level = 5;
		// Writes the same four keys that IncreasePowerupLevel builds for these names.
		PlayerPrefs.SetInt("armor_level", level);
		PlayerPrefs.SetInt("magnet_level", level);
		PlayerPrefs.SetInt("fastmove_level", level);
		PlayerPrefs.SetInt("doubler_level", level);
		
		GameParams.POWERUP_ARMOR_LEVEL = level;
		GameParams.POWERUP_MAGNET_LEVEL = level;
		GameParams.POWERUP_FASTMOVE_LEVEL = level;
		GameParams.POWERUP_DOUBLER_LEVEL = level;
		
		PlayerPrefs.Save();
	}
	
	
	
	public static bool IsFirstPlay(){
		// A fresh install reports a first play until FirstPlayDone stores 0.
		return PlayerPrefs.GetInt("_is_first_play_", 1)==1?true:false;
	}
	
	public static void FirstPlayDone(){
		PlayerPrefs.SetInt("_is_first_play_", 0);
		PlayerPrefs.Save();
	}	
	
	
	public static  void SetPXUpgradeAllEnable(bool enable){
		int enabledValue=1;
		if (enable){
			enabledValue =1;
		}else{
			enabledValue = 0;
		}
		
		PlayerPrefs.SetInt("px_poo_enable_upgrade_all", enabledValue);
		PlayerPrefs.Save();
	}
	
	public static bool IsUpgradeAllEnabled(){
		// Treated as enabled unless 0 has been stored.
		return PlayerPrefs.GetInt("px_poo_enable_upgrade_all", 1)==1?true:false;
	}
	
	public static string GetSavedLanguage(){
		// Returns "none" when no language has been saved.
		string langCode = PlayerPrefs.GetString("lang_saved_language", "none");
		return langCode;
	}
	
	public static void SaveLanguage(string lang){
		PlayerPrefs.SetString("lang_saved_language", lang);
		PlayerPrefs.Save();
		// Also switches the in-memory locale right away.
		LocaleManager.CURRENT_LOCALE = lang;
		Debug.Log("[SaveLanguage]  lang -> "+lang);
	}
	
	
	public static void AnyPurchaseDone(){
		// Sets the payment controller's flag in memory as well as the stored key.
		UnibillPaymentController.ANY_PURCHASE_DONE = true;
		PlayerPrefs.SetInt("any_purchase_done", 1);
		PlayerPrefs.Save();
	}
	
	public static bool IsAnyPurchaseDone(){
		return PlayerPrefs.GetInt("any_purchase_done", 0)==1?true:false;		
	}
	
	public static void IncrementTotalScore(int score){
		// Adds to the total read from storage; the sum is not copied into any static field.
		int total = GetTotalScore();
		total += score;
		PlayerPrefs.SetInt("total_score", total);
		PlayerPrefs.Save();
	}
	
	public static int GetTotalScore(){
		int total = PlayerPrefs.GetInt("total_score", 0);
		return total;
	}
	
	public static void IncrementGamePlayNum(){
		// Starts at 0 and goes up by one per call.
		int playNum = GetGamePlayNum();
		playNum++;
		PlayerPrefs.SetInt("game_play_num", playNum);
		PlayerPrefs.Save();
	}
	
	public static int GetGamePlayNum(){
		int playNum = PlayerPrefs.GetInt("game_play_num", 0);
		return playNum;
	}
	
}
