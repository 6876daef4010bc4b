/*
 * Scrolls a pooled track segment down at the hero's vertical speed and sends one-shot
 * notifications to the GameController as it passes screen thresholds. Each marker set through a
 * property (Last, BeforeChase, AfterChase, BeforeBoss, AfterBoss) is paired with a report flag, so
 * its event fires at most once per spawn. OnSpawned clears the report flags and OnDespawned clears
 * the markers. AdjustPosition defers re-anchoring above another segment until the next LateUpdate.
 */
using UnityEngine;

public class SegmentController : PoolableItemController {
	
	private SegmentComposer trackComposer;

	public int segmentType;
	private bool reportZoom = false;
	
	private bool _last = false;
	private bool reportLast = false;
	public bool Last{
		get { return _last; }
		set { _last = value; }
	}

	private bool _beforeChase = false;
	private bool reportBeforeChase = false;
	public bool BeforeChase{
		get { return _beforeChase; }
		set { _beforeChase = value; }
	}

	private bool _afterChase = false;
	private bool reportAfterChase = false;
	public bool AfterChase{
		get { return _afterChase; }
		set { _afterChase = value; }
	}

	private bool _beforeBoss = false;
	private bool reportBeforeBoss = false;
	public bool BeforeBoss{
		get { return _beforeBoss; }
		set { _beforeBoss = value; }
	}

	private bool _afterBoss = false;
	private bool reportAfterBoss = false;
	public bool AfterBoss{
		get { return _afterBoss; }
		set { _afterBoss = value; }
	}

	void Awake(){
		base.Awake();
		PoolName = SpawnParams.SEGMENTS_POOL_NAME;
		trackComposer = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SegmentComposer>();
	}

	public void OnSpawned() {
		reportZoom = false;

		reportLast = false;

		reportBeforeChase = false;

		reportAfterChase = false;

		reportBeforeBoss = false;

		reportAfterBoss = false;
	}
	
	public void OnDespawned() {
		_last = false;
		_beforeChase = false;
		_afterChase = false;
		_beforeBoss = false;
		_afterBoss = false;
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.Translate( Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y, Space.World);
		float yLocal = this.transform.localPosition.y;
		float yAbs = this.transform.position.y;
		//segment cleanup
		if (yLocal <= -SegmentComposer.SEGMENT_H-GScreen.height) {			
			trackComposer.TriggerDestroyLastSegment(this.transform);
			DestroyItem();
		}
		// The camera zoom switches to this segment's type when its world y first reaches the
		// screen height or below.
		if (!reportZoom && yAbs <= GScreen.height){
			reportZoom = true;
			gameController.ChangeCameraZoom(segmentType);
		}
		// Last is reported only after the segment has moved one whole segment height below the
		// hero's y.
		if (!reportLast && _last == true && yAbs < GameState.HERO_Y_POS - SegmentComposer.SEGMENT_H){
			reportLast = true;
			gameController.LastSegmentDone();
		}
		// The chase and boss markers report once the segment's world y goes below zero.
		if (!reportBeforeChase && _beforeChase == true && yAbs < 0){
			reportBeforeChase = true;
			gameController.BeforeChase();
		}
		if (!reportAfterChase && _afterChase == true && yAbs < 0){
			reportAfterChase = true;
			gameController.AfterChase();
		}
		if (!reportBeforeBoss && _beforeBoss == true && yAbs < 0){
			reportBeforeBoss = true;
			gameController.BeforeBoss();
		}
		if (!reportAfterBoss && _afterBoss == true && yAbs < 0){
			reportAfterBoss = true;
			gameController.AfterBoss();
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
			// Runs in LateUpdate, after every Update has moved t this frame, so the gap to t is
			// exact. The segment is placed one segment height minus one tile above t, and
			// SEGMENT_DECREMENT_STEP lower in z. For example, t at y 0 with SEGMENT_H 1024 and
			// TILE_H 64 gives y 960.
			transform.localPosition = new Vector3(-SegmentComposer.TRACK_OFFSET_X - GScreen.width/2, parentTransform.localPosition.y
												  + SegmentComposer.SEGMENT_H - SegmentComposer.TILE_H, parentTransform.localPosition.z - SegmentComposer.SEGMENT_DECREMENT_STEP);
		}
	}

}
