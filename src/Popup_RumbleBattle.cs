/*
 * Drives the rumble battle screen. It asks the server for a league's ranking, the player's own
 * standing and a set of fight targets, and it caches each league's ranking by league number. It
 * shows either the target panel or the ranking panel and swaps them with a two-stage tween.
 * ActivatedLeagueNo ties the league tabs, the cache and the scroll callbacks together: it starts
 * at -1, and the first response switches it to the player's own league. A fight goes from
 * onClickFight through an optional cash confirm, a resource and defender-team check, the fight
 * request and BattleStart, which clears the cache so the ranking is fetched again when the fight
 * screen exits.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Popup_RumbleBattle : Popup_SquadSetting<Popup_RumbleBattle>
{
    /// <summary>
    /// Names the panel currently in front; the other panel sits out of view until the next switch.
    /// </summary>
    private enum ENUM_SWITCH_TYPE
    {
        BATTLE_TARGET,  //배틀 타겟 보기일 경우
        BATTLE_RANK     //배틀 랭커 목록 보기일 경우
    }

    private ENUM_SWITCH_TYPE _ViewSwitch;
    private List<User> TopRankList;
    private UILabel SwitchLabel;
    private GameObject MyRankObj;
    /// <summary>
    /// Rank cell whose squad button was pressed, kept so ResponseRankUserSquad knows which user to
    /// update and where to place the squad popup.
    /// </summary>
    private Cell_RumbleBattleRank FocusRankCell;
    
    public TweenPosition BattleTargetTween, BattleRankTween;
    public UIButton SwitchBtn;
    public UIButton DefenderBtn;
    public UIButton TipBtn;
    public GameObject DefenderBg;
    public UltimateScroll RankScroll;

    public UILabel MyRankLabel, MyPointLabel, MyRankPerLabel, RankPointLabel, NewSeasonLabel;
    public UILabel DailyCountLabel;
    public GameObject DailyCountObj;
    public UILabel TeamBattlePoint;

    /// <summary>
    /// Target cells found under the target panel in onInit; their count caps how many server
    /// targets can be shown.
    /// </summary>
    private Cell_RumbleBattleTarget[] BattleTargets;
    private List<Cell_RumbleBattleRank> RumbleBattleRankCellList;
    /// <summary>
    /// Size of the defender team: the number of squad cells built in onInit and the minimum
    /// defender count CallbackFight demands before a fight.
    /// </summary>
    public static int MaxTeamCount;
    /// <summary>
    /// True only for the request started by ShowProcess, so that response opens the popup;
    /// refreshes from SceneUpdate leave it false.
    /// </summary>
    private bool IsShowPopup;

    static Popup_RumbleBattle()
    {
        MaxTeamCount = 5;
        _IsBgExit = false;
        _IsBg = false;
        _IsPreventTouch = true;

        _PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattle";
    }

    /// <summary>
    /// Setting the value re-aims both tweens and rewinds them to their from position, which is
    /// where the last switch left each panel, so the next Play moves each panel the other way. For
    /// BATTLE_TARGET the target tween runs -134 to -640 and the rank tween -676 to -170, and
    /// BATTLE_RANK swaps each pair. The label names the panel the button will switch to, so
    /// SwitchLabel must already be set.
    /// </summary>
    private ENUM_SWITCH_TYPE ViewSwitch
    {
        get { return _ViewSwitch; }
        set
        {
            _ViewSwitch = value;

            switch (ViewSwitch)
            {
                case ENUM_SWITCH_TYPE.BATTLE_RANK:
                    BattleRankTween.from = new Vector3(0.0f, -170.0f, 0.0f);
                    BattleRankTween.to = new Vector3(0.0f, -676.0f, 0.0f);
                    BattleRankTween.duration = 0.5f;
                    BattleRankTween.ResetToBeginning();
                    BattleTargetTween.to = new Vector3(0.0f, -134.0f, 0.0f);
                    BattleTargetTween.from = new Vector3(0.0f, -640.0f, 0.0f);
                    BattleTargetTween.duration = 0.5f;
                    BattleTargetTween.ResetToBeginning();
                    SwitchLabel.text = SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleTarget");
                    break;
                case ENUM_SWITCH_TYPE.BATTLE_TARGET:
                    BattleRankTween.to = new Vector3(0.0f, -170.0f, 0.0f);
                    BattleRankTween.from = new Vector3(0.0f, -676.0f, 0.0f);
                    BattleRankTween.duration = 0.5f;
                    BattleRankTween.ResetToBeginning();
                    BattleTargetTween.to = new Vector3(0.0f, -640.0f, 0.0f);
                    BattleTargetTween.from = new Vector3(0.0f, -134.0f, 0.0f);
                    BattleTargetTween.duration = 0.5f;
                    BattleTargetTween.ResetToBeginning();
                    SwitchLabel.text = SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleRank");
                    break;
            }
        }
    }

    /// <summary>
    /// The popup opens only when the tutorial manager reports this content as available.
    /// </summary>
    public override bool IsEnablePopup
    {
        get { return SingleInstance<TutorialManager>.Instance.IsAbleContent(9, true); }
    }

    /// <summary>
    /// Builds the screen once: the defender squad row, the button handlers, the fight handlers of
    /// the targets and the league tab lists. SwitchLabel is fetched before ViewSwitch is assigned
    /// because the setter writes to it.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        LeagueRankListDic = new Dictionary<int, List<User>>();
        IsCreatureDataLock = false;
        TopRankList = new List<User>();
        
        SwitchLabel = SwitchBtn.GetComponentInChildren<UILabel>();
        SelectTeamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER;
        ViewSwitch = ENUM_SWITCH_TYPE.BATTLE_TARGET;

        // The rank label's parent holds the whole own-rank row, which each response lays out
        // again.
        MyRankObj = MyRankLabel.cachedTransform.parent.gameObject;

        GameObject ObjPrefab = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
        List<Cell_CreatureThum> CreatureList = InitCreatureTeam<Cell_CreatureThum>(SelectTeamType, ObjPrefab, DefenderBg, Vector3.zero, Vector3.zero, MaxTeamCount);

        // Cells start at x -200 and step 100, so five cells sit at -200, -100, 0, 100 and 200,
        // each scaled to 0.85.
        Vector3 SquadPos = new Vector3(-200.0f, 0.0f, 0.0f);
        Vector3 PlusPos = new Vector3(100.0f, 0.0f, 0.0f);
        for (int i = 0; i < CreatureList.Count; ++i)
        {
            // The delegate calls onClickSquad by name with this cell as its argument, so the
            // method name and its single parameter must stay as they are.
            EventDelegate SquadDelegate = new EventDelegate(this, "onClickSquad");
            SquadDelegate.parameters[0].obj = CreatureList[i];
            CreatureList[i].button.onClick.Add(SquadDelegate);
            CreatureList[i].cachedTransform.localPosition = SquadPos;
            CreatureList[i].cachedTransform.localScale = new Vector3(0.85f, 0.85f, 1.0f);
            SquadPos += PlusPos;
        }

        EventDelegate.Add(SwitchBtn.onClick, onClickSwitch);
        EventDelegate.Add(DefenderBtn.onClick, onClickDefender);
        EventDelegate.Add(TipBtn.onClick, onClickTip);

        // Target cells are children of the target panel, so that panel's children decide how many
        // targets can be shown.
        BattleTargets = BattleTargetTween.GetComponentsInChildren<Cell_RumbleBattleTarget>();
        for (int i = 0; i < BattleTargets.Length; ++i)
        {
            EventDelegate FightDelegate = new EventDelegate(this, "onClickFight");
            FightDelegate.parameters[0].value = BattleTargets[i];
            BattleTargets[i].BattleBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));
            BattleTargets[i].BattleBtn.onClick.Add(FightDelegate);
        }

        // Tab buttons and tab labels are collected separately and paired by index, with index i
        // standing for league i+1, so both lists must come out in the same child order.
        UIButton[] LeagueTabs = TabButtonsContainer.GetComponentsInChildren<UIButton>();
        LeagueTabButtonsList = new List<UIButton>();
        for(int i = 0; i<LeagueTabs.Length; i++)
        {
            LeagueTabButtonsList.Add(LeagueTabs[i]);
        }

        UILabel[] LeagueTabsLabels = TabButtonsContainer.GetComponentsInChildren<UILabel>();
        LeagueTabLabelList = new List<UILabel>();
        for(int i = 0; i <LeagueTabsLabels.Length; i++)
        {
            LeagueTabLabelList.Add(LeagueTabsLabels[i]);
        }
    }

    protected override void onNotUse()
    {
        base.onNotUse();
        
        // Also hides the squad popup this screen may have opened from the ranking list.
        PopupInstance<Popup_RumbleBattleSquad>.Hide();
    }

    protected override void ShowProcess()
    {
        // Marks this as the opening request so ResponseRumbleBattle calls ShowPopup once the data
        // has arrived.
        IsShowPopup = true;

        RequestRumbleBattle();
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("RumbleBattleTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);

        HideUI();
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
    }

    /// <summary>
    /// Refresh on return to this screen: redraws, then requests the active league again without
    /// reopening the popup.
    /// </summary>
    public override void SceneUpdate()
    {
        base.SceneUpdate();

        UIUpdate();
        IsShowPopup = false;
        RequestRumbleBattle();
    }

    //스쿼드 클릭
    protected override void onClickSquad(Cell_Creature obj)
    {
        // Empty squad slots have no creature and do nothing.
        if (obj.UserCreature == null)
            return;

        PopupInstance<Popup_CreatureBook>.Show().setPopup(obj.UserCreature, null, false);
    }

    #region 전투

    /// <summary>
    /// Uses the cached ranking of the active league when there is one and only refreshes the list.
    /// Otherwise it hides the targets and asks the server. On the first call ActivatedLeagueNo is
    /// still -1, and that value is what goes out as league_no.
    /// </summary>
    private void RequestRumbleBattle()
    {
        if (LeagueRankListDic.ContainsKey(ActivatedLeagueNo))
        {
            setRankList();
            return;
        }

        int LeagueNo = ActivatedLeagueNo;

        //가지고 있는 타겟 정보가 초기화되었으니 밀어둠.
        for (int i = 0; i < BattleTargets.Length; ++i)
            BattleTargets[i].cachedGameObject.SetActive(false);

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("league_no", LeagueNo.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_royal_rumble/royal_rumble_view.php", parameters, ResponseRumbleBattle, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
    }

    /// <summary>
    /// Reads the reward map, the top rankers and the targets, caches the ranking under the active
    /// league, then fills the own-rank row, the target cells and the daily count. An error field is
    /// read only at the end, after the rest of the data has been applied.
    /// </summary>
    private void ResponseRumbleBattle(SimpleJSON.JSONNode data)
    {
        SimpleJSON.JSONNode error = data["error"];
        bool IsSeasonEnd = false;

        //데이터 불러오기
        SimpleJSON.JSONNode RoyalRumbleJson = data["RoyalRumble"];
        SimpleJSON.JSONNode TopRankJson = RoyalRumbleJson["top_rank"];
        SimpleJSON.JSONNode TargetJson = RoyalRumbleJson["target"];
        SimpleJSON.JSONNode RewardJson = RoyalRumbleJson["reward"];

        // Maps a target user's number to that target's reward. A repeated number keeps the last
        // value, so pairs [7,100] then [7,150] leave 150 for user 7.
        Dictionary<int, int> Rewards = new Dictionary<int, int>();
        for (int i = 0; i < RewardJson.Count; ++i)
        {
            if (!Rewards.ContainsKey(RewardJson[i][0].AsInt))
                Rewards.Add(RewardJson[i][0].AsInt, RewardJson[i][1].AsInt);
            else
                Rewards[RewardJson[i][0].AsInt] = RewardJson[i][1].AsInt;
        }
        List<User> TopRankUserList = new List<User>();

        // Entries that are not JSON objects are skipped, so the list can be shorter than top_rank.
        for (int i = 0; i < TopRankJson.Count; ++i)
        {
            if (TopRankJson[i].AsObject != null)
            {
                User TopRanker = new User();
                TopRanker.setJsonData(TopRankJson[i]);
                TopRankUserList.Add(TopRanker);
            }
        }
        // First load only: select the player's own league tab. changeLeagueTab takes a zero-based
        // index, so league 3 passes 2, and ActivatedLeagueNo becomes 3 before the ranking is
        // cached below.
        if (ActivatedLeagueNo == -1)
        {
            changeLeagueTab(MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueNo - 1);
            RankEmblem.spriteName = "emblem_0" + MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueNo;
        }

        // The cache is filled only here, and setRankList's count callback reads from it, so the
        // list must be stored before setRankList runs.
        LeagueRankListDic.Add(ActivatedLeagueNo, TopRankUserList);
        setRankList();

        MyRankLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.Rank.ToString();
        // Share of players at or above the player's rank, with at most two decimals. Rank 7 of 300
        // users gives 7*100/300 = 2.333, shown as 2.33; rank 12 of 400 gives 3.
        MyRankPerLabel.text = string.Format("({0} {1}%)", SingleInstance<StringManager>.Instance.getString("RankTopRate"), (MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.Rank * 100.0f / MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.UserCount).ToString("0.##"));
        MyPointLabel.text = string.Format("{0}pt", MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.Point);
        
        // League 1 shows only the up line, league 5 only the down line, and every other league
        // shows both.
        if(MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueNo == 1)
        {
            MyRankDownIcon.gameObject.SetActive(false);
            MyRankDown.gameObject.SetActive(false);
            MyRankUp.gameObject.SetActive(true);
            MyRankUpIcon.gameObject.SetActive(true);
        }
        else if(MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueNo == 5)
        {
            MyRankDownIcon.gameObject.SetActive(true);
            MyRankDown.gameObject.SetActive(true);
            MyRankUp.gameObject.SetActive(false);
            MyRankUpIcon.gameObject.SetActive(false);
        }
        else
        {
            MyRankDownIcon.gameObject.SetActive(true);
            MyRankDown.gameObject.SetActive(true);
            MyRankUp.gameObject.SetActive(true);
            MyRankUpIcon.gameObject.SetActive(true);
        }
  
        // Both lines use the same Ranking format string, filled with the up count and the down
        // count.
        MyRankUp.text = string.Format(SingleInstance<StringManager>.Instance.getString("Ranking"), MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueUpCount);
        MyRankDown.text = string.Format(SingleInstance<StringManager>.Instance.getString("Ranking"), MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueDownCount);

        NGUIManager.WidgetsSort(MyRankObj, 5.0f, UIWidget.Pivot.Right);

        // After the row layout, the rank point label and the point label are each moved 10 units
        // to the right.
        Vector3 RankPointLabelPos = RankPointLabel.cachedTransform.localPosition;
        RankPointLabelPos.x += 10;
        RankPointLabel.cachedTransform.localPosition = RankPointLabelPos;

        Vector3 MyPointLabelPos = MyPointLabel.cachedTransform.localPosition;
        MyPointLabelPos.x += 10;
        MyPointLabel.cachedTransform.localPosition = MyPointLabelPos;

        // Each target cell is filled from the target at the same index; cells beyond the number of
        // targets are hidden.
        for (int i = 0; i < BattleTargets.Length; ++i)
        {
            //맞을 타겟이 있을 경우 플레이어 등록
            if (TargetJson.Count > i)
            {
                User BattleTarget = new User();
                BattleTarget.setJsonData(TargetJson[i]);

                BattleTargets[i].cachedGameObject.SetActive(true);
                BattleTargets[i].TargetUser = BattleTarget;
                int UserReward = 0;

                // A target with no reward entry gets 0.
                if (Rewards.ContainsKey(BattleTarget.No))
                    UserReward = Rewards[BattleTarget.No];

                BattleTargets[i].RewardCount = UserReward;
            }
            else
            {
                BattleTargets[i].cachedGameObject.SetActive(false);
            }

            // The stamina cost comes from the player's level and is the same for every cell. A
            // cost of 0 or less hides the price.
            RoyalRumble RumbleData = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData;
            int StaminaCost = RumbleData.RoyalRumbleStaminaData.Price(MonoSingleInstance<AccountManager>.Instance.Player.Level.Value);
            if (StaminaCost > 0)
            {
                BattleTargets[i].Stamina.cachedGameObject.SetActive(true);
                BattleTargets[i].Stamina.setPrice(StaminaCost, RumbleData.RoyalRumbleStaminaData.StaminaType);
            }
            else
            {
                BattleTargets[i].Stamina.cachedGameObject.SetActive(false);
            }

            NGUIManager.WidgetsSort(BattleTargets[i].BattleBtn.cachedGameObject, 10.0f, UIWidget.Pivot.Center);
        }

        //----------------------------- 일일 공격 횟수

        int RemainCount = Mathf.Max(0, MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.RemainCount);

        // Negative remaining counts are shown as 0, and 0 is drawn in red. With 0 of 5 the text is
        // [ff0000]0[-]/5, while 3 of 5 uses ffffff.
        Color tColor = Color.white;

        if (RemainCount == 0)
            tColor = Color.red;

        DailyCountLabel.text = string.Format("[{0}]{1}[-]/{2}", NGUIText.EncodeColor24(tColor), RemainCount, MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.MaxCount);
        NGUIManager.WidgetsSort(DailyCountObj, 5.0f, UIWidget.Pivot.Left);

        // Only season_end is acted on, by showing the new-season label. Any other error leaves the
        // label hidden.
        if (error != null)
        {
            switch (error.Value)
            {
                case "season_end":
                    IsSeasonEnd = true;
                    break;
            }
        }
        NewSeasonLabel.cachedGameObject.SetActive(IsSeasonEnd);

        // Opens the popup only for the request started by ShowProcess.
        if (IsShowPopup)
            ShowPopup();
    }

    private void onClickDefender()
    {
        PopupInstance<Popup_RumbleBattleDefender>.Show();
    }

    private void onClickTip()
    {
        PopupInstance<Popup_RumbleBattleTip>.Show();
    }

    /// <summary>
    /// Cell and user of the fight in progress. The user is kept separately because FocusCell is
    /// cleared at the end of ResponseFight, while BattleStart may run later from the price
    /// animation.
    /// </summary>
    private Cell_RumbleBattleTarget FocusCell;
    private User FightUser;
    /// <summary>
    /// A cash price above zero asks for confirmation first, with CallbackFight as the confirm
    /// action; any other cost goes straight to CallbackFight.
    /// </summary>
    void onClickFight(Cell_RumbleBattleTarget cell)
    {
        FocusCell = cell;

        if(FocusCell.Stamina._type == Item.ENUM_ITEM_BUY_TYPE.CASH && FocusCell.Stamina._price > 0.0f)
        {
            PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("RumbleBattleDailyEndMessage"), SingleInstance<StringManager>.Instance.getString("Confirm"), CallbackFight, FocusCell.Stamina._type, FocusCell.Stamina._price, 1);
        }
        else
        {
            CallbackFight();
        }
    }

    /// <summary>
    /// Stops if the player lacks the price or has fewer than MaxTeamCount defenders set. Otherwise
    /// it requests the fight against the cell's target user.
    /// </summary>
    void CallbackFight()
    {
        if (!MonoSingleInstance<AccountManager>.Instance.checkForResource(FocusCell.Stamina._type, FocusCell.Stamina._price, true))
            return;

        //스쿼드 검사
        if(MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER).Count < MaxTeamCount)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("RumbleBattleNeedDefender"));
            return;
        }

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("target_user_no", FocusCell.TargetUser.No.ToString());

        FightUser = FocusCell.TargetUser;
        SingleInstance<NetworkManager>.Instance.requestApi("game_royal_rumble/royal_rumble_fight.php", parameters, ResponseFight, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
    }

    /// <summary>
    /// On success a positive price first plays the price animation, which hands the data on to
    /// BattleStart; otherwise BattleStart runs at once. Only a season_end error shows a message.
    /// </summary>
    void ResponseFight(SimpleJSON.JSONNode data)
    {
        SimpleJSON.JSONNode Error = data["error"];
        if (Error == null)
        {
            if (FocusCell.Stamina._price > 0)
                PopupInstance<Popup_PriceAnimation>.Show().StartAnimation(FocusCell.BattleBtn.cachedTransform.position, data, BattleStart, new Popup_PriceAnimation.PriceData(FocusCell.Stamina._price, FocusCell.Stamina._type));
            else
                BattleStart(data);
        }
        else
        {
            switch(Error.Value)
            {
                case "season_end":
                    PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("RumbleBattleSeasonEndMessage"));
                    break;
            }
        }

        FocusCell = null;
    }

    void BattleStart(SimpleJSON.JSONNode data)
    {
        // Clears every league's cache so that, when the fight screen exits and calls
        // RequestRumbleBattle, the ranking is fetched again.
        LeagueRankListDic.Clear();

        Popup_RumbleBattleFight Fight = PopupInstance<Popup_RumbleBattleFight>.Show();
        Fight.TargetUser = FightUser;
        Fight.FightExitCallback = RequestRumbleBattle;
    }
    #endregion

    #region 스위치

    /// <summary>
    /// Two-stage swap. The visible panel tweens out, SwitchTweenCallback then tweens the other
    /// panel in, and SwitchTweenEnd flips ViewSwitch. The button stays disabled until then, so a
    /// second click cannot start a swap midway. SetOnFinished replaces the previous handlers, so
    /// each click sets them afresh for the current direction.
    /// </summary>
    void onClickSwitch()
    {
        SwitchBtn.isEnabled = false;
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Close", false, 1.0f);

        //돌림판 탭
        switch (ViewSwitch)
        {
            case ENUM_SWITCH_TYPE.BATTLE_RANK:      //배틀타겟(순위)
                BattleRankTween.SetOnFinished(SwitchTweenCallback);
                BattleTargetTween.SetOnFinished(SwitchTweenEnd);
                BattleRankTween.Play();
                break;
            case ENUM_SWITCH_TYPE.BATTLE_TARGET:                    //랭크보기(리스트)
                BattleTargetTween.SetOnFinished(SwitchTweenCallback);
                BattleRankTween.SetOnFinished(SwitchTweenEnd);
                BattleTargetTween.Play();
                break;
        }
    }

    /// <summary>
    /// Runs when the outgoing panel's tween finishes and starts the incoming panel's tween.
    /// </summary>
    void SwitchTweenCallback()
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open", false, 1.0f);

        switch (ViewSwitch)
        {
            case ENUM_SWITCH_TYPE.BATTLE_RANK:
                BattleTargetTween.Play();
                break;
            case ENUM_SWITCH_TYPE.BATTLE_TARGET:
                BattleRankTween.Play();
                break;
        }
    }

    /// <summary>
    /// Runs when the incoming panel arrives. Flipping ViewSwitch re-aims both tweens for the
    /// reverse move before the button is enabled again.
    /// </summary>
    void SwitchTweenEnd()
    {
        switch (ViewSwitch)
        {
            case ENUM_SWITCH_TYPE.BATTLE_RANK:
                ViewSwitch = ENUM_SWITCH_TYPE.BATTLE_TARGET;
                break;
            case ENUM_SWITCH_TYPE.BATTLE_TARGET:
                ViewSwitch = ENUM_SWITCH_TYPE.BATTLE_RANK;
                break;
        }

        SwitchBtn.isEnabled = true;
    }
    #endregion

    #region 내 패 보기
    /// <summary>
    /// Row count for the scroll, read from the active league's cached list, which must exist
    /// whenever the scroll asks.
    /// </summary>
    int getRankListCount()
    {
        return LeagueRankListDic[ActivatedLeagueNo].Count;
    }

    /// <summary>
    /// CellIndex picks a pooled cell, and index picks the ranking row it should show.
    /// </summary>
    void setRankListCell(int CellIndex, int index)
    {
        RumbleBattleRankCellList[CellIndex].TargetUser = LeagueRankListDic[ActivatedLeagueNo][index];
    }

    /// <summary>
    /// The scroll is built on first use only, and the squad-check handlers are attached to its
    /// pooled cells at that time. Later calls reuse the cells, return to the top and refresh every
    /// cell from the active league.
    /// </summary>
    void setRankList()
    {
        if (!RankScroll.IsInit)
        {
            GameObject Obj = Resources.Load("Prefabs/UI/Popup/Popup_RumbleBattle/Cell_RumbleBattleRank") as GameObject;
            RumbleBattleRankCellList = RankScroll.setUltimateScroll<Cell_RumbleBattleRank>(Obj, getRankListCount, setRankListCell);

            for (int i = 0; i < RumbleBattleRankCellList.Count; i++)
            {
                EventDelegate SquadCheckDelegate = new EventDelegate(this, "onClickRankUserSquad");
                SquadCheckDelegate.parameters[0].value = RumbleBattleRankCellList[i];
                RumbleBattleRankCellList[i].SquadCheckBtn.onClick.Add(SquadCheckDelegate);
            }
        }

        RankScroll.ResetPosition(0);
        RankScroll.CallNotiAllCell();
    }

    protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
    {
        // Formats with group separators: 12345 becomes 12,345, and 0 becomes an empty string.
        TeamBattlePoint.text = Point.ToString("#,#");
    }

    /// <summary>
    /// Fetches the user's squad at click time instead of using the data from the ranking list.
    /// </summary>
    void onClickRankUserSquad(Cell_RumbleBattleRank cell)
    {
        FocusRankCell = cell;

        // 기존엔 미리 정보들을 다 가져왔었는데, 실시간 데이터가 최신화 안되고 있어서 이 방식으로 변경.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("target_user_no", cell.TargetUser.No.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_royal_rumble/royal_rumble_target_squad.php", parameters, ResponseRankUserSquad, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
    }

    /// <summary>
    /// With data, the cached user's squad is replaced; with null, the old squad is shown. The
    /// button's world position is turned into the UI camera's local space to place the popup beside
    /// it.
    /// </summary>
    void ResponseRankUserSquad(SimpleJSON.JSONNode data)
    {
        if (data != null)
            FocusRankCell.TargetUser.setJsonData(data["target_user"]);

        Vector3 CheckpointPos = UICamera.mainCamera.transform.InverseTransformPoint(FocusRankCell.SquadCheckBtn.cachedTransform.position);

        Popup_RumbleBattleSquad Popup = PopupInstance<Popup_RumbleBattleSquad>.Show();
        Popup.UserSquadList = FocusRankCell.TargetUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);
        Popup.PopupPos = CheckpointPos;
    }

    #endregion

    #region 리그 탭
    public UISprite RankEmblem;
    public GameObject TabButtonsContainer;
    List<UIButton> LeagueTabButtonsList;
    List<UILabel> LeagueTabLabelList;
    /// <summary>
    /// Ranking per league number; cleared on exit and before each fight.
    /// </summary>
    Dictionary<int, List<User>> LeagueRankListDic;
    /// <summary>
    /// One-based league of the selected tab, or -1 before the first response.
    /// </summary>
    int ActivatedLeagueNo = -1;

    public UISprite MyRankUpIcon, MyRankDownIcon;
    public UILabel MyRankUp, MyRankDown;

    /// <summary>
    /// activated is a zero-based tab index. The new tab is turned on before the previous one is
    /// turned off, and the previous one is found from ActivatedLeagueNo - 1; that step is skipped
    /// while it is -1. Example: going from league 2 to index 3 turns tab index 3 on and tab index 1
    /// off, and ActivatedLeagueNo becomes 4.
    /// </summary>
    void changeLeagueTab(int activated)
    {
        LeagueTabButtonsList[activated].BtnSprite.spriteName = "tab_league_on";
        LeagueTabButtonsList[activated].normalSprite = "tab_league_on";
        LeagueTabButtonsList[activated].pressedSprite = "tab_league_off";
        LeagueTabLabelList[activated].trueTypeFont = Resources.Load<Font>("Font/NotoSans-Bold");
        LeagueTabLabelList[activated].depth = 14;

        if (ActivatedLeagueNo > 0 && ActivatedLeagueNo <= LeagueTabButtonsList.Count)
        {
            LeagueTabButtonsList[ActivatedLeagueNo-1].BtnSprite.spriteName = "tab_league_off";
            LeagueTabButtonsList[ActivatedLeagueNo-1].normalSprite = "tab_league_off";
            LeagueTabButtonsList[ActivatedLeagueNo-1].pressedSprite = "tab_league_off";
            LeagueTabLabelList[ActivatedLeagueNo-1].trueTypeFont = Resources.Load<Font>("Font/NotoSans-Regular");
            LeagueTabLabelList[ActivatedLeagueNo-1].depth = 13;
        }

        ActivatedLeagueNo = activated+1;
    }

    /// <summary>
    /// Clicking the tab already active does nothing. Any other tab switches and loads that league,
    /// from the cache if present.
    /// </summary>
    public void onClickLeagueTabButton(UIButton button)
    {
        int index = LeagueTabButtonsList.IndexOf(button);
        
        if (ActivatedLeagueNo == index + 1)
            return;

        changeLeagueTab(index);

        RequestRumbleBattle();
    }
    #endregion

    protected override void onClickExit()
    {
        base.onClickExit();
        // Resetting to -1 and clearing the cache makes the next opening start again from the
        // player's own league.
        ActivatedLeagueNo = -1;
        LeagueRankListDic.Clear();
    }

    protected override void onUse()
    {
        base.onUse();

        // Checks the league result one second after the screen comes into use.
        Invoke("ShowLeagueRankResult", 1.0f);
    }

    /// <summary>
    /// NONE shows nothing. Any other status opens the result popup, passing whether the status is
    /// UP. The popup is configured through Popup() before Show().
    /// </summary>
    void ShowLeagueRankResult()
    {
        var rumbleData = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData;
        RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS type = rumbleData.LeagueStatus;
        switch(type)
        {
            case RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS.NONE:
                break;

            default:
                {
                    var result = PopupInstance<Popup_RumbleBattleLeagueResult>.Popup();
                    result.SetValue(rumbleData.LeagueNo, type == RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS.UP);
                    PopupInstance<Popup_RumbleBattleLeagueResult>.Show();
                }
                break;
        }
    }
}
