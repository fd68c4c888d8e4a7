/*
 * Shows a scrollable list of user battle modes and opens the Arena or Royal Rumble popup for the
 * tapped cell. onInit finds the child UltimateScroll once. Each UIUpdate fills the list, adds a
 * text navigation bar with gold, cash, stamina and medal displays, plays the page sound and starts
 * the background. The scroll pulls its row count and each row's mode from
 * UserBattleMode.UserBattleModeList through the two callbacks passed to setUltimateScroll.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 유저 전투 모드 (아레나, 로열 럼블) 선택 목록
/// </summary>
public class Popup_UserBattleMode : PopupInstance<Popup_UserBattleMode> {

	UltimateScroll UserBattleModeScroll = null;
	List<Cell_Mode> UserBattleModeCellList = null;

	#region Override
	static Popup_UserBattleMode() {
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_UserBattleMode/Popup_UserBattleMode";
	}

	protected override void onInit () {
		base.onInit ();

		UserBattleModeScroll = GetComponentInChildren<UltimateScroll>();
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();

		setUserBattleModeList();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("UserBattleModeTitle") , GlobalNavigation.ENUM_NAVI_TYPE.TEXT , true , new Item.ENUM_ITEM_BUY_TYPE[]{ Item.ENUM_ITEM_BUY_TYPE.GOLD , Item.ENUM_ITEM_BUY_TYPE.CASH  , Item.ENUM_ITEM_BUY_TYPE.STAMINA , Item.ENUM_ITEM_BUY_TYPE.MEDAL});

		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_page_button" , false , 1);

		StartBgAnimation();
		setBackGround();
	}
	#endregion

	#region Scroll
	/// <summary>
	/// CellIndex is the pooled cell slot and index the list entry it should now show, so one cell
	/// object displays different modes as the list scrolls.
	/// </summary>
	void setUserBattleModeCell(int CellIndex , int index) {
		UserBattleModeCellList[CellIndex].Mode = UserBattleMode.UserBattleModeList[index];
	}

	int getUserBattleModeCount() {
		return UserBattleMode.UserBattleModeList.Count;
	}

	void setUserBattleModeList() {

		// Cells and their click delegates are set up only while the scroll is not yet initialised,
		// so later updates reuse the same cells instead of creating and wiring them again.
		if(UserBattleModeScroll.IsInit == false) {

			GameObject tempObj = Resources.Load("Prefabs/UI/Popup/Popup_UserBattleMode/Cell_UserBattleMode") as GameObject;

			UserBattleModeCellList = UserBattleModeScroll.setUltimateScroll<Cell_Mode>(tempObj , getUserBattleModeCount , setUserBattleModeCell);

			for(int i = 0 ; i < UserBattleModeCellList.Count ; i ++) {
				EventDelegate OtherEvent = new EventDelegate();
				OtherEvent.Set (this , "onClickUserBattleMode");
				// The cell itself is bound as the handler argument, so a click reads whatever mode
				// the cell holds at that moment, not the mode it showed when wired.
				OtherEvent.parameters[0].value = UserBattleModeCellList[i];
				UserBattleModeCellList[i].Button.onClick.Add(OtherEvent);
			}
		}

		UserBattleModeScroll.ResetPosition(0);

		UserBattleModeScroll.CallNotiAllCell();
	}
	#endregion

	#region Button Event
	void onClickUserBattleMode(Cell_Mode cell) {

		// Mode types other than ARENA and ROYAL_RUMBLE fall through and open nothing.
		switch(((UserBattleMode)cell.Mode).ModeType) {
		case UserBattleMode.ENUM_USER_BATTLE_MODE_TYPE.ARENA:
			PopupInstance<Popup_Arena>.Show();
			break;
		case UserBattleMode.ENUM_USER_BATTLE_MODE_TYPE.ROYAL_RUMBLE:
			PopupInstance<Popup_RumbleBattle>.Show();
			break;
		}
	}
	#endregion
}
