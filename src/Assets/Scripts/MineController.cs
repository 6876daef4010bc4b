/*
 * Stationary mine that explodes on hero contact. Awake wires HeroCollided to the child collider's
 * delegate. Explode spawns an explosion at the mine, shakes segments and despawns it, guarded by a
 * flag that OnSpawned clears. Update checks every 0.3 s whether the mine has fallen below the
 * screen.
 */
using UnityEngine;

public class MineController : LightPoolableController
{
    private ObstacleColliderController colliderController;

    private GameController gameController;
    private SpawnController spawnController;

    private bool exploaded;
    
    private GameObject pivot;

    void Awake()
    {
        _poolName = SpawnParams.OBSTACLES_POOL_NAME;

        gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
        spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();

        pivot = GameUtils.FindChild(gameObject, "pivot");
        colliderController = GameUtils.FindChild(gameObject, "obstacle_collider").GetComponent<ObstacleColliderController>();
        colliderController.collisionWithHero = new ObstacleColliderController.CollisionWithHero(HeroCollided);
    }

    public void OnSpawned()
    {
        exploaded = false;
    }

    public void OnDespawned()
    {
    }

    private void Explode()
    {
        // Stops a second trigger contact in the same spawn from creating another explosion.
        if (exploaded)
        {
            return;
        }

        exploaded = true;

        spawnController.SpawnObstacleExplosion(transform.position);
        gameController.ShakeSegments();

        // Despawning comes after the explosion is spawned, so the explosion uses the mine's
        // current position.
        spawnController.DespawnObstacle(transform);
    }

    public void HeroCollided()
    {
        Explode();
    }
   
	// Update is called once per frame
	void Update () 
    {
        // No flag gates this, so the check runs from the first frame after spawn.
        checkInterval += Time.deltaTime;

        if (checkInterval > 0.3f)
        {  
            checkInterval = 0f;
            
            if (IsOutOfBottom())
            {
                DestroyItem();
            }
        }
	}
}
