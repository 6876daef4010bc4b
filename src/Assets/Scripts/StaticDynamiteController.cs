/*
 * Dynamite that scrolls down through the base Update and explodes on hero contact. Awake sets up
 * the base controllers, the obstacles pool and itemStatic, and wires HeroCollided to the child
 * collider. Update runs the base movement and bottom-edge check, then blinks the fuse while
 * unexploded. Explode spawns an explosion at its position, shakes segments and despawns it, once
 * per spawn.
 */
using UnityEngine;

public class StaticDynamiteController : PoolableItemController 
{
    private GameObject obstacleCollider;
    private ObstacleColliderController colliderController;

    private GameObject pivot;
    
    private GameObject fire;
    private tk2dBaseSprite fireSprite;
    
    private bool exploaded;

    private float blinkDelta;

    void Awake()
    {
        base.Awake();
        
        PoolName = SpawnParams.OBSTACLES_POOL_NAME;
        // Without itemStatic set, base.Update would neither move this item nor check the bottom
        // edge.
        itemStatic = true;
        
        obstacleCollider = GameUtils.FindChild(gameObject, "obstacle_collider");
        colliderController = obstacleCollider.GetComponent<ObstacleColliderController>();
        colliderController.collisionWithHero = new ObstacleColliderController.CollisionWithHero(HeroCollided);

        pivot = GameUtils.FindChild(gameObject, "pivot");
        fire = GameUtils.FindChild(gameObject, "fire");
        fireSprite = fire.GetComponent<tk2dBaseSprite>();
    }
	
    public void OnSpawned()
    {
        exploaded = false;
        
        pivot.SetActive(true);
    }
    
    public void OnDespawned()
    {
    }

    private void Explode()
    {
        // A second hero contact in the same spawn returns here, so only one explosion is spawned.
        if (exploaded)
        {
            return;
        }
        
        exploaded = true;
        
        spawnController.SpawnObstacleExplosion(transform.position);
        gameController.ShakeSegments();
        
        spawnController.DespawnObstacle(transform);
    }

    public void HeroCollided()
    {
        Explode();
    }    
	
	
	// Update is called once per frame
	void Update () 
    {
        // Moves the item down and may despawn it every half second. The blink below runs after
        // this either way.
        base.Update();

        if (!exploaded)
        {
            // fire <-->
            blinkDelta += Time.deltaTime;
            // At 60 frames per second the fuse toggles every fifth frame, about every 0.083 s.
            if (blinkDelta > 0.07f)
            {
                blinkDelta = 0.0f;
                fireSprite.renderer.enabled = !fireSprite.renderer.enabled;
            }  
        }
    }
}
