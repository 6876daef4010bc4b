// Stand-in for 2D Toolkit (tk2d): the camera, sprites and text mesh the game drives; fields and values only, no drawing.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 720, nativeResolutionHeight = 1280;
	public float ZoomFactor = 1f;
	readonly tk2dCameraResolutionOverride resolutionOverride = new tk2dCameraResolutionOverride();

	public Vector2 NativeResolution => new Vector2(nativeResolutionWidth, nativeResolutionHeight);
	/// <summary>
	/// The native size here; 2D Toolkit gives the screen's actual resolution.
	/// </summary>
	public Vector2 TargetResolution => NativeResolution;
	public tk2dCameraResolutionOverride CurrentResolutionOverride => resolutionOverride;
}

public class tk2dCameraResolutionOverride
{
	public enum AutoScaleMode { None, PixelPerfect }

	public AutoScaleMode autoScaleMode;
}

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public bool FlipX;

	// no art, so no extent
	public Bounds GetBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public void Commit() { }
}
