/*
 * Lays out the scrolling track as vertical segments. It spawns three at start, and each time one
 * is reported destroyed it spawns the next relative to the one at buffer index 0. Segment geometry
 * comes from tile sizes, and the horizontal offset centers a segment that is wider than the
 * camera's native width.
 */
using UnityEngine;
using System.Collections.Generic;

public class SegmentComposer : MonoBehaviour {
	
	public static float TRACK_OFFSET_X = 21.5f;
	
	private static float SEGMENT_COL = 11f;
	private static float SEGMENT_ROWS = 8f;
	
	public static float TILE_W = 109;
	public static float TILE_H = 176;
	
	/// <summary>
	/// 1199 by 1408 units; SEGMENT_H_REAL, 1232, is one tile row shorter.
	/// </summary>
	public static float SEGMENT_W = TILE_W * SEGMENT_COL;
	public static float SEGMENT_H = TILE_H * SEGMENT_ROWS;
	
	public static float SEGMENT_H_REAL = TILE_H * (SEGMENT_ROWS - 1);
	
	public static float SEGMENT_DECREMENT_STEP = 0.001f;
	
	public static int BUFFER_SIZE = 3;
	
	private tk2dCamera cam;
	private Transform cameraTransform;
	private float nativeX;
	
	
	private SpawnController spawnController;
	
	
	private FifoBuffer<Transform> activeSegments;
	
	void Awake() {
		activeSegments = new FifoBuffer<Transform>(BUFFER_SIZE);
		
		cam = GameObject.Find("main_camera").GetComponent<tk2dCamera>();
		nativeX = cam.NativeResolution.x;
		cameraTransform = cam.transform;
		
		spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();
		
		// Half of the segment's overflow past the native width; for example, (1199 - 768) / 2 =
		// 215.5 for a 768-wide resolution.
		TRACK_OFFSET_X = (SEGMENT_W - nativeX) / 2;
		
		GameParams.SetTrackAnchors();
	}
	
	void Start() {
	}
	
	void Update() {
	}
	
	
	public void ComposeSegmentsOnStart() {
		
		for(int i=0; i<=2; i++) {
			
			// Each segment is placed SEGMENT_H - TILE_H = 1232 above the previous one, so
			// neighbours share one tile row, and 0.001 lower in Z.
			Vector3 pos = new Vector3(
				-TRACK_OFFSET_X - GScreen.width / 2f,
				SEGMENT_H * i - GScreen.height / 2f - i * TILE_H,
				SpawnParams.Z_SEGMENTS - i * SEGMENT_DECREMENT_STEP
			);
			
			if(GameState.CURRENT_LEVEL_NUM == 1) {
				Transform s = spawnController.SpawnNextSegmentForSteeringTutorial(pos);
			    activeSegments.Add(s);
			} else {
				Transform s = spawnController.SpawnNextSegment(pos);
			    activeSegments.Add(s);
			}
		}
			
		PrintBuffer();
	}
	
	private void PrintBuffer() {
	}
	
	public void TriggerDestroyLastSegment(Transform t) {
		activeSegments.Remove(t);
		
		PrintBuffer();
		
		if(activeSegments.Count > 0) {
			Transform lastInBuffer = activeSegments.ItemAt(0);//0 -> first
			
			Vector3 pos = new Vector3(
				-TRACK_OFFSET_X - GScreen.width / 2f,
				lastInBuffer.localPosition.y + SEGMENT_H - 2 * TILE_H,
				lastInBuffer.localPosition.z - SEGMENT_DECREMENT_STEP
			);
			
			Transform s = null; 
			
			if(GameState.CURRENT_LEVEL_NUM == 1) {
				s = spawnController.SpawnNextSegmentForSteeringTutorial(pos);
			} else {
				 s = spawnController.SpawnNextSegment(pos);
			}
			
			// If spawning yields null, nothing is added and the buffer holds one segment fewer.
			if(s != null) {
				activeSegments.Add(s);
			
			    SegmentController sc = s.gameObject.GetComponent<SegmentController>();
			    sc.AdjustPosition(lastInBuffer);
			
			    PrintBuffer();
			}
		}
	}
}
