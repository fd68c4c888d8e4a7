// Stand-in for the Unity engine: Component and Behaviour (attached to a GameObject; lookups pass to it).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		[ThreadStatic] static GameObject owner;   // the GameObject being given a component, read by the constructor
		internal GameObject go;

		/// <summary>
		/// A component made with new outside Create gets no GameObject here, so transform is null
		/// and tag, CompareTag and the lookups throw NullReferenceException; Unity only logs a
		/// warning for new on a MonoBehaviour.
		/// </summary>
		public Component() { go = owner; }

		internal static Component Create(Type type, GameObject target) {
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException("AddComponent: " + type + " is not a concrete Component");
			GameObject saved = owner;
			owner = target;
			try { return (Component)Activator.CreateInstance(type, true); }
			catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
			finally { owner = saved; }
		}

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		/// <summary>
		/// This is a plain string comparison, so an undefined tag just gives false, whereas Unity
		/// reports that the tag is not defined.
		/// </summary>
		public bool CompareTag(string tag) { return go.tag == tag; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { go.GetComponentsInChildren(includeInactive, result); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return go.GetComponentInParent(type); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }

		internal override void DestroyNow() {
			if (destroyed) return;
			if (this is Transform) { go.DestroyNow(); return; }   // Unity refuses; destroying the object is the nearest meaning
			var mb = this as MonoBehaviour;
			if (mb != null) { mb.SetEnabledRaw(false); mb.Sync(); mb.SendDestroy(); }
			destroyed = true;
			if (go != null) go.RemoveComponent(this);
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				var mb = this as MonoBehaviour;
				if (mb != null) mb.Sync();
			}
		}
		internal void SetEnabledRaw(bool value) { isEnabled = value; }
		public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
	}
}
