/*
 * Shows one pending guild join request with accept and reject buttons, sends the chosen action to
 * the server, and updates the shared request list from the reply. Both buttons go through one
 * handler, which picks the API by the button that raised it and sends the applicant's user No. A
 * successful accept also adds the applicant to the member list held by the guild manager and
 * renumbers ranks. Any success removes the request from the owning popup's list, rebuilds its
 * scroll, and hides the popup once the list is empty. The owning popup must set
 * GuildRequestUsersInfo before a click.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_GuildRequestUserData : Common_Init
{
	private GuildRequestUserData _UserData;
	[SerializeField] public UILabel _LevelLabel;
	[SerializeField] public UISprite _LevelMark;
	[SerializeField] public UILabel _NickLabel;
	[SerializeField] public UIButton _ConfirmButton;
	[SerializeField] public UIButton _CancelButton;

	//--스크롤 쓰려면.
	public UIDragScrollView DragScrollView;

	public Popup_GuildRequestUsers GuildRequestUsersInfo;
	public GuildRequestUserData TargetData
	{
		get
		{
			return _UserData;
		}
		set
		{
			_UserData = value;
			// The assigned value must not be null, because its GuildUser is read at once to fill
			// the level label, level mark and nickname.
			SingleInstance<GameManager>.Instance.setUserLevelLabel(_LevelLabel, _LevelMark, _UserData.GuildUser.Level.Value);
			_NickLabel.text = _UserData.GuildUser.NickName;
		}
	}

	//--Init
	protected override void onInit()
	{
		base.onInit ();

		EventDelegate OnClick1 = new EventDelegate();
		OnClick1.Set(this, "OnClickButton");
		OnClick1.parameters [0].value = _ConfirmButton;
		_ConfirmButton.onClick.Add (OnClick1);

		EventDelegate OnClick2 = new EventDelegate();
		OnClick2.Set(this, "OnClickButton");
		OnClick2.parameters [0].value = _CancelButton;
		_CancelButton.onClick.Add (OnClick2);
	}

	protected override void onStart()
	{
		//-- 상위 스타트.
		base.onStart();
	}

	private void OnClickButton(UIButton targetButton)
	{
		// The applicant's user No, not a list position, is what the server and CheckResultSetting
		// match on.
		int index = TargetData.GuildUser.No;
		Dictionary<string, string> param = new Dictionary<string, string>();

		//-- 승낙
		if(targetButton == _ConfirmButton)
		{
			param.Add("accept_user_no", index.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_request_accept.php", param, ResponseAccept, Popup_Loading.LoadingType.Basic);
		}
		//-- 거절
		else if(targetButton == _CancelButton)
		{
			param.Add("reject_user_no", index.ToString());
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_request_reject.php", param, ResponseReject, Popup_Loading.LoadingType.Basic);
		}
	}

	//-- Response Accept - 승인.
	private void ResponseAccept(SimpleJSON.JSONNode json)
	{
		// When the guild manager's general check of the reply fails, nothing else is handled here.
		if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json) == false)
		{
			return;
		}
		if(json["error"] != null)
		{
			switch((string)json["error"])
			{
				case "guild_close":
				case "already_guild_drop":
					System.Action actionClose = SingleInstance<GuildManager>.Instance.ExitGuildScene;
					PopupInstance<Popup_Message>.Show().setPopupCencel(
						SingleInstance<StringManager>.Instance.getString("GuildDrop"), actionClose, null);
				break;
				case "guild_already_register":
				    // These three errors close the request list; the full-member error below
				    // leaves it open.
				    PopupInstance<Popup_GuildRequestUsers>.Hide();
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(
						SingleInstance<StringManager>.Instance.getString("GuildRequestAcceptError1"), null, null, null, null);
				break;
				case "guild_already_cancel":
                    PopupInstance<Popup_GuildRequestUsers>.Hide();
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(
						SingleInstance<StringManager>.Instance.getString("GuildRequestAcceptError2"), null, null, null, null);
				break;
				case "guild_no_carry":
                    PopupInstance<Popup_GuildRequestUsers>.Hide();
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(
						SingleInstance<StringManager>.Instance.getString("GuildRequestAcceptError3"), null, null, null, null);
				break;
				case "guild_user_max":
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(
						SingleInstance<StringManager>.Instance.getString("GuildRequestAcceptError4"), null, null, null, null);
				break;
			}
		}
		else
		{
            ///요청 수락시 메모리에 멤버추가
            GuildMemberData memberData = new GuildMemberData(TargetData.GuildUser);

            // The request is removed from the popup before the applicant is added to the member
            // list.
            CheckResultSetting();
            // The new member takes the current player's guild number and the PERSONAL class.
            memberData.GuildUser.UserGuildData.GuildNo = MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData.GuildNo;
            memberData.GuildUser.UserGuildData.GuildClass = Guild.ENUM_GUILD_CLASS.PERSONAL;
            SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildMemberDataList.Add(memberData);
            // Ranks are renumbered 1 to Count by list position, so the appended member gets rank
            // Count; with 4 members already, it becomes rank 5.
            for (int i = 1; i <= SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildMemberDataList.Count; ++i)
            {
                SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildMemberDataList[i - 1].RankNo = i;
            }

            // Rebuilds the member list display from the updated data.
            SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.setGuildList();
        }
	}

	//-- Response Reject - 거절.
	private void ResponseReject(SimpleJSON.JSONNode json)
	{
		// Reject replies skip the guild manager's general check; error codes not listed here show
		// nothing.
		if(json["error"] != null)
		{
			switch((string)json["error"])
			{
			    case "guild_no_carry":
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(
				SingleInstance<StringManager>.Instance.getString("GuildRequestRejectError1"), null, null, null, null);
				break;
				case "already_guild_drop":
                    System.Action actionClose = SingleInstance<GuildManager>.Instance.ExitGuildScene;
                    PopupInstance<Popup_Message>.Show().setPopupCencel(
						SingleInstance<StringManager>.Instance.getString("GuildDrop"), actionClose, null);
					break;
			}
		}
		else
		{
			CheckResultSetting();
		}
	}

	private void CheckResultSetting()
	{
		// Removes only the first entry whose user No matches, then stops; if nothing matches, the
		// list is unchanged.
		for (int i = 0; i < GuildRequestUsersInfo.GuildRequestUserDataList.Count; ++i)
		{
			if (GuildRequestUsersInfo.GuildRequestUserDataList[i].GuildUser.No == TargetData.GuildUser.No)
			{
				GuildRequestUsersInfo.GuildRequestUserDataList.RemoveAt(i);
				break;
			}
		}

		// The same list is passed back so the popup's scroll re-reads its count.
		GuildRequestUsersInfo.setGuildList(GuildRequestUsersInfo.GuildRequestUserDataList);
		if (GuildRequestUsersInfo.GuildRequestUserDataList.Count == 0)
		{
			PopupInstance<Popup_GuildRequestUsers>.Hide();
		}
	}
}
