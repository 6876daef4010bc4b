/*
 * Shows the trash currency total and animates gains. IncrementCurrencyMeter sets a start value of
 * GLOBAL_TRASH_CURRENCY minus the gain and begins stepping the label. Update then adds one chunk
 * per step, 15 steps over about 0.5 seconds. Time is measured with realtimeSinceStartup, so the
 * animation also runs while the game is paused. After the last step, UpdateMeter replaces the text
 * with the persisted total and punches the icon. The punch flag blocks overlapping icon tweens
 * until iTween calls PunchDone.
 */
using UnityEngine;

public class CurrencyMeterController : MonoBehaviour {
	private tk2dTextMesh currencyValue;
	private GameObject ico;

	private bool doIncrement;
	private float tempValue;
	private float destValue;
	private float currentIteration;

	private float incrementTime = 0.5f;
	private float iterations = 15f;
	private float chunkedTime;
	private float chunkedValue;

	private float startTimeSinceStartup = 0.0f;
	private float processDelta = 0.0f;
	private float processTime = 0.0f;

	private bool punch;

	void Awake () {
		currencyValue = GameUtils.FindChild(gameObject, "trash_currency_value").GetComponent<tk2dTextMesh>();
		ico = GameUtils.FindChild(gameObject, "ico");

		UpdateMeter(false);
	}

	void Start () {
	}

	public void IncrementCurrencyMeter(int incrementValue) {
		iTween.PunchScale(gameObject, iTween.Hash("x", 1.1f,
		                                    "y", 1.1f,
		                                    "z", 1.1f,
		                                    "time", 1.0f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true, 
		                                    "ignoretimescale", true, "space", Space.Self));

		tempValue = GamePrice.GLOBAL_TRASH_CURRENCY - incrementValue;
		destValue = GamePrice.GLOBAL_TRASH_CURRENCY;

		incrementTime = 0.5f;
		iterations = 15f;
		chunkedTime = incrementTime/iterations;
		
		// Rounds up so the steps never fall short. For example, a gain of 100 gives ceil(6.67) = 7
		// per step, which reaches +105 after 15 steps. The final UpdateMeter call then corrects
		// the label to the stored value.
		chunkedValue = Mathf.Ceil(incrementValue/iterations);
		
		startTimeSinceStartup = Time.realtimeSinceStartup;
		doIncrement = true;
	}

	void Update(){
		if(!doIncrement){
			return;
		}
		
		// Works from real-time deltas rather than Time.deltaTime, so the count keeps advancing
		// when timeScale is 0.
		processDelta = Time.realtimeSinceStartup - (startTimeSinceStartup);
		startTimeSinceStartup = Time.realtimeSinceStartup;
		processTime += processDelta;
		
		// Resetting processTime to zero drops any overshoot, and at most one step happens per
		// frame. The animation can therefore take longer than 0.5 seconds at low frame rates.
		if(processTime > chunkedTime){
			currentIteration++;
			processTime = 0.0f;

			tempValue += chunkedValue;
			currencyValue.text = "" + tempValue;
			currencyValue.Commit();

			// currentIteration is reset here, so the next IncrementCurrencyMeter call starts again
			// from step zero.
			if(currentIteration >= iterations){
				doIncrement = false;
				
				UpdateMeter(true);
				currentIteration = 0.0f;
			}
		}
	}

	public void UpdateMeter(bool effect) {
		currencyValue.text = "" + PersistManager.GetGlobalTrashCurrency();
		currencyValue.Commit();
		
		if (effect){
			PunchIcon();
		}
	}

	public void SetMeterValue(float newVal) {
		currencyValue.text = "" + newVal;
		currencyValue.Commit();
	}

	/// <summary>
	/// Ignores repeat calls while an icon punch is running, so the tweens never stack.
	/// </summary>
	private void PunchIcon() {
		if( punch ) return;
		
		punch = true;
		iTween.PunchScale(ico, iTween.Hash("x", 1.5f,
		                                   "y", 1.5f,
		                                   "z", 1.5f,
		                                   "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true, 
		                                   "ignoretimescale", true, "space", Space.Self,
		                                   "oncomplete", "PunchDone", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Runs as the iTween oncomplete callback on this gameObject and re-enables punching.
	/// </summary>
	private void PunchDone() {
		punch = false;
	}
}
