// Stands in for the prefabs of the PoolManager pools: every object that SpawnController spawns by
// name, with the scripts, tags and children that its own code looks for. No art, no game logic.
using System;
using PathologicalGames;
using UnityEngine;

public static class Prefabs {

	/// <summary>
	/// Pool names used as keys into PoolManager.Pools; every prefab below goes into exactly one of
	/// these six pools.
	/// </summary>
	const string SEGMENTS = "Segments", DECOS = "Decos", COLLECTIBLES = "Collectibles",
		OBSTACLES = "Obstacles", ENEMIES = "Enemies", INGAME = "IngameItems";

	/// <summary>
	/// Builds every prefab and registers it; Host.Setup calls it before any scene is loaded.
	/// </summary>
	public static void Register() {
		// Segments: walls (tag "segment") and holders on the 11 x 8 tile grid, "kCOL,ROW" with k:
		// p paper, u random powerup, w water / m moving / g ground obstacle (random), G green dynamite, d deco
		string plain = "p5,2 p5,3 p5,4 d0,2 d10,5";
		Segment("segment_7", "p4,1 p5,2 p6,3 u5,5 w3,4 g7,6 d0,2 d10,5");
		Segment("segment_9", "p3,1 p4,2 p5,3 u6,5 w7,2 m2,5 g8,6 d0,3");
		foreach (string s in new[] { "7_start", "7_end", "7_9_glue", "9_start", "9_end", "9_7_glue" }) {
			Segment("segment_" + s, plain);
		}
		Segment("segment_9_chase", "p4,2 p6,2 g3,4 g7,4 g5,6 d0,3");
		Segment("segment_9_boss", "p3,2 p7,2 G5,4 g3,6 g7,6 d0,3");
		// Five tutorial segments, segment_tutorial_1 to segment_tutorial_5, all with the same
		// layout.
		for (int i = 1; i <= 5; i++) {
			Segment("segment_tutorial_" + i, "p5,2 p4,4 p6,6 d0,3");
		}
		Make(SEGMENTS, "water_layer_1", null, typeof(WaterLayerSegmentController), typeof(tk2dSprite));
		// The second layer differs only by layerId = 2, set on the prefab that Make returns; layer
		// 1 keeps the field's default.
		Make(SEGMENTS, "water_layer_2", null, typeof(WaterLayerSegmentController), typeof(tk2dSprite))
			.GetComponent<WaterLayerSegmentController>().layerId = 2;
		Make(SEGMENTS, "water_dark_wave", null, typeof(WaterDarkWaveController), typeof(tk2dSprite));

		Make(DECOS, "deco_plant", null, typeof(DecoTreeController));
		Make(DECOS, "deco_stone", null, typeof(tk2dSprite));

		// Collectibles: the hero's collider meets "my_collider"
		Collectible("toilet_paper", typeof(PaperController));
		Collectible("magnet", typeof(MagnetController));
		Collectible("armor", typeof(ArmorController));
		Collectible("turn_faster", typeof(TurnSpeedController));
		// Same script as turn_faster, told apart only by faster = false.
		Collectible("turn_slower", typeof(TurnSpeedController)).GetComponent<TurnSpeedController>().faster = false;
		Collectible("paper_doubler", typeof(CoinDoublerController));
		Collectible("mistery_box", typeof(MisteryBoxController));
		Make(COLLECTIBLES, "stars_bloom", null, typeof(StarsBloomController));
		Make(COLLECTIBLES, "fly_up_text", null, typeof(FlyUpTextController));

		// Obstacles: the collider child that each script looks up, tagged for HeroCollisionController
		Obstacle("obstacle_croco_water", typeof(CrocoController), "obstacle_collider", "obstacle_predator");
		Obstacle("obstacle_mine_water", typeof(MineController), "obstacle_collider", "obstacle_explosion");
		Obstacle("obstacle_bomb_water", typeof(BombController), "my_collider", "obstacle_explosion");
		Obstacle("obstacle_shark_moving", typeof(SharkController), "obstacle_collider", "obstacle_predator");
		Obstacle("obstacle_croco_moving", typeof(MovingCrocoController), "obstacle_collider", "obstacle_predator");
		Obstacle("obstacle_mine_moving", typeof(MovingMineController), "obstacle_collider", "obstacle_explosion");
		Obstacle("obstacle_small_ground", typeof(SmallObstacleController), "obstacle_collider", "obstacle_small");
		Obstacle("obstacle_acid_ground", typeof(AcidController), "my_collider", "obstacle_acid");
		// Built by hand because its collider child is named steam_collider and carries only a
		// BoxCollider, without ObstacleColliderController.
		Child(Make(OBSTACLES, "obstacle_steam_ground", null, typeof(SteamController)), "steam_collider", "obstacle_steam", typeof(BoxCollider));
		Obstacle("obstacle_dynamite_ground", typeof(DynamiteController), "obstacle_collider", "obstacle_explosion");
		Obstacle("obstacle_static_dynamite_ground", typeof(StaticDynamiteController), "obstacle_collider", "obstacle_explosion");
		Obstacle("obstacle_green_dynamite_ground", typeof(GreenDynamiteController), "obstacle_collider", "obstacle_green_dynamite");
		// Its collider child uses GreenDynamiteColliderController in place of the
		// ObstacleColliderController that Obstacle adds.
		Child(Make(OBSTACLES, "obstacle_green_dynamite_flying", null, typeof(GreenDynamiteFlyingController)),
			"my_collider", "obstacle_green_dynamite_flying", typeof(GreenDynamiteColliderController), typeof(BoxCollider));
		Make(OBSTACLES, "obstacle_explosion", null, typeof(ExplosionController));
		Make(OBSTACLES, "enemy_boss_explosion", null, typeof(EnemyBossExplosionController));
		Make(OBSTACLES, "smoke", null, typeof(SmokeController));

		// Enemies
		Child(Make(ENEMIES, "enemy_chase", null, typeof(EnemyChaseController)),
			"my_collider", "enemy_chase", typeof(ObstacleColliderController), typeof(BoxCollider));
		Make(ENEMIES, "enemy_chase_game_over", null, typeof(tk2dSprite));
		// Kept in a variable so that two children can be hung under it: the tagged collider and
		// enemy_bar.
		GameObject boss = Make(ENEMIES, "enemy_boss", null, typeof(EnemyBossController));
		Child(boss, "my_collider", "enemy_boss", typeof(EnemyBossColliderController), typeof(BoxCollider));
		Child(boss, "enemy_bar", null, typeof(EnemyBarController));
		Child(Make(ENEMIES, "fly_projectile", null, typeof(FlyProjectileController)),
			"obstacle_collider", "obstacle_projectile", typeof(ObstacleColliderController), typeof(BoxCollider));

		// IngameItems: the hero (found by tag "hero"), its explosion, the notify anims
		GameObject hero = Make(INGAME, "hero", "hero", typeof(HeroController));
		Child(hero, "hero_collider", "hero_collider", typeof(HeroCollisionController), typeof(BoxCollider));
		Child(hero, "hero_side_collider", "hero_side_collider", typeof(SideHeroCollisionController), typeof(BoxCollider));
		Child(Make(INGAME, "hero_exploded", null, typeof(HeroExplodedController)), "poo_exp1", null, typeof(HeroExplodedPooController));
		Make(INGAME, "hero_exploded_part", null, typeof(HeroExplodedPartController), typeof(tk2dSprite));
		GameObject notify = Make(INGAME, "notify_anim", null, typeof(NotifyAnimController));
		// Six sprite children, one per combo or alert animation, all under the single notify_anim
		// prefab.
		foreach (string anim in new[] { "combo_2", "combo_3", "combo_4", "combo_5", "alert_run", "alert_victory" }) {
			Child(notify, anim, null, typeof(tk2dSprite));
		}
	}

