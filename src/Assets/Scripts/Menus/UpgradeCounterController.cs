/*
 * Shows a badge counting the upgrades the player can afford right now. type 0 counts the hero plus
 * four powerups, type 1 counts the hero only, and type 2 counts the powerups only. An item counts
 * if its level is below 5 and its next price is no more than the persisted currency. The badge
 * stays hidden on first play or when the count is zero.
 */
using UnityEngine;

public class UpgradeCounterController : MonoBehaviour {
	public int type = 0;

	private GameObject numGO;
	private GameObject numBgGO;
	private tk2dTextMesh numMesh;

	void Awake () {
		numBgGO = GameUtils.FindChild(gameObject, "num_bg");
		numGO = GameUtils.FindChild(gameObject, "num");
		numMesh = numGO.GetComponent<tk2dTextMesh>();
	}

	void Start () {
		SetCounter();
	}

	/// <summary>
	/// Has an effect only for type 0 badges.
	/// </summary>
	public void Hide(){
		if(type == 0){
			numBgGO.SetActive(false);
			numGO.SetActive(false);
		}
	}

	public void SetCounter(){
		int upgradeCount = 0;
		// For example, with every level at 0 and a currency of 400, the hero costs 500 and is
		// skipped. Armor, fastmove and doubler cost 150 each and magnet costs 250, so the badge
		// reads 4.
		if(type == 0){
			if(GameParams.HERO_UPGRADE_LEVEL < 5){
				float heroLevelP = GamePrice.GetHeroLevelPrice(GameParams.HERO_UPGRADE_LEVEL);
				if(heroLevelP <= PersistManager.GetGlobalTrashCurrency()){
					upgradeCount ++;
				}
			}
			
			if(GamePrice.GetPowerupPrice("armor", true) <= PersistManager.GetGlobalTrashCurrency() && GameParams.POWERUP_ARMOR_LEVEL < 5){
				upgradeCount ++;
			}

			if(GamePrice.GetPowerupPrice("magnet", true) <= PersistManager.GetGlobalTrashCurrency() && GameParams.POWERUP_MAGNET_LEVEL < 5){
				upgradeCount ++;
			}

			if(GamePrice.GetPowerupPrice("fastmove", true) <= PersistManager.GetGlobalTrashCurrency() && GameParams.POWERUP_FASTMOVE_LEVEL < 5){
				upgradeCount ++;
			}

			if(GamePrice.GetPowerupPrice("doubler", true) <= PersistManager.GetGlobalTrashCurrency() && GameParams.POWERUP_DOUBLER_LEVEL < 5){
				upgradeCount ++;
			}
		}else if(type == 1){
			if(GameParams.HERO_UPGRADE_LEVEL < 5){
				float heroLevelP = GamePrice.GetHeroLevelPrice(GameParams.HERO_UPGRADE_LEVEL);
				if(heroLevelP <= PersistManager.GetGlobalTrashCurrency()){
					upgradeCount = 1;
				}
			}else{
				upgradeCount = 0;
			}
		}else if(type == 2){
			if(GamePrice.GetPowerupPrice("armor", true) <= PersistManager.GetGlobalTrashCurrency() && GameParams.POWERUP_ARMOR_LEVEL < 5){
				upgradeCount ++;
			}
			
			if(GamePrice.GetPowerupPrice("magnet", true) <= PersistManager.GetGlobalTrashCurrency() && GameParams.POWERUP_MAGNET_LEVEL < 5){
				upgradeCount ++;
			}
			
			if(GamePrice.GetPowerupPrice("fastmove", true) <= PersistManager.GetGlobalTrashCurrency() && GameParams.POWERUP_FASTMOVE_LEVEL < 5){
				upgradeCount ++;
			}
			
			if(GamePrice.GetPowerupPrice("doubler", true) <= PersistManager.GetGlobalTrashCurrency() && GameParams.POWERUP_DOUBLER_LEVEL < 5){
				upgradeCount ++;
			}
		}
		
		// First play hides the badge whatever the count is.
		if(PersistManager.IsFirstPlay()){
			numBgGO.SetActive(false);
			numGO.SetActive(false);
		}else if(upgradeCount > 0){
			numBgGO.SetActive(true);
			numGO.SetActive(true);
			
			numMesh.text = "" + upgradeCount;
			numMesh.Commit();
		}else{
			numBgGO.SetActive(false);
			numGO.SetActive(false);
		}
	}
}
