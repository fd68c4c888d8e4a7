/*
 * Builds one mail from a positional JSON array and turns its message template into display text.
 * The constructor reads fixed slots 1 to 6, looks up the sender among the supplied users, builds
 * the attached item, then calls UpdateMailMessage. That method fills the template's placeholders
 * from the sender, the item and the parameter list.
 */
using System.Collections.Generic;
using SimpleJSON;

public class Mail
{
	public Mail(JSONNode data, List<User> SendUserList) : this()
	{
		MailNo		= data[1].AsInt;
		// List.Find yields null when no user has this number, and UpdateMailMessage then shows an
		// empty name.
		SendUser	= SendUserList.Find( (target) => { return target.No == data[2].AsInt; } );
		MailItem	= SingleInstance<GameManager>.Instance.MakeObj(data[3]);
		MailExpire	= data[4].AsDouble;
		MailMessageNo = data[5].AsInt;
		ParamJson	= data[6];

		UpdateMailMessage();
	}

	protected Mail()
	{
		MailItem = null;
	}

	public int MailNo
	{
		get;
		set;
	}

	public string MailDetail
	{
		get;
		set;
	}

	private string _Message;

	private User SendUser;

	private CommonObj _MailItem;
	public CommonObj MailItem
	{
		get
		{
			return _MailItem;
		}
		set
		{
			_MailItem = value;
		}
	}

	public double MailExpire
	{
		get;
		set;
	}

	public string Message
	{
		get
		{
			return _Message;
		}
	}

	JSONNode ParamJson;
	int MailMessageNo;
	/// <summary>
	/// Does nothing once Message is set, so only the first call that finds a template fills it.
	/// </summary>
	public void UpdateMailMessage()
	{
		string failMessage = SingleInstance<ClientDataManager>.Instance.getMailMessage(MailMessageNo);

		if(string.IsNullOrEmpty(Message) && !string.IsNullOrEmpty(failMessage))
		{
			// The template goes in by ref, and its rewritten form is the format string used at the
			// end. Each parsed key fills the argument slot with the same index.
			List<StringManager.CommentParse> keyList = SingleInstance<StringManager>.Instance.getParseString(ref failMessage);
			string[] failKeyString = new string[keyList.Count];
			int ParamIndex = 0;
			for(int i = 0; i < keyList.Count; i++)
			{
				switch(keyList[i].Key)
				{
				case "u":
					string userName = (SendUser != null)?SendUser.NickName:string.Empty;
					failKeyString[i] = userName;
					break;
				case "r":
					failKeyString[i] = MailItem.ObjectName;
					break;
				case "p":
					// Every p-type key takes the next ParamJson entry in turn, and ParamIndex
					// advances even when the entry is missing. For example, keys u, p_i, p with
					// params [501, x] give the sender's name, the name of item 501, then x.
					if(ParamJson.Count > ParamIndex)
					{
						failKeyString[i] = ParamJson[ParamIndex];
					}
					else
					{
						failKeyString[i] = string.Empty;
					}
					ParamIndex++;
					break;
				case "p_i":
					if(ParamJson.Count > ParamIndex)
					{
						Item item = SingleInstance<GameManager>.Instance.makeItem(ParamJson[ParamIndex].AsInt);
						failKeyString[i] = item.ItemName;
					}
					else
					{
						failKeyString[i] = string.Empty;
					}
					ParamIndex++;
					break;
				case "p_a":
					if(ParamJson.Count > ParamIndex)
					{
						failKeyString[i] = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("WorldMapArea{0}", ParamJson[ParamIndex].AsInt).ToString());
					}
					else
					{
						failKeyString[i] = string.Empty;
					}
					ParamIndex++;
					break;
				case "p_r_l":	// 럼블
					if(ParamJson.Count > ParamIndex)
					{
						failKeyString[i] = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("RumbleBattleLeague{0}", ParamJson[ParamIndex].AsInt).ToString());
					}
					else
					{
						failKeyString[i] = string.Empty;
					}
					ParamIndex++;
					break;
				}
			}

			_Message = CommonNew.StrBuilder.AppendFormat(failMessage, failKeyString).ToString();
		}
	}
}
