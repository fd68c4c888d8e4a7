/*
 * Runs a two-tab creature popup: a squad tab showing the player's creature list with three team
 * rows of detail cells, and a book tab showing creature collections grouped by book number with a
 * claimable completion reward. onInit finds child objects by name, binds NGUI click delegates by
 * method name, builds the team cells and reads configuration values, and onStart fills the sort
 * options. Each UIUpdate resets to the squad tab and marks book completion for recomputation.
 * setBookTabScroll fills BookClearDic, which then drives the tab cells, the reward button and the
 * completion label. SelectBookTab, TopTabType and SelectSortType carry the current selection
 * between these handlers.
 */
using UnityEngine; 
using System.Collections.Generic; 
using static CommonNew;
using SimpleJSON; 

public class Popup_Squad : Popup_SquadSetting<Popup_Squad>
{
    //팀 관련 UI
    private List<Cell_CreatureBookTab> CreatureBookTabCellList;
    /// <summary>
    /// Maps a book number to the creatures in that book. It is filled by InitBookDB and scanned in
    /// setBookTabScroll to decide which books are complete.
    /// </summary>
    private Dictionary<int, List<Ability>> CreatureBookList;
    /// <summary>
    /// The order of this list sets the data indexes used by the book tab scroll;
    /// getBookTabScrollCount returns its size.
    /// </summary>
    private List<BookTab> CreatureBookTabList;
    /// <summary>
    /// Values are cast from the index returned by TopTabs.onClickEvent, so their order must match
    /// the AddTab order in onInit: squad first, then book.
    /// </summary>
    protected enum ENUM_TOP_TAB_TYPE { SQUAD, BOOK }

    /// <summary>
    /// Sprite names for the clear icons: the on box marks an owned creature, the off box marks one
    /// not yet owned.
    /// </summary>
    private static string BookBoxOnName = "box_on";
    private static string BookBoxOffName = "box_off";


    /// <summary>
    /// True only until the first UIUpdate, which flags creature alerts and plays the team change
    /// animation once.
    /// </summary>
    private bool IsNewIconInit = true;
    private ENUM_TOP_TAB_TYPE TopTabType;
    private UISprite SwitchIcon;
    private UILabel SwitchLabel;
    public UILabel TeamBattlePoint;
    public GameObject TeamBattlePointParent;
    public GameObject TopTabObj;
    public GameObject SquadObj;
    public GameObject BookCreatureListObj;
    private SortTab SortTabObj; 
    public UIButton CreatureExtendBtn;
    public UIButton CreatureSellBtn;
    public UILabel SquadCreatureCountLabel;
    public UILabel AttributeWinLabel;

    //도감 UI
    public UltimateScroll BookTabScroll;
    private UltimateScroll MyCreatureListScroll;
    private UltimateScroll BookCreatureListScroll;
    private GameObject CreatureListBg;
    private GameObject SquadObjBg;
    public UISprite BookAreaBgSprite;
    public GameObject BookAreaObj;
    public UILabel BookAreaLabel;
    public UILabel BookAreaNameLabel;
    public UILabel BookAreaCompleteLabel;
    public UISprite BookCompleteSprite;
    public UIGrid BookClearIconGrid;
    public UIButton BookRewardBtn;
    public UILabel BookClearTipLabel;
    public GameObject BookCompleteObj;
    public CommonPrice BookPrice;
    private UISprite[] BookClearIconSprites;
    private Transform BookAreaTrans;
    /// <summary>
    /// Set on every UIUpdate so the next setBookTabScroll rebuilds BookClearDic exactly once. Owned
    /// creatures may have changed while the popup was closed.
    /// </summary>
    private bool IsCheckBookTab;
    /// <summary>
    /// Book number to whether the player owns every creature in it. A book with an empty creature
    /// list counts as clear, because the check loop never runs. Readers treat a missing key as
    /// false.
    /// </summary>
    private Dictionary<int, bool> BookClearDic;
    private UIButton TopSquadTab;
    private UIButton TopCreatureBookTab;
    private TabList TopTabs;
    private Dictionary<ENUM_TEAM_TYPE, List<Cell_CreatureDetailInfo>> CreatureDetailInfoList;
    /// <summary>
    /// Stage number that must appear as a key in the player's StageData before the bag can be
    /// extended.
    /// </summary>
    private int ExtendStageNo;
    /// <summary>
    /// Upper limit for Bag.CreatureMax. int.Parse throws if the client data value is not an
    /// integer.
    /// </summary>
    private int ExtendBagMax;


