/*
 * Passes the tag to the assigned callback when a collider tagged obstacle_green_dynamite_flying
 * enters this trigger; other tags are ignored.
 */
using UnityEngine;

public class EnemyBossColliderController : MonoBehaviour {
	public CollisionWithObstacle collisionWithObstacle;
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "obstacle_green_dynamite_flying"){
			collisionWithObstacle(other.tag);
        }
	}
	
	public delegate void CollisionWithObstacle(string tagName);
}
