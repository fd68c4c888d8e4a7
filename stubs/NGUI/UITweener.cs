// Stand-in for NGUI: UITweener and TweenAlpha, TweenPosition, TweenScale. A played tween moves linearly over
// unscaled simulated time (after its delay), reaches its end value and then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, Loop, PingPong }
	public static UITweener current;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	[SerializeField] float mFactor;
	[SerializeField] float mSign = 1f;   // +1 playing forward, -1 in reverse

	/// <summary>How far the tween is: 0 at from, 1 at to.</summary>
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	protected virtual void Start() { Update(); }

	protected virtual void Update() {
		float time = RealTime.time, delta = mStarted ? RealTime.deltaTime : 0f;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		mFactor += duration > 0f ? mSign * delta / duration : mSign;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f)) { mFactor = mFactor > 1f ? 2f - mFactor : -mFactor; mSign = -mSign; }
		if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			enabled = false;
			Finish();
		} else OnUpdate(mFactor);
	}

	// Runs onFinished with UITweener.current set.
	void Finish() {
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(new List<EventDelegate>(onFinished)); } finally { current = null; }
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

	public void Play() { Play(true); }
	/// <summary>Plays towards the end (forward) or the start (reverse) from where it stands.</summary>
	public void Play(bool forward) {
		mSign = forward ? 1f : -1f;
		if (!enabled) { enabled = true; mStarted = false; }
		Update();
	}

	/// <summary>Back to the start (the end when playing in reverse), applied at once.</summary>
	public void ResetToBeginning() {
		mStarted = false;
		mFactor = mSign < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	/// <summary>Applies the value at factor 0 (from) .. 1 (to).</summary>
	protected abstract void OnUpdate(float factor);

	/// <summary>The tween T on go (added if missing), set to play once over duration from now.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T comp = go.AddMissingComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mSign = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

/// <summary>Tweens the alpha of the widget or panel on its object.</summary>
public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	[SerializeField] float mAlpha = 1f;
	public float value {
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : mAlpha; }
		set { mAlpha = value; UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}
	protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) { comp.OnUpdate(1f); comp.enabled = false; }
		return comp;
	}
}

/// <summary>Tweens localPosition.</summary>
public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;
	public Transform cachedTransform { get { return transform; } }
	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}

/// <summary>Tweens localScale.</summary>
public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void OnUpdate(float factor) { transform.localScale = from * (1f - factor) + to * factor; }
}
