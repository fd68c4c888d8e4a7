/*
 * Shows whether the royal rumble battle was won or lost, along with the player's rumble point and
 * rank, and plays a matching sound on each refresh. Confirm closes the popup and tells the game
 * manager to leave play.
 */
using UnityEngine;

/// <summary>
/// 난투전 전투가 끝난 뒤 승패와 리그 정보를 보여주고 로비로 나간다
/// </summary>
public class Popup_RumbleBattleResult : PopupInstance<Popup_RumbleBattleResult>
{
	public UISprite ResultSprite;
	public UILabel ResultLabel;
	public UILabel PointLabel;
	public UILabel RankLabel;
	public UIButton ConfirmButton;

	static Popup_RumbleBattleResult()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleResult";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickConfirm");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		bool IsWin = SingleInstance<BattleDataManager>.Instance.IsBattleWin;
		ResultSprite.spriteName = IsWin ? "result_win" : "result_lose";
		ResultLabel.text = SingleInstance<StringManager>.Instance.getString(IsWin ? "Win" : "Lose");

		RoyalRumble Rumble = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData;
		// Missing rumble data shows 0 points and a rank of -.
		PointLabel.text = Rumble != null ? Rumble.Point.ToString("#,0") : "0";
		RankLabel.text = Rumble != null ? Rumble.Rank.ToString() : "-";
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", IsWin ? "effect_win" : "effect_lose");
	}

	void onClickConfirm()
	{
		onClickExit();
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
	}
}
