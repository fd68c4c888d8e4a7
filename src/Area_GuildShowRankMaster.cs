/*
 * Shows a pop-over panel for one guild from the rank list: its emblem, name, region, member count,
 * master thumbnail, level and nickname, plus a scrolling member list. Cell_GuildRank calls
 * SetGuildRankMasterDatas with the guild and the reply to its member-list request. That call
 * activates the panel, fills the header, and passes the parsed members to setGuildList, which
 * feeds a pooled UltimateScroll through getGuildCount and setGuildCell. The cover and close
 * buttons both just hide the panel, and onInit hides it at startup.
 */
using UnityEngine;
using static CommonNew;

using System;
using System.Collections.Generic;

using SimpleJSON;

public class Area_GuildShowRankMaster : Common_Init
{
	[SerializeField]
    private UIButton                    _CoverButton;

    [SerializeField]
    private Common_Cached               _MasterInfoDatas;

    [SerializeField]
    private GuildEmblem                 _MasterInfoEmblem;

    [SerializeField]
    private UIButton                    _MasterCloseButton;

    [SerializeField]
    private UILabel                     _GuildNameLabel;

    [SerializeField]
    private UILabel                     _GuildRegionLabel;

    [SerializeField]
    private UILabel                     _GuildMemberCountLabel;

    [SerializeField]
    private UILabel                     _MasterNameLabel;

    [SerializeField]
    private UILabel                     _MasterLevelLabel;

    [SerializeField]
    private UISprite                    _MasterLevelMark;

    [SerializeField]
    private UltimateScroll              _UlScrollView;
    
    /// <summary>
    /// The master thumbnail cell, created on first use by SetGuildRankMasterDatas and reused
    /// afterwards.
    /// </summary>
    private Cell_ItemDefaultInfo        _MasterThumInfo;

    private List<GuildMemberData>       GuildMemberDataList;
    private List<Cell_GuildMemberData>  Cell_GuildMemberDataList;

    protected override void onInit()
    {
        base.onInit();
        GuildMemberDataList = new List<GuildMemberData>();

        EventDelegate tempEvent = new EventDelegate();
        tempEvent.Set(this, "OnClickButton");
        tempEvent.parameters[0].value = _CoverButton;
        _CoverButton.onClick.Add(tempEvent);

        tempEvent = new EventDelegate();
        tempEvent.Set(this, "OnClickButton");
        tempEvent.parameters[0].value = _MasterCloseButton;
        _MasterCloseButton.onClick.Add(tempEvent);

        // Starts hidden until a rank cell asks for a guild's members.
        cachedGameObject.SetActive(false);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    /// <summary>
    /// Both the cover button and the close button end up here and do the same thing.
    /// </summary>
    private void OnClickButton(UIButton targetButton)
    {
        cachedGameObject.SetActive(false);
    }

    public void  SetGuildRankMasterDatas(GuildData guildData, JSONNode json)
    {
        // The panel is shown even when json is null; in that case the previous contents stay as
        // they were.
        cachedGameObject.SetActive(true);
        // The thumbnail is added as a child only once, at a fixed local position of 235, 230 with
        // unit scale.
        if (_MasterThumInfo == null)
        {
            GameObject cellResource   = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
            _MasterThumInfo = NGUITools.AddChild(cachedGameObject, cellResource).GetComponent<Cell_ItemDefaultInfo>();
            _MasterThumInfo.cachedTransform.localPosition = new Vector3(235f, 230f, 0f);
            _MasterThumInfo.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
        }

        if (json != null)
        {
            List<GuildMemberData> dataList = SingleInstance<GuildManager>.Instance.GetGuildMemberDataList(json);

            // Header fields are filled only when guildData is given; the member list below is
            // refreshed either way.
            if (guildData != null)
            {
            
                _MasterInfoEmblem.SetEmblemMark(guildData.GuildInfo.EmblemBgNo, guildData.GuildInfo.EmblemSymbolNo, guildData.GuildInfo.EmblemColorNo);
                _GuildNameLabel.text = guildData.GuildInfo.Name;
                SingleInstance<GuildManager>.Instance.SetGuildRegion(_GuildRegionLabel, guildData.GuildInfo.RegionMainNo.ToString(), StrBuilder2.AppendFormat("{0}-{1}", guildData.GuildInfo.RegionMainNo, guildData.GuildInfo.RegionSubNo).ToString());
                // The count is shown over a fixed 30, so 12 parsed members give 12/30.
                _GuildMemberCountLabel.text = StrBuilder2.AppendFormat("{0}/{1}", dataList.Count, 30).ToString();
                
                Ability masterData = guildData.GuildMasterUser.UserGuildData.GuildCreature;
                _MasterThumInfo.UserObj = masterData;

                // setUserLevelLabel returns an offset, and the name is placed that far plus 10 to
                // the right of the level mark; an offset of 40 puts it 50 units right.
                int offset = SingleInstance<GameManager>.Instance.setUserLevelLabel(_MasterLevelLabel, _MasterLevelMark, guildData.GuildMasterUser.Level.Value, -3);
                _MasterNameLabel.cachedTransform.localPosition = _MasterLevelMark.cachedTransform.localPosition + new Vector3(offset + 10, 0);
                _MasterNameLabel.text = guildData.GuildMasterUser.NickName;
            }

            setGuildList(true, dataList);
        }
    }

    private int getGuildCount()
    {
        return GuildMemberDataList.Count;
    }

    private void setGuildCell(int CellIndex, int index)
    {
        Cell_GuildMemberDataList[CellIndex].TargetData = GuildMemberDataList[index];
    }

    public void setGuildList(bool IsReposition, List<GuildMemberData> listData)
    {
        // The old list is cleared and then replaced by the caller's list, which this area keeps
        // and reads from afterwards.
        GuildMemberDataList.Clear();
        GuildMemberDataList = listData;

        // The pool is built only once, and each cell's drag handler is pointed at the shared
        // scroll view.
        if (!_UlScrollView.IsInit)
        {
            GameObject objectPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildMemberData") as GameObject;
            Cell_GuildMemberDataList = _UlScrollView.setUltimateScroll<Cell_GuildMemberData>(objectPrefab, getGuildCount, setGuildCell);

            for (int i = 0; i < Cell_GuildMemberDataList.Count; i++)
            {
                Cell_GuildMemberData ElementCell = Cell_GuildMemberDataList[i] as Cell_GuildMemberData;
                ElementCell.DragScrollView.scrollView = _UlScrollView.ScrollView;
            }
        }

        _UlScrollView.CallNotiAllCell();
        _UlScrollView.ScrollView.ResetPosition();
    }
}
