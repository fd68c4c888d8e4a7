/*
 * Shows one guild as a row in the join list and lets the player select it or send or cancel a join
 * request. The TargetData setter fills the labels, emblem, highlight and button style from the
 * guild data. A click on the row records the selection in the shared static selectedCell and
 * GuildData.DataNoOrderSelected, then shows the guild in the manager's info area. A click on the
 * join button calls the request or cancel endpoint. The response updates the manager's all-guild
 * and requested lists and asks the owning Cell_GuildList to redraw the active tab.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Cell_GuildJoinData : Common_Init
{
	/// <summary>
	/// The last row clicked, shared by every row so that a new click can turn off the previous
	/// highlight.
	/// </summary>
	public static Cell_GuildJoinData selectedCell;

	#region EditorValue
	[SerializeField]
	GuildEmblem GuildEmblemData;

	[SerializeField]
	UILabel UserRank;

	[SerializeField]
	UILabel GuildName;

	[SerializeField]
	UILabel GuildMembers;

	[SerializeField]
	UIButton GuildJoinButton;

	[SerializeField]
	UILabel GuildJoinButtonLabel;

	[SerializeField]
	UISprite BgSprite;

	[SerializeField]
	UIButton GuildCellButton;

	public UIDragScrollView DragScrollView;

	public UIDragScrollView DragScrollViewButton;

	/// <summary>
	/// Owning list, set by Cell_GuildList when it creates the rows and used to redraw after a join
	/// response.
	/// </summary>
	public Cell_GuildList Cell_GuildListInfo;

	/// <summary>
	/// Tab the owning list was on when it last bound this row; it picks which manager list is
	/// redrawn after a request.
	/// </summary>
	public Cell_GuildList.ENUM_GUILD_SORT_TYPE GuildNewTabType;

	/// <summary>
	/// Optional outside button whose enabled state follows the request result; it stays null unless
	/// the list passed one in when it created its rows.
	/// </summary>
	public UIButton GuildJoinAreaButton;
	#endregion

	#region DataValue
	GuildData GuildData;
	#endregion

	#region Property
	public GuildData TargetData
	{
		get
		{
			return this.GuildData;
		}
		set
		{
			this.GuildData = value;

			UserRank.text = this.GuildData.GuildInfo.Rank.ToString ();
			// An empty or null name shows a fixed placeholder literal instead.
			GuildName.text = string.IsNullOrEmpty (this.GuildData.GuildInfo.Name) ? "길드명" : this.GuildData.GuildInfo.Name;
			SingleInstance<GuildManager>.Instance.SetGuildMemberCount (GuildMembers, this.GuildData.GuildInfo.MemberCount);
			GuildEmblemData.SetEmblemMark (this.GuildData.GuildInfo.EmblemBgNo, this.GuildData.GuildInfo.EmblemSymbolNo, this.GuildData.GuildInfo.EmblemColorNo);

			UpdateSelectedBgStatus ();
			UpdateJoinButtonStatus ();
		}
	}
	#endregion

	protected override void onInit ()
	{
		base.onInit ();

		BgSprite.cachedGameObject.SetActive (false);

		EventDelegate ClickButton = new EventDelegate ();
		// NGUI binds the handler by method name, so renaming OnClickButton breaks both buttons.
		// Each delegate passes its own button as the parameter, so the handler can tell them
		// apart.
		ClickButton.Set (this, "OnClickButton");
		ClickButton.parameters[0].value = GuildJoinButton;
		GuildJoinButton.onClick.Add (ClickButton);

		EventDelegate ClickButtonArea = new EventDelegate ();
		ClickButtonArea.Set (this, "OnClickButton");
		ClickButtonArea.parameters[0].value = GuildCellButton;
		GuildCellButton.onClick.Add (ClickButtonArea);
	}

	protected override void onStart ()
	{
		base.onStart ();		
	}
	#region EventMethod
	void OnClickButton (UIButton targetButton)
	{
		if (this.GuildData != null) {
			// Only the previous selectedCell is turned off here; other pooled rows correct their
			// highlight when they are rebound through UpdateSelectedBgStatus.
			if (targetButton == GuildCellButton) {
				if (selectedCell != null) {
					selectedCell.SelectedBgStatus (false);
				}

				SelectedBgStatus (true);

				selectedCell = this;
				GuildData.DataNoOrderSelected = this.GuildData.DataNo;

				SingleInstance<GuildManager>.Instance.Cell_GuildInfoArea.SetGuildDataInfo (this.GuildData);
			} else if (targetButton == GuildJoinButton) {
				// The current flag picks the endpoint: a pending request is cancelled, otherwise a
				// new request is sent. Both send only the guild number.
				if (TargetData.IsRequestJoinStatus) {
					Dictionary<string, string> param = new Dictionary<string, string> ();
					param.Add ("guild_no", this.GuildData.GuildInfo.No.ToString ());
					SingleInstance<NetworkManager>.Instance.requestApi ("game_guild/guild_request_cancel.php", param, ResponseGuildRequestData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true ,true);
				} else {
					Dictionary<string, string> param = new Dictionary<string, string> ();
					param.Add ("guild_no", this.GuildData.GuildInfo.No.ToString ());
					SingleInstance<NetworkManager>.Instance.requestApi ("game_guild/guild_request.php", param, ResponseGuildRequestData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true ,true);
				}
			}
		}
	}
	#endregion

	#region NetworkProcess
	void ResponseGuildRequestData (JSONNode json)
	{
		// Both manager checks must pass before any local list or UI state changes; otherwise the
		// response is ignored.
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson (json)) {
			if (SingleInstance<GuildManager>.Instance.ResponseGuildRequestData (json)) {
				if (GuildJoinAreaButton != null) {
					GuildJoinAreaButton.isEnabled = TargetData.IsRequestJoinStatus;
				}

				// If TargetData still shows a pending request, the response is treated as a
				// cancel. The guild leaves the requested list and its entry in the all-guild list
				// is cleared. Otherwise the all-guild entry is flagged and appended to the
				// requested list.
				if (TargetData.IsRequestJoinStatus) {
					GuildData findGuildData = SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Find (target => target.GuildInfo.No == TargetData.GuildInfo.No);
					GuildData findGuildDataAll = SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList.Find (target => target.GuildInfo.No == TargetData.GuildInfo.No);

					if (findGuildData != null) {
						SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Remove (findGuildData);
					}

					if (findGuildDataAll != null) {
						findGuildDataAll.IsRequestJoinStatus = false;
					}
					
					PopupInstance<Popup_Message>.Show ().setPopupConfirm (SingleInstance<StringManager>.Instance.getString ("GuildRequestJoinCancel"), null, null, null, SingleInstance<StringManager>.Instance.getString ("ConFirm"));
				} else {
					GuildData findGuildData = SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList.Find (target => target.GuildInfo.No == TargetData.GuildInfo.No);

					if (findGuildData != null) {
						findGuildData.IsRequestJoinStatus = true;
						SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Add (findGuildData);
					}

					PopupInstance<Popup_Message>.Show ().setPopupConfirm (SingleInstance<StringManager>.Instance.getString ("GuildRequestJoin"), null, null, null, SingleInstance<StringManager>.Instance.getString ("ConFirm"));
				}

				// Redraws through setGuildList so the changed flags reach every visible row,
				// including this one's join button label.
				switch (GuildNewTabType) {
					case Cell_GuildList.ENUM_GUILD_SORT_TYPE.TOP_GUILD:
						Cell_GuildListInfo.setGuildList (true, SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList);
						break;
					
					case Cell_GuildList.ENUM_GUILD_SORT_TYPE.REQUEST_JOIN_GUILD:
						Cell_GuildListInfo.setGuildList (true, SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList);
						break;
				}
			}
		}
	}
	#endregion
	#region NonEventMethod
	void ExitPopup ()
	{
		PopupInstance<Popup_GuildNew>.Hide ();
	}
	#endregion
	public void SelectedBgStatus (bool isOn)
	{
		BgSprite.cachedGameObject.SetActive (isOn);
	}

	public void UpdateSelectedBgStatus ()
	{
		// Clears the highlight first, so a reused row that no longer holds the selected data
		// number ends up unhighlighted.
		SelectedBgStatus (false);

		if (this.GuildData != null && GuildData.DataNoOrderSelected == this.GuildData.DataNo) {
			SelectedBgStatus (true);
		}
	}

	public void UpdateJoinButtonStatus ()
	{
		// A pending request shows the "GuildJoinRequestOff" text on the scale_btn6 sprite in
		// white. Otherwise it shows "GuildJoinRequestOn" on scale_btn2 in dark grey, RGB 40/40/40
		// out of 255. With no data, the button keeps whatever it last showed.
		if (this.GuildData != null) {
			if (this.GuildData.IsRequestJoinStatus) {
				GuildJoinButtonLabel.text = SingleInstance<StringManager>.Instance.getString ("GuildJoinRequestOff");
				GuildJoinButton.normalSprite = "scale_btn6";
				GuildJoinButtonLabel.color = Color.white;
			} else {
				GuildJoinButtonLabel.text = SingleInstance<StringManager>.Instance.getString ("GuildJoinRequestOn");
				GuildJoinButton.normalSprite = "scale_btn2";
				GuildJoinButtonLabel.color = new Color (40 / 255f, 40 / 255f, 40 / 255f);
			}
		}
	}
}
