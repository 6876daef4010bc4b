/*
 * Loads localized strings from an XML TextAsset into one dictionary per locale and serves them by
 * id for CURRENT_LOCALE. Each text element's id is the key and each child's id attribute picks the
 * locale dictionary. Awake parses first, then replaces CURRENT_LOCALE with the saved language,
 * falling back to DEFAULT_LOCALE and setting LOCALE_FIRST_LOAD when the saved value is "none".
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class LocaleManager : MonoBehaviour
{
	public static bool LOCALE_FIRST_LOAD = true;
	public static string CURRENT_LOCALE = "en";
	public static string DEFAULT_LOCALE = "en";
	public static bool RESOLVE_LOCALE = false; // modo free, resolvemos el idioma dinamicamente

	public TextAsset localeXml;
	
	private static Dictionary<string, Dictionary<string, string>> texts;

	public static void LoadTexts(TextAsset localizationXml)
	{	
		// resolvemos dinamicamente el locale a cargar
		if (RESOLVE_LOCALE) 
		{
			SystemLanguage lang = Application.systemLanguage;
			CURRENT_LOCALE = lang.ToString();
		} else {
			Debug.Log("[LoadTexts] DEFAULT_LOCALE -> " + CURRENT_LOCALE);
		}
		
		texts = new Dictionary<string, Dictionary<string, string>> ();
		
		texts.Add("en", new Dictionary<string, string> ());
		texts.Add("fr", new Dictionary<string, string> ());
		texts.Add("es", new Dictionary<string, string> ());
		texts.Add("pt", new Dictionary<string, string> ());
		texts.Add("de", new Dictionary<string, string> ());
		texts.Add("it", new Dictionary<string, string> ());
		
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.LoadXml (localizationXml.text);
		
		XmlNodeList textNodes = xmlDoc.GetElementsByTagName ("text");
		foreach (XmlNode textNode in textNodes) {
			string id = textNode.Attributes ["id"].Value;
			XmlNodeList localeNodes = textNode.ChildNodes;
			foreach (XmlNode localeNode in localeNodes) {
				string locale = localeNode.Attributes ["id"].Value;
				// A child with a locale id outside the six created dictionaries throws
				// KeyNotFoundException, and a repeated text id for one locale throws
				// ArgumentException from Add.
				LocaleManager.texts [locale].Add (id, localeNode.InnerText);
			}
		}
	}

	public static string GetText (string id)
	{
		// Throws KeyNotFoundException if LoadTexts has not filled the locale or the id is absent
		// for it.
		return texts [CURRENT_LOCALE] [id];
	}
	
	public static void SetCurrentLocale (string locale)
	{
		CURRENT_LOCALE = locale;
	}

	void Awake()
	{
		LoadTexts (localeXml);
		LoadLocale ();
	}

	private void LoadLocale()
	{	
		CURRENT_LOCALE = PersistManager.GetSavedLanguage();
		
		Debug.Log ("LocaleManager.CURRENT_LOCALE -> " + CURRENT_LOCALE);
		
		if (CURRENT_LOCALE == "none") {
			CURRENT_LOCALE = DEFAULT_LOCALE;
			LOCALE_FIRST_LOAD = true;
		} else {
			LOCALE_FIRST_LOAD = false;
		}
	}
}
