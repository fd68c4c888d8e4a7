/*
 * Recycles a fixed set of cells inside a UIScrollView. setUltimateScroll creates enough cells to
 * cover the view plus two and records the view's starting position. Each frame the scroll offset
 * becomes a first data index. When that index changes, every cell is moved to its data slot and
 * reported to the caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 셀을 재사용하는 스크롤 리스트. 보이는 만큼의 셀만 만들고, 스크롤 위치에 따라 셀에 데이터 번호를 다시 알려 준다
/// </summary>
public class UltimateScroll : Common_Cached
{
	/// <summary>
	/// 데이터 개수
	/// </summary>
	public delegate int OnListCount();
	/// <summary>
	/// CellIndex 번째 셀에 DataIndex 번째 데이터를 보여 준다
	/// </summary>
	public delegate void OnListNotification(int CellIndex, int DataIndex);

	public bool IsHorizontal = false;
	public float CellWidth = 0f;
	public float CellHeight = 0f;

	private UIScrollView _ScrollView;
	private List<Common_Init> CellList = new List<Common_Init>();
	private OnListCount CountCallback;
	private OnListNotification NotiCallback;
	private Vector3 BasePosition;
	private Vector2 BaseClipOffset;
	private int FirstIndex = -1;

	public bool IsInit
	{
		get;
		private set;
	}

	public UIScrollView ScrollView
	{
		get
		{
			if (_ScrollView == null)
			{
				_ScrollView = GetComponentInChildren<UIScrollView>();
				if (_ScrollView == null)
					_ScrollView = cachedGameObject.AddComponent<UIScrollView>();
			}
			return _ScrollView;
		}
	}

	private float CellSize
	{
		// Never below 1, so the index and cell-count divisions cannot divide by zero.
		get { return Mathf.Max(1f, IsHorizontal ? CellWidth : CellHeight); }
	}

	/// <summary>
	/// 셀을 만들고 목록 콜백을 등록한다
	/// </summary>
	public List<T> setUltimateScroll<T>(GameObject Prefab, OnListCount CountFunc, OnListNotification NotiFunc) where T : Common_Init
	{
		CountCallback = CountFunc;
		NotiCallback = NotiFunc;
		BasePosition = ScrollView.cachedTransform.localPosition;
		UIPanel panel = ScrollView.panel;
		BaseClipOffset = panel != null ? panel.clipOffset : Vector2.zero;

		GameObject first = NGUITools.AddChild(ScrollView.cachedGameObject, Prefab);
		UIWidget widget = first.GetComponent<UIWidget>();
		if (widget != null)
		{
			// A zero or negative inspector size is taken from the first cell's widget.
			if (CellWidth <= 0f) CellWidth = widget.width;
			if (CellHeight <= 0f) CellHeight = widget.height;
		}

		Vector2 view = panel != null ? panel.GetViewSize() : new Vector2(Screen.width, Screen.height);
		// Two extra cells cover partly visible rows at the edges; a 600-high view with 100-high
		// cells gives 6 + 2 = 8 cells.
		int cellCount = Mathf.CeilToInt((IsHorizontal ? view.x : view.y) / CellSize) + 2;

		List<T> list = new List<T>();
		list.Add(first.GetComponent<T>());
		for (int i = 1; i < cellCount; i++)
			list.Add(NGUITools.AddChild(ScrollView.cachedGameObject, Prefab).GetComponent<T>());

		CellList.Clear();
		for (int i = 0; i < list.Count; i++)
			CellList.Add(list[i]);

		IsInit = true;
		FirstIndex = ScrollIndex;
		return list;
	}

	// 스크롤 위치로 본 첫 데이터 번호
	private int ScrollIndex
	{
		get
		{
			Vector3 pos = ScrollView.cachedTransform.localPosition;
			// Horizontal content moves left and vertical content moves up, hence the opposite
			// subtraction order; a move of 250 with 100-size cells gives index 2.
			float moved = IsHorizontal ? BasePosition.x - pos.x : pos.y - BasePosition.y;
			return Mathf.Max(0, Mathf.FloorToInt(moved / CellSize));
		}
	}

	/// <summary>
	/// Index 번째 데이터가 처음에 오게 스크롤을 옮긴다
	/// </summary>
	public void ResetPosition(int Index = 0)
	{
		ScrollView.cachedTransform.localPosition = BasePosition;
		UIPanel panel = ScrollView.panel;
		if (panel != null)
			panel.clipOffset = BaseClipOffset;

		if (Index > 0)
		{
			float move = Index * CellSize;
			// Shifts by whole cells in the same direction ScrollIndex measures.
			ScrollView.MoveRelative(IsHorizontal ? new Vector3(-move, 0f, 0f) : new Vector3(0f, move, 0f));
		}
		if (IsInit)
			CallNotiAllCell();
	}

	/// <summary>
	/// 모든 셀에 지금 보여줄 데이터를 알려 준다. 데이터가 없는 셀은 끈다
	/// </summary>
	public void CallNotiAllCell()
	{
		if (!IsInit)
			return;

		int count = CountCallback != null ? CountCallback() : 0;
		FirstIndex = ClampIndex(count);
		for (int i = 0; i < CellList.Count; i++)
		{
			Common_Init cell = CellList[i];
			int dataIndex = FirstIndex + i;
			bool isData = dataIndex < count;
			cell.cachedGameObject.SetActive(isData);
			if (!isData)
				continue;

			cell.cachedTransform.localPosition = IsHorizontal ? new Vector3(dataIndex * CellSize, 0f, 0f) : new Vector3(0f, -dataIndex * CellSize, 0f);
			if (NotiCallback != null)
				NotiCallback(i, dataIndex);
		}
	}

	private int ClampIndex(int count)
	{
		// Keeps the last cells filled at the list's end: with 20 items and 8 cells, scroll index
		// 15 becomes 12, and with 5 items the result is 0.
		return Mathf.Max(0, Mathf.Min(ScrollIndex, count - CellList.Count));
	}

	void LateUpdate()
	{
		// Rebinds cells only when the clamped first index changes, which happens when scrolling
		// crosses a cell boundary.
		if (IsInit && CountCallback != null && ClampIndex(CountCallback()) != FirstIndex)
			CallNotiAllCell();
	}
}
