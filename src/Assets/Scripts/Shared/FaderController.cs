using UnityEngine;

// the dark layer behind menus and popups (child "fader" of a camera)
public class FaderController : MonoBehaviour {

	public void SetActive() {
		gameObject.SetActive(true);
		Debug.Log("[FaderController] fader ON");
	}

	public void SetInactive() {
		gameObject.SetActive(false);
		Debug.Log("[FaderController] fader OFF");
	}
}
