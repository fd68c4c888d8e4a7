/*
 * Runs the guild exchange shop popup. It has two type tabs (creature and item), a scrolling list
 * of creature book categories, and a scrolling list of exchange cells. Showing the popup selects
 * the hero tab, which refreshes the piece count and selects the first category; that sets
 * `SelectBookTab` and loads its pieces into `ShopItemList` through `setItems`. Both scroll views
 * pull rows through count and cell callbacks that read the shared `TabType`, `SelectBookTab`,
 * `ShopItemList` and `BookTabList`. The item tab shows a prepare label instead of a list. Tapping
 * a cell asks for confirmation, buys one piece, then refreshes the count and the list without
 * resetting the scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_GuildExChangeShop : Popup_UpDownAnimation<Popup_GuildExChangeShop>
{

	/// <summary>
	/// The TabList tracks the two type buttons; the int returned by onClickEvent is cast straight
	/// to Piece.ENUM_PIECE_TYPE.
	/// </summary>
	TabList _tabList;

    Piece.ENUM_PIECE_TYPE TabType;
    [SerializeField] UIButton HeroTab;
    [SerializeField] UIButton EquipTab;

	[SerializeField] UltimateScroll _UlScrollView;
	[SerializeField] UltimateScroll catScrollView;

	[SerializeField] UISprite GuildGrade;
	[SerializeField] UILabel GuildGradeLabel;
	[SerializeField] UILabel GuildGradeTitleLabel;

	[SerializeField] UILabel PrepareLabel;

	[SerializeField] UISprite pieceSprite;
	[SerializeField] UILabel pieceCountLabel;

	List<Piece> ShopItemList;
	List<Cell_GuildExchangeShop> MarketCellList;

	List<Cell_GuildExchangeShopCatTap> CatTabCellList;

	List<Popup_Squad.BookTab> BookTabList;

	Popup_Squad.BookTab SelectBookTab;
	int creaturePieceNo;
	int equipPieceNo;

	#region INIT_METHOD
	static Popup_GuildExChangeShop()
	{
		Popup_GuildExChangeShop._IsPreventTouch = true;
		Popup_GuildExChangeShop._IsBg = true;
		Popup_GuildExChangeShop._IsBgExit = false;
		Popup_GuildExChangeShop._PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildExChangeShop/Popup_GuildExChangeShop";
	}
	#endregion INIT_METHOD

	protected override void onInit()
	{
		base.onInit ();
		_tabList = new TabList ();

		_tabList.AddTab (HeroTab);
		_tabList.AddTab (EquipTab);
		EventDelegate ETDelegate = new EventDelegate();
		ETDelegate.Set(this, "onClickTypeTab");
		ETDelegate.parameters[0].value = EquipTab;
		EquipTab.onClick.Add(ETDelegate);

		EventDelegate HTDelegate = new EventDelegate();
		HTDelegate.Set(this, "onClickTypeTab");
		HTDelegate.parameters[0].value = HeroTab;
		HeroTab.onClick.Add(HTDelegate);

		// The hero tab is selected first, and its returned value becomes the starting TabType.
		TabType = (Piece.ENUM_PIECE_TYPE)_tabList.onClickEvent (HeroTab);

		BookTabList = SingleInstance<ClientDataManager>.Instance.getCreatureBookTabData ();

		// The number of the first CREATURE_PIECE item is used, so that list must hold at least one
		// entry.
		creaturePieceNo = SingleInstance<ClientDataManager>.Instance.getItemListWithType (Item.ENUM_ITEM_TYPE.CREATURE_PIECE)[0].ItemNo;

		pieceCountLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.getPieceCount(creaturePieceNo).ToString ("N0");

	}

	/// <summary>
	/// Passing skipCheck true forces the first category to reload even when it is already selected.
	/// CatTabCellList must hold at least one cell.
	/// </summary>
	void initCatScrolView()
	{
		setCatTabScroll (true);
		onClickCatTab (CatTabCellList[0], true);
	}

	/// <summary>
	/// Shared handler for both type tabs. TabType is updated first because refreshPieceCount and
	/// setItems both read it.
	/// </summary>
	void onClickTypeTab(UIButton button)
	{
		TabType = (Piece.ENUM_PIECE_TYPE)_tabList.onClickEvent (button);

		refreshPieceCount ();
		initCatScrolView ();


	}

	/// <summary>
	/// The icon and owned count follow TabType: creature pieces for CREATURE, equip pieces for
	/// ITEM.
	/// </summary>
	void refreshPieceCount()
	{
		switch (TabType) 
		{
		case Piece.ENUM_PIECE_TYPE.CREATURE:
			pieceSprite.spriteName = "piece_hero";
			pieceCountLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.getPieceCount (creaturePieceNo).ToString ("N0");
			break;
		case Piece.ENUM_PIECE_TYPE.ITEM:
			pieceSprite.spriteName = "piece_equip";
			pieceCountLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.getPieceCount (equipPieceNo).ToString ("N0");
			break;
		}
	}

	protected override void onStart() 
	{
		base.onStart();

		initCatScrolView ();

		Guild.ENUM_GUILD_GRADE myGrade = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade;

		SingleInstance<GameManager>.Instance.SetGuildGradeMark (GuildGrade, myGrade);
		SingleInstance<GameManager>.Instance.SetGuildGradeName (GuildGradeLabel, myGrade);

		NGUIManager.WidgetsSort (GuildGrade.transform.parent.gameObject, 5.0f, UIWidget.Pivot.Right);

	}

	protected override void UIUpdate()
	{
		base.UIUpdate ();
		// The navigation bar shows the localized title and the gold, cash and guild coin
		// currencies.
		popupScript.AddGlobalNavi (SingleInstance<StringManager>.Instance.getString("GuildExchabgeShop"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[] {  Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN });
	}

	protected override void ResponseExit ()
	{
		base.ResponseExit ();
		// Guild lobby data is refreshed when the popup exits.
		SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate ();
	}

	protected override void FinishMoveOn ()
	{
		base.FinishMoveOn ();
		HideUI ();
	}

	protected override void ShowProcess()
	{
		// Each showing starts on the hero tab, before the base show logic runs.
		onClickTypeTab (HeroTab);

		base.ShowProcess ();
	}

	void setItems(bool reposition=true)
	{
		// The ITEM tab shows the prepare label, hides the list and the piece icon, and returns
		// without loading any data.
		if (TabType == Piece.ENUM_PIECE_TYPE.ITEM) 
		{
			PrepareLabel.cachedGameObject.SetActive (true);
			_UlScrollView.cachedGameObject.SetActive (false);
			pieceSprite.cachedGameObject.SetActive (false);
			return;
		}

		pieceSprite.cachedGameObject.SetActive (true);
		PrepareLabel.cachedGameObject.SetActive (false);
		_UlScrollView.cachedGameObject.SetActive (true);
		// The creature pieces are reloaded for the selected category on every call.
		ShopItemList = SingleInstance<ClientDataManager>.Instance.getPieceCreatureData(SelectBookTab.BookNo);
		// Cells are created and their click delegates attached only on first use.
		// setUltimateScroll returns pooled cells that are later refilled through setItemListCell.
		if( _UlScrollView.IsInit == false )
		{
			GameObject cellPrefab = Resources.Load ("Prefabs/UI/Popup/Popup_Guild/GuildExChangeShop/Cell_GuildExchangeShop") as GameObject;
			MarketCellList = _UlScrollView.setUltimateScroll<Cell_GuildExchangeShop>( cellPrefab, getItemListCount, setItemListCell );

			for( int i = 0 ; i < MarketCellList.Count ; ++i )
			{
				Cell_GuildExchangeShop tempCell = MarketCellList[i];

				EventDelegate tempED = new EventDelegate();
				tempED.Set(this, "onClickCell");
				tempED.parameters[0].value = tempCell;
				tempCell.Button.onClick.Add(tempED);
			}


		}

		// Passing false keeps the scroll position, as confirmBuy does after a purchase.
		if (reposition) 
		{
			_UlScrollView.ResetPosition ();
		}
		// Every live cell is refilled through setItemListCell.
		_UlScrollView.CallNotiAllCell ();
	}

	/// <summary>
	/// Returns 0 while ShopItemList is still null, before the first load.
	/// </summary>
	int getItemListCount()
	{
		if (ShopItemList != null) 
		{
			return ShopItemList.Count;
		}
		return 0;
	}

	/// <summary>
	/// CellIndex selects the pooled cell and index selects the data row. currentPieceNo is set
	/// before piece because the piece setter reads it.
	/// </summary>
	void setItemListCell( int CellIndex, int index )
	{
		switch (TabType) 
		{
		case Piece.ENUM_PIECE_TYPE.CREATURE:
			MarketCellList [CellIndex].currentPieceNo = creaturePieceNo;
			break;
		case Piece.ENUM_PIECE_TYPE.ITEM:
			MarketCellList [CellIndex].currentPieceNo = equipPieceNo;
			break;
		}
		MarketCellList[CellIndex].piece = ShopItemList[index];
	}

	void onClickCell(Cell_GuildExchangeShop cell)
	{
		Popup_Confirm popup = PopupInstance<Popup_Confirm>.Show ();
		popup.setMessage (CommonNew.StrBuilder.AppendFormat (SingleInstance<StringManager>.Instance.getString ("GuildExchangeShopConfirmTitle"), cell.piece.CompleteTarget.ObjectName).ToString() );
		// The lambda captures the cell and reads cell.piece only when the confirm callback runs.
		popup.setConfirmCallback (()=> {
			confirmBuy(cell.piece);
		});

	}
		
	void confirmBuy(Piece piece)
	{
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add ("piece_no", piece.No.ToString ());
		// Each purchase requests exactly one exchange.
		param.Add ("piece_count", "1");

		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_buy_piece.php", param,(json)=>
			{
				// If ItemGetShow returns false, ItemMailGetShow is called instead.
				if (MonoSingleInstance<AccountManager> .Instance.Player.ItemGetShow() == false)
				{
					MonoSingleInstance<AccountManager> .Instance.Player.ItemMailGetShow();
				}

				// After the reply, the owned count and the list are refreshed, keeping the list's
				// scroll position.
				refreshPieceCount();
				
				setItems(false);
			}
			, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	#region DragCAtTAb
	/// <summary>
	/// 카테고리 탭 설정.
	/// </summary>
	/// <param name="IsReposition">스탭을 0번째로 돌릴지? 기본은 돌립니다.</param>
	void setCatTabScroll(bool IsReposition = true)
	{
		// The category cells are built once. Each delegate passes skipCheck false, so tapping the
		// tab that is already selected does nothing.
		if( catScrollView.IsInit == false )
		{
			GameObject cellPrefab = Resources.Load( "Prefabs/UI/Popup/Popup_Guild/GuildExChangeShop/Cell_GuildExchangeShopCatTap" ) as GameObject;
			CatTabCellList = catScrollView.setUltimateScroll<Cell_GuildExchangeShopCatTap>
				(cellPrefab, getCatTabScrollCount, setCatTabScrollCell);

			for( int i = 0 ; i < CatTabCellList.Count ; ++i )
			{
				EventDelegate tempED = new EventDelegate();
				tempED.Set( this, "onClickCatTab" );
				tempED.parameters[0].value = CatTabCellList[i];
				tempED.parameters[1].value = false;

				CatTabCellList[i].Button.onClick.Add( tempED );
			}
		}

		if( IsReposition == true )
		{
			catScrollView.ResetPosition();
		}
		catScrollView.CallNotiAllCell();
	}

	int getCatTabScrollCount()
	{
		return BookTabList.Count;
	}

	void setCatTabScrollCell( int CellIndex, int Index )
	{
		// Passing SelectBookTab lets a recycled cell work out its own highlight.
		CatTabCellList[CellIndex].setCell( BookTabList[Index], SelectBookTab );
	}

	void onClickCatTab( Cell_GuildExchangeShopCatTap tab, bool skipCheck=false )
	{
		// Re-tapping the current category is ignored unless skipCheck is true.
		if( tab.UserBookTab == SelectBookTab && skipCheck == false )
		{
			return;
		}

		SelectBookTab = tab.UserBookTab;

		// Exactly one live cell, the tapped one, ends up highlighted; then setItems reloads the
		// list and resets its scroll.
		for( int i = 0 ; i < CatTabCellList.Count ; ++i )
		{
			Cell_GuildExchangeShopCatTap c = CatTabCellList[i];
			c.selected( c == tab );
		}

		setItems();
	}
	#endregion DragCAtTAb

}
