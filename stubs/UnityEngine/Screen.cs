// Stand-in for Unity's Screen, Resolution, QualitySettings, SystemInfo, DeviceType and Handheld (with its
// movie enums). The screen starts windowed at 1024x768 on a 1920x1080 desktop (Screen.currentResolution);
// SetResolution changes the size and full-screen flag at once. The device is a desktop, where
// Handheld.PlayFullScreenMovie plays nothing and returns false, as the engine does off a handheld device.
// EngineStatics.Reset() (internal, for Engine.Reset) puts back the start values of the statics of Screen,
// QualitySettings, AudioListener and RenderTexture.active.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
	}

	public sealed class Screen
	{
		static int widthValue = 1024;
		static int heightValue = 768;

		public static bool fullScreen;

		public static int width
		{
			get { return widthValue; }
		}

		public static int height
		{
			get { return heightValue; }
		}

		// The desktop's display mode.
		public static Resolution currentResolution
		{
			get { return new Resolution { width = 1920, height = 1080 }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			widthValue = width;
			heightValue = height;
			fullScreen = fullscreen;
		}

		internal static void ResetStatics()
		{
			widthValue = 1024;
			heightValue = 768;
			fullScreen = false;
		}
	}

	public enum BlendWeights
	{
		OneBone = 1,
		TwoBones = 2
	}

	public sealed class QualitySettings
	{
		public static BlendWeights blendWeights = BlendWeights.TwoBones;
	}

	public enum DeviceType
	{
		Handheld = 1,
		Desktop = 3
	}

	public sealed class SystemInfo
	{
		public static DeviceType deviceType
		{
			get { return DeviceType.Desktop; }
		}
	}

	public enum FullScreenMovieControlMode
	{
		CancelOnInput = 2
	}

	public enum FullScreenMovieScalingMode
	{
		AspectFill = 2
	}

	public sealed class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			return false;
		}
	}

	internal static class EngineStatics
	{
		internal static void Reset()
		{
			Screen.ResetStatics();
			QualitySettings.blendWeights = BlendWeights.TwoBones;
			AudioListener.ResetStatics();
			RenderTexture.active = null;
		}
	}
}
