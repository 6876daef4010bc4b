/*
 * Runs one level button on the episode screen. Awake caches the locked, unlocked and selected
 * child views, the star and dot sprites, and writes levelNum into the label. SetLevelState shows
 * exactly one view by comparing levelNum with the global last unlocked and selected levels.
 * EpisodeController.SelectLevel calls SetLevelState on every button after a tap, and Play hands
 * levelNum to EpisodeController.PlayGame.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {

	public enum LevelState {
		UNLOCKED,
		SELECTED,
		LOCKED
	}
	
	/// <summary>
	/// Set per button in the scene; the -1 default would show as the label text and, never
	/// exceeding LAST_UNLOCKED_LEVEL, would count as unlocked.
	/// </summary>
	public int levelNum = -1;

	private 	LevelState levelState;
	private 	GameObject locked;
	private 	GameObject unlocked;
	private 	GameObject selected;
	private tk2dBaseSprite[] dotSprites;
	private 	EpisodeController episodeController;

	private Color dotColor = new Color(8f/255f, 59f/255f, 0f);

	private GameObject stars;

	private GameObject star1Value;
	private GameObject star2Value;
	private GameObject star3Value;

	void Awake () {
		episodeController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<EpisodeController>();
		locked = GameUtils.FindChild(this.gameObject, "locked");
		selected = GameUtils.FindChild(this.gameObject, "selected");
		unlocked = GameUtils.FindChild(this.gameObject, "unlocked");

		GameObject dots = GameUtils.FindChild(this.gameObject, "dots");

		dotSprites = dots.GetComponentsInChildren<tk2dBaseSprite>();

		tk2dTextMesh num = GameUtils.FindChild(unlocked, "num").GetComponent<tk2dTextMesh>();
		// Written in Awake, so levelNum must already hold its scene value when the object wakes.
		num.text = string.Empty + levelNum;
		num.Commit();

		locked.SetActive(false);
		unlocked.SetActive(false);
		selected.SetActive(false);

		stars = GameUtils.FindChild(this.gameObject, "stars");
		star1Value = GameUtils.FindChild(stars, "star1_value");
		star2Value = GameUtils.FindChild(stars, "star2_value");
		star3Value = GameUtils.FindChild(stars, "star3_value");

		stars.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		SetLevelState();
	}

	public void Play() {
		
		// The pulse stops before PlayGame, which can still ignore the tap while buttons are
		// blocked.
		selected.GetComponent<Pulser>().StopPulse();
		episodeController.PlayGame(levelNum);
	}

	public void Select() {
		
			episodeController.SelectLevel(levelNum);
	}

	public void SetLevelState() {

		// Locked when beyond the last unlocked level: with 7 unlocked, level 8 is locked and level
		// 7 is playable.
		bool levelLocked = levelNum > GameParams.LAST_UNLOCKED_LEVEL;

		if (levelLocked) {

			locked.SetActive(true);
			unlocked.SetActive(false);
			selected.SetActive(false);

			levelState = LevelState.LOCKED;

			SetDotsColor(Color.white);

		} else {

			if (levelNum == GameParams.SELECTED_LEVEL) {

				locked.SetActive(false);
				unlocked.SetActive(false);
				selected.SetActive(true);

				// Only the selected view pulses; Play stops it.
				selected.GetComponent<Pulser>().Pulse();

				levelState = LevelState.SELECTED;

				SetDotsColor(dotColor);

			} else {

				locked.SetActive(false);
				unlocked.SetActive(true);
				selected.SetActive(false);

				levelState = LevelState.UNLOCKED;

				SetDotsColor(dotColor);
			}

			SetStars();
		}
	}

	private void SetStars() {

		stars.SetActive(true);

		int val = PersistManager.GetStarsForLevel(levelNum);
		// A value of 0 hides the whole star group and 1 to 3 light that many stars; any other
		// value leaves the star children as they were.
		if (val == 0) {

			stars.SetActive(false);
			return;
		}
		else if (val == 1) {

			star1Value.SetActive(true);
			star2Value.SetActive(false);
			star3Value.SetActive(false);

		} else if (val == 2) {

			star1Value.SetActive(true);
			star2Value.SetActive(true);
			star3Value.SetActive(false);

		} else if (val == 3) {

			star1Value.SetActive(true);
			star2Value.SetActive(true);
			star3Value.SetActive(true);
		}
	}

	private void SetDotsColor(Color col) {

		foreach (tk2dBaseSprite sprite in dotSprites) {
			sprite.color = col;
		}
	}

	void Update () {
	
	}
}
