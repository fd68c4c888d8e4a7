/*
 * Lists market equipment for sale, filtered by a main tab (weapon, armor, accessory) and then a
 * sub-tab (creature type for weapon and armor, attack or defense for accessories). onClickTypeTab
 * loads and sorts the main list, then always hands off to one sub-tab handler. That handler
 * narrows the list into FocusEquipList and calls setEquipList. The scroll then pulls the count and
 * each cell's item back through getEquipListCount and setEquipListCell. FlipList remembers which
 * items the player flipped, so reused cells keep their back side while scrolling, and clicking a
 * cell opens a buy confirmation.
 */
using UnityEngine;
using SimpleJSON;

public class Popup_PxMarket : Popup_ShopIndex<Popup_PxMarket, Equip>
{
	UIButton _FirstSelectTab;
	/// <summary>
	/// Assigning a tab selects it at once, and UIUpdate then skips the weapon default; assigning
	/// null selects nothing.
	/// </summary>
	public UIButton FirstSelectTab
	{
		set
		{
			_FirstSelectTab = value;

			if(FirstSelectTab != null)
			{
				onClickTypeTab( FirstSelectTab );
			}
		}
		get{ return _FirstSelectTab; }
	}

	#region UI
    public UIButton TabWeapon;
    public UIButton TabArmor;
    public UIButton TabAcc;

    public UIButton TabTanker;
    public UIButton TabDealer;
    public UIButton TabSupporter;

    public UIButton TabAccAtt;
    public UIButton TabAccDef;

    public GameObject TopBgObject;
	public GameObject TopAccObject;

	public UltimateScroll EquipScroll;
	public UILabel TipLabel;

	System.Collections.Generic.List<Cell_PxMarket> MarketCellList;
	
	// static Init
	static Popup_PxMarket()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;

