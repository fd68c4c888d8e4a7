/*
 * Shows one guild member as a row: rank, level, nickname, four statistic texts and a small
 * creature icon. The TargetData setter fills these from the member's guild data. Clicking the row
 * moves the selection highlight through the shared static selectedCell and
 * GuildMemberData.DataNoOrderSelected. If IsMemberDetailInfoShow is set, the click also opens the
 * member detail popup.
 */
using UnityEngine;
using SimpleJSON;

public class Cell_GuildMemberData : Common_Init
{
	public static Cell_GuildMemberData selectedCell;

	#region EditorValue
	[SerializeField]
	UILabel RankLabel;

	[SerializeField]
	UILabel LevelLabel;

	[SerializeField]
	UISprite LevelMark;

	[SerializeField]
	UILabel NickLabel;

	[SerializeField]
	UILabel Data1Label;

	[SerializeField]
	UILabel Data2Label;

	[SerializeField]
	UILabel Data3Label;

	[SerializeField]
	UILabel Data4Label;

	[SerializeField]
	UIButton CellButton;

	[SerializeField]
	UISprite BgSprite;

	[SerializeField]
	UIWidget Wiget;

	public UIDragScrollView DragScrollView;

	/// <summary>
	/// Creature icon, created from a prefab in onInit and filled by the TargetData setter.
	/// </summary>
	Cell_ItemDefaultInfo UserDefaultInfo;
	#endregion

	#region DataValue
	GuildMemberData GuildMemberData;
	#endregion

	#region Property
	public GuildMemberData TargetData
	{
		get
		{
			return this.GuildMemberData;
		}
		set
		{
			this.GuildMemberData = value;

			// A member with no guild creature gets a freshly built Ability(100000) as a fallback,
			// so the icon always has an object to show.
			Ability useData = this.GuildMemberData.GuildUser.UserGuildData.GuildCreature;
			UserDefaultInfo.UserObj = useData == null ? new Ability(100000) : useData;

			RankLabel.text = this.GuildMemberData.RankNo.ToString ();
			SingleInstance<GameManager>.Instance.setUserLevelLabel (LevelLabel, LevelMark, this.GuildMemberData.GuildUser.Level.Value, -3);
			NickLabel.text = this.GuildMemberData.GuildUser.NickName;
			Data1Label.text = this.GuildMemberData.GuildUser.UserGuildData.GuildAccrueDominateRateText;
			Data2Label.text = this.GuildMemberData.GuildUser.UserGuildData.GuildAccrueJoinBattleCountText;
			Data3Label.text = this.GuildMemberData.GuildUser.UserGuildData.GuildAccrueBattleWinRateText;
			Data4Label.text = this.GuildMemberData.GuildUser.UserGuildData.GuildRecentAttendText;

			UpdateSelectedBgStatus ();
		}
	}
	#endregion

	/// <summary>
	/// Set to true in onInit. Code that turns it off keeps the highlight on click but skips the
	/// detail popup.
	/// </summary>
	public bool IsMemberDetailInfoShow;

	protected override void onInit ()
	{
		base.onInit ();
		IsMemberDetailInfoShow = true;

		if (UserDefaultInfo == null) {
			UserDefaultInfo = NGUITools.AddChild (cachedGameObject, Resources.Load ("Prefabs/UI/Common/Cell_ItemDefault") as GameObject).GetComponent<Cell_ItemDefaultInfo> ();
			// Puts the icon at 24% of the widget width measured from its left edge: x = width·0.24
			// − width·0.5. For a width of 600 that gives −156. It is also scaled to 70%.
			UserDefaultInfo.cachedTransform.localPosition = new Vector3 (Wiget.width * 0.24f - Wiget.width * 0.5f, 0f, 0f);
			UserDefaultInfo.cachedTransform.localScale = new Vector3 (0.7f, 0.7f, 1f);
		}

		EventDelegate ClickButton = new EventDelegate ();
		ClickButton.Set (this, "OnClickButton");
		ClickButton.parameters[0].value = CellButton;
		CellButton.onClick.Add (ClickButton);
	}

	protected override void onStart ()
	{
		base.onStart ();		
	}

	#region EventMethod
	void OnClickButton (UIButton targetButton)
	{
		if (this.GuildMemberData != null) {
			// Only the previously clicked row is turned off directly; recycled rows fix their own
			// highlight when they are rebound.
			if (selectedCell != null) {
				selectedCell.SelectedBgStatus (false);
			}

			SelectedBgStatus (true);

			selectedCell = this;
			GuildMemberData.DataNoOrderSelected = this.GuildMemberData.DataNo;

			if (IsMemberDetailInfoShow) {
				PopupInstance<Popup_GuildMember>.Show ().SetMemberData (MonoSingleInstance<AccountManager>.Instance.Player, this.GuildMemberData);
			}
		}
	}
	#endregion

	public void UpdateSelectedBgStatus ()
	{
		// Clears the highlight first, so a pooled row showing a different member does not keep a
		// stale highlight.
		SelectedBgStatus (false);

		if (this.GuildMemberData != null && GuildMemberData.DataNoOrderSelected == this.GuildMemberData.DataNo) {
			SelectedBgStatus (true);
		}
	}
		
	public void SelectedBgStatus (bool isOn)
	{
		BgSprite.cachedGameObject.SetActive (isOn);
	}
}
