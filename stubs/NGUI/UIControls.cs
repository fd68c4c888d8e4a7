// Stand-in for NGUI: controls that react to the messages UICamera sends (UIButtonColor, UIButton, UIEventTrigger,
// UIToggle, UIInput, UISlider), plus UICamera, UIRoot and UIAnchor. There are no input devices: a click is
// UICamera.Notify(go, "OnClick", null), which sends OnClick to every component of that object like Unity's SendMessage.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>Tints its object on hover/press/disable; here it keeps the state only.</summary>
public class UIButtonColor : MonoBehaviour {
	public enum State { Normal, Hover, Pressed, Disabled }
	/// <summary>Tint while pressed (kept; nothing is drawn).</summary>
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	[SerializeField] protected State mState = State.Normal;
	public State state { get { return mState; } set { SetState(value, false); } }
	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }
	public virtual void SetState(State state, bool instant) { mState = state; }
	protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }
}

public class UIButton : UIButtonColor {
	/// <summary>A sound played on click (project patch): bundle path and clip name.</summary>
	[System.Serializable]
	public struct EffectSoundStruct {
		public string BundlePath, ClipName;
		public EffectSoundStruct(string bundlePath, string clipName) { BundlePath = bundlePath; ClipName = clipName; }
	}

	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>Whether a click plays the button's effect (project patch).</summary>
	public bool IsPlayButtonEffect = true;
	/// <summary>Sounds a click plays, in order (project patch; kept, no audio here).</summary>
	public List<EffectSoundStruct> EffectSounds = new List<EffectSoundStruct>();
	public string hoverSprite, pressedSprite, disabledSprite;
	[SerializeField] bool mEnabled = true;
	[SerializeField] string mNormalSprite;
	[SerializeField] UISprite mSprite;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	/// <summary>The button's sprite (project patch): the UISprite on the button's object, a blank one added if it has none.</summary>
	public UISprite BtnSprite { get { if (mSprite == null) mSprite = gameObject.AddMissingComponent<UISprite>(); return mSprite; } }

	public void setEffectSound(EffectSoundStruct sound) { EffectSounds.Clear(); EffectSounds.Add(sound); }
	public void PushEffectSound(EffectSoundStruct sound) { EffectSounds.Add(sound); }

	/// <summary>Enabled, and its collider (if any) too. Setting it turns the collider on/off and the state to Normal/Disabled.</summary>
	public override bool isEnabled {
		get {
			if (!enabled || !mEnabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set {
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	/// <summary>The sprite name shown in the Normal state (by default the sprite's name when first asked).</summary>
	public string normalSprite {
		get { if (mNormalSprite == null) mNormalSprite = BtnSprite.spriteName; return mNormalSprite; }
		set { mNormalSprite = value; if (mState == State.Normal) BtnSprite.spriteName = value; }
	}

	/// <summary>Shows the state's sprite (hover falls back to the normal one; an unset pressed/disabled one changes nothing), as NGUI does.</summary>
	public override void SetState(State state, bool instant) {
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		if (mNormalSprite == null && mSprite != null) mNormalSprite = mSprite.spriteName;
		base.SetState(state, instant);
		string sp = state == State.Normal ? mNormalSprite : state == State.Hover ? (string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite)
			: state == State.Pressed ? pressedSprite : disabledSprite;
		if (mSprite != null && !string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
	}

	/// <summary>Message sent when the button is clicked: if enabled, runs onClick with UIButton.current set.</summary>
	protected virtual void OnClick() {
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); } finally { current = null; }
	}
}

/// <summary>Runs event lists on the messages its object gets (OnClick, OnPress true/false).</summary>
public class UIEventTrigger : MonoBehaviour {
	public static UIEventTrigger current;
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>Sounds a click plays (project patch; kept, no audio here).</summary>
	public List<UIButton.EffectSoundStruct> EffectSounds = new List<UIButton.EffectSoundStruct>();
	[SerializeField] UISprite mSprite;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	/// <summary>The trigger's sprite (project patch), a blank one added if the object has none.</summary>
	public UISprite BtnSprite { get { if (mSprite == null) mSprite = gameObject.AddMissingComponent<UISprite>(); return mSprite; } }
	public void setEffectSound(UIButton.EffectSoundStruct sound) { EffectSounds.Clear(); EffectSounds.Add(sound); }

	void Run(List<EventDelegate> list) {
		if (current != null || !enabled) return;
		current = this;
		try { EventDelegate.Execute(list); } finally { current = null; }
	}
	protected virtual void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
	protected virtual void OnClick() { Run(onClick); }
}

/// <summary>A check box / radio button: OnClick flips the value; toggles sharing a group number keep one on.</summary>
public class UIToggle : MonoBehaviour {
	static readonly List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;
	public int group;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive = true;
	bool mStarted;

	public bool value {
		get { return mStarted ? mIsActive : startsActive; }
		set { if (!mStarted) startsActive = value; else if (group == 0 || value || optionCanBeNone) Set(value, true); }
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
	protected virtual void Start() {
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive, true);
	}
	protected virtual void OnClick() { if (enabled) value = !value; }

	/// <summary>Sets the state; turning on switches off the rest of the group; a change runs onChange with UIToggle.current set.</summary>
	public void Set(bool state, bool notify) {
		if (mIsActive == state) return;
		if (group != 0 && state)
			foreach (UIToggle t in list.ToArray()) if (t != this && t != null && t.group == group) t.Set(false, notify);
		mIsActive = state;
		if (notify && current == null) {
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = null; }
		}
	}
}

/// <summary>A text field: the value shows in its label (defaultText while empty); setting it validates and fires onChange.</summary>
public class UIInput : MonoBehaviour {
	public delegate char OnValidate(string text, int charIndex, char addedChar);
	public static UIInput current;
	public int characterLimit;
	public Color activeTextColor = Color.white;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnValidate onValidate;
	[SerializeField] UILabel mLabel;
	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText;
	[SerializeField] Color mDefaultColor = Color.white;
	[SerializeField] bool mInit;

	/// <summary>The label showing the text (the first UILabel below, or a blank child label if there is none).</summary>
	public UILabel label {
		get {
			if (mLabel == null) {
				mLabel = GetComponentInChildren<UILabel>(true);
				if (mLabel == null) mLabel = NGUITools.AddChild<UILabel>(gameObject);
			}
			if (!mInit) { mInit = true; if (mDefaultText == null) mDefaultText = mLabel.text; mDefaultColor = mLabel.color; }
			return mLabel;
		}
	}
	public string defaultText { get { return label != null ? mDefaultText : null; } set { if (label != null) mDefaultText = value; UpdateLabel(); } }
	public Color defaultColor { get { return label != null ? mDefaultColor : Color.white; } set { if (label != null) mDefaultColor = value; UpdateLabel(); } }
	public string value { get { return mValue; } set { Set(value, true); } }

	/// <summary>Sets the text as typing would leave it (each char through onValidate, cut to characterLimit).</summary>
	public void Set(string value, bool notify) {
		value = Validate(value ?? "");
		bool changed = mValue != value;
		mValue = value;
		UpdateLabel();
		if (changed && notify && current == null) {
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = null; }
		}
	}

	string Validate(string val) {
		StringBuilder sb = new StringBuilder(val.Length);
		foreach (char c0 in val) {
			char c = onValidate != null ? onValidate(sb.ToString(), sb.Length, c0) : c0;
			if (c != 0) sb.Append(c);
		}
		if (characterLimit > 0 && sb.Length > characterLimit) sb.Length = characterLimit;
		return sb.ToString();
	}

	void UpdateLabel() {
		UILabel l = label;
		bool empty = string.IsNullOrEmpty(mValue);
		l.text = empty ? mDefaultText ?? "" : mValue;
		l.color = empty ? mDefaultColor : activeTextColor;
	}

	/// <summary>What the return key does: runs onSubmit with UIInput.current set.</summary>
	public void Submit() {
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onSubmit); } finally { current = null; }
	}
}

