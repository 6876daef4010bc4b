/*
 * Shows the pause menu by scaling it in from zero, and routes its three choices to GameController,
 * destroying itself each time.
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour {
	
	private GameController gameController;
	
	void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
	}
	
	void Start() {
		transform.localPosition = new Vector3(0, 0, SpawnParams.Z_INGAME_MENU);
		transform.localScale = Vector3.zero;
		
		// ignoretimescale runs the tween on real time, so it still animates when Time.timeScale is
		// zero.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, 
			                               "time", 0.4f, "easetype", iTween.EaseType.easeOutBack, 
			                               "islocal", true, 
			                               "oncomplete", "MenuOnScreen", 
			                               "ignoretimescale", true,
			                               "space", Space.Self));
	}
	
	private void MenuOnScreen() {
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so the GameController call after it still
	/// runs.
	/// </summary>
	public void Resume() {
		Destroy(this.gameObject);
		
		gameController.Resume();
	}
	
	public void Replay() {
		Destroy(this.gameObject);
		
		gameController.Replay();
	}
	
	public void GoToMenu() {
		Destroy(this.gameObject);
		gameController.GoToMenu();
	}
}
