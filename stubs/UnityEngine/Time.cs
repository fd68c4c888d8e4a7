// Stand-in for the Unity engine: Time, a simulated clock advanced by EngineHost.Frame by a fixed step.
namespace UnityEngine {
	/// <summary>
	/// Unlike Unity, realtimeSinceStartup, smoothDeltaTime, timeSinceLevelLoad and fixedTime here
	/// only echo the simulated clock that Advance moves.
	/// </summary>
	public static class Time {
		static float scale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeSinceLevelLoad { get { return time; } }
		public static float fixedTime { get { return time; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }

		static Time() { Reset(); }

		internal static void Advance(float step) {
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * scale;
			time += deltaTime;
		}
		internal static void Reset() {
			time = unscaledTime = 0f; frameCount = 0; scale = 1f; fixedDeltaTime = 0.02f;
			unscaledDeltaTime = EngineHost.FrameTime; deltaTime = EngineHost.FrameTime;
		}
	}
}
