/*
 * Holder that, when spawned, asks SpawnController for a decoration (named, or null when decoName
 * is empty) and sets its local position to (0, 0, zLocal). On despawn it hands that same item back
 * through DespawnNormalDeco. Awake makes the holder's sprite transparent and, when tileCenter is
 * set, moves it to the centre of its tile at z -1.
 */
using UnityEngine;

public class DecoHolder : MonoBehaviour {

	SpawnController spawnController;
	Transform activeItem;

	float col, row;
	
	public string decoName;
	public bool tileCenter = true;
	public float zLocal = -10f;
	
	// Use this for initialization
	void Awake () {
		spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		sprite.color = new Color(1f, 1f, 1f, 0);
		if (tileCenter) {
			float xPos = transform.localPosition.x;
			float yPos = transform.localPosition.y;
			col = Mathf.Floor(xPos/SegmentComposer.TILE_W);
			row = Mathf.Floor(yPos/SegmentComposer.TILE_H);
			transform.localPosition = new Vector3(SegmentComposer.TILE_W*col + SegmentComposer.TILE_W/2, 
			                                      SegmentComposer.TILE_H*row + SegmentComposer.TILE_H/2, 
			                                      -1);
		}
	}
	
	// Use this for initialization
	public void OnSpawned () {
		if (decoName == string.Empty) {
			 decoName = null;
		}
		activeItem = spawnController.SpawnDeco(transform, decoName);
		activeItem.localPosition = new Vector3(0, 0, zLocal);
	}
	
	public void OnDespawned(){
		spawnController.DespawnNormalDeco(activeItem);
	}
}
