/*
 * Pooled water segment that does not move itself. AdjustPosition places it one WATER_SEGMENT_H
 * below a given transform, applied once at the next LateUpdate.
 */
using UnityEngine;

public class WaterSegmentController : PoolableItemController {
	
	WaterComposer waterComposer; 
	float waterSegmentSpeed;
	
	void Awake(){
		base.Awake();
		PoolName = SpawnParams.SEGMENTS_POOL_NAME;
		waterComposer = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<WaterComposer>();
	}
	
	void Start () {
		 waterSegmentSpeed = GameState.HERO_SPEED_Y * 1/3;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	Transform parentTransform;
	bool doAdjust = false;
	public void AdjustPosition(Transform t){
		parentTransform = t;
		doAdjust = true;
	}

	void LateUpdate () {
		if (doAdjust){
			doAdjust = false;
			// With the default height, t at y 0 puts this segment at y -1024.
			transform.localPosition = new Vector3(0, parentTransform.localPosition.y - WaterComposer.WATER_SEGMENT_H
												  , SpawnParams.Z_WATER_SEGMENTS);
		}
	}
}
