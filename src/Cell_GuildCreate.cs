/*
 * Runs the guild-creation panel. At init it fills three grids with eight selectable cells each:
 * emblem background, symbol and color. Its buttons all feed one click handler, and every enter
 * resets the choices to 1. A cell click calls SetSelectedData, which stores the choice and redraws
 * the preview emblem, while the region popup reports back through SetRegionData. The check button
 * posts the typed name for validation, and the create button first checks gold, then posts the
 * name and the five stored numbers. Server error codes become localized popups, and a successful
 * create moves to the guild lobby scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;
public class Cell_GuildCreate : Common_Init
{
    [SerializeField]
    private GuildEmblem _GuildEmblem;
    [SerializeField]
    private UIInput _Input;
    [SerializeField]
    private UIButton _CheckButton;
    [SerializeField]
    private UIButton _RegionMainButton;
    [SerializeField]
    private UIButton _RegionSubButton;
    [SerializeField]
    private UILabel _RegionMainLabel;
    [SerializeField]
    private UILabel _RegionSubLabel;
    [SerializeField]
    private UIGrid _EmblemGrid;
    [SerializeField]
    private UIGrid _SymbolGrid;
    [SerializeField]
    private UIGrid _ColorGrid;
    [SerializeField]
    private UILabel _CostLabel;
    [SerializeField]
    private UIButton _CreateButton;

    private List<Cell_GuildCreateData> _EmblemDataList;
    private List<Cell_GuildCreateData> _SymbolDataList;
    private List<Cell_GuildCreateData> _ColorDataList;
    /// <summary>
    /// Set in onInit to the instance most recently initialized, so code holding only the class can
    /// reach the live panel; the sub-region button reads LastRegionMain through it.
    /// </summary>
    public static Cell_GuildCreate Cell_GuildCreateArea; // cell 정적 변수화

    /// <summary>
    /// The current choices are 1-based to match the TypeNo given to cells (i + 1). InitUI resets
    /// them all to 1, and the create request sends them as they are.
    /// </summary>
    private int lastEmblem;
    private int lastSymbol;
    private int lastColor;
    private int lastRegionMain;
    private int lastRegionsub;
    /// <summary>
    /// Read-only outside; only InitUI and SetRegionData change the region pair.
    /// </summary>
    public int LastRegionMain
    {
        get
        {
            return lastRegionMain;
        }
    }
    public int LastRegionSub
    {
        get
        {
            return lastRegionsub;
        }
    }
    /// <summary>
    /// One-time setup. It must run before onEnter, because InitUI iterates the three lists created
    /// here.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();
        // The configured cost string is parsed as an int and shown with thousands separators, e.g.
        // 50000 shows as "50,000". With this pattern a cost of 0 formats as an empty string, and
        // int.Parse throws if the value is missing or not numeric.
        _CostLabel.text = string.Format("{0:#,###}",int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GuildCreateCost")));

        Cell_GuildCreateArea = this; // cell 정적 변수화

        _Input.activeTextColor = Color.black;
        _Input.defaultColor = Color.black;

        _EmblemDataList = new List<Cell_GuildCreateData>();
        _SymbolDataList = new List<Cell_GuildCreateData>();
        _ColorDataList = new List<Cell_GuildCreateData>();
        
        // Every button is bound to the same OnClickButton by name. parameters[0] carries the
        // button itself, so the handler can tell which one fired, and renaming the method would
        // silently unbind it.
        EventDelegate onClickCheck = new EventDelegate();
        onClickCheck.Set(this, "OnClickButton");
        onClickCheck.parameters[0].value = _CheckButton;
        _CheckButton.onClick.Add(onClickCheck);

        EventDelegate onClickRegionMain = new EventDelegate();
        onClickRegionMain.Set(this, "OnClickButton");
        onClickRegionMain.parameters[0].value = _RegionMainButton;
        _RegionMainButton.onClick.Add(onClickRegionMain);
        // Both region buttons start hidden here.
        _RegionMainButton.cachedGameObject.SetActive(false);

        EventDelegate onClickRegionSub = new EventDelegate();
        onClickRegionSub.Set(this, "OnClickButton");
        onClickRegionSub.parameters[0].value = _RegionSubButton;
        _RegionSubButton.onClick.Add(onClickRegionSub);
        _RegionSubButton.cachedGameObject.SetActive(false);

        EventDelegate onClickCreate = new EventDelegate();
        onClickCreate.Set(this, "OnClickButton");
        onClickCreate.parameters[0].value = _CreateButton;
        _CreateButton.onClick.Add(onClickCreate);

        // The cell prefab is loaded once and reused for all 24 cells.
        GameObject loadResource = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildCreateData") as GameObject;

        // Cells get TypeNo 1 to 8, are halved in scale and are named by that number. Each receives
        // SetSelectedData as its click callback, so selection state returns to this panel.
        for (int i = 0; i < 8; i++)
        {
            Cell_GuildCreateData selectData = NGUITools.AddChild(_EmblemGrid.cachedGameObject, loadResource).GetComponent<Cell_GuildCreateData>();
            selectData.cachedTransform.localScale = new Vector3(0.50f, 0.50f, 1f);
            selectData.SetCreateData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.EMBLEM, i + 1, SetSelectedData);
            selectData.cachedGameObject.name = CommonNew.StrBuilder2.AppendFormat("{0}", i + 1).ToString();
            _EmblemDataList.Add(selectData);
        }

        for (int i = 0; i < 8; i++)
        {
            Cell_GuildCreateData selectData = NGUITools.AddChild(_SymbolGrid.cachedGameObject, loadResource).GetComponent<Cell_GuildCreateData>();
            selectData.cachedTransform.localScale = new Vector3(0.50f, 0.50f, 1f);
            selectData.SetCreateData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.SYMBOL, i + 1, SetSelectedData);
            selectData.cachedGameObject.name = CommonNew.StrBuilder2.AppendFormat("{0}", i + 1).ToString();
            _SymbolDataList.Add(selectData);
        }

        for (int i = 0; i < 8; i++)
        {
            Cell_GuildCreateData selectData = NGUITools.AddChild(_ColorGrid.cachedGameObject, loadResource).GetComponent<Cell_GuildCreateData>();
            selectData.cachedTransform.localScale = new Vector3(0.50f, 0.50f, 1f);
            selectData.SetCreateData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.COLOR, i + 1, SetSelectedData);
            selectData.cachedGameObject.name = CommonNew.StrBuilder2.AppendFormat("{0}", i + 1).ToString();
            _ColorDataList.Add(selectData);
        }

        // Grids are laid out only after all children exist, so each layout runs once over the full
        // set.
        _EmblemGrid.Reposition();
        _SymbolGrid.Reposition();
        _ColorGrid.Reposition();


    }

    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onEnter()
    {
        base.onEnter();
        InitUI();
    }

    /// <summary>
    /// Runs on every enter, so choices from an earlier visit never carry over. It selects the cell
    /// with TypeNo 1 in each group and clears the rest.
    /// </summary>
    private void InitUI()
    {
        lastEmblem = 1;
        lastSymbol = 1;
        lastColor = 1;

        lastRegionMain = 1;
        lastRegionsub = 1;

        _GuildEmblem.SetEmblemMark(lastEmblem, lastSymbol, lastColor);

        // Region defaults go through SetRegionData so the labels are refreshed together with the
        // fields.
        SetRegionData(lastRegionMain, lastRegionsub);

        for (int i = 0; i < _EmblemDataList.Count; i++)
        {
            Cell_GuildCreateData data = _EmblemDataList[i];
            if (data.TypeNo == lastEmblem)
                data.SetSelected(true);
            else
                data.SetSelected(false);
        }

        for (int i = 0; i < _SymbolDataList.Count; i++)
        {
            Cell_GuildCreateData data = _SymbolDataList[i];
            if (data.TypeNo == lastSymbol)
                data.SetSelected(true);
            else
                data.SetSelected(false);
        }

        for (int i = 0; i < _ColorDataList.Count; i++)
        {
            Cell_GuildCreateData data = _ColorDataList[i];
            if (data.TypeNo == lastColor)
                data.SetSelected(true);
            else
                data.SetSelected(false);
        }
    }

    private void OnClickButton(UIButton targetButton)
    {
        if (targetButton == _CheckButton)
        {
            string Name = _Input.label.text;
            // The name check is skipped while the label text still equals the localized
            // GuildMakeBasic string.
            if (_Input.label.text.CompareTo(SingleInstance<StringManager>.Instance.getString("GuildMakeBasic")) != 0)
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("guild_name", _Input.label.text);
                SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_make_name_check.php", postData, ResponseCheckName, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
            }
        }
        else if (targetButton == _RegionMainButton)
        {
            // The main-region popup receives this panel, so its choice can come back through
            // SetRegionData.
            PopupInstance<Popup_GuildRegion>.Show().SetRegionType(Popup_GuildRegion.ENUM_REGION_TYPE.MAIN, this, 1);
        }
        else if (targetButton == _RegionSubButton)
        {
            // The sub-region popup is given the currently stored main region.
            PopupInstance<Popup_GuildRegion>.Show().SetRegionType(Popup_GuildRegion.ENUM_REGION_TYPE.SUB, this, Cell_GuildCreateArea.LastRegionMain);
        }
        else if (targetButton == _CreateButton)
        {
            // The gold check runs first and the handler returns before any request if it fails.
            // Because of this order, an empty name still triggers the gold check.
            if (!MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GuildCreateCost")), true)) { return; }

            if (_Input.label.text.Length <= 0) { return; }

            // All six values are sent as strings, and the region numbers come from the last
            // SetRegionData call.
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("guild_name", _Input.label.text);
            postData.Add("guild_emblem_no", lastEmblem.ToString());
            postData.Add("guild_emblem_shape_no", lastSymbol.ToString());
            postData.Add("guild_emblem_color_no", lastColor.ToString());
            postData.Add("guild_main_region_no", LastRegionMain.ToString());
            postData.Add("guild_sub_region_no", LastRegionSub.ToString());

            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_make.php", postData, ResponseCreateGuild, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
        }
    }

    /// <summary>
    /// The handler only acts when GuildManager.ResponseGuildJson accepts the response. errorMsg
    /// starts as GuildNickErrorNone, so an unrecognized error code shows that string, while
    /// "ban_name", for example, maps to GuildNickErrorBanName.
    /// </summary>
    private void ResponseCheckName(JSONNode json)
    {

        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            string errorMsg = "GuildNickErrorNone";

            if (json["error"] != null)
            {
                string error = (string)json["error"];
                if (error.CompareTo("already_guild_join") == 0)
                {
                    // The player is already in a guild, so closing the popup runs ExitGuildScene
                    // instead of showing a name error.
                    Action CallBack = SingleInstance<GuildManager>.Instance.ExitGuildScene; // 강제로 가입 되었을 경우
                    PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildAlreadyJoin"), CallBack, null);
                }
                else
                {
                    switch ((string)json["error"])
                    {
                        case "name_count":
                            errorMsg = "GuildNickErrorCount";
                            break;

                        case "name_pattern":
                            errorMsg = "GuildNickErrorPattern";
                            break;

                        case "ban_name":
                            errorMsg = "GuildNickErrorBanName";
                            break;

                        case "duplicate_name":
                            errorMsg = "GuildNickErrorDuplicate";
                            break;
                        default:
                            break;
                    }
                    PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString(errorMsg), SingleInstance<StringManager>.Instance.getString("Confirm"), null);
                }
            }
            else
            {
                // With no error field, the name passed and a plain confirmation is shown.
                PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildNickErrorNone"), null, null, null, null);
            }
        }
    }

    /// <summary>
    /// The create response uses the same error codes, but each one opens its own Popup_Message, and
    /// an unlisted code shows nothing.
    /// </summary>
    private void ResponseCreateGuild(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            if (json["error"] != null)
            {
                string errorMsg = string.Empty;
                switch ((string)json["error"])
                {
                    case "already_guild_join": // 이미 가입 됨
                        errorMsg = "GuildAlreadyJoin";
                        Action CallBack = SingleInstance<GuildManager>.Instance.ExitGuildScene; // 강제로 가입 되었을 경우
                        PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString(errorMsg), CallBack, null);
                        break;

                    case "name_count":
                        errorMsg = "GuildNickErrorCount";
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString(errorMsg), null, null, null, null);
                        break;

                    case "name_pattern":
                        errorMsg = "GuildNickErrorPattern";
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString(errorMsg), null, null, null, null);
                        break;

                    case "ban_name":
                        errorMsg = "GuildNickErrorBanName";
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString(errorMsg), null, null, null, null);
                        break;

                    case "duplicate_name":
                        errorMsg = "GuildNickErrorDuplicate";
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString(errorMsg), null, null, null, null);
                        break;
                }
            }
            else
            {
                // The success path runs in order: close the creation popup, store guild_top on the
                // player, record the lobby master from the full response, then switch to
                // GuildLobbyScene.
                PopupInstance<Popup_GuildNew>.Hide();

                MonoSingleInstance<AccountManager>.Instance.Player.GuildData.setGuildTopUser(json["guild_top"]);

                SingleInstance<GuildManager>.Instance.SetGuildLobbyMasterUser(json);

                Scene.ShowScene("GuildLobbyScene", true, false, -1);
            }
        }
    }


    private void SetHidePopup() //팝업창 숨기기
    {
        PopupInstance<Popup_GuildNew>.Hide();
    }

    /// <summary>
    /// Cells invoke this callback when clicked. It records typeNo for the matching group and clears
    /// every selection frame in that group only. The clicked cell turns its own frame back on right
    /// after this returns, and the preview emblem is always redrawn from all three stored values.
    /// </summary>
    public void SetSelectedData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE type, int typeNo)
    {
        List<Cell_GuildCreateData> getDataList = null;
        switch (type)
        {
            case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.EMBLEM:
                getDataList = _EmblemDataList;
                lastEmblem = typeNo;
                break;

            case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.SYMBOL:
                getDataList = _SymbolDataList;
                lastSymbol = typeNo;
                break;

            case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.COLOR:
                getDataList = _ColorDataList;
                lastColor = typeNo;
                break;
        }

        for (int i = 0; i < getDataList.Count; i++)
            getDataList[i].SetSelected(false);

        _GuildEmblem.SetEmblemMark(lastEmblem, lastSymbol, lastColor);
    }

    /// <summary>
    /// The main region name is looked up by its number alone, e.g. "3". The sub region uses
    /// "main-sub", e.g. main 3 and sub 2 give "3-2". The sub label is updated only when that lookup
    /// returns text.
    /// </summary>
    public void SetRegionData(int main, int sub)
    {
        lastRegionMain = main;
        lastRegionsub = sub;

        _RegionMainLabel.text = SingleInstance<StringManager>.Instance.getGuildRegionString(lastRegionMain.ToString());

        string subRegionName = SingleInstance<StringManager>.Instance.getGuildRegionString(CommonNew.StrBuilder2.AppendFormat("{0}-{1}", lastRegionMain, lastRegionsub).ToString());

        if (string.IsNullOrEmpty(subRegionName))
        {
            _RegionSubButton.cachedGameObject.SetActive(false);
        }
        else
        {
            _RegionSubButton.cachedGameObject.SetActive(false);
            _RegionSubLabel.text = subRegionName;
        }
    }
}
