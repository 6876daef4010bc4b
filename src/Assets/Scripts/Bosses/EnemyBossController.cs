/*
 * Runs a pooled boss enemy as a state machine: it is placed above the screen after a 0.1 second
 * delay, descends, then holds a post while shooting, alternating every 10 seconds between
 * left-right sweeps along a cosine arc and tracking the hero's x. Sweeps are a chain of iTween
 * moves whose completion callbacks call each other, so a mode change or explosion takes effect
 * when the running sweep ends. Dynamite hits lower HP, tint the sprites red, show hit stars and
 * update the health bar. At zero HP it scales up, shakes, spawns an explosion and returns to the
 * pool.
 */
using UnityEngine;
using System.Collections;

public class EnemyBossController : PoolableItemController {
	
	#region Enum

	private enum Mode{
		MODE_AIM=0,
		MODE_CIRCLE=1
	}

	private enum CircleSide{
		TOP=0,
		LEFT=1,
		RIGHT=2
	}

	private enum EState{
		UNDEFINED=0,
		IN,
		ON_POST,
		OUT,
		EXPLODE
	}
	#endregion

	private Mode mode;
	private CircleSide circleSide;
	private float speedAppearY = 600;
	private float turnTime = 2;
	/// <summary>
	/// Direction of the vertical drift during sweeps. It is randomized at each right sweep and set
	/// by height when leaving aim mode.
	/// </summary>
	private bool upDown = true;
	private float amplitude = 30;
	/// <summary>
	/// Not reset in OnSpawned, so the amplitude of 100 is applied only on the first right sweep of
	/// each pooled instance.
	/// </summary>
	private bool firstFromTop = true;

	protected float _hp;			//HP 
	private GameObject enemyBar;	//thanh máu
	private EnemyBarController barController;
	
	private EState estate;
	private float spriteHeight;			//chiều cao của enemy
	private float spawnYLocal;			//tọa độ local y (theo gameField) sẽ spawn ở đó
	
	private GameObject bossCollider;
	private EnemyBossColliderController colliderController;
	private GameObject body1;
	private tk2dSprite body1Sprite;
	private GameObject body2;
	private tk2dSprite body2Sprite;
	private GameObject spitter1;
	private tk2dSprite spitter1Sprite;
	private GameObject spitter2;
	private tk2dSprite spitter2Sprite;
	private Transform gunTransform;

	private GameObject pivot;
	private GameObject spitters;
	private GameObject pupils;
	private GameObject mirror;
	private GameObject wings;

	private bool showHitStars;
	private float hitStarsDelta;
	private GameObject hitStars;

	private float leftX;
	private float rightX;

	private float changeModeDelta;
	private bool triggerChangeToAim;
	private float hitColorDelta;
	protected bool hitColor;

	private float shakeDelta;

	private float shootInterval = 0.1f;
	private float shootDelta;

	private float switchMaxTime = 0.4f;
	private bool switchSprite;
	private float switchDelta;
	private float switchMaxDelta;

	public float HP{
		get{return _hp;}
		set{_hp=value;}
	}

	#region Monobehaviour
	private void Awake(){
		base.Awake();
		PoolName = SpawnParams.ENEMIES_POOL_NAME;
		
		bossCollider = GameUtils.FindChild(gameObject, "my_collider");
		
		colliderController = bossCollider.GetComponent<EnemyBossColliderController>();
		colliderController.collisionWithObstacle = new EnemyBossColliderController.CollisionWithObstacle(ObstacleCollided);
		
		pivot = GameUtils.FindChild(gameObject, "pivot");
		gunTransform = GameUtils.FindChild(gameObject, "fly_gun").transform;
		body1 = GameUtils.FindChild(gameObject, "body_01");
		body1Sprite = body1.GetComponent<tk2dSprite>();
		body2 = GameUtils.FindChild(gameObject, "body_02");
		body2Sprite = body2.GetComponent<tk2dSprite>();
		
		spitters = GameUtils.FindChild(gameObject, "spitters");
		if(spitters != null)
		{
			// The spitter sprites are looked up from the root object, and only when a spitters
			// child exists. Every later spitter access checks spitters first.
			spitter1 = GameUtils.FindChild(gameObject, "spitter_01");
			spitter1Sprite = spitter1.GetComponent<tk2dSprite>();
			spitter2 = GameUtils.FindChild(gameObject, "spitter_02");
			spitter2Sprite = spitter2.GetComponent<tk2dSprite>();
		}
		
		pupils = GameUtils.FindChild(gameObject, "pupils");
		mirror = GameUtils.FindChild(gameObject, "mirror");
		wings = GameUtils.FindChild(gameObject, "wings");
		
		enemyBar = GameUtils.FindChild(gameObject, "enemy_bar");
		if(enemyBar != null)
		{
			barController = enemyBar.GetComponent<EnemyBarController>();
		}

		hitStars = GameUtils.FindChild(gameObject, "hit_stars_anim");
		hitStars.SetActive(false);
	}

