/*
 * Holds one player's state as sent by the server and merges each SimpleJSON payload into it.
 * setJsonData passes the same node to a long chain of section setters; most read one top-level key
 * and leave their fields untouched when that key is absent, so partial payloads update only what
 * they carry. The same class also represents other players (friends, arena opponents, mail
 * senders), each built with new User() and its own setJsonData call. IsNewDataCheck is false
 * during the first parse and true afterwards, so later parses queue clear notifications in
 * CompleteQuestClearList, raise update flags and save newly seen book creatures. Several getters
 * change state when read (IsFirstLogin, IsViewAttend, IsViewGuildAttend, IsMailUpdate,
 * ChangeDataSturct.ChangeValue), so each read counts.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using System;

public class User
{
	private string _NickName;
	private string _UniqueCode;
	private int _No;
	private string _Token;

	/// <summary>
	/// Starts true; the IsFirstLogin getter returns true once and then turns it off, so only the
	/// first reader sees a first login.
	/// </summary>
	private bool _IsFirstLogin;

	/// <summary>
	/// Each ChangeDataSturct keeps the current value and the value before the last assignment. All
	/// start at -1, which the setter treats as "not set yet", so the first server value does not
	/// show up as a change.
	/// </summary>
	private ChangeDataSturct _Level;
	private ChangeDataSturct _Exp;
	private ChangeDataSturct _Money; //크리스탈
	private ChangeDataSturct _Gold; //진샷
	private ChangeDataSturct _Cash; //쓰로벌
	private ChangeDataSturct _Medal; //메달
	private ChangeDataSturct _BeyondPiece;
	private ChangeDataSturct _Garnet;
	private ChangeDataSturct _GiantPoint;
	private ChangeDataSturct _CreatureExpTicket;
	private ChangeDataSturct _ChowallPoint;
	private ChangeDataSturct _GuildCoin;


	private int _Stamina;
	private int _StaminaMax;
	/// <summary>
	/// Moment at which stamina reaches _StaminaMax, on the same clock as GameManager.NowTime. A
	/// value of 0 or less turns off the regeneration math in the Stamina getter. _SkillPointTime
	/// plays the same part for skill points.
	/// </summary>
	private double _StaminaTime;
	private int _SkillPoint;
	private int _SkillPointMax;
	private double _SkillPointTime;



	private UserBag _Bag;
	private double _LastConnect;

	/// <summary>
	/// Each list holds lightweight User objects parsed from one array of the "Friend" section.
	/// setFriendList removes anyone in the friend, sent-request or received-request lists from the
	/// recommendation and search lists.
	/// </summary>
	private List<User> _FriendList;
	private List<User> _FriendRequestList;
	private List<User> _FriendRequestedList;
	private List<User> _FriendRecommandList;
	private List<User> _FriendSearchList;

	private int _InviteFriendCount;
	private string _InviteFriendUrl;
	private int _InviteAvailableCash;
	private int _InviteReceivedCash;


	private double _MedalPresentTime;
	private int _Friendly;


	/// <summary>
	/// Last counters taken from "StatusCount". setStatusCount compares them with incoming values to
	/// raise the matching _Is...Update flags.
	/// </summary>
	private int _FriendUpdateTime;
	private int _FriendRequestUpdateTime;
	private int _FriendRequestedUpdateTime;


	private int _FriendDailyDeleteCount;
	private int _FriendDailyRequestCount;

	/// <summary>
	/// Set by setStatusCount on later parses when a counter changes; nothing in this class clears
	/// the friend flags again.
	/// </summary>
	private bool _IsFriendUpdate;
	private bool _IsFriendRequestUpdate;
	private bool _IsFriendRequestedUpdate;



	/// <summary>
	/// Keyed by the first number of each pair under PullData's second element; the value is that
	/// pair's second number, stored as a double.
	/// </summary>
	private Dictionary<int, double> _SummonFreeTime;
	private SummonFixed _SummonFixedData;
	private int _SummonUnLuckyCount;
	private bool _IsEnableSummonUltimate;
	private int _SummonUltimateEndTime;


	//도감 및 뉴 표시 캐릭터 아이콘	
	private Dictionary<int, bool> _BookDic; //<creatureNo, false/true>
	/// <summary>
	/// Book numbers are appended on every parse that carries a "clear" list. Only membership is
	/// tested, by IsAlreadyClearBook, so a number listed twice does not change that result.
	/// </summary>
	private List<int> _BookClearList;

	/// <summary>
	/// _NewBookList and _BookJson carry the same creature numbers. The list is read in memory, and
	/// the JSON array is what gets saved under _BookUserKey. setNoData fills both from saved data
	/// whenever the user number changes.
	/// </summary>
	private List<int> _NewBookList;
	private string _BookUserKey;
	private JSONNode _BookJson;

	private RoyalRumble _RoyalRumbleData;

	//출석부
	private bool _IsAttend;
	private int _AttendDay;
	private bool _IsViewAttend;


	//거인
	private List<Giant> _GiantList;
	private Giant _SelectedGiant;

	//웨길 방어전
	private int _GateNo;
	private int _GateWeekCount;


	//시나리오
	private int _ScenarioNo;
	private int _ScenarioStep;

	//초월
	private List<Beyond> _BeyondList;

	//레이드 보스
	private BattleGiant _BattleGiantData;

	private int _StageChampionSeasonNo;
	private Dictionary<int, Dictionary<int, string>> _StageChampionUserRecordDic;    //< area, <stageno, record_t> >
	/// <summary>
	/// Cleared together with the user record dictionary when the season changes; the public getter
	/// returns this same instance, not a copy.
	/// </summary>
	private Dictionary<int, List<StageChampion>> _StageChampionBestRecordDic;
	private Dictionary<int, List<int>> _StageData; //Area < [Stage: Flag(0= Lock, 1= Clear, 2= OneStarClear, 3= AllStarClear) ] >
	private int _StageRepeatCount;
	private Stage _SelectedLastStage;
	/// <summary>
	/// One StageHistory per stage key of the form area-group-stage; getStageHistory creates missing
	/// entries on demand.
	/// </summary>
	private Dictionary<string, StageHistory> _StageHistoryDic;
	private Dictionary<string, StageRareMonster> _StageRareDic;
	private List<int> _BuyBuffList;
	private List<QuestClearData> _CompleteQuestClearList;

	//아레나
	private Arena _ArenaData;
	private List<ArenaHistory> _ArenaDraftHistory;
	private List<ArenaHistory> _ArenaBattleHistory;

	private List<Mail> _MailList;
	private int _MailUpdateTime;
	private bool _IsMailUpdate;

	private Dictionary<int, int> _PremiumPackageDic; //day,cash
	private DateTime _PremiumMonthlyPaymentEndDate;
	private int _Legend;
	private int _ChargeCash;
	/// <summary>
	/// Starts at 1 and is only ever lowered, by setLegend taking the minimum of 1 minus each
	/// visited legend entry's beyond_time_rate.
	/// </summary>
	private float _BeyondTimeRate;
	private int _MysticShopAddBuyCount;
	/// <summary>
	/// The _User... counts are uses reported by the server, and the plain _Free... counts are
	/// allowances from the legend table; the Remain... getters subtract the first from the second.
	/// </summary>
	private int _UserFreeEquipClearCount;
	private int _UserFreeEquipResetCount;
	private int _FreeEquipClearCount;
	private int _FreeEquipResetCount;

	private int _ShopRefreshRemainCount;
	private int _ShopRefreshMaxCount;

	/// <summary>
	/// Holds only true values; presence of an item number is what matters.
	/// </summary>
	private Dictionary<int, bool> _PaymentEventDic;

	//튜토리얼 진행 상태
	private Dictionary<string, string> _TutorialData;

	//패키지 배너 리스트
	private List<BannerPackage> _PackageBannerList;

	//이미지 배너 리스트
	private List<BannerImage> _ImageBannerList;

	private Dictionary<string, int> _PackageBannerBuyCountDic;

	private Dictionary<int, int> _GuildShopBuyCountDic;
	private Guild _GuildData;

	private UserGuild _UserGuildData;
	private bool _IsGuildChange;

	//길드 출석부
	private bool _IsGuildAttend;
	private int _GuildAttendDay;
	private bool _IsViewGuildAttend;

	/// <summary>
	/// Piece number to count, as sent under the "Piece" key.
	/// </summary>
	private Dictionary<int, int> _PieceDataDic;

	/// <summary>
	/// Creates every collection that the setters add to without a null check. _GiantList,
	/// _BeyondList, _BattleGiantData and _ArenaData stay null until their setters or getters create
	/// them.
	/// </summary>
	public User()
	{
		_Token = string.Empty;

		_IsFirstLogin = true;

		// UserBag and UserGuild receive this instance so they can reach back into the owning user.
		_Bag = new UserBag(this);

		_Level = new ChangeDataSturct();
		_Exp = new ChangeDataSturct();

		_CompleteQuestClearList = new List<QuestClearData>();

		_Money = new ChangeDataSturct();
		_Gold = new ChangeDataSturct();
		_Cash = new ChangeDataSturct();
		_Medal = new ChangeDataSturct();
		_BeyondPiece = new ChangeDataSturct();
		_Garnet = new ChangeDataSturct();
		_GiantPoint = new ChangeDataSturct();
		_CreatureExpTicket = new ChangeDataSturct();
		_ChowallPoint = new ChangeDataSturct();
		_GuildCoin = new ChangeDataSturct();
		_IsGuildChange = false;



		_RoyalRumbleData = new RoyalRumble();
		_StageChampionUserRecordDic = new Dictionary<int, Dictionary<int, string>>();
		_StageChampionBestRecordDic = new Dictionary<int, List<StageChampion>>();

		_StageData = new Dictionary<int, List<int>>();
		_SummonFreeTime = new Dictionary<int, double>();

		_SummonFixedData = new SummonFixed();

		_BookDic = new Dictionary<int, bool>();
		_BookClearList = new List<int>();
		_NewBookList = new List<int>();

		_StageHistoryDic = new Dictionary<string, StageHistory>();
		_StageRareDic = new Dictionary<string, StageRareMonster>();

		_MailList = new List<Mail>();

		_FriendList = new List<User>();
		_FriendRequestedList = new List<User>();
		_FriendRequestList = new List<User>();
		_FriendRecommandList = new List<User>();
		_FriendSearchList = new List<User>();

		_BuyBuffList = new List<int>();

		_MailUpdateTime = (int)0;

		_TutorialData = new Dictionary<string, string>();

		_PremiumPackageDic = new Dictionary<int, int>();

		_PaymentEventDic = new Dictionary<int, bool>();

		_PackageBannerList = new List<BannerPackage>();

		_ImageBannerList = new List<BannerImage>();
		_PackageBannerBuyCountDic = new Dictionary<string, int>();

		_ArenaDraftHistory = new List<ArenaHistory>();
		_ArenaBattleHistory = new List<ArenaHistory>();

		_IsAttend = false;

		_AttendDay = 0;

		_ScenarioStep = 0;

		_BeyondTimeRate = 1f;

		// New users default to the first PvE team until the SelectPveTeamType setter changes it.
		_SelectPveTeamType = ENUM_TEAM_TYPE.PVE_1;

		_IsViewAttend = false;

		_GuildShopBuyCountDic = new Dictionary<int, int>();
		_GuildData = new Guild();
		_UserGuildData = new UserGuild(this);

		_IsGuildAttend = false;
		_GuildAttendDay = 0;

		_PieceDataDic = new Dictionary<int, int>();
	}

	~User()
	{

	}

	/// <summary>
	/// Merges one payload into this object. The call order matters: setNoData sets BookUserKey and
	/// _BookJson before setBookData writes to them, setBagData fills Bag before setBeyondData
	/// searches Bag.CreatureList, and setRoyalRumble and setArenaData run before setLegend raises
	/// AddCount on both.
	/// </summary>
	public void setJsonData(JSONNode data)
	{
		setNoData(data);
		
		setLevelData(data);
		setNickData(data);
		setConnectData(data);
		setResourceData(data);
		setStageData(data);
		setStageRareData(data);
		setBagData(data);
		setMedalPresentTimeData(data);
		setSummonData(data);
		setSummonFixedData(data);
		setSummonUltimateData(data);
		setRoyalRumble(data);
		// setQuestData runs before IsNewDataCheck is set below, so on the first parse it only
		// syncs quest counters and queues no popups.
		setQuestData(data);
		setBookData(data);
		setAttendData(data);
		setGiantData(data);
		setScenarioData(data);
		setBattleGiantData(data);
		setBeyondData(data);
		setStageHistoryData(data);
		setArenaData(data);
		setMailList(data);
		setTutorial(data);
		setGateDefence(data);
		setStatusCount(data);
		setFriendList(data);
		setPremiumPackage(data);
		setPremiumMonthlyPayment(data);
		setLegend(data);
		setShop(data);
		setPaymentEvent(data);
		setBannerPackage(data);
		setInviteData(data);
		setStageChampion(data);
		setGuildShop(data);
		setGuildData(data);
		setGuildAttendData(data);

		setPieceData(data);

		// Until this point IsNewDataCheck still holds its default false, so the first parse of any
		// User only fills state. Every later parse of the same object treats differences as news.
		IsNewDataCheck = true;
	}

	//초대 정보
	private void setInviteData(JSONNode data)
	{
		// Each of the four invite fields is optional and keeps its previous value when missing.
		JSONNode InviteData = data["Invite"];
		if(InviteData != null)
		{
			JSONNode InviteUrlNode= InviteData["Url"];
			
			JSONNode InviteCountNode= InviteData["InviteCount"];
			JSONNode InvitedAvailableCashNode= InviteData["AvailableCash"];
			JSONNode InvitedReceivedCashNode= InviteData["ReceivedCash"];
			if(InviteUrlNode != null)
			{
				_InviteFriendUrl= InviteData["Url"].Value;
			}
			if(InviteCountNode != null)
			{
				_InviteFriendCount= InviteCountNode.AsInt;
			}
			if(InvitedAvailableCashNode != null)
			{
				_InviteAvailableCash= InvitedAvailableCashNode.AsInt;
			}
			if(InvitedReceivedCashNode != null)
			{
				_InviteReceivedCash= InvitedReceivedCashNode.AsInt;
			}
		}
	}

	/// <summary>
	/// Reads the identity fields. The creature book store is reloaded only when the incoming number
	/// differs from _No, so repeated payloads for the same user do not re-add saved entries to
	/// _NewBookList.
	/// </summary>
	private void setNoData(JSONNode data)
	{
		JSONNode NoNode= data["No"];
		JSONNode TokenNode = data["Token"];
		JSONNode UniqueCodeNode = data["UniqueCode"];


		if (NoNode != null)
		{
			// A fresh User has _No 0, so any nonzero number triggers the load. An incoming 0
			// leaves BookUserKey and _BookJson as they were.
			bool IsNeedInit = _No != NoNode.AsInt;
			_No = NoNode.AsInt;
			if (IsNeedInit)
			{
				// Builds a per-user storage key, for example user number 1234 gives
				// "CreatureBook1234".
				_BookUserKey = CommonNew.StrBuilder1.AppendFormat("CreatureBook{0}", No).ToString();

				// The saved value is a JSON array of creature numbers written by setBookData; each
				// number is copied into _NewBookList.
				string SaveBookData = SingleInstance<ClientDataManager>.Instance.getUserClientData(BookUserKey);
				if (!string.IsNullOrEmpty(SaveBookData))
				{
					_BookJson = JSON.Parse(SaveBookData);

					for (int i = 0; i < _BookJson.Count; i++)
					{
						_NewBookList.Add(_BookJson[i].AsInt);
					}
				}
				else
				{
					// With nothing saved, an empty array is used so later book parses have
					// somewhere to append.
					_BookJson = new JSONArray();
				}
			}
		}


		if (TokenNode != null)
		{
			_Token = TokenNode.Value;
		}


		if (UniqueCodeNode != null)
		{
			_UniqueCode = UniqueCodeNode.Value;
		}


	}

	private void setNickData(JSONNode data)
	{
		JSONNode NickNode = data["Nick"];
		if(NickNode != null)
		{
			_NickName = NickNode.Value;
		}
	}

	private void setLevelData(JSONNode data)
	{
		// "Level" is an object that nests Level, Exp and ChowallPoint, each optional.
		JSONNode LevelNode = data["Level"];
		if(LevelNode != null)
		{
			JSONNode oldLevelNode = LevelNode["Level"];
			if (oldLevelNode != null)
			{
				_Level.Value = oldLevelNode.AsInt;
				// Runs the achievement check only when a level value arrives, after the new value
				// is stored.
				MonoSingleInstance<AndroidManager>.Instance.GPGS_Check_Achievements();
			}

			JSONNode ExpNode = LevelNode["Exp"];
			if(ExpNode != null)
			{
				_Exp.Value = ExpNode.AsInt;
			}

			JSONNode ChowallPoint = LevelNode["ChowallPoint"];
			if(ChowallPoint != null)
			{
				_ChowallPoint.Value = ChowallPoint.AsInt;
			}

		}
	}

	private void setResourceData(JSONNode data)
	{
		// Every resource key is optional. Reading a key leaves the ChangeDataSturct's previous
		// value in BeforeValue.
		JSONNode ResourceNode = data["Resource"];
		if(ResourceNode != null)
		{
			JSONNode MoneyNode = ResourceNode["Money"];
			if(MoneyNode != null)
			{
				_Money.Value = MoneyNode.AsInt;
			}
			JSONNode GoldNode = ResourceNode["Gold"];
			if(GoldNode != null)
			{
				_Gold.Value = GoldNode.AsInt;
			}
			JSONNode CashNode = ResourceNode["Cash"];
			if(CashNode != null)
			{
				_Cash.Value = CashNode.AsInt; ;
			}
			JSONNode MedalNode = ResourceNode["Medal"];
			if(MedalNode != null)
			{
				_Medal.Value = MedalNode.AsInt; ;
			}

			JSONNode StaminaTimeNode = ResourceNode["StaminaTime"];
			if(StaminaTimeNode != null)
			{
				_StaminaTime = StaminaTimeNode.AsDouble;
			}

			JSONNode StaminaNode = ResourceNode["Stamina"];
			if(StaminaNode != null)
			{
				_Stamina = StaminaNode.AsInt;
			}

			JSONNode StaminaMaxNode = ResourceNode["StaminaMax"];
			if(StaminaMaxNode != null)
			{
				_StaminaMax = StaminaMaxNode.AsInt;
			}

			JSONNode GiantPointNode = ResourceNode["GiantPoint"];
			if(GiantPointNode != null)
			{
				_GiantPoint.Value = GiantPointNode.AsInt;
			}

			JSONNode CreatureExpTicketNode = ResourceNode["CreatureExpTicket"];
			if(CreatureExpTicketNode != null)
			{
				_CreatureExpTicket.Value = CreatureExpTicketNode.AsInt;
			}

			JSONNode GarnetNode = ResourceNode["Garnet"];
			if (GarnetNode != null)
			{
				_Garnet.Value = GarnetNode.AsInt;
			}

			JSONNode BeyondPieceNode = ResourceNode["BeyondPiece"];
			if (BeyondPieceNode != null)
			{
				_BeyondPiece.Value = BeyondPieceNode.AsInt ;
			}

			// "Skill" is a three-element array in the fixed order: current points, the time they
			// become full, and the maximum.
			JSONNode SkillPointNode = ResourceNode["Skill"];
			if (SkillPointNode != null)
			{
				_SkillPoint = SkillPointNode[0].AsInt;
				_SkillPointTime = SkillPointNode[1].AsDouble;
				_SkillPointMax = SkillPointNode[2].AsInt;
			}

			JSONNode GuildCoinNode = ResourceNode["GuildCoin"];
			if (GuildCoinNode != null)
			{
				_GuildCoin.Value = GuildCoinNode.AsInt;
			}

		}
	}

	//스테이지 정보
	private void setStageData(JSONNode data)
	{
		// "Stage" holds an object whose keys are area numbers as strings and whose values are
		// arrays of per-stage flags, plus an optional repeat count.
		JSONNode StageNode = data["Stage"];
		if (StageNode != null)
		{
			JSONNode LevelStageNode = StageNode["Stage"];
			JSONNode RepeatCountNode = StageNode["RepeatCount"];
			if (LevelStageNode != null)
			{
				for (int i = 0; i < LevelStageNode.Count; i++)
				{
					// Keys go through int.Parse, so a key that is not a plain integer raises a
					// FormatException.
					int AreaNo = int.Parse(LevelStageNode[i].Key);

					// A new area copies the whole array. For a known area, each incoming flag
					// overwrites the stored flag at the same index, so the stored list keeps its
					// length.
					if (!_StageData.ContainsKey(AreaNo))
					{
						_StageData.Add(AreaNo, new List<int>());
						for (int j = 0; j < LevelStageNode[i].Count; j++)
						{
							_StageData[AreaNo].Add(LevelStageNode[i][j].AsInt);
						}
					}
					else
					{
						for (int j = 0; j < LevelStageNode[i].Count; j++)
						{
							_StageData[AreaNo][j] = LevelStageNode[i][j].AsInt;
						}
					}
				}
			}

			if (RepeatCountNode != null)
			{
				_StageRepeatCount = RepeatCountNode.AsInt;
			}

		}
	}

	//스테이지 정보
	private void setStageRareData(JSONNode data)
	{
		// A two-element array: first an object of stage key to drop value, then an object of stage
		// key to rare-monster data. Entries are created on demand, so a key may appear in only one
		// of the two.
		JSONNode StageRareMonsterNode = data["StageRareMonster"];
		if (StageRareMonsterNode != null)
		{
			JSONNode DropNode = StageRareMonsterNode[0];
			JSONNode RareNode = StageRareMonsterNode[1];

			for (int i = 0; i < DropNode.Count; i++)
			{
				if (!StageRareDic.ContainsKey(DropNode[i].Key))
				{
					StageRareDic.Add(DropNode[i].Key, new StageRareMonster());
				}

				StageRareDic[DropNode[i].Key].DropValue = DropNode[i].AsInt;
			}

			for (int i = 0; i < RareNode.Count; i++)
			{
				if (!StageRareDic.ContainsKey(RareNode[i].Key))
				{
					StageRareDic.Add(RareNode[i].Key, new StageRareMonster());
				}

				StageRareDic[RareNode[i].Key].setRareJsonData(RareNode[i]);
			}
		}
	}

	private void setBagData(JSONNode data)
	{
		Bag.setJsonData(data);
	}

	//친구관련
	private void setFriendList(JSONNode data)
	{
		// Rebuilds each friend list only when its array is present. The two daily counts are read
		// whenever the section exists.
		JSONNode FriendNode = data["Friend"];
		if (FriendNode != null)
		{
			JSONNode FriendList = FriendNode["Friend"];
			JSONNode FriendRequestList = FriendNode["FriendRequest"];
			JSONNode FriendRequestedList = FriendNode["FriendRequested"];
			JSONNode FriendRecommandList = FriendNode["FriendRecommand"];
			JSONNode FriendSearchList = FriendNode["FriendSearch"];

			JSONNode DailyDeleteCount =  FriendNode["DailyDeleteCount"];
			JSONNode DailyRequestCount = FriendNode["DailyRequestCount"];

			_FriendDailyDeleteCount = DailyDeleteCount.AsInt;
			_FriendDailyRequestCount = DailyRequestCount.AsInt;

			//추천 친구
			if (FriendRecommandList != null)
			{
				_FriendRecommandList.Clear();
				for (int i = 0; i < FriendRecommandList.Count; i++)
				{
					// Each entry becomes a separate User through the full setJsonData chain. Its
					// setNoData therefore also loads the saved book key for that user's number.
					User Friend = new User();
					Friend.setJsonData(FriendRecommandList[i]);
					_FriendRecommandList.Add(Friend);
				}
			}

			//친구 검색 정보
			if (FriendSearchList != null)
			{
				_FriendSearchList.Clear();
				for (int i = 0; i < FriendSearchList.Count; i++)
				{
					User Friend = new User();
					Friend.setJsonData(FriendSearchList[i]);
					_FriendSearchList.Add(Friend);
				}
			}

			//친구
			if (FriendList != null)
			{
				_FriendList.Clear();
				for (int i = 0; i < FriendList.Count; i++)
				{
					User Friend = new User();
					Friend.setJsonData(FriendList[i]);
					_FriendList.Add(Friend);

					// Find returns null when the user is not recommended, and List.Remove(null)
					// then removes nothing, so no guard is needed.
					User RemoveRecommand = _FriendRecommandList.Find(target => target.No == Friend.No);
					_FriendRecommandList.Remove(RemoveRecommand);

					User RemoveSearch = _FriendSearchList.Find(target => target.No == Friend.No);
					_FriendSearchList.Remove(RemoveSearch);
				}
			}
			//내가 친구 요청한 리스트
			if (FriendRequestList != null)
			{
				_FriendRequestList.Clear();
				for (int i = 0; i < FriendRequestList.Count; i++)
				{
					User Friend = new User();
					Friend.setJsonData(FriendRequestList[i]);
					_FriendRequestList.Add(Friend);

					User RemoveRecommand = _FriendRecommandList.Find(target => target.No == Friend.No);
					_FriendRecommandList.Remove(RemoveRecommand);

					User RemoveSearch = _FriendSearchList.Find(target => target.No == Friend.No);
					_FriendSearchList.Remove(RemoveSearch);
				}
			}
			//나에게 친구 요청한 리스트
			if (FriendRequestedList != null)
			{
				_FriendRequestedList.Clear();
				for (int i = 0; i < FriendRequestedList.Count; i++)
				{
					User Friend = new User();
					Friend.setJsonData(FriendRequestedList[i]);
					_FriendRequestedList.Add(Friend);

					User RemoveRecommand = _FriendRecommandList.Find(target => target.No == Friend.No);
					_FriendRecommandList.Remove(RemoveRecommand);

					User RemoveSearch = _FriendSearchList.Find(target => target.No == Friend.No);
					_FriendSearchList.Remove(RemoveSearch);

				}
			}
		}
	}


	//공통 정보
	private void setConnectData(JSONNode data)
	{
		JSONNode LastConnectNode = data["LastConnect"];
		if(LastConnectNode != null)
		{
			_LastConnect = LastConnectNode.AsDouble;
		}
	}


	private void setMedalPresentTimeData(JSONNode data)
	{
		// Both fields are optional. MedalPresentTime later reports the stored time minus
		// GameManager.NowTime, so it counts down without new payloads.
		JSONNode MedalPresentTimeNode = data["PresentMedalTime"];
		JSONNode Friendly = data["Friendly"];

		if(MedalPresentTimeNode != null)
		{
			_MedalPresentTime = MedalPresentTimeNode.AsDouble;
		}
		if(Friendly != null)
		{
			_Friendly = Friendly.AsInt ;
		}
	}
	//소환 이용권
	private void setSummonData(JSONNode data)
	{

		// PullData is [unluckyCount, [[key, time], ...]]. Assigning through the indexer adds new
		// keys and overwrites existing ones, and keys missing from the payload keep their old
		// times.
		JSONNode PullDataNode = data["PullData"];
		if (PullDataNode != null)
		{
			_SummonUnLuckyCount = PullDataNode[0].AsInt;
			JSONNode PullFreeTime = PullDataNode[1];
			for (int i = 0; i < PullFreeTime.Count; i++)
			{
				_SummonFreeTime[PullFreeTime[i][0].AsInt] = PullFreeTime[i][1].AsDouble;
			}
		}
	}
	//소환 이용권
	private void setSummonUltimateData(JSONNode data)
	{
		// PullUltimateData is [flag, endTime], with flag 1 meaning enabled. IsEnableUltimateSummon
		// treats an end time of 0 as having no end.
		JSONNode PullDataNode = data["PullUltimateData"];
		if (PullDataNode != null)
		{
			_IsEnableSummonUltimate = PullDataNode[0].AsInt == 1;
			_SummonUltimateEndTime = PullDataNode[1].AsInt;
		}
	}

	private void setSummonFixedData(JSONNode data)
	{
		JSONNode SummonDataNode = data["SummonFixed"];

		if (SummonDataNode != null)
		{
			_SummonFixedData.setJsonData(SummonDataNode);
		}
	}

	private void setQuestData(JSONNode data)
	{
		// Each entry is [questNo, count, index] and is matched against
		// AccountManager.QuestAllList. Unknown quest numbers are skipped.
		JSONNode QuestDataNode = data["Quest"];
		if (QuestDataNode != null)
		{
			JSONNode QuestData = QuestDataNode;

			for (int i = 0; i < QuestData.Count; i++)
			{
				Quest UserQuest = MonoSingleInstance<AccountManager>.Instance.QuestAllList.Find(Quest => Quest.QuestNo == QuestData[i][0].AsInt);

				if (UserQuest != null)
				{
					UserQuest.QuestUserCount = QuestData[i][1].AsInt;
					UserQuest.QuestIndex = QuestData[i][2].AsInt;
					// Captured before UpdateQuest so the status change caused by the new counters
					// can be detected.
					bool IsCompleteQuestCheck = UserQuest.QuestStatus != Quest.ENUM_QUEST_STATUS.COMPLETE;
					UserQuest.UpdateQuest();

					// A popup is queued only for quest numbers below 3000, only on later parses,
					// and only when the status was not COMPLETE before the update and is ING after
					// it.
					if (UserQuest.QuestNo < 3000 && IsNewDataCheck && IsCompleteQuestCheck && UserQuest.QuestStatus == Quest.ENUM_QUEST_STATUS.ING)
					{
						_CompleteQuestClearList.Add(new QuestClearData(Popup_QuestClear.ENUM_CLEAR_TYPE.QUEST_CLEAR, UserQuest.QuestTitle));
					}
					MonoSingleInstance<AndroidManager>.Instance.GPGS_Check_Achievements();
				}

			}

		}
	}


	private void setBookData(JSONNode data)
	{
		// "Book" may carry "book", a list of creature numbers, and "clear", a list of book
		// numbers; both are optional.
		JSONNode BookDataNode = data["Book"];
		if (BookDataNode != null)
		{
			JSONNode BookData = BookDataNode["book"];

			JSONNode ClearData = BookDataNode["clear"];

			if (BookData != null)
			{
				for (int i = 0; i < BookData.Count; i++)
				{
					// Every listed creature is marked owned. Entries are never removed, so
					// IsGetBookCreature stays true once set.
					int CreatureNo = BookData[i].AsInt;
					if (!_BookDic.ContainsKey(CreatureNo))
					{
						_BookDic.Add(CreatureNo, true);
					}
					else
					{
						_BookDic[CreatureNo] = true;
					}

					// On later parses each listed creature is treated as new: it goes into
					// _NewBookList for the UI and into _BookJson, which is then saved so the new
					// marks survive a restart.
					if (IsNewDataCheck)
					{
						_BookJson.Add(new JSONData(CreatureNo));
						_NewBookList.Add(CreatureNo);
					}
				}

				if(IsNewDataCheck)
				{
					SingleInstance<ClientDataManager>.Instance.setUserClientData(BookUserKey, _BookJson.ToString());
				}
			}

			if (ClearData != null)
			{
				for (int i = 0; i < ClearData.Count; i++)
				{
					int BookNo = ClearData[i].AsInt;
					_BookClearList.Add(BookNo);
				}

			}
		}
	}


	private void setAttendData(JSONNode data)
	{
		// "Attend" is a two-element array: element 0 is read as a bool and element 1 as the day
		// number.
		if (data["Attend"] != null)
		{
			JSONNode AttendData = data["Attend"];

			//출석부 날짜 받아오기
			_AttendDay = AttendData[1].AsInt;
			//출석부 오늘 출석 여부
			_IsAttend = AttendData[0].AsBool;
		}
	}

	//거인 연구
	private void setGiantData(JSONNode data)
	{
		// "Giant" is [selectedNo, [[giantNo, [skillLevel, ...]], ...]].
		if (data["Giant"] != null)
		{
			JSONNode GiantData = data["Giant"][1];
			int GiantSelectNo = data["Giant"][0].AsInt;

			// GiantList is built once, with one Giant per key of the client giant table. Later
			// payloads only enable entries and update them.
			if(GiantList == null)
			{
				_GiantList = new List<Giant>();


				foreach (KeyValuePair<int, Giant.GiantInfoData> Data in SingleInstance<ClientDataManager>.Instance.getGiantDicData())
				{
					Giant item = new Giant(Data.Key);
					GiantList.Add(item);
				}
			}

			for (int i = 0; i < GiantData.Count; i++)
			{
				int GiantNo = GiantData[i][0].AsInt;
				// Giant numbers missing from the client table are skipped.
				Giant TempGaint = GiantList.Find(target => target.GiantNo == GiantNo);
				if(TempGaint != null)
				{
					TempGaint.IsEnableGiant = true;
					JSONNode GaintSkillData = GiantData[i][1];
					for (int k = 0; k < GaintSkillData.Count; k++)
					{
						// Skill levels are set by position in the incoming array, starting at
						// skill index 0.
						TempGaint.setGiantSkillLevel(k, GaintSkillData[k].AsInt);
					}
				}
			}

			//선택된 거인 설정
			_SelectedGiant = GiantList.Find(target => target.GiantNo == GiantSelectNo);
		}
	}

	//시나리오 데이터
	private void setScenarioData(JSONNode data)
	{
		// "ScenarioData" is [scenarioNo, step]. The ScenarioStep setter can change the step
		// locally between payloads.
		if (data["ScenarioData"] != null)
		{
			JSONNode Scenario = data["ScenarioData"];
			_ScenarioNo = Scenario[0].AsInt;
			_ScenarioStep = Scenario[1].AsInt;
		}
	}


	private void setBattleGiantData(JSONNode data)
	{
		if (data["BattleGiant"] != null)
		{
			// Created on first use and reused afterwards, so battle state is merged rather than
			// replaced.
			if(_BattleGiantData == null)
			{
				_BattleGiantData = new BattleGiant();
			}
			_BattleGiantData.setBattleGiantData(data["BattleGiant"]);
		}
	}

	private void setBeyondData(JSONNode data)
	{
		// Each entry is [slot, creatureTag, beyondingTime, beyondTime, successRate]. Slots are
		// 1-based, so slot 1 updates BeyondList[0], and slots above the list size are ignored.
		if (data["Beyond"] != null)
		{
			JSONNode BeyondNode = data["Beyond"];
			for (int i = 0; i < BeyondNode.Count; i++)
			{
				JSONNode BeyondData = BeyondNode[i];
				if (BeyondData[0].AsInt <= BeyondList.Count)
				{
					Beyond Data = BeyondList[BeyondData[0].AsInt - 1];
					Data.BeyondingTime = BeyondData[2].AsInt;
					Data.BeyondTime = BeyondData[3].AsDouble;
					Data.BeyondingSuccessRate = BeyondData[4].AsInt;
					// TargetCreature becomes null when no bag creature has that CharTag, so Bag
					// must be parsed before this runs.
					Data.TargetCreature = Bag.CreatureList.Find(target => target.CharTag == BeyondData[1].AsInt);
				}
			}
		}
	}

	/// <summary>
	/// A different season number wipes both the user record and the best record dictionaries. The
	/// same number keeps them, so records accumulate within a season.
	/// </summary>
	public void UpdateStageChampionSeason(int SeasonNo)
	{
		if(_StageChampionSeasonNo != SeasonNo)
		{
			_StageChampionSeasonNo = SeasonNo;
			_StageChampionUserRecordDic.Clear();
			_StageChampionBestRecordDic.Clear();
		}
	}

	/// <summary>
	/// Returns the formatted clear time, or null when that area or stage has no record.
	/// </summary>
	public string getChampionStageClearTime(int AreaNo, int StageNo)
	{
		if(_StageChampionUserRecordDic.ContainsKey(AreaNo) && _StageChampionUserRecordDic[AreaNo].ContainsKey(StageNo))
		{
			return _StageChampionUserRecordDic[AreaNo][StageNo];
		}	
		return null;
	}

	private void setStageChampion(JSONNode data)
	{
		// "StageChampion" is [seasonNo, {area: {stage: seconds}}]. The season is applied first so
		// that a new season clears old records before the new ones are stored.
		JSONNode StageChampionData = data["StageChampion"];
		if (StageChampionData != null)
		{
			//스테이지 챔피언 시즌 넘버
			if(StageChampionData.Count > 0)
			{
				int SeasonNo = StageChampionData[0].AsInt;
				UpdateStageChampionSeason(SeasonNo);
			}

			//스테이지 챔피언 유저 기록
			if (StageChampionData.Count > 1)
			{
				JSONNode StageChampionUserRecordData = StageChampionData[1];
				if(StageChampionUserRecordData != null)
				{
					for (int i = 0; i < StageChampionUserRecordData.Count; i++)
					{
						int AreaNo = int.Parse(StageChampionUserRecordData[i].Key);

						if (!_StageChampionUserRecordDic.ContainsKey(AreaNo))
		                {
							_StageChampionUserRecordDic.Add(AreaNo, new Dictionary<int, string>());
	                    }

						Dictionary<int, string> StageChampionUserRecord = _StageChampionUserRecordDic[AreaNo];

						JSONNode StageData = StageChampionUserRecordData[i];
						for (int j = 0; j < StageData.Count; j++)
						{
							int StageNo = int.Parse(StageData[j].Key);

							// Seconds become a TimeSpan, and only Hours, Minutes and Seconds are
							// printed. For example, 3725 gives "01:02:05", while 90000 (one day
							// and one hour) gives "01:00:00" because whole days are not printed.
							TimeSpan t = TimeSpan.FromSeconds(StageData[j].AsInt);

							string StageClearTime = CommonNew.StrBuilder.AppendFormat("{0}:{1}:{2}", t.Hours.ToString("00"), t.Minutes.ToString("00"), t.Seconds.ToString("00")).ToString();

							// Records are upserted, so a new time replaces the stored string for
							// the same stage.
							if (!StageChampionUserRecord.ContainsKey(StageNo))
							{
								StageChampionUserRecord.Add(StageNo, StageClearTime);
							}
							else
							{
								StageChampionUserRecord[StageNo] = StageClearTime;
							}
						}
					}
				}
			}
		}
	}

	public Dictionary<int, List<StageChampion>> StageChampionBestRecordDic
	{
		get {return _StageChampionBestRecordDic;}
	}

	/// <summary>
	/// The same dictionary that setStageData updates in place; callers see later merges without
	/// fetching it again.
	/// </summary>
	public Dictionary<int, List<int>> StageData //Area < [Stage: Flag(0= Lock, 1= Clear, 2= OneStarClear, 3= AllStarClear) ] >
	{
		get{ return _StageData; }
	}

	public int StageRepeatCount
	{
		get{ return _StageRepeatCount; }
	}

	public Dictionary<string, StageRareMonster> StageRareDic
	{
		get{ return _StageRareDic; }
	}
		

	private void setStageHistoryData(JSONNode data)
	{
		// Each entry starts with its stage key. getStageHistory creates missing histories, so Data
		// is never null here.
		if (data["StageHistory"] != null)
		{
			JSONNode StageHistoryDataNode = data["StageHistory"];

			for (int i = 0; i < StageHistoryDataNode.Count; i++)
			{
				string StageKey = StageHistoryDataNode[i][0].Value;

				StageHistory Data = getStageHistory(StageKey);

				bool IsNoneStageRepeatReward = false;
				bool IsNoneAllStarClear = false;

				// The two flags record what was still unearned before setData, so only
				// false-to-true transitions create a popup below.
				if(!Data.IsRepeatReward)
					IsNoneStageRepeatReward = true;

				if(!Data.IsAllStarClear)
					IsNoneAllStarClear = true;

				Data.setData(StageHistoryDataNode[i]);

				if(IsNewDataCheck)
				{

					if(IsNoneStageRepeatReward && Data.IsRepeatReward)
					{
						// The key is area-group-stage. For example, "3-1-5" looks up group 1, area
						// 3 and the fifth stage at index 4. Keys without exactly three parts add
						// no repeat-reward popup.
						string[] StageSplit = StageKey.Split('-');
						if(StageSplit.Length == 3)
						{
							int AreaGroupNo = int.Parse(StageSplit[1]);
							Dictionary<int,List<Stage>> TargetStageList = SingleInstance<ClientDataManager>.Instance.getStageData(AreaGroupNo);
							int AreaNo = int.Parse(StageSplit[0]);
							int StageNo = int.Parse(StageSplit[2]);

							// The count check keeps the 1-based stage number inside the area's
							// stage list.
							if(TargetStageList != null && TargetStageList.ContainsKey(AreaNo) &&TargetStageList[AreaNo].Count >= StageNo)
							{
								Stage stage = TargetStageList[AreaNo][StageNo - 1];

								string ClearRepeatImage = stage.StageClearReward.ObjectAtlas;
								string ClearRepeatSprite = stage.StageClearReward.ObjectImage;
								string ClearRepeatMessage = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("QuestClearStageRepeatMessage"),stage.StageClearReward.ObjectName,stage.StageClearReward.ObjectAmount).ToString();

								_CompleteQuestClearList.Add(new QuestClearData(Popup_QuestClear.ENUM_CLEAR_TYPE.STAGE_REPEAT_CLEAR,ClearRepeatMessage,ClearRepeatImage,ClearRepeatSprite));
							}

						}
					}


					if(IsNoneAllStarClear && Data.IsAllStarClear)
					{
						// The all-star popup uses a fixed atlas and sprite name and shows the
						// reward amount from client data.
						string ClearAllStarMessage = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("QuestClearStageAllStarMessage"),SingleInstance<ClientDataManager>.Instance.StageAllClearStarReward).ToString();
						string ClearAllStarImage = "UI_Price_Atlas";
						_CompleteQuestClearList.Add(new QuestClearData(Popup_QuestClear.ENUM_CLEAR_TYPE.STAGE_ALL_START_CLEAR,ClearAllStarMessage,ClearAllStarImage,"jewel_icon"));

					}


				}
			}


		}
	}


	private void setArenaData(JSONNode data)
	{
		// When "Arena" is present both history lists are rebuilt from scratch, while ArenaData is
		// created once and updated field by field.
		if (data["Arena"] != null)
		{
			JSONNode ArenaNode = data["Arena"];

			JSONNode ArenaDraftHistoryData = ArenaNode["Arena_Draft_History"];
			JSONNode ArenaBattleHistoryData = ArenaNode["Arena_Battle_History"];
			JSONNode ArenaUserListData = ArenaNode["UserList"];

			_ArenaDraftHistory.Clear();
			_ArenaBattleHistory.Clear();
			if (_ArenaData == null)
			{ 
				_ArenaData = new Arena();
			}

			JSONNode ArenaDataNode = ArenaNode["ArenaData"];
			if (ArenaDataNode != null)
			{
				ArenaData.UserArenaCount = ArenaDataNode[0].AsInt;
				ArenaData.UserArenaRound = ArenaDataNode[1].AsInt;
			}

			JSONNode ArenaDraftHistoryReward = ArenaNode["IsArenaDraftHistory"];
			if (ArenaDraftHistoryReward != null)
			{
				ArenaData.IsArenaDraftReward = ArenaDraftHistoryReward.AsInt == 1;
			}

			// Unlike the other arena fields, a missing ArenaBattleReward resets the reward to 0
			// instead of keeping the old value.
			JSONNode ArenaDataArenaBattleReward = ArenaNode["ArenaBattleReward"];
			if (ArenaDataArenaBattleReward != null)
			{
				ArenaData.UserArenaResultReward = ArenaDataArenaBattleReward.AsInt;
			}
			else
			{
				ArenaData.UserArenaResultReward = 0;
			}

			// Stays null when no user list is sent; each ArenaHistory then receives null in place
			// of the user list.
			List<User> UserList = null;
			if (ArenaUserListData != null)
			{
				UserList = new List<User>();
				for (int i = 0; i < ArenaUserListData.Count; i++)
				{
					User ArenaUser = new User();
					ArenaUser.setJsonData(ArenaUserListData[i]);

					UserList.Add(ArenaUser);
				}
			}

			if (ArenaDraftHistoryData != null)
			{
				for (int i = 0; i < ArenaDraftHistoryData.Count; i++)
				{
					ArenaHistory History = new ArenaHistory(ArenaDraftHistoryData[i], UserList);
					_ArenaDraftHistory.Add(History);
				}
			}

			if (ArenaBattleHistoryData != null)
			{
				for (int i = 0; i < ArenaBattleHistoryData.Count; i++)
				{
					ArenaHistory History = new ArenaHistory(ArenaBattleHistoryData[i], UserList);
					_ArenaBattleHistory.Add(History);
				}
			}
		}
	}

	private void setMailList(JSONNode data)
	{
		// Mail senders are parsed first and deduplicated by user number, so each Mail is built
		// against one shared list.
		if (data["Mail"] != null)
		{
			List<User> UserList = new List<User>();


			JSONNode MailNode = data["Mail"];

			JSONNode MailUserList = MailNode["UserList"];

			for (int i = 0; i < MailUserList.Count; i++)
			{
				User MailUser = new User();
				MailUser.setJsonData(MailUserList[i]);

				if (UserList.Find(target => target.No == MailUser.No) == null)
				{
					UserList.Add(MailUser);
				}

			}

			JSONNode MailDataJson = MailNode["MailList"];
			for (int i = 0; i < MailDataJson.Count; i++)
			{
				// Element 0 decides the outcome. When true, a mail not yet in MailList is added
				// and a known one is kept as it is; when false, a known mail is removed.
				bool IsRead = MailDataJson[i][0].AsBool;
				Mail BeforeMail = null;
				BeforeMail = MailList.Find(target => target.MailNo == MailDataJson[i][1].AsInt);
				if (IsRead)
				{
					if (BeforeMail == null)
					{
						BeforeMail = new Mail(MailDataJson[i], UserList);
						_MailList.Add(BeforeMail);
					}
				}
				else
				{
					if (BeforeMail != null)
					{
						_MailList.Remove(BeforeMail);
					}
				}
			}

			// Mail numbers listed under RemoveMailList are removed afterwards; an unknown number
			// makes Find return null, and removing null changes nothing.
			JSONNode RemoveMailDataJson = MailNode["RemoveMailList"];
			for (int i = 0;i < RemoveMailDataJson.Count; i++)
			{
				Mail TargetMail = MailList.Find(target => target.MailNo == RemoveMailDataJson[i].AsInt);
				MailList.Remove(TargetMail);
			}

		}

	}

	private void setRoyalRumble(JSONNode data)
	{
		if (data["RoyalRumble"] != null)
		{
			_RoyalRumbleData.setJsonData(data["RoyalRumble"]);
		}
	}

	private void setTutorial(JSONNode data)
	{
		JSONNode Tutorial = data["Tutorial"];
		if (Tutorial != null)
		{
			for (int i = 0; i < Tutorial.Count; i++)
			{
				string TutorialData = Tutorial[i].Value;

				// Each tutorial string is both key and value, so the dictionary works as a set of
				// finished tutorial steps.
				_TutorialData.Add(TutorialData, TutorialData);
			}
		}

	}

	private void setStatusCount(JSONNode data)
	{
		// "StatusCount" is [mail, friend, sentRequest, receivedRequest] counters. On later parses
		// any counter that differs from the stored one raises its flag. The counters are then
		// stored even on the first parse, which sets a baseline without raising flags.
		JSONNode StatusCount = data["StatusCount"];

		if (StatusCount != null)
		{
			if (IsNewDataCheck)
			{
				if (_MailUpdateTime != StatusCount[0].AsInt)
				{
					_IsMailUpdate = true;
				}

				if (_FriendUpdateTime != StatusCount[1].AsInt)
				{
					_IsFriendUpdate = true;
				}

				if (_FriendRequestUpdateTime != StatusCount[2].AsInt)
				{
					_IsFriendRequestUpdate = true;
				}

				if (_FriendRequestedUpdateTime != StatusCount[3].AsInt)
				{
					_IsFriendRequestedUpdate = true;
				}
			}


			_MailUpdateTime = StatusCount[0].AsInt;
			_FriendUpdateTime = StatusCount[1].AsInt;
			_FriendRequestUpdateTime = StatusCount[2].AsInt;
			_FriendRequestedUpdateTime = StatusCount[3].AsInt;
 
		}
	}

	public bool IsFriendUpdate
	{
		get {return _IsFriendUpdate;}
	}

	public bool IsFriendRequestUpdate
	{
		get {return _IsFriendRequestUpdate;}
	}

	public bool IsFriendRequestedUpdate
	{
		get {return _IsFriendRequestedUpdate; }
	}

	private void setGateDefence(JSONNode data)
	{
		JSONNode GateDefence = data["GateDefence"];

		if (GateDefence != null)
		{
			_GateNo = GateDefence[0].AsInt;
			_GateWeekCount = GateDefence[1].AsInt;
		}
	}

	private void setPremiumPackage(JSONNode data)
	{
		// Each entry is [day, cash] and is upserted by day; days missing from the payload keep
		// their old values.
		JSONNode Pack = data["PremiumPackage"];

		if (Pack != null)
		{
			for(int i=0;i < Pack.Count; i++)
			{
				if (!PremiumPackageDic.ContainsKey(Pack[i][0].AsInt))
				{
					PremiumPackageDic.Add(Pack[i][0].AsInt, Pack[i][1].AsInt);
				}
				else
				{
					PremiumPackageDic[Pack[i][0].AsInt] = Pack[i][1].AsInt;
				}
			}
		}
	}

	private void setPremiumMonthlyPayment(JSONNode data)
	{
		JSONNode Pack = data["PremiumMonthlyPayment"];

		if (Pack != null)
		{
			// Convert.ToDateTime parses with the current culture and throws a FormatException on
			// text it cannot read.
			_PremiumMonthlyPaymentEndDate = Convert.ToDateTime(Pack.Value);
		}
	}

	private void setLegend(JSONNode data)
	{
		// "Legend" is [legendNo, chargeCash, usedEquipClear, usedEquipReset].
		JSONNode LegendData = data["Legend"];
		if (LegendData != null)
		{
			// Bonuses are recomputed only when the legend number changes, so repeated payloads do
			// not walk the table again.
			bool IsNewLegendCheck = _Legend != LegendData[0].AsInt;
			_Legend = LegendData[0].AsInt;
			_ChargeCash = LegendData[1].AsInt;
			_UserFreeEquipClearCount= LegendData[2].AsInt;
			_UserFreeEquipResetCount = LegendData[3].AsInt;

			if (IsNewLegendCheck)
			{
				// Walks the legend table in order up to and including the entry for the current
				// legend number, or through the whole table if no entry matches. Free battle
				// counts and mystic buys take the largest value seen. The beyond time rate takes
				// the smallest 1 minus rate: with rates 0.1 then 0.2 it becomes 0.8. Equip clear
				// and reset allowances come from the last entry visited.
				List<Legend.LegendData> LegendList = SingleInstance<ClientDataManager>.Instance.getLegendData();
				for (int i = 0; i < LegendList.Count; i++)
				{
					Legend target = new Legend(LegendList[i]);
					RoyalRumbleData.AddCount = Mathf.Max((int)target.getValue("rumble_free_battle"), RoyalRumbleData.AddCount);
					ArenaData.AddCount = Mathf.Max(ArenaData.AddCount, (int)target.getValue("arena_free_battle"));
					_BeyondTimeRate = Mathf.Min(_BeyondTimeRate, (1f - target.getValue("beyond_time_rate")));
					_FreeEquipClearCount = (int)target.getValue("equip_clear");
					_FreeEquipResetCount = (int)target.getValue("equip_reset");
					_MysticShopAddBuyCount = Mathf.Max((int)target.getValue("mystic_product"),_MysticShopAddBuyCount);

					// The legend popup is queued only for the reached entry and only on later
					// parses.
					if (IsNewDataCheck && target.LegendNo == Legend)
					{
                        string ClearRepeatMessage = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("QuestClearLegendMessage"), target.LegendNo).ToString();
						_CompleteQuestClearList.Add(new QuestClearData(Popup_QuestClear.ENUM_CLEAR_TYPE.LEGEND, ClearRepeatMessage));
					}

					if(target.LegendNo == Legend)
					{
						break;
					}
				}
			}
		}
	}

	public int Legend
	{
		get { return _Legend; }
	}

	public int ChargeCash
	{
		get { return _ChargeCash;}
	}

	public float BeyondTimeRate
	{
		get { return _BeyondTimeRate;}
	}

	public int MysticShopAddBuyCount
	{
		get { return _MysticShopAddBuyCount; }
	}

	public int RemainFreeEquipClearCount
	{
		// Allowance minus uses. For example, 3 granted and 1 used gives 2 remaining.
		get { return _FreeEquipClearCount - _UserFreeEquipClearCount; }
	}

	public int RemainFreeEquipResetCount
	{
		get { return _FreeEquipResetCount - _UserFreeEquipResetCount; }
	}

	public Dictionary<string, string> TutorialData
	{
		get { return _TutorialData; }
	}

	/// <summary>
	/// Returns true on the first read only and false on every read after that.
	/// </summary>
	public bool IsFirstLogin
	{
		get
		{
			bool Ret = _IsFirstLogin;
			if(_IsFirstLogin)
				_IsFirstLogin = false;
				
			return Ret;
		}
	}
	public string NickName
	{
		get { return _NickName; }
	}

	public string UniqueCode
	{
		get { return _UniqueCode; }
	}
	
	public int No
	{
		get { return _No; }
	}
	
	public string Token
	{
		get { return _Token; }
	}
	
	public ChangeDataSturct Level
	{
		get { return _Level; }
	}

	public ChangeDataSturct ChowallPoint
	{
		get { return _ChowallPoint; }
	}

	public int BeyondLevel
	{
		// Levels above the cap count as beyond levels. For example, level 105 with MaxLevel 100
		// gives 5; a level below the cap gives a negative number.
		get { return Level.Value - MaxLevel; }
	}
	
	public ChangeDataSturct Exp
	{
		get { return _Exp; }
	}
	
	public ChangeDataSturct Money
	{
		get { return _Money; }
	}
	
	public ChangeDataSturct Gold
	{
		get { return _Gold; }
	}
	
	public ChangeDataSturct Cash
	{
		get { return _Cash; }
	}
	
	public ChangeDataSturct Medal
	{
		get { return _Medal; }
	}

	public ChangeDataSturct Garnet
	{
		get { return _Garnet; }
	}

	public ChangeDataSturct BeyondPiece
	{
		get { return _BeyondPiece; }
	}
	
	public ChangeDataSturct GiantPoint
	{
		get { return _GiantPoint; }
	}
	
	public ChangeDataSturct CreatureExpTicket
	{
		get { return _CreatureExpTicket; }
	}
	
	public ChangeDataSturct GuildCoin
	{
		get { return _GuildCoin; }
	}

	/// <summary>
	/// Adds the points regenerated since the server snapshot. Total refill time is (max - stored) ×
	/// PerStaminaTime, and the time still left until StaminaTime is subtracted from it before
	/// dividing by PerStaminaTime. For example, max 50, stored 40, per 300 and 1000 left: (3000 -
	/// 1000) / 300 = 6 by integer division, so the result is 46. Once StaminaTime has passed, the
	/// remaining time clamps to 0 and the result is the maximum.
	/// </summary>
	public int Stamina
	{
		get
		{
			int StaminaHaveToTime = 0;
			if(StaminaTime > 0)
			{
				StaminaHaveToTime = ((StaminaMax - _Stamina) * SingleInstance<GameManager>.Instance.PerStaminaTime 
					- (int)Mathf.Max(0f, ((int)(StaminaTime - SingleInstance<GameManager>.Instance.NowTime)))) / SingleInstance<GameManager>.Instance.PerStaminaTime;
			}

			return _Stamina + StaminaHaveToTime;;
		}
	}

	/// <summary>
	/// Same regeneration math as Stamina, using the skill point fields and PerSkillPointTime.
	/// </summary>
	public int SkillPoint
	{
		get
		{
			int StaminaHaveToTime = 0;
			if(SkillPointTime > 0)
			{
				StaminaHaveToTime = ((SkillPointMax - _SkillPoint) * SingleInstance<GameManager>.Instance.PerSkillPointTime 
					- (int)Mathf.Max(0f, ((int)(SkillPointTime - SingleInstance<GameManager>.Instance.NowTime))) ) / SingleInstance<GameManager>.Instance.PerSkillPointTime;
			}

			return _SkillPoint + StaminaHaveToTime;;
		}
	}

	public int StaminaMax
	{
		get {return _StaminaMax;}
	}

	public double StaminaTime
	{
		get{return _StaminaTime;}
	}
	public int SkillPointMax
	{
		get {return _SkillPointMax;}
	}

	public double SkillPointTime
	{
		get{return _SkillPointTime;}
	}

	public int StageChampionSeasonNo
	{
		get { return _StageChampionSeasonNo; }
		set { _StageChampionSeasonNo = value; }
	}
	
	public UserBag Bag
	{
		get{return _Bag;}
	}
	
	public double LastConnect
	{
		get { return _LastConnect; }
	}

	public double MedalPresentTime
	{
		get { return _MedalPresentTime - SingleInstance<GameManager>.Instance.NowTime; }
	}

    public int FriendDailyDeleteCount
    {
		get {return _FriendDailyDeleteCount;}
    }
    public int FriendDailyRequestCount
    {
		get {return _FriendDailyRequestCount;}
    }
	public int Friendly
	{
		get { return _Friendly; }
	}


	public Dictionary<int,double> SummonFreeTime
	{
		get{return _SummonFreeTime;}
	}


	public SummonFixed SummonFixedData
	{
		get{ return _SummonFixedData;}
	}


	public List<ArenaHistory> ArenaDraftHistory
	{
		get{ return _ArenaDraftHistory; }
	}


	public List<ArenaHistory> ArenaBattleHistory
	{
		get { return _ArenaBattleHistory; }
	}

	public List<int> NewBookList
	{
		get { return _NewBookList; }
	}

	public string BookUserKey
	{
		get { return _BookUserKey; }
	}

	public int AttendDay
	{
		get { return _AttendDay; }
	}

	public bool IsAttend
	{
		get { return _IsAttend; }
	}

	public List<int> BuyBuffList
	{
		get { return _BuyBuffList; }
	}

	/// <summary>
	/// Returns false on the first read and true afterwards; IsViewGuildAttend works the same way.
	/// </summary>
	public bool IsViewAttend
	{
		get 
		{
			bool Ret = _IsViewAttend;
			if (!_IsViewAttend)
				_IsViewAttend = true;

			return Ret; 
		}

	}

	public List<Giant> GiantList
	{
		get { return _GiantList; }
	}

	public Giant SelectedGiant
	{
		get { return _SelectedGiant; }
	}

	public Dictionary<int, int> PremiumPackageDic
	{
		get { return _PremiumPackageDic; }
	}
	
	public DateTime PremiumMonthlyPaymentEndDate
	{
		get{ return _PremiumMonthlyPaymentEndDate;}
	}

	
	/// <summary>
	/// int.MinValue marks the cap as not loaded. It is a static value, so it is read from client
	/// data once and shared by every User.
	/// </summary>
	private static int _MaxLevel = int.MinValue;

	public static int MaxLevel
	{
		get
		{
			if (_MaxLevel == int.MinValue)
			{
				_MaxLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("UserMaxLevel"));
			}
			return _MaxLevel;
		}
	}

	public static bool IsBeyondLevel(int Level)
	{
		return Level > MaxLevel;
	}

	/// <summary>
	/// Need at level 1 is the base UserNeedExp, and each further level applies need = need × A + B.
	/// For example, base 100, A 1.1 and B 10 give 100, 120, then 142 for level 3. Levels of 1 or
	/// below return the base. The values are parsed with the invariant culture so a comma-decimal
	/// device locale does not change them.
	/// </summary>
	private static int getNeedExp(int Level)
	{
		int UserNeedExp = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("UserNeedExp"));
		float UserNeedExpPerLevelA = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("UserNeedExpPerLevelA"), System.Globalization.CultureInfo.InvariantCulture);
		float UserNeedExpPerLevelB = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("UserNeedExpPerLevelB"), System.Globalization.CultureInfo.InvariantCulture);

		//유저 레벨에 따른 다음 레벨 EXP
		float NeedExpTemp = UserNeedExp;
		for (int i = 1; i < Level; i++)
		{
			NeedExpTemp = (NeedExpTemp * UserNeedExpPerLevelA) + UserNeedExpPerLevelB;
		}

		return NGUIManager.RoundToInt(NeedExpTemp);


	}

	public int NeedExp
	{
		get 
		{
			return getNeedExp(this.Level.Value);
		}
	}

	/// <summary>
	/// Uses Level.BeforeValue, the level before the most recent assignment, which gives the
	/// requirement of the level that was just left.
	/// </summary>
	public int BeforeNeedExp
	{
		get
		{
			return getNeedExp(this.Level.BeforeValue);
		}
	}

	public int GateNo
	{
		get { return _GateNo; }
	}

	//웨길 방어전 남은 도전 횟수
	public int GateWeekCount
	{
		get { return _GateWeekCount; }
	}

	//시나리오 데이터
	public int ScenarioNo
	{
		get { return _ScenarioNo; }
	}

	public bool IsAlreadyClearBook(int BookNo)
	{
		return _BookClearList.Contains(BookNo);
	}

	public int ScenarioStep
	{
		get { return _ScenarioStep; }
		set { _ScenarioStep = value;}
	}

	/// <summary>
	/// Created on first read with one empty Beyond per the client "BeyondCount" value.
	/// setBeyondData then fills the slots by 1-based index.
	/// </summary>
	public List<Beyond> BeyondList
	{
		get 
		{
			if (_BeyondList == null)
			{
				_BeyondList = new List<Beyond>();
				int BeyondCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("BeyondCount"));
				for (int i = 0; i < BeyondCount; i++)
				{
					_BeyondList.Add(new Beyond());
				}
			}
			return _BeyondList;
		}
	}

	public bool IsGetBookCreature(int CreatureNo)
	{
		return _BookDic.ContainsKey(CreatureNo);
	}


	public BattleGiant BattleGiantData
	{
		get { return _BattleGiantData; }
	}

	public Stage SelectedLastStage
	{
		get { return _SelectedLastStage;}
		set { _SelectedLastStage = value;}
	}

	/// <summary>
	/// Always returns an entry, inserting an empty StageHistory for unknown keys, so looking up a
	/// key also adds it.
	/// </summary>
	public StageHistory getStageHistory(string StageKey)
	{
		if (!_StageHistoryDic.ContainsKey(StageKey))
		{
			StageHistory StgHistory = new StageHistory();
			_StageHistoryDic.Add(StageKey, StgHistory);
		}
		return _StageHistoryDic[StageKey];
	}

	public Arena ArenaData
	{
		get
		{
			return _ArenaData;
		}
	}

	public RoyalRumble RoyalRumbleData
	{
		get { return _RoyalRumbleData; }
	}
	
	public List<QuestClearData> CompleteQuestClearList
	{
		get{ return _CompleteQuestClearList; }
	}

	public List<Mail> MailList
	{
		get { return _MailList; }
	}

	/// <summary>
	/// Read-and-clear: the first read after a changed mail counter returns true, and later reads
	/// return false until the next change.
	/// </summary>
	public bool IsMailUpdate
	{
		get
		{
			bool Ret = _IsMailUpdate;
			_IsMailUpdate = false;
			return Ret;
		}
	}

	private ENUM_TEAM_TYPE _SelectPveTeamType;

	public ENUM_TEAM_TYPE SelectPveTeamType
	{
		get { return _SelectPveTeamType;}
		set { _SelectPveTeamType = value;}
	}
	public List<User> FriendList
	{
		get{return _FriendList;}
	}
	public List<User> FriendRequestList
	{
		get{return _FriendRequestList;}
	}
	public List<User> FriendRequestedList
	{
		get{return _FriendRequestedList;}
	}
	public List<User> FriendRecommandList
	{
		get{return _FriendRecommandList;}
	}
	public List<User> FriendSearchList
	{
		get{return _FriendSearchList;}
	}

	public int InviteFriendCount
	{
		get{return _InviteFriendCount;}
	}

	public string InviteFriendUrl
	{
		get{return _InviteFriendUrl;}
	}

	public int InviteAvailableCash
	{
		get{return _InviteAvailableCash;}
	}

	public int InviteReceivedCash
	{
		get{return _InviteReceivedCash;}
	}

	/// <summary>
	/// Splits the objects last collected by the bag. Equip items and every non-item object go to
	/// the summon result popup, and the other items plus the bag's extra objects go to the item
	/// popup. Both popups can open, and the result is true when either one opened.
	/// </summary>
	public bool ItemGetShow(string Message = null)
	{
		bool IsReturn = false;
		List<CommonObj> etcObjList = new List<CommonObj>();
		List<CommonObj> summonObjList = new List<CommonObj>();

		for (int i = 0;i < Bag.GetObjs.Count; i++)
		{
			if (Bag.GetObjs[i].Type == CommonObj.ENUM_COMMON_TYPE.ITEM)
			{
				Item item = Bag.GetObjs[i] as Item;
				switch (item.ItemType)
				{
					case Item.ENUM_ITEM_TYPE.EQUIP:
						summonObjList.Add(Bag.GetObjs[i]);
						break;
					default:
						etcObjList.Add(Bag.GetObjs[i]);
						break;
				}
				
			}
			else
			{
				summonObjList.Add(Bag.GetObjs[i]);
			}
		}

		for (int i = 0; i < Bag.EtcObjs.Count; i++)
		{
			etcObjList.Add(Bag.EtcObjs[i]);
		}




		if(etcObjList.Count > 0)
		{
			Popup_ItemGet PopupData = PopupInstance<Popup_ItemGet>.Show();
			PopupData.setGetList(etcObjList);
			PopupData.ShowReward(Message);
			IsReturn = true;
		}

		if (summonObjList.Count > 0)
		{
			PopupInstance<Popup_SummonResult>.Show().setReward(summonObjList,null,0);
			IsReturn = true;
		}
		return IsReturn;
	}

	/// <summary>
	/// Combines both mail reward lists into one item popup. With nothing to show, no popup opens
	/// and ExitCallback is not handed to anything.
	/// </summary>
	public void ItemMailGetShow(Action ExitCallback = null)
	{
		List<CommonObj> etcObjList = new List<CommonObj>();

		for (int i = 0; i < Bag.MailGetObjs.Count; i++)
		{
			etcObjList.Add(Bag.MailGetObjs[i]);
		}

		for (int i = 0; i < Bag.MailEtcObjs.Count; i++)
		{
			etcObjList.Add(Bag.MailEtcObjs[i]);
		}


		if (etcObjList.Count > 0)
		{
			Popup_ItemGet PopupData = PopupInstance<Popup_ItemGet>.Show();
			PopupData.setGetList(etcObjList);
			PopupData.exitCallback = ExitCallback;
			PopupData.ShowReward(SingleInstance<StringManager>.Instance.getString("ItemGetMail"));
		}
		
	}

	/// <summary>
	/// Maps a purchase currency to the matching balance. Stamina uses the regenerating value, and
	/// any unlisted type returns 0.
	/// </summary>
	public int getResourceValue(Item.ENUM_ITEM_BUY_TYPE Type)
	{
		int Ret = 0;
		switch (Type)
		{
		case Item.ENUM_ITEM_BUY_TYPE.GOLD:
			Ret = Gold.Value;
			break;
		case Item.ENUM_ITEM_BUY_TYPE.CASH:
			Ret = Cash.Value;
			break;
		case Item.ENUM_ITEM_BUY_TYPE.MEDAL:
			Ret = Medal.Value;
			break;
		case Item.ENUM_ITEM_BUY_TYPE.GARNET:
			Ret = Garnet.Value;
			break;
		case Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE:
			Ret = GiantPoint.Value;
			break;
		case Item.ENUM_ITEM_BUY_TYPE.STAMINA:
			Ret = Stamina;
			break;
		case Item.ENUM_ITEM_BUY_TYPE.BEYOND:
			Ret = BeyondPiece.Value;
			break;
		case Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN:
			Ret = GuildCoin.Value;
			break;
		default:
			break;
		}

		return Ret;
	}

	public int ShopRefreshRemainCount
	{
		get { return _ShopRefreshRemainCount;}
	}

	public int ShopRefreshMaxCount
	{
		get { return _ShopRefreshMaxCount;}
	}

	public int SummonUnLuckyCount
	{
		get { return _SummonUnLuckyCount;}
	}

	public bool IsEnableUltimateSummon
	{
		get
		{
			// Enabled only when the flag is set and the end time is still ahead of NowTime, or
			// when the end time is 0.
			return (_IsEnableSummonUltimate && (_SummonUltimateEndTime > SingleInstance<GameManager>.Instance.NowTime || _SummonUltimateEndTime == 0));
		}
	}


	private void setShop(JSONNode data)
	{
		JSONNode ShopData = data["Shop"];
		if (ShopData != null)
		{

			// "free_refresh" is [remaining, max]. "item_data" is an object keyed by shop id
			// strings, and only key "5" is handled.
			JSONNode RefreshCount = ShopData["free_refresh"];

			_ShopRefreshRemainCount = RefreshCount[0].AsInt;
			_ShopRefreshMaxCount = RefreshCount[1].AsInt;


			JSONNode ItemDataNode = ShopData["item_data"];
			for (int i = 0; i < ItemDataNode.Count; i++)
			{
				switch (ItemDataNode[i].Key)
				{
					case "5":
						JSONNode ShopDataNode = ItemDataNode[i];
						JSONNode ShopItemDataNode = ShopDataNode["item_data"];
                            
			
						// That shop's limited items are cleared before refilling, so the payload
						// fully replaces them.
						MysticMarket UserShop = SingleInstance<ClientDataManager>.Instance.MysticMarketList;
						UserShop.RefreshTime = ShopDataNode["time_limit"].AsDouble;
						UserShop.ClearLimitItem();

						for (int j = 0; j < ShopItemDataNode.Count; j++)
						{
							// Each entry's first number is an item number. makeItem may return
							// null, and such entries are skipped; the other two numbers are passed
							// to ShopItem unchanged.
							Item TempItem = SingleInstance<GameManager>.Instance.makeItem(ShopItemDataNode[j][0].AsInt);
							if (TempItem == null)
								continue;

							ShopItem<Item> UserShopItem = new ShopItem<Item>(TempItem, ShopItemDataNode[j][1].AsInt, ShopItemDataNode[j][2].AsInt);
							TempItem.ShopNo = UserShop.ShopNo;
							UserShop.setShopData(TempItem.ItemType, UserShopItem);
						}

						break;

					default:
						break;
				}
			}

		}

	}

	public Dictionary<int, bool> PaymentEventDic
	{
		get
		{
			return _PaymentEventDic;
		}
	}

	private void setPaymentEvent(JSONNode data)
	{
		JSONNode PaymentEvent = data["PaymentEvent"];
		if (PaymentEvent != null)
		{
			// Item numbers are only ever added, never removed, so a purchase event stays recorded
			// for the life of this object.
			for (int i = 0;i < PaymentEvent.Count; i++)
			{
				int itemNo = PaymentEvent[i].AsInt;
				if (!PaymentEventDic.ContainsKey(itemNo))
				{
					PaymentEventDic.Add(itemNo,true);
				}
			}
		}
	}

	public List<BannerPackage> PackageBannerList
	{
		get
		{
			return _PackageBannerList;
		}
	}

	public List<BannerImage> ImageBannerList
	{
		get
		{
			return _ImageBannerList;
		}
	}

	public Dictionary<string, int> PackageBannerBuyCountDic
	{
		get { return _PackageBannerBuyCountDic; }
    }


	private void setBannerPackage(JSONNode data)
	{
		// Counts are upserted per banner key; keys missing from the payload keep their old counts.
		JSONNode BannerPackageData = data["BannerPackage"];
		if (BannerPackageData != null)
		{
			for (int i = 0; i < BannerPackageData.Count; i++)
			{
				string key = BannerPackageData[i].Key;

				if (!PackageBannerBuyCountDic.ContainsKey(key))
				{
					PackageBannerBuyCountDic.Add(key,0);
				}

				PackageBannerBuyCountDic[key] = BannerPackageData[i].AsInt;
			}
		}
		
	}

	public int GuildAttendDay
	{
		get { return _GuildAttendDay; }
	}

	public bool IsGuildAttend
	{
		get { return _IsGuildAttend; }
	}

	public bool IsViewGuildAttend
	{
		get
		{
			bool Ret = _IsViewGuildAttend;
			if (!_IsViewGuildAttend)
				_IsViewGuildAttend = true;

			return Ret;
		}

	}


    private void setGuildShop(JSONNode data)
    {
        JSONNode GuildShopData = data["GuildShop"];
        if (GuildShopData != null)
        {
			// Each entry is [itemNo, buyCount] and is upserted by item number.
			for (int i = 0; i < GuildShopData.Count; i++)
			{
				if (!_GuildShopBuyCountDic.ContainsKey(GuildShopData[i][0].AsInt))
				{
					_GuildShopBuyCountDic.Add(GuildShopData[i][0].AsInt, 0);
				}

				_GuildShopBuyCountDic[GuildShopData[i][0].AsInt] = GuildShopData[i][1].AsInt;
            }
        }
    }

    /// <summary>
    /// Unknown item numbers count as 0 purchases.
    /// </summary>
    public int getGuildShopBuyCount(int ItemNo)
    {
        if(_GuildShopBuyCountDic.ContainsKey(ItemNo))
        {
            return _GuildShopBuyCountDic[ItemNo];
        }
        return 0;
	}

	public Guild GuildData
	{
		get {return _GuildData;}
	}

	public UserGuild UserGuildData
	{
		get {return _UserGuildData;}
	}

    /// <summary>
    /// The guild and the player's membership data are each optional. IsGuildChange is recalculated
    /// only when guild data arrives, by comparing the guild number before and after the merge.
    /// </summary>
    private void setGuildData(JSONNode data)
	{
		JSONNode guildData = data["UserGuild"];
		if (guildData != null)
		{
			if(GuildData == null)
			{
				_GuildData = new Guild();
			}

			JSONNode GuildNode = guildData["guild"];
			if(GuildNode != null)
			{
				int PrevGuildNo = _GuildData.No;
				_GuildData.setJsonData(GuildNode);

				_IsGuildChange = PrevGuildNo != _GuildData.No;
			}
			JSONNode UserGuild = guildData["user_guild"];
			if(UserGuild != null)
			{
				_UserGuildData.setJsonData(UserGuild);
			}
		}
	}

	public bool IsGuildChange
	{
		get{ return _IsGuildChange;}
		set{ _IsGuildChange = value;}
	}

	/// <summary>
	/// Replaces the guild with an empty Guild and raises IsGuildChange. IsGuildDrop then reports
	/// true as long as that empty Guild's No stays at 0 or below.
	/// </summary>
	public void GuildDrop()
	{
		_IsGuildChange = true;
		_GuildData = new Guild();
	}

	/// <summary>
	/// No guild counts as a drop, and so does a guild number of 0 or less.
	/// </summary>
	public bool IsGuildDrop()
	{
		return GuildData == null || GuildData.No <= 0;
	}
		

	private void setGuildAttendData(JSONNode data)
	{
		if (data["GuildAttend"] != null)
		{
			JSONNode AttendData = data["GuildAttend"];

			//출석부 날짜 받아오기
			_GuildAttendDay = AttendData[1].AsInt;
			//출석부 오늘 출석 여부
			_IsGuildAttend = AttendData[0].AsBool;
		}
	}

	/// <summary>
	/// Automatic property defaulting to false; setJsonData sets it to true at the end of its first
	/// run.
	/// </summary>
	public bool IsNewDataCheck
	{
		get;set;
	}

	public int getPieceCount(int PieceNo)
	{
		if(_PieceDataDic.ContainsKey(PieceNo))
		{
			return _PieceDataDic[PieceNo];
		}
			
		return 0;
	}

	private void setPieceData(JSONNode data)
	{
		// Keys are piece numbers as strings, read with int.Parse, and the values are counts,
		// upserted per piece.
		JSONNode PieceList = data["Piece"];
		if (PieceList != null)
		{
			for(int i=0;i<PieceList.Count;i++)
			{
				int PieceNo = int.Parse(PieceList[i].Key);
				int Count = PieceList[i].AsInt;

				if(!_PieceDataDic.ContainsKey(PieceNo))
				{
					_PieceDataDic.Add(PieceNo,0);
				}

				_PieceDataDic[PieceNo] = Count;
			}
		}
	}

	/// <summary>
	/// The value of -1 is a sentinel for "never set", so a real value of -1 is read as unset by the
	/// setter.
	/// </summary>
	public class ChangeDataSturct
	{
		private int _Value;
		private int _BeforeValue;

		public ChangeDataSturct(int InitValue = -1, int InitChangeValue = -1)
		{
			_Value = InitValue;
			_BeforeValue = InitChangeValue;
		}

		public int Value
		{
			get { return _Value; }
			// Moves the old value into BeforeValue. When the old value was the -1 sentinel,
			// BeforeValue takes the new value instead. For example, a fresh instance set to 10
			// holds 10 and 10, and setting it to 15 then holds 15 and 10.
			set
			{
				int TempValue = _Value;
				_Value = value;

				if (TempValue == -1)
				{
					TempValue = _Value;
				}

				_BeforeValue = TempValue;
			}
		}

		public int BeforeValue
		{
			get { return _BeforeValue; }
		}

		/// <summary>
		/// Returns the difference since BeforeValue and then catches BeforeValue up. In the example
		/// above, the first read gives 5 and the next read gives 0.
		/// </summary>
		public int ChangeValue
		{
			get 
			{
				int data = _Value - _BeforeValue;
				_BeforeValue = _Value;
				return data;
			}
		}
	}

	/// <summary>
	/// One queued popup entry. BundleName and SpriteName stay null when the two-argument
	/// constructor is used.
	/// </summary>
	public class QuestClearData
	{
		public Popup_QuestClear.ENUM_CLEAR_TYPE Type;
		public string ClearName;
		public string BundleName;
		public string SpriteName;

		protected QuestClearData(){}
        public QuestClearData(Popup_QuestClear.ENUM_CLEAR_TYPE _Type, string _ClearName)
        {
            Type = _Type;
            ClearName = _ClearName;
        }
        public QuestClearData(Popup_QuestClear.ENUM_CLEAR_TYPE _Type, string _ClearName, string _BundleName, string _SpriteName):this(_Type,_ClearName)
        {
            BundleName = _BundleName;
            SpriteName = _SpriteName;
        }
    }
}
