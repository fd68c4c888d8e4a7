/*
 * Popup that asks for a chat channel name and, on OK, requests a switch to that channel. The input
 * is read and cleared and the popup closed before anything is sent. A "channel" event goes out
 * only when chat is connected, the text is not empty and the name differs from the last channel.
 * Popup_Prevent is shown after the emit.
 */
using UnityEngine;
using SocketIO;
using System.Collections.Generic;

public class Popup_ChannelChange : PopupInstance<Popup_ChannelChange> {

	#region EXPORT
	[SerializeField]
	UIButton ButtonOk;
	[SerializeField]
	UIButton ButtonCancel;

	[SerializeField]
	UIInput InputChannel;
	#endregion

	#region IMPLEMENT_PopupInstance
	/// <summary>
	/// A static constructor runs once before the type is first used, so these popup settings are in
	/// place before any instance is created.
	/// </summary>
	static Popup_ChannelChange()
	{
		_IsBg = true;						//팝업의 배경이 있는 형태(true), 없는 형태(false)
		_IsBgExit = false;					//배경 터치시 팝업이 닫히는 형태(true), 안 닫히는 형태(false)
		_IsPreventTouch = true;				//팝업을 열때 다양한 입력 차단후 연출 시작.
		_PopupName = "Prefabs/UI/Popup/Popup_Chat/Popup_ChannelChange";
	}
	protected override void onInit ()
	{
		base.onInit ();
		InputChannel.defaultText = string.Empty;
		InputChannel.activeTextColor = new Color(0.48f, 0.48f, 0.48f);

		var TempDelegate = new EventDelegate();
		TempDelegate.Set(this, "onClickButton");
		TempDelegate.parameters[0].value = ButtonOk;
		ButtonOk.onClick.Add(TempDelegate);

		var TempDelegate2 = new EventDelegate();
		TempDelegate2.Set(this, "onClickButton");
		TempDelegate2.parameters[0].value = ButtonCancel;
		ButtonCancel.onClick.Add(TempDelegate2);
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();
	}

	protected override void onClickExit ()
	{
		base.onClickExit ();
	}
	#endregion

	#region EVENT
	void onClickButton(UIButton button)
	{
		if(button == ButtonOk)
		{
			string text = InputChannel.label.text;
			InputChannel.label.text = string.Empty;
			InputChannel.Set(string.Empty, false);
			onClickExit();


			if(!string.IsNullOrEmpty(text) && ChatManager.Instance.IsConnected)
			{
				string channel = ChatManager.ToLiteral(text);
				// The two Substring calls drop the first and last characters of ToLiteral's
				// result. For a 7-character result, characters 1 through 5 remain.
				channel = channel.Substring(1, channel.Length-1);
				channel = channel.Substring(0, channel.Length-1);

				// Nothing is sent when LastChannel is null or equals the requested channel, so
				// entering the current channel only closes the popup.
				if(ChatManager.Instance.LastChannel != null && ChatManager.Instance.LastChannel.CompareTo(channel) != 0)
				{
					var channelSend = new Dictionary<string, string>();
					channelSend["channel"] = channel;
					ChatManager.Instance.SetEmit("channel", channelSend);

					Popup_Prevent.Show();
				}
			}
		}
		else if(button == ButtonCancel)
		{
			onClickExit();
		}
	}
	#endregion

	#region EVENT_DELEGATE
	public void InputEnter()
	{
	}

	public void InputChange()
	{
	}
	#endregion
}
