/*
 * Destroys its own object; LevelCompletedController names FanfareItemDone as an iTween oncomplete.
 */
using UnityEngine;

public class FanfareItemController : MonoBehaviour {

	public void FanfareItemDone(){
		Destroy(this.gameObject);
	}
}
