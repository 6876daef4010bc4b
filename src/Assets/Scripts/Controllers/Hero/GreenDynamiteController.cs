/*
 * Drives a static, pooled dynamite obstacle whose fire sprite blinks. Awake wires the
 * obstacle_collider child's hero callback to HeroCollided, which swaps this obstacle for a flying
 * dynamite at nearly the same spot, despawns itself and plays a hit sound. OnSpawned reactivates
 * the pivot child each time the instance is reused.
 */
using UnityEngine;

public class GreenDynamiteController : PoolableItemController {
    GameObject obstacleCollider;
    ObstacleColliderController colliderController;
    GameObject pivot;
    GameObject fire;
    tk2dBaseSprite fireSprite;

    float blinkDelta = 0;

    void Awake() {
        base.Awake();
        PoolName = SpawnParams.OBSTACLES_POOL_NAME;
        itemStatic = true;
        obstacleCollider = GameUtils.FindChild(gameObject, "obstacle_collider");
        colliderController = obstacleCollider.GetComponent <ObstacleColliderController> ();
        colliderController.collisionWithHero = HeroCollided;

        pivot = GameUtils.FindChild(gameObject, "pivot");
        fire = GameUtils.FindChild(gameObject, "fire");
        fireSprite = fire.GetComponent<tk2dBaseSprite>();
    }
    public void OnSpawned(){
        pivot.SetActive(true);
    }
    public void OnDespawned(){
    }
    public void HeroCollided(){
        Vector3 pos = transform.localPosition;
        // The flying copy gets the same x and y but a z 20 lower, e.g. local z 100 becomes 80.
        pos = new Vector3(pos.x, pos.y, pos.z - 20f);
        spawnController.SpawnGreenDynamiteFlying(pos);
        spawnController.DespawnObstacle(transform);

        MusicManager.GetInstance().PlaySound("small_hit", 0.4f);
    }

    void Update () {
        base.Update();

        blinkDelta += Time.deltaTime;
        // The renderer toggles after each accumulated 0.07 s; resetting to zero rather than
        // subtracting drops any time past 0.07, so the blink rate slows slightly at low frame
        // rates.
        if (blinkDelta > 0.07f){
            blinkDelta = 0;

            fireSprite.renderer.enabled = !fireSprite.renderer.enabled;
        }
    }
}
