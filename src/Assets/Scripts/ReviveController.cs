/*
 * Runs the revive offer: a bar drains over time with an accelerating clock sound, and when it
 * empties the level-failed menu is shown. Revive spends the price from the persistent currency and
 * asks GameController to revive. When funds are short, it hides itself and opens the purchase
 * popup, and the purchase controller calls back through CoinsPopupDismissed, PopupDismissed or
 * CoinsEarned. The doExit and doRevive flags make Exit and Revive act only once, and
 * ResetProgressValue clears doRevive so a purchase can be followed by another attempt.
 */
using UnityEngine;

public class ReviveController : MonoBehaviour {
	
	private tk2dClippedSprite progressSprite;
	
	private tk2dTextMesh revivePrice;
	private Color reviveGreenColor;
	
	private GameController gameController;
	
	private GameObject currencyMeter;
	private CurrencyMeterController currencyMeterController;
	private tk2dTextMesh trashCurrencyValue;
	private Transform cameraTransform;
	private int revivePriceValue;
	
	private float refreshDelta;
	private float barDelta;
	
	private float progressValue = 1f;
	
	
	private float clockTime = 1f;
	private float clockTimeTreshold = 0.5f;
	
	private UnibillPaymentController purchaseManager;
	
	
	void Awake() {
		purchaseManager = GameObject.FindWithTag(GameParams.PURCHASE_MANAGER_NAME).GetComponent<UnibillPaymentController>();
		cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		
		progressSprite = GameUtils.FindChild(gameObject, "revive_value").GetComponent<tk2dClippedSprite>();
		
		revivePrice = GameUtils.FindChild(gameObject, "item_price_value").GetComponent<tk2dTextMesh>();
		// The price grows with consecutive revives; for example, the third in a row costs three
		// times the unit price. Level 1 overrides it with 10.
		revivePriceValue = GamePrice.REVIVE_UNIT_PRICE * (GameState.REVIVES_IN_ROW + 1);
		
		if(GameState.CURRENT_LEVEL_NUM == 1) {
			revivePriceValue = 10;
		}
		
		revivePrice.text = string.Empty + revivePriceValue;
		
		// The text's original color is kept so UpdatePrice can restore it after showing red.
		reviveGreenColor = revivePrice.color;
		
		revivePrice.Commit();
		
		currencyMeter = GameUtils.FindChild(gameObject, "currency_meter");
		currencyMeterController = currencyMeter.GetComponent<CurrencyMeterController>();
		currencyMeter.SetActive(true);
		
		trashCurrencyValue = GameUtils.FindChild(currencyMeter, "trash_currency_value").GetComponent<tk2dTextMesh>();
		UpdateTrashCurrency();
		
		GameState.SetScreen(GameState.GameScreen.REVIVE_MENU);
	}
	
	void Start() {
		transform.localPosition = new Vector3(0, 0, SpawnParams.Z_INGAME_MENU);
		transform.localScale = Vector3.zero;
		
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, 
			                               "delay", 0.2f,
			                               "time", 0.3f, "easetype", iTween.EaseType.easeOutBack, 
			                               "islocal", true, 
			                               "oncomplete", "StartProgress", 
			                               "space", Space.Self));
	}
	
	private bool doProgress = false;
	
	public void StartProgress() {
		
		doProgress = true;
	}
	
	
	void FixedUpdate() {
		if(!doProgress) {
			return;
		}
		
		UpdateProgress();
		
		// Inside FixedUpdate, Time.deltaTime is the fixed step. clockTime starts at 1, above the
		// 0.5 threshold, so the first tick sounds at once; each tick lowers the threshold by 0.01,
		// so ticks come faster and faster.
		clockTime += Time.deltaTime;
		if(clockTime > clockTimeTreshold) {
			clockTimeTreshold -= 0.01f;
			clockTime = 0f;
			
			MusicManager.GetInstance().PlaySound("clock", 0.8f);
		}
		
	}
	
	
	private void UpdateProgress() {
		// Drains about 1/167 per fixed step, so at Unity's default 0.02 s step the bar empties in
		// about 3.3 s.
		progressValue -= 0.006f;
		
		if(progressValue <= 0f) {
			doProgress = false;
			
			Exit();
		} else {
			// Clipping the sprite's width to progressValue shows the remaining time.
			progressSprite.ClipRect = new Rect(0f, 0f, progressValue, 1f);
		}
	}
	
	
	private bool doExit = false;
	
	public void Exit() {
		if(doExit) {
			return;
		}
		doExit = true;
		
		gameController.ShowLevelFailedMenu();
		Destroy(gameObject);
	}
	
	
	private bool doRevive = false;
	
	public void Revive() {
				
		if(doRevive) {
			return;
		}
		doRevive = true;
		
		// The price is spent only when the total is at least the price; otherwise the purchase
		// flow opens.
		if(revivePriceValue <= PersistManager.GetGlobalTrashCurrency()) {
			
			PersistManager.AddGlobalTrashCurrency(-revivePriceValue);
			
			GameState.REVIVES_IN_ROW++;
			
			trashCurrencyValue.text = string.Empty + PersistManager.GetGlobalTrashCurrency();
		    trashCurrencyValue.Commit();
				
			gameController.Revive();
			Destroy(gameObject);
			Destroy(currencyMeter);
			
		} else {
			MoreCoins();
		}
	}
	
	
	public void UpdateTrashCurrency() {
		trashCurrencyValue.text = string.Empty + PersistManager.GetGlobalTrashCurrency();
		trashCurrencyValue.Commit();
		
		UpdatePrice();
	}
	
	private void UpdatePrice() {
		if(PersistManager.GetGlobalTrashCurrency() >= revivePriceValue) {
			revivePrice.color = reviveGreenColor;
		} else {
			revivePrice.color = Color.red;
		}
	}
	
	public void ResetProgressValue() {
		doRevive = false;
		
		// A bar already at or below 0.1 is not refilled.
		if(progressValue > 0.1f) {
			progressValue = 1f;
		}
		
		clockTimeTreshold = 0.5f;
		clockTime = 1f;
	}
	
	public void MoreCoins() {
		ResetProgressValue();
		
		purchaseManager.SetReviveController(this);
		// Deactivating stops FixedUpdate, which pauses the countdown while the popup is open.
		gameObject.SetActive(false);
		GoToMoreCoins();
	}
	
	public void GoToMoreCoins() {
		purchaseManager.ShowMoreCoinsPopupForRevive();
	}
	
	public void CoinsPopupDismissed() {
		Debug.Log("CoinsPopupDismissed !!");
		
		// Re-checks affordability so the price color reflects any purchase.
		UpdatePrice();
		gameObject.SetActive(true);
	}
	
	public void PopupDismissed() {
		Debug.Log("PopupDismissed !!");
		gameObject.SetActive(true);
	}
	
	public void CoinsEarned(int coins) {
		UpdatePrice();
		currencyMeterController.IncrementCurrencyMeter(coins);
		MusicManager.GetInstance().PlaySound("coins_scattering");
	}
}
