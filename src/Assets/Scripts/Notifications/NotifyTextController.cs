using UnityEngine;

/// <summary>
/// A text notification: Awake caches the mesh on the child named text, and both setters write and
/// commit the string, looked up through LocaleManager.GetText or passed directly, before storing
/// the effect and delays and calling Show.
/// </summary>
public class NotifyTextController : AbstractNotifyController
{
	private string text;
	private tk2dTextMesh textMesh;

	void Awake()
	{
		base.Awake ();

		textMesh = GameUtils.FindChild (gameObject, "text").GetComponent<tk2dTextMesh> ();
	}

	public void SetTextLocalized(string textId, NotifyEffect _effect, float _inDelay, float _stayDelay)
	{
		text = LocaleManager.GetText (textId);
		textMesh.text = text;
		textMesh.Commit ();

		notifyEffect = _effect;
		inDelay = _inDelay;
		stayDelay = _stayDelay;
		Show ();
	}

	public void SetText(string text, NotifyEffect _effect, float _inDelay, float _stayDelay)
	{
		this.text = text;
		textMesh.text = this.text;
		textMesh.Commit ();

		notifyEffect = _effect;
		inDelay = _inDelay;
		stayDelay = _stayDelay;
		Show ();
	}
}
