/*
 * Drives a pooled acid obstacle. Awake caches the pivot, the acid child and the collider.
 * OnSpawned resets the acid's scale and growth flags, then starts a coroutine that mirrors the
 * pivot and the acid's z depending on which half of the screen the obstacle is in. Update starts
 * the acid growing the first time the obstacle drops below the zoom-scaled screen height. Every
 * 0.3 seconds it also checks whether the obstacle has left the bottom and, if so, returns it to
 * the pool.
 */
using UnityEngine;
using System.Collections;

public class AcidController : LightPoolableController {

	void Awake(){
		_poolName = SpawnParams.OBSTACLES_POOL_NAME;
		pivot = GameUtils.FindChild(this.gameObject, "pivot");
		acid = GameUtils.FindChild(pivot, "acid");
		obstacleCollider = GameUtils.FindChild(this.gameObject, "my_collider");
		colliderController = obstacleCollider.GetComponent<ObstacleColliderController>();
		colliderController.collisionWithHero = HeroCollided;
	}

	public void OnSpawned() {
		acid.transform.localScale = Vector3.one;
		scaleAcid = false;
		scaleAcidTriggered = false;
		acidDelta = 0f;
		StartCoroutine(SetAngle());
	}

	public void HeroCollided() {

	}

	IEnumerator SetAngle(){
		yield return new WaitForSeconds(0.1f);
		if (this.transform.position.x < GScreen.width/2) {
			TurnLeft();
			acid.transform.localPosition = new Vector3(acid.transform.localPosition.x, acid.transform.localPosition.y, -50);
		}
		else {
			TurnRight();
			acid.transform.localPosition = new Vector3(acid.transform.localPosition.x, acid.transform.localPosition.y, 50);
		}
	}
	
	public void OnDespawned(){

	}

	void TurnLeft() {
		pivot.transform.localEulerAngles = new Vector3(0, 180, 0);
	}
	
	public void TurnRight() {
		pivot.transform.localEulerAngles = Vector3.zero;
	}
	
	void Update () {
		float yPos = this.transform.position.y;
		// The threshold shrinks with zoom: a screen height of 1024 at zoom 2 triggers below y 512.
		// The triggered flag makes this fire once per spawn.
		if (!scaleAcidTriggered && yPos < GScreen.height*1/GameState.CURRENT_CAM_ZOOM) {
			scaleAcid = true;
			scaleAcidTriggered = true;
		}
		if (scaleAcid) {
			acidDelta += Time.deltaTime; 
			// The acid grows by 0.02 every 0.03 s, so from scale 1 it takes about 100 steps to
			// pass 3. The step that passes 3 is still applied before growth stops.
			if (acidDelta > 0.03f){
				acidDelta = 0f;
				Vector3 scale = acid.transform.localScale;
				float scaleX = scale.x + 0.02f;
				if (scaleX > 3f){
					scaleAcid = false;
				}
				acid.transform.localScale = new Vector3(scaleX, scaleX, 1);
			}
		}
		checkInterval += Time.deltaTime;
		if (checkInterval > 0.3f){
			checkInterval = 0f;
			if (IsOutOfBottom()){
				DestroyItem();
			}
		}
	}

	GameObject acid, pivot, obstacleCollider;
	ObstacleColliderController	colliderController;
	
	bool scaleAcid = false;
	bool scaleAcidTriggered = false;
	float acidDelta = 0f;

}
