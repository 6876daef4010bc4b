using UnityEngine;

/// <summary>
/// Shows one named child as the notification: SetAnim stores the effect and timings and starts
/// Show, while ShowAnim hides every descendant except the root and reactivates the first one named
/// animName.
/// </summary>
public class NotifyAnimController : AbstractNotifyController
{
	private Transform[] anims;

	void Awake()
	{
		base.Awake ();

		anims = gameObject.GetComponentsInChildren<Transform>();
	}

	public void SetAnim(string animName, NotifyEffect _effect, float _inDelay, float _stayDelay)
	{
		notifyEffect = _effect;
		inDelay = _inDelay;
		stayDelay = _stayDelay;
		Show ();
	}

	public void ShowAnim(string animName)
	{
		// apagamos todas antes
		for (int i = 0; i < anims.Length; i++) {
			if (anims[i] != transform) {
				anims[i].gameObject.SetActive(false);
			}
		}

		for (int j = 0; j < anims.Length; j++) {
			if (anims[j].gameObject.name == animName) {
				anims[j].gameObject.SetActive(true);
				break;
			}
		}
	}
}
