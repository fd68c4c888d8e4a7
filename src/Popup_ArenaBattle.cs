/*
 * Prepares one arena round. setJsonData receives the entry response and shows the opponent from
 * its "pvp_target" node. UIUpdate lists the player's seven-knight and draft creatures as
 * candidates for a three-slot battle team. Each team cell click goes to the base class's
 * onClickSquad with that cell as its argument. The battle button rejects an empty team; otherwise
 * it sets BattleStart as the exit callback and closes the popup. BattleStart rebuilds the opponent
 * from the stored BattleData, so setJsonData must have run with non-null data before the battle
 * button is pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 아레나 대전 준비 : 상대를 보여주고, 세븐 나이트와 용병 중에서 이번 라운드에 나갈 크리처를 고른 뒤 전투를 시작한다
/// </summary>
public class Popup_ArenaBattle : Popup_SquadSetting<Popup_ArenaBattle>
{
	/// <summary>
	/// Number of battle team slots that onInit creates between x -116 and x 116 under BattleTeamBg.
	/// </summary>
	public static int BattleTeamCount = 3;

	public GameObject BattleTeamBg;
	public UltimateScroll CreatureListScroll;
	public UILabel TargetNameLabel;
	public UILabel TargetLevelLabel;
	public UILabel RoundLabel;
	public UIButton BattleBtn;

	/// <summary>
	/// Entry response kept by setJsonData and read a second time by BattleStart to build the
	/// opponent.
	/// </summary>
	JSONNode BattleData;

	static Popup_ArenaBattle()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaBattle";
	}

	protected override void onInit()
	{
		base.onInit();
		SelectTeamType = ENUM_TEAM_TYPE.ARENA_BATTLE;
		SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;

		GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
		// The returned cells are the team slots; each one gets its own delegate so onClickSquad
		// knows which slot was tapped.
		List<Cell_CreatureThum> TeamCells = InitCreatureTeam<Cell_CreatureThum>(SelectTeamType, CellPrefab, BattleTeamBg, new Vector3(-116f, 0f, 0f), new Vector3(116f, 0f, 0f), BattleTeamCount);
		for (int i = 0; i < TeamCells.Count; i++)
		{
			EventDelegate ed = new EventDelegate();
			ed.Set(this, "onClickSquad");
			ed.parameters[0].obj = TeamCells[i];
			TeamCells[i].button.onClick.Add(ed);
		}

		EventDelegate OnClickBattle = new EventDelegate();
		OnClickBattle.Set(this, "onClickBattle");
		BattleBtn.onClick.Add(OnClickBattle);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		UserBag Bag = MonoSingleInstance<AccountManager>.Instance.Player.Bag;
		// Candidates are the seven-knight team followed by the draft team, so the scroll shows
		// both groups as one sortable list.
		List<Ability> Candidates = new List<Ability>(Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT));
		Candidates.AddRange(Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_DRAFT));
		SetTeamList(CreatureListScroll, null, Candidates, SelectSortType, SelectTeamType, true);
		RoundLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ArenaRound"), MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaRound).ToString();
	}

	/// <summary>
	/// 입장 응답 (상대 유저 정보 pvp_target)
	/// </summary>
	public void setJsonData(JSONNode data)
	{
		BattleData = data;
		// A null response or a missing "pvp_target" leaves the name and level labels untouched,
		// but BattleData is still replaced.
		JSONNode Target = data != null ? data["pvp_target"] : null;
		if (Target != null)
		{
			User TargetUser = new User();
			TargetUser.setJsonData(Target);
			TargetNameLabel.text = TargetUser.NickName;
			TargetLevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv.{0}", TargetUser.Level.Value).ToString();
		}
	}

	void onClickBattle()
	{
		// Only the arena battle team is counted here; the seven-knight and draft teams do not
		// satisfy this check.
		if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(SelectTeamType).Count == 0)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("ArenaBattleTeamError"));
			return;
		}
		// 팀을 저장하고 팝업을 닫으며 전투 시작
		exitCallback = BattleStart;
		onClickExit();
	}

	void BattleStart()
	{
		User TargetUser = new User();
		// Reads "pvp_target" from the stored response again instead of keeping the User built in
		// setJsonData.
		TargetUser.setJsonData(BattleData["pvp_target"]);
		SingleInstance<PlayGameManager>.Instance.ReadyBattleDataForUser(BattleStageMode.ARENA_BATTLE, TargetUser, null);
	}
}
