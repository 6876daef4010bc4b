/*
 * Trigger on an obstacle's child that calls the owner's collisionWithHero delegate when a collider
 * tagged hero_collider enters. Owners assign the delegate in their Awake.
 */
using UnityEngine;

public class ObstacleColliderController : MonoBehaviour
{
    public delegate void CollisionWithHero();
    public CollisionWithHero collisionWithHero;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "hero_collider")
        {
            // Invoking the delegate before an owner assigns it would throw a
            // NullReferenceException.
            collisionWithHero();
        } 
    } 
}
