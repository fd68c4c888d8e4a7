/*
 * Lets the player fill the arena draft team from creatures that are not in the arena seven-knight
 * team. onInit creates DraftMaxTeamCount team slots and routes each slot to the base onClickSquad.
 * UIUpdate refreshes the candidate scroll and count label, sorted by battle point, highest first.
 * Confirm only closes the popup, and no team count is checked here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 아레나 용병(드래프트) 선택 팝업 : 세븐 나이트에 없는 크리처 중에서 용병을 고른다
/// </summary>
public class Popup_ArenaDraft : Popup_SquadSetting<Popup_ArenaDraft>
{
	/// <summary>
	/// 아레나에 들어가려면 채워야 할 용병 수
	/// </summary>
	public static int DraftMaxTeamCount = 3;

	public GameObject DraftTeamBg;
	public UltimateScroll CreatureListScroll;
	public UILabel CreatureCountLabel;
	public UIButton ConfirmButton;

	static Popup_ArenaDraft()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaDraft";
	}

	protected override void onInit()
	{
		base.onInit();
		SelectTeamType = ENUM_TEAM_TYPE.ARENA_DRAFT;
		SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;

		GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
		// Uses the same slot layout as the battle popup, spread between x -116 and x 116.
		List<Cell_CreatureThum> TeamCells = InitCreatureTeam<Cell_CreatureThum>(SelectTeamType, CellPrefab, DraftTeamBg, new Vector3(-116f, 0f, 0f), new Vector3(116f, 0f, 0f), DraftMaxTeamCount);
		for (int i = 0; i < TeamCells.Count; i++)
		{
			EventDelegate ed = new EventDelegate();
			ed.Set(this, "onClickSquad");
			ed.parameters[0].obj = TeamCells[i];
			TeamCells[i].button.onClick.Add(ed);
		}

		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickExit");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		// Passing CreatureCountLabel lets SetTeamList show the count; the battle popup passes null
		// here instead.
		SetTeamList(CreatureListScroll, CreatureCountLabel, DraftCandidateList(), SelectSortType, SelectTeamType, true);
	}

	// 세븐 나이트에 들어가지 않은 크리처
	List<Ability> DraftCandidateList()
	{
		// Every creature in the bag is filtered again on each UIUpdate, so changes to the
		// seven-knight team show up the next time the view refreshes.
		return MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll(target => !target.IsParty(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT));
	}
}
