/*
 * Runs the splash scene. Awake counts the launch, and Start records the screen resolutions and
 * initializes GameParams before anything reads GScreen, then slides the mascot in from the right.
 * When the mascot lands, a language popup appears if no language is saved. Otherwise, or once the
 * popup reports back, a short emote blink plays and the main_menu scene loads.
 */
using UnityEngine;
using System.Collections;

public class SplashController : MonoBehaviour {

	private tk2dCamera camera;
	private Transform middleCenterAnchor;
	private GameObject poo;
	private GameObject pooEmo01;
	private GameObject pooEmo02;
	private GameObject loadingText;

	public GameObject langPopupPrefab;
	private GameObject langPopup;
	private LangPopupController langPopupController;

	private GameObject gameLogo;

	void Awake() {

		PersistManager.IncrementGamePlayNum();
	}

	// Use this for initialization
	void Start () {

		// Must come first, because the off-screen start x of poo below uses the GScreen.width set
		// here.
		InitGame();

		gameLogo = GameUtils.FindChild(gameObject, "game_logo");
		poo = GameUtils.FindChild(gameObject, "poo");
		pooEmo01 = GameUtils.FindChild(gameObject, "poo_emo_01");
		pooEmo02 = GameUtils.FindChild(gameObject, "poo_emo_02");
		loadingText = GameUtils.FindChild(gameObject, "loading_text");
		loadingText.SetActive(false);

		middleCenterAnchor = GameUtils.FindChild(gameObject, "anchor_middle_center").transform;

		pooEmo01.SetActive(true);
		pooEmo02.SetActive(false);

		Transform bg = GameUtils.FindChild(gameObject, "bg").transform;
		PortingHelper.FitBackground(bg);

		// Starts at 1.5 screen widths, e.g. x 1080 for a width of 720, then the tween brings it to
		// x 0.
		poo.transform.localPosition = new Vector3(GScreen.width*3/2, poo.transform.localPosition.y, SpawnParams.Z_INGAME_MENU);

		iTween.MoveTo(poo, iTween.Hash("x", 0, "delay", 0.3f, "time", 1f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "oncomplete", "PooOnScreen", "oncompletetarget", gameObject, "space", Space.Self));
	}

	private void PooOnScreen() {

		// Only a saved value of "none" opens the popup; any other value goes straight to loading.
		if (PersistManager.GetSavedLanguage() == "none") {
			ShowLangPopup();
		} else {
			StartCoroutine(LoadingDelay());
		}
	}

	public void ShowLangPopup() {

		langPopup = Instantiate(langPopupPrefab) as GameObject;
		langPopup.transform.parent = middleCenterAnchor;

		langPopupController = langPopup.GetComponent<LangPopupController>();
		// LangChanged runs when the popup raises languageChanged, and it removes itself there.
		langPopupController.languageChanged += new LangPopupController.LanguageChanged(LangChanged);

		gameLogo.SetActive(false);
	}

	public void LangChanged(bool changed) {

		if (changed) {
			LocaleManager.LOCALE_FIRST_LOAD = false;
		}

		gameLogo.SetActive(true);

		StartCoroutine(LoadingDelay());

		// Removing a new delegate for the same method still unsubscribes, because C# delegate
		// equality compares target and method, so this handler runs once.
		langPopupController.languageChanged -= new LangPopupController.LanguageChanged(LangChanged);
	}

	/// <summary>
	/// After 0.2 s the emote swaps for 0.1 s and swaps back, then the loading text shows and
	/// main_menu loads, about 0.3 s after the coroutine starts.
	/// </summary>
	IEnumerator LoadingDelay() {
		
		yield return new WaitForSeconds(0.2f);

		pooEmo01.SetActive(false);
		pooEmo02.SetActive(true);

		yield return new WaitForSeconds(0.1f);

		pooEmo01.SetActive(true);
		pooEmo02.SetActive(false);

		loadingText.SetActive(true);

		LevelLoader.LoadLevel("main_menu");
	}

	void InitGame () {
		camera = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<tk2dCamera>();
		
		Vector2 res = camera.TargetResolution;
		
		Debug.Log("TARGET_RESOLUTION_X -> " + res.x);
		Debug.Log("TARGET_RESOLUTION_Y -> " + res.y);
		
		// The tk2dCamera target resolution goes into GScreen's target values and the native
		// resolution into GScreen.width and height, the screen units other scripts use.
		GScreen.TARGET_RES_X = res.x;
		GScreen.TARGET_RES_Y = res.y;
		
		Vector2 native_res = camera.NativeResolution;
		
		GScreen.width = native_res.x;
		GScreen.height = native_res.y;
		
		Debug.Log("NATIVE_RESOLUTION_X -> " + native_res.x);
		Debug.Log("NATIVE_RESOLUTION_Y -> " + native_res.y);
		
		GameParams.InitParams();
	}
}
