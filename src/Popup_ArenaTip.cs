/*
 * Help popup; its only wiring connects the close button to onClickExit. The static constructor
 * sets the shared popup flags and prefab path before any instance exists.
 */
using UnityEngine;

/// <summary>
/// 아레나 도움말 팝업
/// </summary>
public class Popup_ArenaTip : PopupInstance<Popup_ArenaTip>
{
	public UIButton CloseButton;

	static Popup_ArenaTip()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaTip";
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate OnClickClose = new EventDelegate();
		OnClickClose.Set(this, "onClickExit");
		CloseButton.onClick.Add(OnClickClose);
	}
}
