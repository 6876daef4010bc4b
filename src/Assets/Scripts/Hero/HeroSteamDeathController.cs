/*
 * Plays a steam death. Steam resets the state, then Update works in 0.05 s ticks. It blinks the
 * skeleton sprite white and black for about 0.25 s, then swaps to the clipped image and starts the
 * steam particles. After that it cuts the clip height by 0.1 per tick until it reaches zero, which
 * ends the animation.
 */
using UnityEngine;

public class HeroSteamDeathController : MonoBehaviour {

	private GameObject img1;
	tk2dClippedSprite clippedSprite1;
	private GameObject img2;
	tk2dSprite sprite2;
	ParticleSystem steamPs;

	float updateDelta;
	bool doAnimate;
	bool doBlink;
	float blinkTime;
	bool doClip;
	float clippedH = 1.0f;
	bool blinkVal = true;

	void Awake(){
		img1 = GameUtils.FindChild (this.gameObject, "img");
		clippedSprite1 = img1.GetComponent<tk2dClippedSprite> ();

		img2 = GameUtils.FindChild (this.gameObject, "skeleton");
		sprite2 = img2.GetComponent<tk2dSprite> ();

		img1.SetActive (false);
		img2.SetActive (true);

		steamPs = GameUtils.FindChild (this.gameObject, "steam_ps").particleSystem;
	}

	public void Steam(){
		img1.SetActive (false);
		img2.SetActive (true);

		updateDelta = 0f;

		doBlink = true;
		blinkTime = 0f;
		blinkVal = true;

		doClip = false;
		clippedH = 1.0f;
		clippedSprite1.ClipRect = new Rect(0f, 0f, 1, 1);

		doAnimate = true;
	}

	void Update () {
		

		if(!doAnimate)
			return;

		updateDelta += Time.deltaTime;
		// blinkTime grows every frame, not once per tick, so the swap happens on the first tick
		// after 0.25 s of frames.
		blinkTime += Time.deltaTime;

		if(updateDelta > 0.05f){
			updateDelta = 0f;

			if(doBlink){
				sprite2.color = blinkVal ? Color.white : Color.black;

				blinkVal = !blinkVal;
			}

			if(doBlink && blinkTime > 0.25f){
				img1.SetActive (true);
				img2.SetActive (false);
				doBlink = false;
				doClip = true;

				steamPs.Play ();
			}

			if(doClip){
				clippedH -= 0.1f;
				clippedSprite1.ClipRect = new Rect(0f, 0f, 1f, clippedH);
				if(clippedH <= 0f)
					doAnimate = false;
			}
		}

	}

}
