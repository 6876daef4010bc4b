/*
 * Scrolls a pooled water layer up at the speed for its layerId, read once in Start. When its local
 * y reaches one layer height above two thirds of the screen height, it has WaterComposer spawn a
 * replacement and then returns itself to the pool.
 */
using UnityEngine;

public class WaterLayerSegmentController : PoolableItemController {
    
	WaterComposer waterComposer;
    public int layerId = 1;
    float layerSpeed;
	
	void Awake(){
		base.Awake();
		PoolName = SpawnParams.SEGMENTS_POOL_NAME;
		waterComposer = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<WaterComposer>();
	}
	
	void Start () {
		if (layerId == 1) layerSpeed = GameState.WATER_LAYER1_SPEED;
		else if (layerId == 2) layerSpeed = GameState.WATER_LAYER2_SPEED;
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.Translate( Vector3.up * Time.deltaTime * layerSpeed, Space.World);
		float yLocal = this.transform.localPosition.y;
		//segment cleanup
		if (yLocal >= GScreen.height*2/3 + WaterComposer.WATER_LAYER_H) {
			waterComposer.TriggerDestroyLastLayer(this.transform, layerId);
			DestroyItem();
		}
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
			// Snaps this layer exactly one layer height below t. Doing it in LateUpdate means t's
			// movement this frame has already been applied.
			transform.localPosition = new Vector3(0, parentTransform.localPosition.y - WaterComposer.WATER_LAYER_H
												  , SpawnParams.Z_WATER_SEGMENTS);
		}
	}

}
