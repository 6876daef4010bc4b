/*
 * Runs a pooled enemy that rises from below the screen to a post near the bottom. There it follows
 * the hero's x while shaking inside a narrow vertical band, and it moves up 40 units each time
 * CloseUp is called. It is placed 0.1 seconds after spawning, so Update does nothing until then.
 * Touching the hero hides it and spawns a game-over object just above it. DespawnTrigger sends it
 * back down, and it returns to the pool once below its spawn point.
 */
using UnityEngine;
using System.Collections;

public class EnemyChaseController : PoolableItemController {
	
	#region Enum
	
	private enum EState{
		UNDEFINED=0,
		IN,
		ON_POST,
		ON_POST_CLOSE_UP,
		OUT
	}
	#endregion

	private float speedAppearY = 300;
	
	private float spriteHeight;			//chiều cao của enemy
	private EState estate;
	private float spawnYLocal;			//tọa độ local y (theo gameField) sẽ spawn ở đó
	private float spawnY;				//tọa độ global Y
	
	private GameObject anim01;
	private float onPostOffset = 500;
	private float onPostYLocal = -400;
	private GameObject obstacleCollider;
	private ObstacleColliderController colliderController;
	private float closeUpY;
	private float shakeDelta;
	private bool shakeTriggered;
	
	#region Monobehaviour
	private void Awake(){
		base.Awake();
		PoolName = SpawnParams.ENEMIES_POOL_NAME;
		spriteHeight = 300;
		
		anim01 = GameUtils.FindChild(gameObject, "anim_01");
		
		estate = EState.UNDEFINED;
		
		obstacleCollider = GameUtils.FindChild(gameObject, "my_collider");
		colliderController = obstacleCollider.GetComponent<ObstacleColliderController>();
		colliderController.collisionWithHero = new ObstacleColliderController.CollisionWithHero(HeroCollided);
	}
	
	private void Start () {
		
	}
	
	public void OnSpawned(){
		shakeTriggered = false;
		estate = EState.UNDEFINED;
		closeUpY = 0;
		gameObject.SetActive(true);
		
		StartCoroutine(SetPositionDelayed(0.1f));
	}

	IEnumerator SetPositionDelayed(float delay){
		yield return new WaitForSeconds(delay);

		// Starts one sprite height below the bottom edge: for a screen height of 1000, that is
		// -500 - 300 = -800.
		spawnYLocal = -GScreen.height/2 - spriteHeight;
		transform.localPosition = new Vector3(0, spawnYLocal, SpawnParams.Z_ACTION);
		spawnY = transform.position.y;
		Debug.Log("[ENEMY] spawnYLocal -> "+spawnYLocal);
		Debug.Log("[ENEMY] spawnY -> "+spawnY);
		
		estate = EState.IN;
	}
	
	public void OnDespawned(){
		estate = EState.UNDEFINED;
	}
	
	public void DespawnTrigger(){
			estate = EState.OUT;
	}

	public void CloseUp(){
		estate = EState.ON_POST_CLOSE_UP;
		// closeUpY keeps growing until the next spawn. ON_POST_CLOSE_UP climbs to the raised post
		// and then hands back to ON_POST.
		closeUpY += 40;
	}
	
	public void HeroCollided(){
		Debug.Log("ChaseEnemy -> HeroCollided !");
		estate = EState.UNDEFINED;
		gameObject.SetActive(false);
		// The game-over object is spawned 80 units above the enemy's local position.
		Vector3 gameOverPos = new Vector3(transform.localPosition.x, transform.localPosition.y+80, transform.localPosition.z);
		spawnController.SpawnChaseEnemyGameOver(gameOverPos);
	}
	#endregion

	#region Update

	private void Update(){
		float objY = transform.localPosition.y;
		float worldX = transform.position.x;
		if(estate == EState.IN)
		{
			transform.Translate(Vector3.up *speedAppearY* Time.deltaTime, Space.Self);

			// Snaps to exactly -400, so the shake band below starts from its post.
			if(objY > onPostYLocal)
			{
				transform.localPosition = new Vector3(transform.localPosition.x, onPostYLocal, transform.localPosition.z);
				estate = EState.ON_POST;
				Debug.Log("ESTATE -> "+estate);
			}
		}
		else if(estate == EState.OUT)
		{
			transform.Translate(Vector3.down *speedAppearY* Time.deltaTime, Space.Self);

			if(objY < spawnYLocal)
			{
				estate = EState.UNDEFINED;
				DestroyItem();
			}
		}
		else if(estate == EState.ON_POST)
		{
			float heroX = worldX - GameState.HERO_X_POS;
			// Chases at five times the x gap per second.
			transform.Translate(Vector3.left * heroX * 5* Time.deltaTime, Space.Self);

			shakeDelta += Time.deltaTime;
			if(shakeDelta > 0.1f)
			{
				shakeDelta = 0;
				float newX = UnityEngine.Random.Range(-20, 20) + transform.localPosition.x;
				float newY = UnityEngine.Random.Range(-20, 20) + transform.localPosition.y;
				// Jitters by whole numbers in -20..19 every 0.1 seconds, with y clamped to a
				// 100-unit band. With no CloseUp the band is -450..-350; after two calls it is
				// -370..-270.
				if(newY < -450 + closeUpY)
				{
					newY = -450 + closeUpY;
				}
				if(newY > -350 + closeUpY)
				{
					newY = -350 + closeUpY;
				}
				transform.localPosition = new Vector3(newX, newY, transform.localPosition.z);
			}
		}
		else if(estate == EState.ON_POST_CLOSE_UP)
		{
			transform.Translate(Vector3.up *speedAppearY* Time.deltaTime, Space.Self);

			if(objY > (onPostYLocal+closeUpY))
			{
				estate = EState.ON_POST;
			}
		}
	}
	private void ShakeEnemy(){
		iTween.ShakePosition(anim01, 
		                     iTween.Hash("x", 10, 
		            "y", 10,
		            "z", 0,
		            "oncomplete", "EffectDone", 
		            "looktype", iTween.LoopType.loop));
	}
	
	/// <summary>
	/// Restarts the shake from its own completion callback, so ShakeEnemy repeats once started.
	/// </summary>
	private void EffectDone(){
		ShakeEnemy();
	}
	
	
	#endregion
}
