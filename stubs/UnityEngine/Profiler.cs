// Stand-in for Unity's Profiler: GetRuntimeMemorySize gives a plain estimate in bytes (a texture is
// width x height x 4, an audio clip 16-bit stereo at 44.1 kHz for its length, anything else 1 KB).
namespace UnityEngine
{
	public sealed class Profiler
	{
		public static int GetRuntimeMemorySize(Object o)
		{
			Texture texture = o as Texture;
			if (texture != null)
			{
				return texture.width * texture.height * 4;
			}
			AudioClip clip = o as AudioClip;
			if (clip != null)
			{
				return (int)(clip.length * 44100f * 4f);
			}
			return 1024;
		}
	}
}
