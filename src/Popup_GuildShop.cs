/*
 * Shows the guild shop as a tabbed, scrolling list of items and runs the purchase flow for them.
 * The three tab buttons share one handler that asks TabList for the selected tab, casts the result
 * to the shop tab enum and reloads that tab's items from ClientDataManager. The scroll view is set
 * up on the first load, with count and fill callbacks and a click handler on each pooled cell;
 * later loads only refill it. A cell click either opens a random-box preview whose buy button
 * calls back into the same purchase check, or goes straight to that check, and a finished purchase
 * refills the list in place.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonNew;

public class Popup_GuildShop : Popup_UpDownAnimation<Popup_GuildShop> {
	[SerializeField] UIButton ItemTab;
	[SerializeField] UIButton EquipTab;
	[SerializeField] UIButton HeroTab;

	private TabList _tabList;

	private GuildShop.ENUM_GUILD_SHOP_TAB TabType;

	static Popup_GuildShop() {
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildShop/Popup_GuildShop";
	}

	protected override void onInit() {
		base.onInit();

		_tabList = new TabList();
		_tabList.AddTab(ItemTab);
		_tabList.AddTab(EquipTab);
		_tabList.AddTab(HeroTab);
		
		// Each tab gets its own EventDelegate whose first parameter is the tab button itself, so
		// the single onClickTypeTab handler can tell which tab was pressed.
		EventDelegate ed = new EventDelegate();
		ed.Set(this, "onClickTypeTab");
		ed.parameters[0].value = ItemTab;
		ItemTab.onClick.Add(ed);

		ed = new EventDelegate();
		ed.Set(this, "onClickTypeTab");
		ed.parameters[0].value = EquipTab;
		EquipTab.onClick.Add(ed);

		ed = new EventDelegate();
		ed.Set(this, "onClickTypeTab");
		ed.parameters[0].value = HeroTab;
		HeroTab.onClick.Add(ed);

		// Selects the item tab here so TabType holds a value before onStart calls setItems. The
		// int from TabList is cast straight to the tab enum, so the AddTab order above has to line
		// up with the enum values.
		TabType = ( GuildShop.ENUM_GUILD_SHOP_TAB )_tabList.onClickEvent(ItemTab);
	}

	private void onClickTypeTab(UIButton button) {
		this.TabType = ( GuildShop.ENUM_GUILD_SHOP_TAB )_tabList.onClickEvent(button);
		// Reloads with reposition on, so switching tabs resets the scroll position to 0.
		setItems();
	}

	protected override void onStart() {
		base.onStart();

		setItems();
		// This local holds the player's grade enum and shadows the sprite field of the same name,
		// which is why the sprite is reached through this.GuildGrade.
		Guild.ENUM_GUILD_GRADE GuildGrade = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade;
		SingleInstance<GameManager>.Instance.SetGuildGradeMark(this.GuildGrade, GuildGrade);
		SingleInstance<GameManager>.Instance.SetGuildGradeName(this.GuildGradeLabel, GuildGrade);
		// After the grade mark and label are set, lays out the children of their shared parent 5
		// units apart with a right pivot.
		NGUIManager.WidgetsSort(this.GuildGrade.transform.parent.gameObject, 5f, UIWidget.Pivot.Right);
	}

	protected override void UIUpdate() {
		base.UIUpdate();

		// The top navigation shows the shop title and the gold, cash and guild coin buy types.
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("GuildShop"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[] {
			Item.ENUM_ITEM_BUY_TYPE.GOLD, 
			Item.ENUM_ITEM_BUY_TYPE.CASH,
			Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN
		});

		popupScript.setBackGround();

		this.HideUI();
	}

	[SerializeField] UltimateScroll _UlScrollView;
	[SerializeField] UISprite GuildGrade;
	[SerializeField] UILabel GuildGradeLabel;
	[SerializeField] UILabel GuildGradeTitleLabel;

	private List<GuildShop> ShopItemList;
	private List<Cell_GuildShopItem> MarketCellList;

	[SerializeField] UISprite[] Curtains;

	/// <summary>
	/// value moves the two curtains toward each other. At 0 the left curtain sits at x -1000 and
	/// the right at 1000; at 1 each has moved 405 units, to -595 and 595. Curtains[0] is treated as
	/// the left one and Curtains[1] as the right.
	/// </summary>
	protected override void onUpdateMoveEvent(float value) {
		base.onUpdateMoveEvent(value);

		int minPos = -1000;
		int maxPos = 1000;
		int movePos = 405;
		Vector3 leftPos = Curtains[ 0 ].cachedTransform.localPosition;
		Vector3 rightPos = Curtains[ 1 ].cachedTransform.localPosition;
		leftPos.x = minPos + ( movePos * value );
		rightPos.x = maxPos - ( movePos * value );
		Curtains[ 0 ].cachedTransform.localPosition = leftPos;
		Curtains[ 1 ].cachedTransform.localPosition = rightPos;
	}

	protected override void ResponseExit() {
		base.ResponseExit();

		// After the base exit handling, asks GuildManager to refresh the guild lobby data.
		SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
	}

	/// <summary>
	/// Passing false for reposition keeps the current scroll offset; responseBuy does this so the
	/// list refills in place after a purchase.
	/// </summary>
	private void setItems( bool reposition = true ) {
		ShopItemList = SingleInstance<ClientDataManager>.Instance.getGuildShopData(TabType);

		// Setup runs only while the scroll view is not yet initialised. The click delegates are
		// added to the pooled cells here once, so repeated reloads don't stack handlers on them.
		if (!_UlScrollView.IsInit) {
			UltimateScroll.OnListCount onListCount = new UltimateScroll.OnListCount(this.getItemListCount);
			UltimateScroll.OnListNotification onListNotification = new UltimateScroll.OnListNotification(this.setItemListCell);
			GameObject CellOrigin = Resources.Load( "Prefabs/UI/Popup/Popup_Guild/GuildShop/Cell_GuildShopItem" ) as GameObject;

			this.MarketCellList =  _UlScrollView.setUltimateScroll< Cell_GuildShopItem >(CellOrigin, onListCount, onListNotification );
			
			for ( int index = 0; index < MarketCellList.Count; index ++ ) {
				Cell_GuildShopItem cell = MarketCellList[ index ];

				EventDelegate ed = new EventDelegate();
				ed.Set ( this, "onClickCell" );
				ed.parameters[ 0 ].value = cell;
				cell.Button.onClick.Add ( ed );
			}
		}

		if ( reposition ) {
			_UlScrollView.ResetPosition(0);
		}

		_UlScrollView.CallNotiAllCell();
	}

	private int getItemListCount() {
		if ( this.ShopItemList != null ) {
			return this.ShopItemList.Count;
		}
		return 0;
	}

	/// <summary>
	/// CellIndex picks the pooled cell and index picks the data row, which lets a few cells show a
	/// longer ShopItemList as it scrolls.
	/// </summary>
	private void setItemListCell ( int CellIndex, int index ) {
		this.MarketCellList[ CellIndex ].ShopItem = this.ShopItemList[ index ];
	}

	private void onClickCell ( Cell_GuildShopItem cell ) {
		// Random boxes first show their reward list, and buying from that popup runs buyItem for
		// the same cell.
		if ( cell.ShopItem.GuildShopItem.ItemType == Item.ENUM_ITEM_TYPE.RANDOM_BOX ) {
			Popup_GuildShopBoxRandomList popup = PopupInstance<Popup_GuildShopBoxRandomList>.Show();
			popup.setItem ( cell.ShopItem, cell.ShopItem.GuildShopItem as RandomBox, delegate { this.buyItem ( cell ); } );
		}
		else {
			buyItem ( cell );
		}
	}

	/// <summary>
	/// The grade check comes first and ends the flow when it fails; only after it passes is the
	/// remaining buy count checked.
	/// </summary>
	private void buyItem ( Cell_GuildShopItem cell ) {
		if ( cell.EnableGuildGrade == false ) {
			PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getString( "GuildShopGradeError1" ) );
			return;
		}

		if ( cell.EnableCount <= 0 ) {
			PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getString( "ShopEnableBuyCountZero" ) );
		}
		else {
			// The confirm popup starts at a quantity of 1. Only creature piece boxes get a count
			// selector, and it is capped by the cell's EnableCount.
			int count = 1;
			bool isCount = ( cell.ShopItem.GuildShopItem.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_PIECE_BOX );
			PopupInstance<Popup_Confirm>.Show().setPopupType( 
				Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY,
				cell.ShopItem.GuildShopItem as ProductInterface,
				count,
				this.responseBuy, 
				isCount,
				cell.EnableCount
			);
		}
	}

	private void responseBuy( SimpleJSON.JSONNode json ) {
		// If ItemGetShow returns false, ItemMailGetShow is called instead; the list is then
		// refilled without scrolling.
		if ( !MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow() ) {
			MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow();
		}
		setItems( false );
	}
}
