/*
 * Tells the player they were removed from a guild, showing the guild name and a localized reason,
 * and leaves the guild scene on confirm.
 */
using UnityEngine;

/// <summary>
/// 길드에서 추방되었음을 알리는 팝업. 확인하면 길드 로비에서 나간다.
/// </summary>
public class Popup_GuildBanNoti : PopupInstance<Popup_GuildBanNoti>
{
	public UILabel MessageLabel;
	public UILabel ReasonLabel;
	public UIButton ConfirmButton;

	static Popup_GuildBanNoti()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/Popup_GuildBanNoti";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickConfirm");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}

	/// <summary>
	/// BanKind : 추방 사유 번호, BanName : 길드 이름
	/// </summary>
	public void SetGuildBanNoti(int BanKind, string BanName)
	{
		MessageLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildBanNoti"), BanName).ToString();
		// The reason's text key is built from the number. For example, BanKind 2 looks up
		// GuildBanReason2.
		ReasonLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("GuildBanReason{0}", BanKind).ToString());
	}

	void onClickConfirm()
	{
		// The popup closes first, then the guild manager leaves the guild scene.
		onClickExit();
		SingleInstance<GuildManager>.Instance.ExitGuildScene();
	}
}
