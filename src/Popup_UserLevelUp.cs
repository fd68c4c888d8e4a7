/*
 * On each UI update, shows the player's level before and after the level-up, the current stamina
 * over its maximum, a reward sound and a background effect coroutine.
 */
using UnityEngine;

/// <summary>
/// 유저 레벨업 축하 팝업
/// </summary>
public class Popup_UserLevelUp : PopupInstance<Popup_UserLevelUp>
{
	public UILabel BeforeLevelLabel;
	public UILabel LevelLabel;
	public UILabel StaminaLabel;
	public UIButton ConfirmButton;

	static Popup_UserLevelUp()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_UserLevelUp";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickExit");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		User Player = MonoSingleInstance<AccountManager>.Instance.Player;
		// Level keeps the previous value in BeforeValue, so the two labels read, for example,
		// "Lv.9" and "Lv.10".
		BeforeLevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv.{0}", Player.Level.BeforeValue).ToString();
		LevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv.{0}", Player.Level.Value).ToString();
		// Reads, for example, "30/50" for 30 of 50 stamina.
		StaminaLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", Player.Stamina, Player.StaminaMax).ToString();
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Reward", "get_item", false, 1f);
		StartCoroutine(BgEffectRator());
	}
}
