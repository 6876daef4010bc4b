/*
 * Shows a boss health bar by clipping a child sprite's width to the fraction of health left; it
 * starts at full width and Reset restores that.
 */
using UnityEngine;

public class EnemyBarController : MonoBehaviour {
	private tk2dClippedSprite hpValue;
	// Use this for initialization
	void Awake() {
		hpValue = GameUtils.FindChild(gameObject, "enemy_bar_value").GetComponent<tk2dClippedSprite>();
		hpValue.ClipRect = new Rect(0, 0, 1, 1);
	}

	public void SetBarValue(float max, float value) {
		// value/max is the visible width fraction: 15 of 30 keeps the left half (0.5).
		hpValue.ClipRect = new Rect(0, 0, value/max, 1);
	}

	public void Reset() {
		hpValue.ClipRect = new Rect(0, 0, 1, 1);
	}
}
