/*
 * Runs the level-failed menu. It credits this level's collected currency to the persistent total
 * at once, scales the menu in and counts the collected amount up on screen. It then either flies
 * coin icons to the currency meter or updates the meter directly, and finally shows an
 * interstitial ad and the buttons. Callbacks drive the chain: the iTween scale-in calls
 * MenuOnScreen, and the count coroutine calls IncrementCurrencyDone, which leads through
 * CountingDone to AfterCounting. The Replay and menu methods hand control to GameController and
 * destroy the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelFailedController : MonoBehaviour {
	
	private GameObject buttons;
	
	private Transform cameraTransform;
	private Transform anchorMiddleCenter;
	
	private int passedLevel;
	
	private int currencyCollected;
	
	
	private GameController gameController;
	private SpawnController spawnController;
	
	private GameObject currencyMeter;
	private CurrencyMeterController currencyMeterController;
	
	private GameObject paperMeter;
	private tk2dTextMesh ingameCurrencyValue;
	
	
	public GameObject paperIconPrefab;
	private ParticleSystem starsPs;
	
	private AdManager adManager;
	
	private int incCountIndex;
	
	/// <summary>
	/// The count-up spreads over countTime seconds in iterationsNum steps.
	/// </summary>
	private float countTime = 0.3f;
	private int iterationsNum = 20;
	
	void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();
		cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		buttons = GameUtils.FindChild(gameObject, "buttons");
		// Buttons stay hidden until the counting and coin animation finish.
		buttons.SetActive(false);
		
		paperMeter = GameUtils.FindChild(gameObject,"paper_meter");
		ingameCurrencyValue = GameUtils.FindChild(paperMeter, "trash_currency_value").GetComponent<tk2dTextMesh>();
		ingameCurrencyValue.text = string.Empty;
		ingameCurrencyValue.Commit();
		
		
		passedLevel = GameState.CURRENT_LEVEL_NUM;
		
		currencyCollected = GameState.CURRENCY_COLLECTED;
		
		Debug.Log("[LEVEL FAILED] currencyCollected -> " + currencyCollected);
		
		// The persistent total is credited here, before any animation, so the meter later starts
		// from the total minus this level's amount.
		PersistManager.AddGlobalTrashCurrency(currencyCollected);
		
		currencyMeter = GameUtils.FindChild(gameObject, "currency_meter");
		currencyMeterController = currencyMeter.GetComponent<CurrencyMeterController>();
		
		anchorMiddleCenter = GameUtils.FindChild(cameraTransform.gameObject, "anchor_middle_center").transform;
		
		starsPs = GameUtils.FindChild(gameObject, "stars_ps").particleSystem;
		
		GameState.SetScreen(GameState.GameScreen.NON_BACK_MENU);
		
		MusicManager.GetInstance().PlaySound("gameover", 0.8f);
		
		adManager = GameObject.Find("ad_manager").GetComponent<AdManager>();

	}
	
	void Start() {
		transform.localPosition = new Vector3(0, 0, SpawnParams.Z_INGAME_MENU);
		transform.localScale = Vector3.zero;
		
		// For example, a stored 170 plus 30 collected is saved as 200, and the meter starts at 200
		// - 30 = 170.
		currencyMeterController.SetMeterValue(GamePrice.GLOBAL_TRASH_CURRENCY - currencyCollected);
		
		// iTween sends MenuOnScreen to this object when the scale-in ends, 0.5 s after Start
		// counting the delay.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, 
			"delay", 0.2f,
			"time", 0.3f, "easetype", iTween.EaseType.easeOutBack, 
			"islocal", true, 
			"oncomplete", "MenuOnScreen", "space", Space.Self));
	}
	
	private void MenuOnScreen() {
		StartCoroutine(MainThemeTimer());
		CountFieldValues();
	}
	
	private IEnumerator MainThemeTimer() {
		yield return new WaitForSeconds(1.7f);
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MAIN_THEME);
	}
	
	private void CountFieldValues() {
		StartCoroutine(IncrementFieldValue(0f, ingameCurrencyValue, 0, GameState.CURRENCY_COLLECTED, 0));
		// The sound plays only when the counter animates; totals below 5 are shown at once.
		if(GameState.CURRENCY_COLLECTED >= 5) {
		    MusicManager.GetInstance().PlaySound("calculating_points");
		}
	}
	
	private IEnumerator IncrementFieldValue(float delay, tk2dTextMesh textValue, int startValue, int maxValue, int stage) {
		if(delay > 0f) {
			yield return new WaitForSeconds(delay);
		}
		
		if(startValue + maxValue < 5) {
			textValue.text = string.Empty + (startValue + maxValue);
			textValue.Commit();
		} else {
			
			float tempValue = startValue;
			float time = countTime;
			float iterations = iterationsNum;
			float chunkedTime = time / iterations;
			// iterations is a float, so the division is fractional before rounding up. For
			// example, 40 collected over 20 steps gives steps of 2 every 0.015 s: 2, 4 … 40.
			float chunkedValue = Mathf.Ceil(maxValue / iterations);
			
			for(int i=0; i<iterations; i++) {
				tempValue += chunkedValue;
				
				textValue.text = string.Empty + tempValue;
				textValue.Commit();
				
				yield return new WaitForSeconds(chunkedTime);
			}
			
			// Writes the exact total, since Ceil can make the last stepped value differ from it.
			textValue.text = string.Empty + (startValue + maxValue);
		    textValue.Commit();
		}
		
		// Only stage 0 is started in this class; either stage ends in AfterCounting.
		if(stage == 0) {
			IncrementCurrencyDone();
		}
		if(stage == 1) {
			CountingDone();
		}
	}
	
	private void IncrementCurrencyDone() {
		Debug.Log("IncrementCurrencyDone !!!");
		CountingDone();
	}
	
	private void CountingDone() {
		AfterCounting();
	}
	
	private void AfterCounting() {
		// With nothing collected there are no coins to fly, so the meter updates without animation
		// and the buttons appear at once.
		if(currencyCollected > 0) {
			StartCoroutine(AnimateCoinsFlowToCounter());
		} else {
			currencyMeterController.UpdateMeter(false);
			buttons.SetActive(true);
			
			adManager.ShowInterstitialFailedMenu();
		}
		
	}
	
	private IEnumerator AnimateCoinsFlowToCounter() {
		Vector3 startPos = GameUtils.FindChild(gameObject, "paper_meter").transform.position;
		// Icons start at the paper meter, offset 5 units in Z from the menu plane.
		startPos = new Vector3(startPos.x, startPos.y, SpawnParams.Z_INGAME_MENU - 5f);
		
		MusicManager.GetInstance().PlaySound("coins_scattering");
		
		Vector2 destPoint = currencyMeter.transform.position;
		// Five icons launch 0.1 s apart. Each moves to the currency meter in 0.5 s and triggers
		// the star particles, and FanfareItemDone is sent to the icon itself when it arrives.
		for(int i=0; i<5; i++) {
			
			GameObject paperIcon = Instantiate(paperIconPrefab) as GameObject;
			paperIcon.transform.position = startPos;
			
			iTween.MoveTo(paperIcon, iTween.Hash(
			    "x", destPoint.x, "y", destPoint.y, 
			    "islocal", true, "time", 0.5f, 
			    "oncomplete", "FanfareItemDone", 
			    "oncompletetarget", paperIcon, 
			    "space", Space.Self)
		    );
		
		    yield return new WaitForSeconds(0.1f);
		    
		    starsPs.Play();
		}
		
		// The meter update starts right after the last icon launches, and the ad and buttons
		// follow 0.4 s later.
		currencyMeterController.UpdateMeter(true);
		
		yield return new WaitForSeconds(0.4f);
		
		adManager.ShowInterstitialFailedMenu();
		
		buttons.SetActive(true);
	}
	
	/// <summary>
	/// Each exit hands off to GameController and then destroys this menu.
	/// </summary>
	private void Replay() {
		gameController.Replay();
		Destroy(this.gameObject);
	}
	
	private void GoToMainMenu() {
		gameController.GoToEpisodes();
		Destroy(this.gameObject);
	}
	
	private void GoToMainMenuPooUpgrade() {
		gameController.GoToMenuPooUprade();
		Destroy(this.gameObject);
	}
}
