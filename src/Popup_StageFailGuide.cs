/*
 * Shows one of three guides after a lost stage, with the choice made by the Type property. The
 * caller shows the popup and then assigns Type, and that assignment fills the title, message and
 * picture. The confirm button closes the popup.
 */
using UnityEngine;

/// <summary>
/// 스테이지 패배 후 강해지는 방법(소환, 전투, 유저 대전)을 안내하는 팝업
/// </summary>
public class Popup_StageFailGuide : PopupInstance<Popup_StageFailGuide>
{
	public enum ENUM_STAGE_FAIL_TYPE
	{
		BATTLE,
		SUMMON,
		USER_BATTLE,
	}

	public UILabel TitleLabel;
	public UILabel MessageLabel;
	public UISprite GuideSprite;
	public UIButton ConfirmButton;

	static Popup_StageFailGuide()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_StageResult/Popup_StageFailGuide";
	}

	ENUM_STAGE_FAIL_TYPE _Type;
	public ENUM_STAGE_FAIL_TYPE Type
	{
		get { return _Type; }
		// Texts use the enum name and the sprite uses its integer value. For example, SUMMON gives
		// the keys "StageFailGuideTitle_SUMMON" and "StageFailGuideMessage_SUMMON" and the sprite
		// "stage_fail_guide_1". The setter writes the widgets at once, so all three must be
		// assigned first.
		set
		{
			_Type = value;
			TitleLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("StageFailGuideTitle_{0}", _Type).ToString());
			MessageLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("StageFailGuideMessage_{0}", _Type).ToString());
			GuideSprite.spriteName = CommonNew.StrBuilder.AppendFormat("stage_fail_guide_{0}", (int)_Type).ToString();
		}
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickExit");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}
}
