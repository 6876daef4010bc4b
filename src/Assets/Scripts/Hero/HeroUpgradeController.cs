/*
 * Runs the hero upgrade panel. It shows GameParams.HERO_UPGRADE_LEVEL as a clipped progress bar, a
 * price label, a level label and one of five belt objects. Awake caches the scene references and
 * Start draws all four from the current level. Upgrade asks MainMenuController to make the
 * purchase and redraws only if that call returns true. UpgradeToMax raises the level through
 * PersistManager and redraws unconditionally. In both cases the belt swap waits 0.3 seconds in a
 * coroutine, so it happens after the sound and particle burst have started.
 */
using UnityEngine;
using System.Collections;

public class HeroUpgradeController : MonoBehaviour {

	private tk2dClippedSprite progressValue;
	private MainMenuController mainMenuController;
	private tk2dTextMesh upgradePrice;
	private LocaleTextController levelText;
	private ParticleSystem upgradePs;
	private GameObject[] belts;
	private GameObject upgradeButton;

	void Awake () {
		mainMenuController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>(); 
		progressValue = GameUtils.FindChild(gameObject, "progress_value").GetComponent<tk2dClippedSprite>(); 
		upgradePrice = GameUtils.FindChild(gameObject, "upgrade_value").GetComponent<tk2dTextMesh>();
		levelText = GameUtils.FindChild(gameObject, "level_value").GetComponent<LocaleTextController>();
		upgradePs = GameObject.Find("poo_upgrade_ps").particleSystem;
		upgradeButton = GameUtils.FindChild(gameObject, "upgrade");

		belts = new GameObject[5];
		belts[0] = GameObject.Find("belt_01");
		belts[1] = GameObject.Find("belt_02");
		belts[2] = GameObject.Find("belt_03");
		belts[3] = GameObject.Find("belt_04");
		belts[4] = GameObject.Find("belt_05");
	}

	void Start () {
		SetValue();
		UpdatePrice();
		UpdateLevelValue();
		SetBelts();
	}

	/// <summary>
	/// Shows only the belt whose index equals the level minus one. For example, level 3 activates
	/// belts[2] and hides the rest. A level of 0, or one above 5, hides all five belts.
	/// </summary>
	private void SetBelts(){
		for(int i=0; i<5; i++){
			if(GameParams.HERO_UPGRADE_LEVEL == i+1){
				belts[i].SetActive(true);
			}else{
				belts[i].SetActive(false);
			}
		}
	}

	public void SetValue(){
		// The visible width is level / 5. For example, level 3 clips the bar to 0.6 of its width,
		// and level 5 fills it. At level 5 or above the upgrade button is also hidden.
		progressValue.ClipRect = new Rect(0, 0, GameParams.HERO_UPGRADE_LEVEL / 5.0f, 1);

		if(GameParams.HERO_UPGRADE_LEVEL >= 5){
			upgradeButton.SetActive(false);
		}
	}

	public void UpdatePrice() {
		float pr = GamePrice.GetHeroLevelPrice(GameParams.HERO_UPGRADE_LEVEL);
		upgradePrice.text = "" + pr;
		upgradePrice.Commit();
	}

	public void UpdateLevelValue() {
		levelText.SetText(LocaleManager.GetText("level") + " " + GameParams.HERO_UPGRADE_LEVEL);
	}

	/// <summary>
	/// Analytics, sound, redraw and effects run only after a successful purchase. A refused upgrade
	/// leaves the panel unchanged.
	/// </summary>
	public void Upgrade(){
		bool state = mainMenuController.UpgradeHeroLevel();
		if(state){
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_HERO_UPGRD);
			
			MusicManager.GetInstance().PlaySound("fart_03_upgrade", .8f);
			SetValue();
			UpdatePrice();
			UpdateLevelValue();
			
			upgradePs.Play();

			StartCoroutine(SetBeltTimer());
		}
	}
	public void UpgradeToMax(){
		PersistManager.MaximizeHeroUpgradeLevel();
		
		SetValue();
		UpdatePrice();
		UpdateLevelValue();
		
		upgradePs.Play();
		
		StartCoroutine(SetBeltTimer());
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time, so this delay stalls while Time.timeScale is 0.
	/// </summary>
	IEnumerator SetBeltTimer(){
		yield return new WaitForSeconds(0.3f);
		SetBelts();
	}
}
