/*
 * Makes an arrow bob sideways, switching between 25 and 35 units from centre every 0.2 s when
 * fast, or every 0.45 s otherwise. The side comes from its starting x, with zero counting as left.
 */
using UnityEngine;

public class TurnArrowController : MonoBehaviour {

	private int state;
	private float stateDelta;
	private float xOffset = 30;
	private bool right;
	public bool fast = true;
	private float moveTime;

	void Awake () {
		float xVal = this.transform.localPosition.x;
	
		right = xVal > 0 ? true : false;

		// fast is read only once here, so changing it later has no effect.
		if(fast){
			moveTime = 0.2f;
		}else{
			moveTime = 0.45f;
		}
	}

	void Update () {
		stateDelta += Time.deltaTime;
		if(stateDelta > moveTime){
			stateDelta = 0f;

			state++;

			if(state > 1)
				state = 0;

			if(state == 0){
				if(right){
					this.transform.localPosition = new Vector3(25f, 0f, 0f);
				}else{
					this.transform.localPosition = new Vector3(-25f, 0f, 0f);
				}
			}else{
				if(right){
					this.transform.localPosition = new Vector3(35f, 0f, 0f);
				}else{
					this.transform.localPosition = new Vector3(-35f, 0f, 0f);
				}
			}
		}
	}
}
