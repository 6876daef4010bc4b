/*
 * Placeholder on a segment that, when spawned, picks a collectible name, asks SpawnController to
 * spawn it against this transform, and sets its local position to (0, 0, zLocal). Awake makes the
 * holder's own sprite fully transparent. When tileCenter is set, Awake also snaps the holder to
 * the centre of its tile at z -1.
 */
using UnityEngine;

public class CollectibleHolder : MonoBehaviour {

	SpawnController spawnController;
	Transform activeItem;

	float col, row;
	
	public string collectibleName;
	public bool tileCenter = true;
	public float zLocal = -1f;
	
	// Use this for initialization
	void Awake () {
		spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		sprite.color = new Color(1f, 1f, 1f, 0);
		if (tileCenter) {
			float xPos = transform.localPosition.x;
			float yPos = transform.localPosition.y;
			// Floor division picks the tile: if TILE_W were 64, an x of 100 gives col 1 and a
			// centred x of 96.
			col = Mathf.Floor(xPos/SegmentComposer.TILE_W);
			row = Mathf.Floor(yPos/SegmentComposer.TILE_H);
			transform.localPosition = new Vector3(SegmentComposer.TILE_W*col + SegmentComposer.TILE_W/2, 
			                                      SegmentComposer.TILE_H*row + SegmentComposer.TILE_H/2, 
			                                      -1);
		}
	}
	
	// Use this for initialization
	public void OnSpawned () {
		string name = null;
		// An empty name is overwritten on the field itself, so later spawns of this holder go
		// straight to the paper path.
		if (collectibleName == string.Empty) {
			 collectibleName = "toilet_paper";
		}
		// Paper spawns bump a static counter. Every PAPER_SPAWN_MAX-th spawn resets the counter
		// and flips a coin between paper and a random powerup. Any name other than these two
		// leaves name null.
		if (collectibleName == "toilet_paper") {
			SpawnParams.PAPER_SPAWN_INDEX ++;
			if (SpawnParams.PAPER_SPAWN_INDEX == SpawnParams.PAPER_SPAWN_MAX) {
				SpawnParams.PAPER_SPAWN_INDEX = 0;
				bool doRandom = GameUtils.RandBool();
				if (doRandom) {
					name = "toilet_paper";
				}
				else {
					name = SpawnParams.RandomPowerupName();
				}
			}
			else {
				name = "toilet_paper";
			}
		}
		else if (collectibleName == "powerup") {
			name = SpawnParams.RandomPowerupName();
		}
		if (name == "toilet_paper") {
			GameState.CURRENCY_ITEMS_SPAWNED ++;
		}

		activeItem = spawnController.SpawnPowerupOnSegment(name, transform);
		activeItem.localPosition = new Vector3(0, 0, zLocal);
	}
	
	public void OnDespawned(){
	}
}
