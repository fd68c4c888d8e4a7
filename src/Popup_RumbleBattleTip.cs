/*
 * Help popup for the royal rumble that closes from its close button or from a tap on the
 * background.
 */
using UnityEngine;

/// <summary>
/// 난투전 도움말 팝업
/// </summary>
public class Popup_RumbleBattleTip : PopupInstance<Popup_RumbleBattleTip>
{
	public UIButton CloseButton;

	static Popup_RumbleBattleTip()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		// This popup closes when the background is tapped.
		_IsBgExit = true;
		_PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleTip";
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate OnClickClose = new EventDelegate();
		OnClickClose.Set(this, "onClickExit");
		CloseButton.onClick.Add(OnClickClose);
	}
}
