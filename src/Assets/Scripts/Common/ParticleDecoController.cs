/*
 * Plays the child "my_ps" particle system on each spawn and calls DestroyItem once about two
 * seconds of deltaTime have passed.
 */
using UnityEngine;

public class ParticleDecoController : LightPoolableController {
	
	ParticleSystem myPs;
	void Awake(){
		_poolName = SpawnParams.COLLECTIBLES_POOL_NAME;		
		myPs = GameUtils.FindChild(gameObject, "my_ps").particleSystem;
	}	
	
	public void OnSpawned(){
		// A reused item keeps its old timer above 2, so without this reset it would be removed on
		// its first frame.
		started = false;
		startedDelta = 0;
		StartParticles();
	}
	
	public void OnDespawned(){
		
	}
	
	bool started;
	float startedDelta;
	public void StartParticles(){
		myPs.Play();
		started = true;
	}
	
	void Update(){
		if (!started){
			return;
		}
		
		startedDelta+=Time.deltaTime;
		
		if (startedDelta>2.0f){
			started = false;
			DestroyItem();
		}
	}
	
}