	/// <summary>
	/// The prefab is created outside the scene, so adding scripts runs no Awake, and is then
	/// registered in the named pool; returning it lets callers set fields or add children
	/// afterwards.
	/// </summary>
	static GameObject Make(string pool, string name, string tag, params Type[] scripts) {
		GameObject p = Engine.CreatePrefab(name);
		Add(p, tag, scripts);
		PoolManager.Pools[pool].RegisterPrefab(p);
		return p;
	}

	/// <summary>
	/// Children are parented but never registered in a pool: they exist only inside their parent's
	/// hierarchy.
	/// </summary>
	static GameObject Child(GameObject parent, string name, string tag, params Type[] scripts) {
		GameObject c = Engine.CreatePrefab(name);
		c.transform.parent = parent.transform;
		Add(c, tag, scripts);
		return c;
	}

	/// <summary>
	/// A null tag leaves the object's default tag; scripts are added in the order given.
	/// </summary>
	static void Add(GameObject go, string tag, Type[] scripts) {
		if (tag != null) {
			go.tag = tag;
		}
		foreach (Type t in scripts) {
			go.AddComponent(t);
		}
	}

	static GameObject Collectible(string name, Type script) {
		GameObject p = Make(COLLECTIBLES, name, null, script);
		// Every collectible gets the same collider child, named my_collider and tagged
		// collectible.
		Child(p, "my_collider", "collectible", typeof(CollectibleCollisionController), typeof(BoxCollider));
		return p;
	}

