/*
 * Shows the arena draft battle history one line per entry, with an empty-state label when the list
 * is null or empty. The static HistoryText builds those lines and is also used by
 * Popup_ArenaBattleResult.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 아레나 용병(드래프트) 전투 기록 팝업
/// </summary>
public class Popup_ArenaDraftResult : PopupInstance<Popup_ArenaDraftResult>
{
	public UILabel HistoryLabel;
	public UILabel EmptyLabel;
	public UIButton ConfirmButton;

	static Popup_ArenaDraftResult()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaDraftResult";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickExit");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}

	public void setDraftResult(List<ArenaHistory> HistoryList)
	{
		HistoryLabel.text = HistoryText(HistoryList);
		// The empty label is shown for both null and zero-length lists, and HistoryText returns
		// its text for either case without throwing.
		EmptyLabel.cachedGameObject.SetActive(HistoryList == null || HistoryList.Count == 0);
	}

	/// <summary>
	/// 기록 한 줄씩 : 라운드, 상대 이름, 승패
	/// </summary>
	public static string HistoryText(List<ArenaHistory> HistoryList)
	{
		// Appends into the shared StrBuilder2 rather than a new builder.
		StringBuilder Builder = CommonNew.StrBuilder2;
		for (int i = 0; HistoryList != null && i < HistoryList.Count; i++)
		{
			ArenaHistory History = HistoryList[i];
			// A newline is written before each entry once the builder has content, so the result
			// has no trailing newline.
			if (Builder.Length > 0)
				Builder.Append('\n');
			// Each line is round, opponent name and localized Win/Lose separated by two spaces,
			// e.g. "2  A  Win"; a missing TargetUser gives an empty name.
			Builder.AppendFormat("{0}  {1}  {2}", History.Round,
				History.TargetUser != null ? History.TargetUser.NickName : string.Empty,
				SingleInstance<StringManager>.Instance.getString(History.IsWin ? "Win" : "Lose"));
		}
		return Builder.ToString();
	}
}
