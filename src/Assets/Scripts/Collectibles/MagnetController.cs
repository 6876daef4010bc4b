/*
 * Pooled magnet pickup. On hero contact it spawns a star burst, calls EnableMagnet and despawns. A
 * static magnet moves through the base update. A non-static one is checked every 0.3 seconds and
 * despawned once it is out of the bottom.
 */
using UnityEngine;
using PathologicalGames;

public class MagnetController : PoolableItemController {
	private GameObject myCollider;
	private CollectibleCollisionController collisionController;
	private GameObject pivot;
	// Use this for initialization
	void Awake () {
		base.Awake();
		PoolName = SpawnParams.COLLECTIBLES_POOL_NAME;
		myCollider = GameUtils.FindChild(gameObject, "my_collider");
		collisionController = myCollider.GetComponent<CollectibleCollisionController>();
		// Connects the child trigger to HeroCollided, so collection depends on this assignment in
		// Awake.
		collisionController.collisionWithHero = HeroCollided;
		pivot = GameUtils.FindChild(gameObject, "pivot");
	}
	
	public void OnSpawned() {

    }

	public void OnDespawned() {
		// Clears itemStatic so the flag does not carry over to the next spawn.
		itemStatic = false;
    }

	public void HeroCollided() {
		Vector3 starsPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 105f);
		spawnController.SpawnStarsBloom(starsPos);
		gameController.EnableMagnet();
		DestroyItem();
	}
	
	// Update is called once per frame
	void Update () {
		if(itemStatic) {
			base.Update();
		} else {
			checkInterval += Time.deltaTime;
			if(checkInterval > 0.3f) {
				checkInterval = 0;
				if(IsOutOfBottom()) {
					DestroyItem();
				}
			}
		}
	}
}
