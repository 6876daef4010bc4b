/*
 * Plays a pooled explosion effect in overlapping stages: a flash shrinks from scale 10, then
 * explosion sprites grow and fade, and fire sprites grow, spin and fade while a smoke particle
 * system plays. OnSpawned resets every flag, scale and color to the idle values Awake set, then
 * calls StartExplosion, which sets the starting scales and enables Update. Update advances the
 * stages in discrete ticks, and each stage's flags switch on the next ones. The object returns to
 * its pool after 1.5 seconds whether or not every stage has finished.
 */
using UnityEngine;
using System.Collections;

public class EnemyBossExplosionController : LightPoolableController {

	private GameObject expFlash;
	private GameObject expParts;
	private GameObject exp1;
	private tk2dSprite exp1Sprite;
	private GameObject exp2;
	private tk2dSprite exp2Sprite;
	private GameObject fireParts;
	private tk2dSprite[] fpSprites;
	private ParticleSystem smokePs;

	private bool flashAnim;
	private bool expPartsAnim;
	private bool expPartsFadeAnim;
	private bool firePartsAnim;
	private bool firePartsFadeAnim;

	/// <summary>
	/// Time gathered toward the next animation tick. A tick fires once this exceeds updateStep and
	/// then restarts from zero, dropping the remainder, so at most one tick runs per frame.
	/// </summary>
	private float updateDelta;
	private float updateStep = 0.03f;
	private bool psPlayed;

	/// <summary>
	/// Alpha on a 0 to 255 scale, divided by 255 when written to the sprite colors.
	/// </summary>
	private float expAlpha = 255;
	private float fpAlpha = 255;

	private float lifeTime;
	/// <summary>
	/// Gates Update; false from spawn until StartExplosion, and again after the lifetime despawn.
	/// </summary>
	private bool doUpdate;

	#region Monobehaviour
	private void Awake(){
		PoolName = SpawnParams.OBSTACLES_POOL_NAME;
		
		expFlash = GameUtils.FindChild(gameObject, "exp_flash");
		expParts = GameUtils.FindChild(gameObject, "exp_parts");
		
		exp1 = GameUtils.FindChild(expParts, "exp1");
		exp1Sprite = exp1.GetComponent<tk2dSprite>();
		exp2 = GameUtils.FindChild(expParts, "exp2");
		exp2Sprite = exp2.GetComponent<tk2dSprite>();
		
		fireParts = GameUtils.FindChild(gameObject, "fire_parts");
		fpSprites = fireParts.GetComponentsInChildren<tk2dSprite>();

		expFlash.SetActive(false);
		expParts.SetActive(false);
		fireParts.SetActive(false);

		smokePs = GameUtils.FindChild(gameObject, "smoke_ps").particleSystem;
	}
	
	private void Start () {

	}
	
	IEnumerator StartDelayed(float delay){
		yield return new WaitForSeconds(delay);

		StartExplosion();
	}
	
	public void OnSpawned(){
		expFlash.SetActive(false);
		expParts.SetActive(false);
		fireParts.SetActive(false);
		flashAnim = false;
		expPartsAnim = false;
		expPartsFadeAnim = false;
		firePartsAnim = false;
		firePartsFadeAnim = false;
		updateDelta = 0;
		psPlayed = false;
		expAlpha = 255;
		fpAlpha = 255;
		doUpdate = false;
		
		expFlash.transform.localScale = Vector3.one;
		expParts.transform.localScale = Vector3.one;
		exp1Sprite.color = Color.white;
		exp2Sprite.color = Color.white;
		fireParts.transform.localScale = Vector3.one;
		foreach(tk2dSprite fps in fpSprites)
			fps.color = Color.white;

		lifeTime = 0;

		StartExplosion();
	}
	
	public void OnDespawned(){
		smokePs.Stop();
	}
	#endregion
	
	public void StartExplosion(){
		expFlash.transform.localScale = new Vector3(10, 10, 10);
		expFlash.SetActive(true);
		expParts.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		expParts.SetActive(true);
		fireParts.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		fireParts.SetActive(true);

		flashAnim = true;
		doUpdate = true;
	}

	void Update () {
		if(!doUpdate)
			return;

		updateDelta += Time.deltaTime;

		if(updateDelta > updateStep)
		{
			updateDelta = 0;

			if(flashAnim)
			{
				Vector3 scale = expFlash.transform.localScale;
				float targetScale = scale.x-2f;
				// Flash scale goes 10, 8, 6, 4, 2, so on the fifth tick the target is 0. That
				// single tick starts the explosion and fire stages, plays the smoke once, and,
				// being below 0.3, hides the flash.
				if(!expPartsAnim && targetScale <= 1)
				{
					expPartsAnim = true;
					firePartsAnim = true;
					if(!psPlayed)
					{
						psPlayed = true;
						smokePs.Play();
					}
				}

				if(targetScale < 0.3)
				{
					targetScale = 0;
					expFlash.SetActive(false);
					flashAnim = false;

				}
				expFlash.transform.localScale = new Vector3(targetScale, targetScale, targetScale);
			}
			if(expPartsAnim)
			{
				Vector3 scale = expParts.transform.localScale;
				// Starting from 0.3, the scale passes 3 on the fourteenth tick, which starts the
				// fade, and is clamped to 4 on the nineteenth.
				float targetScale = scale.x+0.2f;
				if(targetScale > 4)
				{
					targetScale = 4;
					expPartsAnim = false;
				}
				expParts.transform.localScale = new Vector3(targetScale, targetScale, targetScale);

				if(!expPartsFadeAnim && targetScale > 3)
				{
					expPartsFadeAnim = true;
				}
			}
			if(expPartsFadeAnim)
			{
				// 255, 155, 55, then clamped at 0: the explosion sprites vanish in three ticks.
				expAlpha -= 100;
				if(expAlpha < 0)
				{
					expAlpha = 0;
					expPartsFadeAnim = false;
				}
				exp1Sprite.color = new Color(1, 1, 1, expAlpha/255);
				exp2Sprite.color = new Color(1, 1, 1, expAlpha/255);
			}
			if(firePartsAnim)
			{
				Vector3 scale = fireParts.transform.localScale;
				float targetScale = scale.x+0.25f;
				fireParts.transform.localScale = new Vector3(targetScale, targetScale, targetScale);

				if(!firePartsFadeAnim && targetScale > 5.5f)
				{
					firePartsFadeAnim = true;
				}

				foreach(tk2dSprite fps in fpSprites)
				{
					// Spin uses the frame's deltaTime rather than the tick length, so each tick
					// turns by one frame's worth.
					fps.gameObject.transform.Rotate(Vector3.forward, 1000* Time.deltaTime);
				}
			}
			if(firePartsFadeAnim)
			{
				// 255 drops by 70 to 0 in four ticks; reaching 0 also ends the fire growth and
				// spin.
				fpAlpha -= 70;
				if(fpAlpha < 0)
				{
					fpAlpha = 0;
					firePartsFadeAnim = false;
					firePartsAnim = false;
				}
				foreach(tk2dSprite fps in fpSprites)
				{
					fps.color = new Color(1, 1, 1, fpAlpha/255);
				}
			}
		}



		// Counts every frame, outside the tick gate, so the 1.5 second lifetime holds regardless
		// of updateStep.
		lifeTime += Time.deltaTime;
		if(lifeTime > 1.5f)
		{
			doUpdate = false;
			lifeTime = 0;
			DestroyItem();
		}
	}
}
