/*
 * Shows the guild entry popup with a join tab and a create tab. Choosing the join tab requests the
 * guild top list from the server. An empty result switches to the create tab and sets a flag, and
 * FinishMoveOn later turns that flag into a one-time "GuildNotExist" message. A non-empty result
 * shows the join area and passes the raw response to it. Choosing the create tab only swaps which
 * area is active.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_GuildNew : Popup_UpDownAnimation<Popup_GuildNew>
{
	public enum ENUM_GUILD_NEW_TAB
	{
		GUILD_JOIN,
		GUILD_CREATE,
	}

	TabList GuildTypeTab;
	ENUM_GUILD_NEW_TAB TabType;

	#region EditorValue
	[SerializeField]
	UIButton _guildJoinTab;

	[SerializeField]
	UIButton _guildCreateTab;

	[SerializeField]
	Cell_GuildJoin _guildJoinArea;

	[SerializeField]
	Cell_GuildCreate _guildCreateArea;
	#endregion

	#region DataValue
	/// <summary>
	/// Set when the top list comes back empty and consumed once by FinishMoveOn.
	/// </summary>
	bool isNotExistGuildStatus;
	#endregion

	static Popup_GuildNew ()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildNew/Popup_GuildNew";	
	}

	protected override void ShowProcess ()
	{
		base.ShowProcess ();		
	}

	public override void SceneUpdate ()
	{
		base.SceneUpdate ();
	}

	protected override void onInit ()
	{
		base.onInit ();
		isNotExistGuildStatus = false;

		GuildTypeTab = new TabList ();
		// The join tab is added first, so TabList returns 0 for it and 1 for create, matching
		// ENUM_GUILD_NEW_TAB.
		GuildTypeTab.AddTab (_guildJoinTab);
		GuildTypeTab.AddTab (_guildCreateTab);

		EventDelegate ClickTabGuildJoinTab = new EventDelegate ();
		ClickTabGuildJoinTab.Set (this, "onClickTypeTab");
		ClickTabGuildJoinTab.parameters[0].value = _guildJoinTab;
		_guildJoinTab.onClick.Add (ClickTabGuildJoinTab);

		EventDelegate ClickTabGuildCreateTab = new EventDelegate ();
		ClickTabGuildCreateTab.Set (this, "onClickTypeTab");
		ClickTabGuildCreateTab.parameters[0].value = _guildCreateTab;
		_guildCreateTab.onClick.Add (ClickTabGuildCreateTab);
	}

	protected override void onStart ()
	{
		base.onStart ();
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();

		popupScript.AddGlobalNavi (SingleInstance<StringManager>.Instance.getString ("Guild"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[]{ Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA });
	}

	protected override void FinishMoveOn ()
	{
		base.FinishMoveOn ();

		HideUI ();

		// The flag is reset before the message is shown, so the notice appears once per empty
		// result.
		if (isNotExistGuildStatus) {
			isNotExistGuildStatus = false;

			PopupInstance<Popup_Message>.Show ().setPopupConfirm (SingleInstance<StringManager>.Instance.getString ("GuildNotExist"), null, null, null, null);
		}
	}		

	/// <summary>
	/// Goes through onClickTypeTab so the tab highlight and the matching area or request update
	/// exactly as a real click would.
	/// </summary>
	public void SetTabType (ENUM_GUILD_NEW_TAB type)
	{
		switch (type) {
			case ENUM_GUILD_NEW_TAB.GUILD_JOIN:
				onClickTypeTab (_guildJoinTab);
				break;

			case ENUM_GUILD_NEW_TAB.GUILD_CREATE:
				onClickTypeTab (_guildCreateTab);
				break;
		}
	}

	void onClickTypeTab (UIButton button)
	{
		TabType = (ENUM_GUILD_NEW_TAB)GuildTypeTab.onClickEvent (button);

		switch (TabType) {
			case ENUM_GUILD_NEW_TAB.GUILD_JOIN:
				Dictionary<string, string> param = new Dictionary<string, string> ();
				param.Add ("top_type", "0");
				param.Add ("is_request", "1");
				SingleInstance<NetworkManager>.Instance.requestApi ("game_guild/guild_top_list.php", param, ResponseGuildTopListData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true ,true);
				break;

			case ENUM_GUILD_NEW_TAB.GUILD_CREATE:
				_guildCreateArea.cachedGameObject.SetActive (true);
				_guildJoinArea.cachedGameObject.SetActive (false);
				break;
		}
	}

	#region NetworkMethod
	void ResponseGuildTopListData (JSONNode data)
	{
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson (data)) {
			var guildNewDataList = SingleInstance<GuildManager>.Instance.GetGuildNewDataList (data);

			// A null or empty list counts as no guilds, and the popup falls back to the create tab
			// through SetTabType.
			if (guildNewDataList == null || guildNewDataList.Count == 0) {
				isNotExistGuildStatus = true;
				SetTabType (ENUM_GUILD_NEW_TAB.GUILD_CREATE);
			} else {
				_guildCreateArea.cachedGameObject.SetActive (false);
				_guildJoinArea.cachedGameObject.SetActive (true);

				_guildJoinArea.ResponseGuildData (data);
			}
		}
	}
	#endregion
}
