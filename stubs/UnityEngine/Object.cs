// Stand-in for the Unity engine: Object (instance ids, Unity's "destroyed equals null", Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextId;
		int instanceId = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && destroyed; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		// ---- destruction ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (!Alive(obj)) return;
			EngineHost.ScheduleDestroy(obj, Time.time + Math.Max(0f, t));
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (Alive(obj)) obj.DestroyNow(); }
		internal virtual void DestroyNow() { destroyed = true; }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		// ---- instantiation ----
		public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, false, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, false, position, rotation); }

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot) {
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null) {
				// Objects other than GameObjects get a shallow copy, so array and reference
				// fields, such as a Mesh's vertices, stay shared with the original, while Unity
				// copies the object's data.
				Object copy = (Object)original.MemberwiseClone();
				copy.RenewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(srcGo, map);
			clone.name = srcGo.name + "(Clone)";
			foreach (var pair in map.ToList()) if (pair.Key is Component && !(pair.Key is Transform)) CopySerialized(pair.Key, pair.Value, map);
			Transform t = clone.transform, st = srcGo.transform;
			if (parent != null) {
				t.SetParent(parent, false);
				// Only position and rotation are carried over, unlike Unity, which also keeps the
				// world scale, so the clone's local scale stays as copied.
				if (worldStays) { t.position = st.position; t.rotation = st.rotation; }
			}
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			clone.building = false;
			clone.Refresh();
			return map[original];
		}

		internal void RenewId() { instanceId = ++nextId; destroyed = false; }

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map) {
			var go = new GameObject(src.name, true);
			go.tag = src.tag; go.layer = src.layer; go.SetActiveRaw(src.activeSelf);
			map[src] = go;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.components.ToList()) {
				if (c is Transform || c.destroyed) continue;
				Component nc = go.AddComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)nc).SetEnabledRaw(((Behaviour)c).enabled);
				map[c] = nc;
			}
			foreach (Transform child in st.children.ToList()) {
				if (child.destroyed) continue;
				GameObject cg = CloneTree(child.gameObject, map);
				cg.building = false;
				cg.transform.SetParent(t, false);
			}
			return go;
		}

		// Copies the fields Unity would serialize (public or [SerializeField], not [NonSerialized]), remapping references into the clone.
		static void CopySerialized(object src, object dst, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in SerializedFields(src.GetType())) {
				bool ok;
				object v = CopyValue(f.GetValue(src), f.FieldType, map, 0, out ok);
				if (ok) f.SetValue(dst, v);
			}
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] SerializedFields(Type type) {
			FieldInfo[] res;
			if (fieldCache.TryGetValue(type, out res)) return res;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static object CopyValue(object v, Type ft, Dictionary<Object, Object> map, int depth, out bool ok) {
			ok = true;
			if (v == null) return null;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null)) { Object m; return map.TryGetValue(uo, out m) ? m : v; }
			Type vt = v.GetType();
			if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return v;
			if (depth > 7) { ok = false; return null; }
			if (vt.IsArray) {
				var a = (Array)v;
				var na = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { bool eok; object e = CopyValue(a.GetValue(i), vt.GetElementType(), map, depth + 1, out eok); if (eok) na.SetValue(e, i); }
				return na;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v) { bool eok; object ne = CopyValue(e, vt.GetGenericArguments()[0], map, depth + 1, out eok); nl.Add(eok ? ne : null); }
				return nl;
			}
			if (vt.IsSerializable && !typeof(Delegate).IsAssignableFrom(vt) && !typeof(IDictionary).IsAssignableFrom(vt)) {
				object n = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(vt);
				foreach (FieldInfo f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (f.IsNotSerialized) continue;
					bool fok; object fv = CopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out fok);
					f.SetValue(n, fok ? fv : null);
				}
				return n;
			}
			ok = false;
			return null;
		}

		// ---- finding ----
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) {
			var res = new List<Object>();
			foreach (GameObject go in EngineHost.AllObjects())
				if (go.activeInHierarchy) {
					if (type.IsInstanceOfType(go)) res.Add(go);
					foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) res.Add(c);
				}
			return res.ToArray();
		}
	}
}
