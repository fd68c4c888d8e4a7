/*
 * Builds a quest from a data row and tracks one user's progress through its stages. The
 * constructor parses the JSON columns into per-stage lists of step counts, localized titles,
 * comments and rewards. QuestIndex (the current stage) and QuestUserCount (the user's progress)
 * are set from outside, and UpdateQuest must then be called to recompute QuestStatus, because the
 * setters do not do it. Targets are cumulative: getAllQuestCount sums the step counts up to a
 * stage. REPEAT quests cycle through the lists endlessly, while the other types stop at the last
 * stage.
 */
using System.Collections.Generic;

public class Quest
{
	public enum ENUM_QUEST_TYPE : int
	{
		NORMAL,
		REPEAT,
		WEEKLY
	}

	public enum ENUM_QUEST_DETAIL_TYPE : int
	{
		DAILY,
		NORMAL,
		REPEAT,
		WEEKLY
	}
	
	public enum ENUM_QUEST_STATUS : int
	{
		COMPLETE,
		ING,
		END
	}
	
	protected Quest()
	{
		CountList		= new List<int>();
		TitleList		= new List<string>();
		CommentList		= new List<string>();
		RewardList		= new List<CommonObj>();
	}

	public Quest(DataRow row) : this()
	{
		QuestNo				= (int)row["quest_no"];
		SimpleJSON.JSONNode	titleInfo			= SimpleJSON.JSON.Parse((string)row["quest_title"]);	// Localization Key
		SimpleJSON.JSONNode commentInfo			= SimpleJSON.JSON.Parse((string)row["quest_comment"]);	// 설명
		string questType						= (string)row["quest_type"];			// 퀘스트 타입
		string questDetailType					= (string)row["quest_detail_type"];		// 퀘스트 상세 타입
		string questTargetType					= (string)row["quest_target_type"];		// 퀘스트 타겟
		SimpleJSON.JSONNode countData			= SimpleJSON.JSON.Parse((string)row["quest_count"]);	// 퀘스트 n회 수행시 <퀘스트 타겟> 형식의 문장이다.
		SimpleJSON.JSONNode specialTargetInfo	= SimpleJSON.JSON.Parse((string)row["quest_special_target"]);
		SimpleJSON.JSONNode rewardData			= SimpleJSON.JSON.Parse((string)row["quest_reward"]);	// 보상데이터

		// 퀘스트 복합 데이터를 저장.
		_QuestType			= ENUM_QUEST_TYPE.NORMAL;
		_QuestDetailType	= ENUM_QUEST_DETAIL_TYPE.NORMAL;

		// Unknown type names keep the NORMAL defaults set above instead of throwing.
		if(System.Enum.IsDefined(typeof(ENUM_QUEST_TYPE), questType))
		{
			_QuestType = (ENUM_QUEST_TYPE)System.Enum.Parse(typeof(ENUM_QUEST_TYPE), questType);
		}

		if(System.Enum.IsDefined(typeof(ENUM_QUEST_DETAIL_TYPE), questDetailType))
		{
			_QuestDetailType = (ENUM_QUEST_DETAIL_TYPE)System.Enum.Parse(typeof(ENUM_QUEST_DETAIL_TYPE), questDetailType, false);
		}

		// 완료 회수를 저장한다.
		for(int IDX = 0; IDX < countData.Count; IDX++)
		{
			CountList.Add(countData[IDX].AsInt);
		}

		// 타이틀 문장을 저장한다.
		for(int IDX = 0; IDX < titleInfo.Count; IDX++)
		{
			// Title i is built from title key i and uses the cumulative target and special target
			// of stage i. A key the switch does not handle leaves a null argument.
			string TextValue = SingleInstance<StringManager>.Instance.getQuestString(titleInfo[IDX]);
			List<StringManager.CommentParse> keyList = SingleInstance<StringManager>.Instance.getParseString(ref TextValue);
			if(0 < keyList.Count)
			{
				object[] keyString = new object[keyList.Count];
				for(int KeyIDX = 0; KeyIDX < keyList.Count; KeyIDX++)
				{
					switch(keyList[KeyIDX].Key)
					{
					case "count":
						keyString[KeyIDX] = getAllQuestCount(IDX);
						break;
					case "special":
						keyString[KeyIDX] = specialTargetInfo[IDX].Value;
						break;
					}
				}

				TextValue = CommonNew.StrBuilder.AppendFormat(TextValue, keyString).ToString();
			}
			TitleList.Add(TextValue);
		}

		// 코멘트 문장을 저장한다.
		for(int IDX = 0; IDX < commentInfo.Count; IDX++)
		{
			// Comments are filled the same way as titles, with stage index IDX supplying both the
			// cumulative count and the special target.
			string TextValue = SingleInstance<StringManager>.Instance.getQuestString(commentInfo[IDX]);
			List<StringManager.CommentParse> keyList = SingleInstance<StringManager>.Instance.getParseString(ref TextValue);
			if(0 < keyList.Count)
			{
				object[] keyString = new object[keyList.Count];
				for(int KeyIDX = 0; KeyIDX < keyList.Count; KeyIDX++)
				{
					switch(keyList[KeyIDX].Key)
					{
					case "count":
						keyString[KeyIDX] = getAllQuestCount(IDX);
						break;
					case "special":
						keyString[KeyIDX] = specialTargetInfo[IDX].Value;
						break;
					}
				}

				TextValue = CommonNew.StrBuilder.AppendFormat(TextValue, keyString).ToString();
			}
			
			CommentList.Add(TextValue);
		}

		// 보상 데이터를 저장한다.
		for(int IDX = 0; IDX < rewardData.Count; IDX++)
		{
			CommonObj reward = SingleInstance<GameManager>.Instance.MakeObj(rewardData[IDX]);
			RewardList.Add(reward);
		}

		// At this point QuestIndex and QuestUserCount are still 0, so the status reflects stage 0
		// with no progress.
		UpdateQuest();
	}

