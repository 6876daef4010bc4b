using UnityEngine;

/// <summary>
/// Static obstacle. Every 0.3 s it checks whether it has left the bottom and, if so, destroys
/// itself.
/// </summary>
public class BasicObstacleController : LightPoolableController {

	// Use this for initialization
	void Awake () {
		_poolName = SpawnParams.OBSTACLES_POOL_NAME;
	}
	
	// Update is called once per frame
	void Update () {
		checkInterval += Time.deltaTime;
		if (checkInterval > 0.3f){
			checkInterval = 0f;
			if (IsOutOfBottom()){
				DestroyItem();
			}
		}
	}
}
