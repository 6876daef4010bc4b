/*
 * Pooled star particle burst that plays its particle system on spawn and returns itself to the
 * pool 2 seconds later.
 */
using UnityEngine;

public class StarsBloomController : LightPoolableController {
	private ParticleSystem smokePs;
	private bool started = false;
	private float startedDelta = 0;
	// Use this for initialization
	void Awake() {
		_poolName = SpawnParams.COLLECTIBLES_POOL_NAME;
		smokePs = GameUtils.FindChild(gameObject, "stars_ps").particleSystem;
	}

	public void OnSpawned() {
		started = false;
		startedDelta = 0;
		StartParticles();
		// Set after StartParticles, which clears it, so the 2-second countdown runs after each
		// spawn.
		started = true;
	}

	public void OnDespawned() {

	}

	public void StartParticles() {
		smokePs.Play();
		started = false;
    }
	
	// Update is called once per frame
	void Update () {
		if(!started) {
			return;
		}
		startedDelta += Time.deltaTime;
		if(startedDelta > 2) {
			started = false;
			DestroyItem();
		}
	}
}
