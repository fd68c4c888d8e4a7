/*
 * Maps Unity lifecycle messages to virtual hooks: Awake runs onInit, Start runs onStart then
 * onEnter, and each enable and disable runs onUse and onNotUse.
 */
using UnityEngine;

public class Common_Init : Common_Cached {
	bool IsAwake;
	bool _IsDestroyed;
	
	public bool IsDestroyed {
		get { return _IsDestroyed; }
	}
	
	protected bool IsInit {
		get { return IsAwake; }
	}
	
	void Awake () {
		if(!IsAwake)
			onInit();
	}
	
	void Start () {
		onStart();
		onEnter();
		// This flag is set only after Start, so the first OnEnable, which Unity sends before
		// Start, skips onEnter, and onEnter runs once from Start.
		IsAwake = true;
	}
	
	void OnDestroy () {
		onExit();
	}

	void OnEnable() {
		if(IsAwake)
			onEnter();

		onUse();
	}

	void OnDisable() {
		onNotUse();
	}
	
	protected virtual void onInit() {}
	protected virtual void onStart() {}
	protected virtual void onEnter() {}
	
	/// <summary>
	/// Overrides must call base, or IsDestroyed never becomes true.
	/// </summary>
	protected virtual void onExit() {
		_IsDestroyed = true;
	}

	protected virtual void onUse() {}
	protected virtual void onNotUse() {}
}
