/*
 * Routes a trigger contact on the hero's collider to the HeroController handler matching the other
 * object's tag, and ignores tags not listed. The controller is looked up once in Start, from the
 * object tagged hero. Most handlers receive the touched collider's transform, while segments pass
 * their type and predator obstacles pass a parent transform.
 */
using UnityEngine;



public class HeroCollisionController : MonoBehaviour {
    HeroController heroController;

    void Start() {
        heroController = GameObject.FindWithTag("hero").GetComponent <HeroController>();
    }
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "segment"){
            // Segment colliders sit under the segment object, so the type is read from the
            // parent's SegmentController, and the true argument is passed along with it.
            int segmentType =  other.gameObject.transform.parent.GetComponent<SegmentController>().segmentType;
            heroController.CollisionWithSegment(true, segmentType);
        } else if (other.gameObject.tag == "obstacle") { // obstacle collider
            heroController.CollisionWithObstacle(other.gameObject.transform, true);
        } else if (other.gameObject.tag == "obstacle_acid") {
            heroController.CollisionWithAcid(other.gameObject.transform);
        } else if (other.gameObject.tag == "obstacle_steam") {
            heroController.CollisionWithSteam(other.gameObject.transform);
        } else if (other.gameObject.tag == "obstacle_predator") {
            // The parent transform is passed here, unlike the other obstacle handlers, which
            // receive the collider's own transform.
            heroController.CollisionWithPredatorObstacle(other.gameObject.transform.parent);
        } else if (other.gameObject.tag == "obstacle_explosion") {
            heroController.CollisionWithExplosive(other.gameObject.transform);
        } else if (other.gameObject.tag == "obstacle_small") {
            heroController.CollisionWithSmallObstacle(other.gameObject.transform);
        } else if (other.gameObject.tag == "obstacle_projectile") {
            heroController.CollisionWithProjectile(other.gameObject.transform);
        } else if (other.gameObject.tag == "enemy_chase") {
            heroController.CollisionWithEnemyChase(other.gameObject.transform);
        }
    }
}
