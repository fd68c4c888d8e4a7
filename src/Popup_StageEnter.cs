/*
 * Runs the stage-entry popup: it shows one stage's background, entry price, buffs, squad cells and
 * a difficulty rating, and sends the battle start request. Setting UserStage fills the popup;
 * UIUpdate refreshes it and may hand control to the auto-repeat popup. onClickStageEnter runs the
 * entry checks in order: team status, repeat goals, power limit, resources, then bag space. It
 * then posts to the battle API. responseStage plays the price animation, and BattleStart passes
 * the result to PlayGameManager. A background is pushed to UIBgManager when a stage is set and
 * popped again in onClickExit.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using System;
using System.Linq;

public class Popup_StageEnter : Popup_Battle<Popup_StageEnter>
{
    public UISprite BgSprite = null;
    public UILabel TeamBattlePoint = null;
    public GameObject TeamBattlePointParent = null;
    public UILabel StageLevelLabel = null;
    public UISprite StageLevelBgSprite = null;
    public UIButton StageRepeatBtn = null;
    public UILabel StageRepeatCountLabel = null;

    /// <summary>
    /// Sets the shared popup settings: no background, no exit by tapping the background, touches
    /// blocked while open, and the prefab path to load.
    /// </summary>
    static Popup_StageEnter()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_StageEnter/Popup_StageEnter";
    }

    #region VARIABLE
    /// <summary>
    /// Holds four multipliers read once from client data keys StageLevel1..StageLevel4. The list is
    /// static, so every instance shares it and UpdateStageLevel relies on their order.
    /// </summary>
    static private List<float> StageLevelList = null;
    #endregion

    #region PROPERTY
    /// <summary>
    /// Holds the last team power given to setBattlePointLabel, so the setter and onClickStageEnter
    /// can use it when no new point arrives.
    /// </summary>
    private int SaveTeamBattlePoint { get; set; }

    /// <summary>
    /// 아이템 선택 시 사용할 아이템 객체
    /// </summary>
    public Item FocusItem { get; set; }

    public UISprite BuffLockSprite = null;
    public UISprite PotionLockSprite = null;
    public UISprite RepeatLockSprite = null;
    private Stage _UserStage = null;

    /// <summary>
    /// Setting a non-null stage fills the whole popup. Setting null only clears the field, and the
    /// UI keeps showing the previous stage.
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
                IsBuffLock = true;
                MonoSingleInstance<AccountManager>.Instance.Player.SelectedLastStage = UserStage;

                // The atlas is found by stage map: map 3 loads the bundle object
                // "UI_StageEnter_3_Bg_Atlas" under the same name as asset and bundle.
                string AtlasName = CommonNew.StrBuilder.AppendFormat("UI_StageEnter_{0}_Bg_Atlas", UserStage.StageMap).ToString();

                BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(AtlasName, AtlasName);

                StageEnterPrice.setPrice(UserStage.StageStamina, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
                // Pushed with this popup as the key. onClickExit pops it with the same key, so
                // each stage assignment pushes one more background.
                MonoSingleInstance<UIBgManager>.Instance.PushBg(this, new UIBgManager.BackGround(BgSprite.atlas, BgSprite.spriteName));

                // The buff price level is max(MainNo - 2, 0) + MainNo + StageLevel. For example
                // MainNo 5 with level 1 gives 3 + 5 + 1 = 9, and MainNo 1 with level 1 gives 0 + 1
                // + 1 = 2.
                UpdateBuffPrice(((UserStage.MainNo - 2 > 0) ? UserStage.MainNo - 2 : 0) + UserStage.MainNo + UserStage.StageLevel);
                popupScript.AddGlobalNavi(CommonNew.StrBuilder.AppendFormat("{0}-{1}", UserStage.MainNo, UserStage.StageNo).ToString(),
                                               GlobalNavigation.ENUM_NAVI_TYPE.TEXT,
                                               true,
                                              Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);

                // Rates the new stage against the power already saved, because setBattlePointLabel
                // may not run again until the team changes.
                UpdateStageLevel(SaveTeamBattlePoint);

                if (Stage.IsChampionLevel(UserStage.StageLevel) == true)
                {
                    BuffLockSprite.cachedGameObject.SetActive(true);
                    PotionLockSprite.cachedGameObject.SetActive(true);
                    RepeatLockSprite.cachedGameObject.SetActive(true);
                    StageRepeatBtn.isEnabled = false;

                    // 챔피언레벨일 경우 버프버튼 숨기기
                    for (int Index = 0; Index < BuffCellList.Count; ++Index)
                    {
                        BuffCellList[Index].cachedGameObject.SetActive(false);
                    }
                }
                else
                {
                    // After the reset, buffs whose ItemNo is in BuyBuffList are clicked again.
                    // onClickStageEnter fills that list with the buffs of the last entry.
                    BuffReset();
                    for (int Index = 0; Index < BuffCellList.Count; ++Index)
                    {
                        // 마지막 전투에 사용했던 버프는 다시 사용중으로 변경
                        if (MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Contains(BuffCellList[Index].UserBuff.ItemNo) == true)
                        {
                            onClickBuff(BuffCellList[Index]);
                        }
                    }
                    BuffLockSprite.cachedGameObject.SetActive(false);
                    PotionLockSprite.cachedGameObject.SetActive(false);
                    RepeatLockSprite.cachedGameObject.SetActive(false);

                    StageRepeatBtn.isEnabled = true;
                    for (int Index = 0; Index < BuffCellList.Count; ++Index)
                    {
                        BuffCellList[Index].cachedGameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// These flags are set to false only in onInit, so once set they stay set for later entries
    /// from this instance.
    /// </summary>
    private bool IsIgnoreCreatureSlot { get; set; }
    private bool IsIgnoreEquipSlot { get; set; }
    #endregion

    #region CORE_FUNC

    protected override void onInit()
    {
        base.onInit();

        // Client data is parsed with the invariant culture, so "1.5" reads the same on any device
        // locale. A missing or malformed value makes float.Parse throw.
        if (StageLevelList == null)
        {
            StageLevelList = new List<float>();

            for (int Index = 0; Index < 4; ++Index)
            {
                string Levelkey = CommonNew.StrBuilder.AppendFormat("StageLevel{0}", Index + 1).ToString();
                float LevelData = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData(Levelkey), System.Globalization.CultureInfo.InvariantCulture);
                StageLevelList.Add(LevelData);
            }
        }

        GameObject CreatureCellObj = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureDetailInfo") as GameObject;

        // Each team background gets cells for TEAM1 through TEAM3, three per team, laid out from
        // (-177, -45) in steps of 178 on x.
        for (int TeamIndex = 0; TeamIndex < CreatureTeamBg.Length; ++TeamIndex)
        {
            for (int TeamType = (int)ENUM_TEAM_TYPE.TEAM1; TeamType <= (int)ENUM_TEAM_TYPE.TEAM3; ++TeamType)
            {
                List<Cell_CreatureDetailInfo> CellList = InitCreatureTeam<Cell_CreatureDetailInfo>((ENUM_TEAM_TYPE)TeamType, CreatureCellObj, CreatureTeamBg[TeamIndex],
                                                                                                    new Vector3(-177, -45, 0), new Vector3(178, 0, 0), 3);

                for (int Index = 0; Index < CellList.Count; ++Index)
                {
                    EventDelegate delegateClickCell = new EventDelegate();
                    delegateClickCell.Set(this, "onClickSquad");
                    // The cell itself is the delegate's first parameter, so onClickSquad learns
                    // which slot was tapped.
                    delegateClickCell.parameters[0].obj = CellList[Index];
                    CellList[Index].button.onClick.Add(delegateClickCell);
                }
            }
        }

        EventDelegate SingleClickEvent = new EventDelegate();
        SingleClickEvent.Set(this, "onClickStageRepeat");
        StageRepeatBtn.onClick.Add(SingleClickEvent);

        IsIgnoreCreatureSlot = false;
        IsIgnoreEquipSlot = false;

        // Potion buff cells are moved to y = 0 and keep their x.
        for (int BuffIndex = 0; BuffIndex < BuffCellList.Count; ++BuffIndex)
        {
            if (BuffCellList[BuffIndex].UserBuff.BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.POTION)
            {
                Vector3 pos = BuffCellList[BuffIndex].cachedTransform.localPosition;
                pos.y = 0;
                BuffCellList[BuffIndex].cachedTransform.localPosition = pos;
            }
        }
    }

    /// <summary>
    /// UserStage must already be set, because the preload loops below dereference it.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();

        updatePopup();
        HideUI();
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenario();
        SingleInstance<TutorialManager>.Instance.CheckTutorial();

        // When repeat data is present, the auto popup takes over and calls onClickStageEnter again
        // for each run.
        if (SingleInstance<PlayGameManager>.Instance.StageRepeatData != null)
        {
            Popup_StageEnterAuto.Show().StartAuto(onClickStageEnter);
        }

        // Preloads the asset bundles of every normal and minion creature of the stage ahead of the
        // battle.
        for (int Index = 0; Index < UserStage.NormalList.Count; ++Index)
        {
            SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(UserStage.NormalList[Index].mInfo.CharNo);
        }

        for(int Index = 0; Index < UserStage.MinionList.Count; ++Index)
        {
            SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(UserStage.MinionList[Index].mInfo.CharNo);
        }
    }

    protected override void onNotUse()
    {
        base.onNotUse();

        FocusItem = null;
    }

    /// <summary>
    /// Callback from the creature slot-full popup: it skips the creature bag check and retries
    /// entry. By the time it runs, onClickStageEnter has already cleared StageRepeatData, so the
    /// retry runs without repeat goals.
    /// </summary>
    private void IgnoreCreatureSlot()
    {
        IsIgnoreCreatureSlot = true;
        onClickStageEnter();
    }

    private void IgnoreEquipSlot()
    {
        IsIgnoreEquipSlot = true;
        onClickStageEnter();
    }

    void onClickStageRepeat()
    {
        // Repeat play needs StageData key 2 present with element [1] at least 1. It also needs a
        // history for this stage with all stars cleared. Otherwise the guide popup is shown
        // instead.
        if(MonoSingleInstance<AccountManager>.Instance.Player.StageData.ContainsKey(2) == false ||
           (MonoSingleInstance<AccountManager>.Instance.Player.StageData.ContainsKey(2) == true && MonoSingleInstance<AccountManager>.Instance.Player.StageData[2][1] < 1) ||
           UserStage.History == null || UserStage.History.IsAllStarClear == false)
        {
            Popup_StageRepeatGuide.Show();
            return;
        }

        Popup_StageRepeat.Show().setCallback(ResponseStageRepeat);
    }

    /// <summary>
    /// Stores the chosen repeat settings where onClickStageEnter and UIUpdate read them, then tries
    /// to enter at once.
    /// </summary>
    void ResponseStageRepeat(StageRepeat repeat)
    {
        SingleInstance<PlayGameManager>.Instance.StageRepeatData = repeat;
        onClickStageEnter();
    }

    protected override void onClickStageEnter()
    {
        if (CheckForTeamStatusWithMessage(false) == true)
        {
            // TotalCost is the gold price of all selected buffs. It is checked again later with a
            // message shown.
            float TotalCost = BuffAllPrice();
            bool IsAffordCheck = true;

            StageRepeat AutoData = SingleInstance<PlayGameManager>.Instance.StageRepeatData;
            string ErrorMessage = null;
            // Each repeat goal can clear IsAffordCheck and set an error message. When a goal
            // blocks entry, the message is shown only after the resource and bag checks pass.
            if(AutoData != null)
            {
                foreach(var Data in AutoData.TypeList)
                {
                    switch (Data.Key)
                    {
                        case StageRepeat.ENUM_REPEAT_GOAL_TYPE.BUFF_POTION_LEAK:
                            // When buff upkeep is off and the gold is short, every selected buff
                            // is clicked again to deselect it, so entry goes on without buffs.
                            if (Data.Value == false && MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, TotalCost, false) == false)
                            {
                                for (int Index = 0; Index < BuffCellList.Count; ++Index)
                                {
                                    MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Clear();

                                    if (BuffCellList[Index].IsSelect == true)
                                    {
                                        onClickBuff(BuffCellList[Index]);
                                    }
                                }
                            }
                            break;

                        case StageRepeat.ENUM_REPEAT_GOAL_TYPE.CREATURE_MAX_LEVEL:
                            if (Data.Value == true)
                            {
                                int MaxCount = 0;
                                List<Cell_CreatureRarity> UserCreatureList = JoinCreatureInfoList;
                                for (int Index = 0; Index < UserCreatureList.Count; ++Index)
                                {
                                    if (UserCreatureList[Index].UserCreature != null && UserCreatureList[Index].UserCreature.mLevel.NowLevel >= UserCreatureList[Index].UserCreature.CharMaxLevel)
                                    {
                                        MaxCount++;
                                    }
                                }

                                // Blocks when all joined creatures are at max level. With an empty
                                // list, MaxCount 0 equals Count 0, which also blocks.
                                if (MaxCount == UserCreatureList.Count)
                                {
                                    IsAffordCheck = false;
                                    ErrorMessage = SingleInstance<StringManager>.Instance.getString("StageRepeatMaxLevelComplete");
                                }
                            }
                            break;
                        case StageRepeat.ENUM_REPEAT_GOAL_TYPE.INVENTORY_FULL:
                            // When the goal is off, a full bag does not stop entry, because both
                            // slot checks are skipped.
                            if (Data.Value == false)
                            {
                                IsIgnoreCreatureSlot = true;
                                IsIgnoreEquipSlot = true;
                            }
                            break;
                        case StageRepeat.ENUM_REPEAT_GOAL_TYPE.STAGE_REPEAT_REWARD:
                            // UserStage.History is read without a null check here.
                            // onClickStageRepeat only opens repeat setup when History exists.
                            if (Data.Value == true && UserStage.History.IsRepeatReward == true)
                            {
                                IsAffordCheck = false;
                                ErrorMessage = SingleInstance<StringManager>.Instance.getString("StageRepeatRepeatRewardComplete");
                            }
                            break;
                        case StageRepeat.ENUM_REPEAT_GOAL_TYPE.STAGE_REPEAT_COUNT_MAX:
                            if(Data.Value == true && MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount >= SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount)
                            {
                                IsAffordCheck = false;
                                ErrorMessage = SingleInstance<StringManager>.Instance.getString("StageRepeatRepeatCountComplete");
                            }
                            break;
                    }
                }
            }

            if (UserStage != null)
            {
                // A StageLimitPower of 0 means no limit. Otherwise the team power must not exceed
                // the limit: with limit 5000, 5000 passes and 5001 shows the message.
                if (UserStage.StageLimitPower == 0 || SaveTeamBattlePoint <= UserStage.StageLimitPower)
                {
                    // Both checks pass true, so a shortage shows its own prompt and entry stops
                    // with no further message.
                    if (MonoSingleInstance<AccountManager>.Instance.checkForResource(StageEnterPrice._type, StageEnterPrice._price, true) == true &&
                        MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, TotalCost, true) == true)
                    {
                        // The creature bag is checked before the equip bag. Each full bag shows a
                        // popup whose callback sets the matching flag and enters again.
                        if (IsIgnoreCreatureSlot == false && MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax)
                        {
                            Popup_SlotFull.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.CREATURE, IgnoreCreatureSlot);
                        }
                        else if (IsIgnoreEquipSlot == false && MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipMax)
                        {
                            Popup_SlotFull.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.EQUIP, IgnoreEquipSlot);
                        }
                        else
                        {
                            if(IsAffordCheck == true)
                            {
                                // 스테이지 시작할 때 전차로 선택된 스테이지를 저장합니다.
                                SingleInstance<BattleStageManager>.Instance.BigStageNo = UserStage.MainNo;
                                SingleInstance<BattleStageManager>.Instance.SubStageNo = UserStage.StageNo;
                                SingleInstance<BattleStageManager>.Instance.BattleWaveNo = 1;

                                Dictionary<string, string> param = new Dictionary<string, string>();
                                param.Add("stage_main_no", SingleInstance<BattleStageManager>.Instance.BigStageNo.ToString());
                                param.Add("stage_sub_no", SingleInstance<BattleStageManager>.Instance.SubStageNo.ToString());
                                param.Add("stage_level", UserStage.StageLevel.ToString());
                                param.Add("creature_team_json", getTeamJsonArray(SelectTeamType).ToString());
                                param.Add("buff_list", BuffNoParam());
                                param.Add("stage_auto", (AutoData != null) ? "1" : "0");

                                // Records this entry's buffs so the next stage assignment can
                                // select them again.
                                MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Clear();
                                for (int Index = 0; Index < BuffList.Count; ++Index)
                                {
                                    MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Add(BuffList[Index].ItemNo);
                                }

                                SingleInstance<PlayGameManager>.Instance.TargetStage = UserStage;

                                //요정 포커스
                                if (FocusItem != null)
                                {
                                    SingleInstance<PlayGameManager>.Instance.userFocusItemNo = FocusItem.ItemNo;
                                }

                                // On success the method returns here. This skips the vibration and
                                // keeps StageRepeatData for the battle and the next auto run.
                                SingleInstance<NetworkManager>.Instance.requestApi("game_battle/battle_stage.php", param, responseStage, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
                                return;
                            }
                            else
                            {
                                if(string.IsNullOrEmpty(ErrorMessage) == false)
                                {    
                                    Popup_Message.Show().setMessage(ErrorMessage);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Popup_Message.Show().setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("StageEnterPowerLimit"), UserStage.StageLimitPower).ToString());
                }
            }
        }
        // Runs on every path that does not send the request. The repeat data is cleared, so a
        // blocked goal or failed check ends auto repeat.
        SingleInstance<SoundManager>.Instance.Vibrate();
        SingleInstance<PlayGameManager>.Instance.StageRepeatData = null;
    }

    private void responseStage(JSONNode data)
    {
        // Any "error" key is reported with the season-end message, whatever the error is.
        if (data["error"] == null)
        {
            // The animation shows one charge for the stage price, plus a second gold charge only
            // when buffs cost more than 0. With 300 gold of buffs, DataList holds two entries and
            // index 1 is the buff gold.
            int TotalCount = 1;
            float BuffPrice = BuffAllPrice();
            if (BuffPrice > 0)
            {
                TotalCount += 1;
            }

            Popup_PriceAnimation.PriceData[] DataList = new Popup_PriceAnimation.PriceData[TotalCount];
            for(int Index = 0; Index < TotalCount; ++Index)
            {
                switch(Index)
                {
                    case 0:
                        DataList[Index] = new Popup_PriceAnimation.PriceData(StageEnterPrice._price, StageEnterPrice._type);
                        break;
                    case 1:
                        DataList[Index] = new Popup_PriceAnimation.PriceData(BuffPrice, Item.ENUM_ITEM_BUY_TYPE.GOLD);
                        break;
                }
            }
            // The animation starts from the battle button and passes the server data on to
            // BattleStart.
            Popup_PriceAnimation.Show().StartAnimation(BattleStartBtn.cachedTransform.position, data, BattleStart, DataList);
        }
        else
        {
            Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("StageEnterChampionSeasonEnd"));
        }
    }

    private void BattleStart(JSONNode data)
    {
        // During the scenario tutorial both this popup and the stage info popup are hidden before
        // the game starts.
        if(SingleInstance<GameManager>.Instance.IsScenarioTutorialOn == true)
        {
            Popup_StageEnter.Hide();
            Popup_StageInfo.Hide();
        }
        MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = SelectTeamType;
        SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.ADVENTURE, data, BuffList, true, true);
        // Exiting pops the background pushed when the stage was set.
        onClickExit();
    }

    protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
    {
        // The "#,#" format groups thousands, so 12345 shows as "12,345". A point of 0 gives an
        // empty string.
        TeamBattlePoint.text = Point.ToString("#,#");
        NGUIManager.WidgetsSort(TeamBattlePointParent, 5f, UIWidget.Pivot.Right);
        // The point is saved before rating, so a later stage assignment reuses it.
        SaveTeamBattlePoint = Point;
        UpdateStageLevel(Point);
    }

    private void UpdateStageLevel(int Point)
    {
        if (UserStage != null)
        {
            // Level starts at 1 and goes up by one for each leading multiplier where
            // StageBattlePoint is above Point × multiplier. The loop stops at the first multiplier
            // that covers it, so the result is 1 to 5. With multipliers 1.2, 1.0, 0.8, 0.6, a
            // point of 1000 and a stage point of 900: 900 ≤ 1200 gives level 1. A stage point of
            // 1100 fails 1200 but passes 1000, giving level 2.
            int Level = 1;
            for (int Index = 0; Index < StageLevelList.Count; ++Index)
            {
                if (UserStage.StageBattlePoint <= Point * StageLevelList[Index]) { break; }
                Level++;
            }

            switch(Level)
            {
                case 1:
                    StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel1");
                    StageLevelLabel.color = new Color(0, (228.0f / 255.0f), 1);
                    StageLevelBgSprite.spriteName = "1";
                    break;
                case 2:
                    StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel2");
                    StageLevelLabel.color = new Color((145.0f / 255.0f), (1.0f), (56.0f / 255.0f));
                    StageLevelBgSprite.spriteName = "2";
                    break;
                case 3:
                    StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel3");
                    StageLevelLabel.color = new Color((1.0f), (234.0f / 255.0f), (56.0f / 255.0f));
                    StageLevelBgSprite.spriteName = "3";
                    break;
                case 4:
                    StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel4");
                    StageLevelLabel.color = new Color((1.0f), (121.0f / 255.0f), (48.0f / 255.0f));
                    StageLevelBgSprite.spriteName = "4";
                    break;
                case 5:
                    StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel5");
                    StageLevelLabel.color = new Color((1.0f), (56.0f / 255.0f), (56.0f / 255.0f));
                    StageLevelBgSprite.spriteName = "5";
                    break;
            }
        }
    }

    protected override void updatePopup()
    {
        base.updatePopup();
        // The count turns red only when it is above the maximum. Equal to the maximum still shows
        // white.
        Color LabelColor = MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount > SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount ? Color.red : Color.white;
        // Writes "(count/max)" with the count wrapped in an NGUI color tag, for example
        // "([ffffff]3[-]/10)".
        StageRepeatCountLabel.text = CommonNew.StrBuilder.AppendFormat("([{0}]{1}[-]/{2})", NGUIText.EncodeColor24(LabelColor), MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount, SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount).ToString();
    }

    #endregion

    #region EVENT_HANDLER

    protected override void onClickExit()
    {
        base.onClickExit();

        // Pops the background under this popup's key after the base exit runs.
        MonoSingleInstance<UIBgManager>.Instance.PopBg(this);
    }

    #endregion

}
