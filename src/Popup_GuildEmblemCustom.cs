/*
 * Lets the player change the guild emblem by picking an emblem background, a symbol and a colour
 * from three grids of eight cells, with a live preview. `onInit` builds the cells and numbers them
 * 1–8, and each cell reports its pick through `SetSelectedData`, which updates `lastEmblem`,
 * `lastSymbol` and `lastColor` and redraws the preview. `SetStartEmblem` seeds those three fields
 * with the guild's current emblem. Confirm sends the three numbers to the server, and
 * `ResponseGuildData` either shows an error message or closes the popup and refreshes the guild
 * info area.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_GuildEmblemCustom : PopupInstance<Popup_GuildEmblemCustom> 
{
	#region INIT_METHOD
	/// <summary>
	/// The static constructor sets popup flags before any instance exists: touches behind the popup
	/// are blocked, a background is shown, and tapping the background does not close the popup.
	/// </summary>
	static Popup_GuildEmblemCustom()
	{
		Popup_GuildEmblemCustom._IsPreventTouch = true;
		Popup_GuildEmblemCustom._IsBg = true;
		Popup_GuildEmblemCustom._IsBgExit = false;
		Popup_GuildEmblemCustom._PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildEmblemCustom/Popup_GuildEmblemCustom";
	}
	#endregion INIT_METHOD

	[SerializeField] private UIGrid _EmblemGrid;
	[SerializeField] private UIGrid _SymbolGrid;
	[SerializeField] private UIGrid _ColorGrid;
	[SerializeField] private UIButton _CancelButton;
	[SerializeField] private UIButton _ConfirmButton;

	[SerializeField] private GuildEmblem _GuildEmblem;

	List<Cell_GuildCreateData> _EmblemDataList;
	List<Cell_GuildCreateData> _SymbolDataList;
	List<Cell_GuildCreateData> _ColorDataList;

	/// <summary>
	/// These hold the numbers of the chosen parts. They are sent on confirm and stay 0 until
	/// SetStartEmblem or a cell pick sets them.
	/// </summary>
	int lastEmblem;
	int lastSymbol;
	int lastColor;

	System.Action<SimpleJSON.JSONNode> _ResponseCallback = null;
	System.Action<Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE, int> _EmblemSelectCallback = null;

	protected override void onInit()
	{
		base.onInit();

		_EmblemDataList = new List<Cell_GuildCreateData> ();
		_SymbolDataList = new List<Cell_GuildCreateData> ();
		_ColorDataList = new List<Cell_GuildCreateData> ();

		// The delegate binds OnClickButton by name and passes the button itself as its argument,
		// so a single handler can tell the two buttons apart by reference.
		EventDelegate cancelButtonDelegate = new EventDelegate();
		cancelButtonDelegate.Set (this, "OnClickButton");
		cancelButtonDelegate.parameters[0].value = _CancelButton;

		_CancelButton.onClick.Add (cancelButtonDelegate);

		EventDelegate confirmButtonDelegate = new EventDelegate ();
		confirmButtonDelegate.Set (this, "OnClickButton");
		confirmButtonDelegate.parameters[0].value = _ConfirmButton;

		_ConfirmButton.onClick.Add (confirmButtonDelegate);


		// One cell prefab serves all three grids; the data type passed to SetCreateData is what
		// makes each cell an emblem, symbol or colour cell.
		GameObject cellPrefab = Resources.Load ("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildCreateData") as GameObject;

		for (int i = 0; i < 8; i++) 
		{
			Cell_GuildCreateData addedCell = NGUITools.AddChild (_EmblemGrid.cachedGameObject, cellPrefab).GetComponent<Cell_GuildCreateData> ();

			addedCell.cachedTransform.localScale = new Vector3 (0.5f, 0.5f, 1f);

			// Cell numbers are 1-based: loop index 0..7 gives 1..8. The callback sends the cell's
			// type and number to SetSelectedData.
			addedCell.SetCreateData (Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.EMBLEM, i+1, SetSelectedData);

			addedCell.name = CommonNew.StrBuilder2.AppendFormat ("{0}", i + 1).ToString();

			_EmblemDataList.Add (addedCell);
		}

		for (int i = 0; i < 8; i++) 
		{
			Cell_GuildCreateData addedCell = NGUITools.AddChild (_SymbolGrid.cachedGameObject, cellPrefab).GetComponent<Cell_GuildCreateData> ();
			addedCell.cachedTransform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			addedCell.SetCreateData (Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.SYMBOL, i+1, SetSelectedData);
			addedCell.name = CommonNew.StrBuilder2.AppendFormat ("{0}", i + 1).ToString();
			_SymbolDataList.Add (addedCell);
		}

		for (int i = 0; i < 8; i++) 
		{
			Cell_GuildCreateData addedCell = NGUITools.AddChild (_ColorGrid.cachedGameObject, cellPrefab).GetComponent<Cell_GuildCreateData> ();
			addedCell.cachedTransform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			addedCell.SetCreateData (Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.COLOR, i+1, SetSelectedData);
			addedCell.name = CommonNew.StrBuilder2.AppendFormat ("{0}", i + 1).ToString();
			_ColorDataList.Add (addedCell);
		}

		// Each grid is repositioned once, after all eight of its children have been added.
		_EmblemGrid.Reposition ();
		_SymbolGrid.Reposition ();
		_ColorGrid.Reposition ();

	}

	protected override void onStart()
	{
		base.onStart ();
	}

	/// <summary>
	/// Clears the selection highlight on every cell in all three grids.
	/// </summary>
	void InitCellDatas()
	{
		for (int i = 0; i < _EmblemDataList.Count; i++) 
		{
			_EmblemDataList [i].SetSelected (false);
		}
		for (int i = 0; i < _SymbolDataList.Count; i++) 
		{
			_SymbolDataList [i].SetSelected (false);
		}
		for (int i = 0; i < _ColorDataList.Count; i++) 
		{
			_ColorDataList [i].SetSelected (false);
		}
	}

	void OnClickButton(UIButton targetButton)
	{
		if (targetButton == _ConfirmButton) 
		{
			// JSON 생성
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("emblem_no", lastEmblem.ToString ());
			param.Add ("emblem_shape_no", lastSymbol.ToString ());
			param.Add ("emblem_color_no", lastColor.ToString ());
			// 네트워크 통신
			SingleInstance<NetworkManager>.Instance.requestApi ("game_guild/guild_emblem_change.php", param, ResponseGuildData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
		}
		else if (targetButton == _CancelButton) 
		{
			onClickExit ();
		}
	}

	void ResponseGuildData(SimpleJSON.JSONNode json)
	{
		// Nothing further happens unless GuildManager.ResponseGuildJson returns true for the
		// reply.
		if ( SingleInstance<GuildManager>.Instance.ResponseGuildJson (json) )
		{
			if ( json["error"] != null )
			{
				string errorStr = string.Empty;

				// Only two error codes map to string keys; for any other code errorStr stays as
				// initialised.
				switch( (string)json["error"] )
				{
				case "already_guild_drop":
					errorStr = "GuildAlreadyDrop";
					break;
				case "no_guild_boss":
					errorStr = "GuildNetworkError";
					break;
				}

				// Whichever error is shown, closing the message runs ExitGuildScene.
				System.Action resultAction = SingleInstance<GuildManager>.Instance.ExitGuildScene;

				PopupInstance<Popup_Message>.Show().setPopupCencel (SingleInstance<StringManager>.Instance.getString (errorStr), resultAction);
			}
			else
			{
				// On success the popup hides itself and the guild info area is refreshed with a
				// null argument.
				PopupInstance<Popup_GuildEmblemCustom>.Hide ();
				SingleInstance<GuildManager> .Instance.AreaGuildShowInfo.SetGuildDataInfo (null);
			}
		}
	}

	/// <summary>
	/// Call this with the guild's current emblem after the popup shows. It clears every highlight,
	/// stores the three numbers and draws the preview from them.
	/// </summary>
	public void SetStartEmblem(int bgNo, int SymbolNo, int colorNo)
	{
		InitCellDatas ();
		lastEmblem = bgNo;
		lastSymbol = SymbolNo;
		lastColor = colorNo;
		_GuildEmblem.SetEmblemMark (lastEmblem, lastSymbol, lastColor);
	}

	// 셀 오브젝트 SetSelected() 호출
	public void SetSelectedData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE type, int typeNo)
	{
		List<Cell_GuildCreateData> dataList = null;
		switch (type) 
		{
		case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.EMBLEM:
			dataList = _EmblemDataList;
			lastEmblem = typeNo;
			break;
		case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.SYMBOL:
			dataList = _SymbolDataList;
			lastSymbol = typeNo;
			break;
		case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.COLOR:
			dataList = _ColorDataList;
			lastColor = typeNo;
			break;
		}
		for (int i = 0; i < dataList.Count; i++) 
		{
			dataList [i].SetSelected (false);
		}
		_GuildEmblem.SetEmblemMark (lastEmblem, lastSymbol, lastColor);
	}
}