	private void Start () {
	}

	public void OnSpawned(){
		estate = EState.UNDEFINED;
		mode = Mode.MODE_CIRCLE;
		triggerChangeToAim = false;

		switchSprite = false;
		switchMaxDelta = 0f;

		// body_01 and body_02 are two frames of one sprite swap. body_01 shows by default, and
		// Shoot flickers between them.
		body2.renderer.enabled = false;
		if(spitters != null)
			spitter2.renderer.enabled = false;
		hitColor = false;
		hitColorDelta = 0f;
		showHitStars = false;
		hitStarsDelta = 0f;
		hitStars.SetActive(false);
		pivot.SetActive(true);
		bossCollider.SetActive(true);
		
		if(enemyBar != null)
		{
			enemyBar.SetActive(true);
			barController.Reset();
		}
		
		body1Sprite.color = Color.white;
		body2Sprite.color = Color.white;
		if(spitters != null)
		{
			spitter1Sprite.color = Color.white;
			spitter2Sprite.color = Color.white;
		}
		
		hitColor = false;
		hitColorDelta = 0f;
		
		gameObject.transform.localScale = Vector3.one;
		
		// Until this coroutine runs, estate stays UNDEFINED and Update does nothing.
		StartCoroutine(SetPositionDelayed(0.1f));
	}
	
	IEnumerator SetPositionDelayed(float delay){
		yield return new WaitForSeconds(delay);
		
		spawnYLocal = GScreen.height + spriteHeight;
		transform.localPosition = new Vector3(0, spawnYLocal, SpawnParams.Z_ACTION);
		
		estate = EState.IN;
	}
	
	private void StartCircle(){
		// Sweep bounds sit a tenth of the screen width in from each edge, in coordinates centered
		// on 0. For width 800, leftX is 80 - 400 = -320 and rightX is 800 - 80 - 400 = 320.
		leftX = GScreen.width/10-GScreen.width/2;
		rightX = GScreen.width-GScreen.width/10-GScreen.width/2;

		if(GameUtils.RandBool())
			CircleToRight();
		else
			CircleToLeft();
	}

	private void CircleToRight(){
		if(estate == EState.EXPLODE)
			return;
		
		// A pending switch to aim mode is applied here, at the end of a sweep. Returning without
		// starting a new tween ends the sweep chain.
		if(triggerChangeToAim)
		{
			mode = Mode.MODE_AIM;
			return;
		}

		TurnRight();
		float heroX = transform.localPosition.x;
		float moveX = rightX - heroX;
		circleSide = CircleSide.RIGHT;
		upDown = GameUtils.RandBool();
		if(firstFromTop)
		{
			firstFromTop = false;
			amplitude = 100;
		}
		// Moves to rightX over turnTime seconds whatever the start x, so sweep speed depends on
		// distance. On completion, iTween calls CircleToLeft, which moves back again.
		iTween.MoveBy(gameObject, 
		             iTween.Hash("x", moveX, 
		            "delay", 0, 
		            "time", turnTime, 
		            "easetype", iTween.EaseType.easeInOutSine, 
		            "oncomplete", "CircleToLeft", 
		            "space", Space.Self));
	}

