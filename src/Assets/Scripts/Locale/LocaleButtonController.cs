/*
 * Shows at most one of six flag children, the one matching LocaleManager.CURRENT_LOCALE, by hiding
 * all six and then activating the match. Awake caches the children and applies this once, and
 * SetFlag can be called again after the locale changes.
 */
using UnityEngine;

public class LocaleButtonController : MonoBehaviour
{
	private GameObject flagEN;
	private GameObject flagFR;
	private GameObject flagDE;
	private GameObject flagPT;
	private GameObject flagES;
	private GameObject flagIT;

	void Awake()
	{
		flagEN = GameUtils.FindChild(gameObject, "flag_en");
		flagFR = GameUtils.FindChild(gameObject, "flag_fr");
		flagDE = GameUtils.FindChild(gameObject, "flag_de");
		flagPT = GameUtils.FindChild(gameObject, "flag_pt");
		flagES = GameUtils.FindChild(gameObject, "flag_es");
		flagIT = GameUtils.FindChild(gameObject, "flag_it");

		SetFlag ();
	}

	public void SetFlag()
	{
		flagEN.SetActive (false);
		flagFR.SetActive (false);
		flagDE.SetActive (false);
		flagPT.SetActive (false);
		flagES.SetActive (false);
		flagIT.SetActive (false);

		// Any locale string other than the six codes leaves every flag hidden.
		if (LocaleManager.CURRENT_LOCALE == "en") {
			flagEN.SetActive(true);
		}
		else if (LocaleManager.CURRENT_LOCALE == "fr") {
			flagFR.SetActive(true);
		}
		else if (LocaleManager.CURRENT_LOCALE == "de") {
			flagDE.SetActive(true);
		}
		else if (LocaleManager.CURRENT_LOCALE == "pt") {
			flagPT.SetActive(true);
		}
		else if (LocaleManager.CURRENT_LOCALE == "es") {
			flagES.SetActive(true);
		}
		else if (LocaleManager.CURRENT_LOCALE == "it") {
			flagIT.SetActive(true);
		}
	}

	void Update()
	{

	}
}