		_PopupName = "Prefabs/UI/Popup/Popup_PxMarket/Popup_PxMarket";
	}
	#endregion

	#region Init & Event
	TabList Tabs;
	TabList CreatureTypeTabs;
	TabList AccTypeTabs;
	/// <summary>
	/// A button's position in its TabList is the index the click handlers switch on (weapon 0,
	/// armor 1, accessory 2), so the AddTab order matters. Each button's delegate is bound by
	/// method name and passes the button itself as the parameter.
	/// </summary>
	protected override void onInit ()
	{
		base.onInit ();
		
		Tabs = new TabList();
		CreatureTypeTabs = new TabList();
		AccTypeTabs = new TabList();
		
		// Created here because the flip handler and setEquipListCell both read it.
		FlipList = new System.Collections.Generic.List<ShopItemInterface>();

		Tabs.AddTab( TabWeapon );
		Tabs.AddTab( TabArmor );
		Tabs.AddTab( TabAcc );
		
		CreatureTypeTabs.AddTab( TabTanker );
		CreatureTypeTabs.AddTab( TabDealer );
		CreatureTypeTabs.AddTab( TabSupporter );

		AccTypeTabs.AddTab( TabAccAtt );
		AccTypeTabs.AddTab( TabAccDef );
		
		EventDelegate del = new EventDelegate();
		del.Set(this, "onClickTypeTab");
		del.parameters[0].value = TabWeapon;
		TabWeapon.onClick.Add(del);

		EventDelegate del2 = new EventDelegate();
		del2.Set(this, "onClickTypeTab");
		del2.parameters[0].value = TabArmor;
		TabArmor.onClick.Add(del2);

		EventDelegate del3 = new EventDelegate();
		del3.Set(this, "onClickTypeTab");
		del3.parameters[0].value = TabAcc;
		TabAcc.onClick.Add(del3);

		EventDelegate del5 = new EventDelegate();
		del5.Set(this, "onClickAccEquipType");
		del5.parameters[0].value = TabAccAtt;
		TabAccAtt.onClick.Add (del5);
		
		EventDelegate del6 = new EventDelegate();
		del6.Set(this, "onClickAccEquipType");
		del6.parameters[0].value = TabAccDef;
		TabAccDef.onClick.Add (del6);

		EventDelegate del7 = new EventDelegate();
		del7.Set(this, "onClickCreatureTypeTab");
		del7.parameters[0].value = TabTanker;
		TabTanker.onClick.Add(del7);

		EventDelegate del8 = new EventDelegate();
		del8.Set(this, "onClickCreatureTypeTab");
		del8.parameters[0].value = TabDealer;
		TabDealer.onClick.Add(del8);

		EventDelegate del9 = new EventDelegate();
		del9.Set(this, "onClickCreatureTypeTab");
		del9.parameters[0].value = TabSupporter;
		TabSupporter.onClick.Add(del9);
	
        ShopData = SingleInstance<ClientDataManager>.Instance.PxMarketList;

		float pvpBonusDef = SingleInstance<ClientDataManager>.Instance.PvpBonusDef;

		// The bonus is a fraction shown as a percent; for example 0.15 is formatted as 15.
		TipLabel.text = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("PxMarketPvpEquipBonusDef"), pvpBonusDef * 100).ToString();
	}
	#endregion
	#region UIAction
	protected override void UIUpdate ()
	{
		base.UIUpdate ();
		
		popupScript.AddGlobalNavi(
							SingleInstance<StringManager>.Instance.getString("PxMarketTitle"),
							GlobalNavigation.ENUM_NAVI_TYPE.TEXT,
							true,
			new Item.ENUM_ITEM_BUY_TYPE[3]{
							Item.ENUM_ITEM_BUY_TYPE.GOLD,
							Item.ENUM_ITEM_BUY_TYPE.CASH,
							Item.ENUM_ITEM_BUY_TYPE.MEDAL});

		// The weapon tab is the default only when no tab was preselected through FirstSelectTab.
		if(FirstSelectTab == null)
		{
			onClickTypeTab( TabWeapon );
		}
		
		HideUI();
	}

	System.Collections.Generic.List<ShopItem<Equip>> EquipList;
	System.Collections.Generic.List<ShopItem<Equip>> FocusEquipList;
	System.Collections.Generic.List<ShopItemInterface> FlipList;
	void onClickTypeTab(UIButton button)
	{
		int TabIndex = Tabs.onClickEvent (button);

		// Cleared first, so an index outside 0 to 2 leaves it null, which the sub-tab handlers and
		// the cell count treat as empty.
		EquipList = null;

		switch(TabIndex)
		{
		case 0:
			EquipList = SingleInstance<ClientDataManager>.Instance.PxMarketList.getShopData(Equip.ENUM_EQUIP_TYPE.WEAPON);
			break;

		case 1:
			EquipList = SingleInstance<ClientDataManager>.Instance.PxMarketList.getShopData(Equip.ENUM_EQUIP_TYPE.ARMOR);
			break;

		case 2:
			EquipList = SingleInstance<ClientDataManager>.Instance.PxMarketList.getShopData(Equip.ENUM_EQUIP_TYPE.ACC);
			break;

		}

		if(EquipList != null)
		{
			// Sorts ascending by buy price, so prices 300, 100 and 200 end up as 100, 200, 300.
			EquipList.Sort((x, y) => x.ProductBuyPrice.CompareTo(y.ProductBuyPrice));
		}

		bool IsAcc = TabIndex == 2;

		if(IsAcc)
		{
			TopBgObject.SetActive (false);
			TopAccObject.SetActive (true);

			// Each change of main tab resets the sub-tab to its first button, which also rebuilds
			// the visible list.
			onClickAccEquipType (TabAccAtt);
		}
		else
		{
			TopBgObject.SetActive (true);
			TopAccObject.SetActive (false);

			onClickCreatureTypeTab ( TabTanker );
		}

		// Flip state is forgotten whenever the main tab changes.
		FlipList.Clear();
	}

	void onClickCreatureTypeTab(UIButton button)
	{
		int TabIndex = CreatureTypeTabs.onClickEvent (button);

		ENUM_CREATURE_TYPE CreatureType = ENUM_CREATURE_TYPE.NONE;

		switch(TabIndex)
		{
		case 0:
			CreatureType = ENUM_CREATURE_TYPE.TANKER;
			break;
			
		case 1:
			CreatureType = ENUM_CREATURE_TYPE.MILLE_DEALER;
			break;
			
		case 2:
			CreatureType = ENUM_CREATURE_TYPE.SUPPORTER_BUFFER;
			break;
			
		}

		// Filtering by creature type happens only when the first entry passes Ability.IsEqualType;
		// otherwise the whole list is shown unchanged.
		if(EquipList != null && EquipList.Count > 0 && Ability.IsEqualType( EquipList[0].TargetItem.EquipEnableCreatureType ))
		{
			FocusEquipList = EquipList.FindAll( target => target.TargetItem.EquipEnableCreatureType.Contains( CreatureType ));
		}
		else
		{
			FocusEquipList = EquipList;
		}
		
		setEquipList ();
	}

	void onClickAccEquipType(UIButton button)
	{
		int TabIndex = AccTypeTabs.onClickEvent (button);

		Equip.ENUM_EQUIP_DETAIL_TYPE EquipType = Equip.ENUM_EQUIP_DETAIL_TYPE.ACC_ATT;
		
		switch(TabIndex)
		{
		case 0:
			EquipType = Equip.ENUM_EQUIP_DETAIL_TYPE.ACC_ATT;
			break;
			
		case 1:
			EquipType = Equip.ENUM_EQUIP_DETAIL_TYPE.ACC_DEF;
			break;
		}
		
		// A null EquipList gives a null focus list, which getEquipListCount reports as 0.
		FocusEquipList = EquipList == null ? null : EquipList.FindAll( target => target.TargetItem.EquipDetailType == EquipType );

		setEquipList ();
	}

	void onClickFlip(Cell_PxMarket cell)
	{
		// Flip(true) toggles the cell and returns the side now shown; the item is added to or
		// removed from FlipList to match.
		Cell_PxMarket.ENUM_VIEW_TYPE ViewType = cell.Flip(true);

		switch(ViewType)
		{
		case Cell_PxMarket.ENUM_VIEW_TYPE.BACK:
			FlipList.Add(cell.UserItem);
			break;

		case Cell_PxMarket.ENUM_VIEW_TYPE.FRONT:
			FlipList.Remove(cell.UserItem);
			break;
		}
	}

	void setEquipList()
	{
		// The first call builds the scroll's cell pool and wires each pooled cell's buy and flip
		// handlers once; later calls only reset and redraw.
		if(EquipScroll.IsInit == false)
		{
			GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_PxMarket/Cell_PxMarket") as GameObject;

			MarketCellList = EquipScroll.setUltimateScroll<Cell_PxMarket>( CellPrefab, getEquipListCount, setEquipListCell );
			
			for(int i = 0; i < MarketCellList.Count; i++)
			{
				Cell_PxMarket pxMarketCell = MarketCellList[i];
				
				EventDelegate del = new EventDelegate();
				del.Set(this, "onClickCell");
				del.parameters[0].value = pxMarketCell;
				pxMarketCell.Button.onClick.Add(del);

				EventDelegate del2 = new EventDelegate();
				del2.Set(this, "onClickFlip");
				del2.parameters[0].value = pxMarketCell;
				pxMarketCell.FlipButton.onClick.Add(del2);
			}
		}
		
		// Scrolls back to the top and asks every cell to refresh from the new focus list.
		EquipScroll.ResetPosition(0);
		EquipScroll.CallNotiAllCell();
	}

	int getEquipListCount()
	{
		if(FocusEquipList != null)
		{
			return FocusEquipList.Count;
		}

		return 0;
	}

	/// <summary>
	/// CellIndex picks the pooled cell and index picks the data entry. Items found in FlipList are
	/// shown flipped so a recycled cell keeps its state.
	/// </summary>
	void setEquipListCell(int CellIndex, int index)
	{
		MarketCellList[CellIndex].UserItem = FocusEquipList[index];

		if(FlipList.Contains( MarketCellList[CellIndex].UserItem ) == true)
		{
			MarketCellList[CellIndex].Flip(false);
		}
	}
	
	void onClickCell(Cell_PxMarket cell)
	{
		// Asks to confirm buying a quantity of one of the cell's item, with responseBuy as the
		// callback.
		PopupInstance<Popup_Confirm>.Show().setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY, cell.UserItem.UserItem, 1, responseBuy);
	}
	
	void responseBuy(JSONNode data)
	{
		// The response data is not read; only the item-get display is triggered.
		MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow();
	}
	#endregion
	
	protected override void onClickExit ()
	{
		base.onClickExit ();
		
		// Clearing the preselected tab lets the next opening default to weapons, and because the
		// value is null the setter selects nothing.
		FirstSelectTab = null;
	}
}
