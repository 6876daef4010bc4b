/*
 * Runs the pre-level store menu. Awake caches the game controller, the HUD anchor and the purchase
 * manager, and sets the screen state. Start fills in the level number, spawns a currency meter and
 * scales the menu in. UpgradePowerup spends stored currency when the balance covers the price;
 * otherwise it hands off to the coin purchase popup and hides this menu until a dismiss callback
 * turns it back on.
 */
using UnityEngine;

public class BeforeStartStoreController : MonoBehaviour {

	private GameController gameController;
	tk2dTextMesh trashCurrencyValue;

	//POPUP
	UnibillPaymentController purchaseManager;

	Transform hudUpperRightAnchor;

	public GameObject simpleCurrencyMeterPrefab;
	private CurrencyMeterController currencyMeterController;

	private LocaleTextController levelText;

	void Awake () {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();

		hudUpperRightAnchor = GameObject.Find ("hud_anchor_upper_right").transform;

		purchaseManager = GameObject.FindWithTag (GameParams.PURCHASE_MANAGER_NAME).GetComponent<UnibillPaymentController> ();

		GameState.SetScreen(GameState.GameScreen.BEFORE_START_STORE_MENU);
	}

	void Start () {
		levelText = GameUtils.FindChild(this.gameObject, "level_num").GetComponent<LocaleTextController>();
		levelText.SetText("" + GameState.CURRENT_LEVEL_NUM);

		// The meter is parented to the HUD's upper-right anchor, not to this menu, so DestroyMenu
		// has to remove it separately.
		GameObject simCur = (GameObject)Instantiate(simpleCurrencyMeterPrefab);
		simCur.transform.parent = hudUpperRightAnchor;
		simCur.transform.localPosition = new Vector3(-120, -80, SpawnParams.Z_INGAME_MENU-5);

		currencyMeterController = simCur.GetComponent(typeof(CurrencyMeterController)) as CurrencyMeterController;

		this.transform.localPosition = new Vector3(0, 0, SpawnParams.Z_INGAME_MENU);
		// Starts at zero scale so the ScaleTo below grows it to full size after a 0.2 s delay,
		// over 0.3 s.
		this.transform.localScale = Vector3.zero;

		iTween.ScaleTo(this.gameObject, iTween.Hash(
			"x", 1,
			"y", 1,
			"z", 1,
			"delay", 0.2f,
			"time", 0.3f,
			"easetype", iTween.EaseType.easeOutBack,
			"islocal", true,
			"oncomplete", "MenuOnScreen",
			"space", Space.Self
			));
	}

	public bool UpgradePowerup(string powerupName){
		bool upgradePowerupDone = false;

		float curPrice = GamePrice.GetPowerupPrice(powerupName, true);

		// A balance exactly equal to the price is enough, and the (int) cast drops any fraction of
		// the price, so a price of 150.5 deducts 150.
		if(curPrice <= PersistManager.GetGlobalTrashCurrency()){
			PersistManager.IncreasePowerupLevel(powerupName);
			PersistManager.AddGlobalTrashCurrency(-(int)curPrice);

			currencyMeterController.UpdateMeter(true);

			upgradePowerupDone = true;
		}else{
			MoreCoins();

			upgradePowerupDone = false;
		}

		return upgradePowerupDone;
	}

	public void DestroyMenu(){
		if(currencyMeterController != null)
			Destroy(currencyMeterController.gameObject);
		Destroy (this.gameObject);
	}

	//LEVEL CONTROLS
	public void StartGame(){
		// The play button's pulse is stopped while the child can still be found, before the menu
		// is destroyed.
		GameUtils.FindChild(this.gameObject, "play").GetComponent<Pulser>().StopPulse();
		this.DestroyMenu();
		GameState.SetPowerupTimes();

		gameController.PlayPooAnim();
	}

	public void Back(){
		gameController.Back();
		this.DestroyMenu();
	}

	public void MoreCoins(){
		// Hands this menu to the purchase manager before deactivating it; in this class only
		// CoinsPopupDismissed and PopupDismissed set it active again.
		purchaseManager.SetBeforeStartStoreController (this);
		this.gameObject.SetActive (false);

		GoToMoreCoins ();
	}

	public void GoToMoreCoins(){
		purchaseManager.ShowMoreCoinsPopupForBeforeStartStore ();
	}

	public void CoinsPopupDismissed(){
		Debug.Log("CoinsPopupDismissed !!");
		this.gameObject.SetActive (true);
	}

	public void PopupDismissed(){
		Debug.Log("PopupDismissed !!");
		this.gameObject.SetActive (true);
	}

	public void CoinsEarned(int coins){
		currencyMeterController.IncrementCurrencyMeter (coins);
		MusicManager.GetInstance().PlaySound("coins_scattering", 0.4f);
	}
}
