/*
 * Shows one guild member's profile in a reusable popup and lets the viewer act on that member.
 * SetMemberData must run after the popup is shown. It stores the target, picks which of the three
 * action buttons appear from the viewer's and the target's guild classes, and renames their
 * GameObjects to action keys. OnClickButton later switches on those names, so action clicks only
 * work once SetMemberData has set them. Promotion and demotion go to the server through
 * NetworkManager, and their callbacks show the outcome; on success they write the new class into
 * the shared member data, while banning hands the member to Popup_GuildMemberBan.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Popup_GuildMember : PopupInstance<Popup_GuildMember>
{
    #region Serialized Field
    [SerializeField]
    private UILabel WeekDataLabel;
    [SerializeField]
    private UISprite WeekDataSprite;

    [SerializeField]
    private UILabel RankLabel;
    [SerializeField]
    private UILabel LevelLabel;
    [SerializeField]
    private UILabel NickLabel;
    [SerializeField]
    private UISprite LevelMark;

    [SerializeField]
    private UILabel RequestFriendLabel;

    [SerializeField]
    private UILabel DataLabel1;
    [SerializeField]
    private UILabel DataLabel2;
    [SerializeField]
    private UILabel DataLabel3;
    [SerializeField]
    private UILabel DataLabel4;

    [SerializeField]
    private UIButton RequestFriendbutton;
    /// <summary>
    /// Must hold at least three buttons, because SetMemberData indexes 0 to 2 directly. Each
    /// button's GameObject name serves as the action key for OnClickButton and as the string-table
    /// key for its label.
    /// </summary>
    [SerializeField]
    private List<UIButton> ButtonList;
    [SerializeField]
    private UIButton CloseButton;
    #endregion

    #region Field
    /// <summary>
    /// Thumbnail cell created once in onInit from the Cell_ItemDefault prefab and refilled by
    /// SetMemberData each time the popup is used.
    /// </summary>
    private Cell_ItemDefaultInfo UserThumInfo;

    /// <summary>
    /// Guild class of the shown member, copied from its data in SetMemberData.
    /// </summary>
    private Guild.ENUM_GUILD_CLASS TargetType;
    /// <summary>
    /// Guild class that chooses the buttons. It is forced to NONE when the viewer is in another
    /// guild or is viewing their own entry, which leaves only the visit action.
    /// </summary>
    private Guild.ENUM_GUILD_CLASS ViewerType;

    private GuildMemberData TargetData;


    public enum ENUM_MEMBER_REQUIPEMENT
    {
        MASTER,
        MEMBER
    }
    #endregion

    /// <summary>
    /// These assignments set static fields of the closed generic base
    /// PopupInstance&lt;Popup_GuildMember&gt;, so the flags and prefab path apply to this popup
    /// type only.
    /// </summary>
    static Popup_GuildMember()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildMember/Popup_GuildMember";
    }

    protected override void onInit()
    {
        base.onInit();
        // The null check stops a repeated init from adding a second thumbnail cell under the
        // popup.
        if (UserThumInfo == null)
        {
            GameObject itemPrefab = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
            UserThumInfo = NGUITools.AddChild(cachedGameObject, itemPrefab).GetComponent<Cell_ItemDefaultInfo>();
            UserThumInfo.cachedTransform.localPosition = new Vector3(-258, 98, 0f);
            UserThumInfo.cachedTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }

        // Joins two localized strings with a space to form the friend request caption.
        RequestFriendLabel.text = CommonNew.StrBuilder2.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Friend"), SingleInstance<StringManager>.Instance.getString("FriendRequest")).ToString();

        WeekDataLabel.text = SingleInstance<StringManager>.Instance.getString("GuildWeekDonate");
        // Places the icon left of the label's centre by half the label width plus 10 units; for
        // example, a label 120 wide puts the icon at x = -70.
        WeekDataSprite.cachedTransform.localPosition = new Vector3(-WeekDataLabel.width * 0.5f - 10.0f, 0.0f, 0.0f);

        // Each button gets its own EventDelegate whose single parameter is the button itself, so
        // one OnClickButton handler can tell which button was pressed.
        EventDelegate tempEvent = new EventDelegate();
        tempEvent.Set(this, "OnClickButton");
        tempEvent.parameters[0].value = RequestFriendbutton;
        RequestFriendbutton.onClick.Add(tempEvent);

        tempEvent = new EventDelegate();
        tempEvent.Set(this, "OnClickButton");
        tempEvent.parameters[0].value = CloseButton;
        CloseButton.onClick.Add(tempEvent);

        // Action buttons are wired by reference here. What each one does is decided later by the
        // GameObject name that SetMemberData gives it.
        for (int i = 0; i < ButtonList.Count; ++i)
        {
            tempEvent = new EventDelegate();
            tempEvent.Set(this, "OnClickButton");
            tempEvent.parameters[0].value = ButtonList[i];
            ButtonList[i].onClick.Add(tempEvent);
        }
    }

    protected override void onStart()
    {
        base.onStart();
    }

    #region Handler

    /// <summary>
    /// Compares the fixed buttons by reference and the action buttons by GameObject name. A name
    /// that matches no case does nothing.
    /// </summary>
    void OnClickButton(UIButton targetButton)
    {
        if (targetButton == RequestFriendbutton)
        {

        }
        else if (targetButton == CloseButton)
        {
            onClickExit();
        }
        else
        {
            switch (targetButton.cachedGameObject.name)
            {
                case "GuildVisit":
                    // Reads the stored TargetData, so SetMemberData must have run before any
                    // action button is clicked.
                    MonoSingleInstance<AccountManager>.Instance.Visit(TargetData.GuildUser.No);
                    break;

                case "GuildBan":
                    // Opens the ban popup with the same member data; that popup removes the member
                    // from the guild list on success.
                    PopupInstance<Popup_GuildMemberBan>.Show().SetBanMember(TargetData);
                    break;
                
                case "GuildNominateSubMaster":
                    // Sends only the target's user number. The server decides whether the
                    // promotion is allowed and answers with an error code if it is not.
                    Dictionary<string, string> paramPromote = new Dictionary<string, string>();
                    paramPromote.Add("target_user_no", TargetData.GuildUser.No.ToString());
                    SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_sub_boss_promote.php", paramPromote, ResponseSubBossPromote, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
                    break;

                case "GuildNominateSubMasterOut":
                    Dictionary<string, string> paramDemote = new Dictionary<string, string>();
                    paramDemote.Add("target_user_no", TargetData.GuildUser.No.ToString());
                    SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_sub_boss_demote.php", paramDemote, ResponseSubBossDemote, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
                    break;
            }
        }

    }

    /// <summary>
    /// Runs only when GuildManager.ResponseGuildJson accepts the reply, and hides this popup before
    /// looking at the result. An error field selects a message, and codes not listed here show
    /// nothing. Without an error, the member's cached class is set to SUB_BOSS, so other views
    /// reading the same GuildMemberData see the promotion.
    /// </summary>
    private void ResponseSubBossPromote(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json) == true)
        {
            PopupInstance<Popup_GuildMember>.Hide();

            if (json["error"] != null)
            {
                switch ((string)json["error"])
                {
                    case "already_guild_drop":
                        // When the viewer has already left the guild, the message carries
                        // ExitGuildScene as its callback.
                        System.Action method = new Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), method, null);
                        break;

                    case "already_target_guild_drop":
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError1"));
                        break;

                    // Like the first case, this one passes ExitGuildScene; the remaining codes
                    // only show a confirm message.
                    case "no_guild_boss":
                        System.Action method2 = new Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError2"), method2, null);
                        break;

                    case "target_guild_carry":
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError3"));
                        break;

                    case "sub_boss_max":
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError4"));
                        break;
                }
            }
            else
            {
                PopupInstance<Popup_GuildMember>.Hide();

                TargetData.GuildUser.UserGuildData.GuildClass = Guild.ENUM_GUILD_CLASS.SUB_BOSS;

                // The localized success text is a format string whose first placeholder receives
                // the member's nickname.
                PopupInstance<Popup_Message>.Show().setPopupConfirm(CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteSuccess"), TargetData.GuildUser.NickName).ToString());
            }
        }
    }

    /// <summary>
    /// Mirrors ResponseSubBossPromote: error codes pick a message, codes not listed show nothing,
    /// and success sets the cached class back to PERSONAL. Unlike the promotion callback, this one
    /// leaves the popup open when an error comes back.
    /// </summary>
    private void ResponseSubBossDemote(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json) == true)
        {
            if (json["error"] != null)
            {
                switch ((string)json["error"])
                {
                    case "already_guild_drop":
                        System.Action method = new Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), method, null);
                        break;

                    case "target_guild_no_carry":
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildSubMasterDemoteError1"));
                        break;

                    case "already_target_guild_drop":
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError1"));
                        break;

                    case "no_guild_boss":
                        System.Action method2 = new Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError2"), method2, null);
                        break;
                }
            }
            else
            {
                PopupInstance<Popup_GuildMember>.Hide();

                TargetData.GuildUser.UserGuildData.GuildClass = Guild.ENUM_GUILD_CLASS.PERSONAL;

                PopupInstance<Popup_Message>.Show().setPopupConfirm(CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildSubMasterDemoteSuccess"), TargetData.GuildUser.NickName).ToString());
            }
        }
    }
    #endregion

    /// <summary>
    /// Must be called after the popup is shown and before any click, since it supplies TargetData
    /// and the button names. For a BOSS viewer, a BOSS target gets visit only, a SUB_BOSS target
    /// gets visit, demote and ban, and a PERSONAL target gets visit, promote and ban. For a
    /// SUB_BOSS viewer, BOSS or SUB_BOSS targets get visit only and a PERSONAL target gets visit
    /// and ban. PERSONAL and NONE viewers get visit only.
    /// </summary>
    public void SetMemberData(User viewerUser, GuildMemberData targetData)
    {
        TargetData = targetData;
        TargetType = TargetData.GuildUser.UserGuildData.GuildClass;
        ViewerType = viewerUser.UserGuildData.GuildClass;

        // Falls back to a new Ability object when the member has no guild creature, so the
        // thumbnail is never given null.
        UserThumInfo.UserObj = targetData.GuildUser.UserGuildData.GuildCreature == null ? new Ability(100000) : targetData.GuildUser.UserGuildData.GuildCreature;

        // Viewing someone from another guild, or one's own entry, gets no management actions.
        if (viewerUser.UserGuildData.GuildNo != targetData.GuildUser.UserGuildData.GuildNo
           || viewerUser.No == targetData.GuildUser.No)
        {
            ViewerType = Guild.ENUM_GUILD_CLASS.NONE;
        }

        // The popup instance is reused, so all three buttons are reactivated before the switch
        // hides the ones this pairing does not need. A class pair not covered below keeps whatever
        // names the buttons already had.
        ButtonList[0].cachedGameObject.SetActive(true);
        ButtonList[1].cachedGameObject.SetActive(true);
        ButtonList[2].cachedGameObject.SetActive(true);

        switch (ViewerType)
        {
            case Guild.ENUM_GUILD_CLASS.NONE:
                ButtonList[0].cachedGameObject.name = "GuildVisit";
                ButtonList[1].cachedGameObject.SetActive(false);
                ButtonList[2].cachedGameObject.SetActive(false);
                break;

            case Guild.ENUM_GUILD_CLASS.BOSS:
                switch (TargetType)
                {
                    case Guild.ENUM_GUILD_CLASS.BOSS:
                        ButtonList[0].cachedGameObject.name = "GuildVisit";
                        ButtonList[1].cachedGameObject.SetActive(false);
                        ButtonList[2].cachedGameObject.SetActive(false);
                        break;

                    case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
                        ButtonList[0].cachedGameObject.name = "GuildVisit";
                        ButtonList[1].cachedGameObject.name = "GuildNominateSubMasterOut";
                        ButtonList[2].cachedGameObject.name = "GuildBan";
                        break;

                    case Guild.ENUM_GUILD_CLASS.PERSONAL:
                        ButtonList[0].cachedGameObject.name = "GuildVisit";
                        ButtonList[1].cachedGameObject.name = "GuildNominateSubMaster";
                        ButtonList[2].cachedGameObject.name = "GuildBan";
                        break;
                }
                break;

            case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
                switch (TargetType)
                {
                    case Guild.ENUM_GUILD_CLASS.BOSS:
                        ButtonList[0].cachedGameObject.name = "GuildVisit";
                        ButtonList[1].cachedGameObject.SetActive(false);
                        ButtonList[2].cachedGameObject.SetActive(false);
                        break;

                    case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
                        ButtonList[0].cachedGameObject.name = "GuildVisit";
                        ButtonList[1].cachedGameObject.SetActive(false);
                        ButtonList[2].cachedGameObject.SetActive(false);
                        break;

                    case Guild.ENUM_GUILD_CLASS.PERSONAL:
                        ButtonList[0].cachedGameObject.name = "GuildVisit";
                        ButtonList[1].cachedGameObject.name = "GuildBan";
                        ButtonList[2].cachedGameObject.SetActive(false);
                        break;
                }
                break;

            case Guild.ENUM_GUILD_CLASS.PERSONAL:
                ButtonList[0].cachedGameObject.name = "GuildVisit";
                ButtonList[1].cachedGameObject.SetActive(false);
                ButtonList[2].cachedGameObject.SetActive(false);
                break;
        }

        // In every case below, the active buttons form a leading run of ButtonList, because a
        // hidden button is never followed by a shown one. That makes index i in ButtonList also
        // the position in ArrangementButtonList, and the loop relies on this when it reads
        // ArrangementButtonList[i].
        List<UIButton> ArrangementButtonList = new List<UIButton>();
        for (int i = 0; i < ButtonList.Count; ++i)
        {
            if (ButtonList[i].cachedGameObject.activeSelf)
            {
                ArrangementButtonList.Add(ButtonList[i]);

                UILabel BtnLabel = ButtonList[i].GetComponentInChildren<UILabel>();

                // The ban action is drawn with the scale_btn6 sprite and white text. Every other
                // action uses scale_btn2 with dark grey text (RGB 48, 56, 56).
                if (ArrangementButtonList[i].name.CompareTo("GuildBan") == 0)
                {
                    ButtonList[i].normalSprite = "scale_btn6";
                    BtnLabel.color = Color.white;
                }
                else
                {
                    ButtonList[i].normalSprite = "scale_btn2";
                    BtnLabel.color = new Color(48.0f / 255.0f, 56.0f / 255.0f, 56.0f / 255.0f);
                }

                // The GameObject name doubles as the string-table key, so renaming an action
                // changes its caption too.
                BtnLabel.text = SingleInstance<StringManager>.Instance.getString(ButtonList[i].cachedGameObject.name);
            }
        }

        int activeButtonCount = ArrangementButtonList.Count;
        // Lays the shown buttons out on one row. One button is centred at width 200. Two sit at x
        // = -165 and 165 at width 300, leaving a 30 unit gap. Three sit at -220, 0 and 220 at
        // width 200, leaving 20 units between them.
        switch (activeButtonCount)
        {
            case 1:
                ArrangementButtonList[0].cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                ArrangementButtonList[0].BtnSprite.width = 200;

                break;
            case 2:
                ArrangementButtonList[0].cachedTransform.localPosition = new Vector3(-165.0f, 0.0f, 0.0f);
                ArrangementButtonList[0].BtnSprite.width = 300;

                ArrangementButtonList[1].cachedTransform.localPosition = new Vector3(165.0f, 0.0f, 0.0f);
                ArrangementButtonList[1].BtnSprite.width = 300;

                break;
            case 3:
                ArrangementButtonList[0].cachedTransform.localPosition = new Vector3(-220.0f, 0.0f, 0.0f);
                ArrangementButtonList[0].BtnSprite.width = 200;

                ArrangementButtonList[1].cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                ArrangementButtonList[1].BtnSprite.width = 200;

                ArrangementButtonList[2].cachedTransform.localPosition = new Vector3(220.0f, 0.0f, 0.0f);
                ArrangementButtonList[2].BtnSprite.width = 200;

                break;
        }
        // The remaining labels show the member's rank, nickname and level, plus four weekly guild
        // statistics taken as preformatted text from the member data.
        RankLabel.text = targetData.RankNo.ToString();
        NickLabel.text = targetData.GuildUser.NickName;

        SingleInstance<GameManager>.Instance.setUserLevelLabel(LevelLabel, LevelMark, targetData.GuildUser.Level.Value, -3);
        DataLabel1.text = targetData.GuildUser.UserGuildData.GuildWeekDominateRateText;
        DataLabel2.text = targetData.GuildUser.UserGuildData.GuildWeekAttendRateText;
        DataLabel3.text = targetData.GuildUser.UserGuildData.GuildWeekJoinBattleCountText;
        DataLabel4.text = targetData.GuildUser.UserGuildData.GuildWeekBattleWinRateText;
    }

}
