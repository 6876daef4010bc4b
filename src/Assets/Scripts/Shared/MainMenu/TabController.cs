/*
 * Slides the upgrades tab between closed (x 150) and open (x -120). It shows the total upgrade
 * counter when closed and the poo and powerup counters when open. The closed flag flips only in
 * Clicked, when the tween ends, so closed still shows the old state while the tab is moving. Its
 * buttons send the menu to either upgrade panel.
 */
using UnityEngine;
public class TabController : MonoBehaviour
{
	public bool closed = true;
	private bool moving;
	private tk2dSprite arrowIco;
	private MainMenuController mainMenuController;
	private UpgradeCounterController totalUpgradeCounter;
	private UpgradeCounterController pooUpgradeCounter;
	private UpgradeCounterController powerupUpgradeCounter;
	private void Awake()
	{
		this.mainMenuController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>();
		this.arrowIco = GameUtils.FindChild(base.gameObject, "arrow_ico").GetComponent<tk2dSprite>();
		this.totalUpgradeCounter = GameUtils.FindChild(base.gameObject, "total_counter").GetComponent<UpgradeCounterController>();
		this.pooUpgradeCounter = GameUtils.FindChild(base.gameObject, "poo_counter").GetComponent<UpgradeCounterController>();
		this.powerupUpgradeCounter = GameUtils.FindChild(base.gameObject, "powerup_counter").GetComponent<UpgradeCounterController>();
		// Must match the closed position in ClickTab and Reset.
		base.transform.localPosition = new Vector3(150f, -80f, 150f);
		this.totalUpgradeCounter.SetCounter();
		this.closed = true;
	}
	/// <summary>
	/// Works only on the main menu screen. The moving flag drops clicks until the current tween
	/// calls Clicked. Ignoring time scale keeps the slide running even if Time.timeScale is 0.
	/// </summary>
	public void ClickTab()
	{
		if (MainMenuController.SCREEN != MainMenuController.MenuScreen.MAIN_MENU)
		{
			return;
		}
		if (this.moving)
		{
			return;
		}
		this.moving = true;
		if (this.closed)
		{
			this.totalUpgradeCounter.Hide();
			this.pooUpgradeCounter.SetCounter();
			this.powerupUpgradeCounter.SetCounter();
			this.arrowIco.FlipX = true;
			iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
			{
				"x",
				-120,
				"time",
				0.5f,
				"easetype",
				iTween.EaseType.easeOutQuint,
				"islocal",
				true,
				"oncomplete",
				"Clicked",
				"oncompletetarget",
				base.gameObject,
				"ignoretimescale",
				true,
				"space",
				Space.Self
			}));
		}
		else
		{
			this.arrowIco.FlipX = false;
			this.totalUpgradeCounter.SetCounter();
			iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
			{
				"x",
				150,
				"time",
				0.4f,
				"easetype",
				iTween.EaseType.easeOutQuint,
				"islocal",
				true,
				"oncompletetarget",
				base.gameObject,
				"oncomplete",
				"Clicked",
				"ignoretimescale",
				true,
				"space",
				Space.Self
			}));
		}
	}
	/// <summary>
	/// Snaps the tab shut with no tween, so closed is set here directly instead of through Clicked.
	/// </summary>
	public void Reset()
	{
		base.transform.localPosition = new Vector3(150f, -80f, 150f);
		this.arrowIco.FlipX = false;
		this.closed = true;
		this.totalUpgradeCounter.SetCounter();
	}
	/// <summary>
	/// Refreshes only the counters that are visible in the current state.
	/// </summary>
	public void Reload()
	{
		if (this.closed)
		{
			this.totalUpgradeCounter.SetCounter();
		}
		else
		{
			this.pooUpgradeCounter.SetCounter();
			this.powerupUpgradeCounter.SetCounter();
		}
	}
	public void ReloadAll()
	{
		this.totalUpgradeCounter.SetCounter();
		this.pooUpgradeCounter.SetCounter();
		this.powerupUpgradeCounter.SetCounter();
	}
	/// <summary>
	/// Runs at the end of each slide and flips closed, so each finished tween toggles the state
	/// exactly once.
	/// </summary>
	public void Clicked()
	{
		this.closed = !this.closed;
		this.moving = false;
	}
	public void UpgradePoo()
	{
		this.mainMenuController.GoToPooUpgradeMenu();
	}
	public void UpgradePowerups()
	{
		this.mainMenuController.GoToPowerupsMenu();
	}
}
