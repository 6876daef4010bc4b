/*
 * Runs the coin-bundle purchase popup. Awake refreshes bundle prices and finds the payment
 * controller. It then fills three bundle rows (amount, shadow text and price), hides the noads
 * labels once any purchase exists, and shows the bundle list. Start pauses the game and scales the
 * popup in with a tween that ignores time scale. A bundle button records the product id and coin
 * amount, switches to the processing screen and starts the purchase. The result comes back through
 * OnPurchaseComplete, OnPurchaseFailed or OnPurchaseCancelled, which choose the success or failure
 * screen. Exit restores time, notifies the payment controller and destroys the popup.
 */
using UnityEngine;

public class UnibillMoreCoinsController : MonoBehaviour {

	private UnibillPaymentController paymentController;
	
	private GameObject moreCoins;
	private tk2dTextMesh bundle1CoinsAmount;
	private tk2dTextMesh bundle1Price;
	private string bundle1PriceValue;
	private int bundle1Amount;
	
	private tk2dTextMesh bundle2CoinsAmount;
	private tk2dTextMesh bundle2Price;
	private string bundle2PriceValue;
	private int bundle2Amount;
	
	private tk2dTextMesh bundle3CoinsAmount;
	private tk2dTextMesh bundle3Price;
	private string bundle3PriceValue;
	private int bundle3Amount;
	
	private GameObject confirmPayment;
	private tk2dTextMesh confirmText;
	
	private GameObject paymentProcessing;
	private tk2dTextMesh paymentProcessingText;
	
	private GameObject paymentSuccess;
	private tk2dTextMesh successText;
	
	private GameObject paymentFailed;
	private tk2dTextMesh failedText;
	
	/// <summary>
	/// Four dot strings shown in turn on the processing screen, one change every 0.5 seconds of
	/// real time.
	/// </summary>
	private string[] processingTexts;
	
	/// <summary>
	/// Set by BuyBundle1, BuyBundle2 or BuyBundle3, then read by InitPayment and by CoinsEarned
	/// when a purchase completes.
	/// </summary>
	private string selectedBundleProductId;
	private int selectedBundleAmount;
	
	/// <summary>
	/// While true, Update animates the processing dots. Every purchase outcome clears it.
	/// </summary>
	private bool processPayment;
	
	private float startTimeSinceStartup = 0.0f;
	private float processDelta = 0.0f;
	
	private float processTime = 0.0f;
	private float progressProcessTime = 0.0f;
	
	private int progressTextCounter = 0;
	
