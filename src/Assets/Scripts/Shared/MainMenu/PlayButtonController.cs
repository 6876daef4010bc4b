/*
 * Swaps the pressed and unpressed button images on touch down and up, and passes clicks to
 * MainMenuController.Play, found on the main camera.
 */
using UnityEngine;
public class PlayButtonController : MonoBehaviour
{
	private GameObject unpressed;
	private GameObject pressed;
	private MainMenuController mainMenuController;
	private void Awake()
	{
		this.mainMenuController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>();
		this.unpressed = GameUtils.FindChild(base.gameObject, "btn_unpressed");
		this.pressed = GameUtils.FindChild(base.gameObject, "btn_pressed");
		this.pressed.SetActive(false);
	}
	private void Start()
	{
	}
	public void PressedDown()
	{
		this.unpressed.SetActive(false);
		this.pressed.SetActive(true);
	}
	public void PressedUp()
	{
		this.unpressed.SetActive(true);
		this.pressed.SetActive(false);
	}
	public void PressedClick()
	{
		this.mainMenuController.Play();
	}
	private void Update()
	{
	}
}
