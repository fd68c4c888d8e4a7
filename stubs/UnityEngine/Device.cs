// Stand-in for the Unity engine: Screen, Input, Touch, SystemInfo, Handheld and the device enums (no real device behind them).
using System;
namespace UnityEngine {
	public static class Screen {
		static int w = 1280, h = 720;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		/// <summary>
		/// The dpi is fixed at 160, and width and height start at 1280×720 and change only through
		/// SetResolution, whereas Unity reports the real screen.
		/// </summary>
		public static float dpi { get { return 160f; } }
		public static bool fullScreen = true;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; fullScreen = fullscreen; }
	}
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public int fingerId; public Vector2 position, deltaPosition; public float deltaTime; public int tapCount; public TouchPhase phase;
	}
	/// <summary>No input device: no touches, no keys, no buttons.</summary>
	public static class Input {
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
	}

	public static class SystemInfo {
		static string id;
		/// <summary>Stable per machine: a hash of the machine id (or host name).</summary>
		public static string deviceUniqueIdentifier {
			get {
				if (id == null) {
					string seed = Environment.MachineName;
					// Unlike Unity, which takes the id from the device, this hashes
					// /etc/machine-id when it is readable, or else the machine name, so the result
					// is 40 lowercase hex characters (20 SHA-1 bytes, two characters each).
					try { if (System.IO.File.Exists("/etc/machine-id")) seed = System.IO.File.ReadAllText("/etc/machine-id").Trim(); } catch (Exception) { }
					using (var sha = System.Security.Cryptography.SHA1.Create())
						id = BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(seed))).Replace("-", "").ToLowerInvariant();
				}
				return id;
			}
		}
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return 4096; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }
	/// <summary>Vibration and full-screen movies do nothing (the movie counts as already played).</summary>
	public static class Handheld {
		public static void Vibrate() { }
		public static bool PlayFullScreenMovie(string path) { return true; }
		public static bool PlayFullScreenMovie(string path, Color bgColor) { return true; }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return true; }
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	/// <summary>Java bridge: no Java VM here, calls do nothing and return defaults (Java objects come back as empty stand-ins);
	/// runOnUiThread runs its runnable, and static calls of the publisher's plug-ins go to their stand-in (Selberix.PLJavaPlugins).</summary>
	public class AndroidJavaObject : IDisposable {
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public readonly string className;
		static T Default<T>(string name) { return typeof(T) == typeof(AndroidJavaClass) ? (T)(object)new AndroidJavaClass(name) : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T); }
		public void Call(string methodName, params object[] args) { if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])(); }
		public T Call<T>(string methodName, params object[] args) { return Default<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { Selberix.PLJavaPlugins.CallStatic(className, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(methodName); }
		public T Get<T>(string fieldName) { return Default<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { return Default<T>(fieldName); }
		public void Set<T>(string fieldName, T value) { }
		public void SetStatic<T>(string fieldName, T value) { }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
	public delegate void AndroidJavaRunnable();
}
