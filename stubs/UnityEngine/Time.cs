// Stand-in for Unity's Time (engine): simulated clock; a frame is 1/60 s, deltaTime and time scale with timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD;
		internal static double unscaledTimeD;
		internal static double fixedAccumulator;
		static float frameDelta;
		static float unscaledDelta;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;

		// Inside FixedUpdate deltaTime is the fixed step, as in Unity.
		public static float deltaTime
		{
			get { return Engine.inFixedUpdate ? fixedDeltaTime : frameDelta; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledDelta; }
		}

		public static float time
		{
			get { return (float)timeD; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)unscaledTimeD; }
		}

		internal static void BeginFrame(float frameTime)
		{
			frameCount++;
			unscaledDelta = frameTime;
			frameDelta = frameTime * timeScale;
			unscaledTimeD += frameTime;
			timeD += frameDelta;
		}

		internal static void Reset()
		{
			timeD = 0;
			unscaledTimeD = 0;
			fixedAccumulator = 0;
			frameDelta = 0f;
			unscaledDelta = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
