// Stand-in for Unity's Random: one seeded generator (seed 0 until a caller or the host sets
// Random.seed), so runs repeat exactly. Range(int, int) excludes max; value and
// Range(float, float) include both ends.
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static int s_Seed;
		static System.Random s_Rng = new System.Random(0);

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Rng = new System.Random(value);
			}
		}

		public static float value
		{
			get { return s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return min + s_Rng.Next(max - min);
			}
			if (max < min)
			{
				return min - s_Rng.Next(min - max);
			}
			return min;
		}
	}
}
