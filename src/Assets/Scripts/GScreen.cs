using UnityEngine;

// design resolution, filled in by the splash from the main tk2dCamera
public class GScreen {
	/// <summary>
	/// Both stay zero until assigned, so earlier reads see 0.
	/// </summary>
	public static float width;
	public static float height;

	public static float TARGET_RES_X;
	public static float TARGET_RES_Y;
}
