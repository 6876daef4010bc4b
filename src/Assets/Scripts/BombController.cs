/*
 * Runs a pooled bomb that explodes once. It explodes when the hero touches its collider, or when
 * it reaches 50 units above the hero's y (or lower) while its absolute x is within 150 of the
 * hero's. Exploding widens the collider, spawns an explosion effect, shakes the segments, hides
 * the pivot and despawns the bomb two seconds later. OnSpawned restores the cached collider size
 * and shows the pivot again.
 */
using UnityEngine;
using System.Collections;

public class BombController : PoolableItemController {

	GameObject obstacleCollider;
	ObstacleColliderController colliderController;
	BoxCollider myCollider;
	Vector3 colliderSize;
	GameObject pivot;
	
	void Awake(){
		base.Awake();
		PoolName = SpawnParams.OBSTACLES_POOL_NAME;
		obstacleCollider = GameUtils.FindChild(this.gameObject, "my_collider");
		colliderController = obstacleCollider.GetComponent<ObstacleColliderController>();
		colliderController.collisionWithHero = HeroCollided;
		myCollider = obstacleCollider.GetComponent<BoxCollider>();
		colliderSize = myCollider.size;
		pivot = GameUtils.FindChild(gameObject, "pivot");
	}
	
	public void OnSpawned() {
		exploaded = false;
		myCollider.size = colliderSize;
		pivot.SetActive(true);
	}
	
	public void OnDespawned(){
		
	}

	bool exploaded = false;

	void Explode (){
		// The flag stops the contact and proximity paths from both exploding the bomb. It is
		// cleared only in OnSpawned.
		if (exploaded) return;
		exploaded = true;
		myCollider.size = new Vector3(250, 100, 0);
		spawnController.SpawnObstacleExplosion(this.transform);
		gameController.ShakeSegments();
		pivot.SetActive(false);
		StartCoroutine(DespawnDelayed());
	}

	IEnumerator DespawnDelayed() {
		yield return new WaitForSeconds(2f);
		spawnController.DespawnObstacle(this.transform);
	}

	public void HeroCollided () {
		Explode();
	}


	float blinkDelta = 0f;
	float yLocal, y, x;
	float xDiff;
	
	void Update () {
		x = this.transform.position.x;
		y = this.transform.position.y;
		xDiff = Mathf.Abs(Mathf.Abs(x) - Mathf.Abs(GameState.HERO_X_POS));
		if (!exploaded && y <= GameState.HERO_Y_POS + 50 && xDiff < 150){
			Explode();
		}
		checkInterval += Time.deltaTime;
		if (checkInterval > 0.3f){
			checkInterval = 0f;
			if (IsOutOfBottom()){
				DestroyItem();
			}
		}
	}
}
