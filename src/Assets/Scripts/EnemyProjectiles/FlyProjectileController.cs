/*
 * Moves a pooled enemy projectile down along its own axis each frame. It returns to the pool when
 * it hits the hero or, as checked every 0.3 seconds, when it leaves the bottom of the screen.
 */
using UnityEngine;

public class FlyProjectileController : PoolableItemController {
	
	private GameObject obstacleCollider;
	private ObstacleColliderController colliderController;
	private float speed;
	
	#region Main
	
	private void Awake(){
		base.Awake();
		PoolName = SpawnParams.ENEMIES_POOL_NAME;
		
		obstacleCollider = GameUtils.FindChild(gameObject, "obstacle_collider");
		colliderController = obstacleCollider.GetComponent<ObstacleColliderController>();
		colliderController.collisionWithHero = new ObstacleColliderController.CollisionWithHero(HeroCollided);
	}
	
	public void OnSpawned(){
		// Episode 1 varies the speed by up to ±20% per projectile. Episodes other than 1 and 2
		// keep the speed from the previous spawn.
		if(GameState.CURRENT_EPISODE == 1)
			speed = GameState.FLY_PROJECTILE_SPEED*UnityEngine.Random.Range(0.8f, 1.2f);
		else if(GameState.CURRENT_EPISODE == 2)
			speed = GameState.FLY_PROJECTILE_SPEED;
	}

	public void HeroCollided(){
		DestroyItem();
	}
	
	#endregion
	#region Update
	
	private void Update(){
		transform.Translate(Vector3.down * Time.deltaTime * speed, Space.Self);
		
		checkInterval += Time.deltaTime;
		if(checkInterval > 0.3f)
		{
			checkInterval = 0;
			if(IsOutOfBottom())
				DestroyItem();
		}
	}
	
	#endregion
}
