/*
 * Shows one guild's details (notice, master nickname and creature, grade mark, points, rank) and
 * lets the player request to join it or view its member list. SetGuildDataInfo fills the labels
 * and stores the guild in _GuildInfoData, and the button handlers later read the guild number from
 * it. So it must run before either button is clicked. Server replies come back through callbacks
 * that pass them to GuildManager, update its shared guild lists, and refresh the member-list panel
 * or the guild list area.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;


/// <summary>
/// 길드 클랜 정보 
/// </summary>
public class Cell_GuildInfo : Common_Init
{
	/// <summary>
	/// Holds the guild last passed to SetGuildDataInfo; both network requests read the guild number
	/// from it.
	/// </summary>
	[SerializeField]
	private GuildInfoData _GuildInfoData;
	
	[SerializeField]
	private UILabel GuildNotiLabel;
	[SerializeField]
	private UILabel GuildMasterNickLabel;
    [SerializeField]
    private UIButton GuildMemberShowBtn;
	
	
	[SerializeField]
	private UISprite GuildGradeSprite;
	[SerializeField]
	private UILabel GuildPointLabel;
	[SerializeField]
	private UILabel GuildRankLabel;
    [SerializeField]
    private UIButton GuildMemberCloseButton;

    public UIButton GuildJoinRequestBtn;


    public Cell_GuildMemberList Cell_GuildMemberListArea;
    private Cell_ItemDefaultInfo MasterCreatureInfo;

   
    /// <summary>
    /// Backing field for IsGuildMemberListShowStatus; set it through the property so the panel's
    /// active state changes too.
    /// </summary>
    private bool isGuildMemberListShowStatus;


    // 길드 멤버 리스트 보기 상태
    public bool IsGuildMemberListShowStatus
    {
        get
        {
            return isGuildMemberListShowStatus;
        }
        set
        {
            isGuildMemberListShowStatus = value;
            Cell_GuildMemberListArea.cachedGameObject.SetActive(isGuildMemberListShowStatus);
        }
    }

	public GuildInfoData GuildInfoData
	{
		get
		{
			return _GuildInfoData;
		}
	}
	
	protected override void onInit()
	{
		base.onInit();
        // Registers this cell with GuildManager so other code can reach it through the manager.
        SingleInstance<GuildManager>.Instance.Cell_GuildInfoArea = this;

        // The master's creature cell is built only once, so a repeated onInit does not add a
        // second child.
        if (MasterCreatureInfo == null)
        {
            GameObject defaultInfo = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
            MasterCreatureInfo = NGUITools.AddChild(cachedGameObject, defaultInfo).GetComponent<Cell_ItemDefaultInfo>();
            MasterCreatureInfo.cachedTransform.localPosition = new Vector3(-240f, -10f, 0f);
            MasterCreatureInfo.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 1f);
        }


		EventDelegate onClickJoinRequest = new EventDelegate();
		onClickJoinRequest.Set(this, "OnClickButton");
		// Set binds OnClickButton by name. Its single UIButton slot is then filled with this
		// button, so the shared handler can tell the three buttons apart by reference.
		onClickJoinRequest.parameters[0].value = GuildJoinRequestBtn;
		GuildJoinRequestBtn.onClick.Add(onClickJoinRequest);

		EventDelegate onClickGuildMemberShow = new EventDelegate();
		onClickGuildMemberShow.Set(this, "OnClickButton");
		onClickGuildMemberShow.parameters[0].value = GuildMemberShowBtn;
		GuildMemberShowBtn.onClick.Add(onClickGuildMemberShow);

		EventDelegate onClickGuildMemberClose = new EventDelegate();
		onClickGuildMemberClose.Set(this, "OnClickButton");
		onClickGuildMemberClose.parameters[0].value = GuildMemberCloseButton;
		GuildMemberCloseButton.onClick.Add(onClickGuildMemberClose);
	
	}
	
	protected override void onStart()
	{
		base.onStart();
	}

    protected override void onEnter()
    {
        base.onEnter();
        // Each entry starts with the member-list panel closed.
        Cell_GuildMemberListArea.cachedGameObject.SetActive(false);
    }
	
	/// <summary>
	/// 길드 가입
	/// </summary>
	/// <param name="targetButton">Target button.</param>
	private void OnClickButton(UIButton targetButton)
	{
		//길드 가입
		if(targetButton == GuildJoinRequestBtn)
		{
            Dictionary<string, string> postData = new Dictionary<string, string>();
            // The guild number comes from _GuildInfoData, so SetGuildDataInfo must have run first.
            postData.Add("guild_no", _GuildInfoData.GuildDataInfo.GuildInfo.No.ToString());
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_request.php", postData, ResponseGuildRequestData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
		}
		//길드 가입원
		else if(targetButton == GuildMemberShowBtn)
		{
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("guild_no", _GuildInfoData.GuildDataInfo.GuildInfo.No.ToString()); 
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_user_list.php", postData, ResponseGuildMemberData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
        }

        else if (targetButton == GuildMemberCloseButton)
        {
            IsGuildMemberListShowStatus = false;
        }
	}

    /// <summary>
    /// 길드 가입 요청에 대한 응답 받기
    /// </summary>
    private void ResponseGuildRequestData(JSONNode json)
    {
        // Nothing happens unless GuildManager.ResponseGuildJson accepts the reply. If the
        // request-specific check then fails, the join button is enabled again.
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            if (SingleInstance<GuildManager>.Instance.ResponseGuildRequestData(json))
            {
                PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestJoin"), null, null, null, SingleInstance<StringManager>.Instance.getString("ConFirm"));
                // Disabled after a successful request so the same guild cannot be requested twice
                // from this cell.
                GuildJoinRequestBtn.isEnabled = false;

                // 길드 데이터 변경 처리
                GuildData guildData = SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList.Find(target => target.GuildInfo.No == _GuildInfoData.GuildDataInfo.GuildInfo.No);
                GuildData userRequestedGuildData = SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Find(target => target.GuildInfo.No == _GuildInfoData.GuildDataInfo.GuildInfo.No);

                if (guildData != null)
                    guildData.IsRequestJoinStatus = true;

                // The guild is added to the requested list only if it is in the full list and not
                // already requested, so the requested list gets no duplicates.
                if (userRequestedGuildData == null && guildData != null)
                    SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Add(guildData);

                // 리스트 받아서 처리
                switch (SingleInstance<GuildManager>.Instance.Cell_GuildListArea.SelectSortType)
                {
                    case Cell_GuildList.ENUM_GUILD_SORT_TYPE.TOP_GUILD:
                        SingleInstance<GuildManager>.Instance.Cell_GuildListArea.setGuildList(true, SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList, GuildJoinRequestBtn);
                        break;
                    case Cell_GuildList.ENUM_GUILD_SORT_TYPE.REQUEST_JOIN_GUILD:
                        SingleInstance<GuildManager>.Instance.Cell_GuildListArea.setGuildList(true, SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList, GuildJoinRequestBtn);
                        break;
                }

            }
            else
            {
                GuildJoinRequestBtn.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// 길드 멤버 요청에 대한 응답 받기
    /// </summary>
    /// <param name="json">Json.</param>
    private void ResponseGuildMemberData(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            List<GuildMemberData> guildMemberList = SingleInstance<GuildManager>.Instance.GetGuildMemberDataList(json);
            // The reply toggles visibility rather than forcing it on. The first click opens the
            // panel; a second click fetches again but closes it, though the list is still filled.
            IsGuildMemberListShowStatus = !IsGuildMemberListShowStatus;
            Cell_GuildMemberListArea.setGuildMemberList(true, guildMemberList);
        }
    }


    //-- SetGuildDataInfo cell에 길드 데이터 전달
	public void SetGuildDataInfo(GuildData data)
	{
        GuildNotiLabel.text = data.GuildInfo.Notice;

        // 길드 클랜장 크리처 보여주기
        Ability creatureInfo = data.GuildMasterUser.UserGuildData.GuildCreature;
        // A guild master without a creature is shown as a new Ability built from the fixed value
        // given here.
        MasterCreatureInfo.UserObj = (creatureInfo != null) ? creatureInfo : new Ability(100000); // 비어있으면 기본 크리처로 보여주기

        GuildMasterNickLabel.text = data.GuildMasterUser.NickName;


        // 길드 계급 보여주기
        SingleInstance<GameManager>.Instance.SetGuildGradeMark(GuildGradeSprite, data.GuildInfo.Grade);

        GuildPointLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}", data.GuildInfo.AccruePoint).ToString();
		GuildRankLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}", data.GuildInfo.Rank).ToString();

        // 주소 및 선호지역에 대한 텍스트 변경 작업이 진행됨
        _GuildInfoData.SetGuildData(data, GuildInfoData.ENUM_GUILD_SUBTITLE_TYPE.GUILD_ADDRESS, GuildInfoData.ENUM_GUILD_HUMAN_POSITION.RIGHT);

        // The join button stays disabled for a guild the player has already requested, matched by
        // guild number.
        if (SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Find(target => target.GuildInfo.No == data.GuildInfo.No) != null)
        {
            GuildJoinRequestBtn.isEnabled = false;
        }
        else
        {
            GuildJoinRequestBtn.isEnabled = true;
        }
	}

    private void ResponseGuildJoin(JSONNode json)
    {

    }

    private void ResponseGuildJoinCancel(JSONNode json)
    {

    }
}
