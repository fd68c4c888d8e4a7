/*
 * Runs the arena lobby popup, where the player arranges a seven-creature team, sees the entry
 * price and the remaining entries, and starts an arena battle. onInit builds the sort tab, lays
 * out the team slots and wires the buttons. UIUpdate then refreshes the creature list and either
 * asks the server for arena data or fills the price and count display through UpdateArena.
 * Entering runs onClickArena, an optional cash confirmation, CallbackArena's team and resource
 * checks, a server request, responseArena, an optional price animation and finally BattleStart.
 * The player's ArenaData, the bag's team lists and ArenaInPrice are shared across these steps:
 * UpdateArena sets ArenaInPrice and the entry path reads it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using JsonData = SimpleJSON.JSONNode;


public class Popup_Arena : Popup_SquadSetting<Popup_Arena>
{
	public UIButton DraftBtn;
	public UIButton ArenaInBtn;
	public UIButton DraftRewardBtn;
	public UIButton ArenaTipBtn;
	SortTab SortTabObj;

	public UILabel NowArenaInCountLabel;

	public GameObject PriceParentObj;

	public GameObject CreatureListBgObj;
	Transform PriceParentTrans;


	public GameObject SevenKnightBg;

	GameObject JoinCountObj;

	public UltimateScroll	CreatureListScroll;

	CommonPrice ArenaInPrice;


	/// <summary>
	/// Used as the number of team slots created in onInit and as the minimum selected arena team
	/// size that CallbackArena requires.
	/// </summary>
	static int MaxTeamCount = 7;


	public Popup_Arena()
	{
	}

	//팝업 이름은 변경에 따라 바꾸어 준다.
	static Popup_Arena()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_Arena";
	}

	public override bool IsEnablePopup
	{
		get
		{
			return SingleInstance<TutorialManager>.Instance.IsAbleContent(12, true);
		}
	}

	protected override void onInit()
	{
		base.onInit();


		SelectTeamType 	= ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT;
		SelectSortType		= UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
		PriceParentTrans = PriceParentObj.transform;

		{
			//소트탭 생성
			object obj = Resources.Load("Prefabs/UI/Popup/Common/SortTab");
			SortTabObj = NGUITools.AddChild(CreatureListBgObj, obj as GameObject).GetComponent<SortTab>();
			SortTabObj.cachedTransform.localPosition = new Vector3(208, 285);
		}


		{
			object obj = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum");
			// Creates the thumbnail slots for the arena team under SevenKnightBg, up to
			// MaxTeamCount of them.
			List<Cell_CreatureThum> TempThumList = InitCreatureTeam<Cell_CreatureThum>(SelectTeamType, obj as GameObject, SevenKnightBg, Vector3.zero, Vector3.zero, MaxTeamCount);

			Vector3 StartPos = new Vector3(-116f, 100f, 0f);

			Vector3 NextPos = new Vector3(116, 0, 0);
			// Lays the slots out as a row of three and a row of four: indices 0-2 sit at x = -116,
			// 0, 116 with y = 100; at index 3 the start resets, so indices 3-6 sit at x = -174,
			// -58, 58, 174 with y = -60.
			for(int i=0; i<TempThumList.Count; ++i)
			{
				{
					EventDelegate ed = new EventDelegate();
					ed.Set(this, "onClickSquad");
					// Passes the thumbnail itself as the handler's first argument, so onClickSquad
					// knows which slot was tapped.
					ed.parameters[0].obj = TempThumList[i];
					TempThumList[i].button.IsPlayButtonEffect = false;
					TempThumList[i].button.onClick.Add(ed);
				}

				if(i == 3)
				{
					StartPos = new Vector3(-174f, -60f, 0f);
				}

				TempThumList[i].cachedTransform.localPosition = StartPos;
				StartPos += NextPos;
			}
		}

		{
			EventDelegate ed = new EventDelegate();
			ed.Set(this, "onClickDraft");
			DraftBtn.onClick.Add(ed);

			ed = new EventDelegate();
			ed.Set(this, "onClickArena");
			ArenaInBtn.onClick.Add(ed);

			ed = new EventDelegate();
			ed.Set(this, "onClickDraftReward");
			DraftRewardBtn.onClick.Add(ed);

			ed = new EventDelegate();
			ed.Set(this, "onClickTip");
			ArenaTipBtn.onClick.Add(ed);
			
		}


		// The label's parent holds the whole join-count group, which UpdateArena re-lays out after
		// changing the text.
		JoinCountObj = NowArenaInCountLabel.cachedTransform.parent.gameObject;

		// The price widget inside the entry button; its _type and _price drive the confirmation,
		// the resource check and the spend animation.
		ArenaInPrice = ArenaInBtn.GetComponentInChildren<CommonPrice>();

	}

	protected override void onStart()
	{
		base.onStart();
		ArenaInBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));

		SortTabObj.AddSortData(new SortTab.SortData[] {
				new SortTab.SortData( SingleInstance<StringManager>.Instance.getString("SortBPHigh"),	    onClickCreatureSortTab),
				new SortTab.SortData( SingleInstance<StringManager>.Instance.getString("SortBPLow"),	    onClickCreatureSortTab),
				new SortTab.SortData( SingleInstance<StringManager>.Instance.getString("SortRarityHigh"),	onClickCreatureSortTab),
				new SortTab.SortData( SingleInstance<StringManager>.Instance.getString("SortRarityLow"),	onClickCreatureSortTab),
				new SortTab.SortData( SingleInstance<StringManager>.Instance.getString("SortLevelHigh"),	onClickCreatureSortTab),
				new SortTab.SortData( SingleInstance<StringManager>.Instance.getString("SortLevelLow"),		onClickCreatureSortTab),
				new SortTab.SortData( SingleInstance<StringManager>.Instance.getString("SortGainHigh"),		onClickCreatureSortTab),
				new SortTab.SortData( SingleInstance<StringManager>.Instance.getString("SortGainLow"),		onClickCreatureSortTab)
			});


	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		SortTabObj.Hide();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("ArenaTitle"), 
		                          GlobalNavigation.ENUM_NAVI_TYPE.TEXT, 
		                          true, 
		                          new Item.ENUM_ITEM_BUY_TYPE[]{Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA, Item.ENUM_ITEM_BUY_TYPE.MEDAL});

		// Rebuilds the creature list with the currently selected sort on every refresh.
		onClickCreatureSortTab();
		// When there is no arena data yet, the init request is sent with no callback, so the price
		// and count are not filled in on this path.
		if(MonoSingleInstance<AccountManager>.Instance.Player.ArenaData == null)
		{
			SingleInstance<NetworkManager>.Instance.requestApi("game_battle_arena/battle_arena_init.php", null, null, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
		}
		else
		{
			UpdateArena();
		}

		// Runs after the data calls so the forced hide comes last.
		HideUI(); // UI가 로드 중 일때 깜빡거림을 방지하기 위해 로딩이 끝나고 강제로 숨김

		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}
	
	public override void SceneUpdate()
	{	
		base.SceneUpdate();
		UIUpdate();
	}

	void onClickCreatureSortTab()
	{
		// The cast relies on the eight entries added in onStart following the enum's order; the
		// first entry, high battle point, matches the default set in onInit.
		SelectSortType = (UserBag.ENUM_CREATURE_SORT_TYPE)SortTabObj.SelectedIndex;

		SetTeamList(CreatureListScroll, null, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList, SelectSortType, SelectTeamType, true);
	}

	void onClickDraft()
	{
		PopupInstance<Popup_ArenaDraft>.Show();
	}

	void onClickArena()
	{
		// Only a cash price above zero asks for confirmation first; free or non-cash entries go
		// straight to CallbackArena.
		if(ArenaInPrice._type == Item.ENUM_ITEM_BUY_TYPE.CASH && ArenaInPrice._price > 0f)
		{
			PopupInstance<Popup_Confirm>.Show()
				.setPopupConfirmPrice(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("RumbleBattleDailyEndMessage"),
				                      SingleInstance<StringManager>.Instance.getString("Confirm"), 
				                      CallbackArena, ArenaInPrice._type, ArenaInPrice._price, 1);
		}
		else
		{
			CallbackArena();
		}
	}
	void CallbackArena()
	{
		// Both the arena team (7) and the draft team (Popup_ArenaDraft.DraftMaxTeamCount) must be
		// full; either shortfall shows its own message and sends nothing.
		if(MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT).Count < MaxTeamCount)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("ArenaKnightCountError"));
			return;
		}
		if(MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_DRAFT).Count < Popup_ArenaDraft.DraftMaxTeamCount)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("ArenaDraftCountError"));
			return;
		}

		// If the player lacks the resource, no request is sent.
		if(MonoSingleInstance<AccountManager>.Instance.checkForResource(ArenaInPrice._type, ArenaInPrice._price, true))
		{
			Dictionary<string, string> dicParams = new Dictionary<string, string>();
			// SelectTeamType is ARENA_SEVEN_KNIGHT, so the server receives the seven-knight team
			// as JSON.
			dicParams.Add("creature_team_json", getTeamJsonArray(SelectTeamType).ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_battle_arena/battle_arena_in.php", dicParams, responseArena,Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
		}
	}

	void responseArena(JsonData data)
	{
		// Any error field is reported with the same no-opponent message. On success, the spend
		// animation plays only for a positive price and then calls BattleStart with the same
		// response.
		if(data["error"] == null)
		{
			if(ArenaInPrice._price > 0f)
			{
				PopupInstance<Popup_PriceAnimation>.Show()
					.StartAnimation(ArenaInBtn.cachedTransform.position, data, BattleStart, new Popup_PriceAnimation.PriceData[]{ new Popup_PriceAnimation.PriceData(ArenaInPrice._price, ArenaInPrice._type) });
			}
			else
			{
				BattleStart(data);
			}

		}
		else
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("ArenaNoUserMessage"));
		}
	}

	void BattleStart(JsonData data)
	{
		List<Ability> ArenaList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT);

		// Clears each arena team member's saved battle data so the new battle starts without
		// leftovers from an earlier fight.
		for(int i=0;i< ArenaList.Count; ++i)
		{
			ArenaList[i].ClearSaveBattleDatas();
		}

		List<Ability> ArenaBattleList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_BATTLE);
		// Resets every current ARENA_BATTLE member to team position 0 before the battle popup
		// reads the response.
		for (int i = 0; i < ArenaBattleList.Count; ++i) 
		{
			ArenaBattleList [i].setCreatureTeamPos (ENUM_TEAM_TYPE.ARENA_BATTLE, 0);
		}

		Popup_ArenaBattle _popup = PopupInstance<Popup_ArenaBattle>.Show();
		_popup.setJsonData(data);


	}

	void onClickDraftReward()
	{
		SingleInstance<NetworkManager>.Instance.requestApi("game_battle_arena/battle_arena_draft_history.php", null, ResponseDraftReward, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	void ResponseDraftReward(JsonData data)
	{
		// The response body is ignored; the result popup is fed from the player's
		// ArenaDraftHistory instead.
		PopupInstance<Popup_ArenaDraftResult>.Show().setDraftResult(MonoSingleInstance<AccountManager>.Instance.Player.ArenaDraftHistory);
	}

	void onClickTip()
	{
		PopupInstance<Popup_ArenaTip>.Show();
	}

	protected override void updatePopup()
	{
		base.updatePopup();

		UpdateArena();
	}

	/// <summary>
	/// Does nothing until ArenaData exists; it is called both from UIUpdate and from updatePopup.
	/// </summary>
	void UpdateArena()
	{
		if(MonoSingleInstance<AccountManager>.Instance.Player.ArenaData != null)
		{
			Arena.ArenaStmina _stamina = MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.ArenaStaminaData;

			// The price depends on the player's level; a positive value shows the price widget,
			// and zero or less hides it.
			int nPrice = _stamina.Price(MonoSingleInstance<AccountManager>.Instance.Player.Level.Value);
			if(nPrice > 0)
			{
				// The two offsets differ because the group's width changes when the price widget
				// is shown or hidden; WidgetsSort then re-centres the group with 25 spacing.
				PriceParentTrans.localPosition = new Vector3(54.5f, 0f, 0);
				ArenaInPrice.cachedGameObject.SetActive(true);
				ArenaInPrice.setPrice(nPrice, _stamina.StaminaType);

			}
			else
			{
				PriceParentTrans.localPosition = new Vector3(30f, 0f, 0);
				ArenaInPrice.cachedGameObject.SetActive(false);
			}
			
			NGUIManager.WidgetsSort(PriceParentObj, 25f, UIWidget.Pivot.Center);

			Color color = Color.white;
			// A negative remaining count is clamped to 0 and shown in red. For example,
			// RemainCount 3 and MaxInCount 5 give "[ffffff]3[-]/5", which is white 3 of 5.
			int nLeftCount = Mathf.Max(0, MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.RemainCount);
			if(nLeftCount == 0)
				color = Color.red;
			NowArenaInCountLabel.text = CommonNew.StrBuilder.AppendFormat("[{0}]{1}[-]/{2}", NGUIText.EncodeColor24(color), nLeftCount, MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.MaxInCount).ToString();

			NGUIManager.WidgetsSort(JoinCountObj, 10f, UIWidget.Pivot.Left);
		}


	}
}
