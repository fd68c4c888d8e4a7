/*
 * Base class for popups that edit creature squads. onInit sets up the per-team slot dictionary and
 * the team tabs. Subclasses build each team's slot cells with InitCreatureTeam and the scrolling
 * creature list with SetTeamList, while UIUpdate loads the player's saved team positions into the
 * slots. The first load of a team records its lineup in OriginTeamTagList, and list clicks go
 * through setCreatureSquad and TeamChangeCallback to move creatures in or out of slots. On exit,
 * UpdateTeamData sends only the teams that differ from their records, then locks are released and
 * the chosen PVE team is stored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using SimpleJSON;

public abstract class Popup_SquadSetting<T> : Popup_UpDownAnimation<T> where T : Popup_SquadSetting<T> {

	/// <summary>
	/// Selects which list getTeam builds: the current slot lineup, or recorded creatures that have
	/// left it.
	/// </summary>
	protected enum ENUM_TEAM_OPTION_TYPE : int {
		TEAM = 0, EXCLUDE
	}

	protected ENUM_TEAM_TYPE SelectTeamType { get; set; }
	/// <summary>
	/// When true, creatures loaded into slots take a lock owned by this popup, released when they
	/// leave a slot or the popup closes.
	/// </summary>
	protected bool IsCreatureDataLock { get; set; }
	
	protected List<Cell_CreatureInfo> CreatureInfoList;
	/// <summary>
	/// Slot cells for each team, added by InitCreatureTeam; getJoinCreatureInfoList throws for a
	/// team that was never built.
	/// </summary>
	Dictionary<ENUM_TEAM_TYPE, List<Cell_CreatureRarity>> JoinCreatureInfoDic;
	protected List<Cell_CreatureRarity> JoinCreatureInfoList {
		get { return getJoinCreatureInfoList(SelectTeamType); }
	}
	
	UltimateScroll CreatureUltimateScroll;
	UILabel _CreatureCountLabel;
	
	protected UserBag.ENUM_CREATURE_SORT_TYPE SelectSortType;
	/// <summary>
	/// Per-team lineup by slot index, recorded on first load and refreshed after each server
	/// update; IsCompareTeam checks slots against it to find changed teams.
	/// </summary>
	protected Dictionary<ENUM_TEAM_TYPE, Ability[]> OriginTeamTagList;
	
	protected List<Ability> SortCreatureList;
	/// <summary>
	/// Cells per scroll view, so switching SetTeamList between scrolls reuses the cells made when
	/// each scroll was first set up.
	/// </summary>
	Dictionary<UltimateScroll, List<Cell_CreatureDefailtInfo>> CreatureCellDic;
    protected List<Cell_CreatureDefailtInfo> CreatureCellList;
	
	public GameObject TeamTypeTabObj;
	TabList TeamTypeTab;
	
	protected override void onInit()
	{
		base.onInit();
		
		SelectTeamType = ENUM_TEAM_TYPE.PVE_1;
		
		CreatureInfoList = new List<Cell_CreatureInfo>();
		
		JoinCreatureInfoDic = new Dictionary<ENUM_TEAM_TYPE, List<Cell_CreatureRarity>>();
		
		CreatureCellDic = new Dictionary<UltimateScroll, List<Cell_CreatureDefailtInfo>>();
        OriginTeamTagList = new Dictionary<ENUM_TEAM_TYPE, Ability[]>();
		
		if(TeamTypeTabObj != null) {
			TeamTypeTab = new TabList();
			TeamTypeTab.SwitchType = TabList.ENUM_TABLIST_SWITCH.LABELCOLOR;
			TeamTypeTab.setLabelEffect(new TabList.LabelEffect(new Color(56f / 255f, 34f / 255f, 12f / 255f, 1f), new Color(0, 0, 0, 0.29411765f), new Vector2(1, 1)),
				                       new TabList.LabelEffect(new Color(1, 1, 1, 1), new Color(0, 0, 0, 0.6901961f), new Vector2(1, 1)));
			
			UIButton[] TabButtons = TeamTypeTabObj.GetComponentsInChildren<UIButton>();
			for(int i = 0; i < TabButtons.Length; i++) {
				EventDelegate TabEvent = new EventDelegate();
				TabEvent.Set(this, "onClickTeamTab");
				// Each tab passes its own button, so onClickTeamTab can ask TabList for the tab's
				// index.
				TabEvent.parameters[0].value = TabButtons[i];
				TabButtons[i].onClick.Add(TabEvent);
				TeamTypeTab.AddTab(TabButtons[i]);
			}
		}
	}
	
	protected override void UIUpdate()
	{
		base.UIUpdate();
		setTeamCreature();
		if(TeamTypeTab != null && TeamTypeTab.Tabs.Count > 0) {
			
			// Tab index and team type share values, so the player's last PVE team type picks the
			// tab; an index past the tab count falls back to the first tab.
			int selectIndex = (int)MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType;
			if(TeamTypeTab.Tabs.Count > selectIndex) {
				onClickTeamTab(TeamTypeTab.Tabs[selectIndex]);
			}
			else {
				onClickTeamTab(TeamTypeTab.Tabs[0]);
			}
		}
	}
	
	protected override void onExit()
	{
		base.onExit();
		ClearCreatureLockData(false);
	}
	
	protected List<Cell_CreatureRarity> getJoinCreatureInfoList(ENUM_TEAM_TYPE TeamType)
	{
		return JoinCreatureInfoDic[TeamType];
	}
	
	protected void onClickTeamTab(UIButton button)
	{
		int index = TeamTypeTab.onClickEvent(button);
		
		// The tab index becomes the team type only when ENUM_TEAM_TYPE defines that value;
		// otherwise the team state is left as it is.
		if(Enum.IsDefined(typeof(ENUM_TEAM_TYPE), index)) {
			SelectTeamType = (ENUM_TEAM_TYPE)index;
			// Only the chosen team's slots stay visible, and every slot's animation is reset
			// before the chosen team's animation replays.
			foreach(KeyValuePair<ENUM_TEAM_TYPE, List<Cell_CreatureRarity>> JoinCreatureInfo in JoinCreatureInfoDic) {
				bool EnableTeam = JoinCreatureInfo.Key == SelectTeamType;
				
				for(int i = 0; i < JoinCreatureInfo.Value.Count; i++) {
					JoinCreatureInfo.Value[i].cachedGameObject.SetActive(EnableTeam);
					JoinCreatureInfo.Value[i].TeamChangeAnimation(false);
				}
			}
			
			// Slots are activated first because setTeamCreature skips a team whose first slot is
			// inactive.
			setTeamCreature(SelectTeamType);
			
			List<Cell_CreatureRarity> TeamCreatureList = getJoinCreatureInfoList(SelectTeamType);
			for(int j = 0; j < TeamCreatureList.Count; j ++) {
				TeamCreatureList[j].TeamChangeAnimation(true);
			}
		}
	}
	
	/// <summary>
	/// Places the team's creatures into slots by their saved positions and sums their Power for
	/// setBattlePointLabel. The first time a team is seen, a new record array is filled with the
	/// same placement.
	/// </summary>
	void setTeamCreature(List<Ability> CreatureList, ENUM_TEAM_TYPE TeamType)
	{
		bool IsSameTeam = false;
        if (!OriginTeamTagList.ContainsKey(TeamType))
        {
            OriginTeamTagList.Add(TeamType, new Ability[JoinCreatureInfoList.Count]);
			IsSameTeam = true;
		}
		
		Ability[] OriginTeamTagArray = OriginTeamTagList[TeamType];
		List<Cell_CreatureRarity> JoinCreatureInfo = JoinCreatureInfoDic[TeamType];
		
		int PowerPoint = 0;
		for(int i = 0; i < CreatureList.Count; i ++) {
			// Team positions are 1-based, so position 3 fills slot index 2.
			int Pos = CreatureList[i].getCreatureTeamPos(TeamType) - 1;
			if(IsSameTeam) {
				OriginTeamTagArray[Pos] = CreatureList[i];
			}
			// A different creature already in the slot gives up its lock before the new creature
			// is locked.
			if(JoinCreatureInfo[Pos].UserCreature != null && JoinCreatureInfo[Pos].UserCreature != CreatureList[i]) {
                if (IsCreatureDataLock)
                {
                    JoinCreatureInfo[Pos].UserCreature.ReleaseLock(this);
                }
			}
			if(IsCreatureDataLock) {
				CreatureList[i].AddLock(this);
			}
			JoinCreatureInfo[Pos].UserCreature = CreatureList[i];
            PowerPoint += CreatureList[i].Power;
		}
		
        setBattlePointLabel(PowerPoint, TeamType);
	}
	
    protected virtual void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType) { }

	/// <summary>
	/// Returns the 1-based slot number when AddIndex points at an empty slot, otherwise 0. AddIndex
	/// 1 on an empty slot returns 2, and a negative AddIndex, which is TeamChangeCreature's
	/// default, returns 0.
	/// </summary>
	protected int AddCreature(Ability creature, ENUM_TEAM_TYPE TeamType, int AddIndex)
	{
		List<Cell_CreatureRarity> TeamCreatureList = JoinCreatureInfoDic[TeamType];
		
		if(AddIndex >= 0 && TeamCreatureList[AddIndex].UserCreature == null) {
			return AddIndex + 1;
		}
		else {
			return 0;
		}
	}
	
	/// <summary>
	/// Decides whether the creature may leave the team. With IsOneCreature set, a team of one or no
	/// members refuses, so at least one creature stays. Otherwise it succeeds only when the
	/// creature sits in a slot, releasing its lock but leaving the caller to clear the slot.
	/// </summary>
	protected bool RemoveCreature(Ability creature, ENUM_TEAM_TYPE TeamType, bool IsOneCreature)
	{
		List<Cell_CreatureRarity> TeamCreatureList = JoinCreatureInfoDic[TeamType];
		
		int JoinCount = 0;
		int deleteIndex = -1;
		for(int i = 0; i < TeamCreatureList.Count; i++) {
			if(TeamCreatureList[i].UserCreature == creature) {
				deleteIndex = i;
			}
			if (TeamCreatureList[i].UserCreature != null)
			{
				JoinCount++;
			}
		}


		if (JoinCount <= 1 && IsOneCreature)
		{
			return false;
		}
		if(deleteIndex >= 0) {
            if (IsCreatureDataLock)
            {
                TeamCreatureList[deleteIndex].UserCreature.ReleaseLock(this);
            }
			return true;
		}
		else {
			return false;
		}
	}
	
	protected override void onClickExit()
	{
		// When no team changed, UpdateTeamData sends nothing, so the records are refreshed and the
		// exit runs at once; otherwise responseExit runs after the server reply.
		if(UpdateTeamData(responseExit) == false) {
			ResponseUpdateTeamData(null);
			responseExit();
		}
	}
	
	
	/// <summary>
	/// Adds one JSON entry for each team type that differs from its record, holding the slot tags
	/// and the excluded tags, and posts them in one request. Returns false without a request when
	/// every team matches. The callback waits in UpdateTeamCallback until ResponseUpdateTeamData
	/// runs it.
	/// </summary>
	protected bool UpdateTeamData(Action callback)
	{
		JSONArray TeamDataJSONArray = null;
		
		Array TeamTypes = Enum.GetValues(typeof(ENUM_TEAM_TYPE));
		for(int i = 0; i < TeamTypes.Length; i++) {
			if(IsCompareTeam((ENUM_TEAM_TYPE)TeamTypes.GetValue(i)) == false) {
				if (TeamDataJSONArray == null)
				{
					TeamDataJSONArray = new JSONArray();
				}
				JSONClass TeamData = new JSONClass();
				TeamData.Add("creature_team_type", new JSONData((int)TeamTypes.GetValue(i)));
				TeamData.Add("creature_team", getTeam(ENUM_TEAM_OPTION_TYPE.TEAM, (ENUM_TEAM_TYPE)TeamTypes.GetValue(i)));
				TeamData.Add ("creature_team_exclude", getTeam(ENUM_TEAM_OPTION_TYPE.EXCLUDE, (ENUM_TEAM_TYPE)TeamTypes.GetValue(i)));
				TeamDataJSONArray.Add(string.Empty, TeamData);
			}
		}
		
		if(TeamDataJSONArray != null) {
			UpdateTeamCallback = callback;
			
			Dictionary<string,string> passData = new Dictionary<string, string>();
			passData.Add("creature_team_json", TeamDataJSONArray.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_team.php", passData,
			                                                   ResponseUpdateTeamData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
			return true;
		}
		return false;
	}
	
	protected virtual bool IsCompareTeam(ENUM_TEAM_TYPE TeamType)
	{
		// A team with no record or no slots counts as unchanged, so UpdateTeamData leaves it out.
		if(!OriginTeamTagList.ContainsKey(TeamType) || !JoinCreatureInfoDic.ContainsKey(TeamType)) {
			return true;
		}
		
		Ability[] OriginTeamTagArray = OriginTeamTagList[TeamType];
		List<Cell_CreatureRarity> JoinCreatureInfo = JoinCreatureInfoDic[TeamType];
		
		for(int i = 0; i < OriginTeamTagArray.Length; i++) {
			if(OriginTeamTagArray[i] != JoinCreatureInfo[i].UserCreature) {
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// TEAM lists every slot's CharTag in slot order, using 0 for an empty slot. EXCLUDE lists
	/// recorded creatures that are no longer in any slot and belong to the current player. Tags are
	/// joined with commas, so slots holding 12, nothing and 7 give "12,0,7".
	/// </summary>
	protected string getTeam(ENUM_TEAM_OPTION_TYPE type, ENUM_TEAM_TYPE TeamType) {
		bool IsFirst = true;
	    StringBuilder _stringBuilder = CommonNew.StrBuilder;
		List <int> CharTagList = new List<int>();
		
		Ability[] OriginTeamTagArray = OriginTeamTagList[TeamType];
		List<Cell_CreatureRarity> JoinCreatureInfo = JoinCreatureInfoDic[TeamType];
		
		switch(type) {
		case ENUM_TEAM_OPTION_TYPE.TEAM:
			for(int i = 0; i < JoinCreatureInfo.Count; i++) {
				if(JoinCreatureInfo[i].UserCreature != null) {
					CharTagList.Add(JoinCreatureInfo[i].UserCreature.CharTag);
				}
				else {
					CharTagList.Add (0);
				}
			}
			break;
		case ENUM_TEAM_OPTION_TYPE.EXCLUDE:
			for(int i = 0; i < OriginTeamTagArray.Length; i++) {
				if(JoinCreatureInfo.Find((Cell_CreatureRarity target) => target.UserCreature == OriginTeamTagArray[i]) == null && OriginTeamTagArray[i] != null) {
					if(MonoSingleInstance<AccountManager>.Instance.Player == OriginTeamTagArray[i].TargetUser) {
						CharTagList.Add(OriginTeamTagArray[i].CharTag);
					}
				}
			}
			break;
		}
		
		for(int i = 0; i < CharTagList.Count; i++) {
			if(!IsFirst) {
				_stringBuilder.Append(",");
			}
			_stringBuilder.Append(CharTagList[i]);
			IsFirst = false;
		}
		
		return _stringBuilder.ToString();
	}
	
	/// <summary>
	/// Creates Count slot cells for one team under Parent, stepping by GapPos from StartPos. A
	/// start of (0,0,0), a gap of (100,0,0) and a count of 3 give x positions 0, 100 and 200.
	/// Registering the same team twice throws from Dictionary.Add.
	/// </summary>
	protected List<T0> InitCreatureTeam<T0>(ENUM_TEAM_TYPE TeamType, GameObject Prefab, GameObject Parent, Vector3 StartPos, Vector3 GapPos, int Count) where T0 : Cell_CreatureRarity {
		List<T0> InfoList = new List<T0>();
		List<Cell_CreatureRarity> JoinList = new List<Cell_CreatureRarity>();
		for(int i = 0; i < Count; i++) {
			T0 JoinCreature = NGUITools.AddChild(Parent, Prefab).GetComponent<T0>();
			JoinCreature.TeamType = TeamType;
			JoinCreature.IsLastCell = (i == Count - 1);
			InfoList.Add (JoinCreature);
			JoinList.Add (JoinCreature);
			JoinCreature.cachedTransform.localPosition = StartPos;
			StartPos += GapPos;
		}
		JoinCreatureInfoDic.Add(TeamType, JoinList);
		return InfoList;
	}
	
	int getCreatureListCount()
	{
		if(SortCreatureList != null) {
			return SortCreatureList.Count;
		}
		return 0;
	}
	
	/// <summary>
	/// Scroll callback that maps a visible cell index to a list index and tags the cell with the
	/// current team.
	/// </summary>
	void setCreatureCell(int CellIndex, int index)
	{
		if(SortCreatureList != null) {
			Cell_CreatureDefailtInfo cell = CreatureCellList[CellIndex];
			cell.UserCreature = SortCreatureList[index];
			cell.TeamType = SelectTeamType;
		}
	}
	
	protected void SetTeamList(UltimateScroll Ultimate, UILabel CreatureCountLabel, List<Ability> CreatureList, UserBag.ENUM_CREATURE_SORT_TYPE Type, ENUM_TEAM_TYPE TeamType, bool IsReset = true)
	{
		GameObject prefab = null;
		if(Ultimate == null) {
			return;
		} else if(!Ultimate.IsInit) {
			prefab = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
		}
		SetTeamList(Ultimate, CreatureCountLabel, CreatureList, Type, TeamType, prefab, IsReset);
	}
	
	protected void SetTeamList(UltimateScroll Ultimate, UILabel CreatureCountLabel, List<Ability> CreatureList, UserBag.ENUM_CREATURE_SORT_TYPE Type, ENUM_TEAM_TYPE TeamType, GameObject Prefab, bool IsReset) {
		CreatureUltimateScroll = Ultimate;
		_CreatureCountLabel = CreatureCountLabel;
		SortCreatureList = CreatureList;
		CreatureSort(Type, SortCreatureList);
		// During either creature tutorial step, the creature whose CharNo matches the tutorial's
		// creature_no moves to the front, so it fills the first cell.
		if(SingleInstance<TutorialManager>.Instance.IsRunningTutorial(TutorialManager.ENUM_TUTORIAL.DRAGGING_CREATURE_INFO2) ||
		   SingleInstance<TutorialManager>.Instance.IsRunningTutorial(TutorialManager.ENUM_TUTORIAL.LONG_PRESS_INFO2)) {
			if(SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData["creature_no"] != null) {
				Ability info = SortCreatureList.Find(delegate(Ability target) {
					return target.mInfo.CharNo == SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData["creature_no"].AsInt;
				});
				SortCreatureList.Remove(info);
				SortCreatureList.Insert(0, info);
			}
		}
		
		if(CreatureUltimateScroll != null) {
			if(!Ultimate.IsInit) {
				// First setup creates the cells with count and fill callbacks and wires each
				// cell's click to onClickSquad with the cell as its argument.
				List<Cell_CreatureDefailtInfo> CellList = CreatureCellList = Ultimate.setUltimateScroll<Cell_CreatureDefailtInfo>(Prefab, getCreatureListCount, setCreatureCell);
				CreatureCellDic.Add(Ultimate, CellList);
				
				for(int i = 0; i < CreatureCellList.Count; i++) {
					Cell_CreatureDefailtInfo cell = CreatureCellList[i];
					EventDelegate e = new EventDelegate();
					
					e.Set(this, "onClickSquad");
					e.parameters[0].obj = cell;
					cell.button.onClick.Add(e);
				}
			}
			if(IsReset) {
				Ultimate.ResetPosition(0);
			}
			// The active cell list becomes the passed scroll's own list, so setCreatureCell writes
			// into the right cells.
			CreatureCellList = CreatureCellDic[Ultimate];
			Ultimate.CallNotiAllCell();
		}
		
		if(_CreatureCountLabel != null && SortCreatureList != null) {
			// Owning 45 creatures with a bag limit of 100 shows 45/100.
			_CreatureCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", SortCreatureList.Count, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax).ToString();
		}
	}
	
	protected void CreatureSort(UserBag.ENUM_CREATURE_SORT_TYPE Type, List<Ability> CreatureList)
	{
		if(CreatureList == null) {
			return;
		}
		SelectSortType = Type;
		// The order also depends on the selected team type.
		UserBag.CreatureSort(SelectTeamType, SelectSortType, CreatureList);
	}
	
	/// <summary>
	/// Builds the same entry UpdateTeamData sends, but for one team whether or not it changed, with
	/// the team type written as a string.
	/// </summary>
	protected JSONArray getTeamJsonArray(ENUM_TEAM_TYPE TeamType)
	{
		JSONArray TeamDataJSONArray = new JSONArray();
		JSONClass TeamData = new JSONClass();
		TeamData.Add("creature_team_type", ((int)TeamType).ToString());
		TeamData.Add("creature_team", getTeam(ENUM_TEAM_OPTION_TYPE.TEAM, TeamType));
		TeamData.Add ("creature_team_exclude", getTeam(ENUM_TEAM_OPTION_TYPE.EXCLUDE, TeamType));
		TeamDataJSONArray.Add(string.Empty, TeamData);
		return TeamDataJSONArray;
	}
	
	/// <summary>
	/// Reloads the slots from player data, then redraws the list without resetting the scroll
	/// position.
	/// </summary>
	protected virtual void UpdateSquad()
	{
		setTeamCreature();
		SetTeamList(CreatureUltimateScroll, _CreatureCountLabel, SortCreatureList, SelectSortType, SelectTeamType, false);
	}
	
	protected virtual void onClickSquad(Cell_Creature obj)
	{
		if(obj.UserCreature == null) {
			return;
		}
		Ability creature = obj.UserCreature;
		setCreatureSquad(creature);
	}
	
	/// <summary>
	/// PVE teams open the creature info popup, which reports actions through TeamChangeCallback.
	/// Other teams toggle the creature directly, with IsOneCreature false.
	/// </summary>
	protected void setCreatureSquad(Ability creature)
	{
		switch(SelectTeamType){
		case ENUM_TEAM_TYPE.PVE_1:
		case ENUM_TEAM_TYPE.PVE_2:
		case ENUM_TEAM_TYPE.PVE_3:
			Popup_CreatureInfo popup = PopupInstance<Popup_CreatureInfo>.Show();
			popup.setPopup(creature, Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION, SelectTeamType, TeamChangeCallback, SortCreatureList, false);
			break;
		default:
			TeamChangeCallback(creature, SelectTeamType, false);
			break;
		}
	}
	
	/// <summary>
	/// Clears the swap highlight on the current team's slots when the focus popup closes.
	/// </summary>
	void TeamChangeExitCallback()
	{
		for(int i = 0; i < JoinCreatureInfoList.Count; i++) {
			JoinCreatureInfoList[i].TeamChangeEvent(false);
		}
	}
	
	/// <summary>
	/// Swaps a creature into a chosen slot. Any occupant is removed first, with IsOneCreature false
	/// so even the last member may leave, and without a slot update. The new creature is then added
	/// at that slot index; slot index 1 gives team position 2.
	/// </summary>
	void TeamChangeEvent(Cell_CreatureRarity cell, Ability ChangeCreature, ENUM_TEAM_TYPE TeamType) {
		int Pos = JoinCreatureInfoList.FindIndex( x => x == cell);
		if(cell.UserCreature != null) {
			cell.TeamChangeAnimation(false);
			TeamChangeCreature(cell.UserCreature, TeamType, false, false, Pos);
			cell.TeamChangeAnimation(true);
		}
		TeamChangeCreature(ChangeCreature, TeamType, true, true, Pos);
		UpdateSquad();
		MonoSingleInstance<ScenarioManager>.Instance.CheckScenario();
	}
	
	/// <summary>
	/// Toggles team membership. A member is removed and its team position set to 0. A non-member is
	/// placed at AddIndex and given the 1-based slot number. A refusal shows an error and returns
	/// false. With IsCellUpdate false, an added creature's position changes but its slot cell does
	/// not and no sound plays.
	/// </summary>
	protected bool TeamChangeCreature(Ability creature, ENUM_TEAM_TYPE TeamType, bool IsOneCreature, bool IsCellUpdate = true, int AddIndex = -1)
	{
		bool TeamChanged = false;
		if(creature.IsParty(TeamType)) {
			if(RemoveCreature(creature, TeamType, IsOneCreature)) {
				if(IsCellUpdate) {
					SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_in");
				}
				// The slot is found from the creature's position before that position is reset to
				// 0 below.
				Cell_CreatureRarity cell = getJoinCreatureInfoList(TeamType)[creature.getCreatureTeamPos(TeamType)-1];
				if(cell.UserCreature == creature) {
					cell.UserCreature = null;
				}
				creature.setCreatureTeamPos(TeamType, 0);
				TeamChanged = true;
			}
			else {
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SquadSettingExcludeError"));
			}
		}
		else {
			int JoinIndex = AddCreature(creature, TeamType, AddIndex);
			if(JoinIndex > 0) {
				if(IsCellUpdate) {
					SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_out");
					JoinCreatureInfoList[JoinIndex-1].UserCreature = creature;
				}
				int BeforeCreaturePos = creature.getCreatureTeamPos(TeamType);
				creature.setCreatureTeamPos(TeamType, JoinIndex);
				TeamChanged = true;
			}
			else {
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SquadSettingAddFullError"));
			}
		}
		return TeamChanged;
	}
	
	/// <summary>
	/// Removes members directly. A non-member is refused when the team already holds a creature
	/// with the same CharNo. Otherwise it fills the first empty slot, or, when a PVE team is full,
	/// a focus popup lets the player pick a slot to replace through TeamChangeEvent.
	/// </summary>
	protected bool TeamChangeCallback(Ability creature, ENUM_TEAM_TYPE TeamType, bool IsOneCreature)
	{
		bool TeamChanged = false;
		bool IsEventTeamChange = false;
		
		if(creature.IsParty(TeamType)) {
			TeamChanged = TeamChangeCreature(creature, TeamType, IsOneCreature);
		} else {
			List<Ability> TeamCreature = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(TeamType);
			Ability TeamCreatureInfo = TeamCreature.Find( (target) => target.mInfo.CharNo == creature.mInfo.CharNo);
			if(TeamCreatureInfo == null) {
				// Non-PVE teams skip the size check; with no empty slot, nothing changes and false
				// is returned without a message.
				bool IsCreatureMaxTeam = true;
				switch(SelectTeamType) {
				case ENUM_TEAM_TYPE.PVE_1:
				case ENUM_TEAM_TYPE.PVE_2:
				case ENUM_TEAM_TYPE.PVE_3:
					IsCreatureMaxTeam = (TeamCreature.Count < JoinCreatureInfoList.Count);
					break;
				}
				
				if(IsCreatureMaxTeam) {
					
					Cell_CreatureRarity Cell = JoinCreatureInfoList.Find( (target) => target.UserCreature == null);
					if(Cell != null) {
						IsEventTeamChange = true;
						TeamChanged = true;
						TeamChangeEvent(Cell, creature, SelectTeamType);
					}
				
				} else {
					Popup_TeamChangeFocus focus = PopupInstance<Popup_TeamChangeFocus>.Show();
					
					for(int i = 0; i < JoinCreatureInfoList.Count; i++) {
						EventDelegate CreatureChangeTeamEvent = new EventDelegate();
						CreatureChangeTeamEvent.Set(this, "TeamChangeEvent");
						CreatureChangeTeamEvent.parameters[0].value = JoinCreatureInfoList[i];
						CreatureChangeTeamEvent.parameters[1].value = creature;
						CreatureChangeTeamEvent.parameters[2].value = TeamType;
						focus.AddObject(JoinCreatureInfoList[i].cachedGameObject, CreatureChangeTeamEvent, true);
						JoinCreatureInfoList[i].TeamChangeEvent(true);
					}
					// Reports a change before the player picks a slot; the swap itself happens
					// later in TeamChangeEvent, which refreshes on its own.
					IsEventTeamChange = true;
					TeamChanged = true;
					focus.exitCallback = TeamChangeExitCallback;
				}
				
			}
			else {
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SquadSettingAlreadyCreatureError"));
			}
		}
		// Event-driven changes skip this refresh because TeamChangeEvent already runs UpdateSquad.
		if(TeamChanged && IsEventTeamChange == false) {
			UpdateSquad();
		}
		return TeamChanged;
	}
	
	protected void setTeamCreature()
	{
		foreach(KeyValuePair<ENUM_TEAM_TYPE, List<Cell_CreatureRarity>> JoinCreatureInfo in JoinCreatureInfoDic) {
			setTeamCreature(JoinCreatureInfo.Key);
		}
	}
	
	/// <summary>
	/// Skips a team with no slots or a hidden first slot, so only the visible team is loaded. After
	/// placement by position, each slot is set again from the creature at position i+1, which also
	/// clears slots that no creature holds.
	/// </summary>
	void setTeamCreature(ENUM_TEAM_TYPE TeamType)
	{
		List<Cell_CreatureRarity> JoinCreatureInfo = getJoinCreatureInfoList(TeamType);
		
		if(JoinCreatureInfo.Count == 0 || !JoinCreatureInfo[0].cachedGameObject.activeSelf) {
			return;
		}
		
		List<Ability> TeamCreature = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(TeamType);
		setTeamCreature(TeamCreature, TeamType);
		for(int i = 0; i < JoinCreatureInfo.Count; i++) {
			Ability UserCreature = TeamCreature.Find(delegate(Ability target) {
				return target.getCreatureTeamPos(TeamType) == i+1;
			});
			JoinCreatureInfo[i].UserCreature = UserCreature;
		}
	}
	
	protected override void updatePopup()
	{
		base.updatePopup();
		setTeamCreature();
	}
	
	/// <summary>
	/// Called with the server reply, or with null on an exit with no changes. Either way the
	/// records become the current slot lineup, so the next comparison starts from the saved state.
	/// The stored callback then runs once and is cleared.
	/// </summary>
	void ResponseUpdateTeamData(JSONNode data)
	{
		foreach(KeyValuePair<ENUM_TEAM_TYPE, Ability[]> OriginTeamTag in OriginTeamTagList) {
			Ability[] OriginTeamTagArray = OriginTeamTag.Value;
			List<Cell_CreatureRarity> JoinCreatureInfoList = JoinCreatureInfoDic[OriginTeamTag.Key];
			
			for(int i = 0; i < OriginTeamTagArray.Length; i++) {
				OriginTeamTagArray[i] = JoinCreatureInfoList[i].UserCreature;
			}
		}
		if(UpdateTeamCallback != null) {
			UpdateTeamCallback();
			UpdateTeamCallback = null;
		}
	}
	
	Action UpdateTeamCallback;
	
	/// <summary>
	/// Closes through the base exit, then releases locks, stores the selected team and rechecks
	/// scenarios.
	/// </summary>
	void responseExit()
	{
		base.onClickExit();
		ClearCreatureLockData(true);
		MonoSingleInstance<ScenarioManager>.Instance.CheckScenario();
	}
	
	/// <summary>
	/// Releases each slot creature's lock and drops all records, so a reopened popup records fresh
	/// ones. With IsUpdate on a popup with tabs, a changed team choice is saved as the player's PVE
	/// team type and other popups are told to refresh.
	/// </summary>
	void ClearCreatureLockData(bool IsUpdate)
	{
        
		if(JoinCreatureInfoDic.Count > 0) {
			foreach(KeyValuePair<ENUM_TEAM_TYPE, List<Cell_CreatureRarity>> JoinCreatureInfo in JoinCreatureInfoDic) {
				List<Cell_CreatureRarity> JoinCreature = JoinCreatureInfo.Value;
				for(int i = 0; i < JoinCreature.Count; i++) {
					if(JoinCreature[i].UserCreature != null && IsCreatureDataLock) {
                        JoinCreature[i].UserCreature.ReleaseLock(this);
					}
				}
			}
			OriginTeamTagList.Clear();
		}
		
		if(IsUpdate && TeamTypeTab != null && MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType != SelectTeamType) {
			MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = SelectTeamType;
			UpdatePopup.updatePopupAlarm();
		}
	}
}
