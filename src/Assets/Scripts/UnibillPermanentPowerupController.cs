/*
 * Runs the purchase popup for a permanent powerup. Awake finds the child screens and picks the
 * product from the static PERMANENT_POWERUP_TYPE. Start pauses the game and scales the popup in,
 * and the purchase starts when that tween finishes. UnibillPaymentController forwards the biller's
 * result to the matching public method, which swaps the visible screen and, on success, asks the
 * payment controller to apply the unlock. Exit restores time, reports the dismissal and destroys
 * the popup.
 */
using UnityEngine;
using Unibill;

public class UnibillPermanentPowerupController : MonoBehaviour
{
	/// <summary>
	/// Set by UnibillPaymentController before instantiation: 0 selects the doubler product and 1
	/// the upgrade-all product. Any other value leaves the product id null.
	/// </summary>
	public  static	int	            PERMANENT_POWERUP_TYPE	                            = 0;
	private	UnibillPaymentController	paymentController;
	private	GameObject					confirmPayment;
	private	tk2dTextMesh				confirmText;
	private	GameObject					paymentProcessing;
	private	tk2dTextMesh				paymentProcessingText;
	private	string[]					processingTexts;
	private	GameObject					paymentSuccess;
	private	GameObject					paymentFailed;
	private	string					    permanentPowerupProductId;
	private	tk2dTextMesh	        	failedText;
	private	bool						processPayment;
	private	float						startTimeSinceStartup;
	private	float						processDelta;
	private	float						processTime;
	private	float						progressProcessTime;
	private	int							progressTextCounter;
	
	/// <summary>
	/// Children are found by name, so the prefab must keep these exact object names.
	/// </summary>
	private void Awake() {
		paymentController		= GameObject.FindWithTag(GameParams.PURCHASE_MANAGER_NAME).GetComponent<UnibillPaymentController>();
		confirmPayment			= GameUtils.FindChild(this.gameObject, "confirm_payment");
		confirmText				= GameUtils.FindChild(confirmPayment, "confirm_text").GetComponent<tk2dTextMesh>();
		paymentProcessing		= GameUtils.FindChild(this.gameObject, "payment_proccessing");
		paymentProcessingText	= GameUtils.FindChild(paymentProcessing, "progress_text").GetComponent<tk2dTextMesh>();
		paymentSuccess	        = GameUtils.FindChild(this.gameObject, "payment_success");
		paymentFailed	        = GameUtils.FindChild(this.gameObject, "payment_failed");
		failedText		        = GameUtils.FindChild(paymentFailed, "failed_text").GetComponent<tk2dTextMesh>();
		
		processingTexts			= new string[4];
		processingTexts[0]		= ".";
		processingTexts[1]		= ". .";
		processingTexts[2]		= ". . .";
		processingTexts[3]		= ". . . .";
		
		paymentProcessingText.text	= processingTexts[0];
		paymentProcessingText.Commit();
		
		paymentProcessing.SetActive(false);
		paymentSuccess.SetActive(false);
		paymentFailed.SetActive(false);
		
		if (UnibillPermanentPowerupController.PERMANENT_POWERUP_TYPE == 0) {
			permanentPowerupProductId	= UnibillPaymentController.PERMANENT_DOUBLER_PRODUCT_ID;
		} else if (UnibillPermanentPowerupController.PERMANENT_POWERUP_TYPE == 1) {
			permanentPowerupProductId	= UnibillPaymentController.PERMANENT_UPGRADE_ALL_PRODUCT_ID;
		}
		
		SetScreen(2);
	}
	
