/*
 * Blinking dynamite from the obstacles pool that explodes when the hero's collider touches it.
 * Awake caches both controllers and the child parts, and registers HeroCollided with the child
 * collider's delegate. OnSpawned clears the exploded flag and lets Update start 0.1 s later.
 * Update blinks the fuse and checks the bottom edge, and Explode spawns an explosion, shakes
 * segments and returns the obstacle to the pool.
 */
using UnityEngine;

public class DynamiteController : LightPoolableController
{
    
    private GameObject obstacleCollider;
    private ObstacleColliderController colliderController;
    
    private GameController gameController;
    private SpawnController spawnController;

    private bool exploaded;

    private GameObject pivot;
    private GameObject fire;
    private tk2dBaseSprite fireSprite;

    private bool doUpdate;

    private float blinkDelta;

    void Awake()
    {
        _poolName = SpawnParams.OBSTACLES_POOL_NAME;

        gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
        spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();

        pivot = GameUtils.FindChild(gameObject, "pivot");
        fire = GameUtils.FindChild(gameObject, "fire");
        fireSprite = fire.GetComponent<tk2dBaseSprite>();
        obstacleCollider = GameUtils.FindChild(gameObject, "obstacle_collider");
        colliderController = obstacleCollider.GetComponent<ObstacleColliderController>();
        colliderController.collisionWithHero = new ObstacleColliderController.CollisionWithHero(HeroCollided);
    }

    public void OnSpawned()
    {
        exploaded = false;

        pivot.SetActive(true);

        obstacleCollider.transform.localScale = Vector3.one;
        // Update stays idle until EnableDelayed sets doUpdate after 0.1 s.
        StartCoroutine(EnableDelayed());
    }

    private System.Collections.IEnumerator EnableDelayed()
    {
        yield return new WaitForSeconds(0.1f);
        doUpdate = true;
    }

    public void OnDespawned()
    {
        doUpdate = false;
    }

    void Update()
    {
        if (!doUpdate)
        {
            return;
        }

        if (!exploaded)
        {
            // fire <-->
            blinkDelta += Time.deltaTime;
            // At 60 frames per second the toggle fires every fifth frame, about every 0.083 s.
            if (blinkDelta > 0.07f)
            {
                blinkDelta = 0.0f;
                fireSprite.renderer.enabled = !fireSprite.renderer.enabled;
            }  
        }

        checkInterval += Time.deltaTime;

        if (checkInterval > 0.3f)
        {
            checkInterval = 0f;
            
            // Checked only every 0.3 s. doUpdate is cleared first so no later frame runs before
            // the pool takes the object.
            if (IsOutOfBottom())
            {
                doUpdate = false;
                DestroyItem();
            }
        }
    }

    private void Explode()
    {
        // The flag means repeated hero contacts explode the dynamite only once per spawn.
        if (exploaded)
        {
            return;
        }

        exploaded = true;
    
        spawnController.SpawnObstacleExplosion(transform.position);
        gameController.ShakeSegments();

        // The explosion is spawned at the current position before this instance is despawned.
        spawnController.DespawnObstacle(transform);
    }

    public void HeroCollided()
    {
        Explode();
    }
}
