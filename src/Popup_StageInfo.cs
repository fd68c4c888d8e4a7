/*
 * Drives a stage-information popup: picking a dungeon and difficulty tab chooses a stage, picking
 * a stage fills its boss, monster, minion, drop or champion-record cells, clear progress and
 * bonus, and the enter button opens the stage-entry popup. Setting UserDungeon chooses a stage
 * through UserStage, updates the level tabs and refreshes the recycled stage list, whose cells
 * call back into onClickStage. onInit must run before either setter, because it builds the tabs,
 * cell pools and tweens they use. Champion records arrive from a network request and are merged
 * into the player's per-dungeon record dictionary, which the UserStage setter reads.
 * StartMoveEvent plays the entry tweens, and when the list tween ends the scenario and tutorial
 * checks run and the touch-blocking popup is hidden.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_StageInfo : PopupInstance<Popup_StageInfo>
{
    UltimateScroll StageListScroll;
    public UISprite StageNameBg;

    /// <summary>
    /// When set, the exit button runs this and calls ShowUI instead of closing the popup through
    /// the base class.
    /// </summary>
    public Action ExitAnimationCallback;
    UILabel StageNameLabel;

    public GameObject DropBgObj;

    public GameObject BestRecordObj;
    public GameObject BestNoneRecordObj;

    public GameObject StageInfoBg;

    public UISprite StageListBg;
    public UISprite StageLevelLine;
    TweenPosition StageBgTween;
    TweenPosition StageListBgTween;

    public UIButton StageInBtn;

    public UISprite StageBonusBg;
    public UISprite StageBonusIcon;
    public UILabel StageBonusLabel;

    Cell_StageClearReward ClearReward;
    public UILabel ClearCountLabel;
    public UISprite ClearGaugeSprite;

    public UIGrid StageLevelTabGrid;
    TabList StageLevelTabs;

    public UIGrid StageMonsterGrid;
    public UIGrid StageMinionGrid;

    public Cell_StageMonster BossMonsterCell;
    /// <summary>
    /// Monster and minion cells are existing children of their grids, so the number of slots comes
    /// from the prefab, not from stage data.
    /// </summary>
    Cell_StageMonster[] MonsterCells;
    Cell_StageMonster[] MinionCells;

    public UIGrid StageDropGrid;

    public UIGrid BestRecordGrid;
    public UILabel BestRecordTimeLabel;
    public UILabel BestRecordNickLabel;

    List<Cell_StageDropItem> DropList;

    List<Cell_ItemDefaultInfo> BestRecordCreatureList;

    /// <summary>
    /// False from RequestChampionRank until the champion response arrives, then true again.
    /// </summary>
    public bool IsEnableShow;

    /// <summary>
    /// Pooled cells created by the scroll view; a cell is reused for different stages as the list
    /// scrolls.
    /// </summary>
    List<Cell_StageInfo> StageInfoCellList;
    List<Cell_StageLevel> StageLevelList;

    /// <summary>
    /// Class-wide popup settings and the prefab path are set once, before any instance is made.
    /// </summary>
    static Popup_StageInfo()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_StageInfo/Popup_StageInfo";
    }

    /// <summary>
    /// The last stage the player looked at, stored on the player object so it persists between
    /// openings; the UserStage setter writes it.
    /// </summary>
    Stage SelectedLastStage
    {
        get
        {
            return AccountManager.Instance.Player.SelectedLastStage;
        }
    }

    Dungeon _UserDungeon;
    /// <summary>
    /// Assigning a dungeon picks which stage to show, then updates the level tabs and the stage
    /// list; assigning null changes only the backing field. Reassigning the same dungeon, as
    /// onClickLevelTab does, reruns the whole selection.
    /// </summary>
    public Dungeon UserDungeon
    {
        get
        {
            return _UserDungeon;
        }
        set
        {
            _UserDungeon = value;
            if (UserDungeon != null)
            {
                // The line sprite suffix is the level plus one, so level 0 gives "scale_line_01".
                StageLevelLine.spriteName = CommonNew.StrBuilder.AppendFormat("scale_line_0{0}", UserDungeon.SelectLevel + 1).ToString();
                // The remembered stage is reused only if it exists, belongs to this dungeon and
                // the level did not change; otherwise the player's progress data decides.
                if (SelectedLastStage == null || UserDungeon.IsLevelChange || SelectedLastStage.MainNo != UserDungeon.DungeonNo)
                {
                    Dictionary<int, List<int>> StageData = AccountManager.Instance.Player.StageData;

                    if (StageData.ContainsKey(UserDungeon.DungeonNo))
                    {
                        List<int> LastProgStageList = StageData[UserDungeon.DungeonNo];
                        // Index 1 of the progress entry is compared with the selected level, and
                        // index 0 is used as a 1-based stage position. With entry {3, 1}: level 2
                        // shows the first stage, level 1 shows StageList[2], and level 0 shows the
                        // last stage.
                        if (UserDungeon.SelectLevel > LastProgStageList[1])
                        {
                            UserStage = UserDungeon.StageList[0];
                        }
                        else if (UserDungeon.SelectLevel == LastProgStageList[1])
                        {
                            UserStage = UserDungeon.StageList[LastProgStageList[0] - 1];
                        }
                        else
                        {
                            UserStage = UserDungeon.StageList[UserDungeon.StageList.Count - 1];
                        }
                    }
                    else
                    {
                        UserStage = UserDungeon.StageList[0];
                    }
                }
                else
                {
                    UserStage = SelectedLastStage;
                }

                // Tab index equals level, because onInit gives tab i the level i.
                for (int i = 0; i < StageLevelList.Count; i++)
                {
                    StageLevelList[i].IsOpen = Stage.IsStageLevelOpen(UserDungeon.DungeonNo, i);
                }
                // Repositioning scrolls to SelectedLastStage, which the UserStage assignment above
                // has just updated.
                setStageList();
            }
        }
    }

    /// <summary>
    /// Needs UserDungeon set, because its number is sent as the area parameter.
    /// </summary>
    public void RequestChampionRank()
    {
        IsEnableShow = false;
        Dictionary<string, string> DicParam = new Dictionary<string, string>();
        DicParam.Add("area_no", UserDungeon.DungeonNo.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_battle/battle_champion_list.php", DicParam, ResponseChampionList);
    }

    Stage _UserStage;
    /// <summary>
    /// Assigning a stage redraws every part of the info panel from it and records it as the
    /// player's last-selected stage. SceneUpdate reassigns the same stage to force this redraw.
    /// </summary>
    public Stage UserStage
    {
        get
        {
            return _UserStage;
        }
        set
        {
            _UserStage = value;

            if (UserStage != null)
            {
                string BgAtlasString = CommonNew.StrBuilder.AppendFormat("UI_StageEnter_{0}_Bg_Atlas", UserStage.StageMap).ToString();
                BgSprite.atlas = AssetBundleManager.Instance.getBundleObjectForGameObject<UIAtlas>(BgAtlasString, BgAtlasString);
                AccountManager.Instance.Player.SelectedLastStage = UserStage;
                BossMonsterCell.UserCreature = UserStage.Boss;

                // The monster, minion, drop and record cells are fixed pools: each slot with data
                // is shown and filled, the rest are hidden, and entries beyond the pool size are
                // not displayed.
                for (int i = 0; i < MonsterCells.Length; i++)
                {
                    if (UserStage.NormalList.Count > i)
                    {
                        MonsterCells[i].cachedGameObject.SetActive(true);
                        MonsterCells[i].UserCreature = UserStage.NormalList[i];
                    }
                    else
                    {
                        MonsterCells[i].cachedGameObject.SetActive(false);
                    }
                }

                for (int i = 0; i < MinionCells.Length; i++)
                {
                    if (UserStage.MinionList.Count > i)
                    {
                        MinionCells[i].cachedGameObject.SetActive(true);
                        MinionCells[i].UserCreature = UserStage.MinionList[i];
                    }
                    else
                    {
                        MinionCells[i].cachedGameObject.SetActive(false);
                    }
                }

                // Champion stages hide the drop panel and instead show either the best record or
                // the "no record" panel. Both start hidden, so if the dungeon has no dictionary
                // entry, neither is shown.
                bool isChampion = UserStage.IsChampion;

                DropBgObj.SetActive(!isChampion);
                BestRecordObj.SetActive(false);
                BestNoneRecordObj.SetActive(false);

                if (isChampion == true)
                {
                    if (AccountManager.Instance.Player.StageChampionBestRecordDic.ContainsKey(UserDungeon.DungeonNo) == true)
                    {
                        // A record is matched within the dungeon's list by main number and stage
                        // number.
                        StageChampion tempChampionRecord = AccountManager.Instance.Player.StageChampionBestRecordDic[UserDungeon.DungeonNo].Find(target => target.StageMainNo == UserStage.MainNo && target.StageSubNo == UserStage.StageNo);

                        if (tempChampionRecord != null)
                        {
                            BestRecordObj.SetActive(true);

                            BestRecordTimeLabel.text = tempChampionRecord.ClearTime;
                            BestRecordNickLabel.text = tempChampionRecord.RecordUser.NickName;
                            List<Ability> tempRecordUserCreatureList = tempChampionRecord.RecordUser.Bag.CreatureList;

                            // Only three creature cells exist, so a record team larger than three
                            // shows its first three.
                            for (int i = 0; i < BestRecordCreatureList.Count; i++)
                            {
                                if (tempRecordUserCreatureList.Count > i)
                                {
                                    BestRecordCreatureList[i].cachedGameObject.SetActive(true);
                                    BestRecordCreatureList[i].UserObj = tempRecordUserCreatureList[i];
                                }
                                else
                                {
                                    BestRecordCreatureList[i].cachedGameObject.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            BestNoneRecordObj.SetActive(true);
                        }
                        BestRecordGrid.Reposition();
                    }
                }
                else
                {
                    // Four drop cells are built in onInit.
                    for (int i = 0; i < DropList.Count; i++)
                    {
                        if (UserStage.StageDropList.Count > i)
                        {
                            DropList[i].cachedGameObject.SetActive(true);
                            DropList[i].UserObj = (CommonObj)UserStage.StageDropList[i];
                        }
                        else
                        {
                            DropList[i].cachedGameObject.SetActive(false);
                        }
                    }
                }

                int StageDoneCount = 0;

                if (UserStage.History != null)
                {
                    // Progress is capped at the required count, so a history of 7 clears against a
                    // requirement of 5 shows "5/5" and a full gauge; with no history it shows 0.
                    StageDoneCount = Mathf.Min(UserStage.History.StageClearCount, UserStage.StageClearCount);
                }

                ClearCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}: {1}/{2}", SingleInstance<StringManager>.Instance.getString("StageInfoClearCount"), StageDoneCount, UserStage.StageClearCount).ToString();
                ClearGaugeSprite.fillAmount = (float)StageDoneCount / (float)UserStage.StageClearCount;

                ClearReward.UserObj = UserStage.StageClearReward;
                // The reward cell is marked cleared only once progress reaches the required count.
                ClearReward.IsClear = StageDoneCount == UserStage.StageClearCount;

                // Only stages of type IN can be entered; onClickStageIn repeats the check.
                StageInBtn.isEnabled = UserStage.StageType == Stage.ENUM_STAGE_TYPE.IN;

                // The name reads as main number, stage number and name, for example "2-4 Name".
                StageNameLabel.text = CommonNew.StrBuilder.AppendFormat("{0}-{1} {2}", UserStage.MainNo, UserStage.StageNo, UserStage.StageName).ToString();
                NGUIManager.WidgetsSort(StageNameBg.cachedGameObject, 10f, UIWidget.Pivot.Center);

                // The bonus badge appears only when the stage has a bonus type and is of type IN.
                switch (UserStage.BonusType)
                {
                    case Stage.ENUM_STAGE_BONUS_TYPE.NONE:
                        {
                            StageBonusBg.cachedGameObject.SetActive(false);
                        }
                        break;
                    default:
                        {
                            if (UserStage.StageType == Stage.ENUM_STAGE_TYPE.IN)
                            {
                                StageBonusBg.cachedGameObject.SetActive(true);
                                StageBonusIcon.spriteName = Stage.BonusTypeString(UserStage.BonusType);
                                StageBonusLabel.text = Stage.BonusTypeText(UserStage.BonusType);
                                SingleInstance<GameManager>.Instance.setSpriteOriginSize(StageBonusIcon);
                            }
                            else
                            {
                                StageBonusBg.cachedGameObject.SetActive(false);
                            }
                        }
                        break;
                }
                // Sets the navigation title and the gold, cash and stamina displays; this runs on
                // every stage assignment.
                popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Adventure"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true
                    , Item.ENUM_ITEM_BUY_TYPE.GOLD
                    , Item.ENUM_ITEM_BUY_TYPE.CASH
                    , Item.ENUM_ITEM_BUY_TYPE.STAMINA);
            }
        }
    }

    /// <summary>
    /// Builds every reusable cell and event hook once. The setters, tweens and click handlers
    /// depend on these lists and references.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();
        StageLevelTabs = new TabList();

        DropList = new List<Cell_StageDropItem>();
        BestRecordCreatureList = new List<Cell_ItemDefaultInfo>();

        StageLevelList = new List<Cell_StageLevel>();

        StageBgTween = StageInfoBg.GetComponent<TweenPosition>();
        StageListBgTween = StageListBg.GetComponent<TweenPosition>();

        StageListScroll = StageListBg.GetComponentInChildren<UltimateScroll>();

        GameObject OriginObj;
        GameObject ThrObj;

        OriginObj = Resources.Load("Prefabs/UI/Popup/Popup_StageEnter/Cell_StageLevel") as GameObject;
        ThrObj = StageLevelTabGrid.cachedGameObject;

        // One tab per level, from 0 to StageMaxLevel. Each tab's delegate passes its own button,
        // so onClickLevelTab can map it back to an index.
        for (int i = 0; i < Dungeon.StageMaxLevel + 1; i++)
        {
            Cell_StageLevel StabTab = NGUITools.AddChild(ThrObj, OriginObj).GetComponent<Cell_StageLevel>();
            EventDelegate EventTemp = new EventDelegate();
            EventTemp.Set(this, "onClickLevelTab");
            EventTemp.parameters[0].value = StabTab.StageTabButton;
            StabTab.StageTabButton.onClick.Add(EventTemp);
            StageLevelTabs.AddTab(StabTab.StageTabButton);
            StabTab.StageLevel = i;
            StageLevelList.Add(StabTab);
        }
        StageLevelTabGrid.Reposition();

        MonsterCells = StageMonsterGrid.GetComponentsInChildren<Cell_StageMonster>();
        MinionCells = StageMinionGrid.GetComponentsInChildren<Cell_StageMonster>();

        OriginObj = Resources.Load("Prefabs/UI/Popup/Popup_StageInfo/Cell_StageClearReward") as GameObject;
        // The clear-reward cell is placed under the info background; onStart sets its fixed
        // position.
        ClearReward = NGUITools.AddChild(StageInfoBg, OriginObj).GetComponent<Cell_StageClearReward>();
        ClearReward.setItemInfo(true);
        ClearReward.ButtonActive(true);

        OriginObj = Resources.Load("Prefabs/UI/Popup/Popup_StageInfo/Cell_StageDropItem") as GameObject;
        ThrObj = StageDropGrid.cachedGameObject;

        for (int i = 0; i < 4; i++)
        {
            Cell_StageDropItem DropIcon = NGUITools.AddChild(ThrObj, OriginObj).GetComponent<Cell_StageDropItem>();
            DropIcon.IsEnableEquipType = true;
            DropList.Add(DropIcon);
            DropIcon.setItemInfo(true);
            DropIcon.ButtonActive(true);
        }
        StageDropGrid.Reposition();

        OriginObj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
        ThrObj = BestRecordGrid.cachedGameObject;
        // Clicking a record creature cell opens its creature book entry through
        // onClickRecordCreature.
        for (int i = 0; i < 3; i++)
        {
            Cell_ItemDefaultInfo Creature = NGUITools.AddChild(ThrObj, OriginObj).GetComponent<Cell_ItemDefaultInfo>();
            EventDelegate TempEventDelegate = new EventDelegate();
            TempEventDelegate.Set(this, "onClickRecordCreature");
            TempEventDelegate.parameters[0].value = Creature;
            Creature.Button.onClick.Add(TempEventDelegate);
            Creature.ButtonActive(true);
            BestRecordCreatureList.Add(Creature);
        }
        BestRecordGrid.Reposition();

        StageNameLabel = StageNameBg.GetComponentInChildren<UILabel>();

        EventDelegate Event1 = new EventDelegate();
        Event1.Set(this, "onClickStageIn");
        StageInBtn.onClick.Add(Event1);

        // All cells get the same depth offset of 20.
        BossMonsterCell.AddGradeDepth = 20;
        for (int i = 0; i < MonsterCells.Length; i++)
        {
            MonsterCells[i].AddGradeDepth = 20;
        }
        for (int i = 0; i < MinionCells.Length; i++)
        {
            MinionCells[i].AddGradeDepth = 20;
        }
        ClearReward.AddGradeDepth = 20;
        for (int i = 0; i < DropList.Count; i++)
        {
            DropList[i].AddGradeDepth = 20;
        }
        for (int i = 0; i < BestRecordCreatureList.Count; i++)
        {
            BestRecordCreatureList[i].AddGradeDepth = 20;
        }
        // When the list panel finishes sliding in, onFinishMoveEvent ends the entry sequence.
        StageListBgTween.SetOnFinished(onFinishMoveEvent);
    }

    protected override void onStart()
    {
        base.onStart();
        ClearReward.cachedTransform.localPosition = new Vector3(-23.0f, -108.0f, 0.0f);
        StageInBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_enter"));
    }

    /// <summary>
    /// The "stage_champion" node holds the season number at index 0 and a record array at index 1;
    /// each record carries its main number at [0] and stage number at [1]. The season is updated
    /// before the comparison, and if the player's season still differs afterwards, all stored
    /// records are cleared. Each received record then updates a matching stored record, or a new
    /// one is added.
    /// </summary>
    void ResponseChampionList(JSONNode data)
    {
        IsEnableShow = true;

        JSONNode ChampionJson = data["stage_champion"];
        JSONNode ChampionBestRecordJson = ChampionJson[1];
        int ChampionSeasonNo = ChampionJson[0].AsInt;

        AccountManager.Instance.Player.UpdateStageChampionSeason(ChampionSeasonNo);
        Dictionary<int, List<StageChampion>> StageChampionBestRecordDic = AccountManager.Instance.Player.StageChampionBestRecordDic;

        if (AccountManager.Instance.Player.StageChampionSeasonNo != ChampionSeasonNo)
        {
            StageChampionBestRecordDic.Clear();
        }

        int DungeonNo = UserDungeon.DungeonNo;

        if (StageChampionBestRecordDic.ContainsKey(DungeonNo) == false)
        {
            StageChampionBestRecordDic.Add(DungeonNo, new List<StageChampion>());
        }

        List<StageChampion> ChampionRecordList = StageChampionBestRecordDic[DungeonNo];

        for (int i = 0; i < ChampionBestRecordJson.Count; i++)
        {
            StageChampion ChampionRecordData = ChampionRecordList.Find(target => target.StageMainNo == ChampionBestRecordJson[i][0].AsInt && target.StageSubNo == ChampionBestRecordJson[i][1].AsInt);

            if (ChampionRecordData == null)
            {
                ChampionRecordData = new StageChampion();
                ChampionRecordList.Add(ChampionRecordData);
            }
            ChampionRecordData.UpdateRecord(ChampionBestRecordJson[i]);
        }
    }

    /// <summary>
    /// Redraws the list without moving the scroll, then reassigns the current stage so its panel is
    /// rebuilt from fresh data.
    /// </summary>
    public override void SceneUpdate()
    {
        base.SceneUpdate();

        setStageList(false);
        UserStage = UserStage;
    }

    /// <summary>
    /// Blocks touches with the prevent popup, rewinds both tweens and makes the background
    /// transparent. onFinishMoveEvent later hides the prevent popup.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();
        PopupInstance<Popup_Prevent>.Show();
        StageBgTween.ResetToBeginning();
        StageListBgTween.ResetToBeginning();
        BgSprite.alpha = 0.0f;
    }

    public UISprite BgSprite;

    /// <summary>
    /// Sets the background alpha to the given value.
    /// </summary>
    public void StartBgEvent(float value)
    {
        BgSprite.alpha = value;
    }

    /// <summary>
    /// Needs UserStage set. Clicking the tab for the stage's level reassigns UserDungeon, which
    /// reselects a stage and refreshes the list before the panels slide in.
    /// </summary>
    public void StartMoveEvent()
    {
        HideUI();
        onClickLevelTab(StageLevelTabs.Tabs[UserStage.StageLevel]);
        StageBgTween.Play();
        StageListBgTween.Play();
    }

    void onFinishMoveEvent()
    {
        ScenarioManager.Instance.CheckScenario();
        SingleInstance<TutorialManager>.Instance.CheckTutorial();
        PopupInstance<Popup_Prevent>.Hide();
    }

    /// <summary>
    /// The tab list returns the selected index. Storing it as SelectLevel and then reassigning
    /// UserDungeon reruns the dungeon setter for the new level.
    /// </summary>
    void onClickLevelTab(UIButton button)
    {
        int SeletTab = StageLevelTabs.onClickEvent(button);
        UserDungeon.SelectLevel = SeletTab;
        UserDungeon = UserDungeon;
    }

    /// <summary>
    /// Reselecting the shown stage does nothing. Otherwise the info panel replays its slide and
    /// every visible cell refreshes, so the highlight moves to the new stage.
    /// </summary>
    void onClickStage(Cell_StageInfo cell)
    {
        if (UserStage == cell.UserStage)
        {
            return;
        }
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_StageInfo", "stage_in");
        UserStage = cell.UserStage;
        StageBgTween.ResetToBeginning();
        StageBgTween.Play();
        StageListScroll.CallNotiAllCell();
    }

    /// <summary>
    /// Row-count callback for the scroll view; it returns 0 while no dungeon is set.
    /// </summary>
    int getStageListCount()
    {
        if (UserDungeon != null)
        {
            return UserDungeon.StageList.Count;
        }
        return 0;
    }

    /// <summary>
    /// CellIndex picks the pooled cell and index picks the stage it now shows; the cell is
    /// highlighted only if that stage is the current one.
    /// </summary>
    void setStageListCell(int CellIndex, int index)
    {
        Cell_StageInfo Cell = StageInfoCellList[CellIndex];
        Cell.UserStage = UserDungeon.StageList[index];
        if (UserStage == Cell.UserStage)
        {
            Cell.setSelectBg(true);
        }
        else
        {
            Cell.setSelectBg(false);
        }
    }

    /// <summary>
    /// The scroll view is set up only once, and each pooled cell's click is wired to onClickStage.
    /// When repositioning, SelectedLastStage must be set, because its 1-based stage number becomes
    /// a 0-based scroll index.
    /// </summary>
    void setStageList(bool IsReposition = true)
    {
        if (!StageListScroll.IsInit)
        {
            GameObject OriginalObj = Resources.Load("Prefabs/UI/Popup/Popup_StageEnter/Cell_StageInfo") as GameObject;
            StageInfoCellList = StageListScroll.setUltimateScroll<Cell_StageInfo>(OriginalObj, getStageListCount, setStageListCell);
            for (int i = 0; i < StageInfoCellList.Count; i++)
            {
                Cell_StageInfo tempButton = StageInfoCellList[i];
                EventDelegate TempEventDelegate = new EventDelegate();
                TempEventDelegate.Set(this, "onClickStage");
                TempEventDelegate.parameters[0].value = tempButton;
                tempButton.Button.onClick.Add(TempEventDelegate);
            }
        }
        if (IsReposition == true)
        {
            StageListScroll.ResetPosition(SelectedLastStage.StageNo - 1);
        }
        StageListScroll.CallNotiAllCell();
    }

    /// <summary>
    /// Non-IN stages show an error message. Stage 1-6 at level 0, during scenario 1 step 11, first
    /// asks for confirmation and enters through setShowStageEnter. Any other stage opens only if
    /// the scenario manager allows it; otherwise the click does nothing.
    /// </summary>
    void onClickStageIn()
    {
        if (UserStage.StageType != Stage.ENUM_STAGE_TYPE.IN)
        {
            var popup = PopupInstance<Popup_Message>.Show();
            popup.setMessage(SingleInstance<StringManager>.Instance.getString("StageInfoEnterError"));
            return;
        }

        bool IsEnterChampionScenarioStage = false;

        if (UserStage.MainNo == 1 && UserStage.StageNo == 6 && UserStage.StageLevel == 0)
        {
            IsEnterChampionScenarioStage = true;
        }

        if (IsEnterChampionScenarioStage == true && ScenarioManager.Instance.executeScenario.scenarioNo == 1 && ScenarioManager.Instance.executeScenario.scenarioStepNo == 11)
        {
            Popup_Confirm ConfirmPopup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
            ConfirmPopup.setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("SDM2"), SingleInstance<StringManager>.Instance.getString("Confirm"), setShowStageEnter);
        }
        else if (ScenarioManager.Instance.IsAbleScenarioStage(UserStage) == true)
        {
            PopupInstance<Popup_StageEnter>.Show().UserStage = UserStage;
        }
    }

    /// <summary>
    /// Confirm callback for the scenario case: it plays the scenario sound, then opens stage entry
    /// for the current stage.
    /// </summary>
    void setShowStageEnter()
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Scenario_Stage_1_6", "1_6_1", true, 1);
        PopupInstance<Popup_StageEnter>.Show().UserStage = UserStage;
    }

    protected override void onClickExit()
    {
        if (ExitAnimationCallback != null)
        {
            ExitAnimationCallback();
            ShowUI();
        }
        else
        {
            base.onClickExit();
        }
    }

    /// <summary>
    /// Cells whose object is not an Ability, such as empty slots, are ignored.
    /// </summary>
    void onClickRecordCreature(Cell_ItemDefaultInfo cell)
    {
        Ability UserAbility = cell.UserObj as Ability;
        if (UserAbility == null)
        {
            return;
        }
        PopupInstance<Popup_CreatureBook>.Show().setPopup(UserAbility);
    }
}
