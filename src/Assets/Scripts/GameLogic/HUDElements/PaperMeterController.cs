/*
 * Shows the level's collected currency from GameState and punches its icon on each refresh. The
 * punch flag blocks a new punch until iTween's oncomplete calls PunchDone.
 */
using UnityEngine;

public class PaperMeterController : MonoBehaviour {
	
	tk2dTextMesh currencyValue;
	GameObject ico;

	bool punch;

	void Awake () {
		currencyValue = GameUtils.FindChild(this.gameObject, "trash_currency_value").GetComponent<tk2dTextMesh>();
		ico = GameUtils.FindChild(this.gameObject, "ico");

		UpdateMeter();
	}

	void Start () {

	}

	public void UpdateMeter(){
		currencyValue.text = "" + GameState.CURRENCY_COLLECTED;
		currencyValue.Commit();

		PunchIcon();
	}

	private void PunchIcon(){
		if(punch)
			return;

		punch = true;

		// ignoretimescale keeps the punch playing even while the time scale is zero.
		iTween.PunchScale(ico, iTween.Hash(
			"x", 1.500f,
			"y", 1.500f,
			"z", 1.500f,
			"time", 0.4f,
			"easetype", iTween.EaseType.linear,
			"islocal", true,
			"ignoretimescale", true,
			"space", Space.Self,
			"oncomplete", "PunchDone",
			"oncompletetarget", this.gameObject
			));
	}

	private void PunchDone(){
		punch = false;
	}
}
