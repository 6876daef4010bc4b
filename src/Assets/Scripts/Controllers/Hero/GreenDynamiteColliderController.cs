/*
 * Forwards a trigger contact with an object tagged enemy_boss to the callback assigned to
 * collisionWithEnemy.
 */
using UnityEngine;

public class GreenDynamiteColliderController : MonoBehaviour {
    public CollisionWithEnemy collisionWithEnemy;
    public delegate void CollisionWithEnemy();

    void OnTriggerEnter(Collider other) {
        if (other.tag == "enemy_boss") {
            collisionWithEnemy();
        }
    }
}
