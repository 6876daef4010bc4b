/*
 * Drives the level progress bar. Awake finds the marker, the clipped progress line, five belt
 * images and the particles, and Start shows the belt for the hero's upgrade level. SetUpTrackLine
 * sets the track length from the segment count. Update then places the marker and clips the line,
 * every 0.05 s, by the fraction of that length covered.
 */
using UnityEngine;
using System.Collections;

public class TrackLineController : MonoBehaviour {

	GameObject miniPoo;
	Transform miniPooTransform;
	tk2dClippedSprite progressLine;

	private float startY = -240;
	private float stopY = 240;

	private float barDistance;
	private float realDistance;

	private GameObject[] belts;

	ParticleSystem linePs;

	float updateDelta;

	void Awake () {
		miniPoo = GameUtils.FindChild(this.gameObject, "mini_poo");
		miniPooTransform = miniPoo.transform;
		// The bar runs from y -240 to 240, so it is 480 units long.
		barDistance = Mathf.Abs(startY) + Mathf.Abs(stopY);

		//HERE GET PROGRESS LINE
		progressLine = GameUtils.FindChild(this.gameObject, "progress_line").GetComponent<tk2dClippedSprite>();

		belts = new GameObject[5];
		belts[0] = GameUtils.FindChild(this.gameObject, "belt_01");
		belts[1] = GameUtils.FindChild(this.gameObject, "belt_02");
		belts[2] = GameUtils.FindChild(this.gameObject, "belt_03");
		belts[3] = GameUtils.FindChild(this.gameObject, "belt_04");
		belts[4] = GameUtils.FindChild(this.gameObject, "belt_05");

		linePs = GameUtils.FindChild(this.gameObject, "track_stars_ps").particleSystem;
		linePs.gameObject.SetActive(false);
	}

	void Start () {
		SetBelts();
	}

	private void SetBelts(){
		for(int i = 0; i < 5; i++){
			// Only the belt whose number equals HERO_UPGRADE_LEVEL stays on; a level outside 1 to
			// 5 leaves all of them off.
			if(GameParams.HERO_UPGRADE_LEVEL == (i+1)){
				belts[i].SetActive(true);
			}else{
				belts[i].SetActive(false);
			}
		}
	}

	public void SetUpTrackLine () {
		// The last segment counts only a third of its height, so 4 segments give 3 full heights
		// plus a third.
		realDistance = (GameState.CURRENT_SEGMENTS_NUM - 1) * SegmentComposer.SEGMENT_H_REAL + SegmentComposer.SEGMENT_H_REAL/3;

		Debug.Log("[SetUpTrackLine] CURRENT_SEGMENTS_NUM -> " + GameState.CURRENT_SEGMENTS_NUM);
		Debug.Log("[SetUpTrackLine] SEGMENT_H -> " + SegmentComposer.SEGMENT_H);
		Debug.Log("[SetUpTrackLine] REAL_DISTANCE -> " + realDistance);
		Debug.Log("[SetUpTrackLine] BAR_DISTANCE -> " + barDistance);
	}

	void Update () {
		updateDelta += Time.deltaTime;
		if(updateDelta > 0.05f){
			// Returns early while realDistance is still zero or once the track is covered; the
			// timer is not reset then, so the next frame checks again.
			if(GameState.CURRENT_DISTANCE >= realDistance)
				return;

			updateDelta = 0f;

			// For example, realDistance 1000 and distance 250 give 120 units, which puts the
			// marker at -120 and clips the line to a quarter of its height.
			float disVal = barDistance * GameState.CURRENT_DISTANCE / realDistance;

			//UPDATE AND TURN ON
			miniPooTransform.localPosition = new Vector3(miniPooTransform.localPosition.x, startY + disVal, miniPooTransform.localPosition.z);

			//GET CLIP...
			progressLine.ClipRect = new Rect (0, 0, 1, GameState.CURRENT_DISTANCE / realDistance);
		}
	}

	public void ShowParticles(){
		StartCoroutine(ShowParticlesTimer());
	}

	/// <summary>
	/// Plays the particles four times, 0.5 s apart.
	/// </summary>
	private IEnumerator ShowParticlesTimer(){
		linePs.gameObject.SetActive(true);
		linePs.Play();
		yield return new WaitForSeconds(0.5f);
		linePs.Play();
		yield return new WaitForSeconds(0.5f);
		linePs.Play();
		yield return new WaitForSeconds(0.5f);
		linePs.Play();
	}
}
