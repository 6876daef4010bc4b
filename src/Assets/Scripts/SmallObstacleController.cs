/*
 * Obstacle that scrolls down through the base Update. When the hero touches it, it hides its
 * visible part and spawns smoke at its position. The smoke transform is kept so OnDespawned can
 * return it to the pool along with the obstacle.
 */
using UnityEngine;

public class SmallObstacleController : PoolableItemController
{
    private GameObject obstacleCollider;
    private ObstacleColliderController colliderController;

    private GameObject pivot;

    private Transform smokeTransform;

    void Awake()
    {
        // Sets spawnController and gameController, which HeroCollided and OnDespawned use.
        base.Awake();

        PoolName = SpawnParams.OBSTACLES_POOL_NAME;
        // itemStatic set to true is what makes the base Update move and despawn this item.
        itemStatic = true;

        obstacleCollider = GameUtils.FindChild(gameObject, "obstacle_collider");
        colliderController = obstacleCollider.GetComponent<ObstacleColliderController>();
        colliderController.collisionWithHero = new ObstacleColliderController.CollisionWithHero(HeroCollided);

        pivot = GameUtils.FindChild(gameObject, "pivot");
    }

    public void OnSpawned()
    {
        // Restores the part that HeroCollided hid, since pooled instances are reused.
        pivot.SetActive(true);
    }

    public void OnDespawned()
    {
        if (smokeTransform != null)
        {
            spawnController.DespawnObstacle(smokeTransform);
            smokeTransform = null;
        }
    }

    public void HeroCollided()
    {
        pivot.SetActive(false);
        smokeTransform = spawnController.SpawnSmoke(transform);
    }
}