	void Awake () {
		// Called before any of the static BUNDLE_n values are read further down.
		UnibillPaymentController.SetBundlePrices();
		paymentController = GameObject.FindWithTag(GameParams.PURCHASE_MANAGER_NAME).GetComponent<UnibillPaymentController>();
		
		moreCoins = GameUtils.FindChild(gameObject, "more_coins");
		
		GameObject bundle1 = GameUtils.FindChild(moreCoins, "bundle_1");
		bundle1CoinsAmount = GameUtils.FindChild(bundle1, "coins_amount").GetComponent<tk2dTextMesh>();
		bundle1Price = GameUtils.FindChild(bundle1, "bundle_price").GetComponent<tk2dTextMesh>();
		tk2dTextMesh shade1 = GameUtils.FindChild(bundle1, "shade").GetComponent<tk2dTextMesh>();
		
		GameObject bundle2 = GameUtils.FindChild(moreCoins, "bundle_2");
		bundle2CoinsAmount = GameUtils.FindChild(bundle2, "coins_amount").GetComponent<tk2dTextMesh>();
		bundle2Price = GameUtils.FindChild(bundle2, "bundle_price").GetComponent<tk2dTextMesh>();
		tk2dTextMesh shade2 = GameUtils.FindChild(bundle2, "shade").GetComponent<tk2dTextMesh>();
		
		GameObject bundle3 = GameUtils.FindChild(moreCoins, "bundle_3");
		bundle3CoinsAmount = GameUtils.FindChild(bundle3, "coins_amount").GetComponent<tk2dTextMesh>();
		bundle3Price = GameUtils.FindChild(bundle3, "bundle_price").GetComponent<tk2dTextMesh>();
		tk2dTextMesh shade3 = GameUtils.FindChild(bundle3, "shade").GetComponent<tk2dTextMesh>();
		
		confirmPayment = GameUtils.FindChild(gameObject, "confirm_payment");
		confirmText = GameUtils.FindChild(confirmPayment, "confirm_text").GetComponent<tk2dTextMesh>();
		
		paymentProcessing = GameUtils.FindChild(gameObject, "payment_proccessing");
		paymentProcessingText = GameUtils.FindChild(paymentProcessing, "progress_text").GetComponent<tk2dTextMesh>();
		
		paymentSuccess = GameUtils.FindChild(gameObject, "payment_success");
		successText = GameUtils.FindChild(paymentSuccess, "success_text").GetComponent<tk2dTextMesh>();
		
		paymentFailed = GameUtils.FindChild(gameObject, "payment_failed");
		failedText = GameUtils.FindChild(paymentFailed, "failed_text").GetComponent<tk2dTextMesh>();
		
		GameObject noAds1 = GameUtils.FindChild(gameObject, "noads_1");
		GameObject noAds2 = GameUtils.FindChild(gameObject, "noads_2");
		GameObject noAds3 = GameUtils.FindChild(gameObject, "noads_3");
		// Only noads_1 is checked, and its presence is taken to mean the other two labels exist as
		// well.
		if(noAds1 != null){
			if(PersistManager.IsAnyPurchaseDone()){
				noAds1.SetActive(false);
				noAds2.SetActive(false);
				noAds3.SetActive(false);
			}
		}
		
		processingTexts = new string[4];
		
		processingTexts[0] = ".";
		processingTexts[1] = ". .";
		processingTexts[2] = ". . .";
		processingTexts[3] = ". . . .";
		
		paymentProcessingText.text = processingTexts[0];
		paymentProcessingText.Commit();
		
		// Hides the panels up front, and SetScreen(0) below leaves only the bundle list visible.
		moreCoins.SetActive(false);
		paymentProcessing.SetActive(false);
		paymentSuccess.SetActive(false);
		paymentFailed.SetActive(false);
		
		bundle1Amount = UnibillPaymentController.BUNDLE_1_COINS;
		bundle1PriceValue = UnibillPaymentController.BUNDLE_1_PRICE;
		
		bundle1CoinsAmount.text = "" + bundle1Amount;
		bundle1CoinsAmount.Commit();
		
		shade1.text = "" + bundle1Amount;
		shade1.Commit();
		
		bundle1Price.text = bundle1PriceValue;
		bundle1Price.Commit();
		
		bundle2Amount = UnibillPaymentController.BUNDLE_2_COINS;
		bundle2PriceValue = UnibillPaymentController.BUNDLE_2_PRICE;
		
		bundle2CoinsAmount.text = "" + bundle2Amount;
		bundle2CoinsAmount.Commit();
		
		shade2.text = "" + bundle2Amount;
		shade2.Commit();
		
		bundle2Price.text = bundle2PriceValue;
		bundle2Price.Commit();
		
		bundle3Amount = UnibillPaymentController.BUNDLE_3_COINS;
		bundle3PriceValue = UnibillPaymentController.BUNDLE_3_PRICE;
		
		bundle3CoinsAmount.text = "" + bundle3Amount;
		bundle3CoinsAmount.Commit();
		
		shade3.text = "" + bundle3Amount;
		shade3.Commit();
		
		bundle3Price.text = bundle3PriceValue;
		bundle3Price.Commit();
		
		SetScreen(0);
	}

