/*
 * Shows one quest in a list. Assigning UserQuest fills the title, a status mark or reward button,
 * a comment with progress text, and a reward item cell that onInit creates, so onInit must run
 * before the first assignment. While the cell is in use it is registered for the QUEST_DAY event.
 * CallEvent stores that event's multiplier in EventValue and reassigns UserQuest to rebuild the
 * display, which scales the item rewards of repeat quests.
 */
using UnityEngine;

public class Cell_Quest : Common_Init, UserEventInterface
{
	#region Asset
    public UILabel TitleLabel;
    public UILabel CommentLabel;
    public UISprite MarkBg;
    public UIButton RewardBtn;
    public UILabel QuestCountLabel;

	Cell_ItemDefaultInfo RewardItem;
	UILabel MarkLabel;

	Quest _UserQuest;
	public Quest UserQuest
	{
		set
		{
			_UserQuest = value;
			if(UserQuest != null)
			{
				TitleLabel.text = UserQuest.QuestTitle;
				switch(UserQuest.QuestStatus)
				{
				case Quest.ENUM_QUEST_STATUS.ING:
					MarkBg.cachedGameObject.SetActive(true);
					RewardBtn.cachedGameObject.SetActive(false);
					MarkBg.spriteName = "mark1";
					// The status strings are static, so they are fetched once and shared by every
					// quest cell.
					if(string.IsNullOrEmpty(QuestIngString) == true)
					{
						QuestIngString = SingleInstance<StringManager>.Instance.getString("QuestIng");
					}
					MarkLabel.text = QuestIngString;
					break;
				case Quest.ENUM_QUEST_STATUS.COMPLETE:
					MarkBg.cachedGameObject.SetActive(false);
					RewardBtn.cachedGameObject.SetActive(true);
					break;
				case Quest.ENUM_QUEST_STATUS.END:
					MarkBg.cachedGameObject.SetActive(true);
					RewardBtn.cachedGameObject.SetActive(false);
					MarkBg.spriteName = "mark2";
					if(string.IsNullOrEmpty(QuestCompleteString) == true)
					{
						QuestCompleteString = SingleInstance<StringManager>.Instance.getString("QuestComplete");
					}
					MarkLabel.text = QuestCompleteString;
					break;
				}

				switch(UserQuest.QuestType)
				{
				case Quest.ENUM_QUEST_TYPE.NORMAL:
                    System.Text.StringBuilder strBuilder = CommonNew.StrBuilder;
                    // Text inside [rrggbb]...[-] is NGUI color markup; the comment is drawn in
                    // gold-orange.
                    strBuilder.AppendFormat("[{0}]{1}[-] ", NGUIText.EncodeColor24( new Color(1.0f, 192/255f, 0)), UserQuest.QuestComment);

					// Completion count implied by the counters, e.g. QuestUserCount 5 and
					// QuestCount 3 give 3; it is appended only when above 1 and only for REPEAT
					// detail quests.
					int completeCount = UserQuest.QuestUserCount - UserQuest.QuestCount + 1;
					if(completeCount > 1 && UserQuest.QuestDetailType == Quest.ENUM_QUEST_DETAIL_TYPE.REPEAT)	// 몬스터처치는 제외시킨다.
					{
						strBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("QuestCompleteCount"), completeCount);
					}

                    CommentLabel.text = strBuilder.ToString();
					RewardItem.UserObj = UserQuest.QuestReward;
					break;
				case Quest.ENUM_QUEST_TYPE.REPEAT:
				case Quest.ENUM_QUEST_TYPE.WEEKLY:
                    System.Text.StringBuilder strBuilder2 = CommonNew.StrBuilder;
                    strBuilder2.AppendFormat("[{0}]{1}[-] ", NGUIText.EncodeColor24( new Color(1.0f, 192/255f, 0)), UserQuest.QuestComment);
					
					// Progress such as (2/5), with the current count in red, is shown only when
					// the target is above 1.
					if(UserQuest.QuestCount > 1)
					{
						strBuilder2.AppendFormat("([{0}]{1}[-]/{2})", NGUIText.EncodeColor24(Color.red), UserQuest.QuestUserCount, UserQuest.QuestCount);
					}

                    CommentLabel.text = strBuilder2.ToString();

					// Only REPEAT quests get the event bonus. The reward is cloned so the
					// multiplier changes the copy, not the quest's own reward: 10 items with
					// EventValue 2 show 20. Non-item rewards keep their amount.
					if(EventValue != 1 && UserQuest.QuestType == Quest.ENUM_QUEST_TYPE.REPEAT)
					{
						CommonObj Reward = UserQuest.QuestReward.Clone() as CommonObj;

						switch(Reward.Type)
						{
						case CommonObj.ENUM_COMMON_TYPE.ITEM:
							Item tempItem = Reward as Item;
							tempItem.ItemAmount *= EventValue;
							break;
						}
						RewardItem.UserObj = Reward;
					}
					else
					{
						RewardItem.UserObj = UserQuest.QuestReward;
					}
					break;
				}
			}
		}

		get{ return _UserQuest; }
	}
	
	static string QuestIngString;
	static string QuestCompleteString;
	
	protected override void onInit ()
	{
		base.onInit ();

		MarkLabel = MarkBg.GetComponentInChildren<UILabel>();

		GameObject Prefab = Resources.Load( "Prefabs/UI/Common/Cell_ItemDefault" ) as GameObject;
		RewardItem = (NGUITools.AddChild(cachedGameObject, Prefab )).GetComponent<Cell_ItemDefaultInfo>();
		// Places the reward cell 500 units left of this cell's origin.
		RewardItem.cachedTransform.localPosition = new Vector3(-500, 0.0f, 0.0f);
	}
	#endregion
	
	protected override void onUse()
	{
		base.onUse ();
		
		MonoSingleInstance<UserEventManager>.Instance.AddEventObj("QUEST_DAY", this);
	}
	
	protected override void onNotUse()
	{
		base.onNotUse ();
		
		UserEventManager.RemoveEventObj("QUEST_DAY", this);
	}
	
	/// <summary>
	/// Reward multiplier from the QUEST_DAY event; 1 means no bonus.
	/// </summary>
	int EventValue = 1;
	//********** Event Data **********
	public void CallEvent(bool data)
	{
		EventValue = 1;
		if(data == true)
		{
			// When the event is active, the multiplier comes from the "value" field of its data.
			UserEvent temp = new UserEvent( SingleInstance<ClientDataManager>.Instance.getEventData( "QUEST_DAY" ) );	
			EventValue = temp.EventData[ "value" ].AsInt;
		}

		// Self-assignment reruns the setter so the reward shows the new multiplier; nothing is
		// redrawn while no quest is set.
		UserQuest = UserQuest;
	}
	#region 버튼
	/// <summary>
	/// Clears earlier handlers so the reward button runs only the latest delegate.
	/// </summary>
	public void setEvent(EventDelegate del)
	{
		RewardBtn.onClick.Clear ();
		RewardBtn.onClick.Add (del);
	}
	#endregion
}
