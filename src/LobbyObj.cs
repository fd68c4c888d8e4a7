/*
 * Runs the lobby screen. It holds two sliding pages of creature portraits for the three PvE teams,
 * a left menu drawer, the guild door and a night overlay that changes with the time of day. onInit
 * wires the buttons and makes the two portrait lists. onStart fills each list with three
 * portraits, draws the current team through updatePopup and starts the repeating status timers.
 * onEnter then starts the overlay and music loop and the banner, attendance and quest popups. The
 * left and right page buttons change the selected team and slide the two pages. The Focus fields
 * track which page is on screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LobbyObj : SceneObj
{
	public enum ENUM_LOBBY_CREATURE_TYPE
	{
		USER,
		FRIEND
	}

	/// <summary>
	/// USER shows the local player's selected team and wires the page and squad buttons. FRIEND
	/// shows the visited player's creatures. UpdatePageBtn also acts only for USER.
	/// </summary>
	public ENUM_LOBBY_CREATURE_TYPE Type = ENUM_LOBBY_CREATURE_TYPE.USER;

	private float deltaTime;

	public UIParent NaviParent;

	public UIButton OneSpineNullBtn;
	public UIButton TwoSpineNullBtn;

	public UIGrid OneSpineGrid;
	public UIGrid TwoSpineGrid;

	/// <summary>
	/// These are the two page containers that slide past each other. The page in focus rests at
	/// local x 0 and the other waits off screen at plus or minus DefineMaxScreenWidth.
	/// onFinishMoveEvent deactivates a page once it has slid out.
	/// </summary>
	public Common_Cached OneSpineObj;
	public Common_Cached TwoSpineObj;

	private Vector3 SlideStartPos;

	public UIButton WorldMapBtn;
    public UIButton BattleBtn;
    public UIButton UserBattleBtn;
    public UIButton LeftMenuBtn;
    public TweenPosition LeftMenuTween;
    public UIButton LeftPageBtn;
	public UIButton RightPageBtn;
	public UISprite LobbyBg;

    public UIButton AchieveBtn;
    public UIButton GuildBtn;

    public GameObject WorldMapFocusObj;

	public LobbyMiniSpine GiantMiniSpine;

    // 할로윈 시즌용
    public UISprite LobbyNightBg;

    public GameObject CouponBtnObj;

    /// <summary>
    /// The entries are indexed by casting LEFT_BTN_TYPE values to int. The array must therefore
    /// have a slot for every type used in onInit and onStart.
    /// </summary>
    public UIButton[] LeftBtns;

    [SerializeField]
    private UIButton LobbyDoorButton;

    [SerializeField]
    private UIButton LobbyDoorNightButton;

	/// <summary>
	/// These point at the One or Two set, whichever page is on screen. They stay null until the
	/// first updatePopup, which picks the One set. onClickPage swaps all three together, so they
	/// always name the same page.
	/// </summary>
	private UIGrid FocusSpineGrid;
	private UIButton FocusNullBtn;
	private List<CreatureSpineInfo> OneSpineList;
	private List<CreatureSpineInfo> TwoSpineList;
	private List<CreatureSpineInfo> FocusSpineList;

    // 할로윈 이벤트용 구조체
    public LobbyHalloween[] HollowWeenList;

    protected override void onInit()
	{
		base.onInit();

        // Both the day and the night door call onClickGuild, which gets the clicked button as its
        // parameter. A missing door reference is skipped.
        if (LobbyDoorButton != null)
        {
            EventDelegate ED = new EventDelegate();
            ED.Set(this, "onClickGuild");
            ED.parameters[0].value = LobbyDoorButton;
            LobbyDoorButton.onClick.Add(ED);
        }

        if (LobbyDoorNightButton != null)
        {
            EventDelegate ED = new EventDelegate();
            ED.Set(this, "onClickGuild");
            ED.parameters[0].value = LobbyDoorNightButton;
            LobbyDoorNightButton.onClick.Add(ED);
        }

        // The lists start empty here and onStart fills them. Anything that reads them before
        // onStart finds no portraits.
        OneSpineList = new List<CreatureSpineInfo>();
		TwoSpineList = new List<CreatureSpineInfo>();

		// The second page starts one screen width to the right, off screen, so the first page is
		// the one visible.
		TwoSpineObj.cachedTransform.localPosition = new Vector3( PopupManager.Instance.DefineMaxScreenWidth, TwoSpineObj.cachedTransform.localPosition.y, 0.0f);

        if ((Type == ENUM_LOBBY_CREATURE_TYPE.USER))
		{
            EventDelegate ED = new EventDelegate();
			ED.Set(this, "onClickPage");
			// The button itself is passed as the parameter. onClickPage compares it with
			// LeftPageBtn to choose between back and next.
			ED.parameters[0].value = LeftPageBtn;
			LeftPageBtn.onClick.Add(ED);

			ED = new EventDelegate();
			ED.Set(this, "onClickPage");
			ED.parameters[0].value = RightPageBtn;
			RightPageBtn.onClick.Add(ED);

			ED = new EventDelegate();
			ED.Set(this, "onClickSquad");
			OneSpineNullBtn.onClick.Add(ED);

			ED = new EventDelegate();
			ED.Set(this, "onClickSquad");
			TwoSpineNullBtn.onClick.Add(ED);
		}

        // The check only guards against a null or empty array. A shorter array would still fail on
        // the higher indices.
        if(LeftBtns != null && LeftBtns.Length > 0)
        {
            LeftBtns[(int)LEFT_BTN_TYPE.QUEST].cachedGameObject.SetActive(true);
            LeftBtns[(int)LEFT_BTN_TYPE.RANKING].cachedGameObject.SetActive(true);
            LeftBtns[(int)LEFT_BTN_TYPE.MAIL].cachedGameObject.SetActive(false);
            LeftBtns[(int)LEFT_BTN_TYPE.RESTORE].cachedGameObject.SetActive(true);
            LeftBtns[(int)LEFT_BTN_TYPE.SHOP].cachedGameObject.SetActive(true);
            LeftBtns[(int)LEFT_BTN_TYPE.FACEBOOK].cachedGameObject.SetActive(true);
            LeftBtns[(int)LEFT_BTN_TYPE.FRIEND].cachedGameObject.SetActive(false);
            LeftBtns[(int)LEFT_BTN_TYPE.CHALLENGE].cachedGameObject.SetActive(true);
        }

        if (CouponBtnObj != null)
        {
            EventDelegate ED = new EventDelegate();
            ED.Set(this, "onClickCoupon");
            CouponBtnObj.GetComponent<UIButton>().onClick.Add(ED);
        }

        if (AchieveBtn != null)
        {
            // The button shows only when the ACHIEVE_USE flag is on and the login platform is
            // Android. Its click handler is added only in that case.
            AchieveBtn.cachedGameObject.SetActive((declare.ACHIEVE_USE == true && SingleInstance<GameManager>.Instance.LoginType == GameManager.ENUM_LOGIN_PLATFORM.ANDROID) );

            if (AchieveBtn.cachedGameObject.activeSelf == true)
            {
                EventDelegate ED = new EventDelegate();
                ED.Set(this, "onClickAchieve");
                AchieveBtn.onClick.Add(ED);
            }
        }

    }

    protected override void onStart()
	{
		base.onStart();

		if(LeftBtns != null && LeftBtns.Length > 0)
        {
            LeftBtns[(int)LEFT_BTN_TYPE.FACEBOOK].normalSprite = "fb_icon";
            LeftBtns[(int)LEFT_BTN_TYPE.FACEBOOK].BtnSprite.spriteName = LeftBtns[(int)LEFT_BTN_TYPE.FACEBOOK].normalSprite;
        }


		// Three portraits per page means a team shows at most three creatures. updatePopup and
		// onClickPage hide any slot past the team's size.
		GameObject SpinePrefab = Resources.Load( "Prefabs/UI/Common/CreatureSpineInfo") as GameObject;

		for(int i = 0; i < 3; i++ )
		{
			// 크리쳐 스파인..
			CreatureSpineInfo CreatureSpineObj = NGUITools.AddChild( OneSpineGrid.cachedGameObject, SpinePrefab).GetComponent<CreatureSpineInfo>();
			OneSpineList.Add( CreatureSpineObj );

			CreatureSpineObj = NGUITools.AddChild( TwoSpineGrid.cachedGameObject, SpinePrefab).GetComponent<CreatureSpineInfo>();
			TwoSpineList.Add( CreatureSpineObj );
		}

        // This must run after the loop above, because updatePopup fills FocusSpineList, which it
        // first points at the One list.
        updatePopup();

		switch(Type)
		{
            case ENUM_LOBBY_CREATURE_TYPE.USER:
			{
				// NaviVar 지정..

                GlobalNavigation.AddParent( NaviParent, GlobalNavigation.ENUM_NAVI_TYPE.PROFILE , true , new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH , Item.ENUM_ITEM_BUY_TYPE.MEDAL , Item.ENUM_ITEM_BUY_TYPE.STAMINA });
                SocketIO.ChatManager.Instance.ReadyChatNoti( cachedGameObject, new Vector3( 0f, 250f, 0f ) );

                if( WorldMapBtn != null )
                {
                    WorldMapBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_1"));
                    WorldMapBtn.PushEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_2"));
                }

                if( BattleBtn != null )
                {
                    BattleBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_1"));
                    BattleBtn.PushEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_2"));
                }

                if( UserBattleBtn != null )
                {
                    UserBattleBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_1"));
                    UserBattleBtn.PushEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_2"));
                }

                if( LeftMenuBtn != null )
                {
                    LeftMenuBtn.IsPlayButtonEffect = false;
                }

                // 영웅 뽑기 열리는 시점에 바뀌도록...
                int HeroId = 0;
                // The hero id is 3 until stage 2 is in StageData, then 5 until stage 3 is there,
                // and otherwise 0.
                if( MonoSingleInstance<AccountManager>.Instance.Player.StageData.ContainsKey( 2 ) == false )
                    HeroId = 3;
                else if( MonoSingleInstance<AccountManager>.Instance.Player.StageData.ContainsKey( 3 ) == false )
                    HeroId = 5;

                break;
            }
			case ENUM_LOBBY_CREATURE_TYPE.FRIEND:
			{
				GlobalNavigation.AddParent( NaviParent, GlobalNavigation.ENUM_NAVI_TYPE.FRIENDPROFILE, true , new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH , Item.ENUM_ITEM_BUY_TYPE.MEDAL , Item.ENUM_ITEM_BUY_TYPE.STAMINA });
				break;
			}
		}

        // This timer repeats with 86400 as its interval. It asks for the detailed user status by
        // sending is_detail=1.
        MonoSingleInstance<TimerManager>.Instance.PushTimerData("DAILY_TIMER", new TimerManager.TimerData(0, TimerManager.TimerData.ENUM_TIMER_TYPE.REPEAT, delegate
        {
            Dictionary<string, string> dicParams = new Dictionary<string, string>();
            dicParams.Add("is_detail", "1");
            SingleInstance<NetworkManager>.Instance.requestGameApi("game_user/user_status.php", dicParams, null, false, Popup_Loading.LoadingType.Background);
        }
        , 86400) );

        // The same status request is sent without parameters. The callback returns early while the
        // battle scene has focus, so no request is made during a battle.
        MonoSingleInstance<TimerManager>.Instance.PushTimerData("REPEAT_TIMER", new TimerManager.TimerData(0, TimerManager.TimerData.ENUM_TIMER_TYPE.REPEAT, delegate 
        {
            if (Scene.FocusSceneName == Scene.BattleSceneName)
                return;

            // 2분마다 사용자 상태 갱신
            SingleInstance<NetworkManager>.Instance.requestGameApi("game_user/user_status.php",
                                                                  null,
                                                                  null,
                                                                  false,
                                                                  Popup_Loading.LoadingType.Background
                                                                  );
        }
        , 120));
	}

	protected override void onEnter()
	{
		base.onEnter();

        // The chat connection is started only if the socket reports it is not connected. This
        // avoids opening a second connection on each entry.
        if(SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsConnected == false)
            SocketIO.ChatManager.Instance.Connect();

        // The coroutine runs in a loop with no end. It lives for as long as this component keeps
        // running coroutines.
        this.StartCoroutine(AlphaRoutine());

        MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty);
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.LobbyStart);

        // This starts the popup chain: banner, then attendance, then cleared quests, then
        // StartLobbyEvent.
        ShowBanner();

        ShowGuildDoor();
    }

    /// <summary>
    /// The player's level against GuildUseLimitLevel picks the on or off art for both door
    /// variants. Both spriteName and normalSprite are set, so the door looks the same now and after
    /// the button returns to its normal state.
    /// </summary>
    private void ShowGuildDoor()
    {
        if (MonoSingleInstance<AccountManager>.Instance.Player.Level.Value >= Guild.GuildUseLimitLevel)
        {
            if (LobbyDoorButton != null)
            {
                LobbyDoorButton.BtnSprite.spriteName = "btn_guild_on_day";
                LobbyDoorButton.normalSprite = "btn_guild_on_day";
            }

            if (LobbyDoorNightButton != null)
            {
                LobbyDoorNightButton.BtnSprite.spriteName = "btn_guild_on_night";
                LobbyDoorNightButton.normalSprite = "btn_guild_on_night";
            }
        }
        else
        {
            if (LobbyDoorButton != null)
            {
                LobbyDoorButton.BtnSprite.spriteName = "btn_guild_off_day";
                LobbyDoorButton.normalSprite = "btn_guild_off_day";
            }

            if (LobbyDoorNightButton != null)
            {
                LobbyDoorNightButton.BtnSprite.spriteName = "btn_guild_off_night";
                LobbyDoorNightButton.normalSprite = "btn_guild_off_night";
            }
        }
    }

    private void ShowBanner()
    {
        // Lobby event views are held back until the chain ends in StartLobbyEvent. While the
        // scenario tutorial is on, nothing here releases them.
        MonoSingleInstance<UserEventManager>.Instance.IsPreventView = true;

		if( SingleInstance<GameManager>.Instance.IsScenarioTutorialOn == false )
		{
			// AccountManager.ShowBanner takes SetAttendEvent as its follow-up. When it returns
			// false, the next step is called directly so the chain keeps going.
			if( MonoSingleInstance<AccountManager>.Instance.ShowBanner( Banner.ENUM_VIEW_TYPE.LOBBY, SetAttendEvent ) == false)
			{
                SetAttendEvent();
            }
        }
    }

	private void SetAttendEvent()
	{
		if( SingleInstance<GameManager>.Instance.IsScenarioTutorialOn == false )
		{
			if( MonoSingleInstance<AccountManager>.Instance.Player.IsFirstLogin == true )
			{

			}

			// The attendance popup is shown only once: the player must have attended and not yet
			// seen it. Otherwise the flow goes on to the cleared-quest list.
			if( MonoSingleInstance<AccountManager>.Instance.Player.IsAttend == true && MonoSingleInstance<AccountManager>.Instance.Player.IsViewAttend == false )
			{
				Popup_AttendReward Popup_Attend = PopupInstance<Popup_AttendReward>.Show();

                Popup_Attend.setAttend( true );

                // When the popup's animation ends it calls this method again. The chain moves to
                // the quest step only once IsAttend is false or IsViewAttend is true.
                Popup_Attend.AnimationCallback = SetAttendEvent;
            }
			else if( MonoSingleInstance<AccountManager>.Instance.CallClearQuestList( StartLobbyEvent ) == false )
			{
				StartLobbyEvent();
			}
		}
    }

	private void StartLobbyEvent()
	{
		MonoSingleInstance<UserEventManager>.Instance.IsPreventView = false;
    }
	
    private void onClickGuild( UIButton target )
    {
        if ( MonoSingleInstance<AccountManager>.Instance.Player.Level.Value >= Guild.GuildUseLimitLevel )
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            // The guild lobby request sends an empty parameter set. Its reply goes to
            // responseGuildInfo, with the Basic loading indicator shown meanwhile.
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_lobby.php" ,
                                                               param,
                                                               responseGuildInfo, Popup_Loading.LoadingType.Basic);
        }
        else
        {
            Popup_Message Popup = PopupInstance<Popup_Message>.Show();
            // The localized message is formatted with the level limit as its argument.
            Popup.setMessage( CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildAbleMinLevel"), Guild.GuildUseLimitLevel ).ToString() );
        }
        
    }
    
    private void responseGuildInfo( SimpleJSON.JSONNode data )
    {
        // Popup_Prevent stays up while the reply is processed. The scene name is read first so the
        // same popup can be hidden by that name even if the scene changes below.
        Popup_Prevent Popup = PopupInstance<Popup_Prevent>.Show();

        string ScenName = Scene.FocusSceneName;

        // When ResponseGuildJson returns false, no guild data is stored and no scene or popup
        // opens. Only the prevent popup is hidden.
        if ( SingleInstance<GuildManager>.Instance.ResponseGuildJson( data ) == true)
        {
            MonoSingleInstance<AccountManager>.Instance.Player.GuildData.setGuildTopUser(data["guild_top"]);

            SingleInstance<GuildManager>.Instance.SetGuildLobbyMasterUser( data );
            SingleInstance<GuildManager>.Instance.CheckGuildJson( data );

            // A player already in a guild goes to the guild lobby scene. Anyone else sees the
            // guild-ready popup.
            if (MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData.IsJoinGuild == true)
            {
                Scene.ShowScene("GuildLobbyScene", true, false);
            }
            else
            {
                PopupInstance<Popup_GuildReady>.Show();
            }
        }

        PopupInstance<Popup_Prevent>.Hide( ScenName );
    }

    // 좌 우 스쿼드 슬라이드로 이동
    private void onClickPage( UIButton button )
	{
        // Both pages are turned on first so the incoming one is visible while it slides. The early
        // returns below also leave both pages on.
        OneSpineObj.cachedGameObject.SetActive(true);
        TwoSpineObj.cachedGameObject.SetActive(true);

        // Back
        if (LeftPageBtn == button)
		{
			// Back steps down from PVE_3 to PVE_2 to PVE_1 and stops at PVE_1. UpdatePageBtn hides
			// the left button there.
			ENUM_TEAM_TYPE TeamType = MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType;
			switch(TeamType)
			{
                case ENUM_TEAM_TYPE.PVE_1:
				{
					return;
				}
                case ENUM_TEAM_TYPE.PVE_2:
				{
					TeamType = ENUM_TEAM_TYPE.PVE_1;
					break;
				}
                case ENUM_TEAM_TYPE.PVE_3:
				{
					TeamType = ENUM_TEAM_TYPE.PVE_2;
					break;
				}
			}
			// The new team type is stored before the refill below. This matters because
			// SelectCreatureList reads it.
			MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = TeamType;
			
			// Going back, the incoming page jumps to minus the screen width and slides to 0, while
			// the outgoing page slides out to plus the screen width. For example, with a width of
			// 1280 the pages move from -1280 to 0 and from 0 to 1280.
			if( FocusSpineGrid == OneSpineGrid )
			{
				// To
				TwoSpineObj.cachedTransform.localPosition = new Vector3( -PopupManager.Instance.DefineMaxScreenWidth, TwoSpineObj.cachedTransform.localPosition.y, 0.0f);

				Hashtable ht = new Hashtable();
				ht.Add("islocal" , true);
				ht.Add("time" , 0.5f );
				ht.Add("easetype" , iTween.EaseType.easeOutQuart);
				ht.Add("position" , new Vector3( PopupManager.Instance.DefineMaxScreenWidth,  OneSpineObj.cachedTransform.localPosition.y, 0));
				// Only the outgoing tween has a completion callback. After 0.5 s,
				// onFinishMoveEvent deactivates that page, refreshes the page buttons and hides
				// the prevent popup.
				ht.Add("oncompletetarget" ,cachedGameObject);
				ht.Add("oncomplete" ,"onFinishMoveEvent");
				ht.Add("oncompleteparams", OneSpineObj.cachedGameObject );
				iTween.MoveTo(OneSpineObj.cachedGameObject , ht );

				ht = new Hashtable();
				ht.Add("islocal" , true);
				ht.Add("time" , 0.5f );
				ht.Add("easetype" , iTween.EaseType.easeOutQuart);
				ht.Add("position" , new Vector3( 0, TwoSpineObj.cachedTransform.localPosition.y, 0));
				iTween.MoveTo(TwoSpineObj.cachedGameObject , ht );

				FocusSpineGrid = TwoSpineGrid;
				FocusSpineList = TwoSpineList;
				FocusNullBtn = TwoSpineNullBtn;
			}
			else
			{
				// To
				OneSpineObj.cachedTransform.localPosition = new Vector3( -PopupManager.Instance.DefineMaxScreenWidth, OneSpineObj.cachedTransform.localPosition.y, 0.0f);

				Hashtable ht = new Hashtable();
				ht.Add("islocal" , true);
				ht.Add("time" , 0.5f );
				ht.Add("easetype" , iTween.EaseType.easeOutQuart);
				ht.Add("position" , new Vector3( PopupManager.Instance.DefineMaxScreenWidth, TwoSpineObj.cachedTransform.localPosition.y , 0));
				ht.Add("oncompletetarget" ,cachedGameObject);
				ht.Add("oncomplete" ,"onFinishMoveEvent");
				ht.Add("oncompleteparams", TwoSpineObj.cachedGameObject );
				iTween.MoveTo(TwoSpineObj.cachedGameObject , ht );

				ht = new Hashtable();
				ht.Add("islocal" , true);
				ht.Add("time" , 0.5f );
				ht.Add("easetype" , iTween.EaseType.easeOutQuart);
				ht.Add("position" , new Vector3( 0, OneSpineObj.cachedTransform.localPosition.y , 0));
				iTween.MoveTo(OneSpineObj.cachedGameObject , ht );

				FocusSpineGrid = OneSpineGrid;
				FocusSpineList = OneSpineList;
				FocusNullBtn = OneSpineNullBtn;
			}
		}
		else
		{
			// Next steps up from PVE_1 to PVE_2 to PVE_3 and stops at PVE_3. The slide mirrors the
			// back case: the incoming page starts at plus the width and the outgoing page leaves
			// toward minus the width.
			ENUM_TEAM_TYPE TeamType = MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType;
			switch(TeamType)
			{
				case ENUM_TEAM_TYPE.PVE_1:
				{
					TeamType = ENUM_TEAM_TYPE.PVE_2;
					break;
				}
				case ENUM_TEAM_TYPE.PVE_2:
				{
					TeamType = ENUM_TEAM_TYPE.PVE_3;
					break;
				}
				case ENUM_TEAM_TYPE.PVE_3:
				{
					return;
				}
			}
			MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = TeamType;

			if( FocusSpineGrid == OneSpineGrid )
			{
				// To
				TwoSpineObj.cachedTransform.localPosition = new Vector3( PopupManager.Instance.DefineMaxScreenWidth, TwoSpineObj.cachedTransform.localPosition.y, 0.0f);

				Hashtable ht = new Hashtable();
				ht.Add("islocal" , true);
				ht.Add("time" , 0.5f );
				ht.Add("easetype" , iTween.EaseType.easeOutQuart);
				ht.Add("position" , new Vector3( -PopupManager.Instance.DefineMaxScreenWidth,  OneSpineObj.cachedTransform.localPosition.y, 0));
				ht.Add("oncompletetarget" ,cachedGameObject);
				ht.Add("oncomplete" ,"onFinishMoveEvent");
				ht.Add("oncompleteparams", OneSpineObj.cachedGameObject );
				iTween.MoveTo(OneSpineObj.cachedGameObject , ht );

				ht = new Hashtable();
				ht.Add("islocal" , true);
				ht.Add("time" , 0.5f );
				ht.Add("easetype" , iTween.EaseType.easeOutQuart);
				ht.Add("position" , new Vector3( 0, TwoSpineObj.cachedTransform.localPosition.y, 0));
				iTween.MoveTo(TwoSpineObj.cachedGameObject , ht );

				FocusSpineGrid = TwoSpineGrid;
				FocusSpineList = TwoSpineList;
				FocusNullBtn = TwoSpineNullBtn;
			}
			else
			{
				// To
				OneSpineObj.cachedTransform.localPosition = new Vector3( PopupManager.Instance.DefineMaxScreenWidth, OneSpineObj.cachedTransform.localPosition.y, 0.0f);

				Hashtable ht = new Hashtable();
				ht.Add("islocal" , true);
				ht.Add("time" , 0.5f );
				ht.Add("easetype" , iTween.EaseType.easeOutQuart);
				ht.Add("position" , new Vector3( -PopupManager.Instance.DefineMaxScreenWidth, TwoSpineObj.cachedTransform.localPosition.y , 0));
				ht.Add("oncompletetarget" ,cachedGameObject);
				ht.Add("oncomplete" ,"onFinishMoveEvent");
				ht.Add("oncompleteparams", TwoSpineObj.cachedGameObject );
				iTween.MoveTo(TwoSpineObj.cachedGameObject , ht );

				ht = new Hashtable();
				ht.Add("islocal" , true);
				ht.Add("time" , 0.5f );
				ht.Add("easetype" , iTween.EaseType.easeOutQuart);
				ht.Add("position" , new Vector3( 0, OneSpineObj.cachedTransform.localPosition.y , 0));
				iTween.MoveTo(OneSpineObj.cachedGameObject , ht );

				FocusSpineGrid = OneSpineGrid;
				FocusSpineList = OneSpineList;
				FocusNullBtn = OneSpineNullBtn;
			}
		}

		// The incoming page is filled in the order SelectCreatureList returns. Unlike updatePopup,
		// this path does not sort the team or change which spine assets stay loaded.
		List<Ability> Team = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType);
		for(int i = 0; i < FocusSpineList.Count; i++ )
		{
			if( Team.Count > i )
			{
                FocusSpineList[i].cachedGameObject.SetActive(true);
                FocusSpineList[i].UserCreature = Team[i];
                FocusSpineList[i].CreatureView = CreatureSpineInfo.ENUM_CREATURE_VIEW.RIGHT;
				FocusSpineList[i].setCreatureWin();
			}
			else
			{
				FocusSpineList[i].cachedGameObject.SetActive(false);
			}
		}

        // The empty-team button, which opens the squad popup, shows only when the team has no
        // creatures.
        FocusNullBtn.cachedGameObject.SetActive(Team.Count == 0);

		FocusSpineGrid.Reposition();

        // This blocks input during the slide. onFinishMoveEvent hides it when the outgoing tween
        // completes.
        PopupInstance<Popup_Prevent>.Show();
		GlobalNavigation.NaviObj.UpdateUserStatus();
	}

	protected override void updatePopup()
	{
		base.updatePopup();

		// Only USER and FRIEND are handled. A FRIEND lobby reads the visited player and takes
		// every creature with a PVE_1 position above zero, whatever team that player has selected.
		List<Ability> Team = null;
		ENUM_TEAM_TYPE SetTeamType = ENUM_TEAM_TYPE.PVE_1;
		switch(Type)
		{
            case ENUM_LOBBY_CREATURE_TYPE.USER:
			{
				SetTeamType = MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType;
				Team = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList( MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType );
                
            	GiantMiniSpine.UserGiant = MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant;
				break;
			}
            case ENUM_LOBBY_CREATURE_TYPE.FRIEND:
			{
				SetTeamType = MonoSingleInstance<AccountManager>.Instance.VisitPlayer.SelectPveTeamType;
				Team = MonoSingleInstance<AccountManager>.Instance.VisitPlayer.Bag.CreatureList.FindAll( character => character.CharPos.PVE_1_Pos > 0);
            	GiantMiniSpine.UserGiant = MonoSingleInstance<AccountManager>.Instance.VisitPlayer.SelectedGiant;
				break;
			}
		}
		// Creatures are ordered by their team position in the local player's selected team type.
		// This sort runs for a FRIEND lobby too.
		Team.Sort( (x, y) =>{ return x.getCreatureTeamPos( MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType ).CompareTo(y.getCreatureTeamPos( MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType )); } );

		// On the first call the One page becomes the page in focus. This matches onInit, which
		// left the Two page off screen.
		if( FocusSpineList == null )
		{
			FocusSpineList = OneSpineList;
			FocusSpineGrid = OneSpineGrid;
			FocusNullBtn = OneSpineNullBtn;
		}

		for(int i = 0; i < FocusSpineList.Count; i++ )
		{
			if( Team.Count > i )
			{
				bool IsImageChange = false;
                // For USER only, a slot whose creature changes releases the old creature's spine
                // asset from permanent loading. Once the new creature is assigned, its asset is
                // marked permanent. A slot whose creature stays the same is not touched.
                if ( Type == ENUM_LOBBY_CREATURE_TYPE.USER && FocusSpineList[i].UserCreature != Team[i])
				{
					IsImageChange = true;
					// 퍼머넌트로 올린 에셋 해제 시키기.
					if( FocusSpineList[i].UserCreature != null )
					{
						string Path = SingleInstance<SpineManager>.Instance.getSpinePath(FocusSpineList[i].UserCreature);
						
						SingleInstance<SpineManager>.Instance.UpdateSpinePermanent(Path, false);
					}
				}

                FocusSpineList[i].cachedGameObject.SetActive(true);
                FocusSpineList[i].UserCreature = Team[i];
                FocusSpineList[i].CreatureView = CreatureSpineInfo.ENUM_CREATURE_VIEW.RIGHT;
				FocusSpineList[i].setCreatureWin();

				if( IsImageChange && Team[i] != null )
				{
					string Path = SingleInstance<SpineManager>.Instance.getSpinePath(Team[i]);

					SingleInstance<SpineManager>.Instance.UpdateSpinePermanent(Path, true);
                }
			}
			else
			{
				FocusSpineList[i].cachedGameObject.SetActive(false);
			}
		}

		// The page buttons are refreshed before the empty button and the grid layout. For FRIEND
		// this does nothing.
		UpdatePageBtn();

        FocusNullBtn.cachedGameObject.SetActive(Team.Count == 0);

        FocusSpineGrid.Reposition();
	}

	public void onClickLeftMenu()
	{
		Vector3 pos = LeftMenuTween.cachedTransform.localPosition;

		// An x of -831 or less counts as closed and opens toward -571. Any other x counts as open,
		// including one midway through a tween, and the drawer closes toward -831. Each tween
		// starts from the current position and lasts 0.3 s.
		if( pos.x <= -831)
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown" , "Open" );

			LeftMenuTween.ResetToBeginning();
			LeftMenuTween.from = pos;
			LeftMenuTween.to = new Vector3(-571, pos.y, pos.z );
			LeftMenuTween.duration = 0.3f;
			LeftMenuTween.Play();
		}
		else
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown" , "Close" );

			LeftMenuTween.ResetToBeginning();
			LeftMenuTween.from = pos;
			LeftMenuTween.to = new Vector3(-831, pos.y, pos.z );
			LeftMenuTween.duration = 0.3f;
			LeftMenuTween.Play();
		}
	}

	/// <summary>
	/// iTween calls this by name with the page that slid out. Hiding Popup_Prevent here ends the
	/// input block that onClickPage started.
	/// </summary>
	private void onFinishMoveEvent(GameObject GridObj)
	{
        GridObj.SetActive(false);
		
		UpdatePageBtn();

        PopupInstance<Popup_Prevent>.Hide();
	}

	/// <summary>
	/// PVE_1 hides the left button and PVE_3 hides the right one, so a page can never step past
	/// either end.
	/// </summary>
	private void UpdatePageBtn()
	{
		// Back , Next 활성화 유뮤
		if(Type == ENUM_LOBBY_CREATURE_TYPE.USER)
		{
			switch(MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType)
			{
				case ENUM_TEAM_TYPE.PVE_1:
				{
					RightPageBtn.cachedGameObject.SetActive(true);
					LeftPageBtn.cachedGameObject.SetActive(false);
					break;
				}
				case ENUM_TEAM_TYPE.PVE_2:
				{
					LeftPageBtn.cachedGameObject.SetActive(true);
					RightPageBtn.cachedGameObject.SetActive(true);
					break;
				}
				case ENUM_TEAM_TYPE.PVE_3:
				{
					LeftPageBtn.cachedGameObject.SetActive(true);
					RightPageBtn.cachedGameObject.SetActive(false);
					break;
				}
			}
		}
	}

	private void onClickSquad()
	{
		PopupInstance<Popup_Squad>.Show();
    }

	/// <summary>WorldMapBtn (연결은 프리팹): 월드맵으로</summary>
	public void onClickWorldMap()
	{
		Scene.ShowScene("WorldMapScene", true);
	}

	/// <summary>BattleBtn (연결은 프리팹): 전투 모드 (자이언트 전투, 관문 방어)</summary>
	public void onClickBattleMode()
	{
		PopupInstance<Popup_BattleMode>.Show();
	}

	/// <summary>LeftBtns[SHOP] (연결은 프리팹): 상점 (상점, 크리처 소환, 장비 소환)</summary>
	public void onClickShop()
	{
		PopupInstance<Popup_ShopMode>.Show();
	}

	/// <summary>UserBattleBtn (연결은 프리팹): 유저 전투 모드 (아레나, 로열 럼블)</summary>
	public void onClickUserBattle()
	{
		PopupInstance<Popup_UserBattleMode>.Show();
	}

	/// <summary>The beyond button that BeyondNewIcon marks (wired in the prefab): creature beyond</summary>
	public void onClickBeyond()
	{
		PopupInstance<Popup_Beyond>.Show();
	}

	/// <summary>
	/// Every 5 seconds the loop rechecks the Halloween entries, starts the matching background
	/// music and sets the night overlay's alpha.
	/// </summary>
	private IEnumerator AlphaRoutine()
	{
        // 할로윈 이벤트 번들경로
        string HalloweenBundlePath = "Sound_BackGround_Halloween";
        string HalloweenBgName = "Halloween_Lobby_BGM";
        string LobbyBgName = "Sound/Lobby/MainBg";

		while(true)
		{			
            // 할로윈 이벤트 체크
            bool IsHalloween = false;
            for( int i = 0; i < HollowWeenList.Length; ++i )
            {
                if ( HollowWeenList[i].IsActive == true )
                {
                    IsHalloween = true;
                    HollowWeenList[i].cachedGameObject.SetActive(true);
                }
                else
                    HollowWeenList[i].cachedGameObject.SetActive(false);
            }


            // In Halloween mode the night overlay is fully opaque and the Halloween music plays
            // from its bundle, whatever the clock says.
            if( IsHalloween == true )
            {
                LobbyNightBg.cachedGameObject.SetActive(true);
                LobbyNightBg.alpha = 1.0f;

                SingleInstance<SoundManager>.Instance.playBackGround( HalloweenBundlePath, HalloweenBgName, true, true );
            }
            else
            {
                // 배경음 사운드
                AudioClip bg = Resources.Load(LobbyBgName, typeof(AudioClip)) as AudioClip;
                // Outside Halloween the lobby music is loaded from Resources. Both the music and
                // the overlay are set again on every 5-second cycle.
                SingleInstance<SoundManager>.Instance.playBackGround(bg, true, true, LobbyBgName);

                // Hour and TimeOfDay come from the device's local clock.
                DateTime Now = DateTime.Now.ToLocalTime();
                if ((Now.Hour >= 5 && Now.Hour < 8))
                {
                    LobbyNightBg.cachedGameObject.SetActive(true);
                    // From 05:00 to 08:00 the overlay fades from 1 to 0 over 10800 seconds counted
                    // from 18000. For example, at 06:30 the time of day is 23400, so 1 - (23400 -
                    // 18000) / 10800 = 0.5.
                    LobbyNightBg.alpha = 1.0f - (float)((Now.TimeOfDay.TotalSeconds - 18000) / (10800));
                }
                else if ((Now.Hour >= 17 && Now.Hour < 19))
                {
                    LobbyNightBg.cachedGameObject.SetActive(true);
                    // From 17:00 to 19:00 the overlay fades in from 0 to 1 over 7200 seconds
                    // counted from 61200. For example, at 18:00 the result is (64800 - 61200) /
                    // 7200 = 0.5. From 19:00 to 05:00 the overlay is fully opaque, and in daytime
                    // it is turned off.
                    LobbyNightBg.alpha = (float)((Now.TimeOfDay.TotalSeconds - 61200) / (7200));
                }
                else if ((Now.Hour >= 19 && Now.Hour <= 24) || (Now.Hour >= 0 && Now.Hour < 5))
                {
                    LobbyNightBg.cachedGameObject.SetActive(true);
                    LobbyNightBg.alpha = 1.0f;
                }
                else
                {
                    LobbyNightBg.cachedGameObject.SetActive(false);
                }
            }

            yield return new WaitForSeconds(5);
        }
	}

    private void onClickAchieve()
    {

    }

    // CouponBtnObj: the coupon input
    private void onClickCoupon()
    {
        PopupInstance<Popup_Coupon>.Show();
    }
}
