/*
 * Lets a guild member vote for or against disbanding, with one handler that takes the choice as a
 * bool. SetGuildLobbyDatas supplies the lobby's remaining-days label and a finish callback.
 * Without it, the label update and the callback are skipped. After the server replies, the vote
 * flag is cleared, the label is rewritten from GuildCloseDate, and the popup closes before the
 * callback runs once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 길드 해체 찬반 투표 팝업. 투표하면 남은 기간 라벨을 고치고 콜백을 부른다.
/// </summary>
public class Popup_GuildCloseAgree : PopupInstance<Popup_GuildCloseAgree>
{
	public UILabel MessageLabel;
	public UIButton AgreeButton;
	public UIButton DisagreeButton;

	UILabel CloseDateLabel;
	Action FinishCallback;

	static Popup_GuildCloseAgree()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/Popup_GuildCloseAgree";
	}

	protected override void onInit()
	{
		base.onInit();
		IsEnableExit = false;

		EventDelegate OnClickAgree = new EventDelegate(this, "onClickVote");
		OnClickAgree.parameters[0].value = true;
		AgreeButton.onClick.Add(OnClickAgree);

		EventDelegate OnClickDisagree = new EventDelegate(this, "onClickVote");
		OnClickDisagree.parameters[0].value = false;
		DisagreeButton.onClick.Add(OnClickDisagree);
	}

	/// <summary>
	/// 길드 로비의 해체 남은 기간 라벨과, 투표가 끝나면 부를 콜백
	/// </summary>
	public void SetGuildLobbyDatas(UILabel CloseLabel, Action Finish)
	{
		CloseDateLabel = CloseLabel;
		FinishCallback = Finish;
		MessageLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildCloseVote"), SingleInstance<GuildManager>.Instance.GuildCloseText).ToString();
	}

	void onClickVote(bool IsAgree)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		// The vote is sent as 1 for agree and 0 for disagree.
		param.Add("is_agree", IsAgree ? "1" : "0");
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_closed_vote.php", param, responseVote, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}

	void responseVote(JSONNode json)
	{
		GuildManager Manager = SingleInstance<GuildManager>.Instance;
		Manager.ResponseGuildJson(json);
		Manager.IsGuildCloseVote = false;

		if (CloseDateLabel != null)
		{
			// With no close date, the label is left empty.
			if (string.IsNullOrEmpty(Manager.GuildCloseDate))
			{
				CloseDateLabel.text = string.Empty;
			}
			else
			{
				// Only whole days count, so 2 days and 20 hours left shows 2. The date string is
				// parsed with the device's current culture.
				TimeSpan Remain = DateTime.Parse(Manager.GuildCloseDate) - DateTime.Now;
				CloseDateLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildCloseRemainDate"), Remain.Days).ToString();
			}
		}

		// Fields are cleared before closing, so the lobby label and callback are not kept past
		// this vote.
		Action Callback = FinishCallback;
		FinishCallback = null;
		CloseDateLabel = null;
		onClickExit();
		if (Callback != null)
			Callback();
	}
}
