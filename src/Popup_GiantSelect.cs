/*
 * Lists the giants in the player's GiantList and lets the player view one, pick one for battle, or
 * buy one with giant pieces. Cells are created once and reused, and each has three click handlers
 * bound to the cell. Select and buy both go through the server and share ResponseGiant, which
 * clears the pending buy target and redraws the list. FocusGiant carries the giant from the buy
 * button through the confirm popup to RequestGiantBuy.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 대마수 선택 : 가진 대마수 중 전투에 쓸 대마수를 고르고, 없는 대마수는 조각으로 산다
/// </summary>
public class Popup_GiantSelect : PopupInstance<Popup_GiantSelect>
{
	public UIGrid GiantGrid;

	List<Cell_GiantSelect> CellList;
	/// <summary>
	/// The giant chosen for purchase. It is set by the buy click and cleared when any giant
	/// response arrives.
	/// </summary>
	Giant FocusGiant;

	static Popup_GiantSelect()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_GiantSelect/Popup_GiantSelect";
	}

	protected override void onInit()
	{
		base.onInit();
		CellList = new List<Cell_GiantSelect>();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("GiantSelectTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
			Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE);
		UpdateGiantList();
		setBackGround();
		HideUI();
	}

	void UpdateGiantList()
	{
		List<Giant> GiantList = MonoSingleInstance<AccountManager>.Instance.Player.GiantList;
		GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_GiantSelect/Cell_GiantSelect") as GameObject;
		// Cells are only added, never removed. Extra cells are hidden in the loop below.
		while (CellList.Count < GiantList.Count)
		{
			Cell_GiantSelect Cell = NGUITools.AddChild(GiantGrid.cachedGameObject, CellPrefab).GetComponent<Cell_GiantSelect>();
			// Handlers are bound to the cell rather than to a giant, so they read whatever giant
			// the cell shows at click time.
			AddCellEvent(Cell.GiantButton, "onClickGiantInfo", Cell);
			AddCellEvent(Cell.GiantSelectButton, "onClickGiantSelect", Cell);
			AddCellEvent(Cell.GiantBuyButton, "onClickGiantBuy", Cell);
			CellList.Add(Cell);
		}

		for (int i = 0; i < CellList.Count; i++)
		{
			bool IsUse = i < GiantList.Count;
			CellList[i].cachedGameObject.SetActive(IsUse);
			if (IsUse)
				CellList[i].UserGiant = GiantList[i];
		}
		GiantGrid.Reposition();
	}

	void AddCellEvent(UIButton Button, string Method, Cell_GiantSelect Cell)
	{
		EventDelegate Event = new EventDelegate(this, Method);
		// The cell becomes the handler's only argument.
		Event.parameters[0].value = Cell;
		Button.onClick.Add(Event);
	}

	void onClickGiantInfo(Cell_GiantSelect cell)
	{
		PopupInstance<Popup_GiantInfo>.Show().UserGiant = cell.UserGiant;
	}

	void onClickGiantSelect(Cell_GiantSelect cell)
	{
		// Giants that are not enabled cannot be selected, and the click does nothing.
		if (!cell.UserGiant.IsEnableGiant)
			return;
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("giant_no", cell.UserGiant.GiantNo.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_giant/giant_select.php", param, ResponseGiant, Popup_Loading.LoadingType.Basic);
	}

	void onClickGiantBuy(Cell_GiantSelect cell)
	{
		FocusGiant = cell.UserGiant;
		// The confirm shows the piece cost with a quantity of 1 and calls RequestGiantBuy if the
		// player accepts.
		PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(FocusGiant.GiantName, Color.white,
			SingleInstance<StringManager>.Instance.getString("GiantBuyMessage"), SingleInstance<StringManager>.Instance.getString("Buy"),
			RequestGiantBuy, Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE, FocusGiant.GiantBuyPiece, 1);
	}

	void RequestGiantBuy()
	{
		// The piece balance is checked again at the moment of purchase. A cleared FocusGiant stops
		// the request.
		if (FocusGiant == null || !MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE, FocusGiant.GiantBuyPiece, true))
			return;
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("giant_no", FocusGiant.GiantNo.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_giant/giant_buy.php", param, ResponseGiant, Popup_Loading.LoadingType.Basic);
	}

	void ResponseGiant(JSONNode data)
	{
		// The response content is not read. The list is simply redrawn from the player's current
		// giant list.
		FocusGiant = null;
		UpdateGiantList();
	}
}
