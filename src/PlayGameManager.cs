/*
 * Coordinates battle entry and exit, a stack of NGUI popups, and a small list that keeps a saved
 * index. PlayGameManager's entry methods store the mode, data and buffs, destroy the battle
 * managers through ClearBattleData, hand the data to BattleStageManager and then show
 * PlayGameScene through ReplaceSceneControl. Both exit paths go through FinishSceneInfo, which
 * resets the flags, destroys the same managers and restarts the lobby music before the scene stack
 * changes. PopupManager keeps its popups in insertion order, treating the last one as the focused
 * one. It also moves one shared background sprite between popups and derives new depths from the
 * active ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using System;

/// <summary>
/// 게임 설정 , 플레이어 정보 , AssetBundle 체크 등을 총괄하는 매니저 ( 인스턴스화 )
/// 게임 시작 DefineData 정보등을 체크함.
/// </summary>
public class  PlayGameManager : SingleInstance< PlayGameManager >
{
	public string strSceneLoadingName;				// 5. [로비>전투] 배틀 씬 진입전 보여지는 로딩씬 이름

	//----------------------
	// BattleTest 
	//----------------------
	public bool isTestModeOn = false;								// 테스트모드인지
	public bool DebugAttackerAliance = true;						// 피아식별(true : Player) > Default는 Player
	public bool isDebugLogShow = false;								// DropItem관련 로그 보여주기 ( 개발 확인용 )
	public bool isEtcOptionLogShow = true;							// ETC option log {Drop Gold, Hidden Chest , 치유의 물약, 소환의 룬} 보여주기 ( 유저 확인용 )
	public int DebugAttackerNo;										// 각종 테스트시 해당 캐릭터를 시작시 소환 , 단 StageNo도 1이 되어야 함.
	public bool isShowGiantSummonEvent = true;						// 거대몬스터 등장 연출 

	public int[] TestNo;											// Test character No Array
	public int[] TestAiOn;											// Test character AI array
	public int TestLevel;											// Test character Level
	public int TestRarity;											// Test character Rarity
	public int TestUpgrade;											// Test character Upgrade
	public int[] TestMonsterNo;										// Test Monster No Array
	public int[] TestMonsterAiOn;									// Test Monster AI array
	public int TestMonsterLevel;									// Test Monster Level
	public int TestMonsterRarity;									// Test Monster Rarity
	public int TestMonsterUpgrade;									// Test Monster Upgrade

	/// <summary>
	/// Runs initDatas before TestModeSetting, so the test arrays are filled from the BattleTester
	/// instance that exists at the moment this manager is constructed.
	/// </summary>
	public PlayGameManager()
	{
		initDatas();
		TestModeSetting();
	}

	/// <summary>
	/// Fills the player and monster test arrays from BattleTester and sets level 1, upgrade 0 and
	/// rarity 0 for both sides. When a tester array is null or empty, that side falls back to a
	/// fixed three-entry array instead.
	/// </summary>
	private void TestModeSetting()
	{
		TestLevel = 1;
		TestUpgrade = 0;
		TestRarity = 0;

		BattleTester tester = MonoSingleInstance< BattleTester >.Instance;

		int count = 0;
		if( tester.Player_CharacterNumArrays != null )
			count = tester.Player_CharacterNumArrays.Length;

		if( count != 0 )
		{
			TestNo = new int[ count ];
			TestAiOn = new int[ count ];
			for( int i = 0; i < count; i++ )
			{
				TestNo[ i ] = tester.Player_CharacterNumArrays[ i ];
				TestAiOn[ i ] = tester.Player_CharacterNumArrays[ i ];
			}
		}
		else
		{
			TestNo = new int[] { 1001 , 1003 , 1403 };
			TestAiOn = new int[] { 1001 , 0 , 0 };
		}

		TestMonsterLevel = 1;
		TestMonsterUpgrade = 0;
		TestMonsterRarity = 0;

		// Resetting count here means a null enemy array leads to the fallback arrays, instead of
		// reusing the player count from above.
		count = 0;
		if( tester.Enemy_CharacterNumArrays != null )
			count = tester.Enemy_CharacterNumArrays.Length;

		if( count != 0 )
		{
			TestMonsterNo = new int[ count ];
			TestMonsterAiOn = new int[ count ];
			for( int i = 0; i < count; i++ )
			{
				TestMonsterNo[ i ] = tester.Enemy_CharacterNumArrays[ i ];
				TestMonsterAiOn[ i ] = tester.Enemy_CharacterNumArrays[ i ];
			}
		}
		else
		{
			TestMonsterNo = new int[] { 1001 , 1003 , 1403 };
			TestMonsterAiOn = new int[] { 1001 , 0 , 0 };
		}
	}
	
	/// <summary>
	/// Runs at construction and again from FinishSceneInfo on every battle exit. The next battle
	/// therefore starts with gate start number 1, no target stage, no opponent JSON, no repeat data
	/// and cleared carry-over values.
	/// </summary>
	public void initDatas()
	{		
		userFocusItemNo = 0;										// 행동력 단축 , 소환의 룬 숫자 1,5,10
		gateDefenseBattleStartNo = 1;
		TargetStage = null;											// GameManger에서 Network 통해서 다운로드 한뒤에 그 값을 이용해서 변경시킴
		jsonNode = null;											// 아레나 배틀처럼 상대방 유저가 정해진 경우의 VS유저 JSONNODE 값 담음
		StageRepeatData = null;										// 같은 스테이지 최대 갯수
		ClearSaveDataInfo();
	}
	
	/// <summary>
	/// 1차적으로 배틀에 필요한 매니저들 강제로 날려준다.
	/// </summary>
	public void DestroyBattleManagers()
	{		
		SingleInstance<PrefabManager>.Instance.Destroy();				// 프리팹 매니저 초기화 
		SingleInstance<BattleDataManager>.Instance.Destroy();			// 배틀 데이터 매니저 초기화 
		SingleInstance<BattleStageManager>.Instance.Destroy();			// 필드 매니저 초기화 		
		SingleInstance<CreateCharacterManager>.Instance.Destroy();		// 캐릭터생성 매니저 초기화
		SingleInstance<ActiveActionManager>.Instance.Destroy();			// 각종 자동화 기능 매니저 초기화
	}

	/// <summary>
	/// Clears only the two values that can be carried across a battle restart: the soul gauge and
	/// the giant timer.
	/// </summary>
	public void ClearSaveDataInfo()
	{
		saveCharacterSoulGageCount = 0.0f;	//캐릭터 소울 게이지 저장값
		saveGiantTimerInfo = default( SummonGiantTimerInfo );			//대마수 타이머 저장값
	}
	public SummonGiantTimerInfo saveGiantTimerInfo;					// 배틀 다시시작시 대마수 타이머 저장값
	public float saveCharacterSoulGageCount;						// 캐릭터 소울 게이지 저장값
	public SimpleJSON.JSONNode jsonNode;							// 해당 스테이지 배틀이 시작될때 마다 날라오는 Json정보
	public Stage TargetStage;										// 타켓 스테이지 정보
	public StageRepeat StageRepeatData = null;						// 스테이지 반복 정보 ( 같은 스테이지 최대 갯수 )
	/// <summary>
	/// Steps, in order: reset carry-over data by mode, store the arguments, set speed to X1 and
	/// clear isPlayGameOn, then end the creature battle on any scene control. After that come the
	/// optional potion and creature resets, then ClearBattleData, ReadyBattleData and the scene
	/// load.
	/// </summary>
	public void ReadyPlayGame ( BattleStageMode battleMode ,
	                           SimpleJSON.JSONNode data ,
	                           List< Buff > buffList = null ,
	                           bool isInitUsedPotion = true ,			// 사용누적 포션 갯수 초기화 시킬건지 
	                           bool isInitCreatureSaveData = true		// 누적되는 대마수 정보 초기화 시킬건지
	                           )
	{
		switch ( battleMode )
		{
		// In gate defense, carry-over data and the start number are reset only when
		// isInitCreatureSaveData is true. For example, a retry passing false keeps a saved soul
		// gauge of 0.6 for the next run, while every other mode clears it regardless of the flag.
		case BattleStageMode.GATE_DEFENSE:
			if( isInitCreatureSaveData )
			{
				ClearSaveDataInfo();
				// The start number is read from the player's GateNo at the moment the battle is
				// prepared, not when the battle ends.
				gateDefenseBattleStartNo = MonoSingleInstance< AccountManager >
					.Instance.Player.GateNo;
			}
			break;
		default:
			ClearSaveDataInfo();
			break;
		}
		
		this.battleMode = battleMode;
		this.jsonNode = data;
		this.buffList = buffList;
		
		SingleInstance< GameManager >.Instance.BattleSpeed = BattleSpeedKind.X1;
		// Set false here and back to true inside ClearBattleData below, so the flag turns true
		// only after the previous battle managers have been destroyed.
		isPlayGameOn = false;

		// 전투중에 재도전했을 경우 해당 로비씬은 예외적으로 분리해준다
		if( SingleInstance< BattleDataManager >.Instance.getSceneControl() != null )
		{
			SingleInstance< BattleDataManager >.Instance.getSceneControl().setCreatureBattleFinishStatus();			
		}

		//사용누적 포션 갯수 초기화 시킬건지 
		if( isInitUsedPotion )
		{
			// Both counters survive into the next battle when isInitUsedPotion is false, which
			// lets a retry keep counting potions already used.
			useHealPotionCount = 0;
			useRevivePotionCount = 0;
		}

		//누적되는 대마수 정보 초기화 시킬건지
		if( isInitCreatureSaveData )
		{
			saveCharacterSoulGageCount = 0.0f;
			saveGiantTimerInfo = default( SummonGiantTimerInfo );
		}
		
		// Order matters: ClearBattleData calls Destroy on BattleStageManager, so it has to run
		// before ReadyBattleData hands the new data to that manager.
		ClearBattleData();
		SingleInstance< BattleStageManager >.Instance.ReadyBattleData( battleMode , data , buffList );
        // loadPlayGameScene picks the loading index from BattleStageManager.stageMode rather than
        // from the battleMode argument, so it runs after ReadyBattleData.
        loadPlayGameScene();
	}
		

	/// <summary>
	/// Entry path for a battle against a given User. Unlike ReadyPlayGame, it leaves battle speed,
	/// potion counts, carry-over creature data and the scene control's status as they are.
	/// </summary>
	public void ReadyBattleDataForUser( BattleStageMode battleMode,  User TargetUser , List< Buff > buffList = null ) 
	{
		this.battleMode = battleMode;
		targetUser = TargetUser;
		this.buffList = buffList;

		ClearBattleData();

		SingleInstance< BattleStageManager >.Instance.ReadyBattleDataForUser( battleMode , TargetUser , buffList );
		loadPlayGameScene();
	}					

	
	private void ClearBattleData()
	{
		DestroyBattleManagers();			
		isPlayGameOn = true;
	}
	
	private void loadPlayGameScene()
	{
		// Gate defense passes loading index 100; every other mode keeps the default -1.
		switch( SingleInstance< BattleStageManager >.Instance.stageMode )
		{
		case BattleStageMode.GATE_DEFENSE :
			ReplaceSceneControl( "PlayGameScene" , true , 100 );
			break;

		default:
			ReplaceSceneControl( "PlayGameScene" , true );					
			break;
		}
	}

	private void ReplaceSceneControl( string data , bool IsSceneLoding = false , int SceneLoadingIndex = -1 )
	{
		// CompareTo returns 0 only for an exact name match, so the scene stack is cleared on entry
		// from any other scene. Re-entering while PlayGameScene is focused (a restart) keeps the
		// stack, for example.
		bool clearStack = Scene.FocusSceneName.CompareTo( "PlayGameScene" ) != 0;
		Scene.ShowScene( data , clearStack , IsSceneLoding , SceneLoadingIndex );
	}

	//----------------------
	// PLAY GAME EXIT
	//----------------------
	
	// Lobby , Normal Battle Update
	public void SetPlayGameExit( bool moveToLobby = false )
	{
		FinishSceneInfo();

		if( moveToLobby )
		{
			Scene.ClearAllScene( );
			Scene.ShowScene( "LobbyScene" , false , false , -1 );
		}
		else
		{
			Scene.PopScene( );
		}
	}

	// Lobby , Lobby Only
	public void SetPlayGameExitLobby()
	{
		FinishSceneInfo();
		
		Scene.ClearAllScene( );
		Scene.ShowScene( "LobbyScene" , false , false , -1 );
	}


	/// <summary>
	/// Shared teardown for both exit paths; it runs before any scene change so the lobby never sees
	/// battle speed or battle flags.
	/// </summary>
	private void FinishSceneInfo()
	{		
		SingleInstance< GameManager >.Instance.BattleSpeed = BattleSpeedKind.X1;
		isPlayGameOn = false;
		
		// 전투중에 재도전했을 경우 해당 로비씬은 예외적으로 분리해준다
		if( SingleInstance< BattleDataManager >.Instance.getSceneControl() != null )
		{
			SingleInstance< BattleDataManager >.Instance.getSceneControl().setCreatureBattleFinishStatus();			
		}
		
		initDatas();
		DestroyBattleManagers();			
		// Restores normal time flow whatever value the battle left in Time.timeScale.
		Time.timeScale = 1.0f;
		AudioClip bgm = Resources.Load("Sound/Lobby/MainBg", typeof(AudioClip)) as AudioClip;
		// The same resource path used for loading is passed along with the clip to the sound
		// manager.
		SingleInstance< SoundManager >.Instance.playBackGround( bgm , true , true , "Sound/Lobby/MainBg");
	}
	
	// 일반 배틀 LOG
	public void LogDatas( string battleInfo , BattleStageMode stageMode , Stage targetStage , int waveNo)
	{
		if( battleInfo == "TUTORIAL_BATTLE_FINISH" )
		{
			return;
		}
		
		if( targetStage == null )
		{
			return;
		}

		switch( stageMode )
		{
		case BattleStageMode.ADVENTURE :
			switch( battleInfo )
			{
			case "BATTLE_START" : break;
			case "BATTLE_FINISH" : break;
			}	
			break;
		}		
	}

    /// <summary>
    /// Builds six resource names from charNo. Asynchronous mode queues bundle loads; synchronous
    /// mode loads them at once, through SpineManager.SaveSpineData for skeleton data keyed by type
    /// name or through AssetBundleManager. For example, charNo 1001 yields
    /// "Sound_GamePlay_Character_1001" and "IllustBattle_1001_Atlas".
    /// </summary>
    public void setCommonCreaturePreloadBundle(int charNo, int skinNo = 0, int userRarity = 0, bool isAsync = false)
    {
        string pathSpine = SingleInstance<SpineManager>.Instance.getSpinePath(charNo, skinNo, userRarity);
        // The throw skeleton path uses userRarity and a fixed 0 in place of skinNo.
        string throwPathSpine = SingleInstance<SpineManager>.Instance.getThrowSpinePath(charNo, userRarity, 0);
        string soundPath = CommonNew.StrBuilder.AppendFormat("Sound_GamePlay_Character_{0}", charNo).ToString();
        string illustPath = CommonNew.StrBuilder.AppendFormat("IllustBattle_{0}_Atlas", charNo).ToString();
        string creaturePath = CommonNew.StrBuilder.AppendFormat("Creature_Thum_{0}_Atlas", charNo).ToString();
        string minimiPath = CommonNew.StrBuilder.AppendFormat("MinimiThrowEffect_{0}", charNo).ToString();
        
        if (isAsync)
        {
            MonoSingleInstance<AssetBundleManager>.Instance.LoadAsyncBundleObject<SkeletonDataAsset>(pathSpine, true);
            MonoSingleInstance<AssetBundleManager>.Instance.LoadAsyncBundleObject<SkeletonDataAsset>(throwPathSpine, true);
            MonoSingleInstance<AssetBundleManager>.Instance.LoadAsyncBundleObject<AudioClip>(soundPath, true);
            MonoSingleInstance<AssetBundleManager>.Instance.LoadAsyncBundleObject<UIAtlas>(illustPath, true);
            MonoSingleInstance<AssetBundleManager>.Instance.LoadAsyncBundleObject<UIAtlas>(creaturePath, true);
            MonoSingleInstance<AssetBundleManager>.Instance.LoadAsyncBundleObject<SkeletonDataAsset>(minimiPath, true);
        }
        else
        {
            SingleInstance<SpineManager>.Instance.SaveSpineData(pathSpine, "ChaSkeletonData");
            SingleInstance<SpineManager>.Instance.SaveSpineData(throwPathSpine, "EffectSkeletonData");
            MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(soundPath, null, true);
            // Atlas loads pass the path twice, once as the bundle name and once as the object
            // name.
            MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(illustPath, illustPath, true);
            MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(creaturePath, creaturePath, true);
            SingleInstance<SpineManager>.Instance.SaveSpineData(minimiPath, "SkeletonData");
        }
    }

    /// <summary>
    /// Preloads twelve fixed character numbers, synchronously with skin 0 and rarity 0, only while
    /// ScenarioNo is -1 and ScenarioStep is 1.
    /// </summary>
    public void SetPreloadUserResource()
    {
        // 튜토리얼 시작 이전일 경우에 전장 캐릭터에 대해 너무 큰 이미지들 때문에 spineData 만 캐시 시켜놓는다.
        if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == -1
            && MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep == 1)
        {
            setCommonCreaturePreloadBundle(901);        
            setCommonCreaturePreloadBundle(902);        
            setCommonCreaturePreloadBundle(3);           
            setCommonCreaturePreloadBundle(4);           
            setCommonCreaturePreloadBundle(5);           
            setCommonCreaturePreloadBundle(3006);       
            setCommonCreaturePreloadBundle(1001);       
            setCommonCreaturePreloadBundle(1103);       
            setCommonCreaturePreloadBundle(1403);       
            setCommonCreaturePreloadBundle(3003);      
            setCommonCreaturePreloadBundle(2402);       
            setCommonCreaturePreloadBundle(1206);                               
        }
    }
	
	public List< Buff > buffList;	
		
	/// <summary>
	/// True for exactly four modes; any other mode falls through to false.
	/// </summary>
	public bool IsPvpMode( BattleStageMode stageMode )
	{
		bool isPvp = false;
		switch( stageMode )
		{
		case BattleStageMode.ARENA_BATTLE :			
		case BattleStageMode.RUMBLE_BATTLE :	
		case BattleStageMode.GUILD_GREAT_BATTLE:
		case BattleStageMode.TEST_MODE :			
			isPvp = true;
			break;
		}
		
		return isPvp;
	}

	/// <summary>
	/// Only ADVENTURE with a non-null TargetStage can return true, and then Stage.IsChampionLevel
	/// decides from the stage's level.
	/// </summary>
	public bool IsChampionLevel( BattleStageMode stageMode )
	{
		switch( stageMode )
		{
		case BattleStageMode.ADVENTURE :
			if( TargetStage != null )
			{
				return Stage.IsChampionLevel( TargetStage.StageLevel );
			}
			break;
		}

		return false;		
	}


	public int useHealPotionCount;													// 전투에서 회복 포션 누적 사용 숫자
	public int useRevivePotionCount;												// 전투에서 부활 포션 누적 사용 숫자	
	public Ability demoAbility;
	public int userFocusItemNo;
	
	public bool isPlayGameOn;

	/// <summary>
	/// Private copies written by the two entry methods.
	/// </summary>
	BattleStageMode battleMode;
	User targetUser;

	//------------
	// 2016.3.31 GateDefense 싸움 소환 순번
	public int gateDefenseBattleStartNo;
	//------------
}

/// <summary>
/// 팝업창과 관련된 QUEUE를 만들어 통제하는 매니저
/// 하위 스크립트는 PopupScript 를 상속해야함. 
/// </summary>
public class PopupManager : SingleInstance<PopupManager>
{
    private static int PopupDefaultDepth = 1000;
    /// <summary>
    /// UI units per screen pixel: for example, activeHeight 768 over Screen.height 1536 gives 0.5,
    /// and 0.5 is also the value when no root is found.
    /// </summary>
    public float ScreenRatio
    {
        get
        {
            UIRoot root = FindRoot();
            return root != null ? (float)root.activeHeight / (float)Screen.height : 0.5f;
        }
    }

    public int BgDepth
    {
        get
        {
            return -100;
        }
    }

    public int DefineScreenHeight
    {
        get
        {
            return 768;
        }
    }

    public float DefineScreenScale
    {
        get
        {
            return _DefineScreenScale;
        }
    }

    public int DefineScreenWidth
    {
        get 
        {
            return 1152;
        }
    }

    public int DefineMaxScreenWidth
    {
        get
        {
            return 1382;
		}
	}

    public int DefaultDepth
    {
		get
		{
            return PopupDefaultDepth;
		}
	}

    public int PopupCount
    {
		get
		{
            return PopupList.Count;
		}
	}

    /// <summary>
    /// Screen size in UI units: a 2048x1536 screen with ratio 0.5 gives 1024x768.
    /// </summary>
    public Vector2 ScreenSize
    {
		get 
		{
			float screenRatio = ScreenRatio;
            return new Vector2( Screen.width * screenRatio, Screen.height * screenRatio );
		}
	}

    // PopupList
    private List<PopupScript> _PopupList;
    private List<PopupScript> PopupList
    {
		get { return _PopupList; }
	}

    /// <summary>
    /// One above the highest MaxPopupDepth among active popups, never below 1000. For example,
    /// active popups at 1005 and 1012 plus an inactive one at 1100 give 1013, and an empty list
    /// gives 1000.
    /// </summary>
    public int PopupNowDepth
    {
		get
		{
            int depth = PopupDefaultDepth;
            if (PopupList.Count > 0)
			{
                for (int i = 0; i < PopupList.Count; i++)
				{
                    if (PopupList[i].cachedGameObject.activeSelf)
					{
                        depth = Mathf.Max(new int[] { PopupList[i].MaxPopupDepth + 1, depth, PopupDefaultDepth });
					}
				}
			}
			return depth;
		}
	}

    private GameObject _PopupPanel;
    private UISprite _PopupBg;
    private float _DefineScreenScale;
    private float _PopupBgDefaultAlpha;
    public float PopupBgDefaultAlpha
    {
		get
		{
			return _PopupBgDefaultAlpha;
		}
	}

    public int Layer
    {
		get 
		{
			return 11;
		}
	}

    /// <summary>
    /// Scale is 768 / 2 = 384, and the background alpha 180/255 is about 0.706.
    /// </summary>
    public PopupManager()
    {
        _PopupList = new List<PopupScript>();
        _DefineScreenScale = DefineScreenHeight / 2.0f;
        _PopupPanel = Resources.Load("Prefabs/UI/Popup/Common/Popup_Panel") as GameObject;
		_PopupBgDefaultAlpha = 180 / 255.0f;
    }

    private UIRoot FindRoot()
    {
        return UIRoot.list[0];
    }

	// 배경 터치 못하게 처리 후, 후보 스쿱에 넣기
	public GameObject addPopupWithExitFunction( GameObject obj )
	{
		// Blocks touches behind the popup, adds the shared background, closes on a background
		// touch and updates depth.
		return addPopup( obj , true , true , true );
	}

    /// <summary>
    /// Order: create the panel, register it, instantiate the content under it, and link
    /// Common_Popup to the script both ways. Background exit is set up next, and depth last. Depth
    /// is read after registration, so PopupNowDepth already counts the new panel when its object is
    /// active.
    /// </summary>
    public GameObject addPopup( GameObject obj, bool preventTouch, bool isBg, bool isBgExit, bool IsUpdateDepth )
	{
		PopupScript script = NewPopup( preventTouch ,isBg );
		AddPopupList( script );

		GameObject popup = NGUITools.AddChild( script.cachedGameObject , obj );
		Common_Popup tmp = popup.GetComponent< Common_Popup >();
		if( tmp != null ) 
        { 
			tmp.popupScript = script; 
			script.Popup = tmp;
		}
		
		setBgExit( popup , script , preventTouch , isBgExit );
        //팝업이 Show될때 뎁스를 업데이트 시칠지
        if ( IsUpdateDepth ){
            script.popupDepth = PopupNowDepth;
        }
		return popup;
	}

    public GameObject addPopup(GameObject obj, bool preventTouch, bool isBg = true, bool isBgExit = false)
    { 
        return addPopup( obj, preventTouch, isBg , isBgExit , true );
    }

	private void setBgExit( GameObject popup , PopupScript script , bool preventTouch , bool isBgExit )
	{
		script.EnableBgExit( preventTouch , isBgExit );
	}

	private PopupScript NewPopup( bool preventTouch, bool isBg )
	{
		// Popups attach to the focused scene when there is one, otherwise to the first UI root.
		GameObject parent = Scene.FocusScene != null ? Scene.FocusScene.cachedGameObject : FindRoot().cachedGameObject;

		GameObject popupObj = NGUITools.AddChild( parent , _PopupPanel );
		PopupScript script = popupObj.GetComponent< PopupScript >();
        UIPanel panel = popupObj.GetComponent<UIPanel>();
        // Panel depth starts at 0 and layer 11 matches the Layer property used for popup objects.
        panel.depth = 0;
        script.cachedGameObject.layer = Layer;
	  	
        if( isBg ) { AddPopupBg( script ); }        
		preventTouchForPopup( script );
		// The touch-blocking child is always created; preventTouch only switches its collider on
		// or off.
		script.PreventTouchCollider.enabled = preventTouch;		
		
		return script;
	}

    /// <summary>
    /// A single background sprite is shared by all popups. The first call instantiates it at depth
    /// -100, sized 1.1 times ScreenSize and rounded up (1024x768 becomes 1127x845); later calls
    /// only reparent it under the new popup.
    /// </summary>
    public UISprite AddPopupBg( PopupScript popup )
    {
		popup.isBg = true;
        if (_PopupBg == null)
		{
			// 없으면 처음 추가
			GameObject tmp = Resources.Load("Prefabs/UI/Popup/Common/Popup_Bg") as GameObject;

			GameObject bgObj = NGUITools.AddChild( popup.cachedGameObject , tmp );
			UISprite bg = bgObj.GetComponent<UISprite>();

			bg.depth = BgDepth;
            
			Vector2 screenSize = ScreenSize;

			int width = Mathf.CeilToInt( screenSize.x * 1.1f );
			int height = Mathf.CeilToInt( screenSize.y * 1.1f );

			bg.width = width;
			bg.height = height;
			bg.alpha = PopupBgDefaultAlpha;

			bg.UpdateVisibility( true , true );
            _PopupBg = bg;
		}
		else
		{
			// 재사용	
            UISprite bg = _PopupBg;
            bg.cachedTransform.parent = popup.cachedTransform;
            NGUITools.MarkParentAsChanged(bg.cachedGameObject);
		}

        return _PopupBg;
    }

    public bool DeletePopupList(PopupScript script)
	{
        return PopupList.Remove(script);
	}

    /// <summary>
    /// Duplicates are ignored and return false, keeping list order as insertion order, so the last
    /// entry is the focused popup.
    /// </summary>
    public bool AddPopupList(PopupScript script)
	{
        if (!PopupList.Contains(script))
		{
            PopupList.Add(script);
			return true;
		}
		return false;
	}

    /// <summary>
    /// A null script is ignored. The popup leaves global navigation first and is then unregistered,
    /// and script.removePopup runs even when it was not in the list, which only logs.
    /// </summary>
    public void removePopup(PopupScript script, bool IsParentClose = false)
    {
        if (script == null) { return; }

        // 글로벌 네비게이션이 있을 경우 네비게이션에서 제거		
		if( script.Popup != null && script.Popup.IsGlobalNavi == true ) GlobalNavigation.RemoveParent( script.Popup );

        if (!DeletePopupList(script))
        {
            Debug.Log("remove error " + script.name);
        }
        script.removePopup(); 
    }

    /// <summary>
    /// Acts only while the shared background sits under this popup. It scans from newest to oldest
    /// for another active popup with isBg and moves the background there; if none is found, the
    /// background stays where it is.
    /// </summary>
    public void removePopupBg( PopupScript script )
    {
        if ( _PopupBg != null )
        {
            UISprite bg = _PopupBg;
            Transform bgTrans = bg.cachedTransform;
            if ( script.cachedTransform == bgTrans.parent )
			{
				for( int i = PopupList.Count - 1; i >= 0; --i )
				{
					if ( PopupList[i].cachedGameObject.activeSelf && PopupList[i].isBg && PopupList[i] != script )
					{
						bgTrans.parent = PopupList[i].cachedTransform;
						NGUITools.MarkParentAsChanged( bg.cachedGameObject );
                        break;
					}
				}
			}
        }
    }	

    /// <summary>
    /// A full-screen UIWidget at depth -100 with a BoxCollider fitted by ResizeCollider catches
    /// touches behind the popup. It is sized screen times ScreenRatio, rounded up, without the
    /// background's 1.1 margin.
    /// </summary>
    private void preventTouchForPopup(PopupScript obj)
	{		
		GameObject tmp = NGUITools.AddChild( obj.cachedGameObject );
		obj.PreventObj = tmp;
		UIWidget widget = tmp.AddComponent< UIWidget >();
		BoxCollider coll = tmp.AddComponent< BoxCollider >();

		int width = Mathf.CeilToInt( Screen.width * ScreenRatio );
		int height = Mathf.CeilToInt( Screen.height * ScreenRatio );
		widget.width = width;
		widget.height = height;
		widget.depth = -100;
		widget.ResizeCollider();

		obj.PreventTouchCollider = coll;
	}

    #region PopupManager

    // 캐릭터 스파인 생성
    public GameObject addSpine(Ability character, GameObject parent)
	{
		GameObject obj = SingleInstance< SpineManager >.Instance.CreateCharacterSpine(character);

		Transform trans = obj.transform;
		trans.parent = parent.transform;
		trans.localPosition = new Vector3( 0 ,0 , 0 );
		trans.localScale = new Vector3( 1 , 1 , 1 );

        // Layer 11 is the same value the Layer property returns, so the spine renders with the
        // popup UI.
        obj.layer = 11;		// 팝업용으로 레이어 설정
        NGUIDepth panelDepth = obj.AddComponent<NGUIDepth>();
        panelDepth.AddDepth = 1;

		return obj;
	}

	// 캐릭터 sprite bounds 계산
	public Vector3 getSpineBounds( GameObject CharSpine ) 
	{
		SkeletonAnimation anim = CharSpine.GetComponent< SkeletonAnimation >();
		if( anim != null )
		{
			Spine.TrackEntry entry = anim.state.GetCurrent( 0 );
			
			if( entry != null )
			{
				entry.time = 0;
			}
			
			anim.Update( 0 );
			anim.LateUpdate();
			
			return anim.meshFilter.mesh.bounds.size;
		}
		
		return new Vector3( 1 , 1 , 1 );
	}
    #endregion

    #region Special Popup

    // Confrim Popup
    public Popup_Confirm ConfirmPopup
    {        
        get
        {
            // Each read calls Show, so reading this property displays the confirm popup.
            return PopupInstance<Popup_Confirm>.Show();
        }
    }
    #endregion

    public void SetShakePopup( float duration , float amount = 0.7f , bool isForce = false , bool isAutoRemove = true)
	{
		// AddMissingComponent reuses a ShakeScript already on the main camera rather than stacking
		// a second one.
		ShakeScript shake = NGUITools.AddMissingComponent< ShakeScript >( Camera.main.gameObject );
		shake.setShake( duration , amount , isForce , isAutoRemove );
	}

	/// <summary>
	/// Unloads asset bundles first, then unused resources, then forces a garbage collection.
	/// </summary>
	public void UnloadUnUsedAsset()
	{			
		MonoSingleInstance< AssetBundleManager >.Instance.AssetUnloadAll();
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
	}

	/// <summary>
	/// Removes the most recently added popup through its Popup component; returns false only when
	/// the list is empty.
	/// </summary>
	public bool ExitFocusPopup()
	{
		if( PopupList.Count > 0 )
		{
			// 팝업리스트의 제일 탑에 있는걸 날림
			PopupList[ PopupList.Count - 1 ].Popup.Remove();
			return true;
		}		

		return false;
	}
		
	public void FocusPopupUpdate()
	{
		if( PopupList.Count > 0 )
		{
			// 팝업리스트의 제일 탑에 있는걸 업뎃
			PopupList[ PopupList.Count - 1 ].Popup.SceneUpdate();
		}
	}
}



/// <summary>
/// 뭔가 문제 있을때 인덱스 보전하는 list 방식
/// </summary>
/// <typeparam name="T">GAMEOBJECT</typeparam>
public class ListWithIndex <T>
{
    public List<T> arrays = new List<T>();	
	
	private int iIndex;	
	/// <summary>
	/// The getter steps the saved index back by one when it is at or past the end, and stores the
	/// change. For example, index 3 with 3 entries reads as 2 after the last entry is removed.
	/// </summary>
	public int IIndex 
	{
		get 
		{ 
			if( iIndex >= arrays.Count ) 
				iIndex--;
			return iIndex;
			
		} 
		set { iIndex = value;} 
	}

	// 등록된 갯수
	public int Count 
	{
		// Uses the LINQ Count() extension on the list, which gives the same number as
		// arrays.Count.
		get { return arrays.Count();}
	}
	
	public void Add( T a )
	{
		arrays.Add( a );
	}
	
	public void Remove( T a )
	{
		arrays.Remove( a );
	}
	
	public T this[int key]
	{
		 get {return arrays[ key ]; }
	}
	/// <summary>
	/// Path strings with defaults "EffectSkeletonData" and "EffectAtlas"; jsonPath and
	/// pathSpineData start null.
	/// </summary>
	public string skeletonPath = "EffectSkeletonData";
	public string jsonPath;
	public string atlasPath = "EffectAtlas";
    public string pathSpineData;
}
