// Stand-in for the Unity engine: Resources. No prefab or art files exist: a prefab is a placeholder GameObject built
// from the component type its path names, and art (sounds, fonts, textures, materials) is a blank instance.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		internal static void ClearCache() { cache.Clear(); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>Without a type: a sound or font by its folder, else a prefab.</summary>
		public static Object Load(string path) {
			string p = path.Replace('\\', '/');
			if (p.StartsWith("Sound/", StringComparison.OrdinalIgnoreCase) || p.Contains("/Sound/")) return Load(path, typeof(AudioClip));
			if (p.StartsWith("Font/", StringComparison.OrdinalIgnoreCase)) return Load(path, typeof(Font));
			return Load(path, typeof(GameObject));
		}
		public static Object Load(string path, Type type) {
			if (string.IsNullOrEmpty(path)) return null;
			if (type == typeof(Object)) return Load(path);
			string key = path + "|" + type.FullName;
			Object found;
			if (cache.TryGetValue(key, out found) && found) return found;
			string leaf = path.Substring(path.LastIndexOf('/') + 1);
			Object made;
			if (type == typeof(GameObject)) made = Prefab(leaf, FindBehaviourType(leaf));
			else if (typeof(Component).IsAssignableFrom(type)) {
				GameObject go = Prefab(leaf, type.IsAbstract ? FindBehaviourType(leaf) : type);
				made = go.GetComponent(type);
			}
			else if (type == typeof(TextAsset)) made = LoadText(path);
			else made = Blank(type);
			if (made != null) { if (!(made is Component)) made.name = leaf; cache[key] = made; }
			return made;
		}
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static void UnloadAsset(Object asset) { }
		public static void UnloadUnusedAssets() { }

		static Object Blank(Type type) {
			if (type.IsAbstract) return null;
			try { return (Object)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return (Object)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type); }
		}

		static TextAsset LoadText(string path) {
			if (EngineHost.ResourcesPath != null)
				foreach (string ext in new[] { "", ".txt", ".json", ".bytes" }) {
					string f = Path.Combine(EngineHost.ResourcesPath, path + ext);
					if (File.Exists(f)) return ext == ".bytes" ? new TextAsset(File.ReadAllBytes(f)) : new TextAsset(File.ReadAllText(f));
				}
			return new TextAsset("");
		}

		/// <summary>A MonoBehaviour type by its simple name (global namespace first), searched in every loaded assembly.</summary>
		internal static Type FindBehaviourType(string name) {
			Type t;
			if (typesByName.TryGetValue(name, out t)) return t;
			var found = new List<Type>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				found.AddRange(types.Where(x => x.Name == name && typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters));
			}
			return typesByName[name] = found.OrderBy(x => x.Namespace == null ? 0 : 1).FirstOrDefault();
		}

		/// <summary>For a field of an abstract component type, the first concrete subclass by name (a prefab carries one).</summary>
		static Type ConcreteType(Type abstractType) {
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
				.Where(x => abstractType.IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters).OrderBy(x => x.Name).FirstOrDefault();
		}

		// The prefab: an inactive template carrying the component, and child objects for its null object fields.
		static GameObject Prefab(string name, Type component) {
			var go = new GameObject(name, true);
			go.template = true;
			go.building = false;
			if (component != null) Fill(go, go.AddComponent(component), 0, new List<Type> { component });
			AddParts(go, 0);
			if (EngineHost.PrefabBuilt != null) EngineHost.PrefabBuilt(go);
			return go;
		}

		// The parts that the host's table names for an object of this name (a prefab root or a part inside it).
		static void AddParts(GameObject go, int depth) {
			Type[] parts;
			if (EngineHost.PrefabParts.TryGetValue(go.name, out parts))
				foreach (Type part in parts) if (go.GetComponent(part) == null) Fill(go, go.AddComponent(part), depth, new List<Type> { part });
		}

		static void Fill(GameObject go, Component comp, int depth, List<Type> path) {
			foreach (FieldInfo f in Object.SerializedFields(comp.GetType())) {
				Type ft = f.FieldType;
				// Unity's serialized strings, arrays and lists are never null, only empty
				if (f.GetValue(comp) == null && ft == typeof(string)) f.SetValue(comp, "");
				if (f.GetValue(comp) == null && (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
					f.SetValue(comp, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
				if (!(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) || f.GetValue(comp) as Object != null) continue;
				var child = new GameObject(f.Name);
				child.transform.SetParent(go.transform, false);
				if (ft == typeof(GameObject)) { f.SetValue(comp, child); AddParts(child, depth + 1); continue; }
				if (ft == typeof(Transform)) { f.SetValue(comp, child.transform); continue; }
				if (ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) continue;
				if (ft.IsAbstract && (ft = ConcreteType(ft)) == null) continue;
				Component c = child.AddComponent(ft);
				f.SetValue(comp, c);
				AddParts(child, depth + 1);
				// the game's own components get their fields filled too (a few levels, no type twice on a path)
				if (depth < 3 && ft.Assembly != typeof(Object).Assembly && !path.Contains(ft)) {
					path.Add(ft);
					Fill(child, c, depth + 1, path);
					path.RemoveAt(path.Count - 1);
				}
			}
		}
	}
}
