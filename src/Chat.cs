/*
 * Builds one chat line from a received JSON payload. It fills the user-talk struct or the
 * system-message struct depending on the ChatType, and the other struct keeps its defaults. For
 * user talk, the nickname and sender number come from MsgData, while the text comes from the
 * separate Msg argument. This lets several split lines share one payload and differ only by
 * InnerOrder.
 */
using SocketIO;

/// <summary>
/// 채팅 한 줄 : 유저 대화 또는 시스템 메시지
/// </summary>
public class Chat
{
	public struct UserTalkData
	{
		public string strTalkerNick;
		public string strMsg;
		/// <summary>내가 한 말</summary>
		public bool isUserTalk;
		/// <summary>긴 메시지를 나눈 줄 번호 (0 : 한 줄, 1 부터 : 나뉜 줄)</summary>
		public int nInnerOrder;
	}
	public struct SystemMessageData
	{
		public string strMsg;
	}

	public Chat(ChatType Type, JSONObject MsgData, string Msg, int ChatNo, int InnerOrder)
	{
		ChetType = Type;
		ChetNo = ChatNo;
		switch (Type)
		{
			case ChatType.SystemMessage:
				ChatSystemMessageData.strMsg = MakeSystemMessage(MsgData);
				break;
			default:
				JSONObject nick = MsgData != null ? MsgData["user_nick"] : null;
				JSONObject userNo = MsgData != null ? MsgData["user_no"] : null;
				ChatUserTalkData.strTalkerNick = nick != null && !nick.IsNull ? nick.str : string.Empty;
				ChatUserTalkData.strMsg = Msg;
				// The sender number may arrive as a string or a number, and both are compared as
				// text with the local player's number, so a numeric 42 matches player No 42.
				ChatUserTalkData.isUserTalk = userNo != null && !userNo.IsNull
					&& (userNo.IsString ? userNo.str : userNo.i.ToString()) == MonoSingleInstance<AccountManager>.Instance.Player.No.ToString();
				ChatUserTalkData.nInnerOrder = InnerOrder;
				break;
		}
	}

	/// <summary>{msg: {type, user_nick}} → 문구 ChatSystemMessage{type} 에 닉네임을 넣는다 (msg 가 문자열이면 그대로)</summary>
	static string MakeSystemMessage(JSONObject MsgData)
	{
		JSONObject msg = MsgData != null ? MsgData["msg"] : null;
		if (msg == null || msg.IsNull)
		{
			return string.Empty;
		}
		if (msg.IsString)
		{
			return msg.str;
		}
		JSONObject type = msg["type"];
		JSONObject nick = msg["user_nick"];
		// The type is appended to the key prefix, e.g. type 3 gives "ChatSystemMessage3"; a
		// missing type leaves only the prefix.
		string key = CommonNew.StrBuilder2.AppendFormat("ChatSystemMessage{0}", type != null ? (type.IsString ? type.str : type.i.ToString()) : string.Empty).ToString();
		// The looked-up string is a format pattern whose {0} receives the nickname, or an empty
		// string when there is none.
		return string.Format(SingleInstance<StringManager>.Instance.getString(key), nick != null && !nick.IsNull ? nick.str : string.Empty);
	}

	public ChatType ChetType { get; private set; }
	/// <summary>받은 순서</summary>
	public int ChetNo { get; private set; }
	public UserTalkData ChatUserTalkData;
	public SystemMessageData ChatSystemMessageData;
}
