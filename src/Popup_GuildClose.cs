/*
 * Asks the guild master to confirm disbanding the guild and sends a request with no parameters.
 * The reply closes the popup and lets GuildManager process the JSON. An error then shows a
 * not-master message whose callback leaves the guild scene. Otherwise the guild lobby data is
 * refreshed.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 길드장이 길드 해체를 신청하는 팝업
/// </summary>
public class Popup_GuildClose : PopupInstance<Popup_GuildClose>
{
	public UILabel MessageLabel;
	public UIButton ConfirmButton;
	public UIButton CancelButton;

	static Popup_GuildClose()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/Popup_GuildClose";
	}

	protected override void onInit()
	{
		base.onInit();
		// The message is set once at init because it comes from a fixed key.
		MessageLabel.text = SingleInstance<StringManager>.Instance.getString("GuildCloseMessage");

		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickConfirm");
		ConfirmButton.onClick.Add(OnClickConfirm);

		EventDelegate OnClickCancel = new EventDelegate();
		OnClickCancel.Set(this, "onClickExit");
		CancelButton.onClick.Add(OnClickCancel);
	}

	void onClickConfirm()
	{
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_closed.php", new Dictionary<string, string>(), responseGuildClosed, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}

	void responseGuildClosed(JSONNode json)
	{
		onClickExit();
		// If GuildManager rejects the JSON, nothing else happens after the popup closes.
		if (!SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
			return;
		// The guild show type is synced from the player's guild class before either branch runs.
		SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildShowType = MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData.GuildClass;

		if (json["error"] != null)
			PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildNotMaster"), SingleInstance<GuildManager>.Instance.ExitGuildScene);
		else
			SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
	}
}
