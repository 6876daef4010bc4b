/*
 * Moves downward at HERO_SPEED_Y per second and publishes its distance from the screen height as
 * GameState.CURRENT_DISTANCE. With a height of 960 it starts at y 640, so the distance starts at
 * 320.
 */
using UnityEngine;

public class DistanceTracker : MonoBehaviour {

	public static float Y_OFFSET;

	float updateDelta;

	void Awake(){
		this.transform.localPosition = new Vector3(0f, (GScreen.height * 2f/3f), 0f);

		Y_OFFSET = GScreen.height;
	}

	void Update () {
		this.transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y, Space.Self);

		GameState.CURRENT_DISTANCE = Mathf.Abs(this.transform.localPosition.y - Y_OFFSET);
	}
}
