// Stand-in for Unity's Random (engine): seedable random numbers with Unity's ranges.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		// 0..1, both ends included.
		public static float value
		{
			get { return (float)(rng.Next(0, 16777217) / 16777216.0); }
		}

		// Floats: min..max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Ints: min..max-1; min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return rng.Next(min, max);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}
	}
}
