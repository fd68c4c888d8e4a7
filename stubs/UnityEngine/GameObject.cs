// Stand-in for the Unity engine: GameObject (components, active state, lookup; nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool building;      // being built by Instantiate / Resources: counts as inactive, no messages
		internal bool template;      // a Resources prefab: never active, not in the scene
		internal bool keepOnLoad;    // DontDestroyOnLoad
		bool active = true;
		Transform trans;

		/// <summary>
		/// Any string can be assigned here, while Unity throws when the tag is not defined in its
		/// tag manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }
		internal GameObject(string name, bool building) {
			this.name = name; this.building = building;
			EngineHost.Register(this);
			trans = (Transform)AddComponent(typeof(Transform));
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return ChainActive && !Hidden; } }
		internal bool ChainActive { get { return active && !destroyed && (trans.parent == null || trans.parent.gameObject.ChainActive); } }
		internal bool Hidden { get { for (Transform t = trans; t != null; t = t.parent) if (t.gameObject.building || t.gameObject.template) return true; return false; } }
		internal void SetActiveRaw(bool value) { active = value; }

		public void SetActive(bool value) {
			if (active == value || destroyed) return;
			active = value;
			Refresh();
		}

		// Brings every behaviour of this subtree in line with its active state (Awake / OnEnable / OnDisable).
		internal void Refresh() {
			if (destroyed) return;
			foreach (Component c in components.ToArray()) { var mb = c as MonoBehaviour; if (mb != null) mb.Sync(); }
			foreach (Transform child in trans.children.ToArray()) child.gameObject.Refresh();
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			if (destroyed) return null;
			Component c = Component.Create(type, this);
			components.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null) { EngineHost.Register(mb); if (activeInHierarchy) mb.Sync(); }
			return c;
		}
		internal void RemoveComponent(Component c) { components.Remove(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public Component GetComponent(string type) { foreach (Component c in components) if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return Walk(type, includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Walk(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Walk(type, includeInactive).ToArray(); }

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type) {
			for (Transform t = trans; t != null; t = t.parent) if (t.gameObject.ChainActive) { Component c = t.gameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false) {
			var res = new List<T>();
			for (Transform t = trans; t != null; t = t.parent) if (includeInactive || t.gameObject.ChainActive) res.AddRange(t.gameObject.GetComponents<T>());
			return res.ToArray();
		}

		// Depth-first, this object first; inactive objects are skipped unless asked for (prefabs count by their own flags).
		IEnumerable<Component> Walk(Type type, bool includeInactive) {
			if (!includeInactive && !ChainActive) yield break;
			foreach (Component c in components.ToArray()) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			foreach (Transform child in trans.children.ToArray())
				foreach (Component c in child.gameObject.Walk(type, includeInactive)) yield return c;
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool any = false;
			foreach (Component c in components.ToArray()) { var mb = c as MonoBehaviour; if (mb != null && !mb.destroyed) any |= EngineHost.Call(mb, methodName, value); }
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			// The options argument is ignored, so no error is logged when nothing receives the
			// message, unlike Unity with RequireReceiver.
			foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>()) EngineHost.Call(mb, methodName, value);
		}

		// ---- finding ----
		/// <summary>Finds an active object by name, or by path "a/b/c" from a root ("/a/b" = from the root only).</summary>
		public static GameObject Find(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') >= 0) {
				string p = name.TrimStart('/');
				int cut = p.IndexOf('/');
				string first = cut < 0 ? p : p.Substring(0, cut);
				foreach (GameObject root in EngineHost.RootObjects) {
					if (root.name != first || !root.activeInHierarchy) continue;
					Transform t = cut < 0 ? root.transform : root.transform.Find(p.Substring(cut + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				if (name.StartsWith("/")) return null;
			}
			foreach (GameObject go in EngineHost.AllObjects()) if (go.activeInHierarchy && (go.name == name || (name.IndexOf('/') >= 0 && PathEndsWith(go.transform, name)))) return go;
			return null;
		}
		static bool PathEndsWith(Transform t, string path) {
			string[] parts = path.Split('/');
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent) if (t == null || t.name != parts[i]) return false;
			return true;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		/// <summary>
		/// A tag that is not defined just gives an empty array here, and so null from FindWithTag,
		/// unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }

		internal override void DestroyNow() {
			if (destroyed) return;
			GameObject[] tree = trans.GetComponentsInChildrenRaw().Select(t => t.gameObject).ToArray();
			bool wasActive = active;
			active = false;
			Refresh();                                   // OnDisable on the whole subtree
			active = wasActive;
			foreach (GameObject g in tree) {
				foreach (Component c in g.components.ToArray()) { var mb = c as MonoBehaviour; if (mb != null) mb.SendDestroy(); }
			}
			foreach (GameObject g in tree.Reverse()) {
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
				EngineHost.Unregister(g);
			}
			if (trans.parent != null) trans.parent.children.Remove(trans);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
