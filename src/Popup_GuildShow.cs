/*
 * Runs the guild viewing popup with three tabs (rank, guild info and my info), each backed by an
 * area object that this popup shows or hides. onInit publishes the instance in the static
 * GuildShowInfo so rank cells can reach the member panel, and it wires each tab button to
 * onClickTypeTab. The rank tab is active from onStart, but its grade list is requested only once
 * the popup's move-on animation finishes. The info tab is switched in only after its area reports
 * back through GuildInfoNetworkCallBack, and closing the popup refreshes the guild lobby data.
 */
using UnityEngine;

using SimpleJSON;

public class Popup_GuildShow : Popup_UpDownAnimation<Popup_GuildShow>
{
    /// <summary>
    /// Static link to the live popup; Cell_GuildRank reaches the member panel through it.
    /// </summary>
    public static Popup_GuildShow               GuildShowInfo;

    private TabList                             GuildTypeTab;
    private ENUM_GUILD_SHOW_TAB                 TabType;
    [SerializeField]
    private UIButton                            _guildRankTab;
    [SerializeField]
    private UIButton                            _guildInfoTab;
    [SerializeField]
    private UIButton                            _guildMeTab;

    public Area_GuildShowRank                   _AreaGuildShowRank;
    public Area_GuildShowInfo                   _AreaGuildShowInfo;
    public Area_GuildMyInfo                     _AreaGuildShowMyInfo;

    private bool                                isUpAnimationDone;

    /// <summary>
    /// Popup settings: touch is blocked behind the popup, no background is shown, and tapping the
    /// background does not close it.
    /// </summary>
    static Popup_GuildShow()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildShow/Popup_GuildShow";
    }

    protected override void ShowProcess()
    {
        base.ShowProcess();
    }

    public override void SceneUpdate()
    {
        base.SceneUpdate();
    }

    enum ENUM_GUILD_SHOW_TAB
    {
        GUILD_RANK      = 0,
        GUILD_INFO      = 1,
        GUILD_ME        = 2
    }

    protected override void onInit()
    {
        // Assigned before base.onInit, so GuildShowInfo already points at this popup while the
        // base initialization runs.
        GuildShowInfo = this;

        base.onInit();
        // onClickTypeTab casts the value from TabList.onClickEvent to ENUM_GUILD_SHOW_TAB, whose
        // values 0, 1 and 2 follow this order of tabs.
        GuildTypeTab = new TabList();
        GuildTypeTab.AddTab(_guildRankTab);
        GuildTypeTab.AddTab(_guildInfoTab);
        GuildTypeTab.AddTab(_guildMeTab);

        EventDelegate tempEvent = new EventDelegate();
        tempEvent.Set(this, "onClickTypeTab");
        tempEvent.parameters[0].value = _guildRankTab;
        _guildRankTab.onClick.Add(tempEvent);

        tempEvent = new EventDelegate();
        tempEvent.Set(this, "onClickTypeTab");
        tempEvent.parameters[0].value = _guildInfoTab;
        _guildInfoTab.onClick.Add(tempEvent);

        tempEvent = new EventDelegate();
        tempEvent.Set(this, "onClickTypeTab");
        tempEvent.parameters[0].value = _guildMeTab;
        _guildMeTab.onClick.Add(tempEvent);
    }

    protected override void onStart()
    {
        base.onStart();
        onClickTypeTab(_guildRankTab);
    }

    protected override void onEnter()
    {
        base.onEnter();
        // The member panel of the rank area is closed each time the popup is entered.
        _AreaGuildShowRank.AreaGuildShowRankMaster.cachedGameObject.SetActive(false);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true
            , new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA });
        setBackGround();
    }

    protected override void FinishMoveOn()
    {
        base.FinishMoveOn();
        HideUI();

        // Only the first finished move-on requests the grade rank list; later ones skip the
        // request.
        if (!isUpAnimationDone)
        {
            isUpAnimationDone = true;
            _AreaGuildShowRank.SetTabRank(Area_GuildShowRank.ENUM_GUILD_RANK.GUILD_GRADE_RANK);
        }
    }

    protected override void ResponseExit()
    {
        base.ResponseExit();

        SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
    }

    void onClickTypeTab(UIButton button)
    {
        TabType = (ENUM_GUILD_SHOW_TAB)GuildTypeTab.onClickEvent(button);

        switch(TabType)
        {
            case ENUM_GUILD_SHOW_TAB.GUILD_RANK:
                _AreaGuildShowRank.cachedGameObject.SetActive(true);
                _AreaGuildShowInfo.cachedGameObject.SetActive(false);
                _AreaGuildShowMyInfo.cachedGameObject.SetActive(false);
                break;

            // Areas are not switched here: GuildInfoNetworkCallBack switches them once
            // SetGuildDataInfo invokes it, so the current area stays visible until then.
            case ENUM_GUILD_SHOW_TAB.GUILD_INFO:
                _AreaGuildShowInfo.SetGuildDataInfo(GuildInfoNetworkCallBack);
                break;

            case ENUM_GUILD_SHOW_TAB.GUILD_ME:
                _AreaGuildShowRank.cachedGameObject.SetActive(false);
                _AreaGuildShowInfo.cachedGameObject.SetActive(false);
                _AreaGuildShowMyInfo.cachedGameObject.SetActive(true);
                _AreaGuildShowMyInfo.SetUserData();
                break;
        }
    }

    private void GuildInfoNetworkCallBack()
    {
        _AreaGuildShowRank.cachedGameObject.SetActive(false);
        _AreaGuildShowInfo.cachedGameObject.SetActive(true);
        _AreaGuildShowMyInfo.cachedGameObject.SetActive(false);
    }
}
