/*
 * Plays a one-second explosion effect: a shrinking flash, explosion sprites that grow and fade,
 * fire sprites that grow and fade, and a smoke burst, after which the object destroys itself.
 * Awake caches the children and hides them. StartExplosion sets the starting scales and turns the
 * flash on. Update then runs a chain of flags in which each stage switches on the next when its
 * scale crosses a threshold. OnSpawned resets every flag, alpha and scale before restarting, and
 * OnDespawned stops the smoke and the update loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossTutorialExplosionController : MonoBehaviour {
	
	
	GameObject expFlash;
	GameObject expParts;
	GameObject exp1;
	tk2dSprite exp1Sprite;
	GameObject exp2;
	tk2dSprite exp2Sprite;
	GameObject fireParts;
	tk2dSprite[] fpSprites;
	ParticleSystem smokePs;
	
	private bool flashAnim = false;
	private bool expPartsAnim = false;
	private bool expPartsFadeAnim = false;
	private bool firePartsAnim = false;
	private bool firePartsFadeAnim = false;
	
	
	/// <summary>
	/// Minimum time between animation steps; every per-step increment below is applied once per
	/// step, not once per frame.
	/// </summary>
	private float updateStep = 0.03f;
	private float updateDelta = 0f;
	
	
	/// <summary>
	/// Opacities on a 0–255 scale, divided by 255 when written to sprite colors.
	/// </summary>
	private float expAlpha = 255f;
	private float fpAlpha = 255f;
	
	private bool psPlayed = false;
	
	/// <summary>
	/// Seconds since updating began; past 1 s the object destroys itself, whatever stage the
	/// animation has reached.
	/// </summary>
	private float lifeTime = 0f;
	
	private bool doUpdate = false;
	
	void Awake() {
		expFlash = GameUtils.FindChild(gameObject, "exp_flash");
		expParts = GameUtils.FindChild(gameObject, "exp_parts");
		exp1 = GameUtils.FindChild(expParts, "exp1");
		exp1Sprite = exp1.GetComponent<tk2dSprite>();
		exp2 = GameUtils.FindChild(expParts, "exp2");
		exp2Sprite = exp2.GetComponent<tk2dSprite>();
		fireParts = GameUtils.FindChild(gameObject, "fire_parts");
		// Collected while fire_parts is still active, because GetComponentsInChildren without
		// includeInactive skips inactive objects.
		fpSprites = fireParts.GetComponentsInChildren<tk2dSprite>();
		
		expFlash.SetActive(false);
		expParts.SetActive(false);
		fireParts.SetActive(false);
		
		smokePs = GameUtils.FindChild(gameObject, "smoke_ps").particleSystem;
	}
	
	// Use this for initialization
	void Start () {
	    OnSpawned();
		
		// StartExplosion runs once through OnSpawned and again after 0.5 s, which sets the flash
		// back to scale 6 and the parts back to 0.3.
		StartCoroutine(StartDelayed(0.5f));
	}
	
	private IEnumerator StartDelayed(float delay) {
		yield return new WaitForSeconds(delay);
		StartExplosion();
	}
	
	
	public void OnSpawned() {
		expFlash.SetActive(false);
		expParts.SetActive(false);
		fireParts.SetActive(false);
		
		
		flashAnim = false;
		expPartsAnim = false;
		expPartsFadeAnim = false;
		firePartsAnim = false;
		firePartsFadeAnim = false;
		
		updateDelta = 0f;
		
		psPlayed = false;
		
		expAlpha = 255f;
		fpAlpha = 255f;
		
		doUpdate = false;
		
		expFlash.transform.localScale = Vector3.one;
		expParts.transform.localScale = Vector3.one;
		
		exp1Sprite.color = Color.white;
		exp2Sprite.color = Color.white;
		
		fireParts.transform.localScale = Vector3.one;
		
		foreach(tk2dSprite s in fpSprites) {
			s.color = Color.white;
		}
		
		lifeTime = 0f;
		
		StartExplosion();
	}
	
	public void OnDespawned() {
		smokePs.Stop();
		
		doUpdate = false;
		
		Debug.Log("[EXPLOSION] OnDespawned INVOKED");
	}
	
	public void StartExplosion() {
		expFlash.transform.localScale = new Vector3(6f, 6f, 6f);
		expFlash.SetActive(true);
		
		expParts.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		expParts.SetActive(true);
		
		fireParts.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		fireParts.SetActive(true);
		
		flashAnim = true;
		
		doUpdate = true;
	}
	
	void Update() {
		if(!doUpdate) {
			return;
		}
		
		updateDelta += Time.deltaTime;
		
		// Resetting to zero instead of subtracting the step drops the excess time, so a slow frame
		// yields at most one step.
		if(updateDelta > updateStep) {
			updateDelta = 0f;
			
			if(flashAnim) {
				Vector3 curScale = expFlash.transform.localScale;
				// Flash scale goes 6, 4.5, 3, 1.5, 0. On the fourth step, 0 is at most 1, which
				// starts the explosion parts, the fire parts and the smoke (once). It is also
				// below 0.3, so the flash is hidden in that same step.
				float newScale = curScale.x - 1.5f;
				
				if(!expPartsAnim && newScale <= 1f) {
					expPartsAnim = true;
					firePartsAnim = true;
					if(!psPlayed) {
						psPlayed = true;
						smokePs.Play();
					}
				}
				
				if(newScale < 0.3) {
					newScale = 0f;
					expFlash.SetActive(false);
					flashAnim = false;
				}
				expFlash.transform.localScale = new Vector3(newScale, newScale, newScale);
			}
			
			if(expPartsAnim) {
				Vector3 curScale = expParts.transform.localScale;
				float newScale = curScale.x + 0.2f;
				
				// Explosion parts grow 0.2 per step from 0.3 and are clamped at 4.
				if(newScale > 4f) {
					newScale = 4f;
					expPartsAnim = false;
				}
				
				expParts.transform.localScale = new Vector3(newScale, newScale, newScale);
				
				// Fading starts once the scale passes 1.5, and the fade block below already
				// applies in that same step.
				if(!expPartsFadeAnim && newScale > 1.5f) {
					expPartsFadeAnim = true;
				}
			}
			
			if(expPartsFadeAnim) {
				// Alpha goes 255, 155, 55, then clamps to 0 on the third fade step.
				expAlpha -= 100f;
				if(expAlpha < 0f) {
					expAlpha = 0f;
					expPartsFadeAnim = false;
				}
				exp1Sprite.color = new Color(1f, 1f, 1f, expAlpha / 255f);
				exp2Sprite.color = new Color(1f, 1f, 1f, expAlpha / 255f);
			}
			
			
			if(firePartsAnim) {
				Vector3 curScale = fireParts.transform.localScale;
				
				// Fire parts grow 0.3 per step with no cap; growth stops only when their fade
				// ends.
				float newScale = curScale.x + 0.3f;
				
				fireParts.transform.localScale = new Vector3(newScale, newScale, newScale);
				
				if(!firePartsFadeAnim && newScale > 2.5f) {
					firePartsFadeAnim = true;
				}
			}
			
			if(firePartsFadeAnim) {
				// Alpha goes 255, 185, 115, 45, then 0 on the fourth step, which also ends fire
				// growth.
				fpAlpha -= 70f;
				if(fpAlpha < 0f) {
					fpAlpha = 0f;
					firePartsFadeAnim = false;
					firePartsAnim = false;
				}
				
				foreach(tk2dSprite s in fpSprites) {
					s.color = new Color(1f, 1f, 1f, fpAlpha / 255f);
				}
			}
		}
		
		// Counted every frame, outside the step throttle.
		lifeTime += Time.deltaTime;
		if(lifeTime > 1f) {
			doUpdate = false;
			lifeTime = 0f;
			
			Destroy(gameObject);
			Debug.Log("DESTROY EXPLOSION !!!!!!");
		}
	}
	
}
