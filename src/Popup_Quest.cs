/*
 * Shows the quest popup with three tabs for the NORMAL, REPEAT and WEEKLY quest lists held by
 * AccountManager, displayed through a recycling UltimateScroll of Cell_Quest cells. Each tab click
 * selects a list (or null when the type has no entry) and calls setQuestView. setQuestView builds
 * the scroll on first use, sorts the list and refreshes all cells. Claiming a reward posts quest
 * numbers as a JSON array to the quest completion API. responseQuestReward then shows a message on
 * success or on the day-break error. UIUpdate opens the normal tab each time the popup is shown.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_Quest : Popup_UpDownAnimation<Popup_Quest> {
	public UIButton SpecialRequestTab;
	public UIButton PeriodRequestTab;
	public UIButton NormalRequestTab;

	public UltimateScroll QuestScroll;
	List<Cell_Quest> QuestCellList;
	
	TabList Tabs;

	List<Quest> SelectedQuestList;

	static Popup_Quest(){
		_IsBgExit = false;
		_IsBg = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Quest";
	}

	protected override void onInit(){
		base.onInit();

		Tabs = new TabList();
		Tabs.AddTab(NormalRequestTab);
		Tabs.AddTab(PeriodRequestTab);
		Tabs.AddTab(SpecialRequestTab);

		// Each tab gets its own delegate whose single parameter is that tab's button, so
		// onClickTab knows which tab was pressed.
		EventDelegate NormalEvent = new EventDelegate();
		NormalEvent.Set(this, "onClickTab");
		NormalEvent.parameters[0].value = NormalRequestTab;
		NormalRequestTab.onClick.Add(NormalEvent);

		EventDelegate PeriodEvent = new EventDelegate();
		PeriodEvent.Set(this, "onClickTab");
		PeriodEvent.parameters[0].value = PeriodRequestTab;
		PeriodRequestTab.onClick.Add(PeriodEvent);

		EventDelegate SpecialEvent = new EventDelegate();
		SpecialEvent.Set(this, "onClickTab");
		SpecialEvent.parameters[0].value = SpecialRequestTab;
		SpecialRequestTab.onClick.Add(SpecialEvent);
	}

	protected override void UIUpdate(){
		base.UIUpdate();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Quest"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);

		onClickTab(NormalRequestTab);

		setBackGround();
	}

	protected override void FinishMoveOn(){
		base.FinishMoveOn();
		HideUI();
	}

	public void onClickTab(UIButton button){
		int Index = Tabs.onClickEvent(button);

		Quest.ENUM_QUEST_TYPE tab = Quest.ENUM_QUEST_TYPE.NORMAL;
		// Index 0, 1 and 2 select NORMAL, REPEAT and WEEKLY; any other index falls back to NORMAL
		// through the initial value.
		switch(Index){
			case 0:
				tab = Quest.ENUM_QUEST_TYPE.NORMAL;
				break;

			case 1:
				tab = Quest.ENUM_QUEST_TYPE.REPEAT;
				break;

			case 2:
				tab = Quest.ENUM_QUEST_TYPE.WEEKLY;
				break;
		}

		// A quest type missing from the dictionary leaves SelectedQuestList null, which
		// getQuestCount turns into an empty scroll.
		if (MonoSingleInstance<AccountManager>.Instance.QuestList.ContainsKey(tab) == true)
			SelectedQuestList = MonoSingleInstance<AccountManager>.Instance.QuestList[tab];
		else
			SelectedQuestList = null;
		setQuestView();
	}


	int getQuestCount(){
		if(SelectedQuestList != null){
			return SelectedQuestList.Count;
		}

		return 0;
	}

	void setQuestCell(int CellIndex, int index){
		Cell_Quest Cell = QuestCellList[CellIndex];
		Cell.UserQuest = SelectedQuestList[index];
	}

	void setQuestView(bool IsReposition = true){
		// The cell pool and its click delegates are created once; later calls only re-sort and
		// refresh.
		if(!QuestScroll.IsInit){
			GameObject UserQuestGo = Resources.Load("Prefabs/UI/Popup/Popup_Quest/Cell_Quest") as GameObject;
			QuestCellList = QuestScroll.setUltimateScroll<Cell_Quest>(UserQuestGo, getQuestCount, setQuestCell);

			for(int i =0; i<QuestCellList.Count;i++){
				Cell_Quest Cell = QuestCellList[i];

				EventDelegate cellEvent = new EventDelegate();
				cellEvent.Set(this, "onClickQuestReward");
				cellEvent.parameters[0].value = Cell;
				Cell.setEvent(cellEvent);
			}
		}

		if (SelectedQuestList != null)
		{
			// Sorts in place by status, then type, then quest number, so the list object held by
			// AccountManager is reordered as well.
			SelectedQuestList.Sort((x, y) =>
			{
				if (x.QuestStatus != y.QuestStatus)
					return x.QuestStatus.CompareTo(y.QuestStatus);

				if (x.QuestType != y.QuestType)
					return x.QuestType.CompareTo(y.QuestType);

				return x.QuestNo.CompareTo(y.QuestNo);
			});
		}
		
		// updatePopup passes false so a data refresh keeps the current scroll position, while tab
		// changes jump back to the top.
		if(IsReposition == true){
			QuestScroll.ResetPosition(0);
		}
		QuestScroll.CallNotiAllCell();
	}


	void onClickQuestReward(Cell_Quest cell){
		Dictionary<string, string> Param = new Dictionary<string, string>();
		JSONArray QuestNoListArray = new JSONArray();

		// The API takes a JSON array even for a single quest, the same shape onClickQuestAllReward
		// builds from every COMPLETE quest.
		QuestNoListArray.Add(new JSONData(cell.UserQuest.QuestNo));
		Param.Add("quest_no", QuestNoListArray.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_quest/quest_complete.php", Param
			, responseQuestReward, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	void onClickQuestAllReward(){
		JSONArray QuestNoListArray = new JSONArray();

		for (int i = 0; i < SelectedQuestList.Count; ++i)
		{
			if (SelectedQuestList[i].QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE)
				QuestNoListArray.Add(new JSONData(SelectedQuestList[i].QuestNo));
		}

		Dictionary<string, string> Param = new Dictionary<string, string>();
		Param.Add("quest_no", QuestNoListArray.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_quest/quest_complete.php", Param
			, responseQuestReward, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	void responseQuestReward(JSONNode data){
		if(data["error"] == null){
			// The generic success message appears only when ItemGetShow returns false.
			if(!MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow()){
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("QuestRewardOkMessage"));
			}
		}else{
			if(data["error"].Value.CompareTo("day break") == 0){ //날짜가 지나 보상을 받지 못함.
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("PubRewardDayError"));
			}
		}
	}

	protected override void updatePopup(){
		base.updatePopup();

		setQuestView(false);
	}
}
