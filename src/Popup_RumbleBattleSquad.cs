/*
 * Shows a team of creatures in MaxTeamCount fixed cells. Assigning UserSquadList fills the cells
 * in order, and tapping a cell opens that creature's book page along with the whole list. onInit
 * builds the cells and sizes the background to the team count, and onStart centres the grid and
 * wires the cell clicks. UserSquadList can therefore be set only after onInit has created
 * CreatureCellList.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonNew;

public class Popup_RumbleBattleSquad : PopupInstance<Popup_RumbleBattleSquad>
{
	UISprite			BgSprite;

	static Popup_RumbleBattleSquad()
	{
		PopupInstance<Popup_RumbleBattleSquad>._IsPreventTouch = false;
		PopupInstance<Popup_RumbleBattleSquad>._IsBg = false;
		PopupInstance<Popup_RumbleBattleSquad>._IsBgExit = false;
		PopupInstance<Popup_RumbleBattleSquad>._PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleSquad";
	}

	public override Vector3 PopupPos
	{
		set
		{
			Vector3		NewLocation = value;
			// The given x is reduced by the exit button's local x, so the requested x lines up
			// with the exit button rather than the popup centre.
			NewLocation.x -= ExitBtn.cachedTransform.localPosition.x;

			base.PopupPos = NewLocation;
		}
	}

	List<Ability>	_UserSquadList = null;

	public	List<Ability> UserSquadList
	{
		get
		{
			return _UserSquadList;
		}
		set
		{
			_UserSquadList = value;

			// A list shorter than the cells leaves the remaining cells empty, a longer one shows
			// only its first MaxTeamCount entries, and null empties every cell.
			if(UserSquadList != null)
			{
				for(int i=0; i < CreatureCellList.Count; ++i)
				{
					if(UserSquadList.Count > i)
					{
						CreatureCellList[i].UserCreature = UserSquadList[i];
					} 
					else
					{
						CreatureCellList[i].UserCreature = null;
					}
				}
			}
			else
			{
				for(int i=0; i < CreatureCellList.Count; ++i)
				{
					CreatureCellList[i].UserCreature = null;
				}
			}
		}
	}

	List<Cell_CreatureThum>	CreatureCellList;

	public	UIGrid  CreatureGrid;
	public	UIButton	ExitBtn;

	protected override void onInit ()
	{
		base.onInit ();

		BgSprite = GetComponent<UISprite>();

		CreatureCellList = new List<Cell_CreatureThum> ();

		GameObject		resGameObject	= Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum")	as GameObject;
		
		int			PopupWidth = 120;

		for(int i = 0 ; i < Popup_RumbleBattle.MaxTeamCount ; ++i)
		{
			Cell_CreatureThum		Cell = NGUITools.AddChild (CreatureGrid.cachedGameObject, resGameObject).GetComponent<Cell_CreatureThum>();
			Cell.TeamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER;
			
			if(i == Popup_RumbleBattle.MaxTeamCount - 1)
			{
				Cell.IsLastCell = true;
			}

			CreatureCellList.Add(Cell);
		}


		EventDelegate		ExitDelegate = new EventDelegate(this, "onClickExit");
		
		ExitBtn.onClick.Add (ExitDelegate);

		// The width is 120 per cell plus 240: with 5 cells that is 840, which puts the exit button
		// at 420 - 20 - half its own width.
		BgSprite.width = PopupWidth * Popup_RumbleBattle.MaxTeamCount + 240;
		ExitBtn.cachedTransform.localPosition = new Vector3 (BgSprite.width/2 - 20 - ExitBtn.BtnSprite.width/2 , 0,0);
	}

	protected override void onStart ()
	{
		base.onStart ();

		CreatureGrid.Reposition ();
		// The grid's x is -width/2 + 20 + 60 per cell: with 5 cells, -420 + 20 + 300 = -100.
		CreatureGrid.cachedTransform.localPosition = new Vector3 (-BgSprite.width/2 + 20 +( 120 * Popup_RumbleBattle.MaxTeamCount)/2, CreatureGrid.cachedTransform.localPosition.y, 0);

		for(int i = 0 ; i < CreatureCellList.Count ; ++i)
		{
			CreatureCellList[i].ActiveButton(true);

			EventDelegate		onClickCellDelegate = new EventDelegate(this, "onClickCell");
			onClickCellDelegate.parameters[0].value = CreatureCellList[i];

			CreatureCellList[i].button.onClick.Add(onClickCellDelegate);
		}
	}

	void onClickCell (Cell_CreatureThum cell)
	{
		// Opens the book on the tapped cell's creature, even when the cell is empty, and passes
		// the full squad list.
		PopupInstance<Popup_CreatureBook>.Show ().setPopup (cell.UserCreature, UserSquadList, false);
	}
}
