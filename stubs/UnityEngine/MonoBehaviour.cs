// Stand-in for the Unity engine: MonoBehaviour (messages called by name, coroutines, Invoke on the simulated clock).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, enableCalled, started;

		// Brings this behaviour in line with its object's state: Awake once when first active, OnEnable / OnDisable on changes.
		internal void Sync() {
			if (destroyed || go == null) return;
			bool act = go.activeInHierarchy;
			if (act && !awoken) { awoken = true; EngineHost.Call(this, "Awake", null); act = go.activeInHierarchy; }
			bool want = act && enabled && !destroyed;
			if (want && !enableCalled) { enableCalled = true; EngineHost.Call(this, "OnEnable", null); }
			else if (!want && enableCalled) { enableCalled = false; EngineHost.Call(this, "OnDisable", null); }
			if (!go.activeInHierarchy) Coroutine.StopAll(this);
		}

		internal void SendDestroy() {
			Coroutine.StopAll(this);
			EngineHost.CancelInvokes(this, null);
			if (awoken && !destroyed) EngineHost.Call(this, "OnDestroy", null);
			destroyed = true;
			EngineHost.Unregister(this);
		}

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineNamed(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			object r = EngineHost.Invoke(this, methodName, value);
			var e = r as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutineNamed(e, methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		Coroutine StartCoroutineNamed(IEnumerator routine, string methodName) {
			if (routine == null) throw new NullReferenceException("routine is null");
			if (go == null || !go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Finish(); }
		public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { Coroutine.StopAll(this); }

		// ---- Invoke ----
		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvokes(this, methodName); }
		public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
