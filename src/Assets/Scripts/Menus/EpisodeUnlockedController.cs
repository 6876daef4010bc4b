/*
 * Animates the one-time episode-unlocked popup. It grows from zero scale after a 0.2 s delay over
 * 0.3 s, plays a sound, waits 1.5 s and slides to x = 1.5 × GScreen.width over 0.4 s, about 2.4 s
 * in all. It then tells EpisodeController to drop the fader and input lock, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EpisodeUnlockedController : MonoBehaviour {

	private EpisodeController episodeController;

	void Awake () {
		episodeController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<EpisodeController>();
	}

	// Use this for initialization
	void Start () {

		transform.localPosition = new Vector3(0f, 0f, SpawnParams.Z_INGAME_MENU);
		transform.localScale = Vector3.zero;
		// With no oncompletetarget, iTween calls PopupOnScreen on this popup object itself.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "delay", 0.2f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "oncomplete", "PopupOnScreen", "space", Space.Self));
	}

	private void PopupOnScreen() {

		MusicManager.GetInstance().PlaySound("level_completed");

		StartCoroutine(PopupTimer());
	}

	IEnumerator PopupTimer() {
		
		yield return new WaitForSeconds(1.5f);
		
		MoveAway();
	}

	private void MoveAway() {

		iTween.MoveTo(gameObject, iTween.Hash("x", GScreen.width*3f/2, "time", 0.4f, "easetype", iTween.EaseType.easeInBack, "islocal", true, "oncomplete", "PopupOutOfScreen", "space", Space.Self));
	}

	private void PopupOutOfScreen() {
		episodeController.EpisodeUnlockedPopupShown();
		Destroy(gameObject);
	}
}
