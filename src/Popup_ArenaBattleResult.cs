/*
 * Shows the end-of-arena summary. setBattleHistory fills the history text through
 * Popup_ArenaDraftResult.HistoryText, counts the won rounds, and shows the result reward stored on
 * the account. Confirm closes the popup and then calls SetPlayGameExit(false) on the game manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 아레나를 마쳤을 때 라운드별 전투 기록과 보상을 보여주고 로비로 나간다
/// </summary>
public class Popup_ArenaBattleResult : PopupInstance<Popup_ArenaBattleResult>
{
	public UILabel HistoryLabel;
	public UILabel WinCountLabel;
	public UILabel RewardLabel;
	public UIButton ConfirmButton;

	static Popup_ArenaBattleResult()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaBattleResult";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickConfirm");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}

	public void setBattleHistory(List<ArenaHistory> HistoryList)
	{
		HistoryLabel.text = Popup_ArenaDraftResult.HistoryText(HistoryList);
		// A null list counts as zero wins; three rounds with two IsWin entries give 2.
		int WinCount = HistoryList != null ? HistoryList.FindAll(target => target.IsWin).Count : 0;
		WinCountLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ArenaWinCount"), WinCount).ToString();
		// "#,0" groups thousands, so a reward of 12345 shows as "12,345".
		RewardLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaResultReward.ToString("#,0");
	}

	// 아레나를 끝내고 로비로
	void onClickConfirm()
	{
		// The popup is closed before the game exit call, so the exit starts with this popup
		// already gone.
		onClickExit();
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
	}
}
