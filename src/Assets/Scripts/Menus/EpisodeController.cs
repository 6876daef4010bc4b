/*
 * Drives the episode level-select screen. Awake wires up the scene objects, picks the starting
 * episode page from the last unlocked level and places the episodes strip on it. Start refreshes
 * the coin meter and may show a one-time episode-unlocked popup. Left and Right slide the strip
 * between the two pages, and level buttons call SelectLevel and PlayGame. Back, PlayGame and the
 * coins button each end in a scene load or a popup. The static BUTTONS_BLOCKED flag is shared by
 * these entry points: each button handler returns early while it is set, and popups and loads keep
 * it set until a dismiss callback clears it.
 */
using UnityEngine;

public class EpisodeController : MonoBehaviour {

	/// <summary>
	/// Static, so the chosen page keeps its value across scene loads and is read again by LoadGame;
	/// the branches below handle only EPISODE_1 and EPISODE_2.
	/// </summary>
	public static Episode CURRENT_EPISODE = Episode.EPISODE_1;

	private Transform mainCameraTransform;

	private GameObject arrowLeft;
	private GameObject arrowRight;
	private GameObject backButton;
	private LevelController[] levels;
	private GameObject currencyMeter;
	private Vector3 currencyPos;
	private CurrencyMeterController currencyMeterController;

	/// <summary>
	/// Static input lock checked by the button handlers; it is set before scene loads and while
	/// popups are open.
	/// </summary>
	public static bool BUTTONS_BLOCKED = false;

	private FaderController faderController;
	private Transform anchorMiddleCenter;
	public GameObject episodeUnlockedPrefab;
	public GameObject loadingTextPrefab;
	private UnibillPaymentController purchaseManager;

	private GameObject episodes;
	private GameObject ep1Label;
	private GameObject ep2Label;

	private AdManager adManager;

	void Awake() {

		purchaseManager = GameObject.FindWithTag(GameParams.PURCHASE_MANAGER_NAME).GetComponent<UnibillPaymentController>();
		mainCameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;

		arrowLeft = GameUtils.FindChild(this.gameObject, "arrow_left");
		arrowRight = GameUtils.FindChild(this.gameObject, "arrow_right");
		backButton = GameUtils.FindChild(this.gameObject, "back");

		anchorMiddleCenter = GameUtils.FindChild(this.gameObject, "anchor_middle_center").transform;

		currencyMeter = GameUtils.FindChild(mainCameraTransform.gameObject, "currency_meter");
		currencyMeterController = currencyMeter.GetComponent<CurrencyMeterController>();
		// Saved so CoinsPopupDismissed can put the meter back after GoToMoreCoins moves it to
		// another depth.
		currencyPos = currencyMeter.transform.localPosition;

		faderController = GameUtils.FindChild(mainCameraTransform.gameObject, "fader").GetComponent<FaderController>();

		episodes = GameUtils.FindChild(this.gameObject, "episodes");
		ep1Label = GameUtils.FindChild(this.gameObject, "ep1_label");
		ep2Label = GameUtils.FindChild(this.gameObject, "ep2_label");

		// Both labels start hidden; SetStartingPosition below turns on the one for the current
		// episode.
		ep1Label.SetActive(false);
		ep2Label.SetActive(false);

		// Preselects the newest unlocked level, so each LevelController, which reads
		// SELECTED_LEVEL in its own Start, highlights that level.
		GameParams.SELECTED_LEVEL = GameParams.LAST_UNLOCKED_LEVEL;
		SetLevelArray();
		// Order matters: SetStartingPosition sets CURRENT_EPISODE, which SetArrowVisibility then
		// reads.
		SetStartingPosition();
		SetArrowVisibility();

		// Clears a lock that Back or PlayGame left set in the scene that loaded this one, since a
		// static keeps its value across scene loads.
		BUTTONS_BLOCKED = false;
		faderController.SetInactive();

		Transform bg = GameUtils.FindChild(mainCameraTransform.gameObject, "main_bg").transform;
		PortingHelper.FitBackground(bg);

		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MAIN_THEME);
		MusicManager.GetInstance().SetMusicPitch(1f);

