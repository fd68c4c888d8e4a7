/*
 * Central client-wide state and helpers, reached through SingleInstance<GameManager>.Instance. The
 * constructor restores saved client settings from ClientDataManager's game client data and
 * supplies defaults when a value is missing. The ServerType, LoginType and IsGiantEffect setters
 * write every change back to that store. init() is called separately, once ClientDataManager's
 * client data holds the stamina and skill point times. The rest are shared helpers: item and
 * reward factories built from item numbers or JSON triples, NGUI sprite and label setup for
 * rarity, level and guild grade, input and version checks, and the rule for when hero summoning is
 * allowed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : SingleInstance<GameManager>
{
	/// <summary>게임 버전</summary>
	public string GameVersion { get; set; }
	/// <summary>개발 버전 표기</summary>
	public string GameDevVersion { get; set; }
	/// <summary>스토어 플랫폼</summary>
	public ENUM_STORE_PLATFORM GameStore { get; set; }
	/// <summary>서버 타입</summary>
	public ENUM_SERVER_TYPE ServerType {
		get { return _ServerType; }
		set { 
			// Stores the value first, then persists it as the enum's integer string; the
			// constructor reads it back with int.Parse, so the stored form must stay numeric.
			_ServerType = value;
			SingleInstance<ClientDataManager>.Instance.setGameClientData("ServerType", ((int)ServerType).ToString());
		}
	}
	/// <summary>로그인 플랫폼</summary>
	public ENUM_LOGIN_PLATFORM LoginType {
		get { return _LoginType; }
		set { 
			// Same pattern as ServerType. The constructor bypasses this setter when a saved value
			// exists, so a restored value is not written straight back.
			_LoginType = value;
			SingleInstance<ClientDataManager>.Instance.setGameClientData("LoginType", ((int)LoginType).ToString());
		}
	}
	/// <summary>게임 언어</summary>
	public string GameLanguage { get; set; }
	/// <summary>기본 언어 설정(영어)</summary>
	public string DefaultLangauge {
		// Fallback used by the constructor when no "GameLanguage" value has been saved.
		get { return "en"; }
	}

	/// <summary> 영웅 대소 연출 ON/OFF 여부 </summary>
	public bool IsGiantEffect {
		get { 
			return _IsGiantEffect;
		}
		set { 
			// bool.ToString writes "True" or "False", which is the form bool.Parse in the
			// constructor expects.
			_IsGiantEffect = value;
			SingleInstance<ClientDataManager>.Instance.setGameClientData("GiantEffect", IsGiantEffect.ToString());
		}
	}

	/// <summary>스태미나 회복 시간</summary>
	public int PerStaminaTime
	{
		get 
		{
			// Stays 0 until init() has run.
			return _PerStaminaTime;
		}
	}

	/// <summary>스킬 포인트 회복 시간</summary>
	public int PerSkillPointTime
	{
		get
		{
			return _PerSkillPointTime;
		}
	}
	/// <summary>체크 대기 시간</summary>
	public int CheckWaitMaxTime
	{
		get 
		{
			return 600;
		}
	}
	/// <summary>전투 배속 설정</summary>
	public BattleSpeedKind BattleSpeed { get; set; }
	/// <summary>자동전투 상태</summary>
	public bool IsAutoStatus { get; set; }
	/// <summary>현재 시간</summary>	
	public double NowTime { get; set; }
	/// <summary>현재 시간</summary>	
	public DateTime NowDate {
		get {
			// NowTime holds seconds since the Unix epoch, and 0 means it has not been set yet. For
			// example, NowTime = 86400 gives 1970-01-02 00:00 UTC. The fallback branch returns a
			// local-kind DateTime, while the other branch returns a UTC-kind one.
			if (NowTime == 0) {
				return DateTime.Now;
			} else {
				return _UnixDate.AddSeconds(NowTime);
			}
		}
	}
	/// <summary>개발 타입</summary>
	public ENUM_GAME_DEVELOP_TYPE DevelopType { get; set; }
	/// <summary>시나리오 튜토리얼 진행 여부</summary>
	public bool IsScenarioTutorialOn
	{
		get 
		{
			// The checks short-circuit from left to right, so the tutorial and CheckScenario calls
			// run only while no scenario is running.
			if(MonoSingleInstance<ScenarioManager>.Instance.isRunningStatus
			   || SingleInstance<TutorialManager>.Instance.IsRunningTutorial(Tutorial.kNoTutorialShow)
			   || MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty, true))
					return true;

			return false;
		}
	}

	static private string _ExternalAssetPath;
	public static string ExternalAssetPath {
		get {
			// Computed lazily and cached in the static field, so persistentDataPath is read on
			// first access.
			if (string.IsNullOrEmpty(_ExternalAssetPath))
			{
				_ExternalAssetPath = UnityEngine.Application.persistentDataPath;
			}
			return _ExternalAssetPath;
		}
	}
	/* -- 기본 데이터 -- */
	const string STR_GAMEVERSION = "1.3.8";
	
	
	/// <summary>
	/// Filled only by init(), from client data.
	/// </summary>
	private int _PerSkillPointTime;
	
	private int _PerStaminaTime;
	
	private ENUM_LOGIN_PLATFORM _LoginType;
	
	private ENUM_SERVER_TYPE _ServerType;
	private bool _IsGiantEffect;
	/// <summary>
	/// Epoch base that NowDate adds NowTime seconds to.
	/// </summary>
	private DateTime _UnixDate;
	private DateTime _UnixTime;
	
	public bool IsReviewPopupOn;

	/// <summary>
	/// Order matters below: the language and giant-effect values are read from ClientDataManager
	/// here, and the setters used later also write to it.
	/// </summary>
	public GameManager ()
	{
		GameLanguage = null;
		IsReviewPopupOn = false;

		// skillpoint 감소에 대한 기준 값을 추출하는 값 생성
		EncryptManager.secretXor = UnityEngine.Random.Range(100000000, 1234567890);
		// 유닉스 시간 초기화
		_UnixDate = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc); // 유닉스 최초 시간
		
		// 언어 초기화
		string lang = SingleInstance<ClientDataManager>.Instance.getGameClientData("GameLanguage");
		// A missing or empty saved language falls back to "en".
		this.GameLanguage = string.IsNullOrEmpty(lang) ? DefaultLangauge : lang;

		//***********	초기 설정 *************
		// 게임 버전
		GameVersion = STR_GAMEVERSION;
		GameDevVersion = "Develop Version " + STR_GAMEVERSION;
		
		// 모바일 타임아웃 설정
		if (Application.isPlaying) {
			// Guarded by isPlaying, so the screen sleep setting is changed only while the game is
			// running.
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		}
		
		// 모바일 FPS 설정
		// Select List on FPS 30 , 60
		Application.targetFrameRate = 60;		
		
		// 게임 개발 타입
		DevelopType = ENUM_GAME_DEVELOP_TYPE.RELEASE;
		
		// 배속 설정
		BattleSpeed = BattleSpeedKind.X1;
		
		// 릴리즈 일 경우 로그 출력 제거
		if (DevelopType == ENUM_GAME_DEVELOP_TYPE.RELEASE)
				UnityEngine.Debug.logger.logEnabled = false;

		// On first run no value exists, so "True" is saved and the effect defaults to on. The
		// setter then saves the value again. bool.Parse throws on any text other than true/false
		// (case-insensitive).
		string giantEffectString = SingleInstance<ClientDataManager>.Instance.getGameClientData("GiantEffect");
		if(string.IsNullOrEmpty(giantEffectString)) {
			giantEffectString = "True";
			SingleInstance<ClientDataManager>.Instance.setGameClientData("GiantEffect", giantEffectString);
		}
		IsGiantEffect = bool.Parse(giantEffectString);

		// 로그인 타입 초기화
		string loginString = SingleInstance<ClientDataManager>.Instance.getGameClientData("LoginType");
		
		// 서버 타입 초기화
		string serverTypeString = SingleInstance<ClientDataManager>.Instance.getGameClientData("ServerType");
		// A missing value defaults to ERASHED through the setter, which also persists it.
		// Otherwise the saved integer is cast straight to the enum, and int.Parse throws on
		// non-numeric text.
		if (string.IsNullOrEmpty(serverTypeString)) {
			ServerType = ENUM_SERVER_TYPE.ERASHED;
		} else {
			ServerType = (ENUM_SERVER_TYPE)(int.Parse(serverTypeString));
		}

		// 로그인 타입 설정
		if (!string.IsNullOrEmpty(loginString)) {
			// Assigned to the field so the restored value is not saved again; the ANDROID default
			// below goes through the setter and is persisted.
			_LoginType = (ENUM_LOGIN_PLATFORM)(int.Parse(loginString));
		} else {
			LoginType = ENUM_LOGIN_PLATFORM.ANDROID;
		}

		// Not persisted; it is reset to GOOGLE_STORE on every construction.
		GameStore = ENUM_STORE_PLATFORM.GOOGLE_STORE;
	}
	public int GameNickNameLimit {
		get {
			return 10;
		}
	}
	
	public void init ()
	{
		// 스태미나 회복 시간 설정
		UnityEngine.Debug.Log (SingleInstance<ClientDataManager>.Instance.getClientData ("StaminaTime"));
		// Both keys must exist in client data before this call, because int.Parse throws on null
		// or non-numeric text.
		_PerStaminaTime = int.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("StaminaTime"));
		
		//-- 스킬 포인트 시간 설정 --
		_PerSkillPointTime = int.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("SkillPointTime"));
	}
	
	// 배속 에니메이션 수치
	public float BattleSpeedValue ()
	{

		float value = 1f;

		// Maps the speed setting to an animation multiplier: X1 gives 1.2 and X2 gives 2. Any
		// other BattleSpeedKind keeps the initial 1.
		switch (BattleSpeed) {
		case BattleSpeedKind.X1:
			value = 1.2f;
			break;
		case BattleSpeedKind.X2:
			value = 2f;
			break;
		}
		 
		return value;
	}

	public void	NoBackUpFlag(string path)
	{
	}
	
	/// <summary>영웅 미니미 타이머를 읽는다.</summary>
	/// <returns>The giant minimi timer info.</returns>
	public float[] GiantMinimiTimerInfo()
	{
		// Expects a JSON array whose first three entries are numbers, for example [10, 20, 30]
		// gives {10f, 20f, 30f}. Entries beyond the third are ignored.
		var json = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantMinimiTimer"));
		float[] array = new float[3];
		array[0] = json[0].AsFloat;
		array[1] = json[1].AsFloat;
		array[2] = json[2].AsFloat;
		return array;
	}
	
	private static System.Collections.Generic.Dictionary<string, int> atq;
	/// <summary>영웅 미니미 영력량을 읽는다.</summary>
	/// <returns>The giant minimi soul power info.</returns>
	public float GiantMinimiSoulPowerInfo()
	{
		// Invariant culture makes "1.5" parse the same way whatever the device locale is.
		return float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantMinimiSoulPower"), System.Globalization.CultureInfo.InvariantCulture);
	}
	
	public Item makeItem(int itemNo)
	{
		Item   item = null;
		// Item numbers with no info entry yield null, and MakeObj and MergeItemList inherit that
		// case.
		Item.ItemInfoData info = SingleInstance<ClientDataManager>.Instance.getItemInfoData(itemNo);
		if (info == null)
			return null;
		
		// The item type chosen from the info data decides the subclass. Only Equip receives itemNo
		// in its constructor. Types without a case become a plain Item.
		switch (info.ItemType) {
		case Item.ENUM_ITEM_TYPE.EQUIP:
			Equip tmpItem = new Equip(itemNo);
			item = tmpItem;
			break;

		case Item.ENUM_ITEM_TYPE.COMBINE:
			Combine tmpCombine = new Combine();
			item = tmpCombine;
			break;

		case Item.ENUM_ITEM_TYPE.EQUIP_PULL:
		case Item.ENUM_ITEM_TYPE.CREATURE_PULL:
			Item_Pull tmpItemPull = new Item_Pull();
			item = tmpItemPull;
			break;

		case Item.ENUM_ITEM_TYPE.CREATURE_SUMMON:
			Item tempSummon = new CreatureSummon();
			item = tempSummon;
			break;

		case Item.ENUM_ITEM_TYPE.CREATURE_SUMMON_TICKET:
			Item tempSummonTicket = new CreatureSummonTicket();
			item = tempSummonTicket;
			break;

		case Item.ENUM_ITEM_TYPE.BUFF:
			Item tempBuff = new Buff();
			item = tempBuff;
			break;

		case Item.ENUM_ITEM_TYPE.PREMIUM_PACKAGE:
			PremiumPackage premiumPackage = new PremiumPackage();
			item = premiumPackage;
			break;

		case Item.ENUM_ITEM_TYPE.PREMIUM_MONTHLY_PAYMENT:
			PremiumMonthlyPayment tempMonthlyPayment = new PremiumMonthlyPayment();
			item = tempMonthlyPayment;
			break;

		case Item.ENUM_ITEM_TYPE.SHOP_CASH:
		case Item.ENUM_ITEM_TYPE.SHOP_GOLD:
		case Item.ENUM_ITEM_TYPE.SHOP_STAMINA:
		case Item.ENUM_ITEM_TYPE.SHOP_MEDAL:
		case Item.ENUM_ITEM_TYPE.SHOP_GARNET:
			Item_ShopResource tempShopResource = new Item_ShopResource();
			item = tempShopResource;
			break;

		case Item.ENUM_ITEM_TYPE.RANDOM_BOX:
			RandomBox tempRandomBox = new RandomBox();
			item = tempRandomBox;
			break;

		default:
			item = new Item();
			break;
		}
		// ItemNo is assigned after construction, so every subclass ends up with it set.
		item.ItemNo = itemNo;
		return item;
	}
	
	public CommonObj MakeObj (SimpleJSON.JSONNode data)
	{
		// Expects [kind, number, count]. For example, ["ITEM", 1001, 5] becomes makeItem(1001)
		// with ItemAmount 5. Fewer than three entries, or an unlisted kind, returns null.
		if (data != null && data.Count >= 3) {
			string kind = data [0].Value;
			switch (kind) {
			// Here the number is a creature number and the count goes to CreatureCount.
			case "CREATURE":
				return new Ability (data [1].AsInt) {
					CreatureCount = data [2].AsInt
				};

			case "EQUIP":
			// EQUIP and ITEM share the same path; the concrete class comes from the item info, not
			// from this tag.
			case "ITEM":
				{
					Item item = makeItem (data [1].AsInt);
					if(item != null)
						item.ItemAmount = data[2].AsInt;
					
					return item;
				}

			default:
				break;
			}
		}
		return null;		
	}
	
	public CommonObj MakeObjForString (string data)
	{
		// Parses the JSON text, then applies MakeObj's rules.
		return MakeObj (SimpleJSON.JSON.Parse (data));
	}
	
	public void MergeItemList (List<Item> MergeList, List<Item> TargetList)
	{
		// Adds TargetList into MergeList by ItemNo. Existing entries get their amounts summed, and
		// missing ones are added as new objects from makeItem, so TargetList's own objects never
		// enter MergeList. Example: MergeList {1001×2} plus TargetList {1001×3, 1002×1} gives
		// {1001×5, 1002×1}.
		for (int i = 0; i < TargetList.Count; i++) {
			// Find returns the first match, so if MergeList already holds duplicates of an ItemNo,
			// only the first is increased.
			Item findItem = MergeList.Find ((target) => {
				return target.ItemNo == TargetList [i].ItemNo;
			});
			if (findItem == null) {
				findItem = makeItem (TargetList [i].ItemNo);
				findItem.ItemAmount = TargetList [i].ItemAmount;
				MergeList.Add (findItem);
			} else {
				findItem.ItemAmount += TargetList [i].ItemAmount;
			}
		}
	}
	
	public void setItemImage (UISprite sprite, Item item, bool IsOrigin = true)
	{
		// Hides the sprite when there is no item, or when its atlas cannot be loaded from the
		// asset bundle; the atlas name is used as both bundle and object name.
		if (item == null) {
			sprite.cachedGameObject.SetActive (false);
		} else {
			sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas> (item.ItemAtlas, item.ItemAtlas);
			if (sprite.atlas == null) {
				sprite.cachedGameObject.SetActive (false);
			} else {
				sprite.cachedGameObject.SetActive (true);
				sprite.spriteName = item.ItemImage;
				if (IsOrigin)
					setSpriteOriginSize (sprite);
			}
		}		
	}
	
	public void setIllustImage (UISprite sprite, Ability character)
	{
		// One atlas per character; for example, CharNo 12 loads "Illust_12_Atlas", whose sprite is
		// always "illust".
		string atlasName = CommonNew.StrBuilder.AppendFormat ("Illust_{0}_Atlas", character.mInfo.CharNo).ToString ();
		string spriteName = "illust";
		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas> (atlasName, atlasName, true);
		sprite.spriteName = spriteName;
	}

	public void setIllustBattleImage (UISprite sprite, Ability character)
	{
		// Battle counterpart of setIllustImage: "IllustBattle_{CharNo}_Atlas" with the sprite
		// "illust_battle".
		string atlasName = CommonNew.StrBuilder.AppendFormat ("IllustBattle_{0}_Atlas", character.mInfo.CharNo).ToString ();
		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas> (atlasName, atlasName, true);
		sprite.spriteName = "illust_battle";
	}
	
	public void setThumImage (UISprite sprite, Ability character, bool IsOrigin = true)
	{
		// A null sprite is ignored; character is used without a check.
		if (sprite == null)
			return;
		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas> (character.mInfo.CharThumAtlas, character.mInfo.CharThumAtlas);
		// Thumbnail sprites are named by the character number within the character's thumbnail
		// atlas.
		sprite.spriteName = character.mInfo.CharNo.ToString ();
		if (IsOrigin)
			setSpriteOriginSize (sprite);		
	}
	
	public void setStageThumImage (UISprite sprite, Ability character, bool IsOrigin = true)
	{
		if (sprite == null)
			return;
		// Same as setThumImage but reads the character's stage thumbnail atlas.
		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas> (character.mInfo.CharStageThumAtlas, character.mInfo.CharStageThumAtlas);
		sprite.spriteName = character.mInfo.CharNo.ToString ();
		if (IsOrigin)
			setSpriteOriginSize (sprite);				
	}
	
	public void setSpriteOriginSize (UISprite sprite, float scale = 1f)
	{
		// MakePixelPerfect resets the sprite to its native atlas size, which is then scaled and
		// rounded up. For example, 100×60 at scale 0.5 becomes 50×30. Sprites without an atlas
		// entry are left unchanged.
		if (sprite != null && sprite.GetAtlasSprite () != null) {
			sprite.MakePixelPerfect ();
			sprite.width = Mathf.CeilToInt (sprite.width * scale);
			sprite.height = Mathf.CeilToInt (sprite.height * scale);
		}
	}

	//-- 레어리티
	private static string DefaultStarName = "star_grade{0}";
	private static string BeyondStarName = "beyond_star_icon";
	private static string RarityAtlas = "UI_Rarity_Atlas";
	public Color getRarityLabelColor (int rarity)
	{
		// Text colour by rarity 1 to 6. Any other rarity stays white. The two gradation methods
		// below use the same rarity keys for the top and bottom gradient colours.
		Color labelColor = Color.white;
		
		switch (rarity) {
		case 1:
			labelColor = new Color (230 / 255.0f, 230 / 255.0f, 230 / 255.0f);
			break;
			
		case 2:
			labelColor = new Color (193 / 255.0f, 242 / 255.0f, 62 / 255.0f);
			break;
			
		case 3:
			labelColor = new Color (66 / 255.0f, 217 / 255.0f, 255 / 255.0f);
			break;
			
		case 4:
			labelColor = new Color (255 / 255.0f, 123 / 255.0f, 253 / 255.0f);
			break;
			
		case 5:
			labelColor = new Color (255 / 255.0f, 211 / 255.0f, 115 / 255.0f);
			break;

		case 6:
			labelColor = new Color (1f, 111 / 255.0f, 122 / 255.0f);
			break;
		}
		
		return labelColor;
	}
	
	public Color getRarityLabelTopGradation (int rarity)
	{
		Color labelColor = Color.white;
		
		switch (rarity) {
		case 1:
			labelColor = new Color (230 / 255.0f, 230 / 255.0f, 230 / 255.0f);
			break;
			
		case 2:
			labelColor = new Color (230 / 255.0f, 1f, 126 / 255.0f);
			break;
			
		case 3:
			labelColor = new Color (191 / 255.0f, 237 / 255.0f, 1f);
			break;
			
		case 4:
			labelColor = new Color (241 / 255.0f, 196 / 255.0f, 1f);
			break;
			
		case 5:
			labelColor = new Color (1f, 219 / 255.0f, 140 / 255.0f);
			break;

		case 6:
			labelColor = new Color (1f, 165 / 255.0f, 175 / 255.0f);
			break;
		}
		
		return labelColor;
	}
	
	public Color getRarityLabelBottomGradation (int rarity)
	{
		Color labelColor = Color.white;
		
		switch (rarity) {
		case 1:
			labelColor = new Color (120 / 255.0f, 120 / 255.0f, 120 / 255.0f);
			break;
			
		case 2:
			labelColor = new Color (118 / 255.0f, 169 / 255.0f, 0);
			break;
			
		case 3:
			labelColor = new Color (0, 140 / 255.0f, 215 / 255.0f);
			break;
			
		case 4:
			labelColor = new Color (176 / 255.0f, 54 / 255.0f, 1f);
			break;
			
		case 5:
			labelColor = new Color (215 / 255.0f, 126 / 255.0f, 0);
			break;

		case 6:
			labelColor = new Color (1f, 25 / 255.0f, 60 / 255.0f);
			break;
		}
		
		return labelColor;
	}

	// **** 레어리티 별 스프라이트 생성
	private static float ScaleRarirty = 4f / 7f;
	
	/// <summary>레어리티 스프라이트 (레어리티 최대)를 생성 한다.</summary>
	/// <param name="grid">부모 그리드.</param>
	/// <param name="scale">스프라이트 크기.</param>
	/// <returns>The rarity grid.</returns>
	public List<UISprite> InitRarityGrid(UIGrid grid, float scale = 1f)
	{
		// Every star starts as the grade-1 sprite ("star_grade1"); ChangeStar later switches
		// individual stars.
		string spriteName = CommonNew.StrBuilder.AppendFormat(DefaultStarName, 1).ToString();
		UIAtlas rarityAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(RarityAtlas, RarityAtlas, true);
		
		List<UISprite> sprites = new List<UISprite>();
		// Creates Ability.MaxRarity sprites under the grid, one per possible star, and returns
		// them in creation order.
		for(int i = 0; i < Ability.MaxRarity; ++i)
		{
			UISprite sprite = NGUITools.AddSprite(grid.cachedGameObject, rarityAtlas, spriteName);
			
			SingleInstance<GameManager>.Instance.setSpriteOriginSize(sprite, scale * ScaleRarirty);
			sprites.Add(sprite);
		}
		return sprites;
	}

	/// <summary>별 이미지를 설정한다.</summary>
	/// <param name="sprite">별 이미지.</param>
	/// <param name="Rarity">레어리티.</param>
	/// <param name="IsBeyond">초월 여부.</param>
	public void ChangeStar(UISprite sprite, int Rarity, bool IsBeyond = false)
	{
		// The beyond flag overrides Rarity entirely; otherwise the sprite becomes
		// "star_grade{Rarity}".
		if (IsBeyond)
			sprite.spriteName = BeyondStarName;
		else
			sprite.spriteName = CommonNew.StrBuilder.AppendFormat(DefaultStarName, Rarity).ToString();
	}
	
	//**** 레어리티 박스 생성
	public void setRarityBox (UISprite sprite, CommonObj UserObj)
	{
		// PvP equipment uses "pvp_box{rarity}", any other object uses "box{rarity}", and null uses
		// "box_default". For example, rarity 3 gives "box3".
		Equip tempEquip = UserObj as Equip;
		string mRarityAtlasName = "UI_RarityBox_Atlas";
		string mRaritySpriteName = null;
		if (tempEquip != null && tempEquip.IsPvpEquip)
		{
			mRaritySpriteName = CommonNew.StrBuilder.AppendFormat ("pvp_box{0}", UserObj.ObjectRarity).ToString ();
		}
		else if (UserObj != null) {
			mRaritySpriteName = CommonNew.StrBuilder.AppendFormat ("box{0}", UserObj.ObjectRarity).ToString ();
		} else {
			mRaritySpriteName = "box_default";
		}
		
		UIAtlas mRarityAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas> (mRarityAtlasName, mRarityAtlasName, true);
		sprite.atlas = mRarityAtlas;
		sprite.spriteName = mRaritySpriteName;
	}
	
	const int kMarginLength = 6;
	
	/// <summary>유저 레벨을 설정한다.</summary>
	/// <param name="label">라벨.</param>
	/// <param name="sprite">초월 스프라이트.</param>
	/// <param name="Level">레벨.</param>
	public int setUserLevelLabel (UILabel label, UISprite sprite, int Level, int addY = -3)
	{
		int allWidth = 0;
		// For levels beyond User.MaxLevel, only the excess is shown (MaxLevel + 5 shows "5"), next
		// to the visible marker sprite. Otherwise the sprite is hidden and "Lv {Level}" is shown.
		bool IsBeyond = User.IsBeyondLevel(Level);
		
		if(label.applyGradient == false)
			label.applyGradient = true;
		
		if (IsBeyond) {	// 초월 (돌파)일 경우
			label.text = ( Level - User.MaxLevel ).ToString();
			label.gradientBottom = new Color( 36 / 255.0f, 207 / 255.0f, 1f);;
			sprite.alpha = 1;
			
			int Gap = kMarginLength;
			// Places the label to the right of the sprite with a 6-unit gap, shifted vertically by
			// addY. The returned width covers gap, label and sprite so callers can lay out what
			// follows.
			label.cachedTransform.localPosition = new Vector3( sprite.cachedTransform.localPosition.x + sprite.width + Gap, sprite.cachedTransform.localPosition.y + addY, 0f );
			allWidth = Gap + label.width + sprite.width;
		} 
		else 
		{
			label.text = CommonNew.StrBuilder.AppendFormat( "Lv {0}", Level ).ToString();
			label.gradientBottom = new Color( 230 / 255.0f, 230 / 255.0f, 230 / 255.0f);
			sprite.alpha = 0;
			
			// Aligns the label to the sprite's x position and keeps its own y; the returned width
			// is the label alone.
			label.cachedTransform.localPosition = new Vector3( sprite.cachedTransform.localPosition.x, label.cachedTransform.localPosition.y, 0f );
			allWidth = label.width;
		}
		return allWidth;
	}
	
	/// <summary>Sets the creature level label.</summary>
	/// <param name="label">Label.</param>
	/// <param name="Level">Level.</param>
	public void setCreatureLevelLabel (UILabel label, Ability creature)
	{
		// Uses the creature's current level and limit-break flag.
		setCreatureLevelLabel (label, creature.mLevel.NowLevel, creature.IsLimitBreak);
	}
	
	// Level 이 Creature타입이 아닌 데이터들이 있음.
	public void setCreatureLevelLabel (UILabel label, int Level, bool IsLimitBreak)
	{
		
		// The gradient is switched on only for limit-broken creatures and explicitly off
		// otherwise, so a reused label does not keep an earlier gradient.
		if (IsLimitBreak) {
			label.applyGradient = true;
			label.gradientTop = new Color (67 / 255.0f, 1f, 248 / 255.0f);
			label.gradientBottom = new Color (67 / 255.0f, 162 / 255.0f, 1f);
		} else {
			label.applyGradient = false;
		}
		label.text = CommonNew.StrBuilder.AppendFormat ("Lv {0}", Level).ToString ();
	}
	
	/// <summary>버튼 비활성화</summary>
	/// <param name="button">버튼.</param>
	public void setDisableButton (UIButton button)
	{
		// Turning off the collider stops the button from receiving input; the half alpha only
		// signals the disabled state.
		button.GetComponent<UnityEngine.Collider> ().enabled = false;
		button.BtnSprite.alpha = 0.5f;
	}
	
	public void ShuffleList<T> (List<T> list)
	{
		// Shuffles in place: each position swaps with a random index in [loof, Count), since the
		// int Random.Range excludes its upper bound. Empty and single-item lists are left
		// unchanged.
		for (int loof = 0; loof < list.Count; loof++) {
			T temp = list [loof];
			int loof2 = UnityEngine.Random.Range (loof, list.Count);
			list [loof] = list [loof2];
			list [loof2] = temp;
		}
	}
	
	//**** 입력 체크
	
	/// <summary>
	/// 숫자를 바이트 값으로 변형
	/// 태그를 UTF-8 같은 포멧에 맞는 이름으로 변경 해줍니다.
	/// ex) (int)1619110770 -> "r.c." ->
	/// </summary>
	/// <param name="Tag">Tag.</param>
	/// <param name="Length">Length.</param>
	public string ChangeIntToByteString (int Tag, int Length)
	{
		byte[] tmpArr = new byte[Length];
		for (int i = 0; i < tmpArr.Length; i++) {
			// Fills bytes from the low byte upwards. For example, Tag 0x00414243 with Length 3
			// gives bytes 43, 42, 41, which decode to "CBA". C# masks int shift counts to 5 bits,
			// so with Length above 4 the bytes repeat from byte 0.
			tmpArr [i] = (byte)(Tag >> 8 * i);
		}
		return System.Text.Encoding.UTF8.GetString (tmpArr);
	}
	/// <summary>
	/// Allows ASCII letters and digits plus every code point from ㄱ to 힗, so single jamo are
	/// accepted. That range also covers characters between them, such as CJK ideographs. The *
	/// quantifier lets the empty string match.
	/// </summary>
	private static System.Text.RegularExpressions.Regex InputRegex = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9ㄱ-힗]*$", System.Text.RegularExpressions.RegexOptions.None );
	/// <summary>
	/// Same as InputRegex, except the non-ASCII range starts at 가, so lone jamo fail an ID check.
	/// </summary>
	private static System.Text.RegularExpressions.Regex IDRegex = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9가-힗]*$", System.Text.RegularExpressions.RegexOptions.None );
	
	/// <summary>입력 체크</summary>
	/// <returns>입력 체크</returns>
	/// <param name="text">문장.</param>
	public char CheckInput (string text, int charIndex, char addedChar)
	{
		// Only the newly added character is tested against InputRegex; a failing character yields
		// (char)0.
		string str = new string (addedChar, 1);
		if (InputRegex.IsMatch (str))
			return addedChar;
		return (char)0;
	}
	
	public bool IsCheckId(string Id){
		// The whole ID must match, and an empty ID passes.
		return IDRegex.IsMatch (Id);
	}
	
	/// <summary>입력된 버전의 최소버전을 확인</summary>
	/// <returns>The high version.</returns>
	/// <param name="NowGameVersion">Now game version.</param>
	/// <param name="TargetVersion">Target version.</param>
	public bool IsHighVersion (string NowGameVersion, string TargetVersion)
	{
		// Compares numeric components from the left and stops at the first difference. The result
		// is true when NowGameVersion is higher there, or when every component of TargetVersion is
		// equal. Examples: "1.3.8" vs "1.3.7" is true, "1.3.8" vs "1.4.0" is false, "1.3.8" vs
		// "1.3.8" is true, and "1.3" vs "1.3.0" is false because the last target component is
		// never compared. Non-numeric parts make int.Parse throw.
		string[] TargetNums = TargetVersion.Split ('.');
		string[] MyNums = NowGameVersion.Split ('.');
		bool IsVersion = false;
		for (int i = 0; i < TargetNums.Length; i++) {
			if (MyNums.Length > i) {
				int tmpMyNum = int.Parse (MyNums [i]);
				int tmpTargetNum = int.Parse (TargetNums [i]);
				if (tmpMyNum > tmpTargetNum || ((i == TargetNums.Length - 1) && tmpMyNum == tmpTargetNum)) {
					IsVersion = true;
					break;
				} else if (tmpTargetNum > tmpMyNum) {
					break;
				}
			}
		}
		return IsVersion;
	}
	
	/// <summary>
	/// 영웅 소환 진행 가능 여부
	/// TRUE 소환 가능
	/// FALSE 소환 불가능
	/// </summary>	
	public bool IsAbleGiantSummon(BattleStageMode stageMode = BattleStageMode.ADVENTURE, int battleWaveNo = 0) {
		// Adventure mode depends on scenario progress. The listed PvP, raid, siege and demo modes
		// stay false. Every other mode is allowed.
		bool isAbleGiantSummon = false;
		switch(stageMode)
		{
			case BattleStageMode.ADVENTURE:
				int scenarioNo = MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo;
				int scenarioStep = MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep;
				switch (scenarioNo)
				{
					// In scenario 0, summoning is allowed only at step 0.
					case 0:
						if(scenarioStep == 0)
							isAbleGiantSummon = true;
						break;
						
					// 모험 1부 -> 1 
					// 1부 3장 보스 3페이즈 에서만 
					case 1:
						// In scenario 1, summoning is always allowed from step 33. Before that it
						// needs target stage 1-15, step at least 31 and wave at least 3. For
						// example, step 32 on stage 1-15 is false at wave 2 and true at wave 3.
						if(scenarioStep >= 33)
							isAbleGiantSummon = true;						
						else
						{
							bool isScenarioStageFind = false;
							if(SingleInstance<PlayGameManager>.Instance.TargetStage != null && SingleInstance<PlayGameManager>.Instance.TargetStage.MainNo == 1 && SingleInstance<PlayGameManager>.Instance.TargetStage.StageNo == 15)
								isScenarioStageFind = true;
							
							if(isScenarioStageFind == true && scenarioStep >= 31 && battleWaveNo >= 3)
								isAbleGiantSummon = true;
							else
								isAbleGiantSummon = false;
						}
						break;
						
					default: 
						isAbleGiantSummon = true;
						break;
				}
				break;
			
			case BattleStageMode.ARENA_BATTLE:
			case BattleStageMode.RUMBLE_BATTLE:
			case BattleStageMode.GIANT_BATTLE:
			case BattleStageMode.GUILD_GREAT_BATTLE:	// 공성전 적용
	   		case BattleStageMode.DEMO_CREATURE:	   
				break;

			default:
				isAbleGiantSummon = true;
				break;
		}
		
		return isAbleGiantSummon;
	}
	
	public enum ENUM_GAME_DEVELOP_TYPE {
		RELEASE,//릴리즈
		SERVER_DEV,//개발서버
		BALANCE_DEV,//조율
	}
	
	public enum ENUM_LOGIN_PLATFORM {
		/// <summary>
		/// NONE is -1, so ANDROID is 0. Saved LoginType values are these integers, so reordering
		/// the members changes the meaning of stored data.
		/// </summary>
		NONE = -1,
		ANDROID,
		IOS,
		FACEBOOK,
		GOOGLE_PLUS,
		GUEST,
	}
	
	//컨텐츠 해금 튜토리얼 번호
	public enum ENUM_CONTENTS_STEP {
		MAIN_MODE_GIANT = 11,
		MAIN_MODE_GATE = 12,
	}

	public enum ENUM_SERVER_TYPE {
		/// <summary>
		/// Saved as integers like the login type, so member order must stay fixed.
		/// </summary>
		NONE = -1,
		ERASHED,
		GRASHED,	//BackUp Server
	}

	public enum ENUM_STORE_PLATFORM {
		GOOGLE_STORE,
		APP_STORE,
		CULTURELAND_STORE,
		ONE_STORE,
	}

	#region 길드 등급
	public void SetGuildGradeMark(UISprite sprite, Guild.ENUM_GUILD_GRADE grade)
	{
		string atlasName = "UI_Guild_Grade{0}_Atlas";
		string spriteName = string.Empty;
		string normalGradeFormat = "guild_level_0{0}";
		string beyondGradeFormat = "guild_level_{0}";
		
		// Atlas and sprite names are built from the grade's integer value. Grades below 10 are
		// zero-padded in the sprite name. For example, grade 3 gives "UI_Guild_Grade3_Atlas" and
		// "guild_level_03", while grade 12 gives "guild_level_12".
		int gradeNum = (int)grade;
		
		atlasName = CommonNew.StrBuilder2.AppendFormat(atlasName, gradeNum).ToString();
		spriteName = (gradeNum < 10) ? normalGradeFormat : beyondGradeFormat;
		spriteName = CommonNew.StrBuilder2.AppendFormat(spriteName, gradeNum).ToString();
		
		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName, atlasName, true);
		sprite.spriteName = spriteName;
	}
	
	public void SetGuildGradeName(UILabel label, Guild.ENUM_GUILD_GRADE grade)
	{
		// Looks up the display name under the key "GuildGradeName{grade number}" in StringManager.
		label.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder2.AppendFormat("GuildGradeName{0}", (int)grade).ToString());
	}
	#endregion
}
