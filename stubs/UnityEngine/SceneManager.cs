// Stand-in for the Unity engine: SceneManagement (scenes are built by the host's builders in EngineHost.Scenes).
namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
		public bool isLoaded { get { return !string.IsNullOrEmpty(name); } }
	}

	public static class SceneManager {
		/// <summary>After the current frame: destroys the roots not kept by DontDestroyOnLoad, then runs the scene's builder.</summary>
		public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }
	}
}
