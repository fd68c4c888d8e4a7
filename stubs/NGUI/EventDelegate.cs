// Stand-in for NGUI: EventDelegate (a target MonoBehaviour + method name, or a plain callback; the named method is
// found by reflection, private ones included, and called with its parameters).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate {
	public delegate void Callback();

	/// <summary>One argument of the target method: the value set, or else the object given.</summary>
	[Serializable]
	public class Parameter {
		public UnityEngine.Object obj;
		object mValue;
		public object value { get { return mValue ?? (obj != null ? obj : null); } set { mValue = value; } }
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Parameter[] mParameters;
	bool mResolved;
	[NonSerialized] Callback mCallback;   // not copied by Instantiate; a MonoBehaviour target is found again by name
	static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }
	public bool isValid { get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

	/// <summary>The target method's arguments, one per parameter of its signature (null if it takes none).</summary>
	public Parameter[] parameters {
		get {
			if (!mResolved && mCallback == null) {
				MethodInfo mi = Method;
				if (mi != null) {
					mResolved = true;
					int n = mi.GetParameters().Length;
					Parameter[] old = mParameters;
					mParameters = n == 0 ? null : new Parameter[n];
					for (int i = 0; i < n; ++i) mParameters[i] = old != null && i < old.Length ? old[i] : new Parameter();
				}
			}
			return mParameters;
		}
	}

	public void Set(Callback call) {
		Set(call != null ? call.Target as MonoBehaviour : null, call != null ? call.Method.Name : null);
		mCallback = call;
	}

	public void Set(MonoBehaviour target, string methodName) {
		mTarget = target; mMethodName = methodName; mCallback = null; mParameters = null; mResolved = false;
	}

	MethodInfo Method {
		get {
			if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
			Type type = mTarget.GetType();
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo mi;
			if (byName.TryGetValue(mMethodName, out mi)) return mi;
			const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && mi == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(f)) if (m.Name == mMethodName) { mi = m; break; }
			if (mi == null) Debug.LogError("Could not find method '" + mMethodName + "' on " + type);
			return byName[mMethodName] = mi;
		}
	}

	/// <summary>Calls the callback, or the target's method with the parameters' values. False if there is nothing to call.</summary>
	public bool Execute() {
		if (mCallback != null) { mCallback(); return true; }
		Parameter[] ps = parameters;
		MethodInfo mi = Method;
		if (mi == null) return false;
		object[] args = null;
		if (ps != null) { args = new object[ps.Length]; for (int i = 0; i < args.Length; ++i) args[i] = ps[i].value; }
		try { mi.Invoke(mTarget, args); }
		catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	public override string ToString() { return mTarget != null ? mTarget.GetType() + "/" + mMethodName : mCallback != null ? mCallback.Method.Name : "[delegate]"; }

	public override bool Equals(object obj) {
		Callback c = obj as Callback;
		if (c != null) return mCallback != null ? c.Equals(mCallback) : (object)c.Target == mTarget && c.Method.Name == mMethodName;
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mCallback != null || d.mCallback != null) return Equals(mCallback, d.mCallback);
		return (object)d.mTarget == mTarget && d.mMethodName == mMethodName;
	}

	public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

	/// <summary>Runs every delegate of the list (null entries are dropped).</summary>
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		for (int i = 0; i < list.Count; ) {
			EventDelegate del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			if (i < list.Count && list[i] == del) ++i;
		}
	}

	public static bool IsValid(List<EventDelegate> list) {
		if (list != null) foreach (EventDelegate d in list) if (d != null && d.isValid) return true;
		return false;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback) {
		if (list == null) return null;
		EventDelegate d = new EventDelegate(callback);
		list.Clear();
		list.Add(d);
		return d;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del) {
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	/// <summary>Adds the callback unless the list already has it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) {
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) {
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
		list.Add(ev);
	}
}
