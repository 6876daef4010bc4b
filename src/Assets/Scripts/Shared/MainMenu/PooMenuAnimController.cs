/*
 * Plays the falling poo flush animation, either in the menu (displayType 0) or in gameplay
 * (displayType 1). Flush drops the poo from a fixed start point and shrinks it from scale 25 to 1.
 * FlushTimer then starts the particles and calls back the owning controller on a fixed schedule.
 * For any other displayType, no controller is looked up and no position is set, so the flush only
 * plays particles.
 */
using System.Collections;
using UnityEngine;
public class PooMenuAnimController : MonoBehaviour
{
	public int displayType;
	private UnityEngine.ParticleSystem ps;
	private GameObject poo;
	private MainMenuController mainMenuController;
	private GameController gameController;
	private void Awake()
	{
		if (this.displayType == 0)
		{
			this.mainMenuController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>();
			// Only the controller that matches displayType is looked up. The other reference stays
			// null.
			base.transform.localPosition = new Vector3(-27f, 900f, -10f);
		}
		else if (this.displayType == 1)
		{
			this.gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
			base.transform.localPosition = new Vector3(0f, 1000f, 100f);
		}
		this.poo = GameUtils.FindChild(base.gameObject, "poo");
		this.ps = GameUtils.FindChild(base.gameObject, "flush_ps").GetComponent<UnityEngine.ParticleSystem>();
	}
	public void Hide()
	{
		this.poo.SetActive(false);
	}
	public void Flush()
	{
		// The start position is reset on every call so the flush can be replayed. Menu: from y 900
		// to -280. Gameplay: from y 1000 to -200.
		float destY = 0f;
		if (this.displayType == 0)
		{
			base.transform.localPosition = new Vector3(-27f, 900f, -10f);
			destY = -280f;
		}
		else if (this.displayType == 1)
		{
			base.transform.localPosition = new Vector3(0f, 1000f, 100f);
			destY = -200f;
		}
		base.transform.localScale = new Vector3(25f, 25f, 25f);
		this.poo.SetActive(true);
		// The move takes 0.6s and calls Flushed to hide the poo. The scale tween runs a little
		// longer, 0.7s.
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"y",
			destY,
			"time",
			0.6f,
			"easetype",
			iTween.EaseType.easeOutQuint,
			"islocal",
			true,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"Flushed",
			"space",
			Space.Self
		}));
		iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
		{
			"x",
			1,
			"y",
			1,
			"z",
			1,
			"time",
			0.7f,
			"easetype",
			iTween.EaseType.easeOutQuint,
			"islocal",
			true,
			"space",
			Space.Self
		}));
		base.StartCoroutine(this.FlushTimer());
	}
	private IEnumerator FlushTimer()
	{
		// In the menu, particles start at 0.3s, the shake comes at 0.6s and
		// MainMenuController.Played at 1.5s. In gameplay, the shake comes at 0.6s and
		// PooAnimPlayed at 0.8s.
		yield return new WaitForSeconds(0.3f);
		this.ps.Play();
		if (this.displayType == 0)
		{
			yield return new WaitForSeconds(0.3f);
			this.mainMenuController.ShakeToilet();
			yield return new WaitForSeconds(0.9f);
			this.mainMenuController.Played();
		}
		else if (this.displayType == 1)
		{
			yield return new WaitForSeconds(0.3f);
			this.gameController.ShakeItems(false);
			yield return new WaitForSeconds(0.2f);
			this.gameController.PooAnimPlayed();
		}
		yield break;
	}
	public void Flushed()
	{
		this.poo.SetActive(false);
	}
	private void Update()
	{
	}
}
