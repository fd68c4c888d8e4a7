/*
 * Popup shown to a player without a guild, offering to join one or create one. Both buttons share
 * one handler, which hides this popup and opens the new-guild popup on the join or create tab that
 * matches the pressed button.
 */
using UnityEngine;

public class Popup_GuildReady : PopupInstance<Popup_GuildReady> {

	[SerializeField] private UIButton GuildJoinButton;
	[SerializeField] private UIButton GuildCreateButton;

	public Popup_GuildReady() { }

	/// <summary>
	/// Static setup for the popup base: touch blocking, a background that does not close the popup
	/// when tapped, and the prefab path.
	/// </summary>
	static Popup_GuildReady() {
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildReady/Popup_GuildReady";
	}

	protected override void ShowProcess() {
		base.ShowProcess();
	}

	public override void SceneUpdate() {
		base.SceneUpdate();
	}

	protected override void onInit() {
		//-- 상위 초기화.
		base.onInit();

		EventDelegate OnClick1 = new EventDelegate();
		OnClick1.Set(this, "OnClickGuildButton");
		OnClick1.parameters [0].value = GuildJoinButton;
		GuildJoinButton.onClick.Add (OnClick1);

		EventDelegate OnClick2 = new EventDelegate();
		OnClick2.Set(this, "OnClickGuildButton");
		OnClick2.parameters [0].value = GuildCreateButton;
		GuildCreateButton.onClick.Add (OnClick2);
	}

	protected override void onStart() {
		//-- 상위 스타트.
		base.onStart();
	}

	protected override void UIUpdate() {
		base.UIUpdate ();
		// Each UI refresh adds the guild navigation title with gold, cash and stamina counters.
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"),
			GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
			new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA });
	}
		
	private void OnClickGuildButton(UIButton targetButton)
	{
		Hide ();

		if (targetButton == GuildJoinButton)//--가입
		{
			Popup_GuildNew popup = Popup_GuildNew.Show ();
			popup.SetTabType (Popup_GuildNew.ENUM_GUILD_NEW_TAB.GUILD_JOIN);
		}
		else if (targetButton == GuildCreateButton)//--생성
		{
			Popup_GuildNew popup = Popup_GuildNew.Show ();
			popup.SetTabType (Popup_GuildNew.ENUM_GUILD_NEW_TAB.GUILD_CREATE);
		}
	}
}
