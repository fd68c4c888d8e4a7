/*
 * Black market shop with item and recipe tabs that share one recycled scroll. Picking a tab loads
 * the shop entries of type MATERIAL_RECIPE (second tab) or ITEM and resets the scroll. Cells are
 * created once on the first setItemList and filled by index through the count and fill callbacks.
 * Tapping a cell opens a buy confirmation; after the purchase response, the new items are shown
 * and the cells are refreshed. FirstSelectTab lets a caller preselect a tab; it is cleared on
 * exit, so the next open falls back to the item tab.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 암시장 (아이템 / 제작서 탭)
/// </summary>
public class Popup_BlackMarket : Popup_ShopIndex<Popup_BlackMarket, Item>
{
	public UIButton TabItem;
	public UIButton TabRecipe;
	public UltimateScroll ItemScroll;

	TabList Tabs;
	List<Cell_Market> MarketCellList;
	List<ShopItem<Item>> ItemList;

	UIButton _FirstSelectTab;
	/// <summary>
	/// Setting a non-null tab switches to it at once, and UIUpdate then skips its default item tab.
	/// </summary>
	public UIButton FirstSelectTab
	{
		get { return _FirstSelectTab; }
		set
		{
			_FirstSelectTab = value;
			if (_FirstSelectTab != null)
				onClickTypeTab(_FirstSelectTab);
		}
	}

	static Popup_BlackMarket()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_BlackMarket/Popup_BlackMarket";
	}

	protected override void onInit()
	{
		base.onInit();
		Tabs = new TabList();
		UIButton[] TabButtons = { TabItem, TabRecipe };
		for (int i = 0; i < TabButtons.Length; i++)
		{
			Tabs.AddTab(TabButtons[i]);
			EventDelegate Event = new EventDelegate(this, "onClickTypeTab");
			Event.parameters[0].value = TabButtons[i];
			TabButtons[i].onClick.Add(Event);
		}
		// ShopData is filled for the base class, while onClickTypeTab reads its entries straight
		// from ClientDataManager.
		ShopData = SingleInstance<ClientDataManager>.Instance.BlackMarketList;
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("BlackMarketTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
			Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.MEDAL);
		if (FirstSelectTab == null)
			onClickTypeTab(TabItem);
		HideUI();
	}

	void onClickTypeTab(UIButton button)
	{
		int TabIndex = Tabs.onClickEvent(button);
		// Tab index 1 is TabRecipe because tabs are added in array order; any other index falls
		// back to ITEM.
		Item.ENUM_ITEM_TYPE Type = TabIndex == 1 ? Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE : Item.ENUM_ITEM_TYPE.ITEM;
		// A null result becomes an empty list, so the scroll count is 0 instead of failing.
		ItemList = SingleInstance<ClientDataManager>.Instance.BlackMarketList.getShopData(Type) ?? new List<ShopItem<Item>>();
		setItemList(0);
	}

	/// <summary>
	/// 목록에서 Target 아이템이 보이도록 스크롤한다
	/// </summary>
	public void FindItemIndex(Item Target)
	{
		// Matches by ItemNo; a null target or an item that is not found scrolls to index 0.
		int Index = (Target != null && ItemList != null) ? ItemList.FindIndex(target => target.TargetItem.ItemNo == Target.ItemNo) : -1;
		setItemList(Mathf.Max(Index, 0));
	}

	void setItemList(int Index)
	{
		// Cells and their click delegates are created only the first time; later calls just
		// reposition and refresh.
		if (!ItemScroll.IsInit)
		{
			GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_BlackMarket/Cell_Market") as GameObject;
			MarketCellList = ItemScroll.setUltimateScroll<Cell_Market>(CellPrefab, getItemListCount, setItemListCell);
			for (int i = 0; i < MarketCellList.Count; i++)
			{
				EventDelegate Event = new EventDelegate(this, "onClickCell");
				Event.parameters[0].value = MarketCellList[i];
				MarketCellList[i].Button.onClick.Add(Event);
			}
		}
		ItemScroll.ResetPosition(Index);
		ItemScroll.CallNotiAllCell();
	}

	int getItemListCount()
	{
		return ItemList != null ? ItemList.Count : 0;
	}

	void setItemListCell(int CellIndex, int index)
	{
		// CellIndex is the pooled cell slot and index is the position in ItemList that it now
		// shows.
		MarketCellList[CellIndex].UserItem = ItemList[index];
	}

	void onClickCell(Cell_Market cell)
	{
		// Always offers a quantity of 1, with responseBuy run after the purchase request.
		PopupInstance<Popup_Confirm>.Show().setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY, cell.UserItem.UserItem, 1, responseBuy);
	}

	void responseBuy(JSONNode data)
	{
		MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow();
		// Refreshes the visible cells so they reflect the state after the purchase.
		ItemScroll.CallNotiAllCell();
	}

	protected override void onClickExit()
	{
		base.onClickExit();
		// Only the backing field is cleared, so no tab switch is triggered while closing.
		_FirstSelectTab = null;
	}
}
