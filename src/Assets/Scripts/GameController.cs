/*
 * Runs one gameplay scene. Awake looks up the cameras, HUD objects and sibling components, builds
 * the level and sets the GAME_INIT state. Start then either plays the intro animation or opens the
 * pre-start store. PooAnimPlayed continues into StartGame, or into a bare respawn after a revive.
 * From then on, public methods update the static GameState, music and HUD, and instantiate menu
 * prefabs under the HUD anchor in response to game events: paper pickups, power-ups, chase and
 * boss phases, the last segment, game over. Power-ups run one-second countdown coroutines whose
 * remaining time lives in fields, so a repeat pickup extends the effect instead of restarting it.
 * Update animates the camera zoom and maps Escape to BackPressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start registers this object with the sibling TouchController, so TouchStarted and TouchEnded
/// only arrive after Start has run.
/// </summary>
public class GameController : MonoBehaviour, ITouchListener {
	
	tk2dCamera mainCamera;
	tk2dCamera hudCamera;
	
	Transform cameraTransform;
	Transform anchorMiddleCenter;
	
	SpawnController spawnController;
	GameObject hero;
	HeroController heroController;
	SegmentComposer segmentComposer;
	TrackLineController trackLineController;
	
	GameObject items;
	GameObject segments;
	
	ComboManager comboManager;
	FaderController faderController;
	
	/// <summary>
	/// Hero x multiplied by the current camera zoom, recomputed on every touch and compared with
	/// the touch x in screen units.
	/// </summary>
	float heroPosX;
	
	Transform hudMiddleCenterAnchor;
	
	public GameObject beforeStartStorePrefab;
	BeforeStartStoreController beforeStartStoreController;
	
	public GameObject pauseMenuPrefab;
	PauseMenuController pauseMenuController;
	
	public GameObject levelCompletePrefab;
	LevelCompletedController levelCompletedController;
	
	public GameObject levelFailedPrefab;
	LevelFailedController levelFailedController;
	
	public GameObject revivePrefab;
	ReviveController reviveController;
	
	GameObject pause;
	GameObject trackLine;
	
	GameObject paperMeter;
	PaperMeterController paperMeterController;
	
	public GameObject loadingTextPrefab;
	
	/// <summary>
	/// Static, so it survives the scene reload started by Replay; Start reads and clears it, so
	/// only the first start after a replay skips the store.
	/// </summary>
	public static bool REPLAY_START = false;
	
	PooMenuAnimController pooAnimController;
	
	GameObject steeringTutorial;
	
	public GameObject bossTutorialPrefab;
	GameObject bossTutorial;
	
	ParticleSystem confettiPs;
	
	AdManager adManager;
	
	/// <summary>
	/// Remaining seconds for each timed effect; the Enable methods add to these while the matching
	/// coroutine counts them down, which is how a second pickup extends the effect.
	/// </summary>
	float magnetTime = 0f;
	float armorTime = 0f;
	float turnFastTime = 0f;
	float turnSlowTime = 0f;
	
	/// <summary>
	/// Camera zoom animation state read by Update: zoom is the target, inc the direction, incFactor
	/// the step applied each frame.
	/// </summary>
	bool updateZoom = false;
	float zoom = 1f;
	float zoomDelta;
	bool inc = true;
	float incFactor = 0.005f;
	
	/// <summary>
	/// GameObject.Find returns only active objects, so every named object here must be active in
	/// the scene when Awake runs.
	/// </summary>
	void Awake () {
		GameState.HERO_SPEED_Y = 0;
		mainCamera = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<tk2dCamera>();
		cameraTransform = mainCamera.transform;
		anchorMiddleCenter = GameUtils.FindChild(cameraTransform.gameObject, "anchor_middle_center").transform;
		
		spawnController = GetComponent<SpawnController>();
		segmentComposer = GetComponent<SegmentComposer>();
		comboManager = GetComponent<ComboManager>();
		
		hudCamera = GameObject.Find(GameParams.HUD_CAMERA_NAME).GetComponent<tk2dCamera>();
		hudMiddleCenterAnchor = GameUtils.FindChild(hudCamera.gameObject, "hud_anchor_middle_center").transform;
		
		trackLineController = GameUtils.FindChild(hudCamera.gameObject, "track_line").GetComponent<TrackLineController>();
		faderController = GameUtils.FindChild(hudCamera.gameObject, "fader").GetComponent<FaderController>();
		
		segments = GameObject.Find("segments");
		items = GameObject.Find("items");
		
		paperMeter = GameObject.Find("gp_paper_meter");
		paperMeterController = paperMeter.GetComponent<PaperMeterController>();
		trackLine = GameObject.Find("track_line");
		pause = GameObject.Find("pause");
		
		pooAnimController = GameObject.Find("poo_anim").GetComponent<PooMenuAnimController>();
		
		// The tutorial is found while still active and only then hidden; once inactive, Find could
		// not return it, so this reference is the only handle to it.
		steeringTutorial = GameObject.Find("steering_tutorial");
		steeringTutorial.SetActive(false);
		
		confettiPs = GameObject.Find("confetti_ps").particleSystem;
		
		// The state is set before Start runs; touch handlers ignore input until the state becomes
		// GAME_PLAY.
		GameState.CURRENT_LEVEL = LevelCreator.CreateLevel();
		GameState.SetState(GameState.State.GAME_INIT);
		
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MAIN_THEME);
		MusicManager.GetInstance().SetMusicPitch(1f);
		
		adManager = GameObject.Find("ad_manager").GetComponent<AdManager>();
	}
	
	// Use this for initialization
	void Start () {
			
		gameObject.GetComponent<TouchController>().AddListener(this);
		spawnController.PrepareSegmentDefs();
		// Level 1 forces five segments before the track line is set up and segments are composed,
		// so it must stay ahead of those calls.
		if(GameState.CURRENT_LEVEL_NUM == 1) {
			GameState.CURRENT_SEGMENTS_NUM = 5;
		}
		trackLineController.SetUpTrackLine();
		GameState.ResetGameState(false);
		segmentComposer.ComposeSegmentsOnStart();
		paperMeterController.UpdateMeter();
		
		// Level 1 and replays skip the store and go straight to the intro animation.
		if(GameState.CURRENT_LEVEL_NUM == 1 || REPLAY_START) {
			REPLAY_START = false;
			PlayPooAnim();
		}
		else {
			SpawnBeforeStartStore();
		}
	}
	
	/// <summary>
	/// Also hides the steering tutorial, which ShowHud does not bring back.
	/// </summary>
	void HideHud() {
		pause.SetActive(false);
		trackLine.SetActive(false);
		paperMeter.SetActive(false);
		
		steeringTutorial.SetActive(false);
	}
	
	void ShowHud() {
		pause.SetActive(true);
		trackLine.SetActive(true);
		paperMeter.SetActive(true);
	}
	
	/// <summary>
	/// Callers pass a z of Z_FADER - 1 so the text sits in front of the fader activated here.
	/// </summary>
	public void ShowLoadingText(Transform parent, Vector3 localPos) {
		faderController.SetActive();
		GameObject go = (GameObject)(Instantiate(loadingTextPrefab));
		go.transform.parent = parent;
		go.transform.localPosition = localPos;
	}
	
	/// <summary>
	/// Opens the store under the HUD anchor with the fader on and the HUD hidden; gameplay state
	/// stays at GAME_INIT meanwhile, so touches are ignored.
	/// </summary>
	void SpawnBeforeStartStore () {
		GameObject menu = (GameObject)(Instantiate(beforeStartStorePrefab));
		menu.transform.parent = hudMiddleCenterAnchor; 
		beforeStartStoreController = menu.GetComponent<BeforeStartStoreController>();
		faderController.SetActive();
		HideHud();
	}
	
	/// <summary>
	/// Shared by Start and Revive: enters GAME_PLAY, shows the HUD and flushes the intro animation.
	/// </summary>
	public void PlayPooAnim() {
		GameState.SetState(GameState.State.GAME_PLAY);
		GameState.SetScreen(GameState.GameScreen.GAME);
		faderController.SetInactive();
		ShowHud();		
		pooAnimController.Flush();
	}
	
	/// <summary>
	/// After Revive, HERO_REVIVE_IMMORTAL is already true, so only the hero is respawned and the
	/// music paused by GameOver restarts. The start speed and tutorial are skipped.
	/// </summary>
	public void PooAnimPlayed () {
		ShakeItems(false);
		MusicManager.GetInstance().PlaySound("splash_02", 0.6f);
		if(GameState.HERO_REVIVE_IMMORTAL) {
			SpawnHero();
			MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MAIN_THEME);
		}
		else {
			StartGame();
		}
	}
	
	/// <summary>
	/// Sets the start speed before spawning the hero; on level 1 the steering tutorial shows for
	/// three seconds.
	/// </summary>
	public void StartGame () {
		GameState.SetStartSpeedY();
		SpawnHero();		
		if(GameState.CURRENT_LEVEL_NUM == 1) {
			steeringTutorial.SetActive(true);
			StartCoroutine(SteeringTutorialTimer());
		}
	}
	
	IEnumerator SteeringTutorialTimer() {
		yield return new WaitForSeconds(3f);
		steeringTutorial.SetActive(false);
	}
	
	public void Back() {
		ShowLoadingText(hudMiddleCenterAnchor, new Vector3(0, 0, SpawnParams.Z_FADER - 1f));
		LevelLoader.LoadLevel("episodes");
	}
	
	/// <summary>
	/// With timeScale at 0, the WaitForSeconds-based timers below (power-ups, immortality, boss
	/// tutorial) stop counting until Resume restores it.
	/// </summary>
	public void Pause() {
		Time.timeScale = 0;
		Time.fixedDeltaTime = 0;
		GameState.SetState(GameState.State.GAME_PAUSED);
		GameState.SetScreen(GameState.GameScreen.PAUSE_MENU);
		
		MusicManager.GetInstance().PauseMusic();
		
		GameObject menu = (GameObject)(Instantiate(pauseMenuPrefab));
		menu.transform.parent = hudMiddleCenterAnchor; 
		pauseMenuController = menu.GetComponent<PauseMenuController>();
		faderController.SetActive();
		HideHud();
		
		Debug.Log("Pause !!");
	}
	
	/// <summary>
	/// Restores the time scale and fixed step that Pause zeroed, then returns to GAME_PLAY on the
	/// GAME screen.
	/// </summary>
	public void Resume() {
		Time.timeScale = 1;
		Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTAMP;
		faderController.SetInactive();
		ShowHud();	
		
		MusicManager.GetInstance().ResumeMusic();
		
		GameState.SetState(GameState.State.GAME_PLAY);
		GameState.SetScreen(GameState.GameScreen.GAME);
		
		Debug.Log("Resume !!");
	}
	
	/// <summary>
	/// timeScale persists across scene loads, so each navigation method resets it first in case
	/// Pause left it at 0.
	/// </summary>
	public void GoToMenu() {
		Time.timeScale = 1;
		Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTAMP;
		ShowLoadingText(hudMiddleCenterAnchor, new Vector3(0, 0, SpawnParams.Z_FADER - 1f));
		LevelLoader.LoadLevel("main_menu");
	}
	
	public void GoToEpisodes() {
		Time.timeScale = 1;
		Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTAMP;
		ShowLoadingText(hudMiddleCenterAnchor, new Vector3(0, 0, SpawnParams.Z_FADER - 1f));
		LevelLoader.LoadLevel("episodes");
	}
	
	/// <summary>
	/// The static flag is set before loading so the main menu scene can read it after the load.
	/// </summary>
	public void GoToMenuPooUprade() {
		Time.timeScale = 1;
		Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTAMP;
		ShowLoadingText(hudMiddleCenterAnchor, new Vector3(0, 0, SpawnParams.Z_FADER - 1f));
		MainMenuController.GO_TO_MENU_POO_UPGRADE = true;
		LevelLoader.LoadLevel("main_menu");
	}
	
	/// <summary>
	/// Reloads the gameplay scene with REPLAY_START set, so the next Start skips the store.
	/// </summary>
	public void Replay() {
		Time.timeScale = 1;
		Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTAMP;
		ShowLoadingText(hudMiddleCenterAnchor, new Vector3(0, 0, SpawnParams.Z_FADER - 1f));
		
		REPLAY_START = true;
		LevelLoader.LoadLevel("poo_gameplay");
	}
	
	/// <summary>
	/// Reports the pass, removes the hero and plays confetti before the menu appears.
	/// </summary>
	public void LevelCompleted() {
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_LEVEL_PASSED_PREFIX + GameState.CURRENT_LEVEL_NUM);
		DataspinController.ReportLevelPassed(GameState.CURRENT_LEVEL_NUM);
		
		Destroy(hero);
		confettiPs.Play();
		
		ShowLevelCompletedMenu();
	}
	
	void ShowLevelCompletedMenu () {
		MusicManager.GetInstance().SetMusicPitch(1f);
		GameState.SetState(GameState.State.GAME_OVER);
		GameState.SetScreen(GameState.GameScreen.NON_BACK_MENU);
		GameObject menu = (GameObject)(Instantiate(levelCompletePrefab));
		menu.transform.parent = hudMiddleCenterAnchor; 
		levelCompletedController = menu.GetComponent<LevelCompletedController>();
		faderController.SetActive();
		HideHud();
	}
	
	public void NextLevel() {
		ShowLoadingText(hudMiddleCenterAnchor, new Vector3(0, 0, SpawnParams.Z_FADER - 1f));
		// Level 2 returns to the main menu; every other level goes to the episode list.
		if(GameState.CURRENT_LEVEL_NUM == 2) {
			LevelLoader.LoadLevel("main_menu");
		}
		else {
			LevelLoader.LoadLevel("episodes");
		}
	}
	
	/// <summary>
	/// Music is paused in every case. With delay, the HUD hides at once and the choice between the
	/// revive and failed menus waits delayTime; without it, the menu opens immediately.
	/// </summary>
	public void GameOver(bool delay, float delayTime, bool revive) {
		MusicManager.GetInstance().PauseMusic();
		if(delay) {
			HideHud();
			StartCoroutine(ShowReviveMenuTimer(delayTime, revive));
		} 
		else if(revive) {
			ShowReviveMenu();
		}
		else {
			ShowLevelFailedMenu();
		}
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so a pause stretches this delay.
	/// </summary>
	IEnumerator ShowReviveMenuTimer (float delayTime, bool revive) {
		yield return new WaitForSeconds(delayTime);
		if(revive) {
			ShowReviveMenu();
		}	
		else {
			ShowLevelFailedMenu();
		}
	}
	
	/// <summary>
	/// GAME_OVER makes touches ignored, and the NON_BACK_MENU screen makes BackPressed do nothing.
	/// </summary>
	public void ShowLevelFailedMenu () {
		MusicManager.GetInstance().SetMusicPitch(1f);
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_LEVEL_FAILED_PREFIX + GameState.CURRENT_LEVEL_NUM);
		DataspinController.ReportLevelFailed(GameState.CURRENT_LEVEL_NUM);
		GameState.SetState(GameState.State.GAME_OVER);
		GameState.SetScreen(GameState.GameScreen.NON_BACK_MENU);
		GameObject menu = (GameObject)(Instantiate(levelFailedPrefab));
		menu.transform.parent = hudMiddleCenterAnchor; 
		levelFailedController = menu.GetComponent<LevelFailedController>();
		faderController.SetActive();
		HideHud();
		
		Debug.Log("Level Complete !!");
	}
	
	/// <summary>
	/// The state stays GAME_PLAY while the screen is REVIVE_MENU, so BackPressed does not pause
	/// here.
	/// </summary>
	public void ShowReviveMenu () {
		GameState.SetState(GameState.State.GAME_PLAY);
		GameState.SetScreen(GameState.GameScreen.REVIVE_MENU);
		GameObject menu = (GameObject)(Instantiate(revivePrefab));
		menu.transform.parent = hudMiddleCenterAnchor; 
		reviveController = menu.GetComponent<ReviveController>();
		faderController.SetActive();
		HideHud();
	}
	
	/// <summary>
	/// The immortal flag must be set before PlayPooAnim so that PooAnimPlayed takes the respawn
	/// branch instead of StartGame.
	/// </summary>
	public void Revive() {
		MusicManager.GetInstance().PlaySound("shimmer3", 0.6f);
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_LEVEL_REVIVE_USED_PREFIX + GameState.CURRENT_LEVEL_NUM);
		Destroy(hero);
		GameState.ResetGameState(true);
		spawnController.Reset(true);
		
		EnableReviveImmortal();
		
		PlayPooAnim();
	}
	
	/// <summary>
	/// The new hero is placed on the lane stored in GameState.HERO_LANE_POS.
	/// </summary>
	public void SpawnHero() {
		hero = spawnController.SpawnHero();
		heroController = hero.GetComponent<HeroController>();
		heroController.SetHeroOnLane(GameState.HERO_LANE_POS);
	}
	
	/// <summary>
	/// The outer thirds of the screen steer directly. In the middle third, the touch is compared
	/// with the hero x, with a 5-unit dead zone; inside that zone the screen half decides, and a
	/// touch exactly at the centre does nothing. Example: width 900, hero x 500, zoom 0.8, so
	/// heroPosX is 400. A touch at 450 turns right, and a touch at 402 falls to the half test and
	/// turns left.
	/// </summary>
	public void TouchStarted (TouchController.TouchObject touch) {
		if(GameState.CURRENT_STATE != GameState.State.GAME_PLAY || heroController == null) {
			return;
		}
		
		heroPosX = GameState.HERO_X_POS * GameState.CURRENT_CAM_ZOOM;
		float touchX = touch.position.x;
		if(touchX < GScreen.width / 3f) {
			heroController.TurnLeftStarted();
		}
		else if(touchX >  GScreen.width - GScreen.width / 3f) {
			heroController.TurnRightStarted();
		}
		else if(touchX < heroPosX - 5) {
			heroController.TurnLeftStarted();
		} 
		else if(touchX > heroPosX + 5) {
			heroController.TurnRightStarted();
		}
		else if(touchX < GScreen.width / 2f) {
			heroController.TurnLeftStarted();
		}
		else if(touchX > GScreen.width / 2f) {
			heroController.TurnRightStarted();
		}
	}

	/// <summary>
	/// Forwarded only during GAME_PLAY with a spawned hero, matching the TouchStarted guard.
	/// </summary>
	public void TouchEnded (TouchController.TouchObject touch) {
		if(GameState.CURRENT_STATE != GameState.State.GAME_PLAY || heroController == null) {
			return;
		}
		heroController.TouchEnded();
	}
	
	/// <summary>
	/// Pauses only from the GAME screen, and never on the boss tutorial level.
	/// </summary>
	public void BackPressed () {
		if(GameState.SCREEN == GameState.GameScreen.GAME && GameState.CURRENT_LEVEL_NUM != GameParams.BOSS_TUTORIAL_LEVEL) {
			Pause();
		}
	}
	
	/// <summary>
	/// Combo values 1 to 5 get their own sound and, from 2, a notify animation; higher values get
	/// neither. The fly-up text shows the undoubled combo, while the currency adds the doubled one.
	/// Example: combo 3 with the doubler shows 3 and adds 6.
	/// </summary>
	public void PaperCollected (Vector3 flyPointsPos) {
		
		int comboValue = comboManager.IncreaseComboValue();
		
		if(comboValue == 1) {
			MusicManager.GetInstance().PlaySound("bell2_01", 0.4f);
		}
		else if(comboValue == 2) {
			spawnController.SpawnNotifyAnim("combo_2", NotifyEffect.SCALE_UP, 0f, 0.3f);
			MusicManager.GetInstance().PlaySound("bell2_02", 0.4f);
		}
		else if(comboValue == 3) {
			spawnController.SpawnNotifyAnim("combo_3", NotifyEffect.SCALE_UP, 0f, 0.3f);
			MusicManager.GetInstance().PlaySound("bell2_03", 0.4f);
		}
		else if(comboValue == 4) {
			spawnController.SpawnNotifyAnim("combo_4", NotifyEffect.SCALE_UP, 0f, 0.3f);
			MusicManager.GetInstance().PlaySound("bell2_04", 0.4f);
		}
		else if(comboValue == 5) {
			spawnController.SpawnNotifyAnim("combo_5", NotifyEffect.SCALE_UP, 0f, 0.3f);
			MusicManager.GetInstance().PlaySound("bell2_05", 0.4f);
		}
		
		spawnController.SpawnFlyUpText(comboValue, flyPointsPos);
		
		if(GameState.PAPER_DOUBLER_ACTIVE) {
			comboValue *= 2;
		}
		
		GameState.CURRENCY_COLLECTED += comboValue;
		GameState.CURRENCY_ITEMS_COLLECTED++;
		flyPointsPos = new Vector3(flyPointsPos.x + Random.Range(-30, 30), flyPointsPos.y + Random.Range(0, 30), flyPointsPos.z);
		
		// Runs after both totals change, so the meter reflects this pickup.
		paperMeterController.UpdateMeter();
	}
	
	public void HideHero() {
		heroController.Hide();
	}
	
	/// <summary>
	/// The first pickup starts the countdown; a repeat adds MAGNET_ACTIVE_TIME to the remaining
	/// magnetTime in the running coroutine.
	/// </summary>
	public void EnableMagnet () {
		MusicManager.GetInstance().PlaySound("powerup_good", 0.6f);
		bool alreadyEnabled = GameState.MAGNET_ACTIVE;
		GameState.MAGNET_ACTIVE = true;
		heroController.EnableMagnet(alreadyEnabled);
		if(!alreadyEnabled) {
			StartCoroutine(StartMagnetTimer());
		}
		else {
			magnetTime += GameState.MAGNET_ACTIVE_TIME;
		}
	}
	
	/// <summary>
	/// Counts down one per second and skips the wait once the count reaches 0. Example: with 5, it
	/// waits at 4, 3, 2 and 1, so the magnet lasts about four seconds, with the warning when 2
	/// remains.
	/// </summary>
	IEnumerator StartMagnetTimer() {
		magnetTime = GameState.MAGNET_ACTIVE_TIME;
		while(magnetTime > 0) {
			magnetTime--;
			if(magnetTime == 2f) {
				heroController.MagnetAboutToEnd();
			}
			if(magnetTime > 0) {
				Debug.Log("magnetTime -> " + magnetTime);
				yield return new WaitForSeconds(1);
			}
		}
		GameState.MAGNET_ACTIVE = false;
		heroController.DisableMagnet();
	}
	
	/// <summary>
	/// Same extend-or-start pattern as the magnet, using armorTime.
	/// </summary>
	public void EnableArmor () {
		MusicManager.GetInstance().PlaySound("powerup_good", 0.6f);
		bool alreadyEnabled = GameState.ARMOR_ACTIVE;
		GameState.ARMOR_ACTIVE = true;
		heroController.EnableArmor(alreadyEnabled);
		if(!alreadyEnabled) {
			StartCoroutine(StartArmorTimer());
		}
		else {
			armorTime += GameState.ARMOR_ACTIVE_TIME;
		}
	}
	
	/// <summary>
	/// Same countdown as the magnet timer, warning when 2 seconds remain.
	/// </summary>
	IEnumerator StartArmorTimer () {
		armorTime = GameState.ARMOR_ACTIVE_TIME;
		while(armorTime > 0) {
			armorTime--;
			if(armorTime == 2f) {
				heroController.ArmorAboutToEnd();
			}
			if(armorTime > 0) {
				yield return new WaitForSeconds(1);
			}
		}
		GameState.ARMOR_ACTIVE = false;
		heroController.DisableArmor();
	}
	
	/// <summary>
	/// Enabling fast clears the slow flag. The running slow coroutine then stops waiting, drains
	/// its count in one frame and exits without calling TurnNormal.
	/// </summary>
	public void EnableTurnFast () {
		//alreadyEnabled == false -> turnFastTime = GameState.TURN_SPEED_ACTIVE_TIME
		//alreadyEnabled == true -> turnFastTime += GameState.TURN_SPEED_ACTIVE_TIME
		bool alreadyEnabled = GameState.TURN_FAST_ACTIVE;
		GameState.TURN_FAST_ACTIVE = true;
		if(GameState.TURN_SLOW_ACTIVE) {
			GameState.TURN_SLOW_ACTIVE = false;
		}
		MusicManager.GetInstance().PlaySound("powerup_good", 0.6f);
		Debug.Log("[EnableTurnFast] alreadyEnabled -> " + alreadyEnabled + " | TURN_FAST_ACTIVE -> " + GameState.TURN_FAST_ACTIVE + " | TURN_SLOW_ACTIVE -> " + GameState.TURN_SLOW_ACTIVE);
		heroController.EnableTurnFast(alreadyEnabled);
		if(!alreadyEnabled) {
			StartCoroutine(StartTurnFastTimer());
		}
		else {
			turnFastTime += GameState.TURN_SPEED_ACTIVE_TIME;
		}
	}
	
	/// <summary>
	/// Stops waiting as soon as TURN_FAST_ACTIVE is cleared by EnableTurnSlow, and calls TurnNormal
	/// only if the flag is still set at the end.
	/// </summary>
	IEnumerator StartTurnFastTimer () {
		turnFastTime = GameState.TURN_SPEED_ACTIVE_TIME;
		while(turnFastTime > 0) {
			turnFastTime--;
			if(turnFastTime > 0 && GameState.TURN_FAST_ACTIVE) { 
				yield return new WaitForSeconds(1);
			}
		}
		if(GameState.TURN_FAST_ACTIVE) {
			GameState.TURN_FAST_ACTIVE = false;
			heroController.TurnNormal();
		}
	}
	
	/// <summary>
	/// Mirror of EnableTurnFast: clears the fast flag so the fast coroutine ends silently.
	/// </summary>
	public void EnableTurnSlow () {
		//alreadyEnabled == false -> turnSlowTime = GameState.TURN_SPEED_ACTIVE_TIME
		//alreadyEnabled == true -> turnSlowTime += GameState.TURN_SPEED_ACTIVE_TIME
		MusicManager.GetInstance().PlaySound("powerup_bad", 0.7f);
		bool alreadyEnabled = GameState.TURN_SLOW_ACTIVE;
		GameState.TURN_SLOW_ACTIVE = true;
		if(GameState.TURN_FAST_ACTIVE) {
			GameState.TURN_FAST_ACTIVE = false;
		}
		heroController.EnableTurnSlow(alreadyEnabled);
		if(!alreadyEnabled) {
			StartCoroutine(StartTurnSlowTimer());
		}
		else {
			turnSlowTime += GameState.TURN_SPEED_ACTIVE_TIME;
		}
	}
	
	/// <summary>
	/// Mirror of the fast timer, ending on TURN_SLOW_ACTIVE.
	/// </summary>
	IEnumerator StartTurnSlowTimer () {
		turnSlowTime = GameState.TURN_SPEED_ACTIVE_TIME;
		while(turnSlowTime > 0) {
			turnSlowTime--;
			if(turnSlowTime > 0 && GameState.TURN_SLOW_ACTIVE) {
				yield return new WaitForSeconds(1);
			}
		}
		if(GameState.TURN_SLOW_ACTIVE) {
			GameState.TURN_SLOW_ACTIVE = false;
			heroController.TurnNormal();
		}
	}
	
	/// <summary>
	/// The remaining time is kept in GameState rather than a field, so it is visible outside this
	/// class; repeats extend it.
	/// </summary>
	public void EnablePaperDoubler () {
		MusicManager.GetInstance().PlaySound("powerup_good", 0.6f);
		bool alreadyEnabled = GameState.PAPER_DOUBLER_ACTIVE;
		GameState.PAPER_DOUBLER_ACTIVE = true;
		if(!alreadyEnabled) {
			StartCoroutine(StartPaperDoublerTimer());
		}
		else {
			GameState.PAPER_DOUBLER_TIME += GameState.PAPER_DOUBLER_ACTIVE_TIME;
		}
	}
	
	/// <summary>
	/// Clears both the flag and the time at the end, so PaperCollected stops doubling.
	/// </summary>
	IEnumerator StartPaperDoublerTimer () {
		GameState.PAPER_DOUBLER_TIME = GameState.PAPER_DOUBLER_ACTIVE_TIME;
		while(GameState.PAPER_DOUBLER_TIME > 0) {
			GameState.PAPER_DOUBLER_TIME--;
			if(GameState.PAPER_DOUBLER_TIME > 0) {
				yield return new WaitForSeconds(1);
			}
		}
		GameState.PAPER_DOUBLER_ACTIVE = false;
		GameState.PAPER_DOUBLER_TIME = 0;
	}
	
	/// <summary>
	/// Not extended like the power-ups: each call starts its own coroutine with the full duration.
	/// </summary>
	public void EnableReviveImmortal() {
		GameState.HERO_REVIVE_IMMORTAL = true;
		StartCoroutine(StartReviveImmortalTimer());
	}
	
	IEnumerator StartReviveImmortalTimer() {
		yield return new WaitForSeconds(GameState.HERO_REVIVE_IMMORTAL_TIME);
		GameState.HERO_REVIVE_IMMORTAL = false;
		heroController.DisableReviveImmortal();
	}
	
	/// <summary>
	/// Segment types 0, 1 and 2 map to zoom 1, 0.8 and 0.65; any other type keeps the previous
	/// target. The animation starts only when the target differs from the camera's current zoom.
	/// </summary>
	public void ChangeCameraZoom(int segmentType) {
		if(segmentType == 0) {
			zoom = 1.0f;
		}
		else if(segmentType == 1) {
			zoom = 0.8f;
		}
		else if(segmentType == 2) {
			zoom = 0.65f;
		}
		if(zoom != mainCamera.ZoomFactor) {
			inc = zoom > mainCamera.ZoomFactor;
			zoomDelta = 0;
			incFactor = 0.005f;
			updateZoom = true;
		}
	}
	
	/// <summary>
	/// Always starts an animation to 0.6, even if the camera is already there.
	/// </summary>
	public void ChangeCameraZoomOnDead() {
		zoom = 0.6f;
		inc = zoom > mainCamera.ZoomFactor;
		zoomDelta = 0;
		incFactor = 0.005f;
		updateZoom = true;
	}
	
	/// <summary>
	/// The zoom moves 0.005 per frame, not per second. Example: 1.0 to 0.8 takes about 40 frames.
	/// The last step snaps to the target and publishes CURRENT_CAM_ZOOM, which TouchStarted uses.
	/// Update keeps running while timeScale is 0, so the zoom continues during a pause.
	/// </summary>
	void Update () {
		if(updateZoom) {
			float zoomFactor = mainCamera.ZoomFactor;
			if(inc) {
				zoomFactor += incFactor;
				if(zoomFactor < zoom) {
					mainCamera.ZoomFactor = zoomFactor;
				}
				else {
					mainCamera.ZoomFactor = zoom;
					updateZoom = false;
					GameState.CURRENT_CAM_ZOOM = zoom;
				}
			}
			else {
				zoomFactor -= incFactor;
				if(zoomFactor > zoom) {
					mainCamera.ZoomFactor = zoomFactor;
				}
				else {
					mainCamera.ZoomFactor = zoom;
					updateZoom = false;
					GameState.CURRENT_CAM_ZOOM = zoom;
				}
			}
		}
		
		// Both branches do the same thing; on Android the back button arrives as Escape.
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyDown(KeyCode.Escape)) 
				BackPressed();
    	}
		else {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				BackPressed();
			}
		}
	}
	
	/// <summary>
	/// Marks the hero as winning and pauses the music. The laugh plays at once and the completion
	/// sound half a second later.
	/// </summary>
	public void LastSegmentDone() {
		GameState.SetHeroState(HeroState.HERO_WINNING);
		trackLineController.ShowParticles();
		MusicManager.GetInstance().PauseMusic();
		MusicManager.GetInstance().PlaySound("poolaugh", 0.8f);
		StartCoroutine(LevelCompletedSoundTimer());
	}
	
	IEnumerator LevelCompletedSoundTimer() {
		yield return new WaitForSeconds(0.5f);
		MusicManager.GetInstance().PlaySound("level_completed", 0.4f);
	}
	
	/// <summary>
	/// Speeds the hero up and raises the music pitch to 1.2; AfterChase undoes each of these steps.
	/// </summary>
	public void BeforeChase() {
		heroController.SpeedUpOnChase();
		spawnController.SpawnChaseEnemy();
		GameState.MODE_CHASE = true;
		spawnController.SpawnNotifyAnim("alert_run", NotifyEffect.SIDE, 0f, 0.5f);
		MusicManager.GetInstance().SetMusicPitch(1.2f);
	}
	
	public void AfterChase() {
		heroController.SlowDownOnChase();
		spawnController.DespawnChaseEnemy();
		GameState.MODE_CHASE = false;
		MusicManager.GetInstance().PlaySound("uha", 0.7f);
		MusicManager.GetInstance().SetMusicPitch(1f);
	}
	
	/// <summary>
	/// On the tutorial level, the GAME_BOSS_TUTORIAL state blocks touches while the overlay shows.
	/// The boss spawns only after the tutorial timer; on other levels it spawns immediately.
	/// </summary>
	public void BeforeBoss() {
		heroController.SpeedUpOnBoss();
		
		if(GameState.CURRENT_LEVEL_NUM == GameParams.BOSS_TUTORIAL_LEVEL) {
			bossTutorial = (GameObject)(Instantiate(bossTutorialPrefab));
			bossTutorial.transform.parent = hudMiddleCenterAnchor;
			faderController.SetActive();
			GameState.SetState(GameState.State.GAME_BOSS_TUTORIAL);
			StartCoroutine(BossTurorialTimer());
		}
		else {
			spawnController.SpawnBossEnemy();
			GameState.MODE_BOSS = true;
			MusicManager.GetInstance().SetMusicPitch(1.2f);
		}
	}
	
	/// <summary>
	/// Both waits use scaled time. The boss appears half a second after control returns, and
	/// MODE_BOSS is set only at that point.
	/// </summary>
	IEnumerator BossTurorialTimer() {
		yield return new WaitForSeconds(5.5f);
		Destroy(bossTutorial);
		faderController.SetInactive();
		GameState.SetState(GameState.State.GAME_PLAY);
		yield return new WaitForSeconds(0.5f);
		GameState.MODE_BOSS = true;
		spawnController.SpawnBossEnemy();
		MusicManager.GetInstance().SetMusicPitch(1.2f);
	}
	
	public void AfterBoss() {
		heroController.SlowDownOnBoss();
		spawnController.DespawnBossEnemy();
		GameState.MODE_BOSS = false;
		MusicManager.GetInstance().SetMusicPitch(1f);
	}
	
	public void BossDestroyed() {
		spawnController.SpawnNotifyAnim("alert_victory", NotifyEffect.SIDE, 0f, 0.5f);
		MusicManager.GetInstance().PlaySound("fanfare_02", 0.7f);
	}
	
	/// <summary>
	/// The oncomplete callback targets this object's empty ShakeDone.
	/// </summary>
	public void ShakeSegments() {
		iTween.ShakePosition(segments, iTween.Hash("x", 10 ,"y",10 ,"z", 0, "time", 0.5f, "oncomplete", "ShakeDone", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// The limit flag only decides whether ShakeDone is requested on completion; the shake itself
	/// is the same.
	/// </summary>
	public void ShakeItems(bool limit) {
		if(limit) {
			iTween.ShakePosition(items, iTween.Hash("x", 20 ,"y",20 ,"z", 0, "time", 0.5f, "oncomplete", "ShakeDone", "oncompletetarget", gameObject));
		}
		else {
			iTween.ShakePosition(items, iTween.Hash("x", 20 ,"y",20 ,"z", 0, "time", 0.5f, "oncompletetarget", gameObject));
		}
	}
	
	/// <summary>
	/// Empty receiver so the iTween completion message has a method to call.
	/// </summary>
	void ShakeDone() {
	}
	
}