		adManager = GameObject.Find("ad_manager").GetComponent<AdManager>();
	}

	// Use this for initialization
	void Start () {

		// Runs in Start, after every Awake, so the meter controller and the anchor found in Awake
		// are ready before the popup is parented.
		currencyMeterController.UpdateMeter(false);
		CheckEpisodeUnlocked();
	}

	private void CheckEpisodeUnlocked() {

		bool unlocked = false;

		int lastLevelUnlocked = PersistManager.GetLastLevelUnlocked();

		// With a last unlocked level of 16 or more the popup appears, and the persisted notified
		// flag stops it from appearing on later visits.
		if (lastLevelUnlocked >= 16 && !PersistManager.EpisodeUnlockedNotified()) {

			faderController.SetActive();
			GameObject popup = Instantiate(episodeUnlockedPrefab) as GameObject;
			popup.transform.parent = anchorMiddleCenter;
			PersistManager.NotifyEpisodeUnlocked();
			unlocked = true;
		}

		// Buttons stay locked until the popup calls EpisodeUnlockedPopupShown when it leaves the
		// screen.
		BUTTONS_BLOCKED = unlocked;
	}

	/// <summary>
	/// Called by EpisodeUnlockedController after its slide-out, undoing the fader and lock set in
	/// CheckEpisodeUnlocked.
	/// </summary>
	public void EpisodeUnlockedPopupShown() {

		faderController.SetInactive();
		BUTTONS_BLOCKED = false;
	}

	/// <summary>
	/// Escape, the Android back key, acts as the Back button in both branches.
	/// </summary>
	void Update () {

		if (Application.platform == RuntimePlatform.Android) {

			if (Input.GetKeyDown(KeyCode.Escape)) {

				BackPressed();
			}
		
		} else {

			if (Input.GetKeyDown(KeyCode.Escape)) {
				BackPressed();
			}
		}
	}

	private void BackPressed() {

		Back();
	}

	private void UpdateGlobalTrashCurrency() {
		currencyMeterController.UpdateMeter(true);
	}

	private void SetLevelArray() {

		// Thirty slots filled from the children level_1 to level_30 of episodes; the index is the
		// level number minus one, so levels[15] is level_16.
		levels = new LevelController[30];

		levels[0] = GameUtils.FindChild(episodes, "level_1").GetComponent<LevelController>();
		levels[1] = GameUtils.FindChild(episodes, "level_2").GetComponent<LevelController>();
		levels[2] = GameUtils.FindChild(episodes, "level_3").GetComponent<LevelController>();
		levels[3] = GameUtils.FindChild(episodes, "level_4").GetComponent<LevelController>();
		levels[4] = GameUtils.FindChild(episodes, "level_5").GetComponent<LevelController>();
		levels[5] = GameUtils.FindChild(episodes, "level_6").GetComponent<LevelController>();
		levels[6] = GameUtils.FindChild(episodes, "level_7").GetComponent<LevelController>();
		levels[7] = GameUtils.FindChild(episodes, "level_8").GetComponent<LevelController>();
		levels[8] = GameUtils.FindChild(episodes, "level_9").GetComponent<LevelController>();
		levels[9] = GameUtils.FindChild(episodes, "level_10").GetComponent<LevelController>();
		levels[10] = GameUtils.FindChild(episodes, "level_11").GetComponent<LevelController>();
		levels[11] = GameUtils.FindChild(episodes, "level_12").GetComponent<LevelController>();
		levels[12] = GameUtils.FindChild(episodes, "level_13").GetComponent<LevelController>();
		levels[13] = GameUtils.FindChild(episodes, "level_14").GetComponent<LevelController>();
		levels[14] = GameUtils.FindChild(episodes, "level_15").GetComponent<LevelController>();
		levels[15] = GameUtils.FindChild(episodes, "level_16").GetComponent<LevelController>();
		levels[16] = GameUtils.FindChild(episodes, "level_17").GetComponent<LevelController>();
		levels[17] = GameUtils.FindChild(episodes, "level_18").GetComponent<LevelController>();
		levels[18] = GameUtils.FindChild(episodes, "level_19").GetComponent<LevelController>();
		levels[19] = GameUtils.FindChild(episodes, "level_20").GetComponent<LevelController>();
		levels[20] = GameUtils.FindChild(episodes, "level_21").GetComponent<LevelController>();
		levels[21] = GameUtils.FindChild(episodes, "level_22").GetComponent<LevelController>();
		levels[22] = GameUtils.FindChild(episodes, "level_23").GetComponent<LevelController>();
		levels[23] = GameUtils.FindChild(episodes, "level_24").GetComponent<LevelController>();
		levels[24] = GameUtils.FindChild(episodes, "level_25").GetComponent<LevelController>();
		levels[25] = GameUtils.FindChild(episodes, "level_26").GetComponent<LevelController>();
		levels[26] = GameUtils.FindChild(episodes, "level_27").GetComponent<LevelController>();
		levels[27] = GameUtils.FindChild(episodes, "level_28").GetComponent<LevelController>();
		levels[28] = GameUtils.FindChild(episodes, "level_29").GetComponent<LevelController>();
		levels[29] = GameUtils.FindChild(episodes, "level_30").GetComponent<LevelController>();
	}

	/// <summary>
	/// Dims the screen with the fader and spawns the loading text under parent at localPos; nothing
	/// here removes it, since callers show it just before a scene load.
	/// </summary>
	public void ShowLoadingText(Transform parent, Vector3 localPos) {
		
		faderController.SetActive();
		GameObject loadingText = Instantiate(loadingTextPrefab) as GameObject;
		loadingText.transform.parent = parent;
		loadingText.transform.localPosition = localPos;
	}

	/// <summary>
	/// Moves the episodes strip, not the camera, in local space: x 0 shows episode 1 and x -720
	/// shows episode 2. With effect, the arrows, back button and labels are hidden for the 0.5 s
	/// tween and CameraMoved restores them; without effect the jump is immediate and only the
	/// labels are set here.
	/// </summary>
	private void MoveCamera(float destX, bool effect) {

		if (effect) {
			arrowLeft.SetActive(false);
			arrowRight.SetActive(false);
			backButton.SetActive(false);

			ep1Label.SetActive(false);
			ep2Label.SetActive(false);

			// oncompletetarget makes iTween call CameraMoved on this controller instead of on the
			// episodes object being moved.
			iTween.MoveTo(episodes, iTween.Hash(
				"x", destX, 
				"time", 0.5f, 
				"easetype", iTween.EaseType.easeInOutQuint, 
				"islocal", true, 
				"oncompletetarget", gameObject,
				"oncomplete", "CameraMoved",
				"space", Space.Self));
		
		} else {

			episodes.transform.localPosition = new Vector3(destX, episodes.transform.localPosition.y, episodes.transform.localPosition.z);

			if (CURRENT_EPISODE == Episode.EPISODE_1) {
				ep1Label.SetActive(true);
				ep2Label.SetActive(false);
			} else if (CURRENT_EPISODE == Episode.EPISODE_2) {
				ep1Label.SetActive(false);
				ep2Label.SetActive(true);
			}
		}
	}

	/// <summary>
	/// iTween invokes this by name when the tween ends, so the name must match the oncomplete
	/// string in MoveCamera.
	/// </summary>
	private void CameraMoved() {
		SetArrowVisibility();
		backButton.SetActive(true);

		if (CURRENT_EPISODE == Episode.EPISODE_1) {
			ep1Label.SetActive(true);
			ep2Label.SetActive(false);
		} else if (CURRENT_EPISODE == Episode.EPISODE_2) {
			ep1Label.SetActive(false);
			ep2Label.SetActive(true);
		}
	}

	private void SetStartingPosition() {

		// For example, a last unlocked level of 15 starts on episode 1 at x 0, while 16 starts on
		// episode 2 at x -720.
		if (GameParams.LAST_UNLOCKED_LEVEL <= 15) {
			CURRENT_EPISODE = Episode.EPISODE_1;
		} else {
			CURRENT_EPISODE = Episode.EPISODE_2;
		}

		if (CURRENT_EPISODE == Episode.EPISODE_1) {
			MoveCamera(0f, false);
		} else if (CURRENT_EPISODE == Episode.EPISODE_2) {
			MoveCamera(-720f, false);
		}
	}

	private void SetArrowVisibility() {
		if (CURRENT_EPISODE == Episode.EPISODE_1) {
			arrowLeft.SetActive(false);
			arrowRight.SetActive(true);
		} else if (CURRENT_EPISODE == Episode.EPISODE_2) {
			arrowLeft.SetActive(true);
			arrowRight.SetActive(false);
		}
	}

	/**
	 * 
	 * 
	 * BUTTONS
	 * */
	public void Back() {

		if (BUTTONS_BLOCKED) {
			return;
		}
		
		// The lock is taken before the load starts, so repeated presses during loading are
		// ignored; it stays set across the scene change.
		BUTTONS_BLOCKED = true;
		MainMenuController.SetScreen(MainMenuController.MenuScreen.MAIN_MENU);
		ShowLoadingText(anchorMiddleCenter, new Vector3(0f, 0f, SpawnParams.Z_FADER - 1f));
		MusicManager.GetInstance().PauseMusic();
		LevelLoader.LoadLevel("main_menu");
	}

	public void Left() {

		if (BUTTONS_BLOCKED) {
			return;
		}
		
		// The episode changes only when the other page is showing, but the tween runs on every
		// accepted press.
		if (CURRENT_EPISODE == Episode.EPISODE_2) {
			CURRENT_EPISODE = Episode.EPISODE_1;
		}

		MoveCamera(0f, true);
	}

	public void Right() {

		if (BUTTONS_BLOCKED) {
			return;
		}
		
		if (CURRENT_EPISODE == Episode.EPISODE_1) {
			CURRENT_EPISODE = Episode.EPISODE_2;
		}

		MoveCamera(-720f, true);
	}

	public void PlayGame(int levelNum) {
		
		if (BUTTONS_BLOCKED) {
			return;
		}

		// Locks input before LoadGame so a second tap cannot start another load.
		BUTTONS_BLOCKED = true;
		LoadGame(levelNum);
	}

	public void SelectLevel(int levelNum) {
		
		// Every level button re-evaluates its state against the new value, so the old highlight is
		// cleared and only the matching level shows as selected.
		GameParams.SELECTED_LEVEL = levelNum;

		foreach (LevelController lc in levels) {
			lc.SetLevelState();
		}
	}

	private void LoadGame(int levelNum) {

		GameState.CURRENT_LEVEL_NUM = levelNum;

		// GameState takes the episode as 1 or 2 from the page currently shown, not from levelNum.
		if (CURRENT_EPISODE == Episode.EPISODE_1) {
			GameState.CURRENT_EPISODE = 1;
		} else if (CURRENT_EPISODE == Episode.EPISODE_2) {
			GameState.CURRENT_EPISODE = 2;
		}

		Debug.Log("[PlayGame] CURRENT_LEVEL_NUM -> " + GameState.CURRENT_LEVEL_NUM + 
						" | CURRENT_EPISODE -> " + GameState.CURRENT_EPISODE);
		ShowLoadingText(anchorMiddleCenter, new Vector3(0f, 0f, SpawnParams.Z_FADER - 1f));
		MusicManager.GetInstance().PauseMusic();
		LevelLoader.LoadLevel("poo_gameplay");
	}

	/// <summary>
	/// Shows or hides the level grid and back button together; when shown, the arrows go through
	/// SetArrowVisibility so only the one leading to the other page appears.
	/// </summary>
	private void EpisodesVisible(bool v) {

		episodes.SetActive(v);
		backButton.SetActive(v);
		if (v) {
			SetArrowVisibility();
		} else {
			arrowLeft.SetActive(v);
			arrowRight.SetActive(v);
		}
	}

	public void MoreCoins() {

		if (BUTTONS_BLOCKED) {
			return;
		}

		// Hides the grid first; GoToMoreCoins repeats the lock check, which passes here because
		// MoreCoins has just made the same check.
		EpisodesVisible(false);
		GoToMoreCoins();
	}

	public void GoToMoreCoins() {

		if (BUTTONS_BLOCKED) {
			return;
		}
		
		// Puts the meter at depth Z_FADER - 1 (49), one unit off the fader's 50, while the coins
		// popup is open; currencyPos restores it later.
		currencyMeter.transform.localPosition = new Vector3(currencyPos.x, currencyPos.y, SpawnParams.Z_FADER - 1f);

		BUTTONS_BLOCKED = true;
		purchaseManager.ShowMoreCoinsPopupForMenu();
		faderController.SetActive();

		DataspinController.ReportCustomEvent(DataspinController.DS_CE_MORE_COINS_PRESSED);
	}

	public void CoinsEarned(int coins) {

		// Only raises the meter and plays a sound; the lock and fader are left to the dismiss
		// callbacks.
		currencyMeterController.IncrementCurrencyMeter(coins);
		MusicManager.GetInstance().PlaySound("coins_scattering");
	}

	/// <summary>
	/// Dismiss callback for the coins popup; unlike PopupDismissed, it also returns the meter to
	/// the position saved in Awake.
	/// </summary>
	public void CoinsPopupDismissed() {

		Debug.Log ("CoinsPopupDismissed !!");

		currencyMeter.transform.localPosition = currencyPos;

		EpisodesVisible(true);

		faderController.SetInactive();
		BUTTONS_BLOCKED = false;
	}

	public void PopupDismissed() {

		Debug.Log ("PopupDismissed !!");

		EpisodesVisible(true);

		faderController.SetInactive();
		BUTTONS_BLOCKED = false;
	}

	public void GameUnlocked() {

		MusicManager.GetInstance().PlaySound("level_completed", 0.4f);
	}
}
