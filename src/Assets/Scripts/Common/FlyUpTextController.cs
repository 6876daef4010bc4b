/*
 * Shows a pooled "+ N" label that rises at a random speed once SetStartPosition is called, and
 * calls DestroyItem after it climbs 150 units. The label and its shade copy get the same text,
 * with N doubled while the paper doubler flag is on.
 */
using UnityEngine;

public class FlyUpTextController : LightPoolableController {
	
	float startY;
	bool fly;	
	int _flyValue = 1;
	public int FlyValue{
		get{return _flyValue;}
		set{_flyValue = value;}
	}	
		
	tk2dTextMesh text;
	tk2dTextMesh shade;
	void Awake(){
		_poolName = SpawnParams.COLLECTIBLES_POOL_NAME;
		text = GameUtils.FindChild(gameObject, "text").GetComponent<tk2dTextMesh>();
		shade = GameUtils.FindChild(gameObject, "shade").GetComponent<tk2dTextMesh>();
	}
	
	public void OnSpawned(){
		
		// Overrides the serialized flySpeed of 150 on every spawn.
		flySpeed = Random.Range(220.0f, 280.0f);
		
	}
	
	public void OnDespawned(){
		
	}
	
	
	
	
	[SerializeField]
	float flySpeed = 150;
	
	float yLocal;
	
	public void SetStartPosition(){
		startY = transform.localPosition.y;
		Debug.Log("!!! GameState.PAPER_DOUBLER_ACTIVE -> "+GameState.PAPER_DOUBLER_ACTIVE);
		text.text = "+ "+ (GameState.PAPER_DOUBLER_ACTIVE? _flyValue*2: _flyValue);
		text.Commit();
		shade.text = text.text;
		shade.Commit();
		fly = true;
	}
	
	void Update () {
		if (fly){
			yLocal = transform.localPosition.y;
			transform.Translate(Vector3.up*flySpeed*Time.deltaTime); 
			
			// Compares the height read before this frame's move, so removal comes one frame after
			// passing start+150.
			if (yLocal> startY+150.0f){
				fly = false;
				DestroyItem();
			}
		}
		 
	}
}