	private void CircleToLeft(){
		if(estate == EState.EXPLODE)
			return;

		if(triggerChangeToAim)
		{
			mode = Mode.MODE_AIM;
			return;
		}

		TurnLeft();
		float heroX = transform.localPosition.x;
		float moveX = leftX - heroX;
		circleSide = CircleSide.LEFT;
		iTween.MoveBy(gameObject, 
		             iTween.Hash("x", moveX, 
		            "delay", 0, 
		            "time", turnTime, 
		            "easetype", iTween.EaseType.easeInOutSine, 
		            "oncomplete", "CircleToRight", 
		            "space", Space.Self));
	}

	private void TurnLeft(){
		// Mirrors the boss by turning the pivot 180 degrees about y. It then swaps the z offsets
		// of spitters, pupils, mirror and wings and moves the mirror to the other side; TurnRight
		// applies the opposite values.
		pivot.transform.localEulerAngles = new Vector3(0, 180, 0);
		if(spitters != null)
			spitters.transform.localPosition = 
			new Vector3(spitters.transform.localPosition.x, spitters.transform.localPosition.y, 1);
		if(pupils != null)
			pupils.transform.localPosition = 
			new Vector3(pupils.transform.localPosition.x, pupils.transform.localPosition.y, 1);
		mirror.transform.localPosition = new Vector3(-70, mirror.transform.localPosition.y, -2);
		wings.transform.localPosition = new Vector3(wings.transform.localPosition.x, wings.transform.localPosition.y, -2);

	}

	public void TurnRight(){
		pivot.transform.localEulerAngles = Vector3.zero;
		if(spitters != null)
			spitters.transform.localPosition = 
				new Vector3(spitters.transform.localPosition.x, spitters.transform.localPosition.y, -1);
		if(pupils != null)
			pupils.transform.localPosition = 
			new Vector3(pupils.transform.localPosition.x, pupils.transform.localPosition.y, -1);
		mirror.transform.localPosition = new Vector3(70, mirror.transform.localPosition.y, 2);
		wings.transform.localPosition = new Vector3(wings.transform.localPosition.x, wings.transform.localPosition.y, 2);
	}
	
	public void OnDespawned(){
		
	}
	
	#endregion
	
	#region Action
	public void ObstacleCollided(string name){
		// Only this obstacle damages the boss, and only while it is neither flying out nor
		// exploding.
		if(name == "obstacle_green_dynamite_flying")
		{
			if(estate == EState.OUT || estate == EState.EXPLODE)
				return;
			
			// Example: with 100 HP and 10 damage points per hit, the tenth hit brings HP to 0 and
			// triggers the explosion.
			_hp -= GameState.ENEMY_BOSS_DAMAGE_POINTS;
			if(!hitColor)
			{
				hitColor = true;
			}
			
			GameState.ENEMY_BOSS_HP = _hp;
			
			if(enemyBar != null)
				barController.SetBarValue(GameState.ENEMY_BOSS_MAX_HP, _hp);

			// hitStarsDelta is not reset here, so a hit while the stars are showing does not
			// extend their one second.
			showHitStars = true;
			hitStars.SetActive(true);

			if(_hp <= 0)
			{
				TriggerExplode();
				if(enemyBar != null)
					enemyBar.SetActive(false);
				MusicManager.GetInstance().PlaySound("boom_02", 0.5f);
			}
			else
			{
				MusicManager.GetInstance().PlaySound("boom_01", 0.7f);
			}
		}
	}
	
	public void TriggerFlyOut(){
		if(estate == EState.EXPLODE)
			return;

		estate = EState.OUT;
	}
	
	public void TriggerExplode(){
		// Setting EXPLODE stops the sweep chain at its next callback, blocks further damage and
		// switches Update to shaking.
		estate = EState.EXPLODE;

		body1Sprite.color = Color.red;
		body2Sprite.color = Color.red;
		if(spitters != null)
		{
			spitter1Sprite.color = Color.red;
			spitter2Sprite.color = Color.red;
		}

		// Grows to 1.5 times its size over 0.2 seconds. Its completion goes straight to
		// ScaleDownDone, so there is no shrinking step.
		iTween.ScaleTo(this.gameObject, 
		               iTween.Hash("x", 1.5f, 
		            "y", 1.5f, 
		            "z", 1.5f, 
		            "time", 0.2, 
		            "easetype", iTween.EaseType.easeInOutSine, 
		            "oncomplete", "ScaleUpDone", 
		            "space", Space.Self));
	}

