/*
 * Drives in-app purchasing through Unibill. Start subscribes to the biller's ready, complete,
 * failed and cancelled events, then initialises the biller; once it reports ready, the static
 * price strings are overwritten with the store's localized prices. The Show methods instantiate a
 * coins or permanent-powerup prefab under an anchor chosen by scene and set the static
 * MONETIZATION_MODE, which later decides where purchase results go. ACTIVE_SCENE, set from the
 * loaded level name or by the gameplay setters, decides which scene controller receives
 * dismissals, coin credits and unlocks. The object persists across level loads, so these statics
 * and cached references outlive any one scene.
 */
using System;
using UnityEngine;
using Unibill;

public class UnibillPaymentController : MonoBehaviour
{
	// State
	public  static  bool				            DEBUG_TEST;
	public  static  bool				            ANY_PURCHASE_DONE;

	// Monetization mode
	public  static  MonetizationMode	            MONETIZATION_MODE;

	// Active scene
	public  static  ActiveScene			            ACTIVE_SCENE;
	/// <summary>
	/// Scene controllers that receive callbacks; only the one matching ACTIVE_SCENE is used. The
	/// main menu and episode ones are looked up by SetActiveScene, while the revive and
	/// before-start store ones arrive through their setters.
	/// </summary>
	private         MainMenuController	            mainMenuController;
	private         EpisodeController	            episodeController;
	private         GameController		            gameController;
	private			ReviveController				reviveController;
	private			BeforeStartStoreController		beforeStartStoreController;

	// MORE COINS related
	public  static  string  BUNDLE_1_PRODUCT_ID     = "com.solnetro.poo.freemium.bundle1";
	public  static  string  BUNDLE_2_PRODUCT_ID     = "com.solnetro.poo.freemium.bundle2";
	public  static  string  BUNDLE_3_PRODUCT_ID     = "com.solnetro.poo.freemium.bundle3";
	/// <summary>
	/// Coins granted per bundle, followed by default prices. The PRICE strings are display
	/// fallbacks that SetBundlePrices replaces with store strings, while PRICE_UNITS are in
	/// hundredths, e.g. 299 for 2,99, and feed only the analytics events.
	/// </summary>
	public  static	int		BUNDLE_1_COINS			= 1000;
	public  static  string  BUNDLE_1_PRICE          = "2,99$";
	public  static  int     BUNDLE_1_PRICE_UNITS    = 299;
	public  static	int		BUNDLE_2_COINS			= 4000;
	public  static  string  BUNDLE_2_PRICE          = "9,99$";
	public  static  int     BUNDLE_2_PRICE_UNITS    = 999;
	public  static	int		BUNDLE_3_COINS			= 10000;
	public  static  string  BUNDLE_3_PRICE          = "14,99$";
	public  static  int     BUNDLE_3_PRICE_UNITS    = 1499;

	// Permanent Doubler
	public  static  string  PERMANENT_DOUBLER_PRODUCT_ID    = "com.solnetro.poo.freemium.permanent_doubler";
	public  static	string	PERMANENT_DOUBLER_PRICE			= "9,99$";
	public  static	int		PERMANENT_DOUBLER_PRICE_UNITS	= 999;
	public  static  string  PERMANENT_UPGRADE_ALL_PRODUCT_ID    = "com.solnetro.poo.freemium.permanent_upgrade";
	public  static	string	PERMANENT_UPGRADE_ALL_PRICE			= "6,99$";
	public  static	int		PERMANENT_UPGRADE_ALL_PRICE_UNITS	= 699;
	/// <summary>
	/// Prefabs are assigned in the inspector; each spawned instance and its controller are kept so
	/// purchase callbacks can be forwarded to the popup that is open.
	/// </summary>
	public  GameObject		moreCoinsPopupPrefab;
	private GameObject		moreCoinsPopup;
	private UnibillMoreCoinsController moreCoinsController;
	public  GameObject		permanentPowerupPrefab;
	private GameObject		permanentPowerup;
	private UnibillPermanentPowerupController permanentPowerupController;
	/// <summary>
	/// Set by OnInitialised; popups read it before starting a purchase and report failure at once
	/// when it is false.
	/// </summary>
	public static	bool	BILLER_READY;

