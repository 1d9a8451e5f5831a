// Stand-in for Unity's Time: frames advance by Engine.StepSeconds (not the wall clock), so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		internal static float deltaTimeValue;
		internal static int frameCountValue;

		public static float timeScale = 1f;

		// Scaled duration of the current frame.
		public static float deltaTime
		{
			get { return deltaTimeValue; }
		}

		// Scaled time since the start.
		public static float time
		{
			get { return (float)Engine.timeD; }
		}

		// Unscaled time since the start (one step per frame).
		public static float realtimeSinceStartup
		{
			get { return (float)Engine.realtimeD; }
		}

		public static int frameCount
		{
			get { return frameCountValue; }
		}
	}
}
