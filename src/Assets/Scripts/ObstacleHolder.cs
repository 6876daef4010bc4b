/*
 * Holder whose obstacleType chooses which SpawnController method fills it on spawn: 0 water, 1
 * moving (passing distanceInTiles), 2 ground. Any other value spawns nothing. An empty
 * obstacleName is turned into null before the call. Awake hides the holder's sprite and can snap
 * it to its tile centre.
 */
using UnityEngine;

public class ObstacleHolder : MonoBehaviour {

	SpawnController spawnController;
	Transform activeItem;
	
	float col, row;
	
	public int obstacleType = 0; //0 - water, 1 - moving ground, 2 - normal ground
	public string obstacleName;
	public int distanceInTiles;
	
	public bool tileCenter = true;
	bool random = true;
	public float zLocal = -30f;
	
	// Use this for initialization
	void Awake () {
		spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		sprite.color = new Color(1f, 1f, 1f, 0);
		if (tileCenter) {
			float xPos = transform.localPosition.x;
			float yPos = transform.localPosition.y;
			// Mathf.Floor keeps negative positions in the correct tile: an x of -10 gives col -1,
			// not 0.
			col = Mathf.Floor(xPos/SegmentComposer.TILE_W);
			row = Mathf.Floor(yPos/SegmentComposer.TILE_H);
			transform.localPosition = new Vector3(SegmentComposer.TILE_W*col + SegmentComposer.TILE_W/2, 
			                                      SegmentComposer.TILE_H*row + SegmentComposer.TILE_H/2, 
			                                      -1);
		}
	}
	
	// Use this for initialization
	public void OnSpawned () {
		 if (obstacleName == string.Empty) {
			 obstacleName = null;
		 }
		 if (obstacleType == 0) {
			activeItem = spawnController.SpawnObstacleWater(transform, obstacleName);
			// Water obstacles ignore zLocal and sit at local z -1, while moving and ground ones
			// use zLocal (default -30).
			activeItem.localPosition = new Vector3(0, 0, -1);
		 }
		 else if (obstacleType == 1) {
			activeItem = spawnController.SpawnObstacleMoving(transform, distanceInTiles, obstacleName);
			activeItem.localPosition = new Vector3(0, 0, zLocal);
		 }
		 else if (obstacleType == 2) {
			activeItem = spawnController.SpawnObstacleGround(transform, obstacleName);
			activeItem.localPosition = new Vector3(0, 0, zLocal);
		 }
	}
	
	public void OnDespawned(){
		
	}
}