	/// <summary>
	/// Maps the loaded level name by prefix to ACTIVE_SCENE and, for the main menu and episodes,
	/// caches the controller found on the main camera. A name matching none of the prefixes leaves
	/// ACTIVE_SCENE and the cached references unchanged.
	/// </summary>
	private void SetActiveScene() {
		String scene_name = Application.loadedLevelName;
		if (scene_name.StartsWith("main_menu")) {
			ACTIVE_SCENE		= ActiveScene.MAIN_MENU;
			mainMenuController	= GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>();
		} else if (scene_name.StartsWith("episodes")) {
			ACTIVE_SCENE		= ActiveScene.EPISODES;
			episodeController	= GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<EpisodeController>();
		} else if (scene_name.StartsWith("splash")) {
			ACTIVE_SCENE	= ActiveScene.SPLASH;
		}

		Debug.Log("[SetPXActiveScene] ACTIVE_SCENE -> " + ACTIVE_SCENE + " | raw_scene_name -> " + scene_name);
	}
	
	/// <summary>
	/// Routes later dismissals and coin credits to the revive screen, overriding whatever the
	/// level-name lookup produced.
	/// </summary>
	public void SetReviveController(ReviveController controller) {
		reviveController	= controller;
		ACTIVE_SCENE	= ActiveScene.GAMEPLAY_REVIVE;
		Debug.Log("[SetReviveController] ACTIVE_SCENE -> " + ACTIVE_SCENE);
	}
	
	/// <summary>
	/// Same as SetReviveController, but for the store shown before a gameplay run starts.
	/// </summary>
	public void SetBeforeStartStoreController(BeforeStartStoreController controller) {
		beforeStartStoreController	= controller;
		ACTIVE_SCENE	= ActiveScene.GAMEPLAY_BEFORE_START_STORE;
		Debug.Log("[SetBeforeStartShopController] ACTIVE_SCENE -> " + ACTIVE_SCENE);
	}

	/// <summary>
	/// Handlers are registered only once in Start, so the object must survive level loads to keep
	/// receiving biller events.
	/// </summary>
	private void Awake() {
		// Make this object persistent accross levels
		DontDestroyOnLoad(this.gameObject);
	}

	private void Start() {
		// Register to unibill events
		Unibiller.onBillerReady   						+= this.OnInitialised;
		Unibiller.onPurchaseCancelled					+= this.OnPurchaseCancelled;
		Unibiller.onPurchaseComplete					+= this.OnPurchaseComplete;
		Unibiller.onPurchaseFailed						+= this.OnPurchaseFailed;
		// Handlers are attached before Initialise is called, so OnInitialised is in place whenever
		// the biller reports its state.
		Unibiller.Initialise();
		
		// Caches the controller of the scene this object starts in; the Show methods refresh this
		// later.
		this.SetActiveScene();
	}
	
