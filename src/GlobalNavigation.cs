/*
 * Drives a single shared top navigation bar that many screens borrow in turn. Each screen
 * registers through AddParent, which records a ParentData entry in a static list. SetParent then
 * moves the one bar instance under that screen's panel, and setViewList rebuilds its layout for
 * the entry's type. The last list entry is treated as the current owner: IsCompareParent and
 * UpdateUserStatus read it, and RemoveParent hands the bar back to the newest surviving earlier
 * owner. Per-owner title and shop settings are kept in the entry so they can be re-applied when
 * ownership returns.
 */
using static CommonNew;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalNavigation : UpdatePopup
{
    public enum ENUM_NAVI_TYPE
    {
        TEXT,
        PROFILE,
        FRIENDPROFILE,
        GUILD,
        CHAT,
        NONE
    }

    public enum ENUM_NAVI_ANCHOR
    {
        CENTER,
        RIGHT,
        LEFT,
    }

    /// <summary>
    /// Per-owner settings kept in ParentList so the bar can be rebuilt for that owner later;
    /// TitleName, ShopCallback and ShopTitle are filled in after creation by setTitleText and
    /// setShopCallback.
    /// </summary>
    private class ParentData
    {
        public GlobalNaviUI parent = null;
        public Item.ENUM_ITEM_BUY_TYPE[] ResourceTypes = null;
        public ENUM_NAVI_TYPE Type = ENUM_NAVI_TYPE.TEXT;
        public string TitleName = string.Empty;
        public bool IsEnableBtn = false;
        public System.Action ShopCallback = null;
        public string ShopTitle = null;
    }

    private static GlobalNavigation _NaviObj;
    private ParentData NowParentData = null;
    /// <summary>
    /// Maps each fixed header button to its action; onClickBtn looks up the clicked button here.
    /// </summary>
    private Dictionary<UIButton, System.Action> ButtonActionDic;

    /// <summary>
    /// Every UserResource under this object, including inactive ones, gathered once in onInit;
    /// setViewList shows only the ones the owner asked for.
    /// </summary>
    private List<UserResource> UserResourceList;
    private const string LevelExpSpriteName = "gnb_userexp_bar";
    private const string BeyondExpSpriteName = "gnb_userexp_bar_02";

    public UILabel TitleLabel = null;

    public UISprite BgSprite = null;
    public UISprite RightBgSprite = null;
    public UISprite TitleBg = null;
    public UISprite ProfileBg = null;
    public UISprite UserExpSprite = null;
    public UILabel UserNickLabel = null;
    public UILabel UserLevelLabel = null;

    public UIButton FriendBtn = null;
    public UIButton QuestBtn = null;
    public UIButton MailBtn = null;
    public UIButton SettingBtn = null;
    public UIButton ExitBtn = null;
    public UIButton ShopBtn = null;
    public UIButton ChatBtn = null;
    public UILabel ShopNameLabel = null;

    public GameObject BattlePointObj = null;
    public UILabel BattlePointLabel = null;
    public UILabel PveTeamLabel = null;
    public UISprite LegendBgSprite = null;
    public UILabel LegendLabel = null;
    public UIButton LegendBtn = null;
    public GameObject UserLevelObj = null;
    public UISprite BeyondIconSprite = null;
    public UILabel TeamTitleLabel = null;
    public UISprite TeamTitleWingSprite = null;

    /// <summary>
    /// Ordered owner records shared by all callers; the last element is the current owner.
    /// </summary>
    private static List<ParentData> ParentList = new List<ParentData>();

    public static GlobalNavigation NaviObj
    {
        // Lazily creates the bar on first access: it loads the prefab, attaches it under the first
        // UIRoot on layer 11, refreshes resource counts, and leaves it inactive until SetParent
        // activates it.
        get
        {
            if (_NaviObj == null)
            {
                var prefabUI = Resources.Load("Prefabs/UI/Common/GlobalNavigation") as GameObject;
                _NaviObj = NGUITools.AddChild(UIRoot.list[0].gameObject, prefabUI).GetComponent<GlobalNavigation>();

                _NaviObj.cachedGameObject.layer = 11;
                _NaviObj.UpdateUserResource();
                _NaviObj.cachedGameObject.SetActive(false);
            }

            return _NaviObj;
        }
    }

    protected override void onInit()
    {
        base.onInit();

        ButtonActionDic = new Dictionary<UIButton, System.Action>();
        UserResourceList = new List<UserResource>();

        // Passing true includes inactive children, which matters because setViewList hides unused
        // resource widgets.
        UserResource[] findResouce = GetComponentsInChildren<UserResource>(true);
        for (int i = 0; i < findResouce.Length; ++i)
            UserResourceList.Add(findResouce[i]);

        // Stretches the background to the full screen width, rounding up so a fractional width
        // never leaves a gap; setViewList later measures left-edge offsets from this width.
        BgSprite.width = Mathf.CeilToInt(SingleInstance<PopupManager>.Instance.ScreenSize.x);

        ButtonActionDic.Add(FriendBtn, () => PopupInstance<Popup_Friend>.Show());
        ButtonActionDic.Add(QuestBtn, () => PopupInstance<Popup_Quest>.Show());
        ButtonActionDic.Add(MailBtn, () => PopupInstance<Popup_Mail>.Show());
        ButtonActionDic.Add(SettingBtn, () => PopupInstance<Popup_Setting>.Show());
        // Exit closes whichever screen currently owns the bar, read at click time rather than at
        // registration.
        ButtonActionDic.Add(ExitBtn, () => NowParentData.parent.Remove());
        ButtonActionDic.Add(ShopBtn, () =>
        {
            if (NowParentData.ShopCallback != null)
                NowParentData.ShopCallback();
        });
        ButtonActionDic.Add(ChatBtn, () =>
        {
            // Opens the chat popup and, when the focused scene is the guild lobby, preselects its
            // guild tab before the chat manager is shown.
            var chatPopup = PopupInstance<Popup_Chat>.Popup();
            if (Scene.FocusSceneName == "GuildLobbyScene")
                chatPopup.FirstSelectTab = chatPopup.GuildTab;
            SocketIO.ChatManager.Show();
        });

        // Each button gets a delegate bound by method name to onClickBtn, with the button itself
        // as the argument, so one handler serves all of them.
        foreach (var btn in ButtonActionDic)
        {
            EventDelegate evt = new EventDelegate();
            evt.Set(this, "onClickBtn");
            evt.parameters[0].value = btn.Key;
            btn.Key.onClick.Add(evt);
        }

        EventDelegate legend = new EventDelegate();
        legend.Set(this, "onClickLegend");
        LegendBtn.onClick.Add(legend);

        // Places the right background at x = half the screen width, which is the right edge when
        // the origin is centered; with a screen 1280 wide that is x = 640.
        RightBgSprite.cachedTransform.localPosition = new Vector3(SingleInstance<PopupManager>.Instance.ScreenSize.x / 2, RightBgSprite.cachedTransform.localPosition.y, RightBgSprite.cachedTransform.localPosition.z);
    }

    /// <summary>
    /// Requires a current owner, so call it after AddParent. Storing the callback and title on the
    /// owner's entry lets setViewList re-show the shop button when a TEXT-type owner regains the
    /// bar. Width 330 widens the right background to make room for the shop button.
    /// </summary>
    public void setShopCallback(System.Action callback, string ShopNameTitle)
    {
        NowParentData.ShopCallback = callback;
        NowParentData.ShopTitle = ShopNameTitle;
        RightBgSprite.width = 330;
        ShopBtn.cachedGameObject.SetActive(true);

        ShopNameLabel.text = ShopNameTitle;
    }

    /// <summary>
    /// The title is saved on the owner's entry so RemoveParent can restore it when this owner
    /// becomes current again.
    /// </summary>
    public void setTitleText(string Text)
    {
        TitleLabel.text = Text;
        NowParentData.TitleName = Text;
    }

    /// <summary>
    /// Buttons that are not in the map are ignored.
    /// </summary>
    private void onClickBtn(UIButton button)
    {
        if (ButtonActionDic.ContainsKey(button) == false)
            return;

        ButtonActionDic[button]();
    }

    /// <summary>
    /// Rebuilds the whole bar for one owner. The shop button is hidden first and comes back only
    /// through a stored callback in the TEXT case. offsetPosX is a running x cursor that starts at
    /// the left edge; for a background 1280 wide it starts at -640. TEXT, CHAT and NONE then step
    /// 14 to -626, place the title there and advance past the title width. Profile types place the
    /// profile box at the edge and advance only 14.
    /// </summary>
    private void setViewList(ParentData data)
    {
        ShopBtn.cachedGameObject.SetActive(false);

        float offsetPosX = -(BgSprite.width / 2);

        // Default chat button spot used by PROFILE and GUILD; CHAT moves it further right and the
        // other types hide it.
        Vector3 ChatPos = new Vector3(-367, 2, 0);
        switch (data.Type)
        {
            case ENUM_NAVI_TYPE.TEXT:
                offsetPosX += 14;
                TitleBg.cachedGameObject.SetActive(true);
                ProfileBg.cachedGameObject.SetActive(false);
                TitleBg.cachedTransform.localPosition = new Vector3(offsetPosX, TitleBg.cachedTransform.localPosition.y, TitleBg.cachedTransform.localPosition.z);
                RightBgSprite.width = 84;
                offsetPosX += TitleBg.width;

                QuestBtn.cachedGameObject.SetActive(false);
                FriendBtn.cachedGameObject.SetActive(false);
                MailBtn.cachedGameObject.SetActive(false);
                SettingBtn.cachedGameObject.SetActive(false);
                ExitBtn.cachedGameObject.SetActive(true);
                ChatBtn.cachedGameObject.SetActive(false);

                if (data.ShopCallback != null)
                    setShopCallback(data.ShopCallback, data.ShopTitle);
                break;
            case ENUM_NAVI_TYPE.FRIENDPROFILE:
                TitleBg.cachedGameObject.SetActive(false);
                ProfileBg.cachedGameObject.SetActive(true);
                ProfileBg.cachedTransform.localPosition = new Vector3(offsetPosX, ProfileBg.cachedTransform.localPosition.y, ProfileBg.cachedTransform.localPosition.z);
                RightBgSprite.width = 84;
                offsetPosX += 14;

                QuestBtn.cachedGameObject.SetActive(false);
                FriendBtn.cachedGameObject.SetActive(false);
                MailBtn.cachedGameObject.SetActive(false);
                SettingBtn.cachedGameObject.SetActive(false);
                ChatBtn.cachedGameObject.SetActive(false);
                ExitBtn.cachedGameObject.SetActive(true);

                // Fills level, name and team values. UpdateUserStatus reads the type of the last
                // list entry, not this data.
                UpdateUserStatus();

                break;
            case ENUM_NAVI_TYPE.PROFILE:
                TitleBg.cachedGameObject.SetActive(false);
                ProfileBg.cachedGameObject.SetActive(true);
                ProfileBg.cachedTransform.localPosition = new Vector3(offsetPosX, ProfileBg.cachedTransform.localPosition.y, ProfileBg.cachedTransform.localPosition.z);
                RightBgSprite.width = 417;
                offsetPosX += 14;

                QuestBtn.cachedGameObject.SetActive(true);
                FriendBtn.cachedGameObject.SetActive(true);
                MailBtn.cachedGameObject.SetActive(true);
                SettingBtn.cachedGameObject.SetActive(true);
                ExitBtn.cachedGameObject.SetActive(false);
                ChatBtn.cachedGameObject.SetActive(true);

                UpdateUserStatus();

                break;
            case ENUM_NAVI_TYPE.GUILD:
                TitleBg.cachedGameObject.SetActive(false);
                ProfileBg.cachedGameObject.SetActive(true);
                ProfileBg.cachedTransform.localPosition = new Vector3(offsetPosX, ProfileBg.cachedTransform.localPosition.y, ProfileBg.cachedTransform.localPosition.z);
                RightBgSprite.width = 417;
                offsetPosX += 14;

                QuestBtn.cachedGameObject.SetActive(true);
                FriendBtn.cachedGameObject.SetActive(true);
                MailBtn.cachedGameObject.SetActive(true);
                SettingBtn.cachedGameObject.SetActive(true);
                ExitBtn.cachedGameObject.SetActive(false);
                ChatBtn.cachedGameObject.SetActive(true);

                UpdateUserStatus();
                break;
            case ENUM_NAVI_TYPE.CHAT:
                offsetPosX += 14;
                TitleBg.cachedGameObject.SetActive(true);
                ProfileBg.cachedGameObject.SetActive(false);
                TitleBg.cachedTransform.localPosition = new Vector3(offsetPosX, TitleBg.cachedTransform.localPosition.y, TitleBg.cachedTransform.localPosition.z);
                RightBgSprite.width = 166;
                offsetPosX += TitleBg.width;

                QuestBtn.cachedGameObject.SetActive(false);
                FriendBtn.cachedGameObject.SetActive(false);
                MailBtn.cachedGameObject.SetActive(false);
                SettingBtn.cachedGameObject.SetActive(false);
                ExitBtn.cachedGameObject.SetActive(true);
                ChatBtn.cachedGameObject.SetActive(true);

                // In the CHAT layout the chat button sits inside the narrower 166-wide right
                // background.
                ChatPos = new Vector3(-121, 2, 0);
                break;
            case ENUM_NAVI_TYPE.NONE:
                offsetPosX += 14;
                TitleBg.cachedGameObject.SetActive(true);
                ProfileBg.cachedGameObject.SetActive(false);
                TitleBg.cachedTransform.localPosition = new Vector3(offsetPosX, TitleBg.cachedTransform.localPosition.y, TitleBg.cachedTransform.localPosition.z);
                RightBgSprite.width = 84;
                offsetPosX += TitleBg.width;

                QuestBtn.cachedGameObject.SetActive(false);
                FriendBtn.cachedGameObject.SetActive(false);
                MailBtn.cachedGameObject.SetActive(false);
                SettingBtn.cachedGameObject.SetActive(false);
                ExitBtn.cachedGameObject.SetActive(true);
                ChatBtn.cachedGameObject.SetActive(false);
                break;
        }

        ChatBtn.cachedTransform.localPosition = ChatPos;
        // NONE shows only the title and exit, without the right-side background.
        RightBgSprite.cachedGameObject.SetActive(data.Type != ENUM_NAVI_TYPE.NONE);

        // Every resource widget is hidden first, so types missing from ResourceTypes stay hidden.
        for (int i = 0; i < UserResourceList.Count; ++i)
            UserResourceList[i].cachedGameObject.SetActive(false);

        // Requested resources are laid out left to right in the order given, each advancing the
        // cursor by its width plus 10. With a cursor at -400, widths 120 and 100 give positions
        // -400 and -270, and the cursor ends at -160. Types with no matching widget are skipped
        // without moving the cursor.
        for (int i = 0; i < data.ResourceTypes.Length; ++i)
        {
            var ui = UserResourceList.Find((UserResource target) => { return target.ResourceType == data.ResourceTypes[i]; });
            if( ui != null )
            {
                ui.cachedGameObject.SetActive(true);
                ui.cachedTransform.localPosition = new Vector3(offsetPosX, 0, 0);
                offsetPosX += ui.ResourceSize.x + 10;

                ui.EnableCollider(data.IsEnableBtn);
            }
        }
    }

    /// <summary>
    /// Reports whether the given screen owns the last list entry; indexing an empty list throws.
    /// </summary>
    public bool IsCompareParent(GlobalNaviUI parent)
    {
        return ParentList[ParentList.Count - 1].parent == parent;
    }

    /// <summary>
    /// When the screen is already registered, its existing entry is reused and the Type,
    /// IsEnableBtn and ResourceTypes passed now are ignored. With no resource types given, params
    /// supplies an empty array, so no resource widgets are shown.
    /// </summary>
    public static GlobalNavigation AddParent(GlobalNaviUI parent, ENUM_NAVI_TYPE Type, bool IsEnableBtn, params Item.ENUM_ITEM_BUY_TYPE[] ResourceTypes)
    {
        ParentData parentData = ParentList.Find((ParentData target) => { return target.parent == parent; });
        if (parentData == null)
        {
            parentData = new ParentData();
            parentData.parent = parent;
            parentData.Type = Type;
            parentData.ResourceTypes = ResourceTypes;
            parentData.IsEnableBtn = IsEnableBtn;
        }
        NaviObj.SetParent(parentData);

        // Pins the bar to the top of the design screen. A 720-high screen and an 80-high
        // background give y = 320.
        float defaultPosY = (SingleInstance<PopupManager>.Instance.DefineScreenHeight - NaviObj.BgSprite.height) / 2;
        if (NaviObj.cachedTransform.localPosition.y != defaultPosY)
            NaviObj.cachedTransform.localPosition = new Vector3(0, defaultPosY, 0);

        return NaviObj;
    }

    /// <summary>
    /// Parenting happens before layout so the bar is already under the owner's panel when it is
    /// rebuilt. A record already in the list keeps its existing position instead of moving to the
    /// end. MarkParentAsChanged lets NGUI widgets find their new panel after reparenting.
    /// </summary>
    private GlobalNavigation SetParent(ParentData data)
    {
        cachedTransform.parent = data.parent.NaviPanel.cachedTransform;
        NowParentData = data;
        cachedGameObject.SetActive(true);

        if (!ParentList.Contains(data))
            ParentList.Add(data);


        setViewList(data);

        NGUITools.MarkParentAsChanged(cachedGameObject);

        return this;
    }

    /// <summary>
    /// Same behaviour as RemoveParent.
    /// </summary>
    public static bool Remove(GlobalNaviUI parent)
    {
        return RemoveParent(parent);
    }

    /// <summary>
    /// Returns false when not logged in or when the screen was never registered, since removing the
    /// null result of Find fails. After a removal, it scans from the newest entry down and gives
    /// the bar to the first owner whose screen still exists. Destroyed ones are dropped on the way,
    /// which is safe because the loop walks downward. It returns true even if no owner is left.
    /// </summary>
    public static bool RemoveParent(GlobalNaviUI parent)
    {
        if (Scene.IsLogin == false)
            return false;

        ParentData target = ParentList.Find((ParentData targetData) => { return targetData.parent == parent; });

        if (ParentList.Remove(target) == true)
        {
            if (ParentList.Count > 0)
            {
                GlobalNavigation navi = GlobalNavigation.NaviObj;
                if (navi != null)
                {
                    for (int i = ParentList.Count - 1; i >= 0; --i)
                    {
                        ParentData data = ParentList[i];
                        if (data.parent.IsDestroyed == false)
                        {
                            navi.SetParent(data);
                            // setViewList never writes TitleLabel, so a TEXT owner's saved title
                            // is put back here.
                            if (data.Type == ENUM_NAVI_TYPE.TEXT)
                                navi.TitleLabel.text = data.TitleName;
                            break;
                        }
                        else
                            ParentList.Remove(data);
                    }
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Keeps the status and resource numbers current whenever the base update runs.
    /// </summary>
    protected override void updatePopup()
    {
        base.updatePopup();

        UpdateUserStatus();
        UpdateUserResource();
    }

    public UserResource getResourceUI(Item.ENUM_ITEM_BUY_TYPE Type)
    {
        return UserResourceList.Find((UserResource target) => { return target.ResourceType == Type; });
    }

    /// <summary>
    /// Does nothing with no owner, and does nothing for TEXT, CHAT or NONE owners. The team and
    /// power widgets are first made visible, then hidden again only for GUILD.
    /// </summary>
    public void UpdateUserStatus()
    {
        if (ParentList.Count > 0)
        {
            TeamTitleLabel.alpha = 1f;
            TeamTitleWingSprite.alpha = 1f;
            BattlePointObj.SetActive(true);
            int Power = 0;
            switch (ParentList[ParentList.Count - 1].Type)
            {
                case ENUM_NAVI_TYPE.PROFILE:
                    // The experience ratio is Exp divided by NeedExp; 250 of 1000 gives a 0.25 bar
                    // fill.
                    setUserLevel(MonoSingleInstance<AccountManager>.Instance.Player.Level.Value, (float)MonoSingleInstance<AccountManager>.Instance.Player.Exp.Value / (float)MonoSingleInstance<AccountManager>.Instance.Player.NeedExp);
                    UserNickLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.NickName;

                    // The team enum is zero-based, so team 0 is shown as 1.
                    PveTeamLabel.text = ((int)MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType + 1).ToString();
                    List<Ability> PlayerList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType);
                    for (int i = 0; i < PlayerList.Count; ++i)
                        Power += PlayerList[i].Power;
                    setLegend(MonoSingleInstance<AccountManager>.Instance.Player.Legend);

                    // With the "#,#" format, 12345 prints with a group separator, and a total of 0
                    // prints as an empty string.
                    BattlePointLabel.text = Power.ToString("#,#");
                    NGUIManager.WidgetsSort(BattlePointObj, 4, UIWidget.Pivot.Right);
                    break;
                case ENUM_NAVI_TYPE.FRIENDPROFILE:
                    // A visited player's experience bar is always shown empty.
                    setUserLevel(MonoSingleInstance<AccountManager>.Instance.VisitPlayer.Level.Value, 0);
                    UserNickLabel.text = MonoSingleInstance<AccountManager>.Instance.VisitPlayer.NickName;

                    PveTeamLabel.text = ((int)MonoSingleInstance<AccountManager>.Instance.VisitPlayer.SelectPveTeamType + 1).ToString();
                    List<Ability> VisitPlayerList = MonoSingleInstance<AccountManager>.Instance.VisitPlayer.Bag.SelectCreatureList(MonoSingleInstance<AccountManager>.Instance.VisitPlayer.SelectPveTeamType);
                    for (int i = 0; i < VisitPlayerList.Count; ++i)
                        Power += VisitPlayerList[i].Power;
                    setLegend(MonoSingleInstance<AccountManager>.Instance.VisitPlayer.Legend);

                    BattlePointLabel.text = Power.ToString("#,#");
                    NGUIManager.WidgetsSort(BattlePointObj, 4, UIWidget.Pivot.Right);
                    break;
                case ENUM_NAVI_TYPE.GUILD:
                    setUserLevel(MonoSingleInstance<AccountManager>.Instance.Player.Level.Value, (float)MonoSingleInstance<AccountManager>.Instance.Player.Exp.Value / (float)MonoSingleInstance<AccountManager>.Instance.Player.NeedExp);
                    UserNickLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.NickName;
                    setLegend(MonoSingleInstance<AccountManager>.Instance.Player.Legend);

                    PveTeamLabel.text = string.Empty;
                    BattlePointLabel.text = string.Empty;
                    TeamTitleLabel.alpha = 0;
                    TeamTitleWingSprite.alpha = 0;
                    BattlePointObj.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// The number picks both the background sprite and the label text, so 3 gives the sprite name
    /// "vip_03". Levels 0 through 5 each get a tint, and any other value stays white.
    /// </summary>
    private void setLegend(int LegendNo)
    {
        LegendBgSprite.spriteName = StrBuilder.AppendFormat("vip_0{0}", LegendNo).ToString();
        LegendLabel.text = StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("LegendLegend"), LegendNo).ToString();
        Color c = Color.white;

        switch (LegendNo)
        {
            case 0:
                c = new Color(230 / 255f, 230 / 255f, 230 / 255f);
                break;
            case 1:
                c = new Color(230 / 255f, 1f, 190 / 255f);
                break;
            case 2:
                c = new Color(190 / 255f, 240 / 255f, 1f);
                break;
            case 3:
                c = new Color(210 / 255f, 210 / 255f, 1f);
                break;
            case 4:
                c = new Color(1f, 240 / 255f, 220 / 255f);
                break;
            case 5:
                c = new Color(1f, 220 / 255f, 220 / 255f);
                break;
        }

        LegendLabel.color = c;
    }

    private void UpdateUserResource()
    {
        for (int i = 0; i < UserResourceList.Count; ++i)
            UserResourceList[i].UpdateResource();
    }

    private void onClickLegend()
    {
        PopupInstance<Popup_Legend>.Show();
    }

    /// <summary>
    /// Levels above the cap show only the excess, so with a cap of 60, level 63 shows "3", together
    /// with the beyond bar sprite, a blue gradient and the beyond icon. The sprite is resized to
    /// its original size before the fill is applied. The level group is then re-sorted so its
    /// widgets stay aligned after the text length changes.
    /// </summary>
    private void setUserLevel(int Level, float ExpRate)
    {
        bool isBeyond = User.IsBeyondLevel(Level);
        if(isBeyond)
        {
            UserLevelLabel.text = (Level - User.MaxLevel).ToString();
            UserExpSprite.spriteName = BeyondExpSpriteName;
            UserLevelLabel.gradientBottom = new Color(36 / 255f, 207 / 255f, 1f);
            BeyondIconSprite.cachedGameObject.SetActive(true);
        }
        else
        {
            UserLevelLabel.text = StrBuilder.AppendFormat("Lv {0}", Level).ToString();
            UserExpSprite.spriteName = LevelExpSpriteName;
            UserExpSprite.fillAmount = 0;
            UserLevelLabel.gradientBottom = new Color(230 / 255f, 230 / 255f, 230 / 255f);
            BeyondIconSprite.cachedGameObject.SetActive(false);
        }
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(UserExpSprite, 1f);
        UserExpSprite.fillAmount = ExpRate;
        NGUIManager.WidgetsSort(UserLevelObj, 5, UIWidget.Pivot.Left);
    }
}
