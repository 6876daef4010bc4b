/*
 * Every 0.1 seconds, turns this object about z so its local down axis points at the hero position
 * stored in GameState.
 */
using UnityEngine;

public class PupilController : MonoBehaviour {

	private Vector2 vec1;
	private float pupilDelta;

	#region Monobehaviour
	private void Awake(){
		vec1 = new Vector2(0, -1);
	}
	
	private void Start () {
	}
	#endregion
	
	#region Update
	
	private void Update(){
		pupilDelta += Time.deltaTime;
		if(pupilDelta > 0.1f)
		{
			pupilDelta = 0;
			float worldX = transform.position.x;
			float worldY = transform.position.y;
			Vector2 heroPos = new Vector2(GameState.HERO_X_POS, GameState.HERO_Y_POS);
			Vector2 thisPos = new Vector2(worldX, worldY);
			Vector2 dir = (heroPos - thisPos).normalized;
			
			float ang = Vector2.Angle(vec1, dir);
			
			// Vector2.Angle is unsigned (0..180), so the sign is flipped when the hero is to the
			// left.
			if(GameState.HERO_X_POS < worldX)
				ang = -ang;
			
			transform.rotation = Quaternion.Euler(0, 0, ang);
		}
	}
	#endregion
}
