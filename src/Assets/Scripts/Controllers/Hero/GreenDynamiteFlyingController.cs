/*
 * Animates a pooled dynamite that flies up its own local axis while its pivot and mirror spin and
 * its fire blinks. Awake routes the child collider's enemy callback into Explode, and OnSpawned
 * resets the flags so a reused instance flies and can explode again. It leaves through
 * DespawnObstacle either by exploding, which also spawns an explosion and shakes segments, or by
 * passing local y 1500.
 */
using UnityEngine;

public class GreenDynamiteFlyingController : PoolableItemController {
    GameObject obstacleCollider;
    GreenDynamiteColliderController colliderController;
    GameObject pivot;
    GameObject mirror;
    GameObject fire;
    tk2dBaseSprite fireSprite;

    /// <summary>
    /// Makes Explode run once per spawn, so repeated enemy contacts before despawning cannot spawn
    /// extra explosions or shakes.
    /// </summary>
    bool exploaded = false;
    float blinkDelta = 0;

    /// <summary>
    /// Cleared at the height limit so Update stops moving the object and stops calling
    /// DespawnObstacle until OnSpawned sets it again.
    /// </summary>
    bool doUpdate = true;
    void Awake() {
        base.Awake();
        PoolName = SpawnParams.OBSTACLES_POOL_NAME;
        itemStatic = false;
        obstacleCollider = GameUtils.FindChild(gameObject, "my_collider");
        colliderController = obstacleCollider.GetComponent<GreenDynamiteColliderController>();
        colliderController.collisionWithEnemy = EnemyCollided;

        pivot = GameUtils.FindChild(gameObject, "pivot");
        mirror = GameUtils.FindChild(gameObject, "mirror");
        fire = GameUtils.FindChild(gameObject, "fire");
        fireSprite = fire.GetComponent<tk2dBaseSprite>();
    }
    public void OnSpawned(){
        doUpdate = true;
        exploaded = false;
        pivot.SetActive(true);
        mirror.SetActive(true);
    }
    public void OnDespawned(){
    }
    void Explode(){
        if (exploaded)
            return;

        exploaded = true;
        spawnController.SpawnObstacleExplosion(transform.position);
        gameController.ShakeSegments();
        spawnController.DespawnObstacle(transform);
    }

    public void EnemyCollided(){
        Explode();
    }
    
    void Update () {
        if (!doUpdate)
            return;

        if (!exploaded){
            blinkDelta += Time.deltaTime;
            if (blinkDelta > 0.07f){
                blinkDelta = 0;

                fireSprite.renderer.enabled = !fireSprite.renderer.enabled;
            }
        }

        float oldY = transform.localPosition.y;
        // Moves 700 units per second along the object's own up axis, e.g. 7 units in a 0.01 s
        // frame.
        transform.Translate(Vector3.up * 700f * Time.deltaTime, Space.Self);
        pivot.transform.Rotate(new Vector3(0f, 0f, 5f), Space.Self);
        mirror.transform.Rotate(new Vector3(0f, 0f, 5f), Space.Self);

        // Tests the y read before this frame's move, so the despawn happens one frame after local
        // y crosses 1500.
        if (oldY > 1500){
            doUpdate = false;
            spawnController.DespawnObstacle(transform);
        }
    }
}
