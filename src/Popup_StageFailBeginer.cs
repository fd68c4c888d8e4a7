/*
 * Shows a fixed tip to a beginner who lost an early stage, with one button that closes it.
 */
using UnityEngine;

/// <summary>
/// 초반 스테이지에서 진 초보 유저에게 보이는 안내 팝업
/// </summary>
public class Popup_StageFailBeginer : PopupInstance<Popup_StageFailBeginer>
{
	public UILabel MessageLabel;
	public UIButton ConfirmButton;

	static Popup_StageFailBeginer()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_StageResult/Popup_StageFailBeginer";
	}

	protected override void onInit()
	{
		base.onInit();
		// The text is set once at init from a fixed string key.
		MessageLabel.text = SingleInstance<StringManager>.Instance.getString("StageFailBeginerMessage");

		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickExit");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}
}
