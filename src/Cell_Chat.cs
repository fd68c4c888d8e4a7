/*
 * Fills one chat list cell from a Chat object. Assigning TargetChat resets the cell through
 * CellInit and then styles it by message type. User talk places the nickname and message labels at
 * fixed x offsets and uses bold fonts with brighter colours when isUserTalk is set, or regular
 * fonts otherwise. System messages show only the type sprite and the system label. Fonts are
 * loaded from Resources on first use and kept in fields for later assignments.
 */
using UnityEngine;
using SocketIO;

// 대화리스트 셀 출력 제어 클래스
public class Cell_Chat : Common_Init {

	#region EXPORT
	[SerializeField]
	UISprite _bgSprite;				// 메시지 배경 이미지
	[SerializeField]
	UISprite _chatType;				// 메시지 타입 표시 공지(보라)와 귓속말(노란)에만 사용됨
	
	[SerializeField]
	UILabel _nickLabel;				// 메시지 닉네임 라벨
	[SerializeField]
	UILabel _textLabel;				// 메시지 내용 라벨
	
	[SerializeField]
	UILabel _systemMessageLabel;	// 공지 및 귓속말 메시지 표시 라벨
	#endregion

	#region PROPERTY
	Chat _TargetChat;
	public Chat TargetChat {
		get { return _TargetChat; }
		set 
		{
			_TargetChat = value;

			// Assigning null only stores it: CellInit is skipped, so the previous contents stay on
			// screen.
			if(_TargetChat != null)
			{
				// Clearing first means a cell that showed a user message and then receives a
				// system message keeps no old nickname or text.
				CellInit();

				// 메시지의 타입에 따른 표시 처리
				switch(_TargetChat.ChetType)
				{
					case ChatType.UserTalk: // 사용자 일반 메시지 처리
					{
						_nickLabel.cachedTransform.localPosition = new Vector3(-430f, 0f, 0f);
						_textLabel.cachedTransform.localPosition = new Vector3(-415f, 0f, 0f);

						if(_TargetChat.ChatUserTalkData.isUserTalk)
						{
							_nickLabel.color = new Color(41/255f, 237/255f, 1f);
							_textLabel.color = new Color(1f, 1f, 1f);

							_nickLabel.trueTypeFont = boldFont;
							_textLabel.trueTypeFont = boldFont;
						}
						else
						{
								_nickLabel.color = new Color(128/255f, 185/255f, 1f);
							_textLabel.color = new Color(220/255f, 220/255f, 220/255f);

							_nickLabel.trueTypeFont = normalFont;
							_textLabel.trueTypeFont = normalFont;

						}

						_textLabel.text = _TargetChat.ChatUserTalkData.strMsg;

						// Only orders 0 and 1 print the nickname followed by " :". Any other value
						// leaves the nick label empty, so the line shows the message text alone.
						switch(_TargetChat.ChatUserTalkData.nInnerOrder)
						{
							case 0:
							case 1:
								_nickLabel.text = CommonNew.StrBuilder2.AppendFormat("{0} :", _TargetChat.ChatUserTalkData.strTalkerNick).ToString();
								break;
							default:
								_nickLabel.text = string.Empty;
								break;
						}
					}
						break;
					case ChatType.SystemMessage:
						// The type sprite becomes visible only here. CellInit hid it, so user talk
						// cells keep it invisible.
						_chatType.alpha = 1f;
						_systemMessageLabel.text = _TargetChat.ChatSystemMessageData.strMsg;
						break;
				}
			}
		}
	}
	#endregion
	
	#region PRIVATE_METHOD

	Font boldFont;
	Font normalFont;

	void CellInit ()
	{
		_chatType.alpha = 0f;
		_bgSprite.alpha = 0f;

		_nickLabel.text = string.Empty;
		_textLabel.text = string.Empty;
		_systemMessageLabel.text = string.Empty;

		// The null checks load each font once. If Resources.Load finds nothing, the field stays
		// null and the load is tried again on the next assignment.
		if(boldFont == null)
		{
			boldFont = Resources.Load("Font/NotoSans-Bold",typeof(Font)) as Font;
		}

		if(normalFont == null)
		{
			normalFont = Resources.Load("Font/NotoSans-Regular",typeof(Font)) as Font;
		}
	}
	#endregion

	#region IMPLEMENT_BASE
	protected override void onInit ()
	{
		base.onInit ();
	}
	#endregion
}
