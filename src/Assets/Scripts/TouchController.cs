/*
 * Turns mouse or touch input into TouchObject events for the registered ITouchListener objects.
 * Update sends Escape to each listener's BackPressed. On Android it then reads began and ended
 * touches, and on other platforms the Fire1 button. Both paths scale positions from device pixels
 * to GScreen units and drop any event in the HUD strip, notifying listeners in the order they were
 * added.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchController : MonoBehaviour {

	public struct TouchObject { 
		public Vector3 position;
		public TouchPhase phase;
		public Touch touch;
	}

	private GameController gameController;
	/// <summary>
	/// Awake replaces this list, so only listeners added after Awake are kept.
	/// </summary>
	private LinkedList<ITouchListener> touchListeners = new LinkedList<ITouchListener>();
	private BoxCollider[] buttons;

	public void AddListener(ITouchListener listener) {
		if (listener != null) {
			touchListeners.AddLast(listener);
		}
	}

	void Awake () {
		gameController = GetComponent<GameController>();
		touchListeners = new LinkedList<ITouchListener>();

		buttons = new BoxCollider[2];
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if (Application.platform == RuntimePlatform.Android) {

			if (Input.GetKeyDown(KeyCode.Escape)) {
				foreach (ITouchListener listener in touchListeners) {
					listener.BackPressed();
				}
			}

			TouchControl();

		} else {

			if (Input.GetKeyDown(KeyCode.Escape)) {
				foreach (ITouchListener listener in touchListeners) {
					listener.BackPressed();
				}
			}

			MouseControl();
		}
	}

	private void TouchControl() {

		int index = 0;
		foreach (Touch touch in Input.touches) {
			
			index++;
			// Only the Began and Ended phases are forwarded; moved, stationary and canceled
			// touches are ignored.
			if (touch.phase == TouchPhase.Began) {

				TouchObject t;
				t = new TouchObject();
				t.touch = touch;
				t.position = touch.position;
				t.phase = touch.phase;

				TouchedStarted(t); 

			} else if (touch.phase == TouchPhase.Ended) {

				TouchObject t;
				t = new TouchObject();
				t.touch = touch;
				t.position = touch.position;
				t.phase = touch.phase;

				TouchedEnded(t);
			}
		}
	}

	private void MouseControl() {
		
		if (Input.GetButtonDown("Fire1")) {

			TouchObject t;
			t = new TouchObject();
			// Mouse events leave the touch field at its default value.
			t.position = Input.mousePosition;
			t.phase = TouchPhase.Began;

			TouchedStarted(t);
		}

		if (Input.GetButtonUp("Fire1")) {

			TouchObject t;
			t = new TouchObject();
			t.position = Input.mousePosition;
			t.phase = TouchPhase.Ended;
			
			TouchedEnded(t);

		} else {

		}
	}

	private void TouchedStarted(TouchObject touch) {

		// Scales device pixels to GScreen units: x 540 on a 1080-wide screen with GScreen.width
		// 720 becomes 360. The struct is a copy, so only the listeners see the scaled position.
		float x = touch.position.x * GScreen.width / Screen.width;
		float y = touch.position.y * GScreen.height / Screen.height;
		touch.position.x = x;
		touch.position.y = y;

		// ATRAPAMOS TOUCH SOBRE EL HUD, NO SE HACE NADA
		if (IsHudSection(x, y)) {
			return;
		}

		foreach (ITouchListener listener in touchListeners) {
			listener.TouchStarted(touch);
		}
	}

	private void TouchedEnded(TouchObject touch) {

		float x = touch.position.x * GScreen.width / Screen.width;
		float y = touch.position.y * GScreen.height / Screen.height;
		touch.position.x = x;
		touch.position.y = y;

		// ATRAPAMOS TOUCH SOBRE EL HUD, NO SE HACE NADA
		if (IsHudSection(x, y)) {
			return;
		}

		foreach (ITouchListener listener in touchListeners) {
			listener.TouchEnded(touch);
		}
	}

	public bool IsHudSection(float x, float y) {

		bool isHud = false;

		// A y above 800 GScreen units counts as HUD, so a tap at y 850 reaches no listener.
		if (y > 800) {
			return true;
		}
	
		return isHud;
	}
}
