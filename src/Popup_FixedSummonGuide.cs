/*
 * Shows the name of the current fixed-summon creature and, on confirm, closes and opens that
 * creature's book page. UIUpdate reads NowFixedCreature from the player's summon data on each
 * refresh. onClickConfirm reads it again, so when no creature is set the button only closes the
 * popup.
 */
using UnityEngine;

/// <summary>
/// 낮은 레벨 유저에게 하루 한 번 고정 소환을 안내하는 팝업
/// </summary>
public class Popup_FixedSummonGuide : PopupInstance<Popup_FixedSummonGuide>
{
	/// <summary>
	/// 이 레벨 이하에서만 안내한다
	/// </summary>
	public static int LevelLimit = 20;

	public UILabel MessageLabel;
	public UIButton ConfirmButton;
	public UIButton CancelButton;

	static Popup_FixedSummonGuide()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Summon/Popup_FixedSummonGuide";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickConfirm");
		ConfirmButton.onClick.Add(OnClickConfirm);

		EventDelegate OnClickCancel = new EventDelegate();
		OnClickCancel.Set(this, "onClickExit");
		CancelButton.onClick.Add(OnClickCancel);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		Ability FixedCreature = MonoSingleInstance<AccountManager>.Instance.Player.SummonFixedData.NowFixedCreature;
		// A missing creature fills the format slot with an empty string.
		MessageLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FixedSummonGuideMessage"),
			FixedCreature != null ? FixedCreature.mInfo.CharName : string.Empty).ToString();
	}

	// 고정 소환 크리처 정보 보기
	void onClickConfirm()
	{
		Ability FixedCreature = MonoSingleInstance<AccountManager>.Instance.Player.SummonFixedData.NowFixedCreature;
		// The popup closes first. The book opens only when a creature exists.
		onClickExit();
		if (FixedCreature != null)
			PopupInstance<Popup_CreatureBook>.Show().setPopup(FixedCreature);
	}
}
