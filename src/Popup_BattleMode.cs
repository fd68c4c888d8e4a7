/*
 * Lists battle modes in a recycled scroll and opens the matching popup when a cell is tapped. Each
 * UI update builds the cells on first use, rewinds and refreshes them, and adds a navigation bar
 * with a black market shortcut. It also raises Popup_Prevent, which stays up until the background
 * fade finishes and onFinishBgAlpha hides it.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_BattleMode : PopupInstance<Popup_BattleMode> {

	bool isReused = false;

	UltimateScroll BattleModeScroll = null;
	List<Cell_BattleMode> BattleModeCellList = null;

	#region Override
	/// <summary>
	/// Static settings read by the popup base: touch blocking on, no background, no exit on
	/// background tap, and the prefab's resource path.
	/// </summary>
	static Popup_BattleMode() {
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_BattleMode/Popup_BattleMode";
	}

	protected override void onInit () {
		base.onInit ();

		BattleModeScroll = GetComponentInChildren<UltimateScroll>();
		NewIcon.setNewListDelay("GiantBattlePopupNewIcon" , 10800);
	}

	protected override void onEnter ()
	{
		base.onEnter ();
		SingleInstance<TutorialManager>.Instance.CheckTutorial("" , TutorialManager.TutorialStartTrigger.Doing , true);
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();

		setBattleModeList();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("BattleModeTitle") , GlobalNavigation.ENUM_NAVI_TYPE.TEXT , true , new Item.ENUM_ITEM_BUY_TYPE[]{ Item.ENUM_ITEM_BUY_TYPE.GOLD , Item.ENUM_ITEM_BUY_TYPE.CASH  , Item.ENUM_ITEM_BUY_TYPE.STAMINA});
		popupScript.setNaviShopCallback(onClickBattleModeShop , SingleInstance<StringManager>.Instance.getString("BlackMarketTitle"));

		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_page_button" , false , 1);

		StartBgAnimation();
		setBackGround();

		PopupInstance<Popup_Prevent>.Show();
	}

	protected override void onFinishBgAlpha() {
		base.onFinishBgAlpha();
		PopupInstance<Popup_Prevent>.Hide();
	}

	#endregion

	#region Scroll
	/// <summary>
	/// Maps a recycled cell slot to the mode at the given list index; assigning Mode replays that
	/// cell's slide-in.
	/// </summary>
	void setBattleModeCell(int CellIndex , int index) {
		BattleModeCellList[CellIndex].Mode = (CommonMode)BattleMode.BattleModeList[index];
	}

	
	int getBattleModeCount() {
		return BattleMode.BattleModeList.Count;
	}
	
	
	void setBattleModeList() {
		
		// Cells and their click listeners are created only once, and later updates reuse them.
		if(BattleModeScroll.IsInit == false) {
			
			GameObject tempObj = Resources.Load("Prefabs/UI/Popup/Popup_BattleMode/Cell_battleMode") as GameObject;
			
			BattleModeCellList = BattleModeScroll.setUltimateScroll<Cell_BattleMode>(tempObj ,
			                                                                          getBattleModeCount ,
			                                                                          setBattleModeCell);
			
			for(int i = 0 ; i < BattleModeCellList.Count ; i ++) {
				Cell_BattleMode cell = BattleModeCellList[i] as Cell_BattleMode;
				EventDelegate OtherEvent = new EventDelegate();
				OtherEvent.Set (this , "onClickBattleMode");
				// The listener is bound to the cell object, not to a mode, so onClickBattleMode
				// reads whichever mode the cell holds at click time.
				OtherEvent.parameters[0].value = cell;
				cell.Button.onClick.Add(OtherEvent); 
			}
			
		}
		
		// Rewinds to the first position, then repopulates every visible cell from the mode list.
		BattleModeScroll.ResetPosition(0);

		BattleModeScroll.CallNotiAllCell();
	}
	#endregion


	#region Button Event
	/// <summary>
	/// GIANT and GATE_DEFENCE each open their own popup; any other mode type opens nothing.
	/// </summary>
	void onClickBattleMode(Cell_BattleMode cell) {
		
		switch(cell.UserBattleMode.ModeType) {


		case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT:
			PopupInstance<Popup_GiantBattle>.Show();
			break;
		case BattleMode.ENUM_BATTLE_MODE_TYPE.GATE_DEFENCE:
			PopupInstance<Popup_GateDefence>.Show();
			break;
		}

	}

	void onClickBattleModeShop() {

		PopupInstance<Popup_BlackMarket>.Show();
	}
	#endregion

}
