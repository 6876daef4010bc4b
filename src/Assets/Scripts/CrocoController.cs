/*
 * Animates a pooled crocodile obstacle through three visual states, shown one at a time by
 * SetState. While idle, it blinks at a random interval and, the first time it drops below the
 * hero's y, turns once toward the hero. Bite faces it toward the hero and switches Update to the
 * eating sequence: state 2, then state 3 after 0.1 s, after which Update stops and the hero is
 * hidden through the GameController. OnSpawned resets all of this and, after 0.1 s, faces the
 * pivot by screen half.
 */
using UnityEngine;
using System.Collections;

public class CrocoController : LightPoolableController {
	
	public int predatorType;

	int state;

	void Awake(){
		_poolName = SpawnParams.OBSTACLES_POOL_NAME;
		pivot = GameUtils.FindChild(this.gameObject, "pivot");
		waterCircles = GameUtils.FindChild(pivot, "water_circles");
		state01 = GameUtils.FindChild(this.gameObject, "state_01");
		eyelids = GameUtils.FindChild(state01, "eyelids");
		state02 = GameUtils.FindChild(this.gameObject, "state_02");
		state03 = GameUtils.FindChild(this.gameObject, "state_03");
		colliderController = GameUtils.FindChild(this.gameObject, "obstacle_collider").GetComponent<ObstacleColliderController>();
		colliderController.collisionWithHero = HeroCollided;
	}

	GameObject pivot, waterCircles, state01, state02, state03;
	GameObject eyelids;
	ObstacleColliderController colliderController;

	
	bool heroAttacked = false;
	float eyelidDelta = 0f;
	float eyeOpenedDelta = 0f;
	float eyelidInterval = 0.5f;

	public void OnSpawned() {
		heroAttacked = false;
		eyelidDelta = 0f;
		eyeOpenedDelta = 0f;
		// Each spawn rolls its own blink interval between 0.5 and 1 second.
		eyelidInterval = Random.Range(0.5f, 1f);
		doUpdate = true;
		eyelids.renderer.enabled = false;
		doTurnToHero = false;
		doBite = false;
		doBiteDelta = 0f;
		SetState(1);
		StartCoroutine(SetAngle());
	}
	
	IEnumerator SetAngle(){
		yield return new WaitForSeconds(0.1f);
		if (this.transform.position.x > GScreen.width/2) {
			TurnLeft();
		}
		else {
			TurnRight();
		}
	}

	void TurnLeft() {
		pivot.transform.localEulerAngles = new Vector3(0, 180, 0);
		waterCircles.transform.localPosition = new Vector3(waterCircles.transform.localPosition.x, waterCircles.transform.localPosition.y, -2);
	}
	
	public void TurnRight() {
		pivot.transform.localEulerAngles = Vector3.zero;
		waterCircles.transform.localPosition = new Vector3(waterCircles.transform.localPosition.x, waterCircles.transform.localPosition.y, 2);
	}
	
	public void OnDespawned(){

	}

	/// <summary>
	/// All three are deactivated first, so for values 1 to 3 exactly one state is active; any other
	/// value leaves all three hidden.
	/// </summary>
	public void SetState(int s) {
		state = s;
		state01.SetActive(false);
		state02.SetActive(false);
		state03.SetActive(false);
		if (state == 1) state01.SetActive(true);
		else if (state == 2) state02.SetActive(true);
		else if (state == 3) state03.SetActive(true);
	}

	bool doUpdate = true;
	bool doTurnToHero = false;
	bool doBite = false;
	float doBiteDelta = 0f;

	void Update () {
		if (!doUpdate) return;
		float yPos = this.transform.position.y;
		float xPos = this.transform.position.x;
		eyelidDelta += Time.deltaTime;
		if (!heroAttacked) {
			// Blink cycle: once eyelidInterval has passed, the eyelids show until eyeOpenedDelta
			// exceeds 0.2 s. Both timers then restart.
			if (eyelidDelta > eyelidInterval) {
				eyelids.renderer.enabled = true;
				eyeOpenedDelta += Time.deltaTime;
				if (eyeOpenedDelta > 0.2f){
					eyeOpenedDelta = 0f;
					eyelids.renderer.enabled = false;
					eyelidDelta = 0f;
				}
			}
			if (!doTurnToHero && yPos < GameState.HERO_Y_POS){
				doTurnToHero = true;
				if (xPos < GameState.HERO_X_POS) {
					TurnRight();
				}
				else {
					TurnLeft();
				}
			}
		}
		//eat hero animation
		else {
			// During the hero's revive immortality the attack is dropped and the crocodile goes
			// back to idle. The early return also skips this frame's out-of-bottom check.
			if (GameState.HERO_REVIVE_IMMORTAL) {
				heroAttacked = false;
				return;
			}
			if (!doBite){
				doBite = true;
				SetState(2);
			}
			doBiteDelta += Time.deltaTime;
			// doBiteDelta is not reset here. Clearing doUpdate ends all later Updates, so HideHero
			// runs once per spawn.
			if (doBiteDelta > 0.1f){
				SetState(3);
				doUpdate = false;
				GameController gc = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
				gc.HideHero();
			}
		}
		checkInterval += Time.deltaTime;
		if (checkInterval > 0.3f){
			checkInterval = 0f;
			if (IsOutOfBottom()){
				// doUpdate is cleared before returning to the pool, so no further Update logic
				// runs on this instance until OnSpawned.
				doUpdate = false;
				DestroyItem();
			}
		}
	}

	public void HeroCollided() {
		
	}

	public void Bite() {
		// When the x values are equal, the current facing is kept.
		if (this.transform.position.x > GameState.HERO_X_POS) {
			TurnLeft();
		}
		else if (this.transform.position.x < GameState.HERO_X_POS) {
			TurnRight();
		}
		heroAttacked = true;
	}
}