/// <summary>A 0..1 slider value; a change runs onChange.</summary>
public class UISlider : MonoBehaviour {
	public static UISlider current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;
	public float value {
		get { return mValue; }
		set {
			value = Mathf.Clamp01(value);
			if (mValue == value) return;
			mValue = value;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = null; }
		}
	}
}

/// <summary>The event system: sends input messages to objects. With no input devices, the host clicks through Notify.</summary>
public class UICamera : MonoBehaviour {
	static readonly List<UICamera> list = new List<UICamera>();
	public static UICamera current;
	/// <summary>Whether a tooltip is showing (project patch).</summary>
	public static bool IsShowTooltip;
	public float touchDragThreshold = 40f;

	/// <summary>The camera of the first enabled UICamera, or the main camera if there is none.</summary>
	public static Camera mainCamera {
		get {
			foreach (UICamera c in list) { Camera cam = c.GetComponent<Camera>(); if (cam != null) return cam; }
			// With no enabled UICamera that has a Camera, this stub falls back to Camera.main,
			// where NGUI's mainCamera gives null.
			return Camera.main;
		}
	}

	/// <summary>Sends funcName(obj) to every component of an active go (no receiver needed), as a touch on it does.</summary>
	public static void Notify(GameObject go, string funcName, object obj) {
		if (go == null || !go.activeInHierarchy) return;
		UICamera before = current;
		// For the call, this stub points UICamera.current at the first enabled UICamera. NGUI's
		// Notify leaves current as it finds it.
		if (current == null && list.Count > 0) current = list[0];
		try { go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver); } finally { current = before; }
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
}

/// <summary>Top of a UI hierarchy, scaled so its virtual height spans 2 world units; enabled roots are in UIRoot.list.</summary>
public class UIRoot : MonoBehaviour {
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
	public static List<UIRoot> list = new List<UIRoot>();
	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	/// <summary>The virtual screen height: the real one within min/max (Flexible), else manualHeight.</summary>
	public int activeHeight { get { return scalingStyle == Scaling.Flexible ? Mathf.Clamp(Screen.height, minimumHeight, maximumHeight) : manualHeight; } }

	void UpdateScale() {
		float s = 2f / Mathf.Max(1, activeHeight);
		transform.localScale = new Vector3(s, s, s);
	}

	protected virtual void Awake() { UpdateScale(); }
	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
	protected virtual void Update() { UpdateScale(); }
}

/// <summary>Pins its object to a side of the screen; nothing is laid out here.</summary>
public class UIAnchor : MonoBehaviour {
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
}
