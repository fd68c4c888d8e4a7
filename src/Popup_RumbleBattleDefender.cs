/*
 * Lets the player pick the rumble defender team. A sortable scroll of all owned creatures sits
 * beside a five-slot squad row, and the team's battle point total is shown. onInit builds the sort
 * tab, the squad row and the pick button; onStart fills the sort options; each UIUpdate hides the
 * sort tab and rebuilds the list in the selected order.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_RumbleBattleDefender : Popup_SquadSetting<Popup_RumbleBattleDefender>
{
    private SortTab SortTabObj;

    public GameObject CreatureListBgObj;
    public UILabel TeamBattlePoint;
    public GameObject TeamBattlePointParent;
    public GameObject DraftBg;
    public UltimateScroll CreatureListScroll;

    public UIButton DefenderPickBtn;

    static Popup_RumbleBattleDefender()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;

        _PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleDefender";
    }

    protected override void onInit()
    {
        base.onInit();

        SelectTeamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER;
        SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;

        GameObject ObjPrefab = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
        SortTabObj = NGUITools.AddChild(CreatureListBgObj, ObjPrefab).GetComponent<SortTab>();
        // The sort tab is created under the creature list background at a fixed offset.
        SortTabObj.cachedTransform.localPosition = new Vector3(208, 285, 0);

        GameObject ObjCellPrefab = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
        // Five slots start at x -232 and step 116, so they sit at -232, -116, 0, 116 and 232, all
        // at y -50.
        List<Cell_CreatureThum> Squads = InitCreatureTeam<Cell_CreatureThum>(SelectTeamType, ObjCellPrefab, DraftBg,
            new Vector3(-232, -50, 0), new Vector3(116, 0, 0), 5);

        for (int i = 0; i < Squads.Count; ++i)
        {
            EventDelegate SquadDelegate = new EventDelegate(this, "onClickSquad");
            SquadDelegate.parameters[0].obj = Squads[i];
            Squads[i].button.onClick.Add(SquadDelegate);
            // The delegate calls onClickSquad by name with this slot as its argument, so that
            // method's name and parameter must stay matched.
            Squads[i].button.IsPlayButtonEffect = false;
        }

        // The pick button runs the same handler as closing the popup.
        EventDelegate.Add(DefenderPickBtn.onClick, onClickExit);
    }

    protected override void onStart()
    {
        base.onStart();

        DefenderPickBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));

        // Entry order must match UserBag.ENUM_CREATURE_SORT_TYPE, since onClickCreatureSortTab
        // casts the selected index straight to it; every entry uses the same handler.
        SortTabObj.AddSortData(new SortTab.SortData[]
        {
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortBPHigh"), onClickCreatureSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortBPLow"), onClickCreatureSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityHigh"), onClickCreatureSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityLow"), onClickCreatureSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortLevelHigh"), onClickCreatureSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortLevelLow"), onClickCreatureSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortGainHigh"), onClickCreatureSortTab),
            new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortGainLow"), onClickCreatureSortTab)
        });
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        SortTabObj.Hide();

        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("RumbleBattleTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);

        // Rebuilds the creature list with the current sort before hiding the UI.
        onClickCreatureSortTab();

        HideUI();
    }

    //생물체 리스트 정렬
    void onClickCreatureSortTab()
    {
        SelectSortType = (UserBag.ENUM_CREATURE_SORT_TYPE)SortTabObj.SelectedIndex;
        SetTeamList(CreatureListScroll, null, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList, SelectSortType, SelectTeamType, true);
    }

    protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
    {
        // Formats with group separators: 12345 becomes 12,345, and 0 becomes an empty string.
        TeamBattlePoint.text = Point.ToString("#,#");
        NGUIManager.WidgetsSort(TeamBattlePointParent, 5.0f, UIWidget.Pivot.Center);
    }
}
