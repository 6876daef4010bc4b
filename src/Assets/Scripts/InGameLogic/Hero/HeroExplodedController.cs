/*
 * Keeps the exploded piece hidden at zero scale, then, 0.15 s after Start, activates it and calls
 * Show.
 */
using UnityEngine;
using System.Collections;

public class HeroExplodedController : MonoBehaviour {

	GameObject pooExp1;

	HeroExplodedPooController heroExplodedPooController;

	void Awake(){
		pooExp1 = GameUtils.FindChild(this.gameObject, "poo_exp1");

		heroExplodedPooController = pooExp1.GetComponent<HeroExplodedPooController>();

		heroExplodedPooController.ScaleDown();

		pooExp1.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(SpreadParts());
	}

	public IEnumerator SpreadParts(){
		yield return new WaitForSeconds(0.15f);

		// Activating the piece before Show lets its Start, which records its resting y, run before
		// its first Update.
		pooExp1.SetActive(true);

		heroExplodedPooController.Show();
	}

}
