// Stand-in for the Unity engine: the player loop (not Unity API). The host program and the tests drive the engine through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class EngineHost {
		/// <summary>Simulated seconds per frame (unscaled).</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Scene builders by name, called by SceneManager.LoadScene / Application.LoadLevel after the frame.</summary>
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Components a prefab (or a part of it, by the part's name) carries that no field references (the host's table).</summary>
		public static Dictionary<string, Type[]> PrefabParts = new Dictionary<string, Type[]>();
		/// <summary>Called with each prefab placeholder once it is built, for the parts a type alone can't say (the host's table).</summary>
		public static Action<GameObject> PrefabBuilt;
		/// <summary>Application.persistentDataPath: env GAME_DATA_PATH, else a folder under the temp dir.</summary>
		public static string PersistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-persistent-data");
		/// <summary>Folder of text resources for Resources.Load of a TextAsset (env GAME_RESOURCES_PATH).</summary>
		public static string ResourcesPath = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
		/// <summary>Real seconds a frame waits at most for an open WWW request (keeps the simulated clock from racing the network).</summary>
		public static float NetWaitSeconds = 10f;
		/// <summary>Application.platform (Android: the game's platform code expects a device).</summary>
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		/// <summary>Application.internetReachability.</summary>
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>The page Application.OpenURL last opened in the phone's browser.</summary>
		public static string OpenedUrl;
		/// <summary>Set by Application.Quit (after OnApplicationQuit has been sent); the host stops its loop.</summary>
		public static bool QuitRequested { get; private set; }
		/// <summary>Name of the scene last loaded.</summary>
		public static string ActiveScene { get { return activeScene; } }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static int deadObjects, deadBehaviours;
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static string pendingScene;
		internal static string activeScene = "";

		class InvokeEntry { public MonoBehaviour mb; public string method; public float at, rate; }
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

		// ---- registry ----
		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }
		internal static void Unregister(GameObject go) { deadObjects++; deadBehaviours++; }
		internal static void Unregister(MonoBehaviour mb) { deadBehaviours++; }
		internal static List<GameObject> AllObjects() {
			if (deadObjects > 0) { objects.RemoveAll(g => g.destroyed); deadObjects = 0; }
			return objects.ToList();
		}
		static List<MonoBehaviour> Behaviours() {
			if (deadBehaviours > 0) { behaviours.RemoveAll(b => b.destroyed); deadBehaviours = 0; }
			return behaviours.ToList();
		}
		/// <summary>Scene roots (no parent), prefabs kept by Resources excluded.</summary>
		public static IEnumerable<GameObject> RootObjects { get { return AllObjects().Where(g => g.transform.parent == null && !g.template && !g.building); } }

		// ---- messages by name (private ones included, most derived first) ----
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static MethodInfo[] Find(Type type, string name) {
			Dictionary<string, MethodInfo[]> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && list.Count == 0; t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters));
			return byName[name] = list.OrderBy(m => m.GetParameters().Length).ToArray();
		}
		/// <summary>Calls the method by name; true when the behaviour has one.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg) { bool has; Invoke(mb, name, arg, out has); return has; }
		internal static object Invoke(MonoBehaviour mb, string name, object arg) { bool has; return Invoke(mb, name, arg, out has); }
		static object Invoke(MonoBehaviour mb, string name, object arg, out bool has) {
			MethodInfo[] ms = Find(mb.GetType(), name);
			has = ms.Length > 0;
			if (!has) return null;
			MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && arg != null && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) ?? ms[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		// ---- Invoke / Destroy bookkeeping ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate) { invokes.Add(new InvokeEntry { mb = mb, method = method, at = Time.time + delay, rate = rate }); }
		internal static void CancelInvokes(MonoBehaviour mb, string method) { invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour mb, string method) { return invokes.Any(i => i.mb == (object)mb && (method == null || i.method == method)); }
		internal static void ScheduleDestroy(Object obj, float at) { destroys.Add(new KeyValuePair<Object, float>(obj, at)); }
		internal static void LoadScene(string name) { pendingScene = name; }
		internal static void Quit() {
			if (QuitRequested) return;
			QuitRequested = true;
			foreach (MonoBehaviour mb in Behaviours()) if (!mb.destroyed) Call(mb, "OnApplicationQuit", null);
		}

		// ---- the player loop ----
		/// <summary>One frame: clock, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, destroys, scene load.</summary>
		public static void Frame() {
			Time.Advance(FrameTime);
			WWW.WaitOpen(NetWaitSeconds);
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour mb in all)
				if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed) {
					mb.started = true;
					var e = Invoke(mb, "Start", null) as IEnumerator;
					if (e != null && mb.isActiveAndEnabled) Coroutine.Start(mb, e, "Start");
				}
			Each(all, "FixedUpdate");
			Each(all, "Update");
			foreach (InvokeEntry i in invokes.ToArray()) {
				if (!invokes.Contains(i) || Time.time < i.at) continue;
				if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, 0.0001f);
				if (!i.mb.destroyed) Call(i.mb, i.method, null);
			}
			Coroutine.ResumeAll();
			Each(all, "LateUpdate");
			foreach (var d in destroys.ToArray())
				if (Time.time >= d.Value) { destroys.Remove(d); if (d.Key) d.Key.DestroyNow(); }
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				foreach (GameObject root in RootObjects.ToList()) if (!root.keepOnLoad) root.DestroyNow();
				activeScene = name;
				Action build;
				if (Scenes.TryGetValue(name, out build)) { try { build(); } catch (Exception e) { Debug.LogException(e); } }
				else Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder in EngineHost.Scenes");
			}
		}
		static void Each(List<MonoBehaviour> all, string message) {
			foreach (MonoBehaviour mb in all) if (mb.started && mb.enableCalled && !mb.destroyed && Find(mb.GetType(), message).Length > 0) Call(mb, message, null);
		}

		/// <summary>Runs frames for the given simulated (unscaled) seconds.</summary>
		public static void Run(float seconds) {
			int n = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 0.001));
			for (int i = 0; i < n; i++) Frame();
		}
		/// <summary>Runs frames until done() holds (true) or maxSeconds of simulated unscaled time have passed (false).</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds) {
			float end = Time.unscaledTime + maxSeconds;
			while (!done()) {
				if (Time.unscaledTime >= end) return false;
				Frame();
			}
			return true;
		}

		/// <summary>Destroys every object, clears coroutines, invokes and caches, and restarts the clock (for tests).</summary>
		public static void Reset() {
			foreach (GameObject go in AllObjects()) if (go.transform.parent == null) go.DestroyNow();
			objects.Clear(); behaviours.Clear(); deadObjects = deadBehaviours = 0;
			Coroutine.running.Clear(); invokes.Clear(); destroys.Clear();
			pendingScene = null; activeScene = ""; QuitRequested = false;
			Resources.ClearCache();
			Time.Reset();
		}
	}
}
