/*
 * Drives the level-complete screen. Awake does the bookkeeping at once: it stores the stars, adds
 * the collected currency to the total score and to the stored currency, and unlocks the next
 * level. Start scales the panel in, and iTween's oncomplete call to MenuOnScreen starts a chain.
 * The collected count ticks up, stars appear one by one, coin icons fly to the currency meter, and
 * finally the buttons are enabled. The button methods destroy the panel and hand control to
 * GameController.
 */
using UnityEngine;
using System.Collections;

public class LevelCompletedController : MonoBehaviour {

	private GameObject buttons;

	private LocaleTextController levelNumValue;

	Transform cameraTransform;
	Transform anchorMiddleCenter;
	Transform anchorUpperRight;

	int passedLevel;
	int currencyCollected;

	GameController gameController;
	SpawnController spawnController;

	GameObject currencyMeter;
	private CurrencyMeterController currencyMeterController;
	GameObject paperMeter;
	tk2dTextMesh ingameCurrencyValue;

	StarIconController star1;
	StarIconController star2;
	StarIconController star3;

	public GameObject paperIconPrefab;

	ParticleSystem starsPs;

	float countTime = 0.3f;
	int iterationsNum = 20;

	private NativeShareController shareController;

	GPSController gpsController;

	AdManager adManager;

	void Awake () {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();
		cameraTransform = GameObject.Find (GameParams.MAIN_CAMERA_NAME).transform;

		star1 = GameUtils.FindChild(this.gameObject, "star_1").GetComponent<StarIconController>();
		star2 = GameUtils.FindChild(this.gameObject, "star_2").GetComponent<StarIconController>();
		star3 = GameUtils.FindChild(this.gameObject, "star_3").GetComponent<StarIconController>();

		buttons = GameUtils.FindChild(this.gameObject, "buttons");
		// Hidden until the end of the counting chain, where AfterCounting or
		// AnimateCoinsFlowToCounter turns them on.
		buttons.SetActive(false);

		paperMeter = GameUtils.FindChild(this.gameObject, "paper_meter");
		ingameCurrencyValue = GameUtils.FindChild(paperMeter, "trash_currency_value").GetComponent<tk2dTextMesh>();
		ingameCurrencyValue.text = "";
		ingameCurrencyValue.Commit();

		passedLevel = GameState.CURRENT_LEVEL_NUM;

		// CalculateStars also saves the stars for the level; IncrementCurrencyDone calls it again
		// for the animation.
		starsToShow = CalculateStars();

		currencyCollected = GameState.CURRENCY_COLLECTED;
		PersistManager.IncrementTotalScore(currencyCollected);

		Debug.Log("[LEVEL COMPLETED] currencyCollected -> " + currencyCollected);
		PersistManager.AddGlobalTrashCurrency(currencyCollected);

		currencyMeter = GameUtils.FindChild(this.gameObject, "currency_meter");
		currencyMeterController = currencyMeter.GetComponent(typeof(CurrencyMeterController)) as CurrencyMeterController;

		anchorMiddleCenter = GameUtils.FindChild(cameraTransform.gameObject, "anchor_middle_center").transform;

		starsPs = GameUtils.FindChild(this.gameObject, "stars_ps").particleSystem;

		UnlockLevel();

		GameState.SetScreen(GameState.GameScreen.NON_BACK_MENU);

		shareController =  GameObject.Find ("share_manager").GetComponent<NativeShareController> ();

		gpsController = GameObject.Find ("gps_manager").GetComponent<GPSController> ();

		adManager = GameObject.Find ("ad_manager").GetComponent<AdManager> ();
	}

	void Start () {
		levelNumValue = GameUtils.FindChild(this.gameObject, "level_num").GetComponent<LocaleTextController>();
		levelNumValue.SetText("" + GameState.CURRENT_LEVEL_NUM);

		// The meter opens at GamePrice.GLOBAL_TRASH_CURRENCY less this level's collection.
		// UpdateMeter brings it up to date after the coins fly in, or at once when none were
		// collected.
		currencyMeterController.SetMeterValue(GamePrice.GLOBAL_TRASH_CURRENCY-currencyCollected);

		this.transform.localPosition = new Vector3(0, 0, SpawnParams.Z_INGAME_MENU);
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

		gpsController.PostScoreToLeaderBoard(PersistManager.GetTotalScore());
	}

	/// <summary>
	/// Named as the ScaleTo oncomplete in Start, so counting begins only once the panel has
	/// finished scaling in.
	/// </summary>
	private void MenuOnScreen(){
		CountFieldValues();
	}

	private void CountFieldValues(){
		StartCoroutine(IncrementFieldValue(0f, ingameCurrencyValue, 0, GameState.CURRENCY_COLLECTED, 0));
		MusicManager.GetInstance().PlaySound("calculating_points", 0.4f);
	}

	private IEnumerator IncrementFieldValue(float delay, tk2dTextMesh textValue, int startValue, int maxValue, int stage){

		if(delay > 0)
			yield return new WaitForSeconds(delay);

		// Totals under 5 are written at once; larger ones step up over countTime in iterationsNum
		// steps.
		if (startValue + maxValue < 5){
			textValue.text = "" + (startValue + maxValue);
			textValue.Commit();
		}else{
			float tempValue = startValue;
			float time = countTime;	
			float iterations = iterationsNum;
			float chunkedTime = time / iterations;
			// iterations is a float, so this is not integer division. For example, 50 / 20 = 2.5,
			// rounded up to 3, shows 3, 6 … 60, and then the line after the loop writes the exact
			// 50.
			float chunkedValue = Mathf.Ceil( maxValue / iterations);

			for(int i = 0; i < iterations; i++){
				tempValue = tempValue + chunkedValue;
				textValue.text = "" + tempValue;
				textValue.Commit();

				yield return new WaitForSeconds(chunkedTime);
			}

			textValue.text = "" + (startValue + maxValue);
			textValue.Commit();
		}

		// Stage 0 continues to the stars, while stage 1 goes straight to CountingDone;
		// CountFieldValues only passes 0.
		if(stage == 0)
			IncrementCurrencyDone();

		if(stage == 1)
			CountingDone();
	}