	void Start () {
		// The game stays paused while the popup is open. Exit and the purchase callbacks set both
		// values back.
		Time.timeScale = 0;
		Time.fixedDeltaTime = 0;
		
		transform.localPosition = new Vector3(0, 0, SpawnParams.Z_INGAME_MENU);
		// Starts at zero scale and grows to 1 over 0.3 seconds. ignoretimescale lets it animate
		// while timeScale is 0.
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, 
		                                       "y", 1, 
		                                       "z", 1, 
		                  "time", 0.3f, "easetype", iTween.EaseType.easeInCirc, "islocal", true, 
		                  "oncomplete", "MenuOnScreen", 
		                  "ignoretimescale", true, "space", Space.Self));
		
	}
	
	/// <summary>
	/// Target of the scale-in tween's oncomplete callback; it does nothing.
	/// </summary>
	private void MenuOnScreen() {
	}
	
	public void BuyBundle1() {
		selectedBundleProductId = UnibillPaymentController.BUNDLE_1_PRODUCT_ID;
		selectedBundleAmount = UnibillPaymentController.BUNDLE_1_COINS;
		
		ConfirmPayment();
	}
	
	public void BuyBundle2() {
		selectedBundleProductId = UnibillPaymentController.BUNDLE_2_PRODUCT_ID;
		selectedBundleAmount = UnibillPaymentController.BUNDLE_2_COINS;
		
		confirmText.text = "";
		confirmText.Commit();
		
		ConfirmPayment();
	}
	
	public void BuyBundle3() {
		selectedBundleProductId = UnibillPaymentController.BUNDLE_3_PRODUCT_ID;
		selectedBundleAmount = UnibillPaymentController.BUNDLE_3_COINS;
		
		ConfirmPayment();
	}
	
	/// <summary>
	/// Goes straight to the processing screen (2) and starts the purchase, so the confirm screen
	/// (1) is skipped on this path.
	/// </summary>
	public void ConfirmPayment() {
		SetScreen(2);
		
		InitPayment();
	}
	
	/// <summary>
	/// Returns from the failure screen to the bundle list. The previous selection stays stored
	/// until another bundle is chosen.
	/// </summary>
	public void Retry() {
		paymentFailed.SetActive(false);
		moreCoins.SetActive(true);
	}
	
	public void Play() {
		Exit();
	}
	
	private void Exit() {
		Time.timeScale = 1;
		Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTAMP;
		
		paymentController.MoreCoinsPopupDismissed();
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Screen ids are 0 for the list, 1 for confirm, 2 for processing, 3 for success and 4 for
	/// failure. Each id activates exactly one panel, and any other id changes nothing.
	/// </summary>
	private void SetScreen(int screenId) {
		
		if(screenId == 0){
			moreCoins.SetActive(true);
			confirmPayment.SetActive(false);
			paymentProcessing.SetActive(false);
			paymentSuccess.SetActive(false);
			paymentFailed.SetActive(false);
		}else if(screenId == 1){
			moreCoins.SetActive(false);
			confirmPayment.SetActive(true);
			paymentProcessing.SetActive(false);
			paymentSuccess.SetActive(false);
			paymentFailed.SetActive(false);
		}else if(screenId == 2){
			moreCoins.SetActive(false);
			confirmPayment.SetActive(false);
			paymentProcessing.SetActive(true);
			paymentSuccess.SetActive(false);
			paymentFailed.SetActive(false);
		}else if(screenId == 3){
			moreCoins.SetActive(false);
			confirmPayment.SetActive(false);
			paymentProcessing.SetActive(false);
			paymentSuccess.SetActive(true);
			paymentFailed.SetActive(false);
		}else if(screenId == 4){
			moreCoins.SetActive(false);
			confirmPayment.SetActive(false);
			paymentProcessing.SetActive(false);
			paymentSuccess.SetActive(false);
			paymentFailed.SetActive(true);
		}
	}
	
	public void InitPayment() {
		// If the biller is not ready, the popup fails at once with a null item, which restores
		// time and shows the failure screen.
		if(UnibillPaymentController.BILLER_READY){
			processPayment = true;
			// Baseline for the real-time deltas that Update measures.
			startTimeSinceStartup = Time.realtimeSinceStartup;
			paymentController.InitiatePurchase(selectedBundleProductId);
		}else{
			OnPurchaseFailed(null);
		}
	}
	
	public void OnPurchaseComplete(PurchasableItem item) {
		processPayment = false;
		
		// Time resumes here only in the main menu and episode scenes. In other scenes the game
		// stays paused until Exit.
		if(UnibillPaymentController.ACTIVE_SCENE == UnibillPaymentController.ActiveScene.MAIN_MENU || 
			UnibillPaymentController.ACTIVE_SCENE == UnibillPaymentController.ActiveScene.EPISODES){
			Time.timeScale = 1;
			Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTAMP;
		}
		
		SetScreen(3);
		
		CoinsEarned();
	}
	
	/// <summary>
	/// Failure and cancellation both restore time unconditionally and show the same failure screen.
	/// </summary>
	public void OnPurchaseFailed(PurchasableItem item) {
		Debug.Log("[OnPurchaseFailed] item -> " + item);

		processPayment = false;
		
		Time.timeScale = 1;
		Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTAMP;
		
		SetScreen(4);
	}
	
	public void OnPurchaseCancelled(PurchasableItem item) {
		Debug.Log("[OnPurchaseCancelled] item -> " + item);

		processPayment = false;

		Time.timeScale = 1;
		Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTAMP;
		
		SetScreen(4);
	}

	void Update(){
		
		if(!processPayment){
			return;
		}
		
		// Uses real time because timeScale is 0 while the popup is open.
		processDelta = Time.realtimeSinceStartup - (startTimeSinceStartup);
		startTimeSinceStartup = Time.realtimeSinceStartup;
		processTime += processDelta;
		
		progressProcessTime += processDelta;
		if(progressProcessTime > 0.5f){
			progressProcessTime = 0.0f;
			progressTextCounter ++;
			
			// Wraps the index so the dots cycle through the strings at indices 1, 2, 3, 0 and
			// onward.
			if(progressTextCounter >= processingTexts.Length){
				progressTextCounter = 0;
			}
			
			paymentProcessingText.text = processingTexts[progressTextCounter];
			paymentProcessingText.Commit();
		}
	}
	
	/// <summary>
	/// Adds the chosen amount to the persisted currency first, then reports the same amount to the
	/// payment controller.
	/// </summary>
	public void CoinsEarned() {
		PersistManager.AddGlobalTrashCurrency(selectedBundleAmount);
		paymentController.CoinsEarned(selectedBundleAmount);
	}
}
