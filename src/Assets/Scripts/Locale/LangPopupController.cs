/*
 * Drives the language picker popup. Awake finds six flag children and their frame highlights and
 * lights the frame for LocaleManager.CURRENT_LOCALE; Start sets the popup to the in-game menu
 * depth and scales it up from zero with iTween. SetLang stores the choice in LocaleManager and
 * PersistManager, reports true through languageChanged and destroys the popup. Back reports
 * langChanged, false unless SetLang already ran on this instance, and destroys it too.
 */
using UnityEngine;

public class LangPopupController : MonoBehaviour
{
	public delegate void LanguageChanged(bool changed);
	public LanguageChanged languageChanged;

	private GameObject flagEN;
	private GameObject flagFR;
	private GameObject flagDE;
	private GameObject flagPT;
	private GameObject flagES;
	private GameObject flagIT;

	private GameObject frameEN;
	private GameObject frameFR;
	private GameObject frameDE;
	private GameObject framePT;
	private GameObject frameES;
	private GameObject frameIT;

	private bool langChanged = false;
	
	void Awake()
	{
		flagEN = GameUtils.FindChild(gameObject, "flag_en");
		frameEN = GameUtils.FindChild(flagEN, "frame");

		flagFR = GameUtils.FindChild(gameObject, "flag_fr");
		frameFR = GameUtils.FindChild(flagFR, "frame");

		flagDE = GameUtils.FindChild(gameObject, "flag_de");
		frameDE = GameUtils.FindChild(flagDE, "frame");

		flagPT = GameUtils.FindChild(gameObject, "flag_pt");
		framePT = GameUtils.FindChild(flagPT, "frame");

		flagES = GameUtils.FindChild(gameObject, "flag_es");
		frameES = GameUtils.FindChild(flagES, "frame");

		flagIT = GameUtils.FindChild(gameObject, "flag_it");
		frameIT = GameUtils.FindChild(flagIT, "frame");

		SetActiveFlag ();
	}

	/// <summary>
	/// All six frames are hidden before one is enabled, so at most one is highlighted; a locale
	/// outside the six codes leaves none lit.
	/// </summary>
	public void SetActiveFlag()
	{
		frameEN.SetActive (false);
		frameFR.SetActive (false);
		frameDE.SetActive (false);
		framePT.SetActive (false);
		frameES.SetActive (false);
		frameIT.SetActive (false);

		if (LocaleManager.CURRENT_LOCALE == "en") {
			frameEN.SetActive(true);
		}
		else if (LocaleManager.CURRENT_LOCALE == "fr") {
			frameFR.SetActive(true);
		}
		else if (LocaleManager.CURRENT_LOCALE == "de") {
			frameDE.SetActive(true);
		}
		else if (LocaleManager.CURRENT_LOCALE == "pt") {
			framePT.SetActive(true);
		}
		else if (LocaleManager.CURRENT_LOCALE == "es") {
			frameES.SetActive(true);
		}
		else if (LocaleManager.CURRENT_LOCALE == "it") {
			frameIT.SetActive(true);
		}
	}
	
	void Start()
	{
		transform.localPosition = new Vector3 (0, 0, SpawnParams.Z_INGAME_MENU);
		transform.localScale = Vector3.zero;

		// Grows from zero to full size after a 0.2 s delay over 0.3 s with an overshooting ease;
		// oncomplete is resolved by method name.
		iTween.ScaleTo (gameObject, iTween.Hash (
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

	private void MenuOnScreen()
	{

	}

	public void SetLang(string lang)
	{
		LocaleManager.CURRENT_LOCALE = lang;
		Debug.Log ("CURRENT_LOCALE -> " + LocaleManager.CURRENT_LOCALE);
		
		PersistManager.SaveLanguage (lang);
		
		// Refreshes the highlight before notifying listeners and destroying the popup.
		SetActiveFlag ();

		langChanged = true;
		if (languageChanged != null) {
			languageChanged(langChanged);
		}
		
		Destroy (this.gameObject);
	}

	public void Back()
	{
		if (languageChanged != null) {
			languageChanged(langChanged);
		}

		Destroy (this.gameObject);
	}
}
