/*
 * Moves a pooled dark wave down at WATER_DARK_WAVE_SPEED, but only during gameplay on the game
 * screen. When its local y reaches -1000, it spawns the next wave and returns itself to the pool.
 */
using UnityEngine;

public class WaterDarkWaveController : LightPoolableController {

	void Awake(){
		PoolName = SpawnParams.SEGMENTS_POOL_NAME;
		spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();
		doUpdate = true;
	}
	
	public void OnSpawned() {
		doUpdate = true;
	}
	
	SpawnController spawnController;
	bool doUpdate = false;
	
	void Update () {
		if (!doUpdate) return;
		if (GameState.SCREEN != GameState.GameScreen.GAME) return;
		if (GameState.CURRENT_STATE != GameState.State.GAME_PLAY) return;
		float yLocal = this.transform.localPosition.y;
		this.transform.Translate( Vector3.down * Time.deltaTime * GameState.WATER_DARK_WAVE_SPEED, Space.World);
		// yLocal was read before this frame's move, so the check lags the movement by one frame.
		if (yLocal <= -1000) {
			doUpdate = false;
			TriggerNextDarkWave();
			DestroyItem();
		}
	}
	
	private void TriggerNextDarkWave() {
		spawnController.SpawnNextWaterDarkWave();
	}

}
