// Stand-in for the Unity engine: Application (paths from EngineHost, level loading through EngineHost.Scenes).
using System.IO;

namespace UnityEngine {
	public static class Application {
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; } }
		public static string dataPath { get { return Path.Combine(persistentDataPath, "Data"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "Cache"); } }
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return EngineHost.Platform == RuntimePlatform.Android || EngineHost.Platform == RuntimePlatform.IPhonePlayer; } }
		public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }
		public static bool isPlaying { get { return true; } }
		public static string version = "1.0.0";
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static string loadedLevelName { get { return EngineHost.activeScene; } }
		public static void LoadLevel(string name) { EngineHost.LoadScene(name); }
		/// <summary>Calls OnApplicationQuit on the behaviours and raises EngineHost.QuitRequested; the host decides to stop.</summary>
		public static void Quit() { EngineHost.Quit(); }
		/// <summary>The phone's browser opens the page (EngineHost.OpenedUrl).</summary>
		public static void OpenURL(string url) { EngineHost.OpenedUrl = url; Debug.Log("Application.OpenURL " + url); }
	}
}
