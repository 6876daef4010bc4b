// Stands in for the scene files: what each scene holds that no script creates or looks up,
// with the inspector values the jobs need and the positions the scripts' coordinates assume.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes {

	static readonly Dictionary<string, Action> table = new Dictionary<string, Action> {
		["splash"] = Splash,
		["main_menu"] = MainMenu,
		["episodes"] = Episodes,
		["poo_gameplay"] = Gameplay,
	};

	// Engine.SceneBuilder: builds the scene that Application.loadedLevelName names
	public static void Build(string name) {
		if (!table.TryGetValue(name, out Action build)) {
			Debug.Log("[Host] no such scene: " + name);
			return;
		}
		Managers();
		build();
	}

	// in every scene; the purchase, ad and gps managers are found if they survived the last load
	static void Managers() {
		GameObject locale = Inactive("locale_manager", null);
		locale.AddComponent<LocaleManager>().localeXml =
			new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "locale.xml")));
		locale.SetActive(true);
		GameObject.FindWithTag(GameParams.PURCHASE_MANAGER_NAME).GetComponent<UnibillPaymentController>();
		GameObject.Find("ad_manager").GetComponent<AdManager>();
		GameObject.Find("gps_manager").GetComponent<GPSController>();
	}

	static void Splash() {
		GameObject cam = Camera(GameParams.MAIN_CAMERA_NAME, "anchor_middle_center");
		cam.AddComponent<SplashController>();
		cam.SetActive(true);
	}

	static void MainMenu() {
		GameObject cam = Camera(GameParams.MAIN_CAMERA_NAME, "anchor_middle_center");
		cam.AddComponent<MainMenuController>();
		At(cam, "menu/main_menu/play").AddComponent<PlayButtonController>();
		foreach (string[] p in new[] { new[] { "armor", "armor" }, new[] { "magnet", "magnet" }, new[] { "fast", "fastmove" }, new[] { "doubler", "doubler" } }) {
			At(cam, "menu/powerup_upgrade/" + p[0]).AddComponent<PowerupUpgradeController>().powerupName = p[1];
		}
		At(cam, "upgrades_tab/poo_counter").AddComponent<UpgradeCounterController>().type = 1;
		At(cam, "upgrades_tab/powerup_counter").AddComponent<UpgradeCounterController>().type = 2;
		At(cam, "menu/poo_upgrade/buy_doubler").AddComponent<PermanentFeatureController>().featureName = "doubler";
		At(cam, "menu/poo_upgrade/buy_upgrade_all").AddComponent<PermanentFeatureController>().featureName = "upgrade_all";
		cam.SetActive(true);
	}

	static void Episodes() {
		GameObject cam = Camera(GameParams.MAIN_CAMERA_NAME, "anchor_middle_center");
		cam.AddComponent<EpisodeController>().episodeUnlockedPrefab = Prefab("episode_unlocked", typeof(EpisodeUnlockedController));
		for (int i = 1; i <= 30; i++) {
			At(cam, "episodes/level_" + i).AddComponent<LevelController>().levelNum = i;
		}
		cam.SetActive(true);
	}

	static void Gameplay() {
		GameObject cam = Camera(GameParams.MAIN_CAMERA_NAME, "anchor_middle_center");
		cam.SetActive(true);
		Transform anchor = cam.transform.Find("anchor_middle_center");
		At(anchor.gameObject, "segments");
		At(anchor.gameObject, "items");

		GameObject hud = Camera(GameParams.HUD_CAMERA_NAME, "hud_anchor_middle_center");
		At(hud, "hud_anchor_upper_right").transform.localPosition = new Vector3(720, 1280, 0);
		hud.SetActive(true);

		// poo_anim before the game controller's scripts: its Awake (displayType 1) looks up the
		// GameController, whose Awake looks up poo_anim
		GameObject gc = new GameObject(GameParams.GAME_CONTROLLER_NAME);
		GameObject poo = Inactive("poo_anim", anchor);
		poo.AddComponent<PooMenuAnimController>().displayType = 1;
		poo.SetActive(true);

		GameController game = gc.GetComponent<GameController>();
		foreach (Type t in new[] { typeof(TouchController), typeof(SegmentComposer), typeof(ComboManager), typeof(SpawnController), typeof(WaterComposer) }) {
			gc.GetComponent(t);
		}
		GameObject paperIcon = Prefab("paper_icon", typeof(FanfareItemController));
		GameObject completed = Prefab("level_completed", typeof(LevelCompletedController));
		completed.GetComponent<LevelCompletedController>().paperIconPrefab = paperIcon;
		game.levelCompletePrefab = completed;
		GameObject failed = Prefab("level_failed", typeof(LevelFailedController));
		failed.GetComponent<LevelFailedController>().paperIconPrefab = paperIcon;
		game.levelFailedPrefab = failed;
		GameObject store = Prefab("before_start_store", typeof(BeforeStartStoreController));
		store.tag = "before_start_store";
		foreach (string[] p in new[] { new[] { "armor", "armor" }, new[] { "magnet", "magnet" }, new[] { "fast", "fastmove" }, new[] { "doubler", "doubler" } }) {
			GameObject item = Prefab(p[0], typeof(PowerupUpgradeController));
			item.transform.parent = store.transform;
			PowerupUpgradeController c = item.GetComponent<PowerupUpgradeController>();
			c.displayMode = 1;
			c.powerupName = p[1];
		}
		game.beforeStartStorePrefab = store;

		new GameObject("distance_tracker").AddComponent<DistanceTracker>();
	}

	// a camera at world (0, 0) (the screen's bottom left), 720 x 1280, its middle anchor at the
	// screen's centre; built inactive so that scripts added to it get their fields before Awake
	static GameObject Camera(string name, string anchor) {
		GameObject cam = Inactive(name, null);
		tk2dCamera c = cam.AddComponent<tk2dCamera>();
		c.nativeResolutionWidth = 720;
		c.nativeResolutionHeight = 1280;
		At(cam, anchor).transform.localPosition = new Vector3(360, 640, 0);
		return cam;
	}

	static GameObject Inactive(string name, Transform parent) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) {
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	// the descendant at "a/b/c", made where missing (Transform.Find makes a missing child)
	static GameObject At(GameObject root, string path) {
		Transform t = root.transform;
		foreach (string part in path.Split('/')) {
			t = t.Find(part);
		}
		return t.gameObject;
	}

	static GameObject Prefab(string name, Type script) {
		GameObject p = Engine.CreatePrefab(name);
		p.AddComponent(script);
		return p;
	}
}
