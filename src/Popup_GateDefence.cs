/*
 * Builds the gate defence entry screen: a three-cell PVE_1 team, the current gate against the
 * total, the weekly count, and that gate's reward items. Entering checks the team and the gold for
 * the selected buffs, then sends the team and the buff list to the server. On success, a gold-cost
 * animation plays when the buffs cost anything, and the battle starts afterwards. BattleStart
 * marks PVE_1 as the active team and resets its creatures to full HP before passing the server
 * data and BuffList to the game manager.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 관문 방어 입장 : 지금 관문과 보상, 팀, 버프를 보고 전투를 시작한다
/// </summary>
public class Popup_GateDefence : Popup_Battle<Popup_GateDefence>
{
	public GameObject TeamBg;
	public UILabel GateLabel;
	public UILabel WeekCountLabel;
	public UILabel BattlePointLabel;
	public UIGrid RewardGrid;

	/// <summary>
	/// Reward cells are pooled across refreshes. They are only ever added, and any extras are
	/// hidden.
	/// </summary>
	List<Cell_ItemDefaultInfo> RewardCellList;

	static Popup_GateDefence()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_GateDefence/Popup_GateDefence";
	}

	protected override void onInit()
	{
		base.onInit();
		RewardCellList = new List<Cell_ItemDefaultInfo>();

		GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
		// Creates the PVE_1 team cells from the thumbnail prefab under TeamBg. Each cell gets a
		// click that passes the cell itself to onClickSquad.
		List<Cell_CreatureThum> TeamCells = InitCreatureTeam<Cell_CreatureThum>(ENUM_TEAM_TYPE.PVE_1, CellPrefab, TeamBg, new Vector3(-136f, 15f, 0f), new Vector3(136f, 0f, 0f), 3);
		for (int i = 0; i < TeamCells.Count; i++)
		{
			TeamCells[i].ActiveButton(true);
			EventDelegate ed = new EventDelegate();
			ed.Set(this, "onClickSquad");
			ed.parameters[0].obj = TeamCells[i];
			TeamCells[i].button.onClick.Add(ed);
		}
		// Entry costs no stamina. The only cost is gold for buffs, which onClickStageEnter checks.
		StageEnterPrice.setPrice(0, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("GateDefenceTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
			Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
		UpdateGate();
		HideUI();
	}

	/// <summary>
	/// A scene refresh runs a full UIUpdate, so the navigation bar, gate labels and rewards are
	/// rebuilt each time.
	/// </summary>
	public override void SceneUpdate()
	{
		base.SceneUpdate();
		UIUpdate();
	}

	void UpdateGate()
	{
		User Player = MonoSingleInstance<AccountManager>.Instance.Player;
		int TotalCount = SingleInstance<ClientDataManager>.Instance.getGateDefenceTotalCount();
		// Example: a GateNo of 0 shows as 1, and with TotalCount 10 a GateNo of 12 shows as 10.
		// Max keeps the upper bound at 1 or more when the total is 0.
		int GateNo = Mathf.Clamp(Player.GateNo, 1, Mathf.Max(TotalCount, 1));
		GateLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", GateNo, TotalCount).ToString();
		WeekCountLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GateDefenceWeekCount"), Player.GateWeekCount).ToString();

		// Rewards are looked up with the clamped gate number, so they match the label above.
		List<Item> RewardList = new GateDefence(SingleInstance<ClientDataManager>.Instance.getGateDefenceData(GateNo)).RewardList;
		GameObject RewardPrefab = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		while (RewardCellList.Count < RewardList.Count)
			RewardCellList.Add(NGUITools.AddChild(RewardGrid.cachedGameObject, RewardPrefab).GetComponent<Cell_ItemDefaultInfo>());
		// Cells past the reward count are hidden but keep their old item.
		for (int i = 0; i < RewardCellList.Count; i++)
		{
			RewardCellList[i].cachedGameObject.SetActive(i < RewardList.Count);
			if (i < RewardList.Count)
				RewardCellList[i].UserObj = RewardList[i];
		}
		RewardGrid.Reposition();
	}

	protected override void onClickStageEnter()
	{
		// An unusable PVE_1 team shows an error message, and nothing is sent.
		if (!CheckForTeamStatus(ENUM_TEAM_TYPE.PVE_1, false))
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GateDefenceTeamError"));
			return;
		}
		// The gold for all selected buffs must be on hand before the request goes out.
		if (!MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, BuffAllPrice(), true))
			return;

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("creature_team_json", getTeamJsonArray(ENUM_TEAM_TYPE.PVE_1).ToString());
		param.Add("buff_list", BuffNoParam());
		SingleInstance<NetworkManager>.Instance.requestApi("game_battle_gate_defence/gate_defence_battle.php", param, responseGateDefence, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	void responseGateDefence(JSONNode data)
	{
		if (data["error"] != null)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GateDefenceEnterError"));
			return;
		}
		// The buff total is read again when the reply arrives. With no paid buffs, the battle
		// starts at once without the animation.
		float BuffPrice = BuffAllPrice();
		if (BuffPrice > 0)
			PopupInstance<Popup_PriceAnimation>.Show().StartAnimation(BattleStartBtn.cachedTransform.position, data, BattleStart, new Popup_PriceAnimation.PriceData(BuffPrice, Item.ENUM_ITEM_BUY_TYPE.GOLD));
		else
			BattleStart(data);
	}

	void BattleStart(JSONNode data)
	{
		// The active PVE team is set to PVE_1 before the battle is prepared.
		MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = ENUM_TEAM_TYPE.PVE_1;
		foreach (Ability creature in MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.PVE_1))
			creature.NowHpPercent = 100;   // 새 런 : 지난 런에서 쓰러진 크리처도 다시 싸운다
		SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.GATE_DEFENSE, data, BuffList, true, true);
	}

	protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
	{
		// Only the PVE_1 team's power is shown. Other team types are ignored.
		if (TeamType == ENUM_TEAM_TYPE.PVE_1)
			BattlePointLabel.text = Point.ToString("#,0");
	}
}
