/*
 * Static helpers for scene objects: a depth-first search for a named descendant, a coin flip, and
 * setters that apply a colour to every tk2d sprite, or a layer to every object, under a root.
 */
using UnityEngine;

public class GameUtils {

	// child or deeper descendant (depth first) named name
	public static GameObject FindChild(GameObject parent, string name) {
		Transform found = FindInChildren(parent.transform, name);
		if (found == null) {
			// Falls back to Transform.Find, which also takes a path such as "a/b"; the recursive
			// search compares single names only.
			found = parent.transform.Find(name);
		}
		return found != null ? found.gameObject : null;
	}

	private static Transform FindInChildren(Transform parent, string name) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			if (child.name == name) {
				return child;
			}
			// Depth first, so a child's descendants are searched before its later siblings.
			Transform found = FindInChildren(child, name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	public static bool RandBool() {
		// The upper bound is exclusive, so the result is 0 or 1 with even chance.
		return Random.Range(0, 2) == 1;
	}

	public static void SetColorFromRoot(GameObject root, Color color) {
		foreach (tk2dBaseSprite sprite in root.GetComponentsInChildren<tk2dBaseSprite>()) {
			sprite.color = color;
		}
	}

	public static void SetLayerRecursively(GameObject go, int layer) {
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; i++) {
			SetLayerRecursively(go.transform.GetChild(i).gameObject, layer);
		}
	}
}
