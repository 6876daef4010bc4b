/*
 * Forwards trigger hits on a side collider to HeroController, picking the handler by the other
 * object's tag. Tags other than segment, obstacle, obstacle_projectile and obstacle_acid are
 * ignored.
 */
using UnityEngine;

public class SideHeroCollisionController : MonoBehaviour {

	HeroController heroController;

	void Start(){
		heroController = GameObject.FindWithTag ("hero").GetComponent<HeroController>();
	}

	void OnTriggerEnter(Collider other){

		if(other.gameObject.tag == "segment"){
			Debug.Log("SIDE SEGMENT COLLSION");
			heroController.CollisionWithSegment(false, -1);
		}else if(other.gameObject.tag == "obstacle"){
			Debug.Log("SIDE SEGMENT COLLSION");
			heroController.CollisionWithObstacle(other.gameObject.transform, false);
		}else if(other.gameObject.tag == "obstacle_projectile"){
			heroController.CollisionWithProjectile(other.gameObject.transform);
		}else if(other.gameObject.tag == "obstacle_acid"){
			heroController.CollisionWithAcid(other.gameObject.transform);
		}
	}

}
