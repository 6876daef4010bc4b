/*
 * Loops the object's local scale between its current size and pulseScale with an iTween ping-pong
 * that ignores time scale, so it keeps pulsing while the game is paused.
 */
using UnityEngine;

public class Pulser : MonoBehaviour {
	
	public float pulseScale = 1.05f;
	public bool onStart = true;
	public float pulseLoopTime = 0.7f;
	
	
	// Use this for initialization
	void Start () {
		if (onStart){
			Pulse();
		}
	}
	
	
	
		
	public void Pulse() {
		iTween.ScaleTo(gameObject, iTween.Hash("x", pulseScale, "y", pulseScale, "z", pulseScale, "time", pulseLoopTime, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "space", Space.Self));
		
		
	}
	
	public void StopPulse(){
		// Stops every iTween on this object, not only the pulse, before resetting the scale.
		iTween.Stop(gameObject);
		gameObject.transform.localScale = new Vector3(1,1,1);
	}
	
	
	
}
