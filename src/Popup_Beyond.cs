/*
 * Shows one slot per entry in the player's BeyondList, plus a creature list that slides up so a
 * max-level creature can be put into an empty slot. Tapping an empty slot opens the list and
 * tapping a creature fills the slot and closes it again. Tapping a filled slot whose creature is
 * at BEYOND team position 0 empties it. Each slot's status button sends a start, immediate-end or
 * end request for that slot; while tutorial 8 runs, it takes a separate scripted path. TargetCell
 * and RequestCreature carry the chosen slot and creature from the click to the server response,
 * and the BEYOND_DAY event value is passed to every slot whenever the slots are refreshed.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_Beyond : Popup_ScrollHorizonAnimation<Popup_Beyond>, UserEventInterface
{
    /// <summary>
    /// Direction of the last list tween; EnableCreatureList reads it when the tween ends, so the
    /// tutorial is checked only after an open.
    /// </summary>
    private enum ENUM_LIST_SWITCH_TYPE
    {
        OPEN,
        CLOSE
    }

    public GameObject BeyondObj;

    public UltimateScroll CreatureListScroll;

    public TweenPosition CreatureListTween;

    public GameObject CreatureListBgObj;

    public UILabel NullMessageLabel;

    /// <summary>
    /// Acts as a click gate: slot taps in onClickBeyond are ignored while this is false. It is set
    /// false when a list tween starts and back to true in EnableCreatureList; it starts true in
    /// onInit.
    /// </summary>
    private bool IsCreatureListAnimation;

    /// <summary>
    /// Slot being filled or sent to the server; set on click and cleared by the response handlers.
    /// onClickCreature dereferences it, so onClickBeyond must have set it before the list can be
    /// used.
    /// </summary>
    private Cell_Beyond TargetCell;

    private UserBag.ENUM_CREATURE_SORT_TYPE SortType;

    private List<Ability> CreatureList;

    private List<Cell_Beyond> BeyondList;

    /// <summary>
    /// Creature captured when a request is sent, so responseComplete can animate it even after the
    /// slot's data has changed.
    /// </summary>
    private Ability RequestCreature;

    private List<Cell_CreatureInfo> CreatureInfoCellList;

    private SortTab SortTabObj;

    /// <summary>
    /// Scripted tutorial step; starts at BEYOND_START in onInit and moves to BEYOND_END on the
    /// first status tap during tutorial 8.
    /// </summary>
    private Beyond.ENUM_BEYOND_TYPE TutorialBeyondType;

    private Popup_Beyond.ENUM_LIST_SWITCH_TYPE SwitchType;

    /// <summary>
    /// Value passed to every slot's setUserBeyond. It stays at the float default of 0 until
    /// CallEvent sets it to 1, or to the event's "value" field.
    /// </summary>
    private float BeyondEventValue;

    public override bool IsEnablePopup
    {
        get
        {
            // The popup can open only once content 8 is unlocked in the tutorial manager.
            return SingleInstance<TutorialManager>.Instance.IsAbleContent(8, true);
        }
    }

    /// <summary>
    /// Builds a new list on each read: creatures at Ability.MaxLevel that are not yet at max
    /// beyond, minus any creature already placed in a slot.
    /// </summary>
    public static List<Ability> BeyondCreatureList
    {
        get
        {
            List<Ability> list = null;
            // During tutorial 8 the tutorial's target creature is included whatever its level, so
            // the scripted step always has it to pick.
            if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(8))
            {
                int tutorialTargetNo = SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData["creature_no"].AsInt;
                list = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll((Ability target) => target.mInfo.CharNo == tutorialTargetNo || (!target.IsMaxBeyond && target.mLevel.NowLevel >= Ability.MaxLevel));
                Ability item = list.Find((Ability target) => target.mInfo.CharNo == tutorialTargetNo);
                // Remove then Insert(0) moves the tutorial target to the front, so it shows in the
                // first list cell.
                list.Remove(item);
                list.Insert(0, item);
            }
            else
            {
                list = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll((Ability target) => !target.IsMaxBeyond && target.mLevel.NowLevel >= Ability.MaxLevel);
            }
            // Takes out creatures already in a slot, so one creature cannot be put into two slots.
            for (int i = 0; i < MonoSingleInstance<AccountManager>.Instance.Player.BeyondList.Count; i++)
            {
                list.Remove(MonoSingleInstance<AccountManager>.Instance.Player.BeyondList[i].TargetCreature);
            }
            return list;
        }
    }

    /// <summary>
    /// Sets this popup type's shared settings once: touches are blocked, there is no background or
    /// tap-to-exit background, and the prefab is loaded from this path.
    /// </summary>
    static Popup_Beyond()
    {
        PopupInstance<Popup_Beyond>._IsPreventTouch = true;
        PopupInstance<Popup_Beyond>._IsBg = false;
        PopupInstance<Popup_Beyond>._IsBgExit = false;
        PopupInstance<Popup_Beyond>._PopupName = "Prefabs/UI/Popup/Popup_Beyond/Popup_Beyond";
    }

    protected override void onInit()
    {
        base.onInit();
        this.IsCreatureListAnimation = true;
        this.BeyondList = new List<Cell_Beyond>();
        GameObject original = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
        // The sort tab is placed as a child of the list background, so it moves with the list
        // tween.
        this.SortTabObj = NGUITools.AddChild(this.CreatureListBgObj, original).GetComponent<SortTab>();
        this.SortTabObj.cachedTransform.localPosition = new Vector3(614f, 160f, 0f);
        this.SortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
        GameObject gameObject = Resources.Load("Prefabs/UI/Popup/Popup_Beyond/Cell_Beyond") as GameObject;
        // Creates one slot per player beyond entry, 385 units apart starting at -385; three slots
        // sit at -385, 0 and 385.
        for (int i = 0; i < MonoSingleInstance<AccountManager>.Instance.Player.BeyondList.Count; i++)
        {
            Cell_Beyond component = NGUITools.AddChild(this.BeyondObj, gameObject).GetComponent<Cell_Beyond>();
            component.cachedTransform.localPosition = new Vector3(-385f + 385f * (float)i, 0f, 0f);
            // NGUI delegates are bound by method name, with the first parameter set to this cell,
            // so onClickBeyond and onClickBeyondStatus receive the tapped slot.
            EventDelegate eventDelegate = new EventDelegate();
            eventDelegate.Set(this, "onClickBeyond");
            eventDelegate.parameters[0].value = component;
            component.Button.onClick.Add(eventDelegate);
            EventDelegate eventDelegate2 = new EventDelegate();
            eventDelegate2.Set(this, "onClickBeyondStatus");
            eventDelegate2.parameters[0].value = component;
            component.BeyondButton.onClick.Add(eventDelegate2);
            this.BeyondList.Add(component);
        }
        object[] arg = new object[]
        {
            Ability.MaxLevel
        };
        // The empty-list message is formatted with Ability.MaxLevel, the level a creature needs
        // before it appears in the list.
        this.NullMessageLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("BeyondNullMessage"), arg).ToString();
        this.TutorialBeyondType = Beyond.ENUM_BEYOND_TYPE.BEYOND_START;
        this.SwitchType = Popup_Beyond.ENUM_LIST_SWITCH_TYPE.CLOSE;
    }

    /// <summary>
    /// Adds eight sort entries that all call onClickCreatureSort. onClickCreatureSort casts
    /// SelectedIndex straight to ENUM_CREATURE_SORT_TYPE, so this order must match that enum's
    /// values.
    /// </summary>
    protected override void onStart()
    {
        base.onStart();
        this.SortTabObj.AddSortData(new SortTab.SortData[]
        {
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortBPHigh"), new Action(this.onClickCreatureSort)),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortBPLow"), new Action(this.onClickCreatureSort)),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityHigh"), new Action(this.onClickCreatureSort)),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityLow"), new Action(this.onClickCreatureSort)),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortLevelHigh"), new Action(this.onClickCreatureSort)),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortLevelLow"), new Action(this.onClickCreatureSort)),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortGainHigh"), new Action(this.onClickCreatureSort)),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortGainLow"), new Action(this.onClickCreatureSort))
        });
    }

    /// <summary>
    /// Order matters here: the slots are bound first, so the creature list built next leaves out
    /// the creatures already placed. The slide-in then uses the same 385 spacing as the layout in
    /// onInit.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();
        this.SortTabObj.Hide();
        this.popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Beyond"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, false, new Item.ENUM_ITEM_BUY_TYPE[]
        {
            Item.ENUM_ITEM_BUY_TYPE.GOLD,
            Item.ENUM_ITEM_BUY_TYPE.CASH,
            Item.ENUM_ITEM_BUY_TYPE.BEYOND
        });
        this.UpdateBeyondList();
        this.setBackGround();
        this.onClickCreatureSort();
        base.StartAnimation<Cell_Beyond>(this.BeyondList, 385f);
    }

    /// <summary>
    /// Registers for BEYOND_DAY so CallEvent runs while the popup is in use; onNotUse removes the
    /// registration.
    /// </summary>
    protected override void onUse()
    {
        base.onUse();
        MonoSingleInstance<UserEventManager>.Instance.AddEventObj("BEYOND_DAY", this);
    }

    protected override void onNotUse()
    {
        base.onNotUse();
        UserEventManager.RemoveEventObj("BEYOND_DAY", this);
    }

    protected override void PlayPopupSound()
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_popup_in", false, 1f);
    }

    /// <summary>
    /// Runs the tutorial check only after the popup's move-in animation has ended.
    /// </summary>
    protected override void onFinishMoveEvent()
    {
        base.onFinishMoveEvent();
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
    }

    /// <summary>
    /// Count callback for UltimateScroll; it sizes the scroll from the current CreatureList.
    /// </summary>
    private int getCreatureCount()
    {
        return this.CreatureList.Count;
    }

    /// <summary>
    /// Fill callback for UltimateScroll: it binds a reused cell (CellIndex) to the data entry at
    /// index.
    /// </summary>
    private void setCreatureCell(int CellIndex, int index)
    {
        this.CreatureInfoCellList[CellIndex].UserCreature = this.CreatureList[index];
    }

    /// <summary>
    /// Rebuilds CreatureList from BeyondCreatureList on every call, so it follows the current slot
    /// contents.
    /// </summary>
    private void setCreatureList(bool IsReposition = true)
    {
        this.CreatureList = Popup_Beyond.BeyondCreatureList;
        this.NullMessageLabel.cachedGameObject.SetActive(this.CreatureList.Count == 0);
        // Scroll cells are created and wired only on the first call; later calls only refill them.
        if (!this.CreatureListScroll.IsInit)
        {
            GameObject original = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
            this.CreatureInfoCellList = this.CreatureListScroll.setUltimateScroll<Cell_CreatureInfo>(original, new UltimateScroll.OnListCount(this.getCreatureCount), new UltimateScroll.OnListNotification(this.setCreatureCell));
            for (int i = 0; i < this.CreatureInfoCellList.Count; i++)
            {
                Cell_CreatureInfo cell_CreatureInfo = this.CreatureInfoCellList[i];
                cell_CreatureInfo.TeamType = ENUM_TEAM_TYPE.BEYOND;
                cell_CreatureInfo.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                EventDelegate eventDelegate = new EventDelegate();
                eventDelegate.Set(this, "onClickCreature");
                // Each cell is bound as the delegate parameter, so onClickCreature knows which
                // creature was tapped.
                eventDelegate.parameters[0].value = cell_CreatureInfo;
                cell_CreatureInfo.button.onClick.Add(eventDelegate);
            }
        }
        // The new list is sorted by RARITY_HIGH before the cells are refreshed.
        UserBag.CreatureSort(ENUM_TEAM_TYPE.BEYOND, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH, this.CreatureList, false);
        // Callers that change a slot pass false so the scroll position stays put; a sort or a
        // completed request passes true and the scroll goes back to the top.
        if (IsReposition)
        {
            this.CreatureListScroll.ResetPosition(0);
        }
        this.CreatureListScroll.CallNotiAllCell();
    }

    /// <summary>
    /// Slot taps are ignored while the list tween runs. An empty slot becomes the target and opens
    /// the list. A filled slot is emptied only when its creature is at BEYOND team position 0;
    /// otherwise nothing changes but the icons.
    /// </summary>
    private void onClickBeyond(Cell_Beyond cell)
    {
        if (this.IsCreatureListAnimation)
        {
            if (cell.UserBeyond.TargetCreature == null)
            {
                SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_in", true, 1f);
                this.TargetCell = cell;
                // The list is rebuilt before it slides up so it matches the current slots.
                this.setCreatureList(false);
                this.SwitchCreatureListMove(true);
            }
            else if (cell.UserBeyond.TargetCreature != null && cell.UserBeyond.TargetCreature.getCreatureTeamPos(ENUM_TEAM_TYPE.BEYOND) == 0)
            {
                SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_out", true, 1f);
                cell.UserBeyond.TargetCreature = null;
                this.TargetCell = null;
                cell.setUserBeyond(cell.UserBeyond, this.BeyondEventValue);
                // Rebuilding after the slot is cleared puts the removed creature back into the
                // list.
                this.setCreatureList(false);
            }
            // Every slot's new icon is refreshed, since a change in one slot can affect the
            // others.
            for (int i = 0; i < this.BeyondList.Count; i++)
            {
                this.BeyondList[i].UpdateNewIcon();
            }
        }
    }

    /// <summary>
    /// Toggles the list based on its current y. At or below -572 it counts as closed and slides up
    /// to -250; otherwise it slides down to -572, each way over 0.3s. Without animation it snaps
    /// closed and SwitchType is not changed.
    /// </summary>
    private void SwitchCreatureListMove(bool IsAnimation = true)
    {
        this.SortTabObj.Hide();
        if (IsAnimation)
        {
            // Blocks slot taps until EnableCreatureList runs at the end of the tween.
            this.IsCreatureListAnimation = false;
            if (this.CreatureListTween.cachedTransform.localPosition.y <= -572f)
            {
                this.SwitchType = Popup_Beyond.ENUM_LIST_SWITCH_TYPE.OPEN;
                SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open", false, 1f);
                this.CreatureListTween.from = new Vector3(0f, -572f, 0f);
                this.CreatureListTween.to = new Vector3(0f, -250f, 0f);
                this.CreatureListTween.duration = 0.3f;
                this.CreatureListTween.delay = 0f;
                EventDelegate eventDelegate = new EventDelegate();
                eventDelegate.Set(this, "EnableCreatureList");
                this.CreatureListTween.SetOnFinished(eventDelegate);
                // ResetToBeginning is called before Play so the tween starts from the new from
                // value, not from where it last stopped.
                this.CreatureListTween.ResetToBeginning();
                this.CreatureListTween.Play();
            }
            else
            {
                this.SwitchType = Popup_Beyond.ENUM_LIST_SWITCH_TYPE.CLOSE;
                SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Close", false, 1f);
                this.CreatureListTween.from = new Vector3(0f, -250f, 0f);
                this.CreatureListTween.to = new Vector3(0f, -572f, 0f);
                this.CreatureListTween.duration = 0.3f;
                this.CreatureListTween.delay = 0f;
                EventDelegate eventDelegate2 = new EventDelegate();
                eventDelegate2.Set(this, "EnableCreatureList");
                this.CreatureListTween.SetOnFinished(eventDelegate2);
                this.CreatureListTween.ResetToBeginning();
                this.CreatureListTween.Play();
            }
        }
        else
        {
            this.CreatureListTween.cachedTransform.localPosition = new Vector3(0f, -572f, 0f);
        }
    }

    /// <summary>
    /// Called by the tween when it ends, in either direction.
    /// </summary>
    private void EnableCreatureList()
    {
        this.IsCreatureListAnimation = true;
        if (this.SwitchType == Popup_Beyond.ENUM_LIST_SWITCH_TYPE.OPEN)
        {
            SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
        }
    }

    /// <summary>
    /// Cells marked IsJoin cannot be picked. A pick fills TargetCell and refreshes it, then
    /// rebuilds the list so that creature drops out. SwitchCreatureListMove toggles, and the list
    /// is open here, so it slides down.
    /// </summary>
    private void onClickCreature(Cell_CreatureInfo cell)
    {
        if (cell.IsJoin)
        {
            return;
        }
        this.TargetCell.UserBeyond.TargetCreature = cell.UserCreature;
        this.TargetCell.setUserBeyond(this.TargetCell.UserBeyond, this.BeyondEventValue);
        this.setCreatureList(false);
        this.SwitchCreatureListMove(true);
        for (int i = 0; i < this.BeyondList.Count; i++)
        {
            this.BeyondList[i].UpdateNewIcon();
        }
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
    }

    /// <summary>
    /// SelectedIndex is used as the enum value directly; for example, index 0 is the first tab,
    /// "SortBPHigh", which is also the default SortType set in onInit.
    /// </summary>
    private void onClickCreatureSort()
    {
        this.SortType = (UserBag.ENUM_CREATURE_SORT_TYPE)this.SortTabObj.SelectedIndex;
        UserBag.CreatureSort(ENUM_TEAM_TYPE.BEYOND, this.SortType, this.CreatureList, false);
        this.setCreatureList(true);
    }

    /// <summary>
    /// Outside tutorial 8, the action depends on the slot's BeyondType. Inside it, a local two-step
    /// script runs instead of the normal requests.
    /// </summary>
    private void onClickBeyondStatus(Cell_Beyond cell)
    {
        if (!SingleInstance<TutorialManager>.Instance.IsRunningTutorial(8))
        {
            switch (cell.UserBeyond.BeyondType)
            {
                case Beyond.ENUM_BEYOND_TYPE.WAITING:
                    PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("BeyondStartError"));
                    break;
                case Beyond.ENUM_BEYOND_TYPE.BEYOND_START:
                    {
                        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_pay_money", true, 1f);
                        if (cell.UserBeyond.TargetCreature == null)
                        {
                            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("BeyondStartError"));
                        }
                        else
                        {
                            // Cost comes from the next beyond level's data: a creature at
                            // CharBeyond 2 is charged the price for level 3.
                            Beyond.BeyondInfoData beyondData = SingleInstance<ClientDataManager>.Instance.getBeyondData(cell.UserBeyond.TargetCreature.CharBeyond + 1);
                            if (MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.BEYOND, beyondData.BeyondPrice, true))
                            {
                                this.TargetCell = cell;
                                this.RequestCreature = cell.UserBeyond.TargetCreature;
                                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                                dictionary.Add("creature_no", cell.UserBeyond.TargetCreature.CharTag.ToString());
                                // The server position is 1-based: the slot at BeyondList index 0
                                // is sent as "1".
                                dictionary.Add("beyond_pos", (MonoSingleInstance<AccountManager>.Instance.Player.BeyondList.IndexOf(cell.UserBeyond) + 1).ToString());
                                SingleInstance<NetworkManager>.Instance.requestApi("game_beyond/beyond_start.php", dictionary, new Action<JSONNode>(this.responseBeyond), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
                            }
                        }
                    }
                    break;
                case Beyond.ENUM_BEYOND_TYPE.BEYOND_IMMEDIATE:
                    // Cash is checked before the confirm popup; requestImmediate runs only if the
                    // player confirms, and it reads the TargetCell set here.
                    if (MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.CASH, cell.CalculateImmediateCash(), true))
                    {
                        this.TargetCell = cell;
                        PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(cell.UserBeyond.TargetCreature.mInfo.CharName, Color.white, SingleInstance<StringManager>.Instance.getString("BeyondImmediateMessage"), SingleInstance<StringManager>.Instance.getString("Confirm"), new Action(this.requestImmediate), Item.ENUM_ITEM_BUY_TYPE.CASH, (float)cell.CalculateImmediateCash(), 1);
                    }
                    break;
                case Beyond.ENUM_BEYOND_TYPE.BEYOND_END:
                    {
                        if (cell.UserBeyond.TargetCreature == null)
                        {
                            return;
                        }
                        this.TargetCell = cell;
                        this.RequestCreature = cell.UserBeyond.TargetCreature;
                        Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
                        dictionary2.Add("beyond_pos", (MonoSingleInstance<AccountManager>.Instance.Player.BeyondList.IndexOf(cell.UserBeyond) + 1).ToString());
                        SingleInstance<NetworkManager>.Instance.requestApi("game_beyond/beyond_end.php", dictionary2, new Action<JSONNode>(this.responseComplete), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
                    }
                    break;
            }
        }
        else
        {
            switch (this.TutorialBeyondType)
            {
                // First tutorial tap: the slot is switched to BEYOND_END on the client only, with
                // no request, and then the tutorial is advanced.
                case Beyond.ENUM_BEYOND_TYPE.BEYOND_START:
                    this.TutorialBeyondType = Beyond.ENUM_BEYOND_TYPE.BEYOND_END;
                    cell.UpdateStatus(Beyond.ENUM_BEYOND_TYPE.BEYOND_END);
                    base.StartCoroutine(this.TutorialRoutine());
                    break;
                case Beyond.ENUM_BEYOND_TYPE.BEYOND_END:
                    {
                        if (cell.UserBeyond.TargetCreature == null)
                        {
                            return;
                        }
                        this.TargetCell = cell;
                        this.RequestCreature = cell.UserBeyond.TargetCreature;
                        Dictionary<string, string> dictionary3 = new Dictionary<string, string>();
                        dictionary3.Add("creature_no", this.RequestCreature.CharTag.ToString());
                        // Second tutorial tap: the tutorial-end call sends the creature number
                        // instead of a slot position, and its response is handled by
                        // responseComplete.
                        SingleInstance<NetworkManager>.Instance.requestApi("game_beyond/beyond_tutorial_end.php", dictionary3, new Action<JSONNode>(this.responseComplete), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Blocks input with Popup_Prevent and waits one frame before the tutorial check, then removes
    /// the block.
    /// </summary>
    private IEnumerator TutorialRoutine()
    {
        PopupInstance<Popup_Prevent>.Show();
        yield return null;
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
        PopupInstance<Popup_Prevent>.Hide();
        yield break;
    }

    /// <summary>
    /// Snaps the list closed. Slots still at BEYOND_START that hold a creature only have a
    /// client-side pick, so they are emptied before the popup exits.
    /// </summary>
    protected override void onClickExit()
    {
        this.SwitchCreatureListMove(false);
        for (int i = 0; i < this.BeyondList.Count; i++)
        {
            if (this.BeyondList[i].UserBeyond.TargetCreature != null && this.BeyondList[i].UserBeyond.BeyondType == Beyond.ENUM_BEYOND_TYPE.BEYOND_START)
            {
                this.BeyondList[i].UserBeyond.TargetCreature = null;
                this.BeyondList[i].setUserBeyond(this.BeyondList[i].UserBeyond, this.BeyondEventValue);
            }
        }
        base.onClickExit();
    }

    /// <summary>
    /// The JSON payload is not read here; the slot is redrawn from its own UserBeyond and the
    /// target is released.
    /// </summary>
    private void responseBeyond(JSONNode data)
    {
        this.TargetCell.setUserBeyond(this.TargetCell.UserBeyond, this.BeyondEventValue);
        this.TargetCell = null;
    }

    /// <summary>
    /// Shared by the normal, immediate and tutorial end calls: it rebuilds and rescrolls the list,
    /// then plays the result on the slot using the creature captured before the request.
    /// </summary>
    private void responseComplete(JSONNode data)
    {
        this.setCreatureList(true);
        this.TargetCell.StartBeyondAnimation(this.RequestCreature);
        this.TargetCell = null;
    }

    private void requestImmediate()
    {
        this.RequestCreature = this.TargetCell.UserBeyond.TargetCreature;
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        // The slot position is worked out again from TargetCell at confirm time, as a 1-based
        // index.
        dictionary.Add("beyond_pos", (MonoSingleInstance<AccountManager>.Instance.Player.BeyondList.IndexOf(this.TargetCell.UserBeyond) + 1).ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_beyond/beyond_immediate_end.php", dictionary, new Action<JSONNode>(this.responseComplete), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
    }

    /// <summary>
    /// Binds slot i to player BeyondList[i]; this assumes the list still has as many entries as
    /// when onInit created the slots.
    /// </summary>
    private void UpdateBeyondList()
    {
        for (int i = 0; i < this.BeyondList.Count; i++)
        {
            this.BeyondList[i].setUserBeyond(MonoSingleInstance<AccountManager>.Instance.Player.BeyondList[i], this.BeyondEventValue);
        }
    }

    /// <summary>
    /// Runs only once content 8 is unlocked. The value resets to 1, and when the event is on (data
    /// true) it takes the BEYOND_DAY event's "value" field, for example 1.5. The slots are then
    /// redrawn with the new value.
    /// </summary>
    public void CallEvent(bool data)
    {
        if (SingleInstance<TutorialManager>.Instance.IsAbleContent(8, true))
        {
            this.BeyondEventValue = 1f;
            if (data)
            {
                UserEvent custom_event = new UserEvent(SingleInstance<ClientDataManager>.Instance.getEventData("BEYOND_DAY"));
                this.BeyondEventValue = custom_event.EventData["value"].AsFloat;
            }
            this.UpdateBeyondList();
        }
    }
}