	static void Obstacle(string name, Type script, string collider, string tag) {
		// The collider child's name and tag vary per obstacle; it always carries
		// ObstacleColliderController and a BoxCollider.
		Child(Make(OBSTACLES, name, null, script), collider, tag, typeof(ObstacleColliderController), typeof(BoxCollider));
	}

	/// <summary>
	/// layout is a list of entries such as p4,1: a kind letter followed by column and row.
	/// </summary>
	static void Segment(string name, string layout) {
		GameObject s = Make(SEGMENTS, name, null, typeof(SegmentController));
		// Every segment gets one walls child tagged segment, whatever its layout.
		Child(s, "walls", "segment", typeof(BoxCollider));
		// Entries must be separated by single spaces: an empty entry makes Substring(1) throw, and
		// a non-numeric column or row makes int.Parse throw.
		foreach (string h in layout.Split(' ')) {
			string[] cr = h.Substring(1).Split(',');
			// The holder's name keeps the whole entry, for example holder_p4,1.
			GameObject holder = Child(s, "holder_" + h, null, typeof(tk2dSprite));
			// Tile to local position: for p4,1 this gives x = 4 * TILE_W + 1 and y = 1 * TILE_H +
			// 1, at z = -1.
			holder.transform.localPosition = new Vector3(int.Parse(cr[0]) * SegmentComposer.TILE_W + 1, int.Parse(cr[1]) * SegmentComposer.TILE_H + 1, -1);
			char k = h[0];
			if (k == 'p' || k == 'u') {
				// p asks for toilet_paper, while u asks for the name powerup, which no prefab here
				// is registered under.
				holder.AddComponent<CollectibleHolder>().collectibleName = k == 'p' ? "toilet_paper" : "powerup";
			}
			else if (k == 'd') {
				holder.AddComponent<DecoHolder>();
			}
			else {
				// Every other letter, including unknown ones, becomes an obstacle holder.
				ObstacleHolder o = holder.AddComponent<ObstacleHolder>();
				// w gives 0, m gives 1, and g, G or any other letter gives 2.
				o.obstacleType = k == 'w' ? 0 : k == 'm' ? 1 : 2;
				// Every obstacle holder gets the same distance of 3 tiles.
				o.distanceInTiles = 3;
				// Only G names a fixed prefab; every other kind leaves obstacleName null.
				o.obstacleName = k == 'G' ? "obstacle_green_dynamite_ground" : null;
			}
		}
	}
}
