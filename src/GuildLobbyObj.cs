/*
 * Runs the guild lobby screen. On init it registers itself with GuildManager, sets which left-menu
 * and page buttons are visible, and wires clicks that open guild popups. On start it adds the
 * currency navigation bar and schedules two repeating user-status requests. It builds five
 * creature slots with InitUiDatas, then fills them from the player's guild top-user list with
 * SetUpdateInfo, and guild info responses call SetUpdateInfo again. Paging slides the background
 * panel one screen width with iTween and blocks input until OnFinishMoveEvent switches Type to
 * NextType and refreshes the page buttons and blurred background.
 */
using System.Collections;
using System.Collections.Generic;
using static CommonNew;
using UnityEngine;using SimpleJSON;

public class GuildLobbyObj : SceneObj 
{
	/// <summary>
	/// Maps slot index 0–4 to the CharNo last assigned to it. SetUpdateInfo reassigns UserCreature
	/// only when the CharNo for a slot changes, so refreshes that bring back the same creature
	/// leave that slot as it is.
	/// </summary>
	private Dictionary<int, int> SaveGuildLobbyCreatureTag = new Dictionary<int, int>();	///< 서버값이 변할때까지만 처리하고 캐싱한다.
	/// <summary>
	/// Current page. onInit sets it to GUILDLOBBY and OnFinishMoveEvent replaces it with NextType.
	/// InitPageButton, InitBlurBg and GetNextPageInfo all branch on it.
	/// </summary>
	private ENUM_GUILDLOBBY_TYPE Type;                                                                                            ///< 화면타입
	private float deltaTime = 0.0f;

	public UIParent NaviParent;
	public UIButton LeftMenuBtn;
	public TweenPosition LeftMenuTween;
	/// <summary>
	/// onInit indexes entries 0 to 7 directly once the array is non-empty, so a non-empty array
	/// needs at least eight buttons.
	/// </summary>
	public UIButton[] LeftBtns;

	public UIButton LobbyBtn;					///< 여황의 방에 들어갈수있는 버튼(화면이동은 안함)
	[SerializeField] private UIButton GuildExChangeButton;                                                                                                                  ///< 길드교환소 버튼
	[SerializeField] private List<UISprite> GuildBgList;                                                                                                                    ///< 길드의 배경들
	[SerializeField] private UIPanel BgPanel;                                                                                                                               ///< 움직이는 배경 패널(좌우 드래그를 통해 움직인다.)
	[SerializeField] private UIButton LeftPageBtn;                                                                                                                          ///< 좌측 (우측 화면보기) 페이지버튼
	[SerializeField] private UIButton RightPageBtn;                                                                                                                         ///< 우측 (좌측 화면보기) 페이지버튼
	/// <summary>
	/// The order of this list defines paging. GetNextPageInfo returns the entries before and after
	/// the one whose Type matches the current page.
	/// </summary>
	[SerializeField] private List<GuildCellBasic> GuildOrderList;                                                                                                          ///< 보는순서 리스트 (GUILDLOBBY , BATTLEMODE)
	[SerializeField] private GameObject GuildCreatureObj;
	[SerializeField] private UIPanel GuildCreaturePanel;
	[SerializeField] private GuildInfoData LobbyGuildData;
	[SerializeField] private UILabel GuilcCloseLabel;

	/// <summary>
	/// Target page while the background is sliding; NONE when no move is pending.
	/// </summary>
	private ENUM_GUILDLOBBY_TYPE NextType = ENUM_GUILDLOBBY_TYPE.NONE;
	/// <summary>
	/// Paired by index with infoIconList. InitUiDatas creates exactly five of each, and
	/// SetUpdateInfo indexes both up to 4 without a bounds check.
	/// </summary>
	private List<CreatureSpineInfo> guildCreatureList = null;                                                   ///< 길드 최상위 유저의 캐릭터들을 리프레시 시켜주는 리스트 
	private List<GuildCreatureIcon> infoIconList = null;

