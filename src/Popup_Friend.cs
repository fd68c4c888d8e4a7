/*
 * Runs the friend popup, which has tabs for the friend list, recommendations with nickname search,
 * received and sent requests, and an invite panel. Each tab switch sets the shared Type and
 * FocusScroll before requestFriendList runs. requestFriendList either calls the friend_list API
 * or, when the player's cached data needs no refresh, goes straight to UpdateFriendList.
 * UpdateFriendList picks the player's list that matches Type, and setFriendList feeds it to the
 * focused UltimateScroll through the GetFriendCount and SetFriendCell callbacks. Cell button
 * clicks go through onClickButton, which may ask for confirmation and stores the cell and button
 * name so that requestApi can send the server call later. Server error codes are shown as
 * localized messages.
 */
using UnityEngine;
using static CommonNew;
using System;
using System.Text;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_Friend : Popup_UpDownAnimation<Popup_Friend>
{
    #region UI 정보
    public GameObject TopFriendObj;
    public GameObject TopRecommandObj;
    public GameObject TopSignObj;
    public GameObject InviteObj;

    public UIButton TabFriendGame;
    public UIButton TabFriendRecommand;
    public UIButton TabFriendSign;
    public UIButton TabFriendInvite;
    public UIButton MedalAllBtn;

    public UIButton TabAcceptWait;
    public UIButton TabRequestWait;

    public UltimateScroll FriendScroll;
    public UIInput NickField;

    public GameObject NullMessageObj;

    /// <summary>
    /// List currently shown in the focused scroll. It points at one of the player's lists, chosen
    /// by Type in UpdateFriendList, and must be set before setFriendList or the scroll callbacks
    /// run.
    /// </summary>
    List<User> FriendList;

    public UILabel Label_FriendCount;
    public UISprite BgSprite;
    public UISprite RecommandFriendBgSprite;

    public UltimateScroll RecommandFriendScroll;

    public UILabel PlayerInviteURLLabel;
    Transform PlayerInviteURLTipTransform;
    public UILabel InviteRewardMessageLabel1;
    public UILabel InviteRewardMessageLabel2;
    public UILabel InviteRewardMessageLabel3;
    public UILabel InviteCountLabel;
    public UILabel InviteRewardGetCount;
    public UILabel InviteRewardShouldGetCount;
    public GameObject InviteIconsParent;
    List<UISprite> InviteIconsList;

    /// <summary>
    /// Scroll the current tab draws into. setFriendList, SetFriendCell and updatePopup all act on
    /// whichever scroll this holds.
    /// </summary>
    UltimateScroll FocusScroll;
    /// <summary>
    /// Cells created for each scroll, kept so that SetFriendCell can turn a pooled cell index back
    /// into its Cell_Friend. Each scroll is added once, on its first setup.
    /// </summary>
    Dictionary<UltimateScroll, List<Cell_Friend>> ScrollCellDic;

    UILabel FriendNullLabel;
    UILabel SearchNullLabel;
    UILabel AcceptNullLabel;
    UILabel RequestNullLabel;
    /// <summary>
    /// Every label under NullMessageObj. setNullMessage turns on at most one of them at a time.
    /// </summary>
    UILabel[] NullMessageLabels;
    #endregion

    TabList FriendTab;
    TabList FriendWaitTab;

    /// <summary>
    /// Kind of list on screen. It chooses the player list in UpdateFriendList, is sent as
    /// friend_status, is copied into each cell and picks the empty-list message.
    /// </summary>
    Cell_Friend.ENUM_FRIEND_CELL_TYPE Type;
    /// <summary>
    /// Which of the two waiting lists the sign tab shows: REQUESTED for received requests, REQUEST
    /// for sent ones.
    /// </summary>
    Cell_Friend.ENUM_FRIEND_CELL_TYPE WaitType;
    /// <summary>
    /// Cell and button name saved by onClickButton, so that onClickCallback can replay the action
    /// after the confirm popup.
    /// </summary>
    Cell_Friend CallbackCell;
    string CallbackName;
    int FriendMaxCount;

    int InviteLimitLevel;
    int InviteClearLevel;
    int DailyMaxDeleteCount;
    int DailyMaxRequestCount;

    /// <summary>
    /// Popup settings shared by every instance: no background, no exit on background touch, touches
    /// blocked, and the prefab path used to load it.
    /// </summary>
    static Popup_Friend() { _IsBg = false; _IsBgExit = false; _IsPreventTouch = true; _PopupName = "Prefabs/UI/Popup/Popup_Friend"; }

    protected override void onInit()
    {
        base.onInit();

        // The waiting tabs start on received requests.
        WaitType = Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED;
        ScrollCellDic = new Dictionary<UltimateScroll, List<Cell_Friend>>();

        // Nickname input is filtered by the game manager's input check.
        NickField.onValidate = SingleInstance<GameManager>.Instance.CheckInput;

        FriendTab = new TabList();
        FriendWaitTab = new TabList();

        FriendTab.AddTab(TabFriendGame);
        FriendTab.AddTab(TabFriendRecommand);
        FriendTab.AddTab(TabFriendSign);
        FriendTab.AddTab(TabFriendInvite);

        FriendWaitTab.AddTab(TabAcceptWait);
        FriendWaitTab.AddTab(TabRequestWait);

        #region 버튼 클릭 등록
        EventDelegate FriendGame = new EventDelegate();
        FriendGame.Set(this, "onClickTab");
        FriendGame.parameters[0].value = TabFriendGame;
        TabFriendGame.onClick.Add(FriendGame);

        EventDelegate FriendRecommand = new EventDelegate();
        FriendRecommand.Set(this, "onClickTab");
        FriendRecommand.parameters[0].value = TabFriendRecommand;
        TabFriendRecommand.onClick.Add(FriendRecommand);

        EventDelegate FriendSign = new EventDelegate();
        FriendSign.Set(this, "onClickTab");
        FriendSign.parameters[0].value = TabFriendSign;
        TabFriendSign.onClick.Add(FriendSign);

        EventDelegate InviteFriend = new EventDelegate();
        InviteFriend.Set(this, "onClickTab");
        InviteFriend.parameters[0].value = TabFriendInvite;
        // The invite tab button is hidden, so that panel cannot be reached by clicking.
        TabFriendInvite.cachedGameObject.SetActive(false);
        TabFriendInvite.onClick.Add(InviteFriend);

        EventDelegate AcceptWait = new EventDelegate();
        AcceptWait.Set(this, "onClickWaitTab");
        AcceptWait.parameters[0].value = TabAcceptWait;
        TabAcceptWait.onClick.Add(AcceptWait);

        EventDelegate RequestWait = new EventDelegate();
        RequestWait.Set(this, "onClickWaitTab");
        RequestWait.parameters[0].value = TabRequestWait;
        TabRequestWait.onClick.Add(RequestWait);

        EventDelegate AllMedal = new EventDelegate();
        AllMedal.Set(this, "onClickAllMedal");
        MedalAllBtn.onClick.Add(AllMedal);

        NullMessageLabels = NullMessageObj.GetComponentsInChildren<UILabel>();

        for (int i = 0; i < NullMessageLabels.Length; ++i)
        {
            // Null labels are matched by GameObject name. A label with any other name stays in
            // NullMessageLabels but gets no text here.
            switch (NullMessageLabels[i].name)
            {
                case "Label_FriendNull":
                    FriendNullLabel = NullMessageLabels[i];
                    FriendNullLabel.text = SingleInstance<StringManager>.Instance.getString("FriendNoFriend");
                    break;
                case "Label_SearchNull":
                    SearchNullLabel = NullMessageLabels[i];
                    SearchNullLabel.text = SingleInstance<StringManager>.Instance.getString("FriendNoFriendRecommand");
                    break;
                case "Label_AcceptNull":
                    AcceptNullLabel = NullMessageLabels[i];
                    AcceptNullLabel.text = SingleInstance<StringManager>.Instance.getString("FriendNoRequestedFriend");
                    break;
                case "Label_RequestNull":
                    RequestNullLabel = NullMessageLabels[i];
                    RequestNullLabel.text = SingleInstance<StringManager>.Instance.getString("FriendNoReuqestFriend");
                    break;
            }
        }
        #endregion 버튼 클릭 등록

        // int.Parse throws if the client data value is not a number, so these keys must hold plain
        // integers.
        FriendMaxCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("FriendMax"));

        CommonObj obj = SingleInstance<GameManager>.Instance.MakeObj(JSONNode.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("InviteUserReward")));

        InviteLimitLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("InviteUserLimitLevel"));
        int inviteClearLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("InviteUserClearLevel"));
        int inviteMax = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("InviteUserMax"));

        // The tip marker is the first child of the URL label. SetInviteFriendData moves it to
        // follow the label's width.
        PlayerInviteURLTipTransform = PlayerInviteURLLabel.cachedTransform.GetChild(0);

        InviteIconsList = new List<UISprite>();
        UISprite[] icons = InviteIconsParent.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < icons.Length; i++)
        {
            InviteIconsList.Add(icons[i]);
        }
        UpdateFriendInvite();

        DailyMaxDeleteCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("FriendDailyDeleteCount"));
        DailyMaxRequestCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("FriendDailyRequestCount"));
    }

    /// <summary>
    /// Fills the invite panel from the player: invite URL, invite count, cash already received and
    /// cash still available, icon sprites and three reward descriptions. UpdateFriendList calls it
    /// on every list refresh, and ResponseGetInviteReward calls it after a claim.
    /// </summary>
    void SetInviteFriendData()
    {
        User p = MonoSingleInstance<AccountManager>.Instance.Player;
        PlayerInviteURLLabel.text = p.InviteFriendUrl;
        Vector3 tipPos = PlayerInviteURLTipTransform.localPosition;
        // The tip is placed half the label's width to the left of the label's origin, so a label
        // 300 wide puts it at x = -150.
        tipPos.x = PlayerInviteURLLabel.width * -0.5f;
        PlayerInviteURLTipTransform.localPosition = tipPos;

        InviteCountLabel.text = StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FriendInviteCount1"), p.InviteFriendCount.ToString("N0")).ToString();
        InviteRewardGetCount.text = StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ItemCountValue"), p.InviteReceivedCash.ToString("N0")).ToString();
        InviteRewardShouldGetCount.text = StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ItemCountValue"), p.InviteAvailableCash.ToString("N0")).ToString();

        int inviteCount = p.InviteFriendCount;


        // Icons below the invite count are switched on and the rest are left as they are. Every
        // tenth icon gets a numbered sprite: i = 9 gives (9+1)/10 = 1, so "indemnity_01_on", and i
        // = 19 gives "indemnity_02_on".
        for (int i = 0; i < InviteIconsList.Count; ++i)
        {
            UISprite icon = InviteIconsList[i];
            if (i < inviteCount)
            {
                if (i % 10 == 9)
                {
                    icon.spriteName = StrBuilder.AppendFormat("indemnity_0{0}_on", (i + 1) / 10).ToString();
                }
                else
                {
                    icon.spriteName = "icon_friend_on";
                }
            }
        }

        List<string> infos = new List<string>();
        // InviteCouponReward is read as an array of reward groups, each an array of item objects.
        // One text block is built per group, with one "name amount" line per item.
        JSONNode rewardNode = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("InviteCouponReward"));
        for (int i = 0; i < rewardNode.Count; ++i)
        {
            StringBuilder strBuilder = StrBuilder;
            for (int j = 0; j < rewardNode[i].Count; ++j)
            {
                CommonObj obj = SingleInstance<GameManager>.Instance.MakeObj(rewardNode[i][j]);
                strBuilder.AppendFormat("{0} ", obj.ObjectName).AppendFormat(SingleInstance<StringManager>.Instance.getString("ItemCountValue"), obj.ObjectAmount);
                if (j < rewardNode[i].Count - 1)
                {
                    strBuilder.Append("\n");
                }
            }
            infos.Add(strBuilder.ToString());
        }
        // The reward data must hold at least three groups, or these indexes throw.
        InviteRewardMessageLabel1.text = infos[0];
        InviteRewardMessageLabel2.text = infos[1];
        InviteRewardMessageLabel3.text = infos[2];
    }

    public void onClickCopyURL()
    {
        Popup_Message popup = PopupInstance<Popup_Message>.Show();
        popup.setMessage(SingleInstance<StringManager>.Instance.getString("FriendInviteURLCopyMessage"));
    }

    /// <summary>
    /// Claims the pending invite reward cash. Nothing is sent when the available amount is 0.
    /// </summary>
    public void RequestGetInviteReward()
    {
        if (MonoSingleInstance<AccountManager>.Instance.Player.InviteAvailableCash == 0) { return; }
        SingleInstance<NetworkManager>.Instance.requestApi("game_coupon/coupon_payment_reward.php", null,
            new Action<JSONNode>(ResponseGetInviteReward), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }

    void ResponseGetInviteReward(JSONNode data)
    {
        // The claimed reward is shown through the player's item mail display, then the invite
        // panel is redrawn with the new cash figures.
        MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow(null);
        SetInviteFriendData();
    }

    /// <summary>
    /// Selecting the friend tab first sets Type to FRIEND and FocusScroll to the friend scroll. The
    /// forced request that follows then asks for friends together with invite data.
    /// </summary>
    protected override void ShowProcess()
    {
        onClickTab(TabFriendGame);
        requestFriendList(true);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
        // All empty-list labels are hidden until a list has been loaded.
        setNullMessage(null);

        // The top navigation shows the "Friend" title with gold, cash, medal and stamina.
        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Friend"),
            GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD,
            Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.MEDAL, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
        setBackGround();
    }

    protected override void FinishMoveOn()
    {
        base.FinishMoveOn();
        HideUI();
    }

    /// <summary>
    /// Shows only the given label and hides every other null label. Passing null, or a label not in
    /// the array, hides them all.
    /// </summary>
    void setNullMessage(UILabel target)
    {
        for (int i = 0; i < NullMessageLabels.Length; ++i)
        {
            if (NullMessageLabels[i] == target)
            {
                NullMessageLabels[i].cachedGameObject.SetActive(true);
            }
            else
            {
                NullMessageLabels[i].cachedGameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each tab index sets up its own layout. Index 0 shows friends in the main scroll. Index 1
    /// clears the search field and shows recommendations in their own scroll and background. Index
    /// 2 opens the waiting lists on received requests. Index 3 shows only the invite panel and
    /// leaves FocusScroll and Type unchanged.
    /// </summary>
    void onClickTab(UIButton obj)
    {
        int index = FriendTab.onClickEvent(obj);

        switch (index)
        {
            case 0:
                RecommandFriendBgSprite.cachedGameObject.SetActive(false);
                BgSprite.cachedGameObject.SetActive(true);
                FocusScroll = FriendScroll;
                Type = Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND;
                TopFriendObj.SetActive(true);
                TopRecommandObj.SetActive(false);
                TopSignObj.SetActive(false);
                InviteObj.SetActive(false);
                requestFriendList();
                break;
            case 1:
                NickField.value = null;

                RecommandFriendBgSprite.cachedGameObject.SetActive(true);
                BgSprite.cachedGameObject.SetActive(false);
                FocusScroll = RecommandFriendScroll;
                Type = Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND;
                TopFriendObj.SetActive(false);
                TopRecommandObj.SetActive(true);
                TopSignObj.SetActive(false);
                InviteObj.SetActive(false);
                requestFriendList();
                break;
            case 2:
                WaitType = Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED;

                RecommandFriendBgSprite.cachedGameObject.SetActive(false);
                BgSprite.cachedGameObject.SetActive(true);
                FocusScroll = FriendScroll;
                Type = WaitType;
                TopFriendObj.SetActive(false);
                TopRecommandObj.SetActive(false);
                TopSignObj.SetActive(true);
                InviteObj.SetActive(false);
                // The waiting sub-tab always resets to received requests when the sign tab is
                // entered. That call also loads the list.
                onClickWaitTab(TabAcceptWait);
                break;
            case 3:
                RecommandFriendBgSprite.cachedGameObject.SetActive(false);
                BgSprite.cachedGameObject.SetActive(false);
                TopFriendObj.SetActive(false);
                TopRecommandObj.SetActive(false);
                TopSignObj.SetActive(false);
                InviteObj.SetActive(true);
                setNullMessage(null);
                break;

        }
    }


    /// <summary>
    /// Index 0 selects received requests (REQUESTED) and index 1 selects sent requests (REQUEST).
    /// Any other index keeps the previous WaitType, and the list is reloaded in every case.
    /// </summary>
    void onClickWaitTab(UIButton button)
    {
        int index = FriendWaitTab.onClickEvent(button);

        switch (index)
        {
            case 0:
                WaitType = Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED;
                break;
            case 1:
                WaitType = Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUEST;
                break;
        }
        Type = WaitType;
        requestFriendList();
    }

    /// <summary>
    /// Draws FriendList into FocusScroll. On the scroll's first use it creates the cells, wires
    /// their buttons and records them in ScrollCellDic. It then optionally scrolls back to the top,
    /// updates the friend count, picks the empty message and asks every cell to refresh.
    /// IsReposition is false after an action response, so the user keeps the current scroll
    /// position.
    /// </summary>
    void setFriendList(bool IsReposition = true)
    {
        if (FocusScroll.IsInit == false)
        {
            GameObject prefab_Friend = Resources.Load("Prefabs/UI/Popup/Popup_Friend/Cell_Friend") as GameObject;

            List<Cell_Friend> cells = FocusScroll.setUltimateScroll<Cell_Friend>(prefab_Friend, GetFriendCount, SetFriendCell);


            // Every button in every cell gets an onClickButton delegate that carries that cell and
            // that button. The name of the button later decides the action.
            for (int i = 0; i < cells.Count; ++i)
            {
                Cell_Friend cell = cells[i];
                List<UIButton> buttons = cell.ButtonList;
                for (int j = 0; j < buttons.Count; ++j)
                {
                    EventDelegate onclick = new EventDelegate();
                    onclick.Set(this, "onClickButton");
                    onclick.parameters[0].value = cell;
                    onclick.parameters[1].value = buttons[j];
                    buttons[j].onClick.Add(onclick);
                }
            }

            // A scroll is set up once, so each scroll enters the dictionary only once.
            if (!ScrollCellDic.ContainsKey(FocusScroll))
            {
                ScrollCellDic.Add(FocusScroll, cells);
            }
        }

        if (IsReposition)
        {
            FocusScroll.ResetPosition();
        }

        if (Type == Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND)
        {
            // The count label is only updated on the friend tab, for example 12 friends with a
            // maximum of 50 formatted through FriendCountValue.
            Label_FriendCount.text = StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FriendCountValue"), FriendList.Count, FriendMaxCount).ToString();
        }

        if (FriendList.Count == 0)
        {
            switch (Type)
            {
                case Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND:
                    setNullMessage(FriendNullLabel);
                    break;
                case Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND:
                    setNullMessage(SearchNullLabel);
                    break;
                case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUEST:
                    setNullMessage(RequestNullLabel);
                    break;
                case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED:
                    setNullMessage(AcceptNullLabel);
                    break;
            }
        }
        else
        {
            setNullMessage(null);
        }
        FocusScroll.CallNotiAllCell();
    }

    /// <summary>
    /// Row count callback for the scroll. It reads FriendList at call time, so it follows whatever
    /// list UpdateFriendList last selected.
    /// </summary>
    int GetFriendCount()
    {
        return FriendList.Count;
    }


    /// <summary>
    /// Row bind callback: CellIndex picks the pooled cell of the focused scroll and index picks the
    /// user in FriendList. The cell also receives the current Type, which decides how the row is
    /// drawn.
    /// </summary>
    void SetFriendCell(int CellIndex, int index)
    {
        Cell_Friend cell = ScrollCellDic[FocusScroll][CellIndex];
        cell.CellType = Type;
        cell.UserFriend = FriendList[index];
    }

    /// <summary>
    /// Decides whether the list for the current Type needs the server. IsFirst always requests and
    /// also asks for invite data. Otherwise friends, sent requests and received requests use the
    /// player's update flags, and recommendations are fetched only while the cached list is empty.
    /// SEARCH has no case here, so it never requests and redraws from the cached search results.
    /// </summary>
    public void requestFriendList(bool IsFirst = false)
    {
        bool IsRequest = IsFirst;
        if (!IsRequest)
        {
            switch (Type)
            {
                case Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND:
                    IsRequest = MonoSingleInstance<AccountManager>.Instance.Player.IsFriendUpdate;
                    break;
                case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUEST:
                    IsRequest = MonoSingleInstance<AccountManager>.Instance.Player.IsFriendRequestUpdate;
                    break;
                case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED:
                    IsRequest = MonoSingleInstance<AccountManager>.Instance.Player.IsFriendRequestedUpdate;
                    break;
                case Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND:
                    IsRequest = MonoSingleInstance<AccountManager>.Instance.Player.FriendRecommandList.Count == 0;
                    break;
            }

        }

        if (IsRequest)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            // friend_status is the numeric value of the Type enum, so the server and the enum must
            // agree on the numbers.
            param.Add("friend_status", ((int)Type).ToString());
            if(IsFirst)
            {
                param.Add("is_invite_data", "1");
            }
            SingleInstance<NetworkManager>.Instance.requestApi("game_friend/friend_list.php", param,
                new Action<JSONNode>(responseApi), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
        }
        else
        {
            UpdateFriendList();
        }
    }
    /// <summary>
    /// Collects friends whose MedalPresentTime is 0 or less as able to receive a medal now. With
    /// none, an error message is shown. Otherwise one request covers all of them and shows a
    /// confirmation on success.
    /// </summary>
    void onClickAllMedal()
    {
        List<User> MedalList = new List<User>();
        for (int i = 0; i < FriendList.Count; ++i)
        {
            if (FriendList[i].MedalPresentTime <= 0)
            {
                MedalList.Add(FriendList[i]);
            }
        }

        if (MedalList.Count == 0)
        {
            Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FriendAllMedalError"));
            return;
        }
        RequestFriendMedal(MedalList, responseAllMedal);
    }

    public void onClickSearch()
    {
        // Searches need at least two characters. Null, empty and one-character input all give the
        // same error message.
        if (string.IsNullOrEmpty(NickField.value) || NickField.value.Length < 2)
        {
            Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FriendSearchError"));
            return;
        }
        Dictionary<string, string> param = new Dictionary<string, string>();

        param.Add("friend_nick", NickField.value);
        SingleInstance<NetworkManager>.Instance.requestApi("game_friend/friend_search.php", param,
            new Action<JSONNode>(responseSearch), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }

    /// <summary>
    /// Leaves search results by clearing the field and redrawing the cached recommendation list,
    /// without a server call.
    /// </summary>
    public void onClickReset()
    {
        NickField.value = string.Empty;

        // 기존 검색에서 추천친구로 변경
        Type = Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND;
        UpdateFriendList();
    }

    /// <summary>
    /// Any error key in the reply gives the search error. On success Type becomes SEARCH before the
    /// redraw, so UpdateFriendList picks the player's search list.
    /// </summary>
    void responseSearch(JSONNode data)
    {
        if (data["error"] != null)
        {
            Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FriendSearchError"));
        }
        else
        {
            Type = Cell_Friend.ENUM_FRIEND_CELL_TYPE.SEARCH;
            responseApi(data);
        }
    }

    /// <summary>
    /// Runs a cell action, chosen by the button's GameObject name. Accept, Delete and Request
    /// answer through responseRequestFriend. Medal goes through RequestFriendMedal with no
    /// callback, and Visit hands the friend's number to the account manager.
    /// </summary>
    void requestApi(Cell_Friend cell, string name)
    {
        switch (name)
        {
            case "Visit":
                MonoSingleInstance<AccountManager>.Instance.Visit(cell.UserFriend.No);
                break;
            case "Accept":
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("friend_no", cell.UserFriend.No.ToString());
                SingleInstance<NetworkManager>.Instance.requestApi("game_friend/friend_accept.php", param,
                    new Action<JSONNode>(responseRequestFriend), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
                break;
            case "Delete":
                // The daily delete limit only applies when removing an actual friend. Deleting
                // from the recommendation or waiting lists is not counted against it.
                if (Type == Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND && MonoSingleInstance<AccountManager>.Instance.Player.FriendDailyDeleteCount >= DailyMaxDeleteCount)
                {
                    Popup_Message.Show().setMessage(StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FriendDailyMaxDelete"), DailyMaxDeleteCount).ToString());
                    return;
                }

                Dictionary<string, string> param2 = new Dictionary<string, string>();
                param2.Add("friend_no", cell.UserFriend.No.ToString());
                // The current Type goes with the delete so the server knows which list the user is
                // removed from.
                param2.Add("friend_status", ((int)Type).ToString());
                SingleInstance<NetworkManager>.Instance.requestApi("game_friend/friend_delete.php", param2,
                    new Action<JSONNode>(responseRequestFriend), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
                break;
            case "Request":
                // The daily request limit is checked against the player's counter before any call
                // is made.
                if (MonoSingleInstance<AccountManager>.Instance.Player.FriendDailyRequestCount >= DailyMaxRequestCount)
                {
                    Popup_Message.Show().setMessage(StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FriendDailyMaxRequest"), DailyMaxRequestCount).ToString());
                    return;
                }

                Dictionary<string, string> param3 = new Dictionary<string, string>();
                param3.Add("friend_no", cell.UserFriend.No.ToString());
                SingleInstance<NetworkManager>.Instance.requestApi("game_friend/friend_request.php", param3,
                    new Action<JSONNode>(responseRequestFriend), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
                break;
            case "Medal":
                List<User> MedalList = new List<User>();
                MedalList.Add(cell.UserFriend);
                RequestFriendMedal(MedalList);
                break;
        }
    }

    /// <summary>
    /// Sends one medal call for any number of friends. Their numbers go in friend_no as a single
    /// JSON array text. del may be null, as for a single medal from a cell.
    /// </summary>
    void RequestFriendMedal(List<User> MedalList, Action<JSONNode> del = null)
    {
        Dictionary<string, string> param4 = new Dictionary<string, string>();
        JSONArray array = new JSONArray();
        for (int i = 0; i < MedalList.Count; ++i)
        {
            array.Add(new JSONData(MedalList[i].No));
        }
        param4.Add("friend_no", array.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_friend/friend_medal.php", param4,
            del, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }

    void responseAllMedal(JSONNode data)
    {
        Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FriendAllMedalMessage"));
    }

    /// <summary>
    /// The reply data is not read. The redraw takes its rows from the player's lists chosen by
    /// Type.
    /// </summary>
    void responseApi(JSONNode data)
    {
        UpdateFriendList();
    }

    /// <summary>
    /// Opens the popup if it is not showing yet, so the first list response is what makes the popup
    /// appear. It then points FriendList at the player list that matches Type, refreshes the invite
    /// panel and redraws the scroll. If Type matches no case, FriendList keeps its previous list.
    /// </summary>
    void UpdateFriendList()
    {
        if (!PopupInstance<Popup_Friend>.IsActive)
        {
            ShowPopup();
        }

        switch (Type)
        {
            case Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND:
                FriendList = MonoSingleInstance<AccountManager>.Instance.Player.FriendList;
                break;
            case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUEST:
                FriendList = MonoSingleInstance<AccountManager>.Instance.Player.FriendRequestList;
                break;
            case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED:
                FriendList = MonoSingleInstance<AccountManager>.Instance.Player.FriendRequestedList;
                break;
            case Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND:
                FriendList = MonoSingleInstance<AccountManager>.Instance.Player.FriendRecommandList;
                break;
            case Cell_Friend.ENUM_FRIEND_CELL_TYPE.SEARCH:
                FriendList = MonoSingleInstance<AccountManager>.Instance.Player.FriendSearchList;
                break;
        }
        SetInviteFriendData();

        setFriendList();
    }

    /// <summary>
    /// Shows a message for each known error code. Unknown codes show nothing. With or without an
    /// error, the current list is redrawn without moving the scroll.
    /// </summary>
    void responseRequestFriend(JSONNode data)
    {
        JSONNode error = data["error"];
        if (error != null)
        {
            switch (error.Value)
            {
                // 친구 신청중인 유저가 친구 수가 최대일때 : 
                case "target_friend_max":
                    Popup_Message.Show().setMessage(StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FriendRequestError1"), FriendMaxCount).ToString());
                    break;
                // 받을 사람(target)의 받은 친구 신청 수 최대치일 때
                case "target_requested_friend_max":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FriendRequestError2"));
                    break;

                // 현재 사람(user)의 보낸된 친구 신청 수 최대치일 때
                case "request_friend_max":
                    Popup_Message.Show().setMessage(StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FriendRequestError3"), FriendMaxCount).ToString());
                    break;
                case "accept_friend_max":
                    Popup_Message.Show().setMessage(StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FriendAcceptMaxMessage"), FriendMaxCount).ToString());
                    break;
                case "accept_already_remove":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FriendAcceptAlreadyRemoveMessage"));
                    break;
                case "request_already_add":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FriendRequestAlreadyAddMessage"));
                    break;
                // Both already-accepted codes share one message.
                case "already_request_accept":
                case "already_requested_accept":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FriendDeleteAlreadyMessage1"));
                    break;
            }
        }
        setFriendList(false);
    }

    /// <summary>
    /// Medal and Visit run at once. Accept and Request are refused when the player already has
    /// FriendMaxCount friends, and otherwise, like Delete, need confirmation first. The cell and
    /// name are saved before the switch because the confirm popup calls onClickCallback without
    /// arguments.
    /// </summary>
    void onClickButton(Cell_Friend cell, UIButton button)
    {
        CallbackCell = cell;
        CallbackName = button.name;
        switch (button.name)
        {
            case "Medal":
            case "Visit":
                requestApi(cell, button.name); break;
            case "Accept":
                if (MonoSingleInstance<AccountManager>.Instance.Player.FriendList.Count >= FriendMaxCount)
                {
                    Popup_Message.Show().setMessage(StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FriendMaxMessage"), FriendMaxCount).ToString());
                    return;
                }
                Popup_Confirm acceptPopup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
                acceptPopup.setPopupConfirm(cell.UserFriend.NickName, Color.white,
                    SingleInstance<StringManager>.Instance.getString("FriendAcceptMessage"), SingleInstance<StringManager>.Instance.getString("FriendAccept"), onClickCallback);

                break;
            case "Delete":
                Popup_Confirm deletePopup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
                deletePopup.setPopupConfirm(cell.UserFriend.NickName, Color.white,
                    SingleInstance<StringManager>.Instance.getString("FriendDeleteMessage"), SingleInstance<StringManager>.Instance.getString("FriendDelete"), onClickCallback);
                break;
            case "Request":
                if (MonoSingleInstance<AccountManager>.Instance.Player.FriendList.Count >= FriendMaxCount)
                {
                    Popup_Message.Show().setMessage(StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FriendMaxMessage"), FriendMaxCount).ToString());
                    return;
                }
                Popup_Confirm requestPopup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
                requestPopup.setPopupConfirm(cell.UserFriend.NickName, Color.white,
                        SingleInstance<StringManager>.Instance.getString("FriendRequestMessage"), SingleInstance<StringManager>.Instance.getString("FriendRequest"), onClickCallback);
                break;
        }
    }

    void onClickCallback()
    {
        requestApi(CallbackCell, CallbackName);
    }

    /// <summary>
    /// Handles the reply to an invite: error codes user_mine and user_null each show their own
    /// message. On success the invite data is refreshed and the rewards are shown through item
    /// mail.
    /// </summary>
    void ResponseInvite(JSONNode data)
    {
        JSONNode error = data["error"];
        if (error != null)
        {
            switch (error.Value)
            {
                case "user_mine":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FriendInviteErrorMessage"));
                    break;
                case "user_null":
                    Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("FriendInviteNull"));
                    break;
            }
        }
        else
        {
            UpdateFriendInvite();

            MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow(null);
        }


    }

    /// <summary>
    /// Every popup update asks each cell in the focused scroll to refresh. That needs FocusScroll
    /// to be set, which ShowProcess does through the first tab click.
    /// </summary>
    protected override void updatePopup()
    {
        base.updatePopup();
        FocusScroll.CallNotiAllCell();
    }

    void UpdateFriendInvite()
    {
    }

    /// <summary>
    /// Clearing the cached recommendations makes requestFriendList see an empty list, so it always
    /// fetches new ones from the server.
    /// </summary>
    public void onClickRefresh()
    {
        Type = Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND;
        MonoSingleInstance<AccountManager>.Instance.Player.FriendRecommandList.Clear();
        requestFriendList();
    }

    void onClickInviteEvent()
    {
    }
}
