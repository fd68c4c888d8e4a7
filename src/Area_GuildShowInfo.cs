/*
 * Drives a guild lobby panel that shows guild info, grade progress, the guild master and a
 * scrolling member list, plus class-dependent action buttons. onInit registers the panel with
 * GuildManager, creates the master info cell and routes six buttons to OnClickButton.
 * SetGuildDataInfo requests guild_info.php, and its callback stores the master and top-user data
 * before SetDatas fills the labels and optionally rebuilds the list. The GuildShowType setter
 * renames, places and sizes the four action buttons, and those game object names serve as both the
 * label string keys and the action keys that OnClickButton switches on. onInit must run before
 * SetDatas, because the list and the master cell are created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Area_GuildShowInfo : Common_Init
{
    /// <summary>
    /// Filled by SetDatas through SetGuildData and exposed read-only through the GuildInfoData
    /// property, which the emblem popup reads.
    /// </summary>
    [SerializeField]
    GuildInfoData _GuildInfoData;

    [SerializeField]
    UILabel _GuildNotiLabel;

    [SerializeField]
    UISprite _GuildGradeSprite;
    [SerializeField]
    UILabel _GuildGradeNameLabel;
    [SerializeField]
    UILabel _GuildGradeExLabel;
    [SerializeField]
    UILabel _GuildNowPointLabel;
    [SerializeField]
    UILabel _GuildRemainPointLabel;
    [SerializeField]
    UILabel _GuildRemainTitlePointLabel;
    [SerializeField]
    UISprite _GuildPointGageSprite;
    [SerializeField]
    UILabel _GuildRankLabel;
    [SerializeField]
    UILabel _GuildBattleRankLabel;

    /// <summary>
    /// The code indexes these directly from 0 to 3, so it needs at least four entries. Each
    /// button's game object name selects its label text and its click action.
    /// </summary>
    [SerializeField]
    UIButton[] _GuildButtonArr;
    /// <summary>
    /// Parallel to _GuildButtonArr: entry i labels button i.
    /// </summary>
    [SerializeField]
    UILabel[] _ButtonLabelArr;
    /// <summary>
    /// Parallel to _GuildButtonArr: entry i is resized to match button i's sprite, so the clickable
    /// area follows the drawn size.
    /// </summary>
    [SerializeField]
    BoxCollider[] _ButtonColliderArr;

    [SerializeField]
    GameObject _MasterTitleAreaObj;
    /// <summary>
    /// Shown only for the BOSS class. Its click opens the emblem editor.
    /// </summary>
    [SerializeField]
    UIButton _SymbolFixButton;

    /// <summary>
    /// Wired to OnClickButton in onInit, but that handler takes no action for this button.
    /// </summary>
    [SerializeField]
    UIButton _MasterAreaButton;
    [SerializeField]
    UILabel _MasterNick;
    [SerializeField]
    UILabel _MasterLevel;
    [SerializeField]
    UISprite _MasterLevelMark;

    /// <summary>
    /// Recycles a small set of cells over GuildMemberDataList through the getGuildCount and
    /// setGuildCell callbacks.
    /// </summary>
    public UltimateScroll _UlScrollView;
    /// <summary>
    /// The cell instances returned by setUltimateScroll, addressed by visible slot rather than by
    /// data index.
    /// </summary>
    List<Cell_GuildMemberData> Cell_GuildMemberDataList;
    /// <summary>
    /// Created in onInit and rebuilt by SetDatas from GuildTopUserList. It also supplies the
    /// candidates for master transfer.
    /// </summary>
    public List<GuildMemberData> GuildMemberDataList;
	/// <summary>
	/// The master's info cell. It is instantiated once and reused on every SetDatas.
	/// </summary>
	Cell_ItemDefaultInfo MasterDefaultInfo;

	Guild.ENUM_GUILD_CLASS _GuildShowType;
	/// <summary>
	/// Setting this value rebuilds the action buttons for the given guild class.
	/// </summary>
	public Guild.ENUM_GUILD_CLASS GuildShowType
	{
		get
		{
			return _GuildShowType;
		}
		set
		{
			_GuildShowType = value;

			// Every button is reset to the plain sprite and enabled first. Each case then sets
			// only button 0 to "scale_btn6", so buttons 1 to 3 keep "btn_selection".
			for(int i =0 ; i < _GuildButtonArr.Length; i++)
            {
                _GuildButtonArr[i].normalSprite = "btn_selection";
                _GuildButtonArr[i].isEnabled = true;

            }

            // Hidden by default so that only the BOSS case shows the emblem button.
            _SymbolFixButton.cachedGameObject.SetActive(false);
			switch(_GuildShowType)
			{
				case Guild.ENUM_GUILD_CLASS.BOSS:
					_SymbolFixButton.cachedGameObject.SetActive(true);

					// Button 0 becomes either close or close-cancel depending on the guild's
					// current closed flag. The name drives both the label and the popup opened on
					// click.
					if(MonoSingleInstance<AccountManager>.Instance.Player.GuildData.IsGuildClosed)
						_GuildButtonArr[0].cachedGameObject.name = "GuildClosedCancel";
					else
						_GuildButtonArr[0].cachedGameObject.name = "GuildClosed";

					_GuildButtonArr[1].cachedGameObject.name = "GuildMasterGive";
					_GuildButtonArr[2].cachedGameObject.name = "GuildNotice";
					_GuildButtonArr[3].cachedGameObject.name = "GuildRequestJoinUser";

					for(int i = 0 ; i < _GuildButtonArr.Length; i++)
					{
						_GuildButtonArr[i].cachedGameObject.SetActive(true);
                    }

                    // Four buttons spaced 160 apart and centred on x = 0 (-240, -80, 80, 240) on
                    // the row y = -235.
                    _GuildButtonArr[0].cachedTransform.localPosition = new Vector3(-240f, -235f, 0f);
                    _GuildButtonArr[1].cachedTransform.localPosition = new Vector3(-80f, -235f, 0f);
                    _GuildButtonArr[2].cachedTransform.localPosition = new Vector3(80f, -235f, 0f);
                    _GuildButtonArr[3].cachedTransform.localPosition = new Vector3(240f, -235f, 0f);

                    _GuildButtonArr[0].normalSprite = "scale_btn6";

                    _GuildButtonArr[0].BtnSprite.width = 150;
                    _GuildButtonArr[0].BtnSprite.height = 80;
                    _GuildButtonArr[1].BtnSprite.width = 150;
                    _GuildButtonArr[1].BtnSprite.height = 80;
                    _GuildButtonArr[2].BtnSprite.width = 150;
                    _GuildButtonArr[2].BtnSprite.height = 80;
                    _GuildButtonArr[3].BtnSprite.width = 150;
                    _GuildButtonArr[3].BtnSprite.height = 80;

                    // Each collider copies its sprite's 150x80 size so the hit area matches what
                    // is drawn.
                    _ButtonColliderArr[0].size = new Vector2(_GuildButtonArr[0].BtnSprite.width, _GuildButtonArr[0].BtnSprite.height);
                    _ButtonColliderArr[1].size = new Vector2(_GuildButtonArr[1].BtnSprite.width, _GuildButtonArr[1].BtnSprite.height);
                    _ButtonColliderArr[2].size = new Vector2(_GuildButtonArr[2].BtnSprite.width, _GuildButtonArr[2].BtnSprite.height);
                    _ButtonColliderArr[3].size = new Vector2(_GuildButtonArr[3].BtnSprite.width, _GuildButtonArr[3].BtnSprite.height);

                    break;

				// Two buttons, 300 wide at x = ±160. Buttons 2 and 3 are hidden but keep their
				// previous names.
				case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
					_GuildButtonArr[0].cachedGameObject.name = "GuildOut";
					_GuildButtonArr[1].cachedGameObject.name = "GuildNotice";

                    _GuildButtonArr[0].normalSprite = "scale_btn6";
                    _GuildButtonArr[0].cachedGameObject.SetActive(true);
					_GuildButtonArr[1].cachedGameObject.SetActive(true);
					_GuildButtonArr[2].cachedGameObject.SetActive(false);
					_GuildButtonArr[3].cachedGameObject.SetActive(false);

                    _GuildButtonArr[0].cachedTransform.localPosition = new Vector3(-160f, -235f, 0f);
                    _GuildButtonArr[1].cachedTransform.localPosition = new Vector3(160f, -235f, 0f);

                    _GuildButtonArr[0].BtnSprite.width = 300;
                    _GuildButtonArr[0].BtnSprite.height = 80;
                    _GuildButtonArr[1].BtnSprite.width = 300;
                    _GuildButtonArr[1].BtnSprite.height = 80;

                    _ButtonColliderArr[0].size = new Vector2(_GuildButtonArr[0].BtnSprite.width, _GuildButtonArr[0].BtnSprite.height);
                    _ButtonColliderArr[1].size = new Vector2(_GuildButtonArr[1].BtnSprite.width, _GuildButtonArr[1].BtnSprite.height);

                    break;

				// A single 400-wide button centred at x = 0. The other three are hidden.
				case Guild.ENUM_GUILD_CLASS.PERSONAL:
					_GuildButtonArr[0].cachedGameObject.name = "GuildOut";

                    _GuildButtonArr[0].normalSprite = "scale_btn6";
                    _GuildButtonArr[0].cachedGameObject.SetActive(true);
					_GuildButtonArr[1].cachedGameObject.SetActive(false);
					_GuildButtonArr[2].cachedGameObject.SetActive(false);
					_GuildButtonArr[3].cachedGameObject.SetActive(false);

                    _GuildButtonArr[0].cachedTransform.localPosition = new Vector3(0f, -235f, 0f);

                    _GuildButtonArr[0].BtnSprite.width = 400;
                    _GuildButtonArr[0].BtnSprite.height = 80;

                    _ButtonColliderArr[0].size = new Vector2(_GuildButtonArr[0].BtnSprite.width, _GuildButtonArr[0].BtnSprite.height);

                    break;
			}

			// All four labels are refreshed from the current game object names, including those of
			// hidden buttons. A class not handled by the switch leaves names, positions and
			// visibility as they were before, but labels and sprites are still reset.
			_ButtonLabelArr[0].text = SingleInstance<StringManager>.Instance.getString(_GuildButtonArr[0].cachedGameObject.name);
			_ButtonLabelArr[1].text = SingleInstance<StringManager>.Instance.getString(_GuildButtonArr[1].cachedGameObject.name);
			_ButtonLabelArr[2].text = SingleInstance<StringManager>.Instance.getString(_GuildButtonArr[2].cachedGameObject.name);
			_ButtonLabelArr[3].text = SingleInstance<StringManager>.Instance.getString(_GuildButtonArr[3].cachedGameObject.name);
        }
	}

	public GuildInfoData GuildInfoData
	{
		get
		{
			return _GuildInfoData;
		}
	}

	#region Init
	/// <summary>
	/// Must run before SetDatas or setGuildList, since it creates GuildMemberDataList and
	/// MasterDefaultInfo. It also registers this panel in GuildManager.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();

		SingleInstance<GuildManager>.Instance.AreaGuildShowInfo = this;

		GuildMemberDataList = new List<GuildMemberData>();

		// The master cell is created only while the field is null, so a repeated onInit does not
		// add a second child.
		if(MasterDefaultInfo == null)
		{
			// Loads the shared item cell prefab and places it under the master area at (175, -60)
			// with unit scale.
			GameObject DefaultInfoObj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
			MasterDefaultInfo = NGUITools.AddChild(_MasterTitleAreaObj, DefaultInfoObj).GetComponent<Cell_ItemDefaultInfo>();
			MasterDefaultInfo.cachedTransform.localPosition = new Vector3(175f, -60f, 0f);
			MasterDefaultInfo.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		}

        // Each delegate binds OnClickButton by name and passes its own button as the single
        // parameter. That lets one handler tell the six sources apart.
        EventDelegate EventDelegate0 = new EventDelegate();
        EventDelegate0.Set(this, "OnClickButton");
        EventDelegate0.parameters[0].value = _GuildButtonArr[0];
        _GuildButtonArr[0].onClick.Add(EventDelegate0);

        EventDelegate EventDelegate1 = new EventDelegate();
        EventDelegate1.Set(this, "OnClickButton");
        EventDelegate1.parameters[0].value = _GuildButtonArr[1];
        _GuildButtonArr[1].onClick.Add(EventDelegate1);

        EventDelegate EventDelegate2 = new EventDelegate();
        EventDelegate2.Set(this, "OnClickButton");
        EventDelegate2.parameters[0].value = _GuildButtonArr[2];
        _GuildButtonArr[2].onClick.Add(EventDelegate2);

        EventDelegate EventDelegate3 = new EventDelegate();
        EventDelegate3.Set(this, "OnClickButton");
        EventDelegate3.parameters[0].value = _GuildButtonArr[3];
        _GuildButtonArr[3].onClick.Add(EventDelegate3);

        EventDelegate EventDelegate4 = new EventDelegate();
        EventDelegate4.Set(this, "OnClickButton");
        EventDelegate4.parameters[0].value = _SymbolFixButton;
        _SymbolFixButton.onClick.Add(EventDelegate4);

        EventDelegate EventDelegate5 = new EventDelegate();
        EventDelegate5.Set(this, "OnClickButton");
        EventDelegate5.parameters[0].value = _MasterAreaButton;
        _MasterAreaButton.onClick.Add(EventDelegate5);
    }

	protected override void onStart()
	{
		base.onStart();
	}
	#endregion

	#region CloseCancel
	/// <summary>
	/// Runs when the user confirms the close-cancel popup. The request carries no parameters and
	/// replies to responseGuildClosedCancel.
	/// </summary>
	void GuildCloseCencelFunc()
	{
		Dictionary<string, string> o = new Dictionary<string, string>();
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_closed_cancel.php", o, responseGuildClosedCancel, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}

	/// <summary>
	/// Handles the reply only when GuildManager.ResponseGuildJson accepts it. Error codes not
	/// listed in the switch produce no visible reaction.
	/// </summary>
	void responseGuildClosedCancel(JSONNode json)
	{
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
		{
			if (json["error"] != null)
			{
				switch (json["error"])
				{
					case "no_guild_boss":
                        System.Action action1 = new System.Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildNotMaster"), action1);
                        break;

					case "none_guild_closing":
                        System.Action action2 = new System.Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildNotClosing"), action2);
                        // After the popup, the buttons are rebuilt from the player's current guild
                        // class, so button 0 is renamed again from the closed flag.
                        GuildShowType = MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData.GuildClass;
                        break;

					case "already_guild_drop":
						System.Action action3 = new System.Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
						PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildDroped"), action3);
						break;
				}
            }
			else
			{
				// On success the stored close date is cleared and the buttons are rebuilt. Button
				// 0's name is taken from IsGuildClosed as it stands at that moment.
				SingleInstance<GuildManager>.Instance.GuildCloseDate = string.Empty;
				GuildShowType = MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData.GuildClass;
			}
		}
	}
	#endregion

	#region Out
	/// <summary>
	/// Called from the leave-guild confirmation popup. The reply is handled by
	/// responseGuildOutUsersInfo.
	/// </summary>
	void RequestGuildOut()
	{
		Dictionary<string, string> o = new Dictionary<string, string>();
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_drop.php", o, responseGuildOutUsersInfo, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}
	#endregion

	#region ButtonEvent
	/// <summary>
	/// The emblem and master-area buttons are matched by reference. All other buttons are
	/// dispatched by game object name, so renaming in GuildShowType changes what a click does.
	/// </summary>
	void OnClickButton(UIButton targetButton)
	{
		if(targetButton == _SymbolFixButton)
		{
            Popup_GuildEmblemCustom _emblemCustom = PopupInstance<Popup_GuildEmblemCustom>.Show();
            // The editor opens preset with the guild's current background, symbol and colour
            // numbers.
            _emblemCustom.SetStartEmblem(GuildInfoData.GuildDataInfo.GuildInfo.EmblemBgNo, GuildInfoData.GuildDataInfo.GuildInfo.EmblemSymbolNo, GuildInfoData.GuildDataInfo.GuildInfo.EmblemColorNo);
        }
        else if(targetButton == _MasterAreaButton)
        {
        }
		else
		{
			switch(targetButton.cachedGameObject.name)
			{
				case "GuildClosed":
					PopupInstance<Popup_GuildClose>.Show();
					break;

				case "GuildClosedCancel":
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildCloseCencel"), GuildCloseCencelFunc);
					break;

				case "GuildMasterGive":
					// While the guild is closed, both master transfer and join-request viewing are
					// blocked with the same confirmation message.
					if(MonoSingleInstance<AccountManager>.Instance.Player.GuildData.IsGuildClosed)
						PopupInstance<Popup_Confirm>.Show().setPopupConfirm("", Color.white, SingleInstance<StringManager>.Instance.getString("GuildClosedContent"), SingleInstance<StringManager>.Instance.getString("Confirm"));
					else
					{
						// Candidates are the listed members other than the player, matched by No.
						// For example, a list of three that includes the player yields two
						// candidates. If the player is the only entry, an error message is shown
						// instead.
						List<GuildMemberData> CloneList = new List<GuildMemberData>();

						for(int i = 0 ; i < GuildMemberDataList.Count; i++)
						{
							if(GuildMemberDataList[i].GuildUser.No != MonoSingleInstance<AccountManager>.Instance.Player.No)
								CloneList.Add(GuildMemberDataList[i]);
						}

						if(CloneList.Count > 0)
							PopupInstance<Popup_GuildTransferMaster>.Show().setGuildList(CloneList);
						else
                            PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildMasterTransferError"));
                    }

					break;

				case "GuildNotice":
					// The notice editor is seeded with the guild's current notice text.
					PopupInstance<Popup_GuildNotice>.Show().SetInitText(MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Notice);
					break;

                case "GuildOut":
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildOutConfirm"), RequestGuildOut);
                        break;

                case "GuildRequestJoinUser":
					if(MonoSingleInstance<AccountManager>.Instance.Player.GuildData.IsGuildClosed)
						PopupInstance<Popup_Confirm>.Show().setPopupConfirm("", Color.white, SingleInstance<StringManager>.Instance.getString("GuildClosedContent"), SingleInstance<StringManager>.Instance.getString("Confirm"));
					else
					{
						// The join-request list is fetched on each click rather than cached. It is
						// shown by responseGuildRequestUsersInfo.
						Dictionary<string, string> o = new Dictionary<string, string>();
						SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_requested_user_list.php", o, responseGuildRequestUsersInfo, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
					}

					break;
			}
		}
	}
	#endregion

	#region NetworkCallback
	/// <summary>
	/// On success the local guild data is dropped before the guild scene is exited. "nantoo_drop"
	/// only shows a confirmation and stays in the scene, while the other listed errors exit the
	/// scene from the popup's cancel action.
	/// </summary>
	void responseGuildOutUsersInfo(JSONNode json)
	{
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
		{
			if (json["error"] != null)
			{
				switch (json["error"])
				{
					case "nantoo_drop":						
						PopupInstance<Popup_Confirm>.Show().setPopupConfirm("", Color.white, SingleInstance<StringManager>.Instance.getString("GuildOutGreatBattle2"), SingleInstance<StringManager>.Instance.getString("Confirm"));
						break;

					case "already_guild_drop":
						System.Action action1 = new System.Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
						PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildDroped"), action1);
						break;

					case "guild_boss":
						System.Action action2 = new System.Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
						PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildOutDisableBoss"), action2);
						break;
				}
            }
			else
			{
                MonoSingleInstance<AccountManager>.Instance.Player.GuildDrop();
                SingleInstance<GuildManager>.Instance.ExitGuildScene();
			}
		}
	}

	/// <summary>
	/// Builds a User from each entry of "guild_requested" and wraps it for the popup. An empty list
	/// shows a "none" message instead of the list popup.
	/// </summary>
	void responseGuildRequestUsersInfo(JSONNode json)
	{
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
		{
			if (json["error"] != null)
			{
				switch (json["error"])
				{
					case "already_guild_drop":
						System.Action action1 = new System.Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildRequestUsersError"), action1);
						break;
				}
			}
			else
			{
                JSONNode guild_requested_list = json["guild_requested"];
                List<GuildRequestUserData> guild_requested_member = new List<GuildRequestUserData>();
                
                for (int i = 0; i < guild_requested_list.Count; i++)
				{
					User temp = new User();
					temp.setJsonData(guild_requested_list[i]);
					GuildRequestUserData targetData = new GuildRequestUserData(temp);
					guild_requested_member.Add(targetData);
				}

				if(guild_requested_member.Count > 0)
					PopupInstance<Popup_GuildRequestUsers>.Show().setGuildList(guild_requested_member);
				else
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestUserNone"));

            }
        }
    }

	/// <summary>
	/// Held from SetGuildDataInfo until a successful guild_info reply. On the error path it is not
	/// invoked and stays stored until the next call replaces it.
	/// </summary>
	Action _NetworkFinishCall;
	/// <summary>
	/// Entry point for refreshing the panel. The optional callback runs once, after the UI has been
	/// filled from the reply.
	/// </summary>
	public void SetGuildDataInfo(Action networkFinishCall = null)
	{
		_NetworkFinishCall = networkFinishCall;

		Dictionary<string, string> o = new Dictionary<string, string>();
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_info.php", o, responseGuildInfo, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}

	public void responseGuildInfo(JSONNode data)
	{
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(data))
		{
			if (data["error"] != null)
			{
				switch (data["error"])
				{
					case "already_guild_drop":
                        System.Action action1 = new System.Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), action1);
                        break;
				}
            }
			else
			{
                // The presence of "guild_top" both updates the guild's top-user list and decides
                // whether SetDatas rebuilds the member list.
                bool isGuildTopUser = data["guild_top"] != null;

                if (isGuildTopUser)
                {
                    MonoSingleInstance<AccountManager>.Instance.Player.GuildData.setGuildTopUser(data["guild_top"]);
                }

                //최고장 데이터
                SingleInstance<GuildManager>.Instance.SetGuildLobbyMasterUser(data);
                // Must follow SetGuildLobbyMasterUser, because SetDatas reads GuildLobbyMasterUser
                // for the master area.
                SetDatas(MonoSingleInstance<AccountManager>.Instance.Player, isGuildTopUser);

				if(_NetworkFinishCall != null)
				{
					_NetworkFinishCall();
					// Cleared after the call so a later reply cannot invoke the same callback
					// twice.
					_NetworkFinishCall = null;
				}
			}
		}
	}

	/// <summary>
	/// Fills every display field from the user's guild data. With isListRefersh false, the member
	/// list and scroll keep their previous contents.
	/// </summary>
	void SetDatas(User targetUser, bool isListRefersh = true)
	{
		Guild targetGuild = targetUser.GuildData;
		UserGuild targetGuildUser = targetUser.UserGuildData;

        // Applied first so the buttons match the user's current class before the rest of the panel
        // is filled.
        GuildShowType = targetUser.UserGuildData.GuildClass;

        _GuildInfoData.SetGuildData(new GuildData(targetGuild), GuildInfoData.ENUM_GUILD_SUBTITLE_TYPE.GUILD_ADDRESS, GuildInfoData.ENUM_GUILD_HUMAN_POSITION.RIGHT);
        _GuildNotiLabel.text = targetGuild.Notice;


        _GuildRankLabel.text = targetGuild.Rank.ToString();
        // A NantooRank of 0 is displayed as "-".
        _GuildBattleRankLabel.text = (targetGuild.NantooRank == 0 ? "-" : targetGuild.NantooRank.ToString());

        SingleInstance<GameManager>.Instance.SetGuildGradeMark(_GuildGradeSprite, targetGuild.Grade);
        SingleInstance<GameManager>.Instance.SetGuildGradeName(_GuildGradeNameLabel, targetGuild.Grade);
        // Positioned after the grade name is set, 10 units right of the name label's width, so it
        // sits just past the name text.
        _GuildGradeExLabel.cachedTransform.localPosition = new Vector3(_GuildGradeNameLabel.width + 10, 2f, 0f);

        int nowPoint = targetGuild.AccruePoint;
        int remainPoint = 0;

        // Looks up the points needed for the next grade. A result of 0 is treated as no further
        // grade: the gauge is full and the remaining points stay 0. For example, 300 now against
        // 1200 needed gives a fill of 0.25 and 900 remaining.
        int targetPoint = SingleInstance<ClientDataManager>.Instance.getGuildPointData((int)targetGuild.Grade + 1);
        if (targetPoint == 0)
            _GuildPointGageSprite.fillAmount = 1f;
        else
        {
            remainPoint = targetPoint - nowPoint;
            _GuildPointGageSprite.fillAmount = (float)nowPoint / (float)targetPoint;
        }

        // Shown with a "pt" suffix, for example 300 becomes "300pt".
        _GuildNowPointLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}pt", nowPoint).ToString();
        _GuildRemainPointLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}pt", remainPoint).ToString();
        // Placed after the remaining-points text is set, offset left by that label's width plus
        // 10, so the title ends just before the number.
        _GuildRemainTitlePointLabel.cachedTransform.localPosition = new Vector3(-_GuildRemainPointLabel.width - 10, 0f, 0f) + _GuildRemainPointLabel.cachedTransform.localPosition;

        #region 최고장
        UserGuild masterGuildUser = SingleInstance<GuildManager>.Instance.GuildLobbyMasterUser.UserGuildData;
        // Falls back to a new Ability(100000) when the master has no guild creature.
        MasterDefaultInfo.UserObj = (masterGuildUser.GuildCreature != null ? masterGuildUser.GuildCreature : new Ability(100000));
        SingleInstance<GameManager>.Instance.setUserLevelLabel(_MasterLevel, _MasterLevelMark, SingleInstance<GuildManager>.Instance.GuildLobbyMasterUser.Level.Value);
        _MasterNick.text = SingleInstance<GuildManager>.Instance.GuildLobbyMasterUser.NickName;
        #endregion

        if(isListRefersh)
		{
			// Ranks come from list order: the first top user gets rank 1.
			GuildMemberDataList.Clear();

			for(int i = 0; i < targetUser.GuildData.GuildTopUserList.Count; i++)
			{
				GuildMemberData newData = new GuildMemberData(targetUser.GuildData.GuildTopUserList[i], (i + 1));
				GuildMemberDataList.Add(newData);
			}

			setGuildList(true);
		}
	}
	#endregion

	#region UlList
	/// <summary>
	/// Item-count callback handed to the scroll; it reads the live list, so a rebuilt list is
	/// picked up on refresh.
	/// </summary>
	int getGuildCount()
	{
		return GuildMemberDataList.Count;
	}

	/// <summary>
	/// Scroll callback that binds data entry index to the cell in slot CellIndex.
	/// </summary>
	void setGuildCell(int CellIndex, int index)
	{
		Cell_GuildMemberDataList[CellIndex].TargetData = GuildMemberDataList[index];
	}

	/// <summary>
	/// Scrolls back to the origin, creates the recycled cells on first use only, then refreshes
	/// every cell and resets the scroll position.
	/// </summary>
	public void setGuildList(bool IsReposition = true)
	{
		_UlScrollView.cachedTransform.localPosition = Vector3.zero;
		_UlScrollView.ScrollView.panel.clipOffset = Vector2.zero;

		if (!_UlScrollView.IsInit)
		{
			GameObject Cell_Info = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildMemberSmallData") as GameObject;
			Cell_GuildMemberDataList = _UlScrollView.setUltimateScroll<Cell_GuildMemberData>(Cell_Info, getGuildCount, setGuildCell);

			for (int i = 0; i < Cell_GuildMemberDataList.Count; i++)
			{
				Cell_GuildMemberData targetCell = Cell_GuildMemberDataList[i];
				// Drags started on a cell move this panel's shared scroll view.
				targetCell.DragScrollView.scrollView = _UlScrollView.ScrollView;
            }

        }

        _UlScrollView.CallNotiAllCell(); 
        _UlScrollView.ScrollView.ResetPosition();
    }
	#endregion
}
