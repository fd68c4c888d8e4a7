/*
 * Holds the scrolling guild list in the join popup with two tabs, top guilds and guilds the player
 * has asked to join. onInit builds the sort tab and registers the component with GuildManager as
 * Cell_GuildListArea. setGuildList swaps in a manager list and creates the pooled
 * Cell_GuildJoinData rows on first use. It then sorts, rebinds every row through the getGuildCount
 * and setGuildCell callbacks, and reapplies the selection highlight. Tab clicks and join responses
 * from the rows both call back into setGuildList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Cell_GuildList : Common_Init
{
	#region Data
	/// <summary>
	/// Values are cast straight from SortTab.SelectedIndex, so their order must match the order the
	/// tabs are added in onInit.
	/// </summary>
	public enum ENUM_GUILD_SORT_TYPE
	{
		TOP_GUILD,
		REQUEST_JOIN_GUILD,
	}		

	#endregion

	#region EditorValue
	public SortTab SortTabObj;
	#endregion

	#region Interface
	[SerializeField]
	UltimateScroll GuildJoinScroll;

	UIPanel scrollPanel;
	#endregion

	#region Variable
	public ENUM_GUILD_SORT_TYPE SelectSortType;
	//==========================Data=========================
	public List<GuildData> GuildJoinDataList;
	public List<GuildData> GuildAllDataList;
	//==========================Cell=========================
	List<Cell_GuildJoinData> Cell_GuildJoinDataList;	
	#endregion

	#region Init
	protected override void onInit ()
	{
		base.onInit ();
		scrollPanel = GuildJoinScroll.cachedGameObject.GetComponent<UIPanel>();		

		SortTabObj = NGUITools.AddChild (cachedGameObject, Resources.Load ("Prefabs/UI/Popup/Common/SortTab") as GameObject).GetComponent<SortTab> ();
		SortTabObj.cachedTransform.localPosition = new Vector3 (233f, 265f, 0);
		// Tab index 0 is "GuildTabTop" and index 1 is "GuildTabRequest", matching TOP_GUILD and
		// REQUEST_JOIN_GUILD. Both tabs share one handler that reads SelectedIndex.
		SortTabObj.AddSortData (new SortTab.SortData[] {
			new SortTab.SortData (SingleInstance<StringManager>.Instance.getString ("GuildTabTop"), onClickCreatureSortTab),
			new SortTab.SortData (SingleInstance<StringManager>.Instance.getString ("GuildTabRequest"), onClickCreatureSortTab)
		});

		SelectSortType = ENUM_GUILD_SORT_TYPE.TOP_GUILD;

		GuildJoinDataList = new List<GuildData> ();
		GuildAllDataList = new List<GuildData> ();

		SingleInstance<GuildManager>.Instance.Cell_GuildListArea = this;
	}

	protected override void onStart ()
	{
		base.onStart ();
	}
	#endregion

	#region EventMethod
	void onClickCreatureSortTab ()
	{
		SelectSortType = (ENUM_GUILD_SORT_TYPE)SortTabObj.SelectedIndex;

		switch (SelectSortType) {
		case ENUM_GUILD_SORT_TYPE.TOP_GUILD:
			setGuildList (true, SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList);
			break;

		case ENUM_GUILD_SORT_TYPE.REQUEST_JOIN_GUILD:
			setGuildList (true, SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList);
			break;
		}
	}

	#endregion

	#region Cell
	/// <summary>
	/// Row-count callback for the scroll; it reads GuildJoinDataList at call time, so it follows
	/// any list swapped in by setGuildList.
	/// </summary>
	int getGuildCount ()
	{
		return GuildJoinDataList.Count;	
	}

	/// <summary>
	/// Bind callback: puts data entry index into pooled row CellIndex, which triggers the row's
	/// TargetData setter.
	/// </summary>
	void setGuildCell(int CellIndex, int index)
	{
		Cell_GuildJoinDataList[CellIndex].TargetData = GuildJoinDataList[index];
	}
	#endregion


	#region NonEventMethod
	public void setGuildList (bool IsReposition = true, List<GuildData> listData = null, UIButton joinAreaButton = null)
	{
		//스크롤바 기본위치
		GuildJoinScroll.cachedTransform.localPosition = Vector3.zero;
		if (listData != null) {
			GuildJoinDataList = listData;
			GuildJoinScroll.cachedTransform.localPosition = Vector3.zero;
			scrollPanel.clipOffset = Vector2.zero;
		}

		// Rows are created and wired only once. The drag views, back-reference and joinAreaButton
		// are set only on this first call, so a joinAreaButton passed later is ignored.
		if (!GuildJoinScroll.IsInit) {
			GameObject uiResource = Resources.Load ("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildJoinData") as GameObject;
			Cell_GuildJoinDataList = GuildJoinScroll.setUltimateScroll<Cell_GuildJoinData> (uiResource, getGuildCount, setGuildCell);

			for (int i = 0; i < Cell_GuildJoinDataList.Count; ++i) {
				Cell_GuildJoinData cell = Cell_GuildJoinDataList [i];
				cell.DragScrollView.scrollView = GuildJoinScroll.ScrollView;
				cell.DragScrollViewButton.scrollView = GuildJoinScroll.ScrollView;
				cell.Cell_GuildListInfo = this;
				cell.GuildNewTabType = (ENUM_GUILD_SORT_TYPE)SortTabObj.SelectedIndex;

				if (joinAreaButton != null) {
					cell.GuildJoinAreaButton = joinAreaButton;
				}
			}
		}

		// Runs on every call, because the rows persist across tab switches and must know which
		// list to redraw after a join response.
		for (int i = 0; i < Cell_GuildJoinDataList.Count; ++i) {
			Cell_GuildJoinData cell = Cell_GuildJoinDataList [i];
			cell.GuildNewTabType = (ENUM_GUILD_SORT_TYPE)SortTabObj.SelectedIndex;
		}

		// Sorting comes before CallNotiAllCell so the rows bind to the new order. The highlight
		// pass comes last so it sees the final data on each row.
		SortOrder ();

		//데이터 동기화 후
		GuildJoinScroll.CallNotiAllCell ();
		//스크롤 초기화
		GuildJoinScroll.ScrollView.ResetPosition ();

		for (int i = 0; i < Cell_GuildJoinDataList.Count; ++i) {
			Cell_GuildJoinData cell = Cell_GuildJoinDataList [i];
			cell.UpdateSelectedBgStatus ();
		}
	}

	/// <summary>
	/// Sorts by DataNo ascending, so entries numbered 3, 1, 2 become 1, 2, 3. The request tab sorts
	/// the displayed list and the top tab sorts GuildAllDataList.
	/// </summary>
	void SortOrder ()
	{
		switch (SelectSortType) {
		case ENUM_GUILD_SORT_TYPE.TOP_GUILD:
			if (GuildAllDataList != null && GuildAllDataList.Count > 0) {
				GuildAllDataList.Sort (delegate (GuildData x, GuildData y) {
					return x.DataNo.CompareTo (y.DataNo);
				});
			}
			break;

		case ENUM_GUILD_SORT_TYPE.REQUEST_JOIN_GUILD:
			if (GuildJoinDataList != null && GuildJoinDataList.Count > 0) {
				GuildJoinDataList.Sort (delegate (GuildData x, GuildData y) {
					return x.DataNo.CompareTo (y.DataNo);
				});
			}
			break;
		}
	}
	#endregion
}
