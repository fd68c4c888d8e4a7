/*
 * A toggle button in which each click flips IsEnable, which switches the button's sprite between
 * EnableName and DisableName and then runs ClickCallback if one is set.
 */
using UnityEngine;

public class BtnCheck : Common_Init {
	public UIButton CheckBtn;
	public string EnableName;
	public string DisableName;

	[HideInInspector]
	public System.Action ClickCallback;

	bool _IsEnable;
	public bool IsEnable {
		get { return _IsEnable; }
		set {
			_IsEnable = value;
			CheckBtn.BtnSprite.spriteName = IsEnable ? EnableName : DisableName;
			// Copying the name into normalSprite makes the button show the new sprite when it
			// returns to its normal state.
			CheckBtn.normalSprite = CheckBtn.BtnSprite.spriteName;
		}
	}

	protected override void onInit ()
	{
		base.onInit ();

		EventDelegate Event = new EventDelegate();
		// The handler is bound by method name, so renaming onClickCheck breaks the click binding
		// without a compile error.
		Event.Set(this, "onClickCheck");

		CheckBtn.onClick.Add(Event);
	}

	void onClickCheck() {
		IsEnable = !IsEnable;

		if(ClickCallback != null)
			ClickCallback();
	}
}