	/*
	 * Basic Property
	 * */
	
	// 일일 퀘스트 번호.
	public int QuestNo
	{
		get;
		set;
	}

	public int QuestIndex
	{
		get { return _QuestIndex; }
		set { _QuestIndex = value; }
	}
	private	int _QuestIndex;

	public int QuestUserCount
	{
		get { return _QuestUserCount; }
		set { _QuestUserCount = value; }
	}
	private int _QuestUserCount;

	// 일일 퀘스트 타입
	private ENUM_QUEST_TYPE _QuestType;
	public ENUM_QUEST_TYPE QuestType
	{
		get
		{
			return _QuestType;
		}
	}

	// 일일 퀘스트 타입
	private ENUM_QUEST_DETAIL_TYPE _QuestDetailType;
	public ENUM_QUEST_DETAIL_TYPE QuestDetailType
	{
		get
		{
			return _QuestDetailType;
		}
	}

	// 퀘스트 진행 상황
	private ENUM_QUEST_STATUS _QuestStatus;
	public ENUM_QUEST_STATUS QuestStatus
	{
		get
		{
			return _QuestStatus;
		}
	}

	/// <summary>
	/// The index is clamped, so any stage past the last title reuses the last title.
	/// </summary>
	public string QuestTitle
	{
		get
		{
			string TextValue = TitleList[UnityEngine.Mathf.Min(TitleList.Count-1, QuestIndex)];
			return TextValue;
		}
	}

	public string QuestComment
	{
		get
		{
			string TextValue = CommentList[UnityEngine.Mathf.Min(CommentList.Count-1, QuestIndex)];
			return TextValue;
		}
	}

	public int QuestCount
	{
		get
		{
			return getAllQuestCount(QuestIndex);
		}
	}

	public CommonObj QuestReward
	{
		get
		{
			if( QuestDetailType == ENUM_QUEST_DETAIL_TYPE.REPEAT )
			{
				// Repeat rewards cycle: with 3 rewards, stage 4 gets reward 1. Other types clamp
				// to the last reward.
				return RewardList[QuestIndex % RewardList.Count];
			}

			return RewardList[UnityEngine.Mathf.Min(QuestIndex, RewardList.Count-1)];
		}
	}

	public bool IsEnableView
	{
		get
		{
			return true;
		}
	}

	public void UpdateQuest()
	{
		switch(this.QuestDetailType)
		{
		case ENUM_QUEST_DETAIL_TYPE.DAILY:
		case ENUM_QUEST_DETAIL_TYPE.NORMAL:
		case ENUM_QUEST_DETAIL_TYPE.WEEKLY:
			// Non-repeat quests end once the index passes the last step count. REPEAT quests never
			// reach END.
			if(QuestIndex >= CountList.Count)
			{
				_QuestStatus = ENUM_QUEST_STATUS.END;
			}
			else if(QuestUserCount >= QuestCount)
			{
				_QuestStatus = ENUM_QUEST_STATUS.COMPLETE;
			}
			else
			{
				_QuestStatus = ENUM_QUEST_STATUS.ING;
			}
			break;
		case ENUM_QUEST_DETAIL_TYPE.REPEAT:
			if(QuestUserCount >= QuestCount)
			{
				_QuestStatus = ENUM_QUEST_STATUS.COMPLETE;
			}
			else
			{
				_QuestStatus = ENUM_QUEST_STATUS.ING;
			}
			break;
		}
	}

	/// <summary>
	/// Returns the cumulative target for a stage. Non-repeat example: counts [5,10,20] give 15 at
	/// index 1, and 35 for any index of 2 or more.
	/// </summary>
	private int getAllQuestCount(int index)
	{
		if(QuestDetailType == ENUM_QUEST_DETAIL_TYPE.REPEAT)
		{
			int questCount = 0;
			// The full cycles done plus the partial cycle. With counts [5,10] and index 3:
			// repeatIndex 1 and countIndex 1 give 15+15 = 30, matching 5+10+5+10. An empty
			// CountList throws DivideByZeroException here.
			int repeatIndex = index/CountList.Count;
			int countIndex = index%CountList.Count;
			for(int i = 0; i < CountList.Count; i++)
			{
				questCount += CountList[i]*repeatIndex;
				if( i <= countIndex )
				{
					questCount += CountList[i];
				}
			}
			return questCount;
		}

		int count = 0;
		for(int i = 0; i < CountList.Count && i <= index; i++)
		{
			count += CountList[i];
		}

		return count;
	}
	
	//========================================================================//
	private static List<Quest> _QuestList;
	
	//========================================================================//
	private List<int>					CountList;		// ex>퀘스트 n회 수행시~
	private List<string>				TitleList;		// 퀘스트 타이틀(다국어)
	private List<string>				CommentList;	// 퀘스트 설명(다국어)
	private List<CommonObj>				RewardList;		// 퀘스트 보상
}
