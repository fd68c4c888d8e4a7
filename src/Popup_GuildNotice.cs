/*
 * Lets the player edit the guild notice in a text field limited to 50 characters. Confirm sends
 * the text to the server after turning line breaks into spaces. Cancel closes the popup. A
 * response with an error key shows the matching message. Two of those error messages exit the
 * guild scene when dismissed. A response with no error closes the popup and refreshes the guild
 * info area.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_GuildNotice : PopupInstance<Popup_GuildNotice>
{
	#region EditorValue
	[SerializeField]
	UIButton _ConfirmButton;

	[SerializeField]
	UIButton _CancelButton;

	[SerializeField]
	UIInput _Input;
	#endregion

	static Popup_GuildNotice ()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildNotice/Popup_GuildNotice";
	}

	protected override void onInit ()
	{
		base.onInit ();

		_Input.activeTextColor = Color.black;
		_Input.label.color = Color.black;
		_Input.defaultColor = Color.black;
		_Input.characterLimit = 50;

		EventDelegate ConfirmEvent = new EventDelegate ();
		ConfirmEvent.Set (this, "OnClickButton");
		// NGUI binds the handler by method name. Each button passes itself as the argument, so
		// OnClickButton can tell confirm from cancel.
		ConfirmEvent.parameters [0].obj = _ConfirmButton;
		_ConfirmButton.onClick.Add (ConfirmEvent);

		EventDelegate CancelEvent = new EventDelegate ();
		CancelEvent.Set (this, "OnClickButton");
		CancelEvent.parameters [0].obj = _CancelButton;
		_CancelButton.onClick.Add (CancelEvent);
	}

	protected override void onStart ()
	{
		base.onStart ();
	}

	/// <summary>
	/// Sets both the input value and the visible label, because RequestGuildNotice reads the label
	/// text rather than the input value.
	/// </summary>
	public void SetInitText (string text)
	{
		_Input.value = text;
		_Input.label.text = text;
	}

	#region Event
	void OnClickButton (UIButton targetButton)
	{
		if (targetButton == _ConfirmButton) {
			RequestGuildNotice ();
		} else if (targetButton == _CancelButton) {			
			onClickExit ();
		}
	}
	#endregion

	#region Process
	void RequestGuildNotice ()
	{
		// Line breaks use the platform's NewLine sequence, so "Hi" + NewLine + "all" becomes "Hi
		// all".
		string textWihoutNewLine = _Input.label.text.Replace(System.Environment.NewLine, " ");

		if(textWihoutNewLine.Length > 50)//버튼 클릭 처리가 늦어 공지사항 입력 최대를 넘었을 때 문제 해결
		{
			textWihoutNewLine = textWihoutNewLine.Substring(0, 50);
		}

		// The label is cleared before the request goes out, so if the server returns an error the
		// popup stays open with an empty label.
		_Input.label.text = string.Empty;

		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add ("guild_notice", textWihoutNewLine);
		SingleInstance<NetworkManager>.Instance.requestApi ("game_guild/guild_notice.php", param, ResponseGuildNotice, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	void ResponseGuildNotice (JSONNode json)
	{
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson (json)) {
			// Only the three listed error codes show a message. Any other error leaves the popup
			// open with no feedback.
			if (json ["error"] != null) {
				switch ((string)json ["error"]) {
				case "ban_nick":
					PopupInstance<Popup_Message>.Show ().setPopupCencel (SingleInstance<StringManager>.Instance.getString ("GuildNickErrorBanName"));
					break;

				case "already_guild_drop":
					// Dismissing this message runs GuildManager.ExitGuildScene, taking the player
					// out of the guild scene.
					System.Action CancelEvent = new System.Action (SingleInstance<GuildManager>.Instance.ExitGuildScene);
					PopupInstance<Popup_Message>.Show ().setPopupCencel (SingleInstance<StringManager>.Instance.getString ("GuildDrop"), CancelEvent);
					break;
				case "guild_no_write":
					System.Action RattingCencelEvent = new System.Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
						PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError2"), RattingCencelEvent);

					break;
				}
			} else {
				PopupInstance<Popup_GuildNotice>.Hide ();
				SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.SetGuildDataInfo (null);
			}
		}
	}
	#endregion
}