	private void IncrementCurrencyDone(){
		StartCoroutine(ShowStars(CalculateStars()));
	}

	private int CalculateStars(){
		int starsToShow = 3;

		float currencyRatio = (float)GameState.CURRENCY_ITEMS_COLLECTED / (float)GameState.CURRENCY_ITEMS_SPAWNED;

		Debug.Log("CURRENCY_ITEMS_COLLECTED / CURRENCY_ITEMS_SPAWNED -> " + GameState.CURRENCY_ITEMS_COLLECTED + " / " + GameState.CURRENCY_ITEMS_SPAWNED + " | STARS RATIO -> " + currencyRatio);

		// For example, 3 of 10 items gives 0.3 and two stars, while 1 of 10 gives 0.1 and one
		// star.
		if(currencyRatio <= 0.1f){
			starsToShow = 1;
		}else if(currencyRatio > 0.1f && currencyRatio <= 0.4f){
			starsToShow = 2;
		}else if(currencyRatio > 0.4f){
			starsToShow = 3;
		}

		// With nothing spawned the ratio is not a usable number, so three stars are forced.
		if(GameState.CURRENCY_ITEMS_SPAWNED == 0)
			starsToShow = 3;

		PersistManager.SetStarsForLevel(GameState.CURRENT_LEVEL_NUM, starsToShow);

		return starsToShow;
	}

	private IEnumerator ShowStars(int starsToShow){
		if(starsToShow >= 1){
			star1.Show();
			MusicManager.GetInstance().PlaySound("trophy", 0.8f);
			yield return new WaitForSeconds(0.6f);
		}

		if(starsToShow >= 2){
			star2.Show();
			MusicManager.GetInstance().PlaySound("trophy", 0.8f);
			yield return new WaitForSeconds(0.6f);
		}

		if(starsToShow >= 3){
			star3.Show();
			MusicManager.GetInstance().PlaySound("trophy", 0.8f);
		}

		// This last pause runs whatever the star count, before the coin step.
		yield return new WaitForSeconds(0.6f);

		CountingDone();
	}

	private int starsToShow;
	private int incCountIndex;

	private void CountingDone(){
		AfterCounting();
	}

	private void AfterCounting(){
		// With coins collected, the meter updates after the flying icons. Otherwise it updates and
		// the buttons show at once, without the interstitial.
		if(currencyCollected > 0)
			StartCoroutine(AnimateCoinsFlowToCounter());
		else{
			currencyMeterController.UpdateMeter(false);
			buttons.SetActive(true);
		}
	}

	private IEnumerator AnimateCoinsFlowToCounter(){
		Vector3 startPos = GameUtils.FindChild(this.gameObject, "paper_meter").transform.position;
		startPos = new Vector3(startPos.x, startPos.y, SpawnParams.Z_INGAME_MENU-5);
		MusicManager.GetInstance().PlaySound("coins_scattering", 0.4f);

		Vector2 destPoint = currencyMeter.transform.position;

		// Five icons fly whatever the amount, launched 0.1 s apart; each destroys itself through
		// FanfareItemController when its 0.5 s move ends.
		for(int i = 0; i < 5; i++){
			GameObject paperIcon = (GameObject)Instantiate(paperIconPrefab);
			paperIcon.transform.position = startPos;

			iTween.MoveTo(paperIcon, iTween.Hash(
				"x", destPoint.x,
				"y", destPoint.y,
				"islocal", true,
				"time", 0.5f,
				"oncomplete", "FanfareItemDone",
				"oncompletetarget", paperIcon,
				"space", Space.Self
				));

			yield return new WaitForSeconds(0.1f);

			starsPs.Play();
		}

		currencyMeterController.UpdateMeter(true);

		yield return new WaitForSeconds(0.4f);

		adManager.ShowInterstitial();
		MusicManager.GetInstance().ResumeMusic();

		buttons.SetActive(true);
	}

	//unlock next level
	private void UnlockLevel(){
		PersistManager.SetNewLevelUnlocked(GameState.CURRENT_LEVEL_NUM+1);
	}
	
	//BUTTONS ACTIONS
	private void NextLevel(){
		// Capped at 30, so from the last level the counter stays at 30 before
		// GameController.NextLevel runs.
		GameState.CURRENT_LEVEL_NUM++;
		if(GameState.CURRENT_LEVEL_NUM > 30)
			GameState.CURRENT_LEVEL_NUM = 30;

		// Destroy takes effect at the end of the frame, so the GameController call below still
		// runs.
		Destroy(this.gameObject);
		gameController.NextLevel();
	}

	private void Replay(){
		gameController.Replay();
		Destroy(this.gameObject);
	}

	private void GoToMainMenu(){
		gameController.GoToMenu();
		Destroy(this.gameObject);
	}

	public void ShareResult(){
		// SHARE_LEVEL_TEXT is used as a format string, with the level number as its argument.
		string shareMessage = string.Format (NativeShareController.SHARE_LEVEL_TEXT, GameState.CURRENT_LEVEL_NUM);
		shareController.ShareGeneric (shareMessage);

		GA.API.Design.NewEvent (AnalyticsParams.DSGN_SHARE_INGAME);
	}
}