	protected override void onInit()
	{
		base.onInit();
		
		// Lets GuildManager reach this lobby object.
		SingleInstance<GuildManager>.Instance.GuildLobbySceneObj = this;

		//Static Ui Init
		Type = ENUM_GUILDLOBBY_TYPE.GUILDLOBBY;
		NextType = ENUM_GUILDLOBBY_TYPE.NONE;
		InitPageButton();
		InitBlurBg();


        if( null != LeftBtns && LeftBtns.Length > 0 )
        {
            //clanlobby
            LeftBtns[ 0 ].cachedGameObject.SetActive( true );
            LeftBtns[ 1 ].cachedGameObject.SetActive( true );
            LeftBtns[ 2 ].cachedGameObject.SetActive( false );
            LeftBtns[ 3 ].cachedGameObject.SetActive( true );

            //generallobby
            LeftBtns[ 4 ].cachedGameObject.SetActive( true );
            LeftBtns[ 5 ].cachedGameObject.SetActive( true );
            LeftBtns[ 6 ].cachedGameObject.SetActive( false );
            LeftBtns[ 7 ].cachedGameObject.SetActive( true );

            LeftBtns[ 0 ].onClick.Add( new EventDelegate( this, "onClickDonation" ) );
            LeftBtns[ 1 ].onClick.Add( new EventDelegate( this, "onClickGuildShop" ) );
            LeftBtns[ 3 ].onClick.Add( new EventDelegate( this, "onClickSquad" ) );
        }
        LobbyBtn.onClick.Add( new EventDelegate( this, "onClickGuildShow" ) );
        GuildExChangeButton.onClick.Add( new EventDelegate( this, "onClickExChange" ) );




        //On Button
        EventDelegate LeftEvent = new EventDelegate();
		// After Set, parameters mirrors onClickPage's single UIButton argument. Storing the button
		// itself lets one handler tell which side was clicked.
		LeftEvent.Set(this, "onClickPage");
		LeftEvent.parameters[0].value = LeftPageBtn;
		LeftPageBtn.onClick.Add(LeftEvent);

		EventDelegate RightEvent = new EventDelegate();
		RightEvent.Set(this, "onClickPage");
		RightEvent.parameters[0].value = RightPageBtn;
		RightPageBtn.onClick.Add(RightEvent);
	}

	protected override void onStart()
	{
		base.onStart();
		this.updatePopup();
		GlobalNavigation.AddParent(NaviParent, GlobalNavigation.ENUM_NAVI_TYPE.GUILD, true,
			new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.MEDAL, Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN});
		SocketIO.ChatManager.Instance.ReadyChatNoti(cachedGameObject, new Vector3(0f, 250f, 0f));

		if(LeftMenuBtn != null)
		{
			LeftMenuBtn.IsPlayButtonEffect = false;
		}

