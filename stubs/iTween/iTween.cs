// Stand-in for iTween (Bob Berkebile's tween library): MoveTo, ScaleTo, RotateTo, ValueTo, Stop, Hash.
// Plain: a component on the target that, after "delay", moves linearly (no easing curve) over "time" on the simulated
// clock to the end value, calling "onstart", "onupdate" and "oncomplete" (with "oncompleteparams") by SendMessage.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each tween is an iTween component added to the target that waits out "delay" and then
/// interpolates linearly from the value read at start to the end value. Unlike the iTween library,
/// "easetype" and "speed" are never read, so every tween moves at a constant rate over "time".
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType {
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}
	public enum LoopType { none, loop, pingPong }

	/// <summary>"moveto", "scaleto", "rotateto" or "valueto".</summary>
	public string type;
	Hashtable args;
	bool islocal, ignoreTimeScale, started;
	float delay, time, elapsed;
	LoopType loopType;
	object from, to;

	public static Hashtable Hash(params object[] args) {
		var h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "moveto"); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Hash("position", position, "time", time), "moveto"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scaleto"); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Hash("scale", scale, "time", time), "scaleto"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotateto"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "valueto"); }

	/// <summary>Stops (removes) every tween on target.</summary>
	public static void Stop(GameObject target) { Stop(target, ""); }
	/// <summary>Stops the tweens on target whose type starts with type ("move", "moveto", …).</summary>
	public static void Stop(GameObject target, string type) {
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>())
			if (t.type.StartsWith((type ?? "").ToLowerInvariant(), StringComparison.Ordinal)) { t.enabled = false; Destroy(t); }
	}

	static void Launch(GameObject target, Hashtable args, string type) {
		if (target == null) return;
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = args ?? new Hashtable();
		t.islocal = t.args["islocal"] is bool && (bool)t.args["islocal"];
		t.ignoreTimeScale = t.args["ignoretimescale"] is bool && (bool)t.args["ignoretimescale"];
		t.delay = Num(t.args["delay"], 0f);
		t.time = Num(t.args["time"], 1f);
		t.loopType = t.args["looptype"] is LoopType ? (LoopType)t.args["looptype"] : LoopType.none;
	}

	static float Num(object v, float dflt) { return v == null ? dflt : Convert.ToSingle(v); }

	object Current(string what) {
		Transform tr = transform;
		switch (what) {
			case "moveto": return islocal ? tr.localPosition : tr.position;
			case "scaleto": return tr.localScale;
			case "rotateto": return islocal ? tr.localEulerAngles : tr.eulerAngles;
		}
		return null;
	}

	void Begin() {
		started = true;
		Send("onstart", "onstarttarget", args["onstartparams"]);
		if (type == "valueto") {
			from = args["from"]; to = args["to"];
			if (from != null && !(from is Vector3 || from is Vector2 || from is Color)) { from = Num(from, 0f); to = Num(to, 0f); }
			return;
		}
		from = Current(type);
		Vector3 end = (Vector3)from;
		object given = args[type == "moveto" ? "position" : type == "scaleto" ? "scale" : "rotation"];
		if (given is Transform) given = type == "moveto" ? ((Transform)given).position : type == "scaleto" ? ((Transform)given).localScale : ((Transform)given).eulerAngles;
		if (given is Vector3) end = (Vector3)given;
		if (args["x"] != null) end.x = Num(args["x"], 0f);
		if (args["y"] != null) end.y = Num(args["y"], 0f);
		if (args["z"] != null) end.z = Num(args["z"], 0f);
		to = end;
	}

	static object Lerp(object a, object b, float p) {
		if (a is float) return (float)a + ((float)b - (float)a) * p;
		if (a is Vector3) return Vector3.Lerp((Vector3)a, (Vector3)b, p);
		if (a is Vector2) return Vector2.Lerp((Vector2)a, (Vector2)b, p);
		if (a is Color) return Color.Lerp((Color)a, (Color)b, p);
		return b;
	}

	void Apply(object v) {
		Transform tr = transform;
		switch (type) {
			case "moveto": if (islocal) tr.localPosition = (Vector3)v; else tr.position = (Vector3)v; break;
			case "scaleto": tr.localScale = (Vector3)v; break;
			case "rotateto": if (islocal) tr.localEulerAngles = (Vector3)v; else tr.eulerAngles = (Vector3)v; break;
		}
	}

	void Send(string methodKey, string targetKey, object param) {
		string method = args[methodKey] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject receiver = args[targetKey] as GameObject ?? gameObject;
		if (receiver != null) receiver.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
	}

	void Update() {
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started) {
			delay -= dt;
			if (delay > 0f) return;
			Begin();
			dt = -delay;
		}
		elapsed += dt;
		float p = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		object v = Lerp(from, to, p);
		Apply(v);
		Send("onupdate", "onupdatetarget", type == "valueto" ? v : args["onupdateparams"]);
		if (p < 1f) return;
		switch (loopType) {
			case LoopType.loop: elapsed = 0f; break;
			case LoopType.pingPong: elapsed = 0f; object f = from; from = to; to = f; break;
			default:
				enabled = false;
				Destroy(this);
				Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
				break;
		}
	}
}
