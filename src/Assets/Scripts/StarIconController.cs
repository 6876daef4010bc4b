/*
 * Animates one star award. The jar punches in and fires star particles, then star_value drops from
 * 800 units above into its resting place with a bounce, and the whole icon shakes. Show starts the
 * sequence, and the iTween callbacks PunchDone and PooOnPlace drive the later steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StarIconController : MonoBehaviour {
	
	public int starNum;
	
	private GameObject poo;
	private GameObject jar;
	
	private Vector3 pooLocalPos;
	
	private ParticleSystem starsPs;
	
	void Awake() {
		poo = GameUtils.FindChild(gameObject, "star_value");
		jar = GameUtils.FindChild(gameObject, "star_jar");
		starsPs = GameUtils.FindChild(gameObject, "stars_ps").particleSystem;
		
		// The resting position is saved before anything moves, so every drop lands on the same y.
		pooLocalPos = poo.transform.localPosition;
		
		poo.SetActive(false);
		jar.SetActive(false);
	}
	
	public void Show() {
		jar.SetActive(true);
		PunchIcon(jar);
		
		StartCoroutine(ShowJarPooTimer());
	}
	
	private IEnumerator ShowJarPooTimer() {
		yield return new WaitForSeconds(0.1f);
		
		ShowJarPoo();
	}

	private void ShowJarPoo() {
		poo.SetActive(true);
		
		// Raised from its current y; the MoveTo below brings it back to the saved y in 0.3 s.
		poo.transform.localPosition = new Vector3(poo.transform.localPosition.x, poo.transform.localPosition.y + 800f, poo.transform.localPosition.z);
		
		iTween.MoveTo(poo, iTween.Hash("y", pooLocalPos.y,
			                           "time", 0.3f, "easetype", iTween.EaseType.easeOutBounce, 
			                           "islocal", true, 
			                           "oncomplete", "PooOnPlace", 
			                           "space", Space.Self, 
				                       "oncompletetarget", gameObject
			                           ));
	}
	
	private void PooOnPlace() {
		ShakeStar();
	}
	
	
	private void PunchIcon(GameObject go) {
		iTween.PunchScale(go, iTween.Hash("x", 1.2f, "y", 1.2f, "z", 1.2f, 
			"time", 0.4f, "easetype", iTween.EaseType.punch, 
			"islocal", true, "ignoretimescale", true, 
			"space", Space.Self,
			"oncomplete", "PunchDone", 
		    "oncompletetarget", gameObject
		));
	}
	
	private void PunchDone() {
		starsPs.Play();
	}
	
	public void ShakeStar() {
		iTween.ShakePosition(gameObject, iTween.Hash(
			"x", 20.0f, "y", 20.0f, "z", 0.0f,
			"time", 0.3f
		));
	}
}
