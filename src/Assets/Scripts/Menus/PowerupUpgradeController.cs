/*
 * Drives one powerup's upgrade row, used either in the main menu or in the pre-start store. Start
 * picks the controller that makes purchases, caches the bar and price label, and draws them.
 * Upgrade delegates to that controller and redraws only on success. Refresh lets other code redraw
 * after levels change.
 */
using UnityEngine;

public class PowerupUpgradeController : MonoBehaviour {
	
	/// <summary>
	/// 0 routes purchases to MainMenuController and 1 routes them to BeforeStartStoreController.
	/// Any other value leaves both unset, and Upgrade then never reports success.
	/// </summary>
	public int displayMode;
	public string powerupName;

	private tk2dClippedSprite progressValue;
	private MainMenuController mainMenuController;
	private BeforeStartStoreController beforStartShopController;
	private tk2dTextMesh upgradePrice;
	
	void Awake () {
	}

	void Start () {
		if(displayMode == 0){
			mainMenuController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>(); 
		}else if(displayMode == 1){
			beforStartShopController = GameObject.FindWithTag("before_start_store").GetComponent<BeforeStartStoreController>(); 
		}

		progressValue = GameUtils.FindChild(gameObject, "progress_value").GetComponent<tk2dClippedSprite>(); 
		upgradePrice = GameUtils.FindChild(gameObject, "upgrade_value").GetComponent<tk2dTextMesh>();
		
		SetValue();
		UpdatePrice();
	}
	
	public void UpdatePrice() {
		// next = true shows what the coming level costs, not the level already bought.
		float pr = GamePrice.GetPowerupPrice(powerupName, true);
		upgradePrice.text = "" + pr;
		upgradePrice.Commit();
	}
	
	public void SetValue() {
		// An unrecognised powerupName keeps this default, giving a bar at 0.2 width.
		int level = 1;

		if(powerupName == "armor"){
			level = GameParams.POWERUP_ARMOR_LEVEL;
		}else if(powerupName == "magnet"){
			level = GameParams.POWERUP_MAGNET_LEVEL;
		}else if(powerupName == "fastmove"){
			level = GameParams.POWERUP_FASTMOVE_LEVEL;
		}else if(powerupName == "doubler"){
			level = GameParams.POWERUP_DOUBLER_LEVEL;
		}

		// The bar fills level / 5, and at level 5 or above the upgrade button is hidden.
		progressValue.ClipRect = new Rect(0, 0, level / 5.0f, 1);

		if(level >= 5){
			GameUtils.FindChild(gameObject, "upgrade").SetActive(false);
		}
	}
	
	public void Upgrade(){
		bool state = false;
		
		if(displayMode == 0){
			state = (mainMenuController.UpgradePowerup(powerupName));
		}else if(displayMode == 1){
			state = (beforStartShopController.UpgradePowerup(powerupName));
		}
		
		if(state){
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_POWERUP_UPGRD + powerupName);
			MusicManager.GetInstance().PlaySound("fart_03_upgrade", .8f);
			SetValue();
			UpdatePrice();
		}
	}
	
	public void Refresh() {
		SetValue();
		UpdatePrice();
	}
}
