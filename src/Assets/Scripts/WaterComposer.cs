/*
 * Keeps two independent stacks of water layers, each held in a FifoBuffer of BUFFER_LAYER_SIZE
 * transforms. Start spawns both stacks downward from two thirds of the screen height, with stack 2
 * lowered by a third of a layer. After that, each layer that scrolls off calls
 * TriggerDestroyLastLayer, which removes it from its buffer and spawns a replacement one layer
 * below the buffer's item at index 0. The replacement's position is then corrected in its
 * LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterComposer : MonoBehaviour {

	tk2dCamera			cam;
	Transform			cameraTransform;
	
	SpawnController 	spawnController;

	public static float WATER_SEGMENT_H = 1024;
	public static float WATER_LAYER_H = 300f;
	public static int BUFFER_LAYER_SIZE = 7;
	
	FifoBuffer<Transform> activeLayers1;
	FifoBuffer<Transform> activeLayers2;
	
	
	// Use this for initialization
	void Awake () {
		activeLayers1 = new FifoBuffer<Transform>(BUFFER_LAYER_SIZE);
		activeLayers2 = new FifoBuffer<Transform>(BUFFER_LAYER_SIZE);
		cam = GameObject.Find("main_camera").GetComponent<tk2dCamera>();
		cameraTransform = cam.transform;
		spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();
	}
	
	// Use this for initialization
	void Start () {
		ComposeWaterLayersOnStart();
	}

	public void ComposeWaterLayersOnStart (){
		for (int i=0; i<BUFFER_LAYER_SIZE; i++){
			// Layer i sits i*300 below two thirds of the screen height: with a height of 768 that
			// gives y 512, 212, -88 and so on.
			Vector3 waterLayerPos1 = new Vector3(0, (GScreen.height*2/3) - i*WATER_LAYER_H, SpawnParams.Z_WATER_SEGMENTS);
			Transform layer1 = spawnController.SpawnWaterLayer(waterLayerPos1, 1);
			activeLayers1.Add(layer1);
		}
		for (int i=0; i<BUFFER_LAYER_SIZE; i++){
			Vector3 waterLayerPos2 = new Vector3(0, (GScreen.height*2/3) - i*WATER_LAYER_H - WATER_LAYER_H/3, SpawnParams.Z_WATER_SEGMENTS);
			Transform layer2 = spawnController.SpawnWaterLayer(waterLayerPos2, 2);
			activeLayers2.Add(layer2);
		}
	}
	
	private void PrintBuffer(){
	}
	
	public void TriggerDestroyLastLayer(Transform t, int layerId) {
		Transform firstLayer = null;
		if (layerId == 1) {
			activeLayers1.Remove(t);
			firstLayer = activeLayers1.ItemAt(0);
		}
		else if (layerId == 2) {
			activeLayers2.Remove(t);
			firstLayer = activeLayers2.ItemAt(0);
		}
		
		// This spawn position is provisional. AdjustPosition reapplies the same one-layer offset
		// in LateUpdate, using firstLayer's position after it has moved this frame.
		Vector3 waterLayerPos = new Vector3(0, firstLayer.localPosition.y - WATER_LAYER_H, SpawnParams.Z_WATER_SEGMENTS);
		Transform layer = spawnController.SpawnWaterLayer(waterLayerPos, layerId);
		if (layerId == 1) {
			activeLayers1.Add(layer);
		}
		else if (layerId == 2) {
			activeLayers2.Add(layer);
		}
		WaterLayerSegmentController waterLayerController = layer.gameObject.GetComponent<WaterLayerSegmentController>();
		waterLayerController.AdjustPosition(firstLayer);
	}
}
