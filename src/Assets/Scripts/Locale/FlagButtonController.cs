/*
 * Looks up the LangPopupController tagged lang_popup once in Awake and forwards this button's lang
 * string to its SetLang.
 */
using UnityEngine;

public class FlagButtonController : MonoBehaviour
{
	public string lang;
	private LangPopupController langPopupController;

	void Awake()
	{
		langPopupController = GameObject.FindWithTag("lang_popup").GetComponent<LangPopupController>();
	}

	public void SetLang()
	{
		langPopupController.SetLang(lang);
	}
}
