/*
 * Shows the guild ranking list with two tabs, the grade tab and the great-battle tab, and loads
 * each list from the server. OnClickButton asks game_guild/guild_top_list.php for a list only when
 * the tapped tab differs from the selected one. ResponseGuildRankData turns the reply into
 * GuildData, and setGuildList hands that data to a pooled UltimateScroll, whose cells pull rows
 * through getGuildCount and setGuildCell. The chosen rank type is copied onto every cell because
 * each cell reads it to decide which rank number to show. Every assignment to SelectButton
 * repaints both tab buttons.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using SimpleJSON;

public class Area_GuildShowRank : Common_Init
{
	/// <summary>
	/// Chooses which rank list is loaded: GUILD_GRADE_RANK is sent to the server as top_type 0 and
	/// GUILD_GREAT_BATTLE_RANK as 1. The value is also passed to each cell, which uses it to pick
	/// Rank or NantooRank.
	/// </summary>
	public enum ENUM_GUILD_RANK
	{
		NONE					= 0,
		GUILD_GRADE_RANK		= 1,
		GUILD_GREAT_BATTLE_RANK = 2
	}

    [SerializeField]
    private UIButton                _RankButton;
    [SerializeField]
    private UIButton                _BattleRankButton;
    [SerializeField]
    private UltimateScroll          _UlScrollView;
    /// <summary>
    /// The member panel opened from a rank cell; it is hidden whenever this area is entered.
    /// </summary>
    public Area_GuildShowRankMaster AreaGuildShowRankMaster;

    private ENUM_GUILD_RANK         _GuildRankType;
    private List<GuildData>         GuildRankDataList;
    private List<Cell_GuildRank>    Cell_GuildRankDataList;
    /// <summary>
    /// Becomes true after the first rank reply that has no error; onEnter then uses it to reload
    /// the list on later visits.
    /// </summary>
    private bool                    _IsOnceResponse;

    private UIButton _SelectButton;
    /// <summary>
    /// Every assignment, including null, repaints the two tab buttons through UpdateButtonStatus.
    /// </summary>
    private UIButton SelectButton
    {
        get
        {
            return _SelectButton;
        }
        set
        {
            _SelectButton = value;
            UpdateButtonStatus();
        }
    }

    protected override void onInit()
    {
        base.onInit();
        GuildRankDataList   = new List<GuildData>();
        _GuildRankType      = ENUM_GUILD_RANK.NONE;
        // With no tab selected yet, the first click on either tab sends a request, since neither
        // button equals null.
        SelectButton        = null;

        // Each button gets its own EventDelegate whose first parameter is the button itself, so
        // the shared OnClickButton can tell which tab was tapped.
        EventDelegate tempEvent = new EventDelegate();
        tempEvent.Set(this, "OnClickButton");
        tempEvent.parameters[0].value = _RankButton;
        _RankButton.onClick.Add(tempEvent);

        tempEvent = new EventDelegate();
        tempEvent.Set(this, "OnClickButton");
        tempEvent.parameters[0].value = _BattleRankButton;
        _BattleRankButton.onClick.Add(tempEvent);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onEnter()
    {
        base.onEnter();

        // Setting SelectButton to the battle tab first makes the rank-tab click that follows look
        // like a change, so the grade list is requested again instead of being skipped.
        if (_IsOnceResponse)
        {
            SelectButton = _BattleRankButton;
            OnClickButton(_RankButton);
        }

        AreaGuildShowRankMaster.cachedGameObject.SetActive(false);
    }


    /// <summary>
    /// The selected tab gets the sub_tab_bg_on sprites and a black label; the other tab gets
    /// sub_tab_bg_off and a yellow label. A null or rank selection counts as the rank tab, so only
    /// a battle selection swaps the two.
    /// </summary>
    private void UpdateButtonStatus()
    {
        UIButton Off = _RankButton;
        UIButton On = _BattleRankButton;

        if (SelectButton == _BattleRankButton)
        {
            Off = _BattleRankButton;
            On = _RankButton;
        }

        Off.normalSprite = "sub_tab_bg_on";
        Off.hoverSprite = "sub_tab_bg_on";
        Off.BtnSprite.spriteName = "sub_tab_bg_on";

        On.normalSprite = "sub_tab_bg_off";
        On.hoverSprite = "sub_tab_bg_off";
        On.BtnSprite.spriteName = "sub_tab_bg_off";

        Off.GetComponentInChildren<UILabel>().color = Color.black;
        On.GetComponentInChildren<UILabel>().color = Color.yellow;
    }

    public void SetTabRank(ENUM_GUILD_RANK type)
    {
        switch (type)
        {
            case ENUM_GUILD_RANK.GUILD_GRADE_RANK:
                OnClickButton(_RankButton);
                break;

            case ENUM_GUILD_RANK.GUILD_GREAT_BATTLE_RANK:
                OnClickButton(_BattleRankButton);
                break;
        }
    }

    /// <summary>
    /// Re-tapping the tab that is already selected sends nothing; SelectButton is still reassigned,
    /// which only repaints the buttons.
    /// </summary>
    private void OnClickButton(UIButton targetButton)
    {
        Dictionary<string, string> param           = new Dictionary<string, string>();
        bool                       isRankReset     = false;
        
        if (SelectButton != _RankButton && targetButton == _RankButton)
        {
            isRankReset     = true;
            _GuildRankType  = ENUM_GUILD_RANK.GUILD_GRADE_RANK;
            param.Add("top_type", "0");
        }
        else if (SelectButton != _BattleRankButton && targetButton == _BattleRankButton)
        {
            isRankReset     = true;
            _GuildRankType  = ENUM_GUILD_RANK.GUILD_GREAT_BATTLE_RANK;
            param.Add("top_type", "1");
        }

        // is_request is always sent as 0, whichever tab is chosen.
        param.Add("is_request", "0");

        if(isRankReset)
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_top_list.php", param, ResponseGuildRankData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);

        SelectButton = targetButton;
    }

    private void ResponseGuildRankData(JSONNode data)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(data))
        {
            if (data["error"] != null)
            {
                Action callMethod = SingleInstance<GuildManager>.Instance.ExitGuildScene;
                Popup_Message.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), callMethod);
            }
            else
            {
                _IsOnceResponse = true;

                List<GuildData> guildRankList = SingleInstance<GuildManager>.Instance.GetGuildDataList(data);

                if (guildRankList != null)
                    setGuildList(true, guildRankList);
            }
        }
    }

    /// <summary>
    /// Row count callback for UltimateScroll; it reads whichever list setGuildList last stored.
    /// </summary>
    private int getGuildCount()
    {
        return GuildRankDataList.Count;
    }

    /// <summary>
    /// Fill callback for UltimateScroll: CellIndex picks the pooled cell and index picks the data
    /// row shown in it.
    /// </summary>
    private void setGuildCell(int CellIndex, int index)
    {
        Cell_GuildRankDataList[CellIndex].TargetData = GuildRankDataList[index];
    }

    /// <summary>
    /// A null listData keeps the current rows and only refreshes the cells.
    /// </summary>
    public void setGuildList(bool IsReposition = true, List<GuildData> listData = null)
    {
        if (listData != null)
        {
            GuildRankDataList.Clear();
            GuildRankDataList = listData;
        }

        // The cell pool is built from the prefab only once. Each pooled cell's drag handler is
        // pointed at the shared scroll view, so dragging a row scrolls the whole list.
        if (!_UlScrollView.IsInit)
        {
            GameObject objectPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildShow/Cell_GuildRank") as GameObject;
            Cell_GuildRankDataList = _UlScrollView.setUltimateScroll<Cell_GuildRank>(objectPrefab, getGuildCount, setGuildCell);
            for (int i = 0; i < Cell_GuildRankDataList.Count; i++)
            {
                Cell_GuildRank ElementCell = Cell_GuildRankDataList[i] as Cell_GuildRank;
                	ElementCell.DragButtonScrollView.scrollView = _UlScrollView.ScrollView;
            }
        }

        // RankType is copied to every cell here because Cell_GuildRank reads it whenever
        // TargetData is assigned, to choose between Rank and NantooRank.
        for (int i = 0; i < Cell_GuildRankDataList.Count; i++)
        {
            Cell_GuildRankDataList[i].RankType = _GuildRankType;
        }

        _UlScrollView.CallNotiAllCell();
        // The scroll view is reset to its start so a newly loaded list is not left at the old
        // offset.
        _UlScrollView.ScrollView.ResetPosition();
    }
}
