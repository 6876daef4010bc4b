/*
 * Makes a debris piece fall at a random speed from 30 to 59, slowing by 0.1 per frame, until it
 * has dropped 80 to 139 units or stopped. It then fades the piece out and destroys it.
 */
using UnityEngine;

public class HeroExplodedPartController : MonoBehaviour {

	private bool goDown;
	private bool doUpdate;

	float yLocal;
	float goDownSpeed;
	float goDownDist;

	float alpha = 255;
	float alphaDelta;

	tk2dSprite sprite;

	float currY;

	void Start () {
		yLocal = this.transform.localPosition.y;
		goDownSpeed = UnityEngine.Random.Range(30, 60);
		goDownDist = UnityEngine.Random.Range(80, 140);

		sprite = this.GetComponent<tk2dSprite>();

		goDown = true;
		doUpdate = true;
	}

	void Update () {
		if(!doUpdate)
			return;

		if(goDown){
			currY = this.transform.localPosition.y;
			this.transform.Translate(Vector3.down * Time.deltaTime * goDownSpeed, Space.World);
			goDownSpeed -= 0.1f;
			if(currY <= yLocal - goDownDist || goDownSpeed <= 0){
				goDown = false;
			}
		}else{
			alphaDelta += Time.deltaTime;
			if(alphaDelta > 0.1f){
				alphaDelta = 0f;
				// Alpha drops by 10 every 0.1 s: 255, 245 … 5, -5. That is 26 steps, about 2.6 s,
				// before the object is destroyed.
				alpha = alpha - 10;
				if(alpha < 0){
					alpha = 0;
					sprite.color = new Color(1.0f, 1.0f, (1.0f), alpha/255);
					doUpdate = false;
					Destroy(gameObject);
				}else{
					sprite.color = new Color(1.0f, 1.0f, (1.0f), alpha/255);
				}
			}
		}
	}
}
