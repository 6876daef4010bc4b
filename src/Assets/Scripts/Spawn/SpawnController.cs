/*
 * Creates and removes in-game objects through PoolManager pools: track segments, water layers, the
 * hero, obstacles, decos, collectibles, enemies, projectiles and HUD notices. PrepareSegmentDefs
 * turns the current level's steps into an ordered list of segment definitions, and
 * SpawnNextSegment hands them out one per call. Ground obstacles read the current definition to
 * decide when dynamite appears. Free items can be tracked in a map from object to pool name, which
 * Reset uses to despawn them together. Scene anchors are looked up by name on first use and
 * cached.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class SpawnController : MonoBehaviour {

	/// <summary>
	/// These name lists are picked from at random when a caller passes a null name.
	/// </summary>
	static string[] WATER_OBSTACLES = { "obstacle_croco_water", "obstacle_mine_water", "obstacle_bomb_water" };
	static string[] MOVING_OBSTACLES = { "obstacle_shark_moving", "obstacle_croco_moving", "obstacle_mine_moving" };
	static string[] GROUND_OBSTACLES = { "obstacle_small_ground", "obstacle_acid_ground", "obstacle_steam_ground", "obstacle_dynamite_ground", "obstacle_static_dynamite_ground" };
	static string[] DECOS = { "deco_plant", "deco_stone" };
	/// <summary>
	/// The tutorial segments are named segment_tutorial_1 to segment_tutorial_5, and the fifth is
	/// marked last.
	/// </summary>
	const int TUTORIAL_SEGMENTS_NUM = 5;

	/// <summary>
	/// segmentIndex is the index of the next definition to spawn.
	/// </summary>
	List<SegmentSpawnDef> segmentDefs = new List<SegmentSpawnDef>();
	/// <summary>
	/// Null during the tutorial, so ground obstacles there come from the random list with no
	/// dynamite count.
	/// </summary>
	SegmentSpawnDef currentDef;
	int segmentIndex;
	int tutorialIndex;
	/// <summary>
	/// Ground obstacles spawned since the last dynamite in a chase or boss run. It is set to zero
	/// at the first segment of each run.
	/// </summary>
	int groundNum;

	/// <summary>
	/// Each tracked object is stored with its pool name, because Reset must return each one to the
	/// pool it came from.
	/// </summary>
	Dictionary<GameObject, string> spawnedItems = new Dictionary<GameObject, string>();
	Transform anchor, hudAnchor, segments, items;
	Transform exploded;
	EnemyChaseController chaseEnemy;
	EnemyBossController bossEnemy;

	Transform Anchor {
		// Under Unity's equality a destroyed cached anchor compares equal to null, so it is looked
		// up again.
		get { return anchor != null ? anchor : anchor = GameUtils.FindChild(GameObject.Find(GameParams.MAIN_CAMERA_NAME), "anchor_middle_center").transform; }
	}

	Transform Items {
		get { return items != null ? items : items = GameObject.Find("items").transform; }
	}

	/// <summary>
	/// The first dark wave appears as soon as the component starts.
	/// </summary>
	void Start () {
		SpawnNextWaterDarkWave();
	}

	Transform Spawn(string pool, string name, Transform parent, Vector3 localPos) {
		return PoolManager.Pools[pool].Spawn(name, parent, localPos);
	}

	// a free item at a world position; tracked ones are cleared by Reset
	Transform SpawnAt(string pool, string name, Transform parent, Vector3 pos, bool track) {
		Transform t = Spawn(pool, name, parent, Vector3.zero);
		// The item is spawned at local zero and then moved, so pos is a world position whatever
		// the parent is.
		t.position = pos;
		if (track) {
			spawnedItems[t.gameObject] = pool;
		}
		return t;
	}

	static string Pick(string[] names) {
		// The integer Random.Range excludes its upper bound, so any index from 0 to Length - 1 can
		// come out.
		return names[Random.Range(0, names.Length)];
	}

	static void SetStatic(Transform t, bool itemStatic) {
		// This covers the item and every child item. Free items placed in the world get true,
		// items on segments false.
		foreach (AbstractItemController item in t.gameObject.GetComponentsInChildren<AbstractItemController>()) {
			item.ItemStatic = itemStatic;
		}
	}

	// SEGMENTS

	public void PrepareSegmentDefs() {
		segmentDefs.Clear();
		segmentIndex = 0;
		tutorialIndex = 0;
		groundNum = 0;
		// Example: steps SEG_7 x2 then SEG_9_CHASE x3 give SEG_7_START, SEG_7, SEG_7,
		// SEG_7_9_GLUE, three chase segments and SEG_9_END, which is 8 definitions.
		bool wide = false;
		foreach (LevelStep step in GameState.CURRENT_LEVEL.Steps) {
			// Every type except SEG_7 counts as wide here.
			bool stepWide = step.Type != SegmentType.SEG_7;
			if (segmentDefs.Count == 0) {
				AddDef(stepWide ? SegmentType.SEG_9_START : SegmentType.SEG_7_START);
			}
			else if (stepWide != wide) {
				// Glue is added only where the width changes between steps.
				AddDef(stepWide ? SegmentType.SEG_7_9_GLUE : SegmentType.SEG_9_7_GLUE);
			}
			wide = stepWide;
			for (int i = 0; i < step.Num; i++) {
				SegmentSpawnDef def = AddDef(step.Type);
				bool chase = step.Type == SegmentType.SEG_9_CHASE;
				bool boss = step.Type == SegmentType.SEG_9_BOSS;
				// With Num 1, the single segment is both the first and the last of its run.
				def.BeforeChase = chase && i == 0;
				def.AfterChase = chase && i == step.Num - 1;
				def.BeforeBoss = boss && i == 0;
				def.AfterBoss = boss && i == step.Num - 1;
			}
		}
		AddDef(wide ? SegmentType.SEG_9_END : SegmentType.SEG_7_END);
		// The count includes the start, glue and end pieces.
		GameState.CURRENT_SEGMENTS_NUM = segmentDefs.Count;
		Debug.Log("[PrepareSegmentDefs] level -> " + GameState.CURRENT_LEVEL_NUM + " | segments -> " + segmentDefs.Count);
	}

	SegmentSpawnDef AddDef(SegmentType t) {
		// A definition's Id is its index in the list.
		SegmentSpawnDef def = new SegmentSpawnDef(segmentDefs.Count, t);
		segmentDefs.Add(def);
		return def;
	}

	public Transform SpawnNextSegment(Vector3 pos) {
		// Returns null once every definition has been spawned.
		if (segmentIndex >= segmentDefs.Count) {
			return null;
		}
		currentDef = segmentDefs[segmentIndex++];
		if (currentDef.BeforeChase || currentDef.BeforeBoss) {
			// Each chase or boss run restarts the dynamite count.
			groundNum = 0;
		}
		// Substring(3) drops "SEG" and keeps the underscore, so SEG_9_CHASE becomes
		// "segment_9_chase".
		string name = "segment" + currentDef.Type.ToString().Substring(3).ToLower();
		// segmentIndex is already incremented, so last is true only for the final definition.
		Transform t = SpawnSegment(name, pos, currentDef.RawType, segmentIndex == segmentDefs.Count);
		SegmentController sc = t.GetComponent<SegmentController>();
		sc.BeforeChase = currentDef.BeforeChase;
		sc.AfterChase = currentDef.AfterChase;
		sc.BeforeBoss = currentDef.BeforeBoss;
		sc.AfterBoss = currentDef.AfterBoss;
		Debug.Log("[SpawnNextSegment] id -> " + currentDef.Id + " | type -> " + currentDef.Type + " | last -> " + sc.Last);
		return t;
	}

	public Transform SpawnNextSegmentForSteeringTutorial(Vector3 pos) {
		if (tutorialIndex >= TUTORIAL_SEGMENTS_NUM) {
			return null;
		}
		currentDef = null;
		tutorialIndex++;
		Debug.Log("[SpawnNextSegmentForSteeringTutorial] segment -> " + tutorialIndex);
		// All tutorial segments are typed as 7-wide.
		return SpawnSegment("segment_tutorial_" + tutorialIndex, pos, SegmentSpawnDef.SEGMENT_7, tutorialIndex == TUTORIAL_SEGMENTS_NUM);
	}

	Transform SpawnSegment(string name, Vector3 pos, int rawType, bool last) {
		if (segments == null) {
			segments = GameObject.Find("segments").transform;
		}
		Transform t = Spawn(SpawnParams.SEGMENTS_POOL_NAME, name, segments, pos);
		SegmentController sc = t.GetComponent<SegmentController>();
		sc.segmentType = rawType;
		sc.Last = last;
		return t;
	}

	// WATER

	public Transform SpawnWaterLayer(Vector3 pos, int layerId) {
		// Water layers go under the main anchor, not under "segments".
		Transform t = Spawn(SpawnParams.SEGMENTS_POOL_NAME, "water_layer_" + layerId, Anchor, pos);
		t.GetComponent<WaterLayerSegmentController>().layerId = layerId;
		return t;
	}

	public void SpawnNextWaterDarkWave() {
		// Placed at the top of the screen, one z unit below Z_WATER_SEGMENTS.
		Spawn(SpawnParams.SEGMENTS_POOL_NAME, "water_dark_wave", Anchor, new Vector3(0, GScreen.height, SpawnParams.Z_WATER_SEGMENTS - 1));
	}

	// HERO

	public GameObject SpawnHero() {
		return Spawn(SpawnParams.INGAME_ITEMS_POOL_NAME, "hero", Anchor, new Vector3(0, -200, SpawnParams.Z_ACTION)).gameObject;
	}

	public void SpawnPooExploded() {
		// It is tracked so that Reset removes it. SpawnAt sets a world position, so the anchor's
		// world z is added.
		exploded = SpawnAt(SpawnParams.INGAME_ITEMS_POOL_NAME, "hero_exploded", Anchor, new Vector3(GameState.HERO_X_POS, GameState.HERO_Y_POS, Anchor.position.z + SpawnParams.Z_ACTION), true);
	}

	public void SpawnPooExploadedParts() {
		// Needs SpawnPooExploded first. Parts scatter up to 80 units sideways and 60 up or down
		// around poo_exp1.
		Vector3 pos = GameUtils.FindChild(exploded.gameObject, "poo_exp1").transform.position;
		for (int i = 0; i < 6; i++) {
			Vector3 partPos = new Vector3(pos.x + Random.Range(-80f, 80f), pos.y + Random.Range(-60f, 60f), pos.z);
			SpawnAt(SpawnParams.INGAME_ITEMS_POOL_NAME, "hero_exploded_part", Anchor, partPos, false);
		}
	}

	// ITEMS ON SEGMENTS

	public Transform SpawnPowerupOnSegment(string name, Transform segment) {
		// A null name spawns toilet_paper.
		Transform t = Spawn(SpawnParams.COLLECTIBLES_POOL_NAME, name != null ? name : "toilet_paper", segment, new Vector3(0, 0, -1));
		SetStatic(t, false);
		return t;
	}

	public void SpawnPowerup(string name, Vector3 pos) {
		SetStatic(SpawnAt(SpawnParams.COLLECTIBLES_POOL_NAME, name, Items, pos, true), true);
	}

	Transform SpawnObstacle(Transform parent, string name) {
		Transform t = Spawn(SpawnParams.OBSTACLES_POOL_NAME, name, parent, Vector3.zero);
		SetStatic(t, false);
		return t;
	}

	public Transform SpawnObstacleWater(Transform parent, string name) {
		return SpawnObstacle(parent, name != null ? name : Pick(WATER_OBSTACLES));
	}

	public Transform SpawnObstacleMoving(Transform parent, int distanceInTiles, string name) {
		Transform t = SpawnObstacle(parent, name != null ? name : Pick(MOVING_OBSTACLES));
		foreach (AbstractMovingController moving in t.gameObject.GetComponentsInChildren<AbstractMovingController>()) {
			moving.DistanceInTiles = distanceInTiles;
		}
		return t;
	}

	// in chase and boss segments the ground holds small obstacles, and every TRESHOLD-th one is
	// dynamite (chase) or green dynamite (boss); -1: none
	public Transform SpawnObstacleGround(Transform parent, string name) {
		bool chase = currentDef != null && currentDef.Type == SegmentType.SEG_9_CHASE;
		bool boss = currentDef != null && currentDef.Type == SegmentType.SEG_9_BOSS;
		if (name == null) {
			name = chase || boss ? "obstacle_small_ground" : Pick(GROUND_OBSTACLES);
		}
		// Example with threshold 3: the first and second ground obstacles are small and the third
		// is dynamite, and the count goes back to 0. With -1 nothing is counted.
		int treshold = chase ? GameState.CHASE_DYNAMITE_TRESHOLD : boss ? GameState.BOSS_DYNAMITE_TRESHOLD : -1;
		if (treshold >= 0 && ++groundNum >= treshold) {
			groundNum = 0;
			name = chase ? "obstacle_dynamite_ground" : "obstacle_green_dynamite_ground";
		}
		return SpawnObstacle(parent, name);
	}

	public void DespawnObstacle(Transform t) {
		// Removing an untracked object from the map does nothing.
		spawnedItems.Remove(t.gameObject);
		PoolManager.Pools[SpawnParams.OBSTACLES_POOL_NAME].Despawn(t);
	}

	public Transform SpawnDeco(Transform parent, string decoName) {
		return Spawn(SpawnParams.DECOS_POOL_NAME, decoName != null ? decoName : Pick(DECOS), parent, Vector3.zero);
	}

	public void DespawnNormalDeco(Transform t) {
		// A null deco is tolerated.
		if (t != null) {
			PoolManager.Pools[SpawnParams.DECOS_POOL_NAME].Despawn(t);
		}
	}

	public Transform SpawnSmoke(Transform parent) {
		return Spawn(SpawnParams.OBSTACLES_POOL_NAME, "smoke", parent, new Vector3(0, 0, -5));
	}

	public void SpawnObstacleExplosion(Vector3 pos) {
		SpawnAt(SpawnParams.OBSTACLES_POOL_NAME, "obstacle_explosion", Items, pos, false);
	}

	public void SpawnObstacleExplosion(Transform t) {
		Spawn(SpawnParams.OBSTACLES_POOL_NAME, "obstacle_explosion", t, new Vector3(0, 0, -10));
	}

	public void SpawnStarsBloom(Vector3 pos) {
		SpawnAt(SpawnParams.COLLECTIBLES_POOL_NAME, "stars_bloom", Items, pos, false);
	}

	// the hero has just touched the green dynamite: it flies up from the hero
	public void SpawnGreenDynamiteFlying(Vector3 pos) {
		// Placed at the hero, 20 z units below the action depth, and tracked for Reset.
		SpawnAt(SpawnParams.OBSTACLES_POOL_NAME, "obstacle_green_dynamite_flying", Items, new Vector3(GameState.HERO_X_POS, GameState.HERO_Y_POS, Items.position.z + SpawnParams.Z_ACTION - 20), true);
	}

	public void RemoveSpawnedItem(GameObject go) {
		spawnedItems.Remove(go);
	}

	public void Reset(bool revive) {
		Debug.Log("[Reset] revive -> " + revive + " | items -> " + spawnedItems.Count);
		// The map is copied and cleared before despawning. Inactive or destroyed entries are
		// skipped.
		List<KeyValuePair<GameObject, string>> despawn = new List<KeyValuePair<GameObject, string>>(spawnedItems);
		spawnedItems.Clear();
		foreach (KeyValuePair<GameObject, string> item in despawn) {
			if (item.Key != null && item.Key.activeSelf) {
				PoolManager.Pools[item.Value].Despawn(item.Key.transform);
			}
		}
		// SpawnParams is reset after the items, with the same revive flag.
		SpawnParams.ResetParams(revive);
	}

	// HUD

	public void SpawnFlyUpText(int value, Vector3 pos) {
		FlyUpTextController text = SpawnAt(SpawnParams.COLLECTIBLES_POOL_NAME, "fly_up_text", Items, pos, false).GetComponent<FlyUpTextController>();
		text.FlyValue = value;
		text.SetStartPosition();
	}

	// SIDE has no animation of its own: it comes in from the side (GO_IN)
	public void SpawnNotifyAnim(string animName, NotifyEffect effect, float inDelay, float stayDelay) {
		if (hudAnchor == null) {
			hudAnchor = GameUtils.FindChild(GameObject.Find(GameParams.HUD_CAMERA_NAME), "hud_anchor_middle_center").transform;
		}
		Transform t = Spawn(SpawnParams.INGAME_ITEMS_POOL_NAME, "notify_anim", hudAnchor, new Vector3(0, 0, SpawnParams.Z_HUD));
		NotifyAnimController notify = t.GetComponent<NotifyAnimController>();
		notify.ShowAnim(animName);
		// SIDE is shown as GO_IN.
		notify.SetAnim(animName, effect == NotifyEffect.SIDE ? NotifyEffect.GO_IN : effect, inDelay, stayDelay);
	}

	// CHASE

	public void SpawnChaseEnemy() {
		// The enemy starts one screen height below the centre.
		chaseEnemy = Spawn(SpawnParams.ENEMIES_POOL_NAME, "enemy_chase", Items, new Vector3(0, -GScreen.height, SpawnParams.Z_ACTION)).GetComponent<EnemyChaseController>();
	}

	public void CloseUpChaseEnemy() {
		if (chaseEnemy != null) {
			chaseEnemy.CloseUp();
		}
	}

	public void DespawnChaseEnemy() {
		if (chaseEnemy != null) {
			chaseEnemy.DespawnTrigger();
			// The reference is dropped, so a second call does nothing.
			chaseEnemy = null;
		}
	}

	public void SpawnChaseEnemyGameOver(Vector3 pos) {
		// Tracked so that Reset removes it with the other items.
		spawnedItems[Spawn(SpawnParams.ENEMIES_POOL_NAME, "enemy_chase_game_over", Items, pos).gameObject] = SpawnParams.ENEMIES_POOL_NAME;
	}

	// BOSS

	public void SpawnBossEnemy() {
		// The boss starts one screen height above the centre, with HP taken from GameState.
		bossEnemy = Spawn(SpawnParams.ENEMIES_POOL_NAME, "enemy_boss", Items, new Vector3(0, GScreen.height, SpawnParams.Z_ACTION)).GetComponent<EnemyBossController>();
		bossEnemy.HP = GameState.SetEnemyMaxHP();
	}

	public void DespawnBossEnemy() {
		if (bossEnemy != null) {
			bossEnemy.TriggerFlyOut();
			bossEnemy = null;
		}
	}

	public void SpawnEnemyBossExplosion(Vector3 pos) {
		SpawnAt(SpawnParams.OBSTACLES_POOL_NAME, "enemy_boss_explosion", Items, pos, false);
	}

	// num projectiles from the gun: side by side straight down, or spread round
	public void SpawnFlyProjectile(int num, Transform gun) {
		for (int i = 0; i < num; i++) {
			// Offsets are 60 units apart around the gun: num 3 gives -60, 0 and 60, and num 2
			// gives -30 and 30.
			Vector3 pos = new Vector3(gun.position.x + (i - (num - 1) / 2f) * 60f, gun.position.y, gun.position.z);
			SpawnAt(SpawnParams.ENEMIES_POOL_NAME, "fly_projectile", Items, pos, true).localEulerAngles = Vector3.zero;
		}
	}

	public void SpawnProjectileCircle(int num, Transform gun) {
		for (int i = 0; i < num; i++) {
			// Evenly spaced angles: num 4 gives 0, 90, 180 and 270 degrees.
			SpawnAt(SpawnParams.ENEMIES_POOL_NAME, "fly_projectile", Items, gun.position, true).localEulerAngles = new Vector3(0, 0, 360f / num * i);
		}
	}
}