		// Requests detailed user status every 86400 seconds, that is once a day.
		MonoSingleInstance<TimerManager>.Instance.PushTimerData("DAILY_TIMER", new TimerManager.TimerData(0, TimerManager.TimerData.ENUM_TIMER_TYPE.REPEAT, () =>
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("is_detail", "1");
			SingleInstance<NetworkManager>.Instance.requestGameApi("game_user/user_status.php", parameters, null, false, Popup_Loading.LoadingType.Background);
		}, 86400));

		// Requests plain user status every 120 seconds, but skips the request while the battle
		// scene has focus.
		MonoSingleInstance<TimerManager>.Instance.PushTimerData("REPEAT_TIMER", new TimerManager.TimerData(0, TimerManager.TimerData.ENUM_TIMER_TYPE.REPEAT, () =>
		{
			//배틀씬으로 넘어간 경우, 유저 API를 호출하지 않는다.
			if (Scene.FocusSceneName.CompareTo(Scene.BattleSceneName) == 0)
			{
				return;
			}

			SingleInstance<NetworkManager>.Instance.requestGameApi("game_user/user_status.php", null, null, false, Popup_Loading.LoadingType.Background);
		}, 120));


		// InitUiDatas has to run first, because SetUpdateInfo indexes the slot lists it creates.
		InitUiDatas();
		SetUpdateInfo();

		// The attendance popup appears only when the player has attended and has not yet seen it.
		// FinishAttend then runs from the popup's animation callback; otherwise it runs at once.
		if(MonoSingleInstance<AccountManager>.Instance.Player.IsGuildAttend && !MonoSingleInstance<AccountManager>.Instance.Player.IsViewGuildAttend)
		{
			Popup_GuildAttendReward atendPopup = PopupInstance<Popup_GuildAttendReward>.Show();
			atendPopup.setAttend(true);
			atendPopup.AnimationCallback = FinishAttend;
		}
		else
		{
			FinishAttend();
		}

	}

	/// <summary>
	/// Handles the close-vote agreement popup first, handing it this method and the close label.
	/// Otherwise it shows a one-time class-change message.
	/// </summary>
	void FinishAttend()
	{
		if(SingleInstance<GuildManager>.Instance.IsGuildCloseVote)
		{
			PopupInstance<Popup_GuildCloseAgree>.Show().SetGuildLobbyDatas(GuilcCloseLabel, FinishAttend);
		}
		else
		{
			if (SingleInstance<GuildManager>.Instance.UserGuildClassChange != 0)
			{
				// The string key is built from the change value; for example, a value of 2 gives
				// "GuildClassChange2". Resetting the value to 0 afterwards keeps the message from
				// showing again.
				string StrTemp = SingleInstance<StringManager>.Instance.getString(StrBuilder2.AppendFormat("GuildClassChange{0}", SingleInstance<GuildManager>.Instance.UserGuildClassChange).ToString());
				PopupInstance<Popup_Message>.Show().setPopupConfirm(StrTemp, null, null);
				SingleInstance<GuildManager>.Instance.UserGuildClassChange = 0;
			}
		}

	}

	/// <summary>
	/// Shows the remaining whole days until GuildCloseDate. For example, a close time 3 days and 5
	/// hours ahead shows 3, since TimeSpan.Days truncates. It then waits 600 seconds and restarts
	/// itself by name, so StopCoroutine with the same name can end the chain. An empty date clears
	/// the label.
	/// </summary>
	IEnumerator GuildCloseTimerLabelRator()
	{
		if (!string.IsNullOrEmpty(SingleInstance<GuildManager>.Instance.GuildCloseDate))
		{
			System.DateTime startTime = System.DateTime.Parse(SingleInstance<GuildManager>.Instance.GuildCloseDate);
			System.DateTime endTime = System.DateTime.Now;
			System.TimeSpan timeSpan = startTime - endTime;

			Debug.LogError("GuildManager.Instance.GuildCloseDate = " + SingleInstance<GuildManager>.Instance.GuildCloseDate + ", now = " + System.DateTime.Now);

			GuilcCloseLabel.text = StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildCloseRemainDate"), timeSpan.Days).ToString();

			yield return new WaitForSeconds(600f);

			StartCoroutine("GuildCloseTimerLabelRator");
		}
		else
		{
			GuilcCloseLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Builds five slots. Each slot is a CreatureSpineInfo under GuildCreatureObj plus an order
	/// icon under GuildCreaturePanel, numbered i+1. Each slot has a fixed position and a scale
	/// multiplier: 1.1 for rank 1, then 1.0, 0.9, 0.8 and 0.8. Every slot starts hidden.
	/// </summary>
	private void InitUiDatas()
	{
		infoIconList = new List<GuildCreatureIcon>();
		guildCreatureList = new List<CreatureSpineInfo>();

		GameObject creaturePrefab = Resources.Load("Prefabs/UI/Common/CreatureSpineInfo") as GameObject;
		GameObject guildOrderPrefab = Resources.Load("Prefabs/UI/Scene/GuildLobbyScene/GuildCreatureIcon") as GameObject;

		for (int i = 0; i < 5; i++)
		{
			CreatureSpineInfo tempCreatureObj = null;

			// Each case adds one entry before indexing with [i]. A loop bound above 5 would reach
			// no case and then throw at the SetActive call below.
			switch (i + 1)
			{
				case 1:
					tempCreatureObj = NGUITools.AddChild(GuildCreatureObj, creaturePrefab).GetComponent<CreatureSpineInfo>();
					infoIconList.Add(NGUITools.AddChild(GuildCreaturePanel.cachedGameObject, guildOrderPrefab).GetComponent<GuildCreatureIcon>());
					guildCreatureList.Add(tempCreatureObj);

					infoIconList[i].SetGuildOrder(i + 1);
					guildCreatureList[i].cachedTransform.localPosition = new Vector3(288f, -212f, 0f);
					guildCreatureList[i].cachedTransform.localScale *= 1.1f;
					break;
				case 2:
					tempCreatureObj = NGUITools.AddChild(GuildCreatureObj, creaturePrefab).GetComponent<CreatureSpineInfo>();
					infoIconList.Add(NGUITools.AddChild(GuildCreaturePanel.cachedGameObject, guildOrderPrefab).GetComponent<GuildCreatureIcon>());
					guildCreatureList.Add(tempCreatureObj);

					infoIconList[i].SetGuildOrder(i + 1);
					guildCreatureList[i].cachedTransform.localPosition = new Vector3(-51f, -160f, 0f);
					guildCreatureList[i].cachedTransform.localScale *= 1.0f;
					break;
				case 3:
					tempCreatureObj = NGUITools.AddChild(GuildCreatureObj, creaturePrefab).GetComponent<CreatureSpineInfo>();
					infoIconList.Add(NGUITools.AddChild(GuildCreaturePanel.cachedGameObject, guildOrderPrefab).GetComponent<GuildCreatureIcon>());
					guildCreatureList.Add(tempCreatureObj);

					infoIconList[i].SetGuildOrder(i + 1);
					guildCreatureList[i].cachedTransform.localPosition = new Vector3(-401f, -136f, 0f);
					guildCreatureList[i].cachedTransform.localScale *= 0.9f;
					break;
				case 4:
					tempCreatureObj = NGUITools.AddChild(GuildCreatureObj, creaturePrefab).GetComponent<CreatureSpineInfo>();
					infoIconList.Add(NGUITools.AddChild(GuildCreaturePanel.cachedGameObject, guildOrderPrefab).GetComponent<GuildCreatureIcon>());
					guildCreatureList.Add(tempCreatureObj);

					infoIconList[i].SetGuildOrder(i + 1);
					guildCreatureList[i].cachedTransform.localPosition = new Vector3(-208f, -72f, 0f);
					guildCreatureList[i].cachedTransform.localScale *= 0.8f;
					break;
				case 5:
					tempCreatureObj = NGUITools.AddChild(GuildCreatureObj, creaturePrefab).GetComponent<CreatureSpineInfo>();
					infoIconList.Add(NGUITools.AddChild(GuildCreaturePanel.cachedGameObject, guildOrderPrefab).GetComponent<GuildCreatureIcon>());
					guildCreatureList.Add(tempCreatureObj);

					infoIconList[i].SetGuildOrder(i + 1);
					guildCreatureList[i].cachedTransform.localPosition = new Vector3(111f, -80f, 0f);
					guildCreatureList[i].cachedTransform.localScale *= 0.8f;
					break;
			}


			guildCreatureList[i].cachedGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes the five slots from GuildTopUserList. Ranks beyond the list's count are hidden. It
	/// then rebuilds the guild info panel and restarts or clears the close countdown.
	/// </summary>
	void SetUpdateInfo()
	{
		int resultGuildTopCount = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.GuildTopUserList.Count;
        int defaultGuildCreatureNo = 100000;

        for (int i = 0; i < 5; i++)
		{
			if (i < resultGuildTopCount)
			{
                Ability tempAbility = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.GuildTopUserList[i].UserGuildData.GuildCreature;
                // A user without a guild creature is shown as creature 100000. The check further
                // down recognises that number, hides the info objects for it and raises the bottom
                // object from y -59 to y -35.
                if(null == tempAbility )
                { 
                    tempAbility = new Ability(defaultGuildCreatureNo);
                }

				if (SaveGuildLobbyCreatureTag.ContainsKey(i))
				{
					if (SaveGuildLobbyCreatureTag[i] != tempAbility.mInfo.CharNo)
					{
						guildCreatureList[i].UserCreature = tempAbility;
					}

					SaveGuildLobbyCreatureTag[i] = tempAbility.mInfo.CharNo;
				}
				else
				{
					guildCreatureList[i].UserCreature = tempAbility;
					SaveGuildLobbyCreatureTag.Add(i, tempAbility.mInfo.CharNo);
				}

				guildCreatureList[i].CreatureNameLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.GuildTopUserList[i].NickName;

				guildCreatureList[i].UpdateBottomPosition(false);
				guildCreatureList[i].CreatureLevelLabel.effectStyle = UILabel.Effect.Outline8;
				guildCreatureList[i].CreatureNameLabel.effectStyle = UILabel.Effect.Outline8;
				guildCreatureList[i].CreatureLevelLabel.effectColor = new Color(70f / 255f, 30f / 255f, 30f / 255f, 210f / 255f);
				guildCreatureList[i].CreatureNameLabel.effectColor = new Color(70f / 255f, 30f / 255f, 30f / 255f, 210f / 255f);
				guildCreatureList[i].CreatureLevelLabel.effectDistance = new Vector2(2f, 2f);
				guildCreatureList[i].CreatureNameLabel.effectDistance = new Vector2(2f, 2f);
				guildCreatureList[i].CreatureLevelLabel.effectDistance = new Vector2(2f, 2f);
				guildCreatureList[i].CreatureNameLabel.effectDistance = new Vector2(2f, 2f);
				guildCreatureList[i].CreatureView = CreatureSpineInfo.ENUM_CREATURE_VIEW.RIGHT;
				guildCreatureList[i].cachedGameObject.SetActive(true);

				if (tempAbility.mInfo.CharNo == defaultGuildCreatureNo)
				{
					guildCreatureList[i].CreatureInfosObj.SetActive(false);
					guildCreatureList[i].CreatureBottomObj.transform.localPosition = new Vector3(0f, -35f, 0f);
				}
				else
				{
					guildCreatureList[i].CreatureBottomObj.transform.localPosition = new Vector3(0f, -59f, 0f);
				}



				float scaleOffset = 350f;

				// Draw order falls with rank: 4, 3, 2, then 1 for both rank 4 and rank 5.
				switch (i + 1)
				{
					case 1:
						guildCreatureList[i].CreatureSpine.cachedRenderer.sortingOrder = ( 4 );
						break;
					case 2:
						guildCreatureList[i].CreatureSpine.cachedRenderer.sortingOrder = ( 3 );
						break;
					case 3:
						guildCreatureList[i].CreatureSpine.cachedRenderer.sortingOrder = ( 2 );
						break;
					case 4:
						guildCreatureList[i].CreatureSpine.cachedRenderer.sortingOrder = 1;
						break;
					case 5:
						guildCreatureList[i].CreatureSpine.cachedRenderer.sortingOrder = 1;
						break;
				}

				// Places the order icon above the creature. For example, with a prefab scale of 1
				// and a spine scale of 1, rank 1 (scaled 1.1) gives 350 × 1.1 × 1 = 385 units
				// above the slot.
				scaleOffset = scaleOffset * guildCreatureList[i].cachedTransform.localScale.y * guildCreatureList[i].CreatureSpine.cachedTransform.localScale.y;

				infoIconList[i].cachedTransform.localPosition = guildCreatureList[i].cachedTransform.localPosition + new Vector3(0f, scaleOffset, 0f);
				infoIconList[i].cachedGameObject.SetActive(true);
			}
			else
			{
				guildCreatureList[i].cachedGameObject.SetActive(false);
				infoIconList[i].cachedGameObject.SetActive(false);

			}
		}

		// Works on a copy of the player's guild data. The lobby master comes from GuildManager and
		// falls back to the player when none is set.
		GuildData lobbyGuildData = new GuildData(MonoSingleInstance<AccountManager>.Instance.Player.GuildData);
		lobbyGuildData.GuildMasterUser = ( null == SingleInstance<GuildManager>.Instance.GuildLobbyMasterUser ) ? MonoSingleInstance<AccountManager>.Instance.Player : SingleInstance<GuildManager>.Instance.GuildLobbyMasterUser;
		LobbyGuildData.SetGuildData(lobbyGuildData, GuildInfoData.ENUM_GUILD_SUBTITLE_TYPE.MASTER_NAME, GuildInfoData.ENUM_GUILD_HUMAN_POSITION.LEFT_BOTTOM);


		if (!string.IsNullOrEmpty(SingleInstance<GuildManager>.Instance.GuildCloseDate))
		{
			// Stopping first keeps only one countdown chain running, because each chain restarts
			// itself.
			StopCoroutine("GuildCloseTimerLabelRator");
			StartCoroutine("GuildCloseTimerLabelRator");
		}
		else
		{
			GuilcCloseLabel.text = string.Empty;
		}

	}
	public void SetLobbyDataUpdate()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Sends no parameters; the reply is handled by responseGuildInfo.
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_info.php", parameters, responseGuildInfo, Popup_Loading.LoadingType.Basic);
	}
	public void responseGuildInfo(JSONNode data)
	{
		// Acts only when GuildManager accepts the response. The only error handled is
		// "already_guild_drop", whose confirm action leaves the guild scene; any other error
		// string is ignored. On success the top users and the master are updated before the slots
		// are refreshed.
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(data))
		{
			if (data["error"] != null)
			{
				switch ((string)data["error"])
				{
					case "already_guild_drop":      //차단된 후 여전히 파티 멤버라면 여기로 올것이다.
                        System.Action DropYesEvent = new System.Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
						PopupInstance<Popup_Message>.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), DropYesEvent);
						break;
				}
			}
			else
			{
				MonoSingleInstance<AccountManager>.Instance.Player.GuildData.setGuildTopUser(data["guild_top"]);
				SingleInstance<GuildManager>.Instance.SetGuildLobbyMasterUser(data);
                SetUpdateInfo();
			}
		}
	}


    protected override void onEnter()
    {
        base.onEnter();

		SingleInstance<SoundManager>.Instance.playBackGround("Sound_BackGround_GuildLobby", "Guild_Lobby_BGM");

        StartCoroutine(LobbyDoorEffectRator());
    }

    /// <summary>
    /// Loops the door button's alpha without end: a 0.4-second fade out, a 0.8-second fade in, then
    /// a 0.1-second pause. Easing uses t = sin(progress·π/2), so at half-time t ≈ 0.707 and the
    /// fade-out alpha is about 0.29. The timer is clamped so the last frame lands exactly on the
    /// end value.
    /// </summary>
    IEnumerator LobbyDoorEffectRator()
    {
        while (true)
        {
            LobbyBtn.BtnSprite.alpha = 1f;

            {
                float timer = 0f;
                float duration = 0.4f;

                while (true)
                {
                    timer += Time.deltaTime;

                    bool isFinish = false; ;
                    if (timer >= duration)
                    {
                        timer = duration;
                        isFinish = true;
                    }

                    float t = timer / duration;
                    t = Mathf.Sin(t * Mathf.PI * 0.5f);
                    LobbyBtn.BtnSprite.alpha = Mathf.Lerp(1f, 0f, t);

                    if (isFinish)
                    {
                        LobbyBtn.BtnSprite.alpha = 0f;
                        break;
                    }

                    yield return null;
                }
            }


            {
                float timer = 0f;
                float duration = 0.8f;

                while (true)
                {
                    timer += Time.deltaTime;

                    bool isFinish = false; ;
                    if (timer >= duration)
                    {
                        timer = duration;
                        isFinish = true;
                    }

                    float t = timer / duration;
                    t = Mathf.Sin(t * Mathf.PI * 0.5f);
                    LobbyBtn.BtnSprite.alpha = Mathf.Lerp(0f, 1f, t);

                    if (isFinish)
                    {
                        LobbyBtn.BtnSprite.alpha = 1f;
                        break;
                    }

                    yield return null;
                }
            }


            yield return new WaitForSeconds(0.1f);
        }
    }

    
    void onClickGuild()
    {
        Scene.ShowScene("GuildLobbyScene", true);
    }


	/// <summary>
	/// 팝업을 갱신해주는 함수
	/// </summary>
	protected override void updatePopup()
	{
		base.updatePopup();
	}



	void onClickSquad()
	{
		PopupInstance<Popup_Squad>.Show();
	}

	void onClickGuildShow()
	{
		PopupInstance<Popup_GuildShow>.Show();
	}

	void onClickDonation()
	{
		PopupInstance<Popup_GuildDonation>.Show();
	}

	void onClickGuildShop()
	{
		PopupInstance<Popup_GuildShop>.Show();
	}

	void onClickExChange()
	{
		PopupInstance<Popup_GuildExChangeShop>.Show();
	}

	/// <summary>
	/// Returns to the previous scene on the scene stack.
	/// </summary>
	public void OnClickToLobby()
	{
		Scene.PopScene();
	}

	/// <summary>
	/// 현재화면 다음 인덱스가져오기.
	/// </summary>
	/// <returns></returns>
	private ENUM_GUILDLOBBY_TYPE GetNextPageInfo(string direct)
	{
		// prevType keeps updating to entry i-1 until the match is found, so it ends as the entry
		// before the match. nextType is set once, to the entry after it. For the list [GUILDLOBBY,
		// BATTLEMODE] with Type GUILDLOBBY, "next" gives BATTLEMODE and "prev" gives NONE. A
		// direction other than "next" or "prev" returns NONE.
		ENUM_GUILDLOBBY_TYPE prevType = ENUM_GUILDLOBBY_TYPE.NONE;
		ENUM_GUILDLOBBY_TYPE nextType = ENUM_GUILDLOBBY_TYPE.NONE;
		ENUM_GUILDLOBBY_TYPE resultType = ENUM_GUILDLOBBY_TYPE.NONE;

		bool isFind = false;
		for (int i = 0; i < GuildOrderList.Count; i++)
		{
			if (false == isFind)
			{
				if ((i - 1) >= 0)
				{
					prevType = GuildOrderList[(i - 1)].Type;
				}
			}

			if (GuildOrderList[i].Type == Type)
			{
				isFind = true;
			}


			if (isFind)
			{
				//다음 배열이 있는 경우
				if (nextType == ENUM_GUILDLOBBY_TYPE.NONE)
				{
					if ((i + 1) < GuildOrderList.Count)
					{
						nextType = GuildOrderList[(i + 1)].Type;
					}
				}
			}
		}

		if (direct.CompareTo("next") == 0)
		{
			resultType = nextType;
		}
		else if (direct.CompareTo("prev") == 0)
		{
			resultType = prevType;
		}

		return resultType;
	}


	void onClickPage(UIButton targetButton)
	{
		//페이지 넘길수 있는지 체크
		NextType = ENUM_GUILDLOBBY_TYPE.NONE;

		// The left button moves the panel right by a full screen width and asks for the previous
		// page. The right button negates the width and asks for the next page.
		int moveX = SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth;

		if (targetButton == LeftPageBtn)
		{
			NextType = GetNextPageInfo("prev");
		}
		else if (targetButton == RightPageBtn)
		{
			moveX *= -1;
			NextType = GetNextPageInfo("next");
		}



		if (NextType != ENUM_GUILDLOBBY_TYPE.NONE)
		{
			ReadyNextPage(NextType);

			// Slides BgPanel in local space over 0.5 seconds with easeInOutCirc and calls
			// OnFinishMoveEvent on this object when done. Popup_Prevent stays up until that
			// callback hides it.
			Hashtable hash = new Hashtable();
			hash.Add("islocal", true);
			hash.Add("time", 0.5f);
			hash.Add("easetype", iTween.EaseType.easeInOutCirc);
			hash.Add("position", new Vector3(BgPanel.cachedTransform.localPosition.x + moveX, BgPanel.cachedTransform.localPosition.y, 0f));
			hash.Add("oncompletetarget", this.cachedGameObject);
			hash.Add("oncomplete", "OnFinishMoveEvent");
			iTween.MoveTo(BgPanel.cachedGameObject, hash);

			PopupInstance<Popup_Prevent>.Show();
		}

		// Stopping by name first keeps two fades from fighting over the buttons' alpha.
		StopCoroutine("PageButtonAlphaEffect");
		StartCoroutine("PageButtonAlphaEffect", false);
	}

	/// <summary>
	/// Fades both page buttons together over 0.2 seconds, linearly: 0 to 1 when isShow is true, and
	/// 1 to 0 otherwise.
	/// </summary>
	IEnumerator PageButtonAlphaEffect(bool isShow)
	{
		float startValue = 0f;
		float endValue = 1f;

		if (isShow == false)
		{
			startValue = 1f;
			endValue = 0f;
		}

		float timer = 0f;
		float duration = 0.2f;
		while (true)
		{
			timer += Time.deltaTime;

			bool isFinish = false; ;
			if (timer > duration)
			{
				timer = duration;
				isFinish = true;
			}

			float t = timer / duration;
			float toValue = Mathf.Lerp(startValue, endValue, t);

			LeftPageBtn.BtnSprite.alpha = toValue;
			RightPageBtn.BtnSprite.alpha = toValue;

			if (isFinish)
			{
				LeftPageBtn.BtnSprite.alpha = endValue;
				RightPageBtn.BtnSprite.alpha = endValue;

				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Pops any background this object pushed earlier, then pushes the blur sprite for the current
	/// Type: guild_bg_02_blur for the lobby and guild_bg_03_blur for battle mode. Any other Type
	/// leaves no background.
	/// </summary>
	void InitBlurBg()
	{
		MonoSingleInstance<UIBgManager>.Instance.PopBg(this);

		if (Type == ENUM_GUILDLOBBY_TYPE.GUILDLOBBY)
		{
			string atlasPath = "UI_GuildLobbyScene_Blur_Atlas";

			MonoSingleInstance<UIBgManager>.Instance.PushBg(this, new UIBgManager.BackGround(MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasPath, atlasPath), "guild_bg_02_blur"));
		}
		else if (Type == ENUM_GUILDLOBBY_TYPE.BATTLEMODE)
		{
			string atlasPath = "UI_GuildLobbyScene_Blur_Atlas";

			MonoSingleInstance<UIBgManager>.Instance.PushBg(this, new UIBgManager.BackGround(MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasPath, atlasPath), "guild_bg_03_blur"));
		}
	}


	void InitPageButton()
	{
		// On the lobby page only the right button is shown; on the battle page only the left one.
		if (Type == ENUM_GUILDLOBBY_TYPE.GUILDLOBBY)
		{
			LeftPageBtn.cachedGameObject.SetActive(false);
			RightPageBtn.cachedGameObject.SetActive(true);
		}
		else if (Type == ENUM_GUILDLOBBY_TYPE.BATTLEMODE)
		{
			LeftPageBtn.cachedGameObject.SetActive(true);
			RightPageBtn.cachedGameObject.SetActive(false);
		}
	}


	void ReadyNextPage(ENUM_GUILDLOBBY_TYPE readyPage)
	{
	}

	/// <summary>
	/// 좌측이나 우측으로 이동이 완료된 후 행동할 아이들이 함수
	/// NextType 으로 화면을 돌리고, UpDate를 시켜준다.
	/// </summary>
	void OnFinishMoveEvent()
	{
		PopupInstance<Popup_Prevent>.Hide();
		Type = NextType;
		NextType = ENUM_GUILDLOBBY_TYPE.NONE;
		InitPageButton();
		InitBlurBg();

		StopCoroutine("PageButtonAlphaEffect");
		StartCoroutine("PageButtonAlphaEffect", true);

		// Guild lobby data is reloaded only when the slide lands back on the lobby page.
		if(Type == ENUM_GUILDLOBBY_TYPE.GUILDLOBBY)
		{
			SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
		}
	}


    /// <summary>
    /// Toggles the side menu based on its current x. At or beyond -831 it opens to -571; otherwise
    /// it closes to -831. Each tween takes 0.3 seconds and starts from the current position, so a
    /// click during a slide turns it back from where it stands.
    /// </summary>
    public void onClickLeftMenu()
    {
        Vector3 PosVec = LeftMenuTween.cachedTransform.localPosition;
        
        if (PosVec.x <= -831f)
        {
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open", false);

            LeftMenuTween.ResetToBeginning();

            LeftMenuTween.from = PosVec;
            LeftMenuTween.to = new Vector3(-571f, PosVec.y, PosVec.z);
            LeftMenuTween.duration = 0.3f;
            LeftMenuTween.Play();
        }
        else
        {
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Close", false);

            LeftMenuTween.ResetToBeginning();

            LeftMenuTween.from = PosVec;
            LeftMenuTween.to = new Vector3(-831f, PosVec.y, PosVec.z);
            LeftMenuTween.duration = 0.3f;
            LeftMenuTween.Play();
        }
    }
}