	/// <summary>
	/// For each known product id, replaces the default price string with the store's localized one,
	/// keeping the default when the store returns null or empty. Both the consumable and
	/// non-consumable lists are scanned, so the permanent products get a price from whichever list
	/// holds them. If a product is in both lists, the non-consumable value wins because it is read
	/// second. A null list is skipped.
	/// </summary>
	public static void SetBundlePrices() {
		PurchasableItem[] consumables                   = null;
		consumables                                     = Unibiller.AllConsumablePurchasableItems;
		
		if (consumables != null) {
			foreach (PurchasableItem item in consumables) {
				if (item.Id == BUNDLE_1_PRODUCT_ID) {
					if (item.localizedPriceString != null && !item.localizedPriceString.Equals(String.Empty)) {
						BUNDLE_1_PRICE        = item.localizedPriceString;
					} else {
						Debug.Log("BUNDLE_1_PRICE EMPTY");	
					}
					
					Debug.Log ("BUNDLE_1_PRICE -> " + BUNDLE_1_PRICE);
				} else if (item.Id == BUNDLE_2_PRODUCT_ID) {
					if (item.localizedPriceString != null && !item.localizedPriceString.Equals(String.Empty)) {
						BUNDLE_2_PRICE        = item.localizedPriceString;
					} else {
						Debug.Log("BUNDLE_2_PRICE EMPTY");	
					}
					
					Debug.Log ("BUNDLE_2_PRICE -> " + BUNDLE_2_PRICE);
				} else if (item.Id == BUNDLE_3_PRODUCT_ID) {
					if (item.localizedPriceString != null && !item.localizedPriceString.Equals(String.Empty)) {
						BUNDLE_3_PRICE        = item.localizedPriceString;
					} else {
						Debug.Log("BUNDLE_3_PRICE EMPTY");	
					}
					
					Debug.Log ("BUNDLE_3_PRICE -> " + BUNDLE_3_PRICE);
				} else if (item.Id == PERMANENT_DOUBLER_PRODUCT_ID) {
					if (item.localizedPriceString != null && !item.localizedPriceString.Equals(String.Empty)) {
						PERMANENT_DOUBLER_PRICE        = item.localizedPriceString;
					} else {
						Debug.Log("PERMANENT_DOUBLER_PRICE EMPTY");	
					}
					
					Debug.Log ("PERMANENT_DOUBLER_PRICE -> " + PERMANENT_DOUBLER_PRICE);
				} else if (item.Id == PERMANENT_UPGRADE_ALL_PRODUCT_ID) {
					if (item.localizedPriceString != null && !item.localizedPriceString.Equals(String.Empty)) {
						PERMANENT_UPGRADE_ALL_PRICE        = item.localizedPriceString;
					} else {
						Debug.Log("PERMANENT_UPGRADE_ALL_PRICE EMPTY");	
					}
					
					Debug.Log ("PERMANENT_UPGRADE_ALL_PRICE -> " + PERMANENT_UPGRADE_ALL_PRICE);
				}
			}
		}
		
		PurchasableItem[] non_consumables                   = null;
		non_consumables                                     = Unibiller.AllNonConsumablePurchasableItems;
		
		if (non_consumables != null) {
			foreach (PurchasableItem item in non_consumables) {
				if (item.Id == PERMANENT_DOUBLER_PRODUCT_ID) {
					if (item.localizedPriceString != null && !item.localizedPriceString.Equals(String.Empty)) {
						PERMANENT_DOUBLER_PRICE        = item.localizedPriceString;
					} else {
						Debug.Log("PERMANENT_DOUBLER_PRICE EMPTY");	
					}
					
					Debug.Log ("PERMANENT_DOUBLER_PRICE -> " + PERMANENT_DOUBLER_PRICE);
				} else if (item.Id == PERMANENT_UPGRADE_ALL_PRODUCT_ID) {
					if (item.localizedPriceString != null && !item.localizedPriceString.Equals(String.Empty)) {
						PERMANENT_UPGRADE_ALL_PRICE        = item.localizedPriceString;
					} else {
						Debug.Log("PERMANENT_UPGRADE_ALL_PRICE EMPTY");	
					}
					
					Debug.Log ("PERMANENT_UPGRADE_ALL_PRICE -> " + PERMANENT_UPGRADE_ALL_PRICE);
				}
			}
		}
	}
	
	/// <summary>
	/// SUCCESS and SUCCESS_WITH_ERRORS both count as ready and load prices, and CRITICAL_ERROR
	/// clears the flag. Any other state leaves BILLER_READY as it was.
	/// </summary>
	private void OnInitialised(UnibillState result) {
		Debug.Log("[onInitialised] result ->" + result);
		if (result == Unibill.UnibillState.SUCCESS) {
			BILLER_READY	= true;
			SetBundlePrices();
		} else if (result == Unibill.UnibillState.SUCCESS_WITH_ERRORS) {
			BILLER_READY	= true;
			SetBundlePrices();
		} else if (result == Unibill.UnibillState.CRITICAL_ERROR) {
			BILLER_READY	= false;
		}
	}

