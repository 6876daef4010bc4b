/*
 * Animates a pooled HUD notification according to notifyEffect, which subclasses set before
 * calling Show. GO_IN starts it two thirds of the screen width across, slides it to x 0 after
 * inDelay, waits stayDelay, slides it out to minus one and a half widths and then calls
 * DestroyItem. SCALE_UP starts it at a random spot at zero scale, grows it to 1 after inDelay,
 * waits stayDelay and calls DestroyItem. Each step is chained through iTween oncomplete names, so
 * renaming those methods breaks the chain.
 */
using UnityEngine;
using System.Collections;

public class AbstractNotifyController : LightPoolableController
{
	public float stayDelay = 1f;
	public float scaleUpTime = 0.7f;
	public float goInTime = 0.7f;
	public float goOutTime = 0.4f;

	protected NotifyEffect notifyEffect;
	protected float inDelay = 0;
	protected SpawnController spawnController;

	public void Awake()
	{
		// Sets the pool used by the LightPoolableController base; subclasses call this from their
		// own Awake.
		PoolName = SpawnParams.INGAME_ITEMS_POOL_NAME;
	}

	public void Show()
	{
		if (notifyEffect == NotifyEffect.GO_IN) {
			transform.localPosition = new Vector3(GScreen.width*2/3, Random.Range(0, GScreen.height/3), SpawnParams.Z_HUD);
			GoIn ();
		}
		else if (notifyEffect == NotifyEffect.SCALE_UP) {
			transform.localPosition = new Vector3(Random.Range(-GScreen.width/5, GScreen.width/5), Random.Range(0, GScreen.height/3), SpawnParams.Z_HUD);
			transform.localScale = Vector3.zero;
			ScaleUp ();
		}
	}

	/// <summary>
	/// GoIn animation
	/// </summary>
	private void GoIn()
	{
		iTween.MoveTo (gameObject, iTween.Hash (
			"x", 0, 
			"delay", inDelay, 
			"time", goInTime, 
			"easetype", iTween.EaseType.easeOutQuint, 
			"islocal", true, 
			"oncomplete", "GoInDone", 
			"space", Space.Self
		));
	}

	private void GoInDone()
	{
		StartCoroutine (NotifyTimer1 ());
	}

	private IEnumerator NotifyTimer1()
	{
		yield return new WaitForSeconds (stayDelay);		
		GoOut ();
	}

	/// <summary>
	/// GoOut animation
	/// </summary>
	private void GoOut()
	{
		iTween.MoveTo (gameObject, iTween.Hash (
			"x", -GScreen.width*3/2, 
			"time", goOutTime, 
			"easetype", iTween.EaseType.easeOutCirc, 
			"islocal", true, 
			"oncomplete", "GoOutDone", 
			"space", Space.Self
		));
	}

	private void GoOutDone()
	{
		DestroyItem ();
	}

	/// <summary>
	/// ScaleUp animation
	/// </summary>
	private void ScaleUp()
	{
		iTween.ScaleTo (gameObject, iTween.Hash (
			"x", 1, 
			"y", 1, 
			"z", 1, 
			"delay", inDelay, 
			"time", scaleUpTime, 
			"easetype", iTween.EaseType.easeOutBack, 
			"islocal", true, 
			"oncomplete", "ScaleUpDone", 
			"space", Space.Self
		));
	}

	private void ScaleUpDone()
	{
		StartCoroutine (NotifyTimer2 ());
	}
	
	private IEnumerator NotifyTimer2()
	{
		yield return new WaitForSeconds (stayDelay);		
		DestroyItem ();
	}

	void Update ()
	{
	
	}
}