	private void ScaleUpDone(){
		ScaleDownDone();
	}

	private void ScaleDownDone(){
		pivot.SetActive(false);
		hitStars.SetActive(false);
		bossCollider.SetActive(false);
		// The explosion is spawned at the world position before DestroyItem returns the boss to
		// the pool.
		spawnController.SpawnEnemyBossExplosion(transform.position);
		gameController.BossDestroyed();
		DestroyItem();
	}
	#endregion

	#region Update

	private void Update()
	{
		float objX, objY;
		objX = transform.localPosition.x;
		objY = transform.localPosition.y;
		float worldX = transform.position.x;
		
		if(estate == EState.IN)
		{
			// Descends at speedAppearY per second until the local y drops below 550, where it
			// takes up its post.
			transform.Translate(Vector3.down *speedAppearY* Time.deltaTime, Space.Self);
			
			if(objY < 550)
			{
				estate = EState.ON_POST;
				if(mode == Mode.MODE_CIRCLE)
					StartCircle();
			}
		}
		else if(estate == EState.ON_POST)
		{
			if(mode == Mode.MODE_AIM)
			{
				// Proportional chase: it moves toward the hero at twice the x gap per second. For
				// example, a gap of 100 gives 200 units per second, slowing as the gap closes.
				float heroX = worldX - GameState.HERO_X_POS;
				transform.Translate(Vector3.left * heroX * 2* Time.deltaTime, Space.Self);
			}
			else if(mode == Mode.MODE_CIRCLE)
			{
				if(circleSide == CircleSide.RIGHT)
				{
					// The x position maps to an angle of 0 at leftX and 180 at rightX, so the
					// cosine runs from 1 to -1. The boss drifts one way on the left half, stops at
					// the middle and drifts the other way on the right half. With bounds of ±320,
					// x = 0 gives 90 degrees and no vertical motion. Dividing by Rad2Deg converts
					// degrees to radians.
					float objDiff = objX-leftX;
					float angle = objDiff*180/(rightX-leftX);

					if(upDown)
						transform.Translate(Vector3.up * amplitude* Mathf.Cos(angle/Mathf.Rad2Deg) * Time.deltaTime, Space.Self);
					else
						transform.Translate(Vector3.down * amplitude* Mathf.Cos(angle/Mathf.Rad2Deg) * Time.deltaTime, Space.Self);
				}
				else if(circleSide == CircleSide.LEFT)
				{
					// Same arc as the right-moving sweep; the direction of travel does not change
					// the formula.
					float objDiff = objX-leftX;
					float angle = objDiff*180/(rightX-leftX);
					
					if(upDown)
						transform.Translate(Vector3.up * amplitude* Mathf.Cos(angle/Mathf.Rad2Deg) * Time.deltaTime, Space.Self);
					else
						transform.Translate(Vector3.down * amplitude* Mathf.Cos(angle/Mathf.Rad2Deg) * Time.deltaTime, Space.Self);
				}
			}

			changeModeDelta += Time.deltaTime;
			if(changeModeDelta > 10)
			{
				changeModeDelta = 0;
				// In circle mode only a flag is set; the switch happens when the running sweep
				// finishes.
				if(mode == Mode.MODE_CIRCLE)
				{
					triggerChangeToAim = true;
				}
				else if(mode == Mode.MODE_AIM)
				{
					mode = Mode.MODE_CIRCLE;
					triggerChangeToAim = false;
					if(GameUtils.RandBool())
						CircleToRight();
					else
						CircleToLeft();

					// Chosen after the sweep call, so it overrides any random pick CircleToRight
					// made. Above 650 it drifts down, below 400 it drifts up, and otherwise the
					// direction is random.
					if(objY > 650)
						upDown = false;
					else if(objY < 400)
						upDown = true;
					else
						upDown = GameUtils.RandBool();
				}
			}
			if(GameState.CURRENT_LEVEL_NUM != GameParams.BOSS_TUTORIAL_LEVEL)
				Shoot();


			// Red is reapplied every frame while hitColor is set, then replaced by white after
			// 0.15 seconds.
			if(hitColor)
			{
				body1Sprite.color = Color.red;
				body2Sprite.color = Color.red;
				if(spitters != null)
				{
					spitter1Sprite.color = Color.red;
					spitter2Sprite.color = Color.red;
				}

				hitColorDelta += Time.deltaTime;
				if(hitColorDelta > 0.15)
				{
					body1Sprite.color = Color.white;
					body2Sprite.color = Color.white;
					if(spitters != null)
					{
						spitter1Sprite.color = Color.white;
						spitter2Sprite.color = Color.white;
					}
					hitColor = false;
					hitColorDelta = 0;
				}
			}
			
			if(showHitStars)
			{
				hitStarsDelta += Time.deltaTime;
				if(hitStarsDelta > 1)
				{
					hitStarsDelta = 0;
					showHitStars = false;
					hitStars.SetActive(false);
				}
			}
		}
		else if(estate == EState.OUT)
		{
			transform.Translate(Vector3.up *speedAppearY*2* Time.deltaTime, Space.Self);
			
			// Flies up at twice the entry speed and is despawned once above its spawn height.
			if(objY > GScreen.height + spriteHeight)
			{
				estate = EState.UNDEFINED;
				DestroyItem();
			}
		}
		else if(estate == EState.EXPLODE)
		{
			shakeDelta += Time.deltaTime;
			if(shakeDelta > 0.05f)
			{
				shakeDelta = 0;
				// Every 0.05 seconds the position jumps by a random whole number in -20..19 on
				// each axis, since the int Range excludes its max. Offsets accumulate, so the
				// shake wanders.
				float newX = UnityEngine.Random.Range(-20, 20) + transform.localPosition.x;
				float newY = UnityEngine.Random.Range(-20, 20) + transform.localPosition.y;
				transform.localPosition = new Vector3(newX, newY, transform.localPosition.z);
			}
		}
	}

