/*
 * Calls the assigned hero callback when a collider tagged hero_collider enters this trigger. The
 * pickups shown set that callback in their Awake.
 */
using UnityEngine;

public class CollectibleCollisionController : MonoBehaviour {
	public CollisionWithHero collisionWithHero;

	void OnTriggerEnter(Collider other) {
		if(other.tag == "hero_collider") {
			collisionWithHero();
        }
	}

	public delegate void CollisionWithHero();
}
