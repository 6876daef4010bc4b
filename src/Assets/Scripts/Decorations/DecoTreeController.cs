/*
 * Sways a child named plant back and forth around the z axis at a random slow speed, alternating
 * direction. Awake runs the spawn reset itself, so the sway is set up before any pool spawn;
 * despawn stops it.
 */
using UnityEngine;

public class DecoTreeController : MonoBehaviour {
	private GameObject tree;
	private float delay = 0;
	private bool right = false;
	private bool doUpdate = false;
	private float eulerZ = 0;
	private float speed = 0.07f;
	private float rotateDelta = 0;
	private float rotateTime = 0.5f;
	// Use this for initialization
	void Awake () {
		tree = GameUtils.FindChild(gameObject, "plant");

		OnSpawned();
	}

	public void OnSpawned() {
		if(tree != null) {
			// Resets the plant to its rest angle so the sway starts centered on each spawn.
			tree.transform.localEulerAngles = Vector3.zero;
		}
		speed = Random.Range(0.02f, 0.04f);
		right = GameUtils.RandBool();
		rotateDelta = 0;
		// The first half-swing lasts 0.5 seconds, half the later 1-second swings, so a tree
		// starting at rest swings evenly to both sides of it.
		rotateTime = 0.5f;
		// Without the plant child, Update does nothing.
		doUpdate = (tree != null);
	}

	public void OnDespawned() {
		doUpdate = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!doUpdate) {
			return;
		}
		rotateDelta += Time.deltaTime;
		if(right) {
			tree.transform.RotateAround(Vector3.back, speed * Time.deltaTime);
			if(rotateDelta > rotateTime) {
				rotateDelta = 0;
				// After the first half-swing, each direction lasts 1 second.
				rotateTime = 1;
				right = false;
			}
		} else {
			tree.transform.RotateAround(Vector3.forward, speed * Time.deltaTime);
			if(rotateDelta > rotateTime) {
				rotateDelta = 0;
				rotateTime = 1;
				right = true;
			}
		}
	}
}