	/// <summary>
	/// Every completed purchase is recorded in persistence and removes ads, then is reported to
	/// analytics by product. The goods are then delivered through the open popup's controller if
	/// one exists, or applied directly here.
	/// </summary>
	private void OnPurchaseComplete(PurchasableItem item) {
		Debug.Log ("[OnPurchaseComplete] Purchase OK: " + item.Id);
		Debug.Log (string.Format("{0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount(item)));
		
		PersistManager.AnyPurchaseDone();
		
		AdManager	ad_manager	= GameObject.Find("ad_manager").GetComponent<AdManager>();
		ad_manager.RemoveAds();
		
		// Track purchase with GA
		if (item.Id == BUNDLE_1_PRODUCT_ID) {
			// The amount is PRICE_UNITS/10 with integer division, so 299 gives 29, 999 gives 99
			// and 1499 gives 149.
			GA.API.Business.NewEvent(AnalyticsParams.BIZ_BUNDLE_1_PURCHASE, "USD", BUNDLE_1_PRICE_UNITS/10);
			DataspinController.ReportPurchase(DataspinController.DS_PURCHASE_BUNDLE_1);
		} else if (item.Id == BUNDLE_2_PRODUCT_ID) {
			GA.API.Business.NewEvent(AnalyticsParams.BIZ_BUNDLE_2_PURCHASE, "USD", BUNDLE_2_PRICE_UNITS/10);
			DataspinController.ReportPurchase(DataspinController.DS_PURCHASE_BUNDLE_2);
		} else if (item.Id == BUNDLE_3_PRODUCT_ID) {
			GA.API.Business.NewEvent(AnalyticsParams.BIZ_BUNDLE_3_PURCHASE, "USD", BUNDLE_3_PRICE_UNITS/10);
			DataspinController.ReportPurchase(DataspinController.DS_PURCHASE_BUNDLE_3);
		} else if (item.Id == PERMANENT_DOUBLER_PRODUCT_ID) {
			GA.API.Business.NewEvent(AnalyticsParams.BIZ_PERMANENT_DOUBLER_UNLOCKED, "USD", PERMANENT_DOUBLER_PRICE_UNITS/10);
			DataspinController.ReportPurchase(DataspinController.DS_PURCHASE_PERMANENT_DOUBLER);
		} else if (item.Id == PERMANENT_UPGRADE_ALL_PRODUCT_ID) {
			GA.API.Business.NewEvent(AnalyticsParams.BIZ_PERMANENT_UPGRADE_ALL_UNLOCKED, "USD", PERMANENT_UPGRADE_ALL_PRICE_UNITS/10);
			DataspinController.ReportPurchase(DataspinController.DS_PURCHASE_PERMANENT_UPGRADE_ALL);
		}

		// With no coins popup controller the coins are credited here: bundle 1 gives 1000, bundle
		// 2 gives 4000, bundle 3 gives 10000, and any other id in this mode gives BUNDLE_2_COINS.
		if (MONETIZATION_MODE == MonetizationMode.MORE_COINS) {
			if (moreCoinsController != null) {
				moreCoinsController.OnPurchaseComplete(item);
			} else {
				if (item.Id == BUNDLE_1_PRODUCT_ID) {
					PersistManager.AddGlobalTrashCurrency(BUNDLE_1_COINS);
				} else if (item.Id == BUNDLE_2_PRODUCT_ID) {
					PersistManager.AddGlobalTrashCurrency(BUNDLE_2_COINS);
				} else if (item.Id == BUNDLE_3_PRODUCT_ID) {
					PersistManager.AddGlobalTrashCurrency(BUNDLE_3_COINS);
				} else {
					PersistManager.AddGlobalTrashCurrency(BUNDLE_2_COINS);					
				}
			}
		} else if (MONETIZATION_MODE == MonetizationMode.PERMANENT_DOUBLER) {
			// Without a popup controller, the unlock goes through PermanentDoublerUnlocked, which
			// acts only in the main menu scene.
			if (permanentPowerupController != null) {
				permanentPowerupController.OnPurchaseComplete(item);
			} else {
				PermanentDoublerUnlocked();			
			}
		} else if (MONETIZATION_MODE == MonetizationMode.PERMANENT_UPGRAGE_ALL) {
			if (permanentPowerupController != null) {
				permanentPowerupController.OnPurchaseComplete(item);
			} else {
				PermanentUpgradeAllUnlocked();			
			}
		}
	}

	/// <summary>
	/// Forwards only to the popup matching MONETIZATION_MODE; with mode NONE or no live popup, the
	/// failure is only logged.
	/// </summary>
	private void OnPurchaseFailed(PurchasableItem item) {
		Debug.Log("[OnPurchaseFailed] Purchase failed: " + item.Id);
		if (MONETIZATION_MODE == MonetizationMode.MORE_COINS) {
			if (moreCoinsController != null) {
				moreCoinsController.OnPurchaseFailed(item);
			}
		} else if ((MONETIZATION_MODE == MonetizationMode.PERMANENT_DOUBLER) ||
				   (MONETIZATION_MODE == MonetizationMode.PERMANENT_UPGRAGE_ALL)) {
			if (permanentPowerupController != null) {
				permanentPowerupController.OnPurchaseFailed(item);
			}
		}
	}

	/// <summary>
	/// Routed exactly like a failure, but calls the popup's cancel handler.
	/// </summary>
	private void OnPurchaseCancelled(PurchasableItem item) {
		Debug.Log("[OnPurchaseFailed] Purchase failed: " + item.Id);
		if (MONETIZATION_MODE == MonetizationMode.MORE_COINS) {
			if (moreCoinsController != null) {
				moreCoinsController.OnPurchaseCancelled(item);
			}
		} else if ((MONETIZATION_MODE == MonetizationMode.PERMANENT_DOUBLER) ||
				   (MONETIZATION_MODE == MonetizationMode.PERMANENT_UPGRAGE_ALL)) {
			if (permanentPowerupController != null) {
				permanentPowerupController.OnPurchaseCancelled(item);
			}
		}
	}

	private void OnTransactionsRestored(Boolean success) {
		Debug.Log("[OnTransactionsRestored] Transactions restored -> " + success);
	}

	/// <summary>
	/// Menu scenes parent popups under the plain anchor and gameplay scenes under the HUD anchor.
	/// SPLASH returns null, so the popup stays at the scene root.
	/// </summary>
	public Transform GetAnchorMiddleCenter() {
		Transform anchor_middle_center	= null;
		if (ACTIVE_SCENE == ActiveScene.MAIN_MENU) {
			anchor_middle_center	= GameObject.Find("anchor_middle_center").transform;
		} else if (ACTIVE_SCENE == ActiveScene.EPISODES) {
			anchor_middle_center	= GameObject.Find("anchor_middle_center").transform;
		} else if ((ACTIVE_SCENE == ActiveScene.GAMEPLAY_REVIVE) ||
				   (ACTIVE_SCENE == ActiveScene.GAMEPLAY_BEFORE_START_STORE)) {
			anchor_middle_center	= GameObject.Find("hud_anchor_middle_center").transform;
		}
		
		return anchor_middle_center;
	}

	/// <summary>
	/// Types 0 and 1 are read by UnibillPermanentPowerupController to pick its product id.
	/// </summary>
	public void ShowPermanentDoublerPopup() {
		ShowPermanentPowerupPopup(0);
	}
	
	public void ShowPermanentUpgradeAllPopup() {
		ShowPermanentPowerupPopup(1);
	}
	
	/// <summary>
	/// The static type must be set before Instantiate, because the new popup's Awake runs during
	/// instantiation and reads it to choose the product. A type other than 0 or 1 leaves
	/// MONETIZATION_MODE unchanged.
	/// </summary>
	private void ShowPermanentPowerupPopup(int powerupType) {
		SetActiveScene();
		
		UnibillPermanentPowerupController.PERMANENT_POWERUP_TYPE	= powerupType;
		permanentPowerup						= Instantiate(permanentPowerupPrefab) as GameObject;
		permanentPowerupController				= permanentPowerup.GetComponent<UnibillPermanentPowerupController>();
		permanentPowerup.transform.parent		= GetAnchorMiddleCenter();
		
		if (powerupType == 0) {
			MONETIZATION_MODE		=  MonetizationMode.PERMANENT_DOUBLER;
		} else if (powerupType == 1) {
			MONETIZATION_MODE		=  MonetizationMode.PERMANENT_UPGRAGE_ALL;
		}

		
		Debug.Log ("[ShowPermanentPowerupPopup] MONETIZATION_MODE -> " + MONETIZATION_MODE);
	}
	
	/// <summary>
	/// Only the main menu controller is notified. The mode goes back to NONE, so later purchase
	/// callbacks are no longer routed to a popup.
	/// </summary>
	public void PermanentPowerupPopupDismissed(){
		if (ACTIVE_SCENE == ActiveScene.MAIN_MENU) {
			mainMenuController.PermanentPowerupPopupDismissed();
		}
		
		MONETIZATION_MODE	=  MonetizationMode.NONE;
		Debug.Log ("[PermanentPowerupPopupDismissed] MONETIZATION_MODE -> " + MONETIZATION_MODE);
	}

	/// <summary>
	/// Acts only in the main menu. The menu controller applies the unlock, or persistence is
	/// updated directly if no controller is cached; in other scenes the call does nothing.
	/// </summary>
	public void PermanentDoublerUnlocked() {
		if (ACTIVE_SCENE == ActiveScene.MAIN_MENU) {
			if (mainMenuController != null) {
				mainMenuController.PermanentDoublerUnlocked();
			} else {
				PersistManager.EnableDoublerPermanently();
			}
		}
	}
	
	/// <summary>
	/// As with the doubler, but the direct path also raises powerup and hero upgrade levels to
	/// their maximum.
	/// </summary>
	public void PermanentUpgradeAllUnlocked() {
		if (ACTIVE_SCENE == ActiveScene.MAIN_MENU) {
			if (mainMenuController != null) {
				mainMenuController.PermanentUpgradeAllUnlocked();
			} else {
				PersistManager.EnableUpgradeAllPermanently();
				PersistManager.MaximizePowerupLevels();
				PersistManager.MaximizeHeroUpgradeLevel();
			}
		}
	}
	
	/// <summary>
	/// Refreshes ACTIVE_SCENE from the level name first, so the anchor, the dismissal and the coin
	/// credits match the current menu scene.
	/// </summary>
	public void ShowMoreCoinsPopupForMenu() {
		SetActiveScene();
		
		moreCoinsPopup							= Instantiate(moreCoinsPopupPrefab) as GameObject;
		moreCoinsController						= moreCoinsPopup.GetComponent<UnibillMoreCoinsController>();
		moreCoinsPopup.transform.parent			= GetAnchorMiddleCenter();
		
		MONETIZATION_MODE		=  MonetizationMode.MORE_COINS;
		Debug.Log ("[ShowMoreCoinsPopupForMenu] MONETIZATION_MODE -> " + MONETIZATION_MODE);
	}
	
	/// <summary>
	/// The scene is set directly rather than read from the level name, so GetAnchorMiddleCenter
	/// picks the HUD anchor and the dismissal reaches reviveController.
	/// </summary>
	public void ShowMoreCoinsPopupForRevive() {
		ACTIVE_SCENE	= ActiveScene.GAMEPLAY_REVIVE;
		Debug.Log ("ACTIVE_SCENE -> " + ACTIVE_SCENE);
		
		moreCoinsPopup							= Instantiate(moreCoinsPopupPrefab) as GameObject;
		moreCoinsController						= moreCoinsPopup.GetComponent<UnibillMoreCoinsController>();
		moreCoinsPopup.transform.parent			= GetAnchorMiddleCenter();
		GameUtils.SetLayerRecursively(moreCoinsPopup, 9); // hud_camera
		
		MONETIZATION_MODE		=  MonetizationMode.MORE_COINS;
		Debug.Log ("[ShowMoreCoinsPopupForRevive] MONETIZATION_MODE -> " + MONETIZATION_MODE);
	}
	
	/// <summary>
	/// Same flow as the revive variant, targeting the store shown before the run starts.
	/// </summary>
	public void ShowMoreCoinsPopupForBeforeStartStore() {
		ACTIVE_SCENE	= ActiveScene.GAMEPLAY_BEFORE_START_STORE;
		Debug.Log ("ACTIVE_SCENE -> " + ACTIVE_SCENE);
		
		moreCoinsPopup							= Instantiate(moreCoinsPopupPrefab) as GameObject;
		moreCoinsController						= moreCoinsPopup.GetComponent<UnibillMoreCoinsController>();
		moreCoinsPopup.transform.parent			= GetAnchorMiddleCenter();
		GameUtils.SetLayerRecursively(moreCoinsPopup, 9); // hud_camera
		
		MONETIZATION_MODE		=  MonetizationMode.MORE_COINS;
		Debug.Log ("[ShowMoreCoinsPopupForBeforeStartShop] MONETIZATION_MODE -> " + MONETIZATION_MODE);
	}

	/// <summary>
	/// Notifies the controller for ACTIVE_SCENE, then resets the mode so stray purchase callbacks
	/// are no longer forwarded to a coins popup.
	/// </summary>
	public void MoreCoinsPopupDismissed(){
		if (ACTIVE_SCENE == ActiveScene.MAIN_MENU) {
			mainMenuController.CoinsPopupDismissed();
		} else if (ACTIVE_SCENE == ActiveScene.EPISODES) {
			episodeController.CoinsPopupDismissed();
		} else if (ACTIVE_SCENE == ActiveScene.GAMEPLAY_REVIVE) {
			reviveController.CoinsPopupDismissed();
		} else if (ACTIVE_SCENE == ActiveScene.GAMEPLAY_BEFORE_START_STORE) {
			beforeStartStoreController.CoinsPopupDismissed();
		}
		
		MONETIZATION_MODE		=  MonetizationMode.NONE;
		Debug.Log ("[MoreCoinsPopupDismissed] MONETIZATION_MODE -> " + MONETIZATION_MODE);
	}

	/// <summary>
	/// Passes the amount to the current scene's controller if it is cached; SPLASH or a missing
	/// controller drops it.
	/// </summary>
	public void CoinsEarned(int amount) {
		if (ACTIVE_SCENE == ActiveScene.MAIN_MENU) {
			if (mainMenuController != null) {
				mainMenuController.CoinsEarned(amount);
			}
		} else if (ACTIVE_SCENE == ActiveScene.EPISODES) {
			if (episodeController != null) {
				episodeController.CoinsEarned(amount);
			}
		} else if (ACTIVE_SCENE == ActiveScene.GAMEPLAY_REVIVE) {
			if (reviveController != null) {
				reviveController.CoinsEarned(amount);
			}
		} else if (ACTIVE_SCENE == ActiveScene.GAMEPLAY_BEFORE_START_STORE) {
			if (beforeStartStoreController != null) {
				beforeStartStoreController.CoinsEarned(amount);
			}
		}
	}

	/// <summary>
	/// Starts a purchase by product id with an empty second argument. The result arrives later
	/// through the registered handlers.
	/// </summary>
	public void InitiatePurchase(String purchasableId) {
		Unibiller.initiatePurchase(purchasableId, String.Empty); 
	}

	public enum ActiveScene {
		SPLASH,
		MAIN_MENU,
		EPISODES,
		GAMEPLAY_BEFORE_START_STORE,
		GAMEPLAY_REVIVE
	};
	
	public enum MonetizationMode {
		NONE,
		UNLOCK,
		MORE_COINS,
		PERMANENT_DOUBLER,
		PERMANENT_UPGRAGE_ALL
	};
}
