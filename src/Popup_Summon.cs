/*
 * Base for summon popups whose list of pull products is shown in a recycling scroll. A subclass
 * calls setPullList with a product list. The first call builds the scroll and binds every pooled
 * cell's button. Later calls only swap the data and refresh. The scroll asks for the count and for
 * each cell's content through two callbacks, and a cell click opens the summon confirmation with
 * that cell's product.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 소환 팝업의 공통 부분 (소환 목록 스크롤, 셀 갱신, 소환 확인창 열기)
/// </summary>
public abstract class Popup_Summon<T> : PopupInstance<T> where T : Popup_Summon<T>
{
	public UltimateScroll SummonScroll;

	protected List<Cell_SummonItem> CellList;
	protected List<ShopItem<Item_Pull>> SelectedPullList;

	protected override void onInit()
	{
		base.onInit();
		CellList = new List<Cell_SummonItem>();
		SelectedPullList = new List<ShopItem<Item_Pull>>();
	}

	/// <summary>
	/// 소환 목록을 바꾸고 스크롤을 갱신한다
	/// </summary>
	protected virtual void setPullList(List<ShopItem<Item_Pull>> pullList, bool IsReposition = false)
	{
		// A null list becomes empty, so the count callback and the cell callback never see null.
		SelectedPullList = pullList ?? new List<ShopItem<Item_Pull>>();

		// The scroll and its cell pool are built only once, so the click events below are added
		// once per cell.
		if (!SummonScroll.IsInit)
		{
			GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Summon/Cell_SummonItem") as GameObject;
			CellList = SummonScroll.setUltimateScroll<Cell_SummonItem>(CellPrefab, getPullCount, setPullCell);
			for (int i = 0; i < CellList.Count; ++i)
			{
				EventDelegate Event = new EventDelegate(this, "onClickSummon");
				// The cell itself is the event argument, so the shared onClickSummon knows which
				// pooled cell was pressed.
				Event.parameters[0].value = CellList[i];
				CellList[i].SummonBtn.onClick.Add(Event);
			}
		}

		// Only a data change such as a tab switch scrolls back to the top; a plain refresh keeps
		// the position.
		if (IsReposition)
			SummonScroll.ResetPosition(0);
		SummonScroll.CallNotiAllCell();
	}

	int getPullCount()
	{
		return SelectedPullList != null ? SelectedPullList.Count : 0;
	}

	void setPullCell(int CellIndex, int index)
	{
		// CellIndex picks the pooled cell and index picks the data row. For example, after
		// scrolling, pooled cell 0 may show row 7.
		UpdateSummonCell(CellList[CellIndex], SelectedPullList[index].TargetItem);
	}

	/// <summary>
	/// 셀 하나에 소환 아이템을 보여준다
	/// </summary>
	protected virtual void UpdateSummonCell(Cell_SummonItem cell, Item_Pull TargetItem)
	{
		cell.UserPull = TargetItem;
	}

	// 소환 확인창
	void onClickSummon(Cell_SummonItem cell)
	{
		if (cell.UserPull == null)
			return;

		Popup_SummonConfirm Confirm = PopupInstance<Popup_SummonConfirm>.Show();
		Confirm.FixedCreature = cell.FixedCreature;
		// The pull is offered as free only when the product is free to buy and the pull's
		// free-summon flag is also set.
		Confirm.setPullConfirm(cell.UserPull, cell.UserPull.ProductIsBuyFree && cell.UserPull.IsFreeSummon);
	}

	protected override void updatePopup()
	{
		base.updatePopup();
		if (SummonScroll.IsInit)
			SummonScroll.CallNotiAllCell();
	}

	protected override void onClickExit()
	{
		base.onClickExit();
	}
}
