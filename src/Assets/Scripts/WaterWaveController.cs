/*
 * Pooled wave sprite that rises from below the screen at a speed picked once in Awake, between
 * half and all of the hero's vertical speed. It returns to the pool once it is one and a half
 * sprite heights above the screen height.
 */
using UnityEngine;

public class WaterWaveController : PoolableItemController {

	float spriteHeight;

	float waveSpeed;
	
	void Awake(){
		base.Awake();
		PoolName = SpawnParams.SEGMENTS_POOL_NAME;
		spriteHeight = GetComponent<tk2dBaseSprite>().GetBounds().size.y;
		waveSpeed = Random.Range(GameState.HERO_SPEED_Y*1/2, GameState.HERO_SPEED_Y);
	}
	
	public void OnSpawned() {
		// Each spawn re-rolls x across the screen width and a uniform scale between 0.5 and 1.
		transform.localPosition = new Vector3(Random.Range(-GScreen.width/2, GScreen.width/2), -spriteHeight*3/2 - GScreen.height/2, SpawnParams.Z_WATER_SEGMENTS-5);
		float scaleFactor = Random.Range(0.5f, 1f);
		transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.Translate( Vector3.up * Time.deltaTime * waveSpeed, Space.World);
		float yLocal = this.transform.localPosition.y;
		//segment cleanup
		if (yLocal > (GScreen.height + spriteHeight*3/2)) {
			DestroyItem();
		}
	}
}
