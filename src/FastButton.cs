/*
 * Switches battle speed between X1 and X2. A click flips the speed currently held in GameManager
 * and saves it to user client data under "BattleSpeed" as "2" or "1". UpdateFastStatus reads that
 * value back, and only an exact "2" gives X2, so a missing value means X1. setFastImg keeps the
 * button sprite and the glow effect in line with the speed. IsPreventClick both greys out the
 * button and blocks the click handler.
 */
using UnityEngine;

/// <summary>
/// 전투 배속 버튼 (X1, X2). 누르면 바뀌고 유저 설정 "BattleSpeed" 에 저장한다
/// </summary>
public class FastButton : Common_Init
{
	public UIButton thisButton;
	public ButtonOnEffect buttonOnEffect;

	private bool IsPrevent;

	protected override void onInit()
	{
		base.onInit();
		if (thisButton == null)
			thisButton = NGUITools.AddMissingComponent<UIButton>(cachedGameObject);
		// The handler is added only here, so clicks do nothing until onInit has run.
		thisButton.onClick.Add(new EventDelegate(onClickFast));
	}

	/// <summary>
	/// 배속을 정한다
	/// </summary>
	public void FastControl(BattleSpeedKind Kind, bool IsSaveDB = false, bool IsUpdateImage = true)
	{
		SingleInstance<GameManager>.Instance.BattleSpeed = Kind;
		if (IsSaveDB)
			SingleInstance<ClientDataManager>.Instance.setUserClientData("BattleSpeed", Kind == BattleSpeedKind.X2 ? "2" : "1");
		if (IsUpdateImage)
			setFastImg(Kind);
	}

	/// <summary>
	/// 저장된 배속으로 맞춘다
	/// </summary>
	public void UpdateFastStatus()
	{
		string saved = SingleInstance<ClientDataManager>.Instance.getUserClientData("BattleSpeed");
		FastControl(saved == "2" ? BattleSpeedKind.X2 : BattleSpeedKind.X1, false, true);
	}

	/// <summary>
	/// 누르지 못하게 막는다
	/// </summary>
	public void IsPreventClick(bool data)
	{
		IsPrevent = data;
		if (thisButton != null)
			thisButton.isEnabled = !data;
	}

	private void setFastImg(BattleSpeedKind Kind)
	{
		if (thisButton != null)
		{
			thisButton.normalSprite = Kind == BattleSpeedKind.X2 ? "v1_speed_btn_on" : "v1_speed_btn_off";
			// The visible sprite is set to the same name, so the shown image matches normalSprite.
			thisButton.BtnSprite.spriteName = thisButton.normalSprite;
		}
		if (buttonOnEffect != null)
		{
			if (Kind == BattleSpeedKind.X2)
				buttonOnEffect.StartEffect(50, 1);
			else
				buttonOnEffect.StopEffect();
		}
	}

	private void onClickFast()
	{
		// The flag is checked here as well, because IsPreventClick sets it even when thisButton is
		// null.
		if (IsPrevent)
			return;
		// The next speed comes from GameManager, not from the image: X2 gives X1, and anything
		// else gives X2.
		BattleSpeedKind next = SingleInstance<GameManager>.Instance.BattleSpeed == BattleSpeedKind.X2 ? BattleSpeedKind.X1 : BattleSpeedKind.X2;
		FastControl(next, true, true);
	}
}