	private void Start() {
		// A time scale of zero freezes gameplay behind the popup; the tween passes ignoretimescale
		// so it still plays.
		Time.timeScale		    = 0;
		Time.fixedDeltaTime		= 0;
		
		this.transform.localPosition	= new Vector3(0, 0, SpawnParams.Z_INGAME_MENU);
		this.transform.localScale	    = Vector3.zero;
		
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1,
										"time", 0.3f,
										"easetype", iTween.EaseType.easeOutBack,
										"islocal" , true,
										"oncomplete","MenuOnScreen",
										"ignoretimescale", true,
										"space", Space.Self));
	}

	/// <summary>
	/// Called by name through the tween's oncomplete once the popup reaches full size.
	/// </summary>
	private void MenuOnScreen() {
		SetScreen(2);
		InitPayment();
	}
	
	public void ConfirmPayment() {
		SetScreen(2);
		InitPayment();
	}
	
	public void Play() {
		Exit();
	}

	/// <summary>
	/// Restores normal time before reporting the dismissal, so the payment controller resets the
	/// mode before the popup is destroyed.
	/// </summary>
	private void Exit() {
		Time.timeScale		    = 1;
		Time.fixedDeltaTime		= GameParams.DEFAULT_FIXED_TIMESTAMP;
		
		paymentController.PermanentPowerupPopupDismissed();
		
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Shows exactly one of the four panels: 1 confirm, 2 processing, 3 success, 4 failed. Other
	/// ids change nothing.
	/// </summary>
	private void SetScreen(int screenId) {
		if (screenId == 1) {					// confirm
			confirmPayment.SetActive(true);
			paymentProcessing.SetActive(false);
			paymentSuccess.SetActive(false);
			paymentFailed.SetActive(false);
		} else if (screenId == 2) {				// payment
			confirmPayment.SetActive(false);
			paymentProcessing.SetActive(true);
			paymentSuccess.SetActive(false);
			paymentFailed.SetActive(false);
		} else if (screenId == 3) {				// success
			confirmPayment.SetActive(false);
			paymentProcessing.SetActive(false);
			paymentSuccess.SetActive(true);
			paymentFailed.SetActive(false);
		} else if (screenId == 4) {				// failed
			confirmPayment.SetActive(false);
			paymentProcessing.SetActive(false);
			paymentSuccess.SetActive(false);
			paymentFailed.SetActive(true);
		}
	}

	/// <summary>
	/// Records the real start time used by Update. If the biller is not ready, it fails at once
	/// with a null item.
	/// </summary>
	public void InitPayment() {
		if (UnibillPaymentController.BILLER_READY) {
			processPayment			= true;
			startTimeSinceStartup	= Time.realtimeSinceStartup;
			paymentController.InitiatePurchase(permanentPowerupProductId);
		} else {
			OnPurchaseFailed(null);
		}
	}

	/// <summary>
	/// Time is not restored here; it stays paused until Play calls Exit.
	/// </summary>
	public void OnPurchaseComplete(PurchasableItem item) {
		Debug.Log ("[PaymentSuccess] done");
		
		processPayment	= false;
		SetScreen(3);
		PermanentPowerupUnlocked();
	}

	/// <summary>
	/// Restores time immediately, although the failed screen stays until Play closes the popup.
	/// </summary>
	public void OnPurchaseFailed(PurchasableItem item) {
		Debug.Log("[OnPurchaseFailed] item -> " + item);
		processPayment	    = false;
		Time.timeScale		= 1;
		Time.fixedDeltaTime	= GameParams.DEFAULT_FIXED_TIMESTAMP;
		SetScreen(4);
	}

	public void OnPurchaseCancelled(PurchasableItem item) {
		Debug.Log("[OnPurchaseCancelled] item -> " + item);
		processPayment	    = false;
		Time.timeScale		= 1;
		Time.fixedDeltaTime	= GameParams.DEFAULT_FIXED_TIMESTAMP;
		SetScreen(4);
	}

	/// <summary>
	/// Uses real time because timeScale is zero. Once more than 0.5 s has built up, the dot text
	/// advances one step and wraps after the fourth, so it runs through one to four dots about
	/// twice a second.
	/// </summary>
	private void Update() {
		if (!processPayment) return;

		processDelta         = Time.realtimeSinceStartup - startTimeSinceStartup;
		startTimeSinceStartup= Time.realtimeSinceStartup;

		processTime          += processDelta;
		progressProcessTime  += processDelta;

		if (progressProcessTime > 0.5f) {
			progressProcessTime	= 0;
			progressTextCounter++;
			if (progressTextCounter >= processingTexts.Length) {
				progressTextCounter	= 0;
			}

			paymentProcessingText.text	= processingTexts[progressTextCounter];
			paymentProcessingText.Commit();
		}
	}
	
	/// <summary>
	/// Hands the unlock to the payment controller, which applies it only in the main menu scene.
	/// </summary>
	private void PermanentPowerupUnlocked() {
		if (UnibillPermanentPowerupController.PERMANENT_POWERUP_TYPE == 0) {
			paymentController.PermanentDoublerUnlocked();
		} else if (UnibillPermanentPowerupController.PERMANENT_POWERUP_TYPE == 1) {
			paymentController.PermanentUpgradeAllUnlocked();
		}
	}
}
