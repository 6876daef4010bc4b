/*
 * Logs the scene name, then hands it to Application.LoadLevel.
 */
using UnityEngine;

public class LevelLoader {

	public static void LoadLevel(string sceneName) {
		Debug.Log("[LevelLoader] LoadLevel -> " + sceneName);
		Application.LoadLevel(sceneName);
	}
}
