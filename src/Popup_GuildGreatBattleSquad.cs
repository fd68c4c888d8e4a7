/*
 * Runs a popup where the player picks a five-creature GUILD_NANTOO_DEFENDER squad from their bag
 * and submits it for the guild great battle. ShowProcess loads the guild defender list and the
 * request deadline from the server, then shows the popup. UIUpdate then builds the member scroll,
 * the bag scroll and the five squad slots from the player's current selection. Bag clicks fill the
 * slot flagged isFirst and slot clicks empty it. squadCreatureList tracks the edited squad, and
 * squadCreatureOriginalList keeps the selection loaded at open so that unsaved changes can be
 * detected, sent as exclusions, or undone on exit.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;

public class Popup_GuildGreatBattleSquad : PopupInstance<Popup_GuildGreatBattleSquad>
{
    #region Variable
    [SerializeField]
    private UIWidget containerSquad;
    [SerializeField]
    private UIWidget containerMembers;
    [SerializeField]
    private UltimateScroll ulScrollView1;   // 길드원 목록
    [SerializeField]
    private UltimateScroll ulScrollView2;   // 내 창고 목록
    [SerializeField]
    private UIButton squadButton;
    [SerializeField]
    private UIButton joinButton;
    [SerializeField]
    private UIButton backButton;
    [SerializeField]
    private UIButton tabButton1;
    [SerializeField]
    private UIButton tabButton2;

    [SerializeField]
    private UILabel creatureCountLabel;
    [SerializeField]
    private UIGrid mySquadUIGrid;
    [SerializeField]
    private UILabel battlePowerTitleLabel;
    [SerializeField]
    private UILabel battlePowerLabel;
    [SerializeField]
    private UILabel joinMemberLabel;
    [SerializeField]
    private UILabel restTimeLabel;

    private List<Cell_GuildGreatBattleBasic> membersCellList = null;
    private List<Cell_CreatureInfo> CreatureInfoCellList = null;
    /// <summary>
    /// The player's bag creature list, taken by reference in setBagItems; onClickTab passes it to
    /// UserBag.CreatureSort, and the bag scroll reads it by index.
    /// </summary>
    private List<Ability> bagCreatureList = null;
    private List<Cell_GuildGreatBattleSquad> squadCellList = null;
    /// <summary>
    /// Creatures chosen in this session, in the order they were added; onClickCreature caps it at
    /// squadCellList.Count, which is five.
    /// </summary>
    private List<Ability> squadCreatureList = null;
    /// <summary>
    /// Snapshot of the selection loaded by setMySquad. It is compared by checkDiffSquad, restored
    /// by onClickExit and used to build the exclude list in requestJoinBattle.
    /// </summary>
    private List<Ability> squadCreatureOriginalList;
    private List<User> guildMembersList = null;

    private UILabel regJoinButtonLabel;
    private TabList tabList;
    private ENUM_TAB_TYPE tabType = ENUM_TAB_TYPE.RARITY;
    private UISprite joinBtnSprite;

    /// <summary>
    /// Seconds left until guild_request_end_time, never negative; countRemainTime counts it down.
    /// </summary>
    private int remainSeconds = 0;

    /// <summary>
    /// Values are cast from the int returned by tabList.onClickEvent, so they must line up with the
    /// order the tabs are added in onInit.
    /// </summary>
    enum ENUM_TAB_TYPE
    {
        RARITY=0,
        LEVEL=1
    }
    #endregion

    #region UnityScript Method
    /// <summary>
    /// Static popup settings read by the PopupInstance base: touches are blocked, a background is
    /// shown, tapping that background does not close the popup, and the prefab is loaded from the
    /// given path.
    /// </summary>
    static Popup_GuildGreatBattleSquad()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Popup_GuildGreatBattleSquad";
    }

    protected override void onInit()
    {
        base.onInit();

        squadCreatureList = new List<Ability>();
        squadCreatureOriginalList = new List<Ability>();

        // squad button
        EventDelegate ed = new EventDelegate();
        // NGUI binds handlers by method name, so renaming onClickSquadButton or the other handlers
        // breaks these bindings without a compile error.
        ed.Set(this, "onClickSquadButton");
        squadButton.onClick.Add(ed);

        // join button
        ed = new EventDelegate();
        ed.Set(this, "onClickJoinButton");
        joinButton.onClick.Add(ed);

        // back button
        ed = new EventDelegate();
        ed.Set(this, "onClickBackButton");
        backButton.onClick.Add(ed);
        // The back button stays disabled until the squad view finishes sliding in
        // (onCompleteShowSquadView).
        backButton.isEnabled = false;

        regJoinButtonLabel = joinButton.GetComponentInChildren<UILabel>();

        // Tab List
        tabList = new TabList();
        tabList.AddTab(tabButton1);
        tabList.AddTab(tabButton2);
        // Selects the first tab at start, so tabType begins as whatever index tabButton1 yields.
        tabType = (ENUM_TAB_TYPE)tabList.onClickEvent(tabButton1);


        ed = new EventDelegate();
        ed.Set(this, "onClickTab");
        // Both tabs share onClickTab, and the bound button tells it which tab was pressed.
        ed.parameters[0].value = tabButton1;
        tabButton1.onClick.Add(ed);

        ed = new EventDelegate();
        ed.Set(this, "onClickTab");
        ed.parameters[0].value = tabButton2;
        tabButton2.onClick.Add(ed);

        joinBtnSprite = joinButton.GetComponent<UISprite>();

        squadCellList = new List<Cell_GuildGreatBattleSquad>();

        // Five slots. The join checks elsewhere compare squadCreatureList.Count with the literal
        // 5, so changing this count means changing those checks too.
        for (int loop = 0; loop < 5; ++loop)
        {
            GameObject cellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleSquad") as GameObject;
            GameObject cellObj = NGUITools.AddChild(mySquadUIGrid.cachedGameObject, cellPrefab);
            Cell_GuildGreatBattleSquad cell = cellObj.GetComponent<Cell_GuildGreatBattleSquad>();
            cell.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER;
            cell.IsLastCell = (loop == 4);
            cell.setSquad(null, true);
            cell.number = (loop + 1);


            ed = new EventDelegate();
            ed.Set(this, "onClickDelSquad");
            // Each slot's add button is bound to its own cell, so onClickDelSquad knows which slot
            // to empty.
            ed.parameters[0].value = cell;
            cell.addButton.onClick.Add(ed);
            squadCellList.Add(cell);
        }

        mySquadUIGrid.repositionNow = true;

        // isFirst marks the slot that the next creature picked in the bag will fill.
        squadCellList[0].isFirst = true;

        setBattlePower();
    }

    protected override void ShowProcess()
    {
        // On an already_guild_drop error, a message is shown whose OK leaves the guild scene. Any
        // other error shows nothing, and ShowPopup is not reached.
        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_request_list.php", null, (json) =>
        {
            if (json["error"] != null)
            {
                if (json["error"].Value.CompareTo("already_guild_drop") == 0)
                {
                    System.Action okCallback = SingleInstance<GuildManager>.Instance.ExitGuildScene;
                    var popup = PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_GuildDrop"), okCallback);
                }
            }
            else
            {
                setGuildGreatBattleData(json);

                string endTime = json["guild_request_end_time"];
                // ParseExact throws if the server string does not match this exact format.
                DateTime end = DateTime.ParseExact(endTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                DateTime now = SingleInstance<GameManager>.Instance.NowDate;
                TimeSpan resetSpan = end - now;
                // Example: end 12:00:00 and NowDate 11:58:30 give 90 seconds; a deadline already
                // passed gives 0.
                remainSeconds = resetSpan.TotalSeconds < 0 ? 0 : Convert.ToInt32(resetSpan.TotalSeconds);

                // Called only after the member list and timer are set, because UIUpdate reads
                // them.
                ShowPopup();
            }
        },
        Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
            Item.ENUM_ITEM_BUY_TYPE.GOLD,
            Item.ENUM_ITEM_BUY_TYPE.CASH,
            Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN);
        
        // initUI clears the slot visuals and isFirst flags first, so setMySquad can refill them
        // from the stored selection; setUIData comes after setMySquad, so the battle power
        // reflects the loaded squad.
        initUI();
        setGuildMembers();
        setBagItems();
        setMySquad();
        setUIData();
        HideUI();
    }

    /// <summary>
    /// Undoes unsaved slot assignments. Creatures added this session go back to position 0, and the
    /// originals get positions 1..n again. Example: original [A,B] and current [A,C] leave C at 0,
    /// A at 1 and B at 2.
    /// </summary>
    protected override void onClickExit()
    {
        base.onClickExit();

        for (int loop = 0; loop < squadCreatureList.Count; ++loop)
        {
            if (!squadCreatureOriginalList.Contains(squadCreatureList[loop]))
            {
                squadCreatureList[loop].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, 0);
            }
        }

        for (int loop = 0; loop < squadCreatureOriginalList.Count; ++loop)
        {
            squadCreatureOriginalList[loop].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, loop + 1);
        }
    }
    #endregion

    #region Method
    private void setGuildGreatBattleData(SimpleJSON.JSONNode json)
    {
        // If the response has no guild_defence_list, the previous member list is kept unchanged.
        SimpleJSON.JSONNode guildDefenceList = json["guild_defence_list"];
        if (guildDefenceList == null)
        {
            return;
        }

        if (guildMembersList == null)
        {
            guildMembersList = new List<User>();
        }
        else
        {
            guildMembersList.Clear();
        }

        for (int loop = 0; loop < guildDefenceList.Count; ++loop)
        {
            User user = new User();
            user.setJsonData(guildDefenceList[loop]);
            guildMembersList.Add(user);
        }
    }

    /// <summary>
    /// countTime is false when refreshing after a join, because a second countRemainTime coroutine
    /// would decrement remainSeconds twice per second.
    /// </summary>
    private void setUIData(bool countTime = true)
    {
        setBattlePower();
        joinMemberLabel.text = CommonNew.StrBuilder.AppendFormat("[FCFB75]{0}[-]/30", guildMembersList.Count).ToString();

        if (countTime)
        {
            StartCoroutine("countRemainTime");
        }
    }

    /// <summary>
    /// 남은 시간 출력
    /// </summary>
    private IEnumerator countRemainTime()
    {
        // Example: 3725 seconds shows as 01:02:05 (3725/3600 = 1, 3725/60 % 60 = 2, 3725 % 60 =
        // 5).
        restTimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0:00}:{1:00}:{2:00}", remainSeconds / 3600, (remainSeconds / 60) % 60, remainSeconds % 60).ToString();

        // If the deadline has already passed, the loop is skipped and the end message appears at
        // once.
        while (remainSeconds > 0)
        {
            yield return new WaitForSeconds(1);

            remainSeconds--;
            if (remainSeconds < 0)
            {
                remainSeconds = 0;
            }

            restTimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0:00}:{1:00}:{2:00}", remainSeconds / 3600, (remainSeconds / 60) % 60, remainSeconds % 60).ToString();
        }

        System.Action okCallback = () =>
        {
            // Closing through onClickExit also restores the original team positions.
            onClickExit();
        };

        var popup = PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleSquadJoinEnd"), okCallback);
    }

    private void initUI()
    {
        // reset
        Vector3 membersPos = containerMembers.cachedTransform.localPosition;
        // x = 400 is the visible spot and x = 1000 the hidden one, matching the ranges the slide
        // tweens use.
        membersPos.x = 400f;
        containerMembers.cachedTransform.localPosition = membersPos;

        Vector3 squadPos = containerSquad.cachedTransform.localPosition;
        squadPos.x = 1000f;
        containerSquad.cachedTransform.localPosition = squadPos;

        squadButton.isEnabled = true;

        // Slot visuals are cleared here, but squadCreatureList is not; setMySquad resets the
        // lists.
        setJoinButtonEnable(false);

        for (int loop = 0; loop < squadCellList.Count; ++loop)
        {
            squadCellList[loop].setSquad(null, true);
            squadCellList[loop].switchMode(false);
            squadCellList[loop].isFirst = false;
        }

        checkChain();
    }

    private void setJoinButtonEnable(bool enable)
    {
        if (enable)
        {
            joinButton.isEnabled = true;

            regJoinButtonLabel.color = new Color(1f, 0.9529412f, 0.7921569f);
            joinBtnSprite.color = Color.white;
        }
        else
        {
            joinButton.isEnabled = false;

            regJoinButtonLabel.color = new Color(166f / 255f, 166f / 255f, 166f / 255f);
            joinBtnSprite.color = Color.black;
        }
    }

    /// <summary>
    /// Sums Power over the edited squad and right-aligns the title next to the number.
    /// </summary>
    private void setBattlePower()
    {
        int battlePower = 0;

        for (int loop = 0; loop < squadCreatureList.Count; ++loop)
        {
            battlePower += squadCreatureList[loop].Power;
        }

        battlePowerLabel.text = battlePower.ToString("N0");

        Vector3 titlePos = battlePowerTitleLabel.cachedTransform.localPosition;
        // Example: a power label at x = 200 with width 80 puts the title at x = 110.
        titlePos.x = battlePowerLabel.cachedTransform.localPosition.x - battlePowerLabel.width - 10f;
        battlePowerTitleLabel.cachedTransform.localPosition = titlePos;
    }

    /// <summary>
    /// Returns true only if the current squad holds a creature missing from the snapshot. The same
    /// creatures in a different order, or removals alone, give false.
    /// </summary>
    private bool checkDiffSquad()
    {
        bool isDiff = false;
        for (int loop = 0; loop < squadCreatureList.Count; ++loop)
        {
            if (!squadCreatureOriginalList.Contains(squadCreatureList[loop]))
            {
                isDiff = true;
                break;
            }
        }

        return isDiff;
    }
    #endregion

    #region 이벤트 처리 관련 함수

    /// <summary>
    /// Empties one slot, returns its creature to position 0 and refreshes the bag without scrolling
    /// back to the top.
    /// </summary>
    void onClickDelSquad(Cell_GuildGreatBattleSquad cell)
    {
        squadCreatureList.Remove(cell.ability);
        cell.ability.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, 0);
        cell.setSquad(null, true);

        setBagItems(false);

        // Re-marks the lowest empty slot as isFirst and clears the flag on every later empty slot.
        // Example: with A to E filled, deleting slot 2 makes slot 2 the next fill target.
        bool isOpenCheck = false;
        for(int i = 0; i < squadCellList.Count; ++i)
        {
            if(squadCellList[i].Equip == false)
            {
                if (isOpenCheck == false)
                {
                    isOpenCheck = true;
                    if(squadCellList[i].isFirst == false)
                        squadCellList[i].isFirst = true;
                }
                else
                {
                    if(squadCellList[i].isFirst == true)
                        squadCellList[i].isFirst = false;
                }
            }
        }

        checkChain();
        // After a removal the squad holds fewer than five, so this turns the join button off.
        setJoinButtonEnable(squadCreatureList.Count == 5);
        setBattlePower();
        setBagItems(false);
    }

    void onClickTab(UIButton btn)
    {
        tabType = (ENUM_TAB_TYPE)tabList.onClickEvent(btn);
        switch (tabType)
        {
            case ENUM_TAB_TYPE.LEVEL:
                {
                    // Re-sorts the shared bag list; setBagItems then redraws it and scrolls back
                    // to the top.
                    UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.LEVEL_HIGH, bagCreatureList);
                    break;
                }
            case ENUM_TAB_TYPE.RARITY:
                {
                    UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH, bagCreatureList);
                    break;
                }
        }

        setBagItems();
    }

    /// <summary>
    /// Rebuilds both lists and the slots from the bag's stored GUILD_NANTOO_DEFENDER selection, in
    /// that selection's order.
    /// </summary>
    void setMySquad()
    {
        setJoinButtonEnable(false);
        squadCreatureList.Clear();
        squadCreatureOriginalList.Clear();

        List<Ability> selectList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);

        if(selectList==null || selectList.Count==0 )
        {
            // With nothing stored, the first slot becomes the fill target.
            squadCellList[0].isFirst = true;  
        }
        else
        {
            for (int loop = 0; loop < selectList.Count; ++loop)
            {
                squadCreatureList.Add(selectList[loop]);
                squadCreatureOriginalList.Add(selectList[loop]);
                squadCellList[loop].setSquad(selectList[loop], true);
            }

            // Both lists were just filled with the same creatures, so checkDiffSquad is false here
            // and join stays off.
            if (checkDiffSquad()) 
            {
                setJoinButtonEnable(squadCreatureList.Count == 5);
            }
            else
            {
                setJoinButtonEnable(false);
            }
        }        
        
        checkChain();
    }

    void setGuildMembers()
    {
        // The scroll and its cells are created once. Member cells have their buttons disabled, so
        // they only display data.
        if (!ulScrollView1.IsInit)
        {
            GameObject cellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleBasic") as GameObject;
            membersCellList = ulScrollView1.setUltimateScroll<Cell_GuildGreatBattleBasic>(cellPrefab, getItemMembersListCount, setItemMembersListCell);
            for (int loop = 0; loop < membersCellList.Count; ++loop)
            {
                membersCellList[loop].cellButton.isEnabled = false;
            }
        }

        ulScrollView1.ResetPosition(0);
        ulScrollView1.CallNotiAllCell();
    }

    int getItemMembersListCount()
    {
        return guildMembersList.Count;
    }

    void setItemMembersListCell(int CellIndex, int index)
    {
        // CellIndex picks the pooled cell, and index picks the member it shows.
        membersCellList[CellIndex].setData(guildMembersList[index],Cell_GuildGreatBattleBasic.ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.PANEL);       
    }

    void setBagItems(bool IsReposition=true)
    {
        // One-time setup: binds the scroll to the bag list sorted by rarity, shows count/max,
        // shrinks each cell to 0.9 and binds clicks. The count label is written only here.
        if (!ulScrollView2.IsInit)
        {
            bagCreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;
            UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH, bagCreatureList);

            creatureCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", bagCreatureList.Count, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax).ToString();

            GameObject cellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
            CreatureInfoCellList = ulScrollView2.setUltimateScroll<Cell_CreatureInfo>(cellPrefab, getItemSquadListCount, setItemSquadListCell);

            for (int loop = 0; loop < CreatureInfoCellList.Count; ++loop)
            {
                var cell = CreatureInfoCellList[loop];
                cell.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                EventDelegate ed = new EventDelegate();
                ed.Set(this, "onClickCreature");
                ed.parameters[0].value = cell;
                cell.button.onClick.Add(ed);
                cell.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER;
            }
        }

        // Callers refreshing after a slot change pass false to keep the scroll position.
        if (IsReposition)
        {
            ulScrollView2.ResetPosition(0);
        }              

        ulScrollView2.CallNotiAllCell();
    }

    int getItemSquadListCount()
    {
        // Guards the count callback in case the scroll asks before bagCreatureList is assigned.
        if (bagCreatureList != null)
        {
            return bagCreatureList.Count;
        }

        return 0;
    }

    void setItemSquadListCell(int CellIndex, int index)
    {
        if (bagCreatureList != null)
        {
            Cell_CreatureDefailtInfo cellRefineCreature = CreatureInfoCellList[CellIndex];

            cellRefineCreature.UserCreature = bagCreatureList[index];
        }
    }

    void onClickCreature(Cell_CreatureInfo cell)
    {
        // Ignores the click if the creature is already in the squad or all five slots are full.
        if (squadCreatureList.Contains(cell.UserCreature) || squadCreatureList.Count == squadCellList.Count)
        {
            return;
        }

        // Also rejects a creature whose mInfo.CharNo matches one already in the squad.
        for (int loop = 0; loop < squadCreatureList.Count; ++loop)
        {
            if (squadCreatureList[loop].mInfo.CharNo == cell.UserCreature.mInfo.CharNo)
            {
                return;
            }
        }

        // The isFirst slot takes the creature with team position loop + 1. The scan goes on until
        // the next empty slot, marks it isFirst and stops. Example: slots 0 and 1 filled and slot
        // 2 flagged puts the creature in slot 2 and flags slot 3.
        for (int loop = 0; loop < squadCellList.Count; ++loop)
        {
            if (squadCellList[loop].isFirst)
            {
                cell.UserCreature.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, loop + 1);
                cell.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER;
                squadCellList[loop].setSquad(cell.UserCreature, true);
                squadCellList[loop].isFirst = false;
                squadCreatureList.Add(cell.UserCreature);
            }
            else if (!squadCellList[loop].Equip)
            {
                squadCellList[loop].isFirst = true;
                break;
            }
        }

        checkChain();

        if (checkDiffSquad())//checkDiffSquad는 squadCreatureOriginalList와 squadCreatureList가 다른지 확인하는 함수
        {
            // Join turns on only when the squad differs from the snapshot and is full.
            setJoinButtonEnable(squadCreatureList.Count == 5);
        }
        else
        {
            setJoinButtonEnable(false);
        }

        setBattlePower();
    }

    /// <summary>
    /// Each slot recomputes its own chain display; this runs after every change to slot contents.
    /// </summary>
    void checkChain()
    {
        for (int loop = 0; loop < squadCellList.Count; ++loop)
        {
            squadCellList[loop].checkChain();
        }
    }

    /// <summary>
    /// A two-stage slide: members move from 400 to 1000 over 0.2s, then the squad moves from 1000
    /// to 400, then back is enabled. iTween.ValueTo calls onupdate by name with values from 0 to 1.
    /// </summary>
    void onClickSquadButton()
    {
        squadButton.isEnabled = false;

        Hashtable hash = new Hashtable();
        hash.Add("time", 0.2f);
        hash.Add("onupdatetarget", this.cachedGameObject);
        hash.Add("onupdate", "onUpdateHideMembersView");
        hash.Add("from", 0f);
        hash.Add("to", 1f);
        hash.Add("oncompletetarget", this.cachedGameObject);
        hash.Add("oncomplete", "onCompleteHideMembersView");

        iTween.ValueTo(this.cachedGameObject, hash);
    }

    void onUpdateHideMembersView(float value)
    {
        Vector3 vec3 = containerMembers.cachedTransform.localPosition;
        // Example: value 0.5 puts members at x = 700.
        vec3.x = 400f + 600f * value;
        containerMembers.cachedTransform.localPosition = vec3;
    }

    void onCompleteHideMembersView()
    {
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.2f);
        hash.Add("onupdatetarget", this.cachedGameObject);
        hash.Add("onupdate", "onUpdateShowSquadView");
        hash.Add("from", 0f);
        hash.Add("to", 1f);
        hash.Add("oncompletetarget", this.cachedGameObject);
        hash.Add("oncomplete", "onCompleteShowSquadView");

        iTween.ValueTo(this.cachedGameObject, hash);

        for (int loop = 0; loop < squadCellList.Count; ++loop)
        {
            // Slots switch to squad mode as the squad view starts sliding in.
            squadCellList[loop].switchMode(true);
        }
    }

    void onUpdateShowSquadView(float value)
    {
        Vector3 vec3 = containerSquad.cachedTransform.localPosition;
        vec3.x = 1000f - 600f * value;
        containerSquad.cachedTransform.localPosition = vec3;
    }

    void onCompleteShowSquadView()
    {
        backButton.isEnabled = true;
    }

    /// <summary>
    /// Reverse of onClickSquadButton: the squad slides from 400 to 1000, then members from 1000 to
    /// 400.
    /// </summary>
    void onClickBackButton()
    {
        backButton.isEnabled = false;

        Hashtable hash = new Hashtable();
        hash.Add("time", 0.2f);
        hash.Add("onupdatetarget", this.cachedGameObject);
        hash.Add("onupdate", "onUpdateHideSquadView");
        hash.Add("from", 0f);
        hash.Add("to", 1f);
        hash.Add("oncompletetarget", this.cachedGameObject);
        hash.Add("oncomplete", "onCompleteHideSquadView");

        iTween.ValueTo(this.cachedGameObject, hash);

        for (int loop = 0; loop < squadCellList.Count; ++loop)
        {
            squadCellList[loop].switchMode(false);
        }
    }

    void onUpdateHideSquadView(float value)
    {
        Vector3 vec3 = containerSquad.cachedTransform.localPosition;
        vec3.x = 400f + 600f * value;
        containerSquad.cachedTransform.localPosition = vec3;
    }

    void onCompleteHideSquadView()
    {
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.2f);
        hash.Add("onupdatetarget", this.cachedGameObject);
        hash.Add("onupdate", "onUpdateShowMembersView");
        hash.Add("from", 0f);
        hash.Add("to", 1f);
        hash.Add("oncompletetarget", this.cachedGameObject);
        hash.Add("oncomplete", "onCompleteShowMembersView");

        iTween.ValueTo(this.cachedGameObject, hash);
    }

    void onUpdateShowMembersView(float value)
    {
        Vector3 vec3 = containerMembers.cachedTransform.localPosition;
        vec3.x = 1000f - 600f * value;
        containerMembers.cachedTransform.localPosition = vec3;
    }

    /// <summary>
    /// Re-enables join after returning to the member view. Unlike checkDiffSquad, this compares
    /// CharTag slot by slot against the stored selection, so a reordered squad counts as different.
    /// It only ever enables the button.
    /// </summary>
    void onCompleteShowMembersView()
    {
        squadButton.isEnabled = true;
        if (squadCreatureList.Count == 5)
        {
            bool isDiff = false;
            List<Ability> checkList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
            if (checkList.Count > 0)
            {
                for (int loop = 0; loop < squadCreatureList.Count; ++loop)
                {
                    if (squadCreatureList[loop].CharTag != checkList[loop].CharTag)
                    {
                        isDiff = true;
                        break;
                    }
                }
            }
            else
                isDiff = true;

            if (isDiff)
            {
                setJoinButtonEnable(true);
            }
        }
    }

    /// <summary>
    /// The squad is sent only after the player confirms this dialog.
    /// </summary>
    void onClickJoinButton()
    {
        Popup_Confirm popup = PopupInstance<Popup_Confirm>.Show();
        popup.setMessage(SingleInstance<StringManager>.Instance.getString("GuildJoinGreatBattleReConfirm"));
        popup.setConfirmCallback(requestJoinBattle);
    }

    void requestJoinBattle()
    {
        List<string> equipList = new List<string>();
        List<string> unequipList = new List<string>();

        for (int loop = 0; loop < squadCellList.Count; ++loop)
        {
            // Lists every slot's CharTag in slot order; this reads ability on all five slots,
            // which the join button's five-creature rule provides.
            equipList.Add(squadCellList[loop].ability.CharTag.ToString());
        }

        // Example: original A,B,C,D,E and current A,B,F,D,E send creature_team A,B,F,D,E and
        // creature_team_exclude C.
        for (int loop = 0; loop < squadCreatureOriginalList.Count; ++loop)
        {
            if (!squadCreatureList.Contains(squadCreatureOriginalList[loop]))
            {
                unequipList.Add(squadCreatureOriginalList[loop].CharTag.ToString());
            }
        }

        SimpleJSON.JSONArray arrayJson = new SimpleJSON.JSONArray();
        SimpleJSON.JSONClass dataJson = new SimpleJSON.JSONClass();
        dataJson.Add("creature_team_type", ((int)ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER).ToString());
        dataJson.Add("creature_team", string.Join(",", equipList.ToArray()));
        dataJson.Add("creature_team_exclude", string.Join(",", unequipList.ToArray()));
        // The server expects a JSON array holding a single team object.
        arrayJson.Add(string.Empty, dataJson);

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("creature_team_json", arrayJson.ToString());

        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_insert.php", param, (obj) =>
        {
            if (obj["error"] != null)
            {
                // Only request_end and guild_closing get a message; other error values are
                // ignored.
                switch (obj["error"].Value)
                {
                    case "request_end":
                        PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleSquadJoinEnd"));
                        break;

                    case "guild_closing":
                        PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildClosedContent"));
                        break;
                }
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildJoinGreatBattle"));
                // On success the whole popup is rebuilt from the response. setUIData(false) avoids
                // starting a second countdown.
                setGuildGreatBattleData(obj);
                initUI();
                setGuildMembers();
                setBagItems();
                setMySquad();
                setUIData(false);
            }
        },
        Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }
    #endregion
}
