/*
 * Drives a store row for a one-time feature chosen by featureName, either "doubler" or
 * "upgrade_all". Using PersistManager flags, the row shows either a buy button with a price or a
 * tick once the feature is owned. Buy forwards to the matching MainMenuController purchase method.
 * Any other featureName leaves the row untouched, and Buy does nothing. OnEnable hides an optional
 * "noads" child once any purchase has been made.
 */
using UnityEngine;

public class PermanentFeatureController : MonoBehaviour {
	public string featureName;

	private MainMenuController mainMenuController;
	private GameObject buyButton;
	private GameObject tick;
	private tk2dTextMesh featurePrice;
	private GameObject noads;

	void Awake () {
		mainMenuController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>();
		
		buyButton = GameUtils.FindChild(gameObject, "buy");
		tick = GameUtils.FindChild(gameObject, "tick");
		featurePrice = GameUtils.FindChild(gameObject, "price_value").GetComponent<tk2dTextMesh>();
	}

	void OnEnable(){
		// The child is looked up on every enable and may be absent, hence the null check.
		noads = GameUtils.FindChild(gameObject, "noads");
		if(noads != null){
			if(PersistManager.IsAnyPurchaseDone()){
				noads.SetActive(false);
			}
		}
	}

	void Start () {
		if(featureName == "upgrade_all"){
			UpdateState();
			UpdatePrice();
		}else{
			UpdateState();
			UpdatePrice();
		}
	}
	
	/// <summary>
	/// The price text is written only while the feature is not owned. Once it is owned, the label
	/// keeps whatever text it already has.
	/// </summary>
	public void UpdatePrice(){
		if(featureName == "doubler"){
			if(!PersistManager.IsDoublerPermanent()){
				featurePrice.text = UnibillPaymentController.PERMANENT_DOUBLER_PRICE;
				featurePrice.Commit();
			}

		}else if(featureName == "upgrade_all"){
			if(!PersistManager.IsUpgradeAllPermanent()){
				featurePrice.text = UnibillPaymentController.PERMANENT_UPGRADE_ALL_PRICE;
				featurePrice.Commit();
			}
		}
	}
	
	/// <summary>
	/// The button and the tick are always set opposite to each other, so exactly one is visible for
	/// the two known features.
	/// </summary>
	public void UpdateState(){
		if(featureName == "doubler"){
			if(PersistManager.IsDoublerPermanent()){
				buyButton.SetActive(false);
				tick.SetActive(true);
			}else{
				buyButton.SetActive(true);
				tick.SetActive(false);
			}
		}else if(featureName == "upgrade_all"){
			if(PersistManager.IsUpgradeAllPermanent()){
				buyButton.SetActive(false);
				tick.SetActive(true);
			}else{
				buyButton.SetActive(true);
				tick.SetActive(false);
			}
		}
	}
	
	public void PunchTick(){
		iTween.PunchScale(tick, iTween.Hash("x", 1.5f,
		                                    "y", 1.5f,
		                                    "z", 1.5f,
		                                    "time", 1.0f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true, 
											"ignoretimescale", true, "space", Space.Self));
	}

	public void Buy() {
		if(featureName == "doubler"){
			mainMenuController.BuyPermanentDoubler();
		}else if(featureName == "upgrade_all"){
			mainMenuController.BuyPermanentUpgradeAll();
		}
	}
}
