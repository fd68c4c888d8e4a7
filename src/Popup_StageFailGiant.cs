/*
 * Shows a fixed, string-keyed message in a popup whose background blocks touches without closing
 * it, and closes only through the confirm button.
 */
using UnityEngine;

/// <summary>
/// 대마수를 소환하지 않고 진 유저에게 대마수 소환을 안내하는 팝업
/// </summary>
public class Popup_StageFailGiant : PopupInstance<Popup_StageFailGiant>
{
	public UILabel MessageLabel;
	public UIButton ConfirmButton;

	static Popup_StageFailGiant()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_StageResult/Popup_StageFailGiant";
	}

	protected override void onInit()
	{
		base.onInit();
		MessageLabel.text = SingleInstance<StringManager>.Instance.getString("StageFailGiantMessage");

		EventDelegate OnClickConfirm = new EventDelegate();
		// The handler is bound by method name, so renaming onClickExit breaks this button without
		// a compile error.
		OnClickConfirm.Set(this, "onClickExit");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}
}
