// Stand-in for spine-unity: SkeletonRenderer (namespace Spine.Unity), SkeletonAnimation and SkeletonDataAsset (global, as the
// game names them), with the project's own additions (IgnoreTimeScale, SpineColor, WhiteValue, customTimeScale, timeScaleRate,
// isPreventBattleSpeedValue, isSkeletonForceStop, cached*). Plain: blank skeleton data, nothing drawn; the animation state runs on
// the simulated clock.
using Spine;
using UnityEngine;

/// <summary>Skeleton data asset; blank: its data knows every animation name with the default duration.</summary>
public class SkeletonDataAsset : ScriptableObject
{
	SkeletonData data;
	public SkeletonData GetSkeletonData(bool quiet) { return data ?? (data = new SkeletonData()); }
}

namespace Spine.Unity
{
	/// <summary>Holds the skeleton built from skeletonDataAsset (the renderer half of SkeletonAnimation).</summary>
	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public Spine.Skeleton skeleton;
		public bool valid;
		Color spineColor = Color.white;
		GameObject mGo;
		Transform mTrans;
		Renderer mRender;
		MeshFilter mFilter;

		public GameObject cachedGameObject { get { return mGo ?? (mGo = gameObject); } }
		public Transform cachedTransform { get { return mTrans ?? (mTrans = transform); } }
		public Renderer cachedRenderer { get { return mRender ?? (mRender = GetComponent<Renderer>() ?? gameObject.AddComponent<MeshRenderer>()); } }
		public MeshFilter meshFilter { get { return mFilter ?? (mFilter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>()); } }

		/// <summary>Tint of the whole skeleton (kept on the skeleton's colour).</summary>
		public Color SpineColor {
			get { return spineColor; }
			set { spineColor = value; if (skeleton != null) skeleton.SetColor(value); }
		}
		/// <summary>Flash-to-white amount, 0..1.</summary>
		public float WhiteValue;

		public virtual void Awake() { if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>(); Reset(); }   // [RequireComponent(MeshRenderer)]

		/// <summary>Rebuilds the skeleton from skeletonDataAsset (blank data when it has none).</summary>
		public virtual void Reset() {
			SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
			skeleton = new Spine.Skeleton(data);
			skeleton.SetColor(spineColor);
			valid = true;
		}

		public virtual void LateUpdate() { }
	}
}

public class SkeletonAnimation : Spine.Unity.SkeletonRenderer
{
	public Spine.AnimationState state;
	public bool loop;
	public float timeScale = 1f;
	[SerializeField] string _animationName;

	// The project's additions.
	public bool IgnoreTimeScale;
	public float customTimeScale = 1f;
	public float timeScaleRate = 1f;
	public bool isPreventBattleSpeedValue;
	public bool isSkeletonForceStop;

	/// <summary>Name of the animation on track 0; setting it starts that animation (with loop).</summary>
	public string AnimationName {
		get { TrackEntry e = state == null ? null : state.GetCurrent(0); return e == null ? _animationName : e.animation.name; }
		set {
			_animationName = value;
			if (state == null) return;
			if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
			else state.SetAnimation(0, value, loop);
		}
	}

	public override void Reset() {
		base.Reset();
		state = new Spine.AnimationState(skeleton.Data);
		if (!string.IsNullOrEmpty(_animationName)) {
			state.SetAnimation(0, _animationName, loop);
			Update(0f);
		}
	}

	/// <summary>Resets, then starts initAction on track 0.</summary>
	public void Reset(string initAction) {
		_animationName = initAction;
		Reset();
	}

	public virtual void Update() {
		Update((IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * customTimeScale * timeScaleRate);
	}

	public virtual void Update(float deltaTime) {
		if (!valid || state == null || isSkeletonForceStop) return;
		state.Update(deltaTime * timeScale);
	}
}
