/*
 * Runs the pre-battle screen of a rumble battle. The player fills their own team cells while the
 * opponent's defenders are revealed one slot at a time, and the fight button unlocks once that
 * reveal has stepped past the last match line. UIUpdate resets the screen and starts the flag
 * slide-in. The flag's completion chains to the electric effect and a staggered fade of the line
 * sprites, and the fade's completion makes the first UpdateSquad call. ViewIndex is the shared
 * cursor: UpdateSquad reveals the defender at it, highlights the matching line and user cell, then
 * advances it, and the fight, auto and saved placement handlers all read it. TargetUser must be
 * assigned before the screen updates, because the reveal and the fight check read the defender
 * list it loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static CommonNew;

public class Popup_RumbleBattleFight : Popup_SquadSetting<Popup_RumbleBattleFight>
{
	public GameObject	CreatureListBgObj;
	
	SortTab				SortTabObj;

	public	UILabel		TeamBattlePoint;

	public	UIButton	AutoBatchBtn;
	public	UIButton	BeforeBatchBtn;

	public	UIGrid		LineGrid;

	public	UIButton	BattleBtn;
	UILabel				BattleBtnLabel;

	public	UltimateScroll		CreatureListScroll;
	
	public Transform		MyTeamFlagTrans;
	GameObject 				MyTeamFlagTransObj;
	
	public Transform		TargetTeamFlagTrans;
	GameObject 				TargetTeamFlagTransObj;

	public	UIPanel		ParticlePanel;
	ParticleControl			EletricParticle;

	public	GameObject	MyTeamBg;
	public	GameObject	TargetTeamBg;

	public UILabel		TargetNickLabel;

	public	Action		FightExitCallback;

	public	GameObject	MyBattlePointObj;

	public UILabel		TargetBattlePointLabel;
	GameObject			TargetBattlePointObj;
	
	List<Cell_RumbleBattleCreatureThum>	TargetDraftList;
	List<Cell_RumbleBattleCreatureThum>  UserDraftList;

	UISprite[]								LineAlphas;

	User	_TargetUser = null;

	static Popup_RumbleBattleFight()
	{
		PopupInstance<Popup_RumbleBattleFight>._IsBg = false;
		PopupInstance<Popup_RumbleBattleFight>._IsBgExit = false;
		PopupInstance<Popup_RumbleBattleFight>._IsPreventTouch = true;
		PopupInstance<Popup_RumbleBattleFight>._PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleFight";
	}

	public	User TargetUser
	{
		get
		{
			return _TargetUser;
		}
		set
		{
			_TargetUser = value;

			// Assigning null only clears the field; the previous TargetCreatureList and nickname
			// stay as they were, and only a non-null user reloads them.
			if(TargetUser != null)
			{
				TargetCreatureList = TargetUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);

				// Every defender's slot is reset to 0 so the team starts unplaced, and UpdateSquad
				// then gives each one slot ViewIndex + 1 as it is revealed.
				for(int i=0; i < TargetCreatureList.Count; ++i)
				{
					TargetCreatureList[i].setCreatureTeamPos(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER, 0);
				}

				TargetNickLabel.text = TargetUser.NickName;
			}
		}
	}

	/// <summary>
	/// Defenders of TargetUser in the order the bag returns them; UpdateSquad reveals them by
	/// index, and onClickFight and onClickAutoBatch use its count.
	/// </summary>
	List<Ability>	TargetCreatureList;

	protected override void onInit ()
	{
		base.onInit ();

		MyTeamFlagTransObj = MyTeamFlagTrans.gameObject;
		TargetTeamFlagTransObj = TargetTeamFlagTrans.gameObject;

		// The label's parent is the group that UpdateSquad re-lays out with WidgetsSort after the
		// text changes.
		TargetBattlePointObj = TargetBattlePointLabel.cachedTransform.parent.gameObject;

		TargetDraftList = new List<Cell_RumbleBattleCreatureThum> ();

		SelectTeamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE;
		SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
		
		// Each sprite is one match line, and its position in this array is the index i used for
		// the fade offset and the on/off sprite names; UpdateSquad also indexes UserDraftList with
		// the same i, so the grid must not hold more sprites than the user team has cells.
		LineAlphas = LineGrid.GetComponentsInChildren<UISprite>();

		// Sort Resource Load
		GameObject SortTabResource = (GameObject)Resources.Load ("Prefabs/UI/Popup/Common/SortTab");

		SortTabObj = NGUITools.AddChild (CreatureListBgObj, SortTabResource).GetComponent<SortTab> ();
		SortTabObj.cachedTransform.localPosition = new Vector3 (208f, 255f, 0);
		
		EventDelegate AutoBatchBtnDelegate = new EventDelegate(this, "onClickAutoBatch");
		AutoBatchBtn.onClick.Add(AutoBatchBtnDelegate);

		EventDelegate BeforeBatchBtnDelegate = new EventDelegate(this, "onClickBeforeBatch");
		BeforeBatchBtn.onClick.Add(BeforeBatchBtnDelegate);

		GameObject		CreatureThumResource = (GameObject)Resources.Load ("Prefabs/UI/Popup/Popup_RumbleBattle/Cell_RumbleBattleCreatureThum");
		
		// The base class builds MaxTeamCount user cells, starting at x = -200 and spaced 100
		// apart.
		UserDraftList = InitCreatureTeam<Cell_RumbleBattleCreatureThum> (SelectTeamType, CreatureThumResource, MyTeamBg, new Vector3(-200, 26f, 0), new Vector3(100f, 0, 0), Popup_RumbleBattle.MaxTeamCount);

		for(int i=0; i < UserDraftList.Count; ++i)
		{
			EventDelegate onClickSquadDelegate = new EventDelegate(this, "onClickSquad");
			// The cell itself is bound as the click argument so onClickSquad receives the slot
			// that was pressed.
			onClickSquadDelegate.parameters[0].obj = UserDraftList[i];
			
			UserDraftList[i].IsSelecting = false;
			UserDraftList[i].IsUserCreatureBox = true;
			UserDraftList[i].button.onClick.Add(onClickSquadDelegate);
			
			UserDraftList[i].cachedTransform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		}

		GameObject		TargetCreatureThumResource = (GameObject)Resources.Load ("Prefabs/UI/Popup/Popup_RumbleBattle/Cell_RumbleBattleCreatureThum");
		
		Vector3		CellPos = new Vector3(-200, 0, 0);
		
		// Exactly five opponent cells are laid out at x = -200, -100, 0, 100, 200; UpdateSquad
		// fills only as many of them as TargetCreatureList has entries.
		for(int		i = 0 ; i < 5 ; i++)
		{
			Cell_RumbleBattleCreatureThum		Cell = NGUITools.AddChild (TargetTeamBg, TargetCreatureThumResource).GetComponent<Cell_RumbleBattleCreatureThum> ();
			
			Cell.IsSelecting = false;
			Cell.IsUserCreatureBox = false;
			Cell.TeamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER;
			// Only the fifth cell, i = 4, is marked as last.
			Cell.IsLastCell = i + 1 == 5;
			
			TargetDraftList.Add(Cell);
			
			EventDelegate onClickSquadDelegate = new EventDelegate(this, "onClickSquad");
			onClickSquadDelegate.parameters[0].obj = Cell;
			
			Cell.button.onClick.Add(onClickSquadDelegate);
			
			Cell.cachedTransform.localPosition = CellPos;
			Cell.cachedTransform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
			
			CellPos += new Vector3(100, 0 , 0);
		}
		
		BattleBtnLabel = BattleBtn.GetComponentInChildren<UILabel> ();
		
		EventDelegate	ClickFightDelegate = new EventDelegate(this, "onClickFight");
		
		BattleBtn.onClick.Add(ClickFightDelegate);
		
		GameObject		resGameObject		= Resources.Load("Prefabs/Particle/UserBattleElectricEffect")	as GameObject;
		EletricParticle= NGUITools.AddChild (ParticlePanel.cachedGameObject, resGameObject).GetComponent<ParticleControl> ();
		EletricParticle.cachedTransform.localPosition = new Vector3(288f, 0f, 0);
	}

	protected override void onStart ()
	{
		base.onStart ();

		IsPreventHide = true;

		BattleBtn.setEffectSound (new UIButton.EffectSoundStruct ("Sound_Common", "effect_battle_in_1"));
		BattleBtn.PushEffectSound (new UIButton.EffectSoundStruct ("Sound_Common", "effect_battle_in_2"));

		// sort text
		SortTabObj.AddSortData (new SortTab.SortData (SingleInstance<StringManager>.Instance.getString ("SortBPHigh"), new System.Action (onClickCreatureSortTab)), 
								new SortTab.SortData (SingleInstance<StringManager>.Instance.getString ("SortBPLow"), new System.Action (onClickCreatureSortTab)),
								new SortTab.SortData (SingleInstance<StringManager>.Instance.getString ("SortRarityHigh"), new System.Action (onClickCreatureSortTab)), 
								new SortTab.SortData (SingleInstance<StringManager>.Instance.getString ("SortRarityLow"), new System.Action (onClickCreatureSortTab)), 
								new SortTab.SortData (SingleInstance<StringManager>.Instance.getString ("SortLevelHigh"), new System.Action (onClickCreatureSortTab)), 
								new SortTab.SortData (SingleInstance<StringManager>.Instance.getString ("SortLevelLow"), new System.Action (onClickCreatureSortTab)), 
								new SortTab.SortData (SingleInstance<StringManager>.Instance.getString ("SortGainHigh"), new System.Action (onClickCreatureSortTab)), 
								new SortTab.SortData (SingleInstance<StringManager>.Instance.getString ("SortGainLow"), new System.Action (onClickCreatureSortTab)));
	}

	/// <summary>
	/// Reveal cursor: 0 after UIUpdate, 1 after the first UpdateSquad, and so on. It passes
	/// LineAlphas.Length only after the step that follows the last highlighted line, and that is
	/// when fighting becomes possible.
	/// </summary>
	int ViewIndex = 0;

	protected override void UIUpdate ()
	{
		base.UIUpdate ();

		SortTabObj.Hide ();

		ViewIndex = 0;

		// Clears the opponent cells and the opponent total so a reopened screen starts empty
		// before the reveal.
		for(int i=0; i < TargetDraftList.Count; ++i)
		{
			TargetDraftList[i].UserCreature = null;
		}

		TargetBattlePointLabel.text = null;

		EletricParticle.Stop ();

		EletricParticle.SetSortingOrder (ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("RumbleBattleTitle"));

		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_UserBattle", "scroll", true);

		// Sort
		onClickCreatureSortTab ();
		
		// 타겟 플래그 이동
		Vector3 FlagDefaultPos = TargetTeamFlagTrans.localPosition = new Vector3(TargetTeamFlagTrans.localPosition.x, -584f, TargetTeamFlagTrans.localPosition.z);
		
		// The target flag snaps to y = -584 and slides up 200 to y = -384 in 0.5 s; it has no
		// completion callback, so the sequence continues from the player's flag tween alone.
		Hashtable	TargetFlagTable = new Hashtable ();
		TargetFlagTable.Add ("looptype", iTween.LoopType.none);
		TargetFlagTable.Add ("islocal", true);
		TargetFlagTable.Add ("easetype", iTween.EaseType.easeInExpo);
		TargetFlagTable.Add ("delay", 0f);
		TargetFlagTable.Add ("time", 0.5f);
		
		TargetFlagTable.Add ("position", new Vector3(FlagDefaultPos.x, FlagDefaultPos.y + 200 , FlagDefaultPos.z));

		iTween.MoveTo (TargetTeamFlagTransObj, TargetFlagTable);
		
		// 내 플래그 이동
		
		Vector3 MyFlagDefaultPos = MyTeamFlagTrans.localPosition = new Vector3(MyTeamFlagTrans.localPosition.x, 584f, MyTeamFlagTrans.localPosition.z);
		
		// The player's flag starts at y = 584 and drops 210 to y = 374 in the same 0.5 s; its
		// completion calls onFinishMoveEvent on this object.
		Hashtable	MyFlagTable = new Hashtable ();
		MyFlagTable.Add ("looptype", iTween.LoopType.none);
		MyFlagTable.Add ("islocal", true);
		MyFlagTable.Add ("easetype", iTween.EaseType.easeInExpo);
		MyFlagTable.Add ("delay", 0f);
		MyFlagTable.Add ("time", 0.5f);
		
		MyFlagTable.Add ("position", new Vector3(MyFlagDefaultPos.x, MyFlagDefaultPos.y - 210 , MyFlagDefaultPos.z));
		MyFlagTable.Add ("oncompletetarget",	cachedGameObject);
		MyFlagTable.Add ("oncomplete", "onFinishMoveEvent");
	
		iTween.MoveTo (MyTeamFlagTransObj, MyFlagTable);
		
		// Lines start invisible, and onUpdateAlphaEvent fades them in after the flags land.
		for(int i=0; i < LineAlphas.Length; ++i)
		{
			LineAlphas[i].alpha = 0.0f;
		}

		// The button shows the waiting sprite and label and is disabled; UpdateSquad restores the
		// normal sprite and enables it once ViewIndex passes the last line.
		BattleBtn.normalSprite = "scale_enter_btn_bg2";

		BattleBtn.BtnSprite.spriteName = BattleBtn.normalSprite;

		BattleBtnLabel.text = SingleInstance<StringManager>.Instance.getString ("RumbleBattleWait");

		BattleBtn.enabled = false;

		// 이동 도중 아부가 눌러져서 UI를 잠시 막음 
		PopupInstance<Popup_Prevent>.Show ();
		// The Popup_Prevent shown above stays up until onFinishAlphaEvent hides it, so it covers
		// the whole slide and fade.
		HideUI();
	}

	void	onFinishMoveEvent()
	{
		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_UserBattle", "bomb", true);

		EletricParticle.Play ();
		
		// Tweens a value from 0 to 1.4 over 0.5 s. The range above 1 lets later lines, which
		// subtract 0.1 per index, still reach full alpha: with five lines the last one ends at 1.4
		// - 0.4 = 1.0.
		Hashtable	MyFlagTable = new Hashtable ();
		MyFlagTable.Add ("looptype", iTween.LoopType.none);
		MyFlagTable.Add ("islocal", true);
		MyFlagTable.Add ("easetype", iTween.EaseType.easeInQuart);
		MyFlagTable.Add ("delay", 0f);
		MyFlagTable.Add ("time", 0.5f);
		MyFlagTable.Add ("from", 0.0f);
		MyFlagTable.Add ("to", 1.4f);
		MyFlagTable.Add ("onupdatetarget",	cachedGameObject);
		MyFlagTable.Add ("onupdate", "onUpdateAlphaEvent");
		MyFlagTable.Add ("oncompletetarget",	cachedGameObject);
		MyFlagTable.Add ("oncomplete", "onFinishAlphaEvent");
		
		iTween.ValueTo (MyTeamFlagTransObj, MyFlagTable);
	}

	void onUpdateAlphaEvent(float value)
	{
		for(int		i = 0 ; i < LineAlphas.Length ; ++i)
		{
			LineAlphas[i].alpha = value - (0.1f * i);
		}
	}

	/// <summary>
	/// Runs after the fade: the first UpdateSquad reveals defender 0 and moves ViewIndex to 1, and
	/// only then is input released.
	/// </summary>
	void onFinishAlphaEvent()
	{
		UpdateSquad ();

		PopupInstance<Popup_Prevent>.Hide ();
	}

	void onClickCreatureSortTab ()
	{
		// The tab's selected index is cast straight to the sort enum, so the eight entries added
		// in onStart must follow the enum's order by position.
		SelectSortType = (UserBag.ENUM_CREATURE_SORT_TYPE)SortTabObj.SelectedIndex;
		
		SetTeamList (CreatureListScroll, null, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList, SelectSortType, SelectTeamType, true);
	}

	/// <summary>
	/// Accepts every team type without checking it.
	/// </summary>
	protected override bool IsCompareTeam (ENUM_TEAM_TYPE TeamType)
	{
		return true;
	}
	
	protected override void onClickSquad (Cell_Creature obj)
	{
		// Clicks are ignored for empty cells and for creatures whose TargetUser is not the local
		// player, so opponent cells do nothing when tapped.
		if (obj.UserCreature == null)
			return;
		
		Ability			Ability = obj.UserCreature as Ability;
		
		if(Ability.TargetUser == MonoSingleInstance<AccountManager>.Instance.Player)
		{
			// Only a creature with no slot in the selected team goes to the base handler; a
			// creature that already has a slot gets an error message instead.
			if (Ability.getCreatureTeamPos (SelectTeamType) == 0)
			{
				base.onClickSquad (obj);
			}
			else 
			{
				PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("RumbleBattleTeamErrorMessage"));
			}
		}
	}
	
	protected override void	UpdateSquad()
	{
		base.UpdateSquad ();

		// Both bounds matter, because there are five opponent cells but the defender list may be
		// shorter; once ViewIndex reaches either count, no further defender is revealed.
		if(TargetDraftList.Count > ViewIndex && TargetCreatureList.Count > ViewIndex)
		{
			// Slots are 1-based, so the defender at ViewIndex 0 gets slot 1.
			TargetCreatureList[ViewIndex].setCreatureTeamPos(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER, ViewIndex + 1);

			TargetDraftList[ViewIndex].StartAnimation(TargetCreatureList[ViewIndex]);

			// 애니메이션 시원치 못해서 텀을 주기 위해 
			List<Ability>	TripleCreatureList = TargetUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);

			// Assigning each revealed cell its own creature re-runs the UserCreature setter for
			// cells 0 through ViewIndex - 1.
			for(int i=0; i < ViewIndex; ++i)
			{
				TargetDraftList[i].UserCreature = TargetDraftList[i].UserCreature;
			}
		}
		
		for(int i=0; i < LineAlphas.Length; ++i)
		{
			if(i == ViewIndex)
			{
				UserDraftList[i].IsSelecting = true;

				LineAlphas[i].spriteName = StrBuilder.AppendFormat("match_0{0}_on", i + 1).ToString();
			}
			else 
			{
				UserDraftList[i].IsSelecting = false;

				LineAlphas[i].spriteName = StrBuilder.AppendFormat("match_0{0}_off", i + 1).ToString();
			}
		}
		
		ViewIndex++;

		// With five lines the button unlocks when ViewIndex reaches 6, which happens after a call
		// that highlighted none of them.
		if(ViewIndex > LineAlphas.Length)
		{
			BattleBtn.normalSprite = "scale_enter_btn_bg";
			
			BattleBtn.BtnSprite.spriteName = BattleBtn.normalSprite;
			
			BattleBtn.enabled = true;

			BattleBtnLabel.text = SingleInstance<StringManager>.Instance.getString ("RumbleBattleFight");
		}

		// The opponent total is computed with the already advanced ViewIndex, and the "#,#" format
		// renders a zero total as an empty string.
		TargetBattlePointLabel.text = UserBag.getBattlePointCreatureList(TargetCreatureList, ViewIndex).ToString("#,#");

		NGUIManager.WidgetsSort(MyBattlePointObj, 3f, UIWidget.Pivot.Left);
		NGUIManager.WidgetsSort(TargetBattlePointObj, 3f, UIWidget.Pivot.Left);
	}

	/// <summary>
	/// Exit goes through a confirmation; only ResponseExit actually closes the screen.
	/// </summary>
	protected override  void onClickExit ()
	{
		PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty
		                                                    , Color.white
		                                                    , SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleExit")
		                                                    , SingleInstance<StringManager>.Instance.getString("Confirm")
		                                                    , ResponseExit);

	}

	void ResponseExit ()
	{
		// Clears the RUMBLE_BATTLE slot of every player creature currently in that team, then runs
		// FightExitCallback if it is set, then closes.
		List<Ability>	DefenderCreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList (ENUM_TEAM_TYPE.RUMBLE_BATTLE);

		for (int i = 0; i < DefenderCreatureList.Count; i++)
		{
			DefenderCreatureList[i].setCreatureTeamPos (ENUM_TEAM_TYPE.RUMBLE_BATTLE, 0);
		}

		if(FightExitCallback != null)
		{
			FightExitCallback ();
		}

		base.onClickExit ();
	}
	
	void onClickFight ()
	{
		// ViewIndex - 1 counts finished reveal steps, so with 3 defenders the fight needs
		// ViewIndex of at least 4.
		if(ViewIndex - 1 < TargetCreatureList.Count)
		{
			PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("RumbleBattleFightError"));
			
			return;
		}
		
		// 전투 시작
		SingleInstance<PlayGameManager>.Instance.ReadyBattleDataForUser (BattleStageMode.RUMBLE_BATTLE, _TargetUser, null);

		// The saved list is rebuilt from the user cells in cell order, with one entry per cell
		// whatever that cell holds; onClickBeforeBatch replays this list later.
		MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.BeforeBattleCreatureList.Clear ();

		// 배치후 UI에게서 값을 받아온다
		for(int i=0; i < UserDraftList.Count; ++i)
		{
			MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.BeforeBattleCreatureList.Add (UserDraftList[i].UserCreature);
		}

		// Closes through the base directly and skips ResponseExit, so team slots are not cleared
		// and FightExitCallback does not run.
		base.onClickExit ();
	}

	protected override void setBattlePointLabel (int Point, ENUM_TEAM_TYPE TeamType)
	{
		// TeamType is ignored, and every total is written to the player's label.
		TeamBattlePoint.text = Point.ToString ("#,#");
	}
	
	void onClickAutoBatch ()
	{
		// 파워가 높은 순서대로 정렬 
		MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Sort (delegate(Ability x, Ability y) {
			
			return  y.Power.CompareTo (x.Power);
		});
		
		List<Ability>	UserCreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;

		// 타겟 크리쳐 수 만큼 만 진행
		int		StopCount = TargetCreatureList.Count - ViewIndex + 1;

		// The pick limit StopCount is defenders - ViewIndex + 1: with 5 defenders and ViewIndex 1
		// it picks up to 5 creatures, and with ViewIndex 3 up to 3.
		List<Ability>	AutoBatchCreatureList = new List<Ability>();

		// Walks the power-sorted list and skips any creature whose CharNo already sits in a user
		// cell or has already been picked, so no CharNo is placed twice.
		for(int i = 0; StopCount > AutoBatchCreatureList.Count && i < UserCreatureList.Count ; ++i)
		{
			if( UserDraftList.Find(delegate(Cell_RumbleBattleCreatureThum target) {

				return target.UserCreature != null && target.UserCreature.mInfo.CharNo == UserCreatureList[i].mInfo.CharNo;

			}) == null && AutoBatchCreatureList.Find(delegate(Ability target) {
				
				return target.mInfo.CharNo == UserCreatureList[i].mInfo.CharNo;
				
			}) == null)
			{
				AutoBatchCreatureList.Add(UserCreatureList[i]);
			}
		}

		// 자동 배치는 정렬 순서가 다름 
		AutoBatchCreatureList.Sort (delegate(Ability x, Ability y) {
			
			// Role order is tankers 0, both dealer types 1 and both supporter types 2; any other
			// type keeps the default 0 and sorts with tankers. Equal roles fall back to higher
			// Power first.
			int		OrderX = 0;
			int		OrderY = 0;
			
			switch(x.mInfo.CharType)
			{
			case ENUM_CREATURE_TYPE.TANKER:
				OrderX = 0;
				break;
			case ENUM_CREATURE_TYPE.MILLE_DEALER:case ENUM_CREATURE_TYPE.RANGE_DEALER:
				OrderX = 1;
				break;
			case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
				OrderX = 2;
				break;
			}
			
			switch(y.mInfo.CharType)
			{
			case ENUM_CREATURE_TYPE.TANKER:
				OrderY = 0;
				break;
			case ENUM_CREATURE_TYPE.MILLE_DEALER:case ENUM_CREATURE_TYPE.RANGE_DEALER:
				OrderY = 1;
				break;
			case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
				OrderY = 2;
				break;
			}
			
			if(OrderY == OrderX)
			{
				return y.Power.CompareTo (x.Power);
			}
			
			return OrderX.CompareTo (OrderY);
		});
		
		// Places the picks in role order, so tankers reach setCreatureSquad before dealers and
		// supporters.
		for(int i=0; i < AutoBatchCreatureList.Count; ++i)
		{
			setCreatureSquad(AutoBatchCreatureList[i]);
		}
	}

	// 사전 배치 크리쳐 
	void onClickBeforeBatch ()
	{
		// Allowed only while ViewIndex is 0 or 1, that is before the second reveal step, and only
		// if an earlier fight saved a list.
		if(ViewIndex > 1)
		{
			PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("RumbleBattleBeforeBatchError2"));

			return;
		}
		
		if(MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.BeforeBattleCreatureList.Count == 0)
		{
			PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("RumbleBattleBeforeBatchError1"));
			
			return;
		}
		
		List<Ability>	BeforeCreatureBatch = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.BeforeBattleCreatureList;
		
		// Replays the saved creatures in their saved order.
		for(int i=0; i < BeforeCreatureBatch.Count; ++i)
		{
			setCreatureSquad(BeforeCreatureBatch[i]);
		}
	}
}
