/*
 * Holds the scrolling guild member list. setGuildMemberList takes the list to show and creates the
 * pooled Cell_GuildMemberData rows on first use. It then rebinds every row through the
 * getGuildCount and setGuildCell callbacks, resets the scroll and reapplies the highlight. onStart
 * marks the manager's info area as not showing the member list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_GuildMemberList : Common_Init
{
	#region Interface
	[SerializeField]
	UltimateScroll GuildMemberScroll;
	#endregion

	#region Variable
	//==========================Data=========================
	List<GuildMemberData> GuildMemberDataList;
	//==========================Cell=========================
	List<Cell_GuildMemberData> Cell_GuildMemberDataList;
	#endregion

	#region Init
	protected override void onInit ()
	{
		base.onInit ();
		GuildMemberDataList = new List<GuildMemberData> ();
	}

	protected override void onStart ()
	{
		base.onStart ();
		SingleInstance<GuildManager>.Instance.Cell_GuildInfoArea.IsGuildMemberListShowStatus = false;
	}
	#endregion

	#region Cell
	int getGuildCount ()
	{
		return GuildMemberDataList.Count;	
	}

	void setGuildCell(int CellIndex, int index)
	{
		Cell_GuildMemberDataList[CellIndex].TargetData = GuildMemberDataList[index];
	}
	#endregion

	#region NonEventMethod
	/// <summary>
	/// The list passed in becomes the bound data by reference. Rows are created once, and every
	/// call afterwards only rebinds, resets the scroll and refreshes the highlight.
	/// </summary>
	public void setGuildMemberList (bool IsReposition = true, List<GuildMemberData> memberList = null)
	{
		// Clear empties the previously held list object itself, not only this field, before the
		// field is pointed at memberList.
		GuildMemberDataList.Clear ();
		GuildMemberDataList = memberList;

		if (!GuildMemberScroll.IsInit) {
			GameObject uiResource = Resources.Load ("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildMemberData") as GameObject;
			Cell_GuildMemberDataList = GuildMemberScroll.setUltimateScroll<Cell_GuildMemberData> (uiResource, getGuildCount, setGuildCell);

			for (int i = 0; i < Cell_GuildMemberDataList.Count; ++i) {
				Cell_GuildMemberData cell = Cell_GuildMemberDataList [i];
				cell.DragScrollView.scrollView = GuildMemberScroll.ScrollView;
			}
		}

		//데이터 동기화 후
		GuildMemberScroll.CallNotiAllCell ();
		//스크롤 초기화
		GuildMemberScroll.ScrollView.ResetPosition ();

		// Runs after CallNotiAllCell so each row compares the selected data number against the
		// member it now shows.
		for (int i = 0; i < Cell_GuildMemberDataList.Count; ++i) {
			Cell_GuildMemberData cell = Cell_GuildMemberDataList [i];
			cell.UpdateSelectedBgStatus ();
		}
	}
	#endregion
}
