// Stand-in for UnityEngine.Time: simulated time from frames of 1/60 s (driven by EngineHost.Step).
namespace UnityEngine
{
	public static class Time
	{
		internal const float frameLength = 1f / 60f;
		internal static double now, unscaledNow;
		internal static float scale = 1f;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return frameLength * scale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
		public static int frameCount { get; internal set; }
	}
}
