// Stand-in for the Unity engine: coroutines and the yield instructions, resumed once per frame by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction {
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	/// <summary>A running coroutine. Each frame (after Update) it is stepped once its wait is over.</summary>
	public sealed class Coroutine : YieldInstruction {
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		int resumeFrame;       // not before this frame
		float resumeTime;      // scaled time
		Coroutine child, waiter;   // the one this waits for / the one waiting for this
		bool ownsChild;        // child runs a yielded IEnumerator: it stops with this one
		WWW www;
		CustomYieldInstruction custom;

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName) {
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(c);
			c.Step();
			return c;
		}

		internal void Finish() { done = true; running.Remove(this); if (ownsChild && child != null && !child.done) child.Finish(); }

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match) {
			foreach (Coroutine c in running.ToArray()) if (c.owner == (object)owner && match(c)) c.Finish();
		}
		internal static void StopAll(MonoBehaviour owner) {
			if (running.Count == 0) return;
			Stop(owner, c => true);
		}

		bool Ready {
			get {
				if (Time.frameCount < resumeFrame) return false;
				if (child != null) return child.done;
				if (www != null) return www.isDone;
				if (custom != null) return !custom.keepWaiting;
				return Time.time >= resumeTime;
			}
		}

		/// <summary>Steps every coroutine whose wait is over (one pass, as in Unity's frame).</summary>
		internal static void ResumeAll() {
			foreach (Coroutine c in running.ToArray()) if (!c.done && c.Ready) c.Step();
		}

		void Step() {
			child = null; ownsChild = false; www = null; custom = null; resumeTime = 0f;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (done) return;
			if (!more || owner.destroyed) {
				Finish();
				Coroutine w = waiter;    // like Unity, the waiting coroutine goes on in the same frame
				if (w != null && !w.done && w.child == this && Time.frameCount >= w.resumeFrame) w.Step();
				return;
			}
			resumeFrame = Time.frameCount + 1;
			object y = routine.Current;
			if (y is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) { child = (Coroutine)y; child.waiter = this; }
			else if (y is WWW) www = (WWW)y;
			else if (y is CustomYieldInstruction) custom = (CustomYieldInstruction)y;
			else if (y is IEnumerator && owner.gameObject.activeInHierarchy) { ownsChild = true; child = Start(owner, (IEnumerator)y, null); child.waiter = this; }
		}
	}
}
