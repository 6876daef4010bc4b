// Stand-in for Unity's engine: assets (TextAsset, Texture2D, AudioClip).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public class Texture2D : Object
	{
		internal Texture2D() { }
	}

	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			// Only the name is kept here; Unity's Create builds a clip of lengthSamples samples.
			return new AudioClip { _name = name };
		}
	}
}
