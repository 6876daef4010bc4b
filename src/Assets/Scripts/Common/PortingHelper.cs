/*
 * Static display settings shared across the game. SetRes stores the target resolution, derives a
 * vertical background rescale factor and picks a Res bucket from the screen size, swapping the
 * axes when ORIENT is not PORTRAIT. FitBackground and FixStatusBar adjust a transform or camera,
 * and the Get*Pos helpers return points derived from GScreen. Until SetRes runs, RES keeps its
 * default and the float fields stay 0.
 */
using UnityEngine;

public class PortingHelper: MonoBehaviour
{	
	public static Res RES = Res.RES_AND_1024x600;
	
	public static bool NATIVE_RESOLUTION = false;	

	public static float TARGET_RESOLUTION_X;
	public static float TARGET_RESOLUTION_Y;
	public static float BG_RESCALE_FACTOR_Y;

	public static Orient ORIENT = Orient.PORTRAIT;

	public static float ML_HD_RATIO;

	public static void SetRes (Vector2 targetResolution, Vector2 nativeResolution)
	{		
		// Fixed at 0.625 before rounding; Mathf.Round sends halves to the even integer, so 62.5
		// rounds to 62 and the stored ratio is 0.62.
		ML_HD_RATIO = 0.625f;
		ML_HD_RATIO = Mathf.Round(ML_HD_RATIO*100)/100;

		Debug.Log("ML_HD_RATIO -> " + ML_HD_RATIO);

		TARGET_RESOLUTION_X = targetResolution.x;
		TARGET_RESOLUTION_Y = targetResolution.y;

		// borders

		float targetBgHeight = TARGET_RESOLUTION_X * nativeResolution.y / nativeResolution.x; // 600 * 480 / 800 = 360		
		Debug.Log("targetBgHeight -> " + targetBgHeight);
		BG_RESCALE_FACTOR_Y = targetResolution.y/targetBgHeight; // 800 / 360 = 2.222

		Debug.Log("[PRE] BG_RESCALE_FACTOR_Y -> " + BG_RESCALE_FACTOR_Y);

		// Clamp so the background is never shrunk; e.g. target 1080x1600 with native 480x800 gives
		// a height of 1800 and a factor of 0.89, raised to 1.
		if (BG_RESCALE_FACTOR_Y < 1)
		{
			BG_RESCALE_FACTOR_Y = 1;
		}

		Debug.Log("BG_RESCALE_FACTOR_Y -> " + BG_RESCALE_FACTOR_Y);

		BG_RESCALE_FACTOR_Y = Mathf.Round(BG_RESCALE_FACTOR_Y*100)/100;

		Debug.Log("BG_RESCALE_FACTOR_Y [ROUNDED] -> " + BG_RESCALE_FACTOR_Y);

		float ww; float hh;

		// In landscape the axes are swapped so the table below, written short side first, also
		// matches rotated screens.
		if (ORIENT == Orient.PORTRAIT)
		{
			ww = targetResolution.x;
			hh = targetResolution.y;

			Debug.Log("[SetRes-PORTRAIT] W:"+ww+" | H:"+hh);

		} else {

			ww = targetResolution.y;
			hh = targetResolution.x;

			Debug.Log("[SetRes-LANDSCAPE] W:"+hh+" | H:"+ww);

		}		

		if (ww == 600 && hh == 1024)
		{
			RES = Res.RES_AND_1024x600;
		}
		else if (ww == 1080 && hh == 1920)
		{
			RES = Res.RES_AND_1920x1080;
		}
		else if (ww == 1020 && hh == 1920)
		{
			RES = Res.RES_AND_1920x1080;
		}
		else if (ww == 720 && hh == 1280)
		{
			RES = Res.RES_AND_1280x720;
		}
		else if (ww == 800 && hh == 1280)
		{
			RES = Res.RES_AND_1280x800;
		}
		else if (ww == 540 && hh == 960)
		{
			RES = Res.RES_AND_960x540;
		}
		else if (ww == 480 && (hh == 800 || hh == 854))
		{
			RES = Res.RES_AND_SD;
		}		
		else if (ww == 320 && hh == 480)
		{
			RES = Res.RES_AND_SD_480x320;
		}
		else if (ww <= 540 && hh <= 960)
		{
			RES = Res.RES_AND_960x540;
		}
		else if (ww > 540 && hh > 960)
		{
			RES = Res.RES_AND_HD_CUSTOM;
		}
		else
		{
			RES = Res.RES_AND_SD;
		}

		Debug.Log("[PORTING INFO] RES -> " + RES);
	}

	public static void FixStatusBar(tk2dCamera cam)
	{
		int nativeResolutionWidth = cam.nativeResolutionWidth;
		float targetResolutionWidth = cam.TargetResolution.x;
		float targetResolutionHeight = cam.TargetResolution.y;

		// Only an 800-wide screen whose target width matches it and whose target height lies
		// between 1100 and the screen height, e.g. 800x1280 with target height 1216.
		if (
			GScreen.width == 800 && 
			targetResolutionWidth == GScreen.width && 
			targetResolutionHeight >= 1100 && 
			targetResolutionHeight <= GScreen.height
		)
		{
			tk2dCameraResolutionOverride or = cam.CurrentResolutionOverride;
			or.autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.PixelPerfect;
		}
	}

	public static void FitBackground(Transform _transform)
	{
		// Aspect compared with 9:16; e.g. 1080x2160 gives 0.5 and a uniform scale of 1.125, while
		// wider aspects leave the scale unchanged.
		float res = GScreen.TARGET_RES_X / GScreen.TARGET_RES_Y;

		if (res < 0.5625f) // FULL HD
		{
			float deltaScale = 0.5625f / res;
			_transform.localScale = new Vector3(deltaScale, deltaScale, deltaScale);
		}
	}

	public static Vector3 GetCenterPos(float z)
	{
		return new Vector3(GScreen.width/2, GScreen.height/2, z);
	}

	public static Vector3 GetPosForSplashLogo(float z)
	{
		return new Vector3(GScreen.width/2, GScreen.height/2, z);
	}

	public static Vector3 GetPosForLoadingText(float z)
	{
		return new Vector3(GScreen.width/2, GScreen.height/4, z);
	}
}
