/*
 * A sort menu built from a list of names and callbacks. AddSortData rebuilds one cell per entry
 * and selects the first without calling back. The open button toggles the list. Clicking a cell
 * updates the label, hides the list and runs that entry's callback. setNowSortLabel can change the
 * shown choice from code without running any callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 정렬 선택 메뉴. 버튼을 누르면 정렬 목록이 열리고, 고르면 라벨이 바뀌고 그 정렬의 콜백을 부른다
/// </summary>
public class SortTab : Common_Init
{
	public class SortData
	{
		public string Name;
		public Action Callback;

		public SortData(string name, Action callback)
		{
			Name = name;
			Callback = callback;
		}
	}

	public UIButton OpenButton;
	public UILabel NowSortLabel;
	public GameObject ListObj;

	private List<SortData> SortDataList = new List<SortData>();
	private List<Cell_SortTab> CellList = new List<Cell_SortTab>();
	private int _SelectedIndex;

	public int SelectedIndex
	{
		get { return _SelectedIndex; }
	}

	protected override void onInit()
	{
		base.onInit();
		if (OpenButton != null)
			OpenButton.onClick.Add(new EventDelegate(onClickOpen));
		// The list starts closed.
		Hide();
	}

	/// <summary>
	/// 정렬 목록을 만든다 (처음 것이 선택된다)
	/// </summary>
	public void AddSortData(params SortData[] Datas)
	{
		// Each call replaces the previous cells and data rather than adding to them.
		for (int i = 0; i < CellList.Count; i++)
			Destroy(CellList[i].cachedGameObject);
		CellList.Clear();
		SortDataList = new List<SortData>(Datas);

		GameObject prefab = Resources.Load("Prefabs/UI/Popup/Common/Cell_SortTab") as GameObject;
		// Cells go under ListObj when it is set, otherwise under this object.
		GameObject parent = ListObj != null ? ListObj : cachedGameObject;
		for (int i = 0; i < SortDataList.Count; i++)
		{
			Cell_SortTab cell = NGUITools.AddChild(parent, prefab).GetComponent<Cell_SortTab>();
			cell.NameLabel.text = SortDataList[i].Name;
			// A divider line shows on every cell but the last: with 3 entries, cells 0 and 1 have
			// lines.
			cell.LineSprite.cachedGameObject.SetActive(i < SortDataList.Count - 1);
			// A copy per pass, so each click handler keeps its own index instead of the loop's
			// final value.
			int index = i;
			cell.Button.onClick.Add(new EventDelegate(() => onClickSortData(index)));
			CellList.Add(cell);
		}
		// Selects the first entry without running its callback; with no entries the index is still
		// set to 0 and the label is left as it was.
		setNowSortLabel(0);
	}

	/// <summary>
	/// 선택만 바꾼다 (콜백 없음)
	/// </summary>
	public void setNowSortLabel(int Index)
	{
		_SelectedIndex = Index;
		// An out-of-range index is still stored as selected; only the label update is skipped.
		if (NowSortLabel != null && Index >= 0 && Index < SortDataList.Count)
			NowSortLabel.text = SortDataList[Index].Name;
	}

	/// <summary>
	/// 정렬 목록을 닫는다
	/// </summary>
	public void Hide()
	{
		if (ListObj != null)
			ListObj.SetActive(false);
	}

	private void onClickOpen()
	{
		if (ListObj != null)
			ListObj.SetActive(!ListObj.activeSelf);
	}

	private void onClickSortData(int Index)
	{
		setNowSortLabel(Index);
		Hide();
		// Index comes from the cell built for it, so it is within the list built by the same
		// AddSortData call.
		if (SortDataList[Index].Callback != null)
			SortDataList[Index].Callback();
	}
}