    /// <summary>
    /// Runs once for the type, before first use, and sets the popup's static options and prefab
    /// path.
    /// </summary>
    static Popup_Squad()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Squad";
    }

    protected override void onInit()
    {
        base.onInit();

        //도감 초기화
        BookClearDic = new Dictionary<int, bool>();
        CreatureDetailInfoList = new Dictionary<ENUM_TEAM_TYPE, List<Cell_CreatureDetailInfo>>();
        // Default sort is index 0, which matches the first option added in onStart (battle point
        // high).
        SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
        BookAreaTrans = BookAreaObj.transform;
        ExtendBagMax = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureBagMax"));

        TopTabs = new TabList();
        BookClearIconSprites = BookClearIconGrid.GetComponentsInChildren<UISprite>();

        TopTabs.SwitchType = TabList.ENUM_TABLIST_SWITCH.NONE;

        // The search includes inactive objects. If a name is not found, its field stays null and
        // the GetComponentInChildren call below throws.
        UISprite[] CatetoryBaseSprite = SquadObj.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < CatetoryBaseSprite.Length; i++)
        {
            GameObject Obj = CatetoryBaseSprite[i].cachedGameObject;

            switch (Obj.name)
            {
                case "Bg_CreatureList": CreatureListBg = Obj; break;
                case "Bg_Squad": SquadObjBg = Obj; break;
            }
        }

        UIButton[] UIButtons = TopTabObj.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < UIButtons.Length; i++)
        {
            GameObject Obj = UIButtons[i].cachedGameObject;

            switch (Obj.name)
            {
                case "SquadTab": TopSquadTab = UIButtons[i]; break;
                case "CreatureBookTab": TopCreatureBookTab = UIButtons[i]; break;
            }
        }

        MyCreatureListScroll = CreatureListBg.GetComponentInChildren<UltimateScroll>();
        BookCreatureListScroll = BookCreatureListObj.GetComponentInChildren<UltimateScroll>();



        //상단 탭
        EventDelegate TopTabDelegate = new EventDelegate();
        TopTabDelegate.Set(this, "onClickTopTab");
        TopTabDelegate.parameters[0].obj = TopSquadTab;
        TopSquadTab.onClick.Add(TopTabDelegate);

        EventDelegate TopTabDelegate1 = new EventDelegate();
        TopTabDelegate1.Set(this, "onClickTopTab");
        TopTabDelegate1.parameters[0].obj = TopCreatureBookTab;
        TopCreatureBookTab.onClick.Add(TopTabDelegate1);

        EventDelegate BookRewardBtnDelegate = new EventDelegate();
        BookRewardBtnDelegate.Set(this, "onClickBookReward");
        BookRewardBtn.onClick.Add(BookRewardBtnDelegate);

        // The add order fixes the tab indexes: squad is 0 and book is 1. ENUM_TOP_TAB_TYPE and the
        // SelectedIndex switch in onClickSquad both rely on these indexes.
        TopTabs.AddTab(TopSquadTab);
        TopTabs.AddTab(TopCreatureBookTab);


        // Must run before any book tab use, since setBookTabScroll and onClickBookTab read both
        // collections.
        InitBookDB();


            GameObject PrefabCreatureDetailInfo = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureDetailInfo") as GameObject;

        // Builds cell rows for the first three ENUM_TEAM_TYPE values (0, 1, 2). Every returned
        // cell routes its click to onClickSquad with the cell itself as the parameter.
        for (int i = 0; i < 3; i++)
        {
            ENUM_TEAM_TYPE TeamType = (ENUM_TEAM_TYPE)i;
            List<Cell_CreatureDetailInfo> ReturnCellList = base.InitCreatureTeam<Cell_CreatureDetailInfo>(TeamType, PrefabCreatureDetailInfo, SquadObjBg, new Vector3(-177, -30, 0), new Vector3(178, 0, 0), 3);
            for (int j = 0; j < ReturnCellList.Count; j++)
            {
                EventDelegate SquadClickDelegate = new EventDelegate();
                SquadClickDelegate.Set(this, "onClickSquad");
                SquadClickDelegate.parameters[0].obj = ReturnCellList[j];
                ReturnCellList[j].button.onClick.Add(SquadClickDelegate);
            }

            CreatureDetailInfoList.Add(TeamType, ReturnCellList);
        }

        // The sort tab is created under the creature list background at a fixed position. Its
        // options are added later, in onStart.
        GameObject PrefabSortTab = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
        SortTabObj = NGUITools.AddChild(CreatureListBg, PrefabSortTab).GetComponent<SortTab>();
        SortTabObj.cachedTransform.localPosition = new Vector3(205, 290, 0);

        EventDelegate ExtendDelegate = new EventDelegate();
        ExtendDelegate.Set(this, "onClickExtend");
        CreatureExtendBtn.onClick.Add(ExtendDelegate);

        EventDelegate SellDelegate = new EventDelegate();
        SellDelegate.Set(this, "onClickSell");
        CreatureSellBtn.onClick.Add(SellDelegate);


        //계류증폭할 다음 스테지 번호
        ExtendStageNo = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("BagExtendStage"));
        // The value is parsed with the invariant culture and scaled to a percentage. For example,
        // "0.25" becomes 25 in the formatted label.
        float winRatio = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("AttributeWin"), System.Globalization.CultureInfo.InvariantCulture) * 100f;
        AttributeWinLabel.text = StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SquadCreatureAttributeWin"), winRatio).ToString();
    }

    protected override void onStart()
    {
        base.onStart();

        // onClickSquadSortTab casts SelectedIndex straight to ENUM_CREATURE_SORT_TYPE, so this
        // entry order must match that enum's order.
        SortTabObj.AddSortData(new SortTab.SortData[] 
        {
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortBPHigh"), onClickSquadSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortBPLow"), onClickSquadSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityHigh"), onClickSquadSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityLow"), onClickSquadSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortLevelHigh"), onClickSquadSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortLevelLow"), onClickSquadSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortGainHigh"), onClickSquadSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortGainLow"), onClickSquadSortTab),
        });
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();   
        // Forces book completion to be recomputed the next time the book tab is opened.
        IsCheckBookTab = true;
        SortTabObj.Hide();
        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("SquadTitle"),GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
            new Item.ENUM_ITEM_BUY_TYPE[] {
            Item.ENUM_ITEM_BUY_TYPE.GOLD,
            Item.ENUM_ITEM_BUY_TYPE.CASH, 
            Item.ENUM_ITEM_BUY_TYPE.MEDAL, 
            Item.ENUM_ITEM_BUY_TYPE.STAMINA,
        });
        // The popup always reopens on the squad tab, which also reapplies the current sort to the
        // list.
        onClickTopTab(TopSquadTab);
        setBackGround();

        if (IsNewIconInit)            
        { 
            for (int i = 0; i < CreatureCellList.Count; i++)
            {
                Cell_CreatureInfo Cell = CreatureCellList[i].GetComponent<Cell_CreatureInfo>();
                if (Cell != null)
                {
                    Cell.IsCreatureAlert = true;
                }
            }
            foreach (KeyValuePair<ENUM_TEAM_TYPE, List<Cell_CreatureDetailInfo>> Pair in CreatureDetailInfoList)            
            {
                for (int i = 0; i < Pair.Value.Count; i++)
                {
                    Pair.Value[i].TeamChangeAnimation(true);
                }
            }
            IsNewIconInit = false;
            // Refreshes the squad list after the alert flags are set, so the cells can show them.
            UpdateSquadList();
        }
    }

    private void InitBookDB()
    {
        CreatureBookList = SingleInstance<ClientDataManager>.Instance.getCreatureBookData();
        CreatureBookTabList = SingleInstance<ClientDataManager>.Instance.getCreatureBookTabData();
    }

    protected override void PlayPopupSound()
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_popup_in");
    }

    protected override void FinishMoveOn()
    {
        base.FinishMoveOn();
        HideUI();

        //시나리오 체크후 배치이벤트
        if (!MonoSingleInstance<ScenarioManager>.Instance.CheckScenario())
        {
            // The tutorial check runs only when no scenario took over after the popup finished
            // moving on.
            SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing);
        }
    }



    /// <summary>
    /// Checks three things in order: the extend stage is cleared, the bag is below ExtendBagMax,
    /// and only then a purchase confirm for one CreatureExtendItem is shown. Either failed check
    /// shows a message and stops.
    /// </summary>
    private void onClickExtend()
    {
        Dictionary<int, List<int>> ClearList = MonoSingleInstance<AccountManager>.Instance.Player.StageData;

        //아직 안깻을때
        if(!ClearList.ContainsKey(ExtendStageNo))
        {
            PopupInstance<Popup_Message>.Show().setMessage(StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("MessageBagExtend"), ExtendStageNo).ToString());
            return;
        }

        if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax >= ExtendBagMax)
        {
            Popup_Message PopupMessage = PopupInstance<Popup_Message>.Show();
            PopupMessage.setMessage(SingleInstance<StringManager>.Instance.getString("SquadBagMaxMessage"));
            return;
        }

        Popup_Confirm Confirm = SingleInstance<PopupManager>.Instance.ConfirmPopup;
        Item item = SingleInstance<ClientDataManager>.Instance.CreatureExtendItem;
        Confirm.setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY, item, 1, null, false, 1000);
    }

    /// <summary>
    /// If UpdateTeamData returns false, the sell popup opens at once. Otherwise the action is
    /// passed to UpdateTeamData, which decides when to run it.
    /// </summary>
    private void onClickSell()
    {
        //판매페이지 UI 오픈
        System.Action action = ()=> { 
            PopupInstance<Popup_CreatureSell>.Show();
        };

        if(!UpdateTeamData(action))
        {
            action.Invoke();
        }
    }

    /// <summary>
    /// Reads the chosen sort index and redraws the player's creature list with that sort and the
    /// current team type.
    /// </summary>
    private void onClickSquadSortTab()
    {
        SelectSortType = (UserBag.ENUM_CREATURE_SORT_TYPE)SortTabObj.SelectedIndex;
        SetTeamList(MyCreatureListScroll, SquadCreatureCountLabel,MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList, SelectSortType, SelectTeamType, true);
    }
        
    /// <summary>
    /// Stays null until the first onClickBookTab. setBookTabScrollCell checks for null before
    /// reading completion.
    /// </summary>
    private Popup_Squad.BookTab SelectBookTab;
    /// <summary>
    /// Refreshes the tab cells without resetting the scroll, and loads the area background atlas by
    /// book number. For example, BookNo 3 gives "UI_SquadPopup_Book_Area3_Atlas" as both bundle and
    /// object name. It then updates the header and fills the list sorted by rarity, high first.
    /// </summary>
    private void onClickBookTab(Cell_CreatureBookTab Tab)
    {
        SelectBookTab = Tab.UserBookTab;
        setBookTabScroll(false);
        string BgSpriteName = StrBuilder.AppendFormat("UI_SquadPopup_Book_Area{0}_Atlas", SelectBookTab.BookNo).ToString();
        BookAreaBgSprite.atlas =  MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(BgSpriteName, BgSpriteName, true);
        UpdateBookUI();
        // Stays null when the book number has no entry in CreatureBookList. The list is then
        // filled from null and the clear icon grid is hidden.
        List<Ability> CreatureList = null;
        if (CreatureBookList.ContainsKey(SelectBookTab.BookNo))
        {
            CreatureList = CreatureBookList[SelectBookTab.BookNo];
        }

        GameObject PrefabCreatureBook = null;
        bool IsInit = true;
        // The prefab is loaded only when the book scroll has not been set up yet. IsInit then
        // becomes false, and the cells are scaled down after they are created.
        if (!BookCreatureListScroll.IsInit)
        {
            IsInit = false;
            PrefabCreatureBook = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureBook") as GameObject;
        }

        base.SetTeamList(BookCreatureListScroll, null, CreatureList, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH,SelectTeamType, PrefabCreatureBook, true);

        if (CreatureList != null)
        {
            BookClearIconGrid.cachedGameObject.SetActive(true);
            // Shows one icon per creature, up to the number of icon sprites. With 5 icons and 3
            // creatures, icons 0–2 show on or off and icons 3–4 are hidden. Creatures beyond the
            // icon count get no icon.
            for (int i = 0; i < BookClearIconSprites.Length; i++)
            {
                if (CreatureList.Count > i)
                {
                    bool IsClear = MonoSingleInstance<AccountManager>.Instance.Player.IsGetBookCreature(CreatureList[i].mInfo.CharNo);
                    BookClearIconSprites[i].cachedGameObject.SetActive(true);
                    BookClearIconSprites[i].spriteName = IsClear ? BookBoxOnName : BookBoxOffName;
                }
                else
                {
                    BookClearIconSprites[i].cachedGameObject.SetActive(false);
                }
            }
            BookClearIconGrid.Reposition();
        }
        else
        {
            BookClearIconGrid.cachedGameObject.SetActive(false);
        }

        // Scaling to 0.8 happens only on the first fill, right after the cells are created.
        if (!IsInit)
        {
            for (int i = 0; i < CreatureCellList.Count; i++)
            {
                CreatureCellList[i].cachedTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }
    }

    private void UpdateBookUI()
    {
        // A book number above 0 is an area with a reward. Otherwise, the tip label replaces the
        // area label and the completion block.
        if (SelectBookTab.BookNo > 0)
        {
            BookAreaLabel.cachedGameObject.SetActive(true);
            BookAreaLabel.text = StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("TargetArea"), SelectBookTab.BookNo).ToString();
            BookClearTipLabel.cachedGameObject.SetActive(false);
            BookCompleteObj.SetActive(true);

            // For a reward already claimed, the button is hidden and the icon grid moves to x=360.
            // Otherwise the grid sits at x=200, and the button is enabled only when BookClearDic
            // marks the book complete.
            if (MonoSingleInstance<AccountManager>.Instance.Player.IsAlreadyClearBook(SelectBookTab.BookNo))
            {
                BookRewardBtn.cachedGameObject.SetActive(false);
                BookClearIconGrid.cachedTransform.localPosition = new Vector3(360, 70, 0);
            }
            else
            {
                BookClearIconGrid.cachedTransform.localPosition = new Vector3(200, 70, 0);
                BookRewardBtn.cachedGameObject.SetActive(true);
                if (BookClearDic.ContainsKey(SelectBookTab.BookNo) ? BookClearDic[SelectBookTab.BookNo] : false)
                {
                    BookRewardBtn.isEnabled = true;
                    BookRewardBtn.BtnSprite.enabled = true;
                }
                else
                {
                    BookRewardBtn.BtnSprite.enabled = false;
                    BookRewardBtn.isEnabled = false;
                }
                BookPrice.setPrice(SelectBookTab.Reward, Item.ENUM_ITEM_BUY_TYPE.CASH);
            }
        }
        else
        {
            BookClearTipLabel.cachedGameObject.SetActive(true);
            BookCompleteObj.SetActive(false);
            BookAreaLabel.cachedGameObject.SetActive(false);
        }
        // Re-lays out the area widgets after their visibility changed above.
        NGUIManager.WidgetsSort(BookAreaObj, 4, UIWidget.Pivot.Right);
        
        BookAreaNameLabel.text = SelectBookTab.BookName;
        // Completion display does not depend on whether the reward was claimed. A complete book
        // moves the area block to (-350, 84); otherwise it goes to (-435, 70).
        bool IsClear = BookClearDic.ContainsKey(SelectBookTab.BookNo) ? BookClearDic[SelectBookTab.BookNo] : false;
        BookCompleteSprite.cachedGameObject.SetActive(IsClear);
        BookAreaCompleteLabel.cachedGameObject.SetActive(IsClear);

        if (IsClear)
        {
            BookAreaTrans.localPosition = new Vector3(-350, 84, 0);
            BookAreaCompleteLabel.text = StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("BookComplete"), SelectBookTab.BookName).ToString();
        }
        else
        {
            BookAreaTrans.localPosition = new Vector3(-435, 70, 0);
        }
    }

    /// <summary>
    /// The returned index is cast to ENUM_TOP_TAB_TYPE. The book case selects the second tab cell
    /// (index 1), so setBookTabScroll must first have created at least two cells.
    /// </summary>
    private void onClickTopTab(UIButton button)
    {
        TopTabType = (ENUM_TOP_TAB_TYPE)TopTabs.onClickEvent(button);
        switch (TopTabType)
        {
            //스쿼드
            case ENUM_TOP_TAB_TYPE.SQUAD:
                SquadObj.SetActive(true);
                BookCreatureListObj.SetActive(false);
                onClickSquadSortTab();
                break;

            //도감
            case ENUM_TOP_TAB_TYPE.BOOK:
                SquadObj.SetActive(false);
                BookCreatureListObj.SetActive(true);
                setBookTabScroll();
                onClickBookTab(CreatureBookTabCellList[1]);
                break;
        }
    }
    
    /// <summary>
    /// Ignores cells without a creature. The squad tab (index 0) goes through UpdateTeamData before
    /// the base handling; the book tab (index 1) opens details.
    /// </summary>
    protected override void onClickSquad(Cell_Creature obj)
    {
        if (obj.UserCreature == null) { return; }
        Ability Creature = obj.UserCreature;
        switch (TopTabs.SelectedIndex)
        {
            //스쿼드
            case 0:
                System.Action action = ()=>
                    {
                        // Before the base handling runs, a pending new icon is cleared and the
                        // cell's creature is assigned again.
                        if (Creature.IsEnableInfoNewIcon)
                        {
                            Creature.UpdateCreatureNewIconDelay();
                            obj.UserCreature = obj.UserCreature;
                        }
                        base.onClickSquad(obj);
                    };
                if (!UpdateTeamData(action))
                {
                    action.Invoke();
                }
                break;

            //도감
            case 1:
                // Only creatures whose EnableType is ENABLE open the book detail popup, with
                // SortCreatureList passed along. All others show the coming-soon popup.
                if(Creature.mInfo.EnableType == CharInfoStruct.ENUM_ENABLE_TYPE.ENABLE)
                {
                    Popup_CreatureBook Popup = PopupInstance<Popup_CreatureBook>.Show();
                    Popup.setPopup(Creature, SortCreatureList, false);
                }
                else
                {
                    PopupInstance<Popup_SquadCommingSoon>.Show();
                }
                break;
        }
    }

    protected override void updatePopup()
    {
        base.updatePopup();
        UpdateSquadList();
    }


    /// <summary>
    /// Only the squad tab list is redrawn here. With the book tab active, this does nothing.
    /// </summary>
    private void UpdateSquadList()
    {
        switch (TopTabType)
        {
            case ENUM_TOP_TAB_TYPE.SQUAD:
                SetTeamList(MyCreatureListScroll, SquadCreatureCountLabel, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList, SelectSortType, SelectTeamType, false);
                break;
        }
    }
    protected override void ResponseExit()
    {
        base.ResponseExit();
        //시나리오 중 길드 데이터 갱신하면 꼬임
        if (!MonoSingleInstance<ScenarioManager>.Instance.CheckScenario())
        {
            SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
        }
    }

    /// <summary>
    /// Shows or hides every top tab button together.
    /// </summary>
    public void setViewTab(bool data)
    {
        for (int i = 0; i < TopTabs.Tabs.Count; i++)
        {
            TopTabs.Tabs[i].cachedGameObject.SetActive(data);
        }
    }

    protected override void onClickExit()
    {
        // Clears the new-book list and resets the stored client value under BookUserKey to an
        // empty string before the base exit runs.
        MonoSingleInstance<AccountManager>.Instance.Player.NewBookList.Clear();
        SingleInstance<ClientDataManager>.Instance.setUserClientData(MonoSingleInstance<AccountManager>.Instance.Player.BookUserKey, string.Empty);
        base.onClickExit();
    }

    protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
    {
        // The "#,#" format groups thousands, so 12345 becomes "12,345" with a comma group
        // separator. A value of 0 formats as an empty string. TeamType is not used here.
        TeamBattlePoint.text = Point.ToString("#,#");
        NGUIManager.WidgetsSort(TeamBattlePointParent, 5, UIWidget.Pivot.Center);
    }


    /// <summary>
    /// IsReposition is true when opened from the top tab, which resets the scroll to the start.
    /// onClickBookTab passes false to keep the current scroll position.
    /// </summary>
    private void setBookTabScroll(bool IsReposition = true)
    {
        if (IsCheckBookTab)
        {
            // The dictionary is cleared first so that the Add calls below never meet an existing
            // key.
            BookClearDic.Clear();
            foreach (KeyValuePair<int, List<Ability>> Pair in CreatureBookList)
            {
                bool Clear = true;
                for (int i = 0; i < Pair.Value.Count; i++)
                {
                    // The scan stops at the first creature the player does not own.
                    if (!MonoSingleInstance<AccountManager>.Instance.Player.IsGetBookCreature(Pair.Value[i].mInfo.CharNo))
                    {
                        Clear = false;
                        break;
                    }
                }

                BookClearDic.Add(Pair.Key, Clear);
            }

            IsCheckBookTab = false;
        }

        // The tab cells are created only once. Each cell's delegate stores the cell in
        // parameters[0].value, so onClickBookTab receives the clicked cell.
        if (!BookTabScroll.IsInit)
        {
            GameObject PrefabCreatureBookTab = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureBookTab") as GameObject; 
            CreatureBookTabCellList = BookTabScroll.setUltimateScroll<Cell_CreatureBookTab>(PrefabCreatureBookTab, getBookTabScrollCount, setBookTabScrollCell);
            for (int i = 0; i < CreatureBookTabCellList.Count; i++)
            {
                EventDelegate Delegate = new EventDelegate();
                Delegate.Set(this, "onClickBookTab");
                Delegate.parameters[0].value = CreatureBookTabCellList[i];
                CreatureBookTabCellList[i].Button.onClick.Add(Delegate);
            }
        }

        if (IsReposition)
        {
            BookTabScroll.ResetPosition(0);
        }
        // Asks the scroll to refresh its cells, which the scroll fills through
        // setBookTabScrollCell.
        BookTabScroll.CallNotiAllCell();
    }

    private int getBookTabScrollCount()
    {
        return CreatureBookTabList.Count;
    }

    /// <summary>
    /// CellIndex selects a cell in CreatureBookTabCellList, and Index selects the entry in
    /// CreatureBookTabList that the cell displays.
    /// </summary>
    private void setBookTabScrollCell(int CellIndex, int Index)
    {
        // && binds tighter than ?:, so the condition is (SelectBookTab != null && ContainsKey).
        // Before any tab is selected, every cell gets false.
        bool IsClear = SelectBookTab != null && BookClearDic.ContainsKey(CreatureBookTabList[Index].BookNo) ? BookClearDic[CreatureBookTabList[Index].BookNo] : false;
        CreatureBookTabCellList[CellIndex].setCell(CreatureBookTabList[Index], SelectBookTab, IsClear);
    }

    /// <summary>
    /// Only a complete book sends a request; the book number is sent as book_no. ResponseBookReward
    /// handles the reply. Otherwise an error message is shown.
    /// </summary>
    private void onClickBookReward()
    {
        if (BookClearDic.ContainsKey(SelectBookTab.BookNo) ? BookClearDic[SelectBookTab.BookNo] : false)
        {
            Dictionary<string, string> ApiData = new Dictionary<string, string>();
            ApiData.Add("book_no", SelectBookTab.BookNo.ToString());
            SingleInstance<NetworkManager>.Instance.requestApi("game_book/book_clear.php", ApiData, ResponseBookReward, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
        }
        else
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("BookCompleteError"));
        }
    }

    private void ResponseBookReward(JSONNode data)
    {
        // After the received items are shown, UpdateBookUI runs again and rereads
        // IsAlreadyClearBook for the button and grid layout.
        MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow(null);
        UpdateBookUI();
    }

    /// <summary>
    /// One entry in the book tab list, read from a data row. The display name comes from the string
    /// key "BookName" plus the book number; for example, BookNo 2 gives "BookName2".
    /// </summary>
    public class BookTab
    {
        public int BookNo;
        public int Reward;
        public string BookName;
        protected BookTab() { }
        public BookTab(DataRow row)
        {
            BookNo = (int)row["book_no"];
            Reward = (int)row["book_clear_reward"];
            BookName = SingleInstance<StringManager>.Instance.getString(StrBuilder.AppendFormat("BookName{0}", BookNo).ToString());
        }
    }
}