	private void Shoot()
	{
		shootDelta += Time.deltaTime;
		// shootInterval starts at 0.1 and is replaced from SpawnParams after the first shot in
		// episodes 1 and 2.
		if(shootDelta > shootInterval)
		{
			MusicManager.GetInstance().PlaySound("fire04", 0.4f);
			shootDelta = 0;
			switchSprite = true;
			switchDelta = 0;
			switchMaxDelta = 0;

			int num = SpawnParams.GetBossShootNum();

			// Episode 1 fires the SpawnParams count of fly projectiles. Episode 2 ignores that
			// count and fires a circle of 4 or 2. In other episodes a shot only plays the sound
			// and flickers.
			if(GameState.CURRENT_EPISODE == 1)
			{
				shootInterval = SpawnParams.GetBossShootInterval();

				spawnController.SpawnFlyProjectile(num, gunTransform);
			}
			else if(GameState.CURRENT_EPISODE == 2)
			{
				shootInterval = SpawnParams.GetBossShootInterval();

				num = GameUtils.RandBool()?4:2;
				spawnController.SpawnProjectileCircle(num, gunTransform);
				Debug.Log("!!! shootInterval -> "+shootInterval);
			}
		}

		if(switchSprite)
		{
			switchMaxDelta += Time.deltaTime;

			switchDelta += Time.deltaTime;
			// Toggles both body frames every 0.07 seconds, about five times in the 0.4 second
			// window, then restores body_01 as the visible frame.
			if(switchDelta > 0.07f)
			{
				switchDelta = 0;
				body1.renderer.enabled = !body1.renderer.enabled;
				body2.renderer.enabled = !body2.renderer.enabled;
				if(spitters != null)
				{
					spitter1.renderer.enabled = !spitter1.renderer.enabled;
					spitter2.renderer.enabled = !spitter2.renderer.enabled;
				}
			}
			if(switchMaxDelta > switchMaxTime)
			{
				switchSprite = false;
				body1.renderer.enabled = true;
				body2.renderer.enabled = false;
				if(spitters != null)
				{
					spitter1.renderer.enabled = true;
					spitter2.renderer.enabled = false;
				}
			}
		}
	}
	#endregion
}
