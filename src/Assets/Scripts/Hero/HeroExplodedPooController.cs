/*
 * Animates one exploded piece. Show scales it up from zero and sets it rising at 2000 units per
 * second while rotating. Once it is 300 units above its start, it plays a splat, asks the spawn
 * controller for more parts, then falls slowly until it is 100 units above its start or its speed
 * runs out.
 */
using UnityEngine;

public class HeroExplodedPooController : MonoBehaviour {

	private SpawnController spawnController;

	private bool goUp;
	private bool goDown;

	float yLocal;

	float rotateAngle;
	float currY;
	float goDownSpeed;

	void Start () {
		spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();
		yLocal = this.transform.localPosition.y;
	}

	public void ScaleDown(){
		this.gameObject.transform.localScale = Vector3.zero;
	}
	public void Show(){
		goUp = true;
		goDown = false;
		// Integer Range arguments give whole values: -15 to 14 for the rotation and 30 to 59 for
		// the fall speed.
		rotateAngle = UnityEngine.Random.Range(-15, 15);
		goDownSpeed = UnityEngine.Random.Range(30, 60);

		iTween.ScaleTo(this.gameObject, iTween.Hash(
			"x", 1,
			"y", 1,
			"z", 1,
			"time", 0.2f,
			"easetype", iTween.EaseType.easeInCirc,
			"islocal", true,
			"oncomplete", "ScaleUp",
			"space", Space.Self
			));
	}

	void Update(){
		if(goUp){
			// currY is read before Translate, so each height check uses the previous frame's
			// position.
			currY = this.transform.localPosition.y;
			this.transform.Translate(Vector3.up * Time.deltaTime * 2000f, Space.World);
			this.transform.RotateAround (Vector3.forward, Time.deltaTime * rotateAngle);

			if(currY > yLocal + 300){
				goUp = false;
				goDown = true;

				MusicManager.GetInstance().PlaySound("splat_01", 0.6f);

				spawnController.SpawnPooExploadedParts();
			}
		}

		if(goDown){
			currY = this.transform.localPosition.y;
			this.transform.Translate(Vector3.down * Time.deltaTime * goDownSpeed, Space.World);
			goDownSpeed -= 0.1f;
			if(currY <= yLocal + 100 || goDownSpeed <= 0){
				goDown = false;
			}
		}
	}
}
