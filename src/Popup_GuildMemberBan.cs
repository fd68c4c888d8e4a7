/*
 * Asks the guild manager for a reason and an optional message before forcibly removing a member.
 * Popup_GuildMember shows this popup and then calls SetBanMember, and onEnter resets the
 * checkboxes and text every time it opens. The four checkboxes act as a single choice stored in
 * _SelectedCheckBoxNo. Confirm sends that number to the server together with the member's user
 * number and the typed message. On success, or when the member has already gone, FinishMemberBan
 * closes both popups, drops the member from GuildManager's cached list and redraws it.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Popup_GuildMemberBan : PopupInstance<Popup_GuildMemberBan>
{
    [SerializeField]
    private UIButton _CheckBoxButton1;
    [SerializeField]
    private UIButton _CheckBoxButton2;
    [SerializeField]
    private UIButton _CheckBoxButton3;
    [SerializeField]
    private UIButton _CheckBoxButton4;

    [SerializeField]
    private UIInput _Input;

    [SerializeField]
    private UIButton _CancelButton;
    [SerializeField]
    private UIButton _ConfirmButton;

    #region   
    /// <summary>
    /// Per-box toggle flags. InitButtonStatus clears them all before any box click is handled, so
    /// at most one is true.
    /// </summary>
    private bool _IsCheck1;
    private bool _IsCheck2;
    private bool _IsCheck3;
    private bool _IsCheck4;

    /// <summary>
    /// Chosen reason: 1 to 4 to match the checkbox, or 0 when none is chosen. It is sent as
    /// drop_type.
    /// </summary>
    private int _SelectedCheckBoxNo;

    private string _ResultText;
    #endregion

    /// <summary>
    /// Member to remove, set through SetBanMember after Show; both Confirm and FinishMemberBan read
    /// it.
    /// </summary>
    private GuildMemberData targetMember;

    /// <summary>
    /// As in the member popup, these set this popup type's own copy of the base class statics,
    /// including its prefab path.
    /// </summary>
    static Popup_GuildMemberBan()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildMemberBan/Popup_GuildMemberBan";
    }

    protected override void onInit()
    {
        base.onInit();

        _Input.activeTextColor = Color.black;
        _Input.defaultColor = Color.black;

        // This 100 character limit matches the truncation that is applied again before sending.
        _Input.characterLimit = 100;
        // GameManager.CheckInput is installed as NGUI's per-character validator, so it sees each
        // character typed into the field.
        _Input.onValidate = SingleInstance<GameManager>.Instance.CheckInput;

        // Every button, checkboxes included, routes to OnCLickButton with itself as the parameter,
        // so the handler tells them apart by reference.
        EventDelegate onClickCheckBoxBtn1Event = new EventDelegate();
        onClickCheckBoxBtn1Event.Set(this, "OnCLickButton");
        onClickCheckBoxBtn1Event.parameters[0].value = _CheckBoxButton1;
        _CheckBoxButton1.onClick.Add(onClickCheckBoxBtn1Event);
        EventDelegate onClickCheckBoxBtn2Event = new EventDelegate();
        onClickCheckBoxBtn2Event.Set(this, "OnCLickButton");
        onClickCheckBoxBtn2Event.parameters[0].value = _CheckBoxButton2;
        _CheckBoxButton2.onClick.Add(onClickCheckBoxBtn2Event);
        EventDelegate onClickCheckBoxBtn3Event = new EventDelegate();
        onClickCheckBoxBtn3Event.Set(this, "OnCLickButton");
        onClickCheckBoxBtn3Event.parameters[0].value = _CheckBoxButton3;
        _CheckBoxButton3.onClick.Add(onClickCheckBoxBtn3Event);
        EventDelegate onClickCheckBoxBtn4Event = new EventDelegate();
        onClickCheckBoxBtn4Event.Set(this, "OnCLickButton");
        onClickCheckBoxBtn4Event.parameters[0].value = _CheckBoxButton4;
        _CheckBoxButton4.onClick.Add(onClickCheckBoxBtn4Event);

        EventDelegate onClickConfirmBtnEvent = new EventDelegate();
        onClickConfirmBtnEvent.Set(this, "OnCLickButton");
        onClickConfirmBtnEvent.parameters[0].value = _ConfirmButton;
        _ConfirmButton.onClick.Add(onClickConfirmBtnEvent);
        EventDelegate onClickCancelBtnEvent = new EventDelegate();
        onClickCancelBtnEvent.Set(this, "OnCLickButton");
        onClickCancelBtnEvent.parameters[0].value = _CancelButton;
        _CancelButton.onClick.Add(onClickCancelBtnEvent);

        EventDelegate.Set(_Input.onChange, OnChangeInput);
        EventDelegate.Set(_Input.onSubmit, OnSubmitInput);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    /// <summary>
    /// Resets the checkboxes and text on every entry, so a reused instance never keeps the last
    /// reason or message.
    /// </summary>
    protected override void onEnter()
    {
        base.onEnter();
        InitUIStatus();
    }

    #region  
    public void SetBanMember(GuildMemberData data)
    {
        targetMember = data;
    }
    #endregion

    #region      
    /// <summary>
    /// Turns every box off and sets the choice back to 0.
    /// </summary>
    private void InitButtonStatus()
    {
        _IsCheck1 = false;
        _IsCheck2 = false;
        _IsCheck3 = false;
        _IsCheck4 = false;

        _CheckBoxButton1.BtnSprite.spriteName = "btn_check_off";
        _CheckBoxButton2.BtnSprite.spriteName = "btn_check_off";
        _CheckBoxButton3.BtnSprite.spriteName = "btn_check_off";
        _CheckBoxButton4.BtnSprite.spriteName = "btn_check_off";

        _SelectedCheckBoxNo = 0;
    }

    /// <summary>
    /// Confirm needs a chosen reason; without one it shows a message and sends nothing.
    /// </summary>
    void OnCLickButton(UIButton targetButton)
    {
        if (targetButton == _ConfirmButton)
        {
            if (_SelectedCheckBoxNo != 0)
            {
                // Reads the label rather than _Input.value; OnChangeInput rewrites the label on
                // each change. Text longer than 100 characters is cut to its first 100, so 130
                // characters become 100.
                string message = _Input.label.text;

                if (message.Length > 100)
                {
                    message = message.Substring(0, 100);
                }

                Dictionary<string, string> param = new Dictionary<string, string>()
                {
                    {"drop_user_no", targetMember.GuildUser.No.ToString()},
                    {"drop_type", _SelectedCheckBoxNo.ToString()},
                    {"drop_message", message}
                };

                SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_compulsion_drop.php", param, ResponseBanMember, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildMemberBanNoneType"));
            }
        }
        else if (targetButton == _CancelButton)
        {
            onClickExit();
        }
        else
        {
            // Clearing all boxes first makes the checkboxes behave as a single choice. The clicked
            // box's flag always goes from false to true, so that box ends up checked and becomes
            // the sole selection. Clicking box 3 leaves only box 3 on with _SelectedCheckBoxNo at
            // 3, and clicking it again keeps it on.
            InitButtonStatus();

            if (targetButton == _CheckBoxButton1)
            {
                _IsCheck1 = !_IsCheck1;
                if (!_IsCheck1)
                {
                    _CheckBoxButton1.BtnSprite.spriteName = "btn_check_off";
                }
                else
                {
                    _CheckBoxButton1.BtnSprite.spriteName = "btn_check_on";
                    _SelectedCheckBoxNo = 1;
                }
            }
            else if (targetButton == _CheckBoxButton2)
            {
                _IsCheck2 = !_IsCheck2;
                if (!_IsCheck2)
                {
                    _CheckBoxButton2.BtnSprite.spriteName = "btn_check_off";
                }
                else
                {
                    _CheckBoxButton2.BtnSprite.spriteName = "btn_check_on";
                    _SelectedCheckBoxNo = 2;
                }
            }
            else if (targetButton == _CheckBoxButton3)
            {
                _IsCheck3 = !_IsCheck3;
                if (!_IsCheck3)
                {
                    _CheckBoxButton3.BtnSprite.spriteName = "btn_check_off";
                }
                else
                {
                    _CheckBoxButton3.BtnSprite.spriteName = "btn_check_on";
                    _SelectedCheckBoxNo = 3;
                }
            }
            else if (targetButton == _CheckBoxButton4)
            {
                _IsCheck4 = !_IsCheck4;
                if (!_IsCheck4)
                {
                    _CheckBoxButton4.BtnSprite.spriteName = "btn_check_off";
                }
                else
                {
                    _CheckBoxButton4.BtnSprite.spriteName = "btn_check_on";
                    _SelectedCheckBoxNo = 4;
                }
            }
        }
    }
    #endregion

    private void InitUIStatus()
    {
        InitButtonStatus();

        // Clears both the input value and its label, since Confirm reads the label text.
        _Input.value = string.Empty;
        _Input.label.text = string.Empty;
    }

    #region Input
    private void OnChangeInput()
    {
        // Writes the label's processed text back into the label after each edit, so the label
        // holds the text that Confirm sends.
        _Input.label.text = _Input.label.ProcessedText;
    }

    private void OnSubmitInput()
    {
        _ResultText = _Input.label.text.Replace(Environment.NewLine, "\\n");
    }
    #endregion

    #region  API 
    /// <summary>
    /// Runs only when GuildManager.ResponseGuildJson accepts the reply. Two codes show a confirm
    /// popup, and three shared codes show the common guild error with ExitGuildScene as its
    /// callback. Codes not listed here show nothing and keep this popup open.
    /// </summary>
    private void ResponseBanMember(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json) == true)
        {
            if (json["error"] != null)
            {
                switch ((string)json["error"])
                {
                    case "ban_name":
                        PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("GuildNickErrorBanName"), SingleInstance<StringManager>.Instance.getString("Confirm"));
                        break;

                    case "nantoo_drop":
                        PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("GuildOutGreatBattle1"), SingleInstance<StringManager>.Instance.getString("Confirm"));
                        break;

                    case "already_guild_drop":
                    case "no_guild_carry":
                    case "no_higher_drop":
                        System.Action handler = new Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), handler);
                        break;

                    // A target who has already left is treated as a success, so the stale entry
                    // still leaves the local list.
                    case "already_target_guild_drop":
                        FinishMemberBan();
                        break;
                }
            }
            else
            {
                FinishMemberBan();
            }
        }
    }
    #endregion

    /// <summary>
    /// Hides this popup and the member profile behind it. It then removes the entry whose user
    /// number matches the banned member from AreaGuildShowInfo and redraws the list with
    /// setGuildList(true).
    /// </summary>
    private void FinishMemberBan()
    {
        PopupInstance<Popup_GuildMemberBan>.Hide();
        PopupInstance<Popup_GuildMember>.Hide();

        // Matches by user number rather than by reference, so a different GuildMemberData object
        // for the same user is still found.
        GuildMemberData removeTarget = SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildMemberDataList.Find(target => target.GuildUser.No == targetMember.GuildUser.No);
        SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildMemberDataList.Remove(removeTarget);
        SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.setGuildList(true);
    }
}
