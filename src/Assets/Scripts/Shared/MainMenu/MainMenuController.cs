/*
 * Runs the main menu scene: it finds its child objects by name in Awake, then moves between the
 * main menu and two upgrade panels by sliding the "menu" object sideways by 720 units, and shows
 * that panel's labels only in the CameraMoved callback when the slide ends. The static SCREEN and
 * PREVIOUS_SCREEN fields track where the player is, so popup dismissals know what to restore. The
 * static BUTTONS_BLOCKED flag is set while a popup or the play animation runs and makes most
 * inputs return early. Pressing Play starts a chain: Play calls PooMenuAnimController.Flush, whose
 * timer calls ShakeToilet and then Played, which loads the next scene.
 */
using System;
using System.Collections;
using UnityEngine;
public class MainMenuController : MonoBehaviour
{
	public enum MenuScreen
	{
		MAIN_MENU,
		POO_UPGRADE,
		POWERUP_UPGRADE,
		UNLOCK_GAME,
		MORE_COINS_POPUP,
		PERMANENT_DOUBLER_POPUP,
		PERMANENT_UPGRADE_ALL_POPUP,
		LANG_POPUP
	}
	/// <summary>
	/// Read once in Start. It is cleared there before use, so a request opens the poo upgrade panel
	/// on the next menu load only.
	/// </summary>
	public static bool GO_TO_MENU_POO_UPGRADE = false;
	private static bool FIRST_LAUNCHED = true;
	public GameObject loadingTextPrefab;
	private Transform mainCameraTransform;
	/// <summary>
	/// Static, so its value survives scene loads. Awake resets it, because Play and LangChanged
	/// both load a scene while it is still true.
	/// </summary>
	public static bool BUTTONS_BLOCKED = false;
	public static MainMenuController.MenuScreen SCREEN = MainMenuController.MenuScreen.MAIN_MENU;
	public static MainMenuController.MenuScreen PREVIOUS_SCREEN = MainMenuController.MenuScreen.MAIN_MENU;
	private GameObject currencyMeter;
	/// <summary>
	/// Resting local position of the currency meter. GoToMoreCoins changes only its z, and
	/// CoinsPopupDismissed restores it from this value.
	/// </summary>
	private Vector3 currencyMeterPos;
	private CurrencyMeterController currencyMeterController;
	private FaderController faderController;
	public GameObject endlessLockedPrefab;
	private Transform anchorMiddleCenter;
	public GameObject getCoinsPrefab;
	private GameObject getCoins;
	public GameObject exitPopupPrefab;
	private GameObject exitPopup;
	private UnibillPaymentController purchaseManager;
	private PooMenuAnimController pooMenuAnimController;
	private GameObject menu;
	private GameObject gameLogo;
	private GameObject mainMenu;
	private GameObject vent;
	private GameObject upgradesTab;
	private GameObject options;
	private GameObject pooUpgrade;
	private GameObject pooUpgradeLabel;
	private GameObject backRight;
	private GameObject powerupUpgrade;
	private GameObject powerupUpgradeLabel;
	private GameObject backLeft;
	private TabController tabController;
	private PermanentFeatureController permanentDoublerController;
	private PermanentFeatureController permanentUpgradeAllController;
	private HeroUpgradeController heroUpgradeController;
	private PowerupUpgradeController armorUpgradeController;
	private PowerupUpgradeController magnetUpgradeController;
	private PowerupUpgradeController fastUpgradeController;
	private PowerupUpgradeController doublerUpgradeController;
	public GameObject langPopupPrefab;
	private GameObject langPopup;
	private LocaleButtonController localeButtonController;
	private LangPopupController langPopupController;
	private SocialActionController socialActionController;
	private AdManager adManager;
	private bool exitPressed;
	private bool endlessPopupOnScreen;
	/// <summary>
	/// These two flags defer the tick animation from the unlock callbacks until
	/// PermanentPowerupPopupDismissed has reactivated the poo upgrade panel.
	/// </summary>
	private bool updateAfterPermananentDoubler;
	private bool updateAfterPermananentUpgradeAll;
	/// <summary>
	/// Every screen change goes through here, so PREVIOUS_SCREEN always holds the screen that was
	/// current just before. For example, going from POO_UPGRADE to MORE_COINS_POPUP leaves
	/// PREVIOUS_SCREEN as POO_UPGRADE.
	/// </summary>
	public static void SetScreen(MainMenuController.MenuScreen s)
	{
		MainMenuController.PREVIOUS_SCREEN = MainMenuController.SCREEN;
		MainMenuController.SCREEN = s;
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"SCREEN -> ",
			MainMenuController.SCREEN,
			" / PREVIOUS_SCREEN -> ",
			MainMenuController.PREVIOUS_SCREEN
		}));
	}
	private void Awake()
	{
		this.purchaseManager = GameObject.FindWithTag(GameParams.PURCHASE_MANAGER_NAME).GetComponent<UnibillPaymentController>();
		this.mainCameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		// Objects that belong to the camera are looked up under the main camera, and menu content
		// is looked up under this object.
		this.anchorMiddleCenter = GameUtils.FindChild(this.mainCameraTransform.gameObject, "anchor_middle_center").transform;
		this.currencyMeter = GameUtils.FindChild(this.mainCameraTransform.gameObject, "currency_meter");
		this.currencyMeterPos = this.currencyMeter.transform.localPosition;
		this.currencyMeterController = this.currencyMeter.GetComponent<CurrencyMeterController>();
		this.faderController = GameUtils.FindChild(this.mainCameraTransform.gameObject, "fader").GetComponent<FaderController>();
		Transform bg = GameUtils.FindChild(this.mainCameraTransform.gameObject, "main_bg").transform;
		PortingHelper.FitBackground(bg);
		this.pooMenuAnimController = GameUtils.FindChild(base.gameObject, "poo_anim").GetComponent<PooMenuAnimController>();
		this.pooMenuAnimController.Hide();
		this.gameLogo = GameUtils.FindChild(base.gameObject, "game_logo");
		this.menu = GameUtils.FindChild(base.gameObject, "menu");
		this.mainMenu = GameUtils.FindChild(base.gameObject, "main_menu");
		this.vent = GameUtils.FindChild(base.gameObject, "vent");
		this.options = GameUtils.FindChild(base.gameObject, "options");
		this.upgradesTab = GameUtils.FindChild(base.gameObject, "upgrades_tab");
		this.tabController = this.upgradesTab.GetComponent<TabController>();
		this.pooUpgrade = GameUtils.FindChild(base.gameObject, "poo_upgrade");
		this.pooUpgradeLabel = GameUtils.FindChild(base.gameObject, "poo_upgrade_label");
		this.backRight = GameUtils.FindChild(base.gameObject, "right_back");
		this.permanentDoublerController = GameUtils.FindChild(this.pooUpgrade, "buy_doubler").GetComponent<PermanentFeatureController>();
		this.permanentUpgradeAllController = GameUtils.FindChild(this.pooUpgrade, "buy_upgrade_all").GetComponent<PermanentFeatureController>();
		this.heroUpgradeController = GameUtils.FindChild(this.pooUpgrade, "poo_progress").GetComponent<HeroUpgradeController>();
		this.powerupUpgrade = GameUtils.FindChild(base.gameObject, "powerup_upgrade");
		this.powerupUpgradeLabel = GameUtils.FindChild(base.gameObject, "powerup_upgrade_label");
		this.armorUpgradeController = GameUtils.FindChild(this.powerupUpgrade, "armor").GetComponent<PowerupUpgradeController>();
		this.magnetUpgradeController = GameUtils.FindChild(this.powerupUpgrade, "magnet").GetComponent<PowerupUpgradeController>();
		this.fastUpgradeController = GameUtils.FindChild(this.powerupUpgrade, "fast").GetComponent<PowerupUpgradeController>();
		this.doublerUpgradeController = GameUtils.FindChild(this.powerupUpgrade, "doubler").GetComponent<PowerupUpgradeController>();
		this.backLeft = GameUtils.FindChild(base.gameObject, "left_back");
		// Upgrade labels and back buttons start hidden. CameraMoved shows them only after a slide
		// to their panel finishes.
		this.pooUpgradeLabel.SetActive(false);
		this.backRight.SetActive(false);
		this.powerupUpgradeLabel.SetActive(false);
		this.backLeft.SetActive(false);
		MainMenuController.BUTTONS_BLOCKED = false;
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MAIN_THEME);
		MusicManager.GetInstance().SetMusicPitch(1f);
		this.localeButtonController = GameUtils.FindChild(base.gameObject, "lang").GetComponent<LocaleButtonController>();
		this.socialActionController = GameUtils.FindChild(base.gameObject, "social").GetComponent<SocialActionController>();
		this.socialActionController.ShowButtons();
		this.adManager = GameObject.Find("ad_manager").GetComponent<AdManager>();
		this.adManager.ShowInterstitialInMenu();
	}
	private void Start()
	{
		this.faderController.SetInactive();
		if (MainMenuController.GO_TO_MENU_POO_UPGRADE)
		{
			MainMenuController.GO_TO_MENU_POO_UPGRADE = false;
			this.GoToPooUpgradeMenu();
		}
	}
	private void Update()
	{
		// Both branches do the same thing: Escape, which is the Android back key, calls
		// BackPressed.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				this.BackPressed();
			}
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			this.BackPressed();
		}
	}
	private void BackPressed()
	{
		if (MainMenuController.BUTTONS_BLOCKED)
		{
			return;
		}
		// On the main menu, the first back press closes an open upgrades tab and a second one
		// quits. Back presses on popup screens are ignored here.
		if (MainMenuController.SCREEN == MainMenuController.MenuScreen.MAIN_MENU)
		{
			if (!this.tabController.closed)
			{
				this.tabController.ClickTab();
			}
			else
			{
				this.ExitGame();
			}
		}
		else if (MainMenuController.SCREEN == MainMenuController.MenuScreen.POO_UPGRADE || MainMenuController.SCREEN == MainMenuController.MenuScreen.POWERUP_UPGRADE)
		{
			this.Back();
		}
	}
	/// <summary>
	/// Moves the "menu" object, not the camera itself. With effect true it tweens for 0.5s and then
	/// calls CameraMoved. With effect false it snaps into place and CameraMoved is never called, so
	/// the labels and main menu items would stay as they were.
	/// </summary>
	private void MoveCamera(float destX, bool effect)
	{
		if (effect)
		{
			iTween.MoveTo(this.menu, iTween.Hash(new object[]
			{
				"x",
				destX,
				"time",
				0.5f,
				"easetype",
				iTween.EaseType.easeOutQuint,
				"islocal",
				true,
				"oncompletetarget",
				base.gameObject,
				"oncomplete",
				"CameraMoved",
				"space",
				Space.Self
			}));
		}
		else
		{
			this.menu.transform.localPosition = new Vector3(destX, this.menu.transform.localPosition.y, this.menu.transform.localPosition.z);
		}
	}
	public void GoToPooUpgradeMenu()
	{
		// The main menu items are hidden before the slide starts. The panel's label and back
		// button appear in CameraMoved once the menu reaches x = 720.
		this.vent.SetActive(false);
		this.upgradesTab.SetActive(false);
		this.options.SetActive(false);
		this.gameLogo.SetActive(false);
		this.socialActionController.HideButtons();
		MainMenuController.SetScreen(MainMenuController.MenuScreen.POO_UPGRADE);
		this.MoveCamera(720f, true);
	}
	public void GoToPowerupsMenu()
	{
		// This mirrors GoToPooUpgradeMenu but slides the other way, to x = -720.
		this.vent.SetActive(false);
		this.upgradesTab.SetActive(false);
		this.options.SetActive(false);
		this.gameLogo.SetActive(false);
		this.socialActionController.HideButtons();
		MainMenuController.SetScreen(MainMenuController.MenuScreen.POWERUP_UPGRADE);
		this.MoveCamera(-720f, true);
	}
	/// <summary>
	/// The purchase only happens if the price is at or below the stored currency, and the level is
	/// raised before the coins are taken. The (int) cast truncates, so a price of 150.5 deducts
	/// 150. If there are too few coins, it opens the more coins popup and returns false.
	/// </summary>
	public bool UpgradePowerup(string powerupName)
	{
		bool result = false;
		float powerupPrice = GamePrice.GetPowerupPrice(powerupName, true);
		if (powerupPrice <= PersistManager.GetGlobalTrashCurrency())
		{
			PersistManager.IncreasePowerupLevel(powerupName);
			result = true;
			PersistManager.AddGlobalTrashCurrency(-(int)powerupPrice);
			this.currencyMeterController.UpdateMeter(true);
		}
		else
		{
			this.PlusCoins();
			result = false;
		}
		return result;
	}
	public bool UpgradeHeroLevel()
	{
		bool result = false;
		// Priced at the current GameParams.HERO_UPGRADE_LEVEL, with the same check, deduct and
		// refresh steps as UpgradePowerup.
		float heroLevelPrice = GamePrice.GetHeroLevelPrice(GameParams.HERO_UPGRADE_LEVEL);
		if (heroLevelPrice <= PersistManager.GetGlobalTrashCurrency())
		{
			PersistManager.IncreaseHeroUpgradeLevel();
			result = true;
			PersistManager.AddGlobalTrashCurrency(-(int)heroLevelPrice);
			this.currencyMeterController.UpdateMeter(true);
		}
		else
		{
			this.PlusCoins();
			result = false;
		}
		return result;
	}
	public void BuyPermanentDoubler()
	{
		this.ShowPermanentDoubler();
	}
	public void BuyPermanentUpgradeAll()
	{
		this.ShowPermanentUpgradeAll();
	}
	/// <summary>
	/// Labels are hidden at once, but the main menu items come back only when CameraMoved runs at x
	/// = 0. The tab is reset to closed so the menu reappears in its default state.
	/// </summary>
	public void Back()
	{
		if (MainMenuController.BUTTONS_BLOCKED)
		{
			return;
		}
		if (MainMenuController.SCREEN == MainMenuController.MenuScreen.POO_UPGRADE)
		{
			this.pooUpgradeLabel.SetActive(false);
			this.backRight.SetActive(false);
		}
		else if (MainMenuController.SCREEN == MainMenuController.MenuScreen.POWERUP_UPGRADE)
		{
			this.powerupUpgradeLabel.SetActive(false);
			this.backLeft.SetActive(false);
		}
		MainMenuController.SetScreen(MainMenuController.MenuScreen.MAIN_MENU);
		this.tabController.Reset();
		this.MoveCamera(0f, true);
	}
	/// <summary>
	/// Called by iTween when the slide finishes. It reads SCREEN, which was already set before the
	/// slide began, to decide what to reveal. ReloadAll refreshes the upgrade counters after
	/// purchases made on the panel.
	/// </summary>
	public void CameraMoved()
	{
		if (MainMenuController.SCREEN == MainMenuController.MenuScreen.MAIN_MENU)
		{
			this.vent.SetActive(true);
			this.upgradesTab.SetActive(true);
			this.tabController.ReloadAll();
			this.options.SetActive(true);
			this.gameLogo.SetActive(true);
			this.socialActionController.ShowButtons();
		}
		else if (MainMenuController.SCREEN == MainMenuController.MenuScreen.POO_UPGRADE)
		{
			this.pooUpgradeLabel.SetActive(true);
			this.backRight.SetActive(true);
		}
		else if (MainMenuController.SCREEN == MainMenuController.MenuScreen.POWERUP_UPGRADE)
		{
			this.powerupUpgradeLabel.SetActive(true);
			this.backLeft.SetActive(true);
		}
	}
	public void ExitGame()
	{
		UnityEngine.Debug.Log("About to quit app ...");
		Application.Quit();
	}
	/// <summary>
	/// Sets BUTTONS_BLOCKED and never clears it, because the flush chain ends in Played, which
	/// loads another scene. The splash sound plays 0.5s after the flush sound through
	/// SplashSoundTimer.
	/// </summary>
	public void Play()
	{
		if (MainMenuController.BUTTONS_BLOCKED)
		{
			return;
		}
		MainMenuController.BUTTONS_BLOCKED = true;
		MusicManager.GetInstance().PauseMusic();
		MusicManager.GetInstance().PlaySound("flush_03", 0.3f);
		base.StartCoroutine(this.SplashSoundTimer());
		this.pooMenuAnimController.Flush();
		if (!this.tabController.closed)
		{
			this.tabController.ClickTab();
		}
	}
	private IEnumerator SplashSoundTimer()
	{
		yield return new WaitForSeconds(0.5f);
		MusicManager.GetInstance().PlaySound("splash_02", 0.7f);
		yield break;
	}
	/// <summary>
	/// Called by PooMenuAnimController about 1.5s after Flush starts. On the first play,
	/// FirstPlayDone is recorded first, then the game goes straight to episode 1, level 1. Every
	/// later play opens the episodes scene.
	/// </summary>
	public void Played()
	{
		DataspinController.ReportCustomEvent(DataspinController.DS_CE_PLAY_PRESSED);
		// The z of Z_FADER - 1 is the same depth the currency meter takes during the coins popup,
		// so the loading text sits with it relative to the fader.
		this.ShowLoadingText(this.anchorMiddleCenter, new Vector3(0f, 0f, SpawnParams.Z_FADER - 1f));
		if (PersistManager.IsFirstPlay())
		{
			PersistManager.FirstPlayDone();
			GameState.CURRENT_EPISODE = 1;
			GameState.CURRENT_LEVEL_NUM = 1;
			LevelLoader.LoadLevel("poo_gameplay");
		}
		else
		{
			LevelLoader.LoadLevel("episodes");
		}
	}
	private void CloseTab()
	{
		UnityEngine.Debug.Log("CloseTab !!");
		if (!this.tabController.closed)
		{
			this.tabController.ClickTab();
		}
	}
	/// <summary>
	/// Activates the fader and places a new loading text instance under parent at localPos.
	/// </summary>
	public void ShowLoadingText(Transform parent, Vector3 localPos)
	{
		this.faderController.SetActive();
		GameObject loadingText = UnityEngine.Object.Instantiate(this.loadingTextPrefab) as GameObject;
		loadingText.transform.parent = parent;
		loadingText.transform.localPosition = localPos;
	}
	public void ShakeToilet()
	{
		// Shakes the whole menu by up to 10 units on x and y for 0.3s. It names a ShakeDone
		// callback on this object.
		iTween.ShakePosition(this.menu, iTween.Hash(new object[]
		{
			"x",
			10,
			"y",
			10,
			"z",
			0,
			"time",
			0.3f,
			"oncomplete",
			"ShakeDone",
			"oncompletetarget",
			base.gameObject
		}));
	}
	/// <summary>
	/// Switches the main menu group on or off together with the social buttons. The game logo is
	/// not part of this group.
	/// </summary>
	private void MainMenuVisible(bool v)
	{
		this.mainMenu.SetActive(v);
		this.vent.SetActive(v);
		this.upgradesTab.SetActive(v);
		this.options.SetActive(v);
		if (v)
		{
			this.socialActionController.ShowButtons();
		}
		else
		{
			this.socialActionController.HideButtons();
		}
	}
	/// <summary>
	/// Hides whichever panel is on screen before opening the coins popup. From the main menu it
	/// also hides the poo upgrade panel, and CoinsPopupDismissed shows that panel again when
	/// PREVIOUS_SCREEN is MAIN_MENU.
	/// </summary>
	public void PlusCoins()
	{
		if (MainMenuController.BUTTONS_BLOCKED)
		{
			return;
		}
		if (MainMenuController.SCREEN == MainMenuController.MenuScreen.MAIN_MENU)
		{
			this.MainMenuVisible(false);
			this.pooUpgrade.SetActive(false);
		}
		else if (MainMenuController.SCREEN == MainMenuController.MenuScreen.POWERUP_UPGRADE)
		{
			this.powerupUpgrade.SetActive(false);
		}
		else if (MainMenuController.SCREEN == MainMenuController.MenuScreen.POO_UPGRADE)
		{
			this.pooUpgrade.SetActive(false);
		}
		this.GoToMoreCoins();
	}
	public void GoToMoreCoins()
	{
		if (MainMenuController.BUTTONS_BLOCKED)
		{
			return;
		}
		// Only z changes, to Z_FADER - 1, which matches the depth used for the loading text over
		// the fader.
		this.currencyMeter.transform.localPosition = new Vector3(this.currencyMeterPos.x, this.currencyMeterPos.y, SpawnParams.Z_FADER - 1f);
		MainMenuController.BUTTONS_BLOCKED = true;
		this.purchaseManager.ShowMoreCoinsPopupForMenu();
		this.faderController.SetActive();
		MainMenuController.SetScreen(MainMenuController.MenuScreen.MORE_COINS_POPUP);
		DataspinController.ReportCustomEvent(DataspinController.DS_CE_MORE_COINS_PRESSED);
	}
	public void CoinsEarned(int coins)
	{
		UnityEngine.Debug.Log("[CoinsEarned] coins -> " + coins);
		this.currencyMeterController.IncrementCurrencyMeter(coins);
		MusicManager.GetInstance().PlaySound("coins_scattering");
	}
	/// <summary>
	/// Undoes PlusCoins and GoToMoreCoins based on PREVIOUS_SCREEN, which still holds the screen
	/// from before the popup. SetScreen(PREVIOUS_SCREEN) then goes back to it. For example, SCREEN
	/// MORE_COINS_POPUP with PREVIOUS_SCREEN POWERUP_UPGRADE becomes SCREEN POWERUP_UPGRADE with
	/// PREVIOUS_SCREEN MORE_COINS_POPUP.
	/// </summary>
	public void CoinsPopupDismissed()
	{
		UnityEngine.Debug.Log("CoinsPopupDismissed !!");
		if (MainMenuController.PREVIOUS_SCREEN == MainMenuController.MenuScreen.MAIN_MENU)
		{
			this.MainMenuVisible(true);
			this.pooUpgrade.SetActive(true);
			this.tabController.Reload();
		}
		else if (MainMenuController.PREVIOUS_SCREEN == MainMenuController.MenuScreen.POWERUP_UPGRADE)
		{
			this.powerupUpgrade.SetActive(true);
		}
		else if (MainMenuController.PREVIOUS_SCREEN == MainMenuController.MenuScreen.POO_UPGRADE)
		{
			this.pooUpgrade.SetActive(true);
		}
		this.currencyMeter.transform.localPosition = new Vector3(this.currencyMeterPos.x, this.currencyMeterPos.y, this.currencyMeterPos.z);
		this.faderController.SetInactive();
		MainMenuController.SetScreen(MainMenuController.PREVIOUS_SCREEN);
		MainMenuController.BUTTONS_BLOCKED = false;
	}
	public void ShowPermanentDoubler()
	{
		if (MainMenuController.BUTTONS_BLOCKED)
		{
			return;
		}
		this.pooUpgrade.SetActive(false);
		MainMenuController.BUTTONS_BLOCKED = true;
		this.purchaseManager.ShowPermanentDoublerPopup();
		this.faderController.SetActive();
		MainMenuController.SetScreen(MainMenuController.MenuScreen.PERMANENT_DOUBLER_POPUP);
	}
	public void ShowPermanentUpgradeAll()
	{
		if (MainMenuController.BUTTONS_BLOCKED)
		{
			return;
		}
		this.pooUpgrade.SetActive(false);
		MainMenuController.BUTTONS_BLOCKED = true;
		this.purchaseManager.ShowPermanentUpgradeAllPopup();
		this.faderController.SetActive();
		MainMenuController.SetScreen(MainMenuController.MenuScreen.PERMANENT_UPGRADE_ALL_POPUP);
	}
	/// <summary>
	/// Always returns to POO_UPGRADE, since both permanent popups are opened from that panel. Any
	/// pending ticks run only after the panel is active again.
	/// </summary>
	public void PermanentPowerupPopupDismissed()
	{
		MainMenuController.BUTTONS_BLOCKED = false;
		this.pooUpgrade.SetActive(true);
		this.faderController.SetInactive();
		MainMenuController.SetScreen(MainMenuController.MenuScreen.POO_UPGRADE);
		if (this.updateAfterPermananentUpgradeAll)
		{
			this.updateAfterPermananentUpgradeAll = false;
			// The hero bar is animated to its maximum here. The stored level was already maximized
			// in PermanentUpgradeAllUnlocked.
			this.heroUpgradeController.UpgradeToMax();
			this.permanentUpgradeAllController.PunchTick();
		}
		if (this.updateAfterPermananentDoubler)
		{
			this.updateAfterPermananentDoubler = false;
			this.permanentDoublerController.PunchTick();
		}
	}
	public void PermanentDoublerUnlocked()
	{
		UnityEngine.Debug.Log("PermanentDoublerUnlocked !!");
		// Saves the unlock and updates the button state at once. The tick animation waits for the
		// popup to be dismissed.
		PersistManager.EnableDoublerPermanently();
		this.permanentDoublerController.UpdateState();
		this.updateAfterPermananentDoubler = true;
		MusicManager.GetInstance().PlaySound("level_completed", 0.4f);
	}
	public void PermanentUpgradeAllUnlocked()
	{
		UnityEngine.Debug.Log("PermanentUpgradeAllUnlocked !!");
		// Saves the flag, then maximizes stored powerup and hero levels. The four powerup panels
		// are refreshed straight away while the panel is hidden, and the hero bar animation is
		// deferred.
		PersistManager.EnableUpgradeAllPermanently();
		PersistManager.MaximizePowerupLevels();
		PersistManager.MaximizeHeroUpgradeLevel();
		this.permanentUpgradeAllController.UpdateState();
		this.armorUpgradeController.Refresh();
		this.magnetUpgradeController.Refresh();
		this.fastUpgradeController.Refresh();
		this.doublerUpgradeController.Refresh();
		this.updateAfterPermananentUpgradeAll = true;
		MusicManager.GetInstance().PlaySound("level_completed", 0.4f);
	}
	public void ShowLangPopup()
	{
		if (MainMenuController.BUTTONS_BLOCKED)
		{
			return;
		}
		// LangChanged is subscribed on the new popup instance, and LangChanged removes that
		// subscription again when it runs.
		MainMenuController.BUTTONS_BLOCKED = true;
		this.faderController.SetActive();
		this.langPopup = (UnityEngine.Object.Instantiate(this.langPopupPrefab) as GameObject);
		this.langPopup.transform.parent = this.anchorMiddleCenter;
		this.langPopupController = this.langPopup.GetComponent<LangPopupController>();
		this.langPopupController.languageChanged += new LangPopupController.LanguageChanged(this.LangChanged);
		this.MainMenuVisible(false);
		MainMenuController.SetScreen(MainMenuController.MenuScreen.LANG_POPUP);
	}
	public void LangChanged(bool changed)
	{
		// Goes back to the screen that was current before LANG_POPUP.
		MainMenuController.SetScreen(MainMenuController.PREVIOUS_SCREEN);
		this.faderController.SetInactive();
		// When the language changes, the main_menu scene is reloaded with buttons still blocked,
		// and Awake clears the block. Otherwise the menu is shown again and unblocked here.
		if (changed)
		{
			this.localeButtonController.SetFlag();
			this.ShowLoadingText(this.anchorMiddleCenter, new Vector3(0f, 0f, SpawnParams.Z_FADER - 1f));
			MusicManager.GetInstance().PauseMusic();
			LocaleManager.LOCALE_FIRST_LOAD = false;
			LevelLoader.LoadLevel("main_menu");
		}
		else
		{
			this.MainMenuVisible(true);
			MainMenuController.BUTTONS_BLOCKED = false;
		}
		this.langPopupController.languageChanged -= new LangPopupController.LanguageChanged(this.LangChanged);
	}
}
