/*
 * Draws one row of the guild rank list and opens that guild's member panel when its member button
 * is tapped. The TargetData setter fills every label from the GuildData, taking the rank number
 * from Rank or NantooRank according to RankType, which Area_GuildShowRank sets on each cell. The
 * button sends game_guild/guild_user_list.php with the guild number. The reply goes to the member
 * panel, reached through the static Popup_GuildShow.GuildShowInfo.
 */
using UnityEngine;
using static CommonNew;

using System.Collections.Generic;

using SimpleJSON;

public class Cell_GuildRank : Common_Init
{
	//Rank Cell
    [SerializeField]
    private UILabel                 _RankLabel;
    
    //길드마크
    [SerializeField]
    private GuildEmblem             _Emblem;
    
    [SerializeField]
    private UILabel                 _GuildLabel;

    [SerializeField]
    private UISprite                _GuildGradeSprite;

    [SerializeField]
    private UILabel                 _GuildPointLabel;

    [SerializeField]
    private UILabel                 _GuileMemberLabel;

    [SerializeField]
    private UIButton                _MemberShowButton;

    public UIDragScrollView         DragButtonScrollView;

    /// <summary>
    /// Must be set before TargetData because the setter reads it; NONE leaves the shown rank at 0.
    /// </summary>
    public Area_GuildShowRank.ENUM_GUILD_RANK RankType;
    
    private GuildData               _GuildInfoData;
    public GuildData TargetData
    {
        get { return _GuildInfoData;  }
        set
        {
            _GuildInfoData = value;
            // For example, with GUILD_GREAT_BATTLE_RANK and a NantooRank of 7, the label reads 7
            // whatever Rank holds.
            int rank = 0;
            switch (RankType)
            {
                case Area_GuildShowRank.ENUM_GUILD_RANK.GUILD_GRADE_RANK:
                    rank = _GuildInfoData.GuildInfo.Rank;
                    break;

                case Area_GuildShowRank.ENUM_GUILD_RANK.GUILD_GREAT_BATTLE_RANK:
                    rank = _GuildInfoData.GuildInfo.NantooRank;
                    break;
            }

            _RankLabel.text                 = StrBuilder2.AppendFormat("{0}", rank).ToString();
            _Emblem.SetEmblemMark(_GuildInfoData.GuildInfo.EmblemBgNo, _GuildInfoData.GuildInfo.EmblemSymbolNo, _GuildInfoData.GuildInfo.EmblemColorNo);
            _GuildLabel.text                = _GuildInfoData.GuildInfo.Name;
            SingleInstance<GameManager>.Instance.SetGuildGradeMark(_GuildGradeSprite, _GuildInfoData.GuildInfo.Grade);
            _GuildPointLabel.text           = _GuildInfoData.GuildInfo.AccruePoint.ToString();
            SingleInstance<GuildManager>.Instance.SetGuildMemberCount(_GuileMemberLabel, _GuildInfoData.GuildInfo.MemberCount);
        }
    }

    protected override void onInit()
    {
        base.onInit();
        EventDelegate tempEvent = new EventDelegate();
        tempEvent.Set(this, "OnClickButton");
        tempEvent.parameters[0].value = _MemberShowButton;
        _MemberShowButton.onClick.Add(tempEvent);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    private void OnClickButton(UIButton targetButton)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        // Uses the guild stored by the last TargetData assignment, so the row must have been
        // filled before the button is tapped.
        param.Add("guild_no", _GuildInfoData.GuildInfo.No.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_user_list.php", param, ResponseGuildMasterData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
    }

    private void ResponseGuildMasterData(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            // The guild passed on is TargetData as it stands when the reply arrives, together with
            // the raw member reply.
            Popup_GuildShow.GuildShowInfo._AreaGuildShowRank.AreaGuildShowRankMaster.SetGuildRankMasterDatas(TargetData, json);
        }
    }
}
