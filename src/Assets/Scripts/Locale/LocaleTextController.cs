/*
 * Puts a localized or literal string into this object's tk2dTextMesh and, when hasShade is set,
 * into the mesh of a child named shade. Awake optionally shows the text for localeCode, then
 * multiplies both meshes' scale by the prop factor for the current locale.
 */
using UnityEngine;

public class LocaleTextController : MonoBehaviour
{
	public string localeCode = "test";
	public bool localizeOnStart = true;
	public bool hasShade = false;
	
	public float propEN = 1f;
	public float propFR = 1f;
	public float propDE = 1f;
	public float propPT = 1f;
	public float propES = 1f;
	public float propIT = 1f;
	
	private float fontProportion = 1f;
	
	private tk2dTextMesh textMesh;
	private tk2dTextMesh shadeMesh;
	
	void Awake()
	{
		textMesh = GetComponent<tk2dTextMesh> ();
		if (hasShade) {
			shadeMesh = GameUtils.FindChild(gameObject,"shade").GetComponent<tk2dTextMesh>();
		}
		
		if (localizeOnStart) {
			SetTextLocalized (localeCode);		
		}
		
		if (LocaleManager.CURRENT_LOCALE == "en") {
			fontProportion = propEN;
		}
		else if (LocaleManager.CURRENT_LOCALE == "fr") {
			fontProportion = propFR;
		}
		else if (LocaleManager.CURRENT_LOCALE == "de") {
			fontProportion = propDE;
		}
		else if (LocaleManager.CURRENT_LOCALE == "pt") {
			fontProportion = propPT;
		}
		else if (LocaleManager.CURRENT_LOCALE == "es") {
			fontProportion = propES;
		}
		else if (LocaleManager.CURRENT_LOCALE == "it") {
			fontProportion = propIT;
		}
		
		// A factor of 1, also kept for an unmatched locale, leaves scale untouched; e.g. propDE
		// 0.8 on scale (1,1,1) gives (0.8,0.8,0.8).
		if (fontProportion != 1f) {
			textMesh.scale = new Vector3(textMesh.scale.x*fontProportion, 
			                             textMesh.scale.y*fontProportion, 
			                             textMesh.scale.z*fontProportion);
			if (hasShade) {
				shadeMesh.scale = new Vector3(shadeMesh.scale.x*fontProportion, 
				                              shadeMesh.scale.y*fontProportion, 
				                              shadeMesh.scale.z*fontProportion);
			}
		}
	}
	
	// text setters
	public void SetText(string text)
	{
		// Returns early if the mesh was not found in Awake or Awake has not run yet, logging the
		// text instead.
		if (textMesh == null) {
			Debug.Log("textMesh is NULL -> " + text);
			return;
		}
		
		textMesh.text = text;
		textMesh.Commit ();
		if (hasShade) {
			shadeMesh.text = text;
			shadeMesh.Commit();
		}
	}
	
	public void SetTextLocalized(string id)
	{
		SetText (LocaleManager.GetText (id));
	}
}
