/*
 * Drives the settings popup: it wires NGUI buttons and check buttons to handlers, mirrors sound,
 * push and display flags from the managers, and shows which account platform is linked. onInit
 * binds every handler and lays out the language buttons, onStart copies the stored flags into the
 * check buttons, and UIUpdate opens the default tab, selects the language and fills the link
 * labels. Account linking keeps the chosen platform in SavedPlatform while platform sign-in and
 * server calls go through onClickPlatform, RequestUserCheck, ResponseLoginId, RequestUserLink and
 * ResponseUserLink. Changing language, switching or linking an account, and deleting the user all
 * end in Scene.LogOut.
 */
using System.Collections.Generic;
using System;
using SimpleJSON;
using UnityEngine;
using Selberix;

public class Popup_Setting : Popup_UpDownAnimation<Popup_Setting>
{
	/// <summary>
	/// Tab content panels, indexed in the same order as SettingTabs; onClickTab activates only the
	/// panel whose index matches the clicked tab.
	/// </summary>
	public GameObject[] SettingObjs;

	public UIButton[] SettingTabs;											// 탭 버튼	
	private TabList Tabs;													// 탭 버튼
	
	public BtnCheck BgSoundCheckBtn;										// 배경음 on/off 체크버튼	
	public BtnCheck EffectSoundCheckBtn;						// 효과음 on/off 체크버튼
	public BtnCheck VibrateCheckBtn;										// 진동 on/off 체크버튼
	public BtnCheck GiantEffectBtn;											// 대형 카드 연출 on/off 체크버튼
	public BtnCheck VoiceCheckBtn;											// 보이스 on/off 체크버튼
	
	public UIGrid CheckBtnGrid;												// 체크버튼 리스트

	public UILabel VoiceBtnLabel;											// 보이스 on/off 버튼 라벨 (지원국가가 아닐시 Hide)

	public UISprite CafeIconSprite;											// 카페 버튼 스프라이트 버튼
	
	public UIButton[] LangBtns;												// 언어 선택 버튼
	public UISprite LangFocusSprite;										// 언어 선택 포커스
	private TabList LangTabList;											// 언어 선택 버튼 리스트

	public BtnCheck PushNightCheckBtn;
	public BtnCheck PushCheckBtn;

	public UIButton AccessTermBtn;											// 이용약관 버튼

	public UIButton ServiceCenterBtn;										// 고객센터 버튼
	public UIButton LogOutBtn;												// 로그아웃 버튼
	public UIButton DropBtn;												// 탈퇴 버튼
	public UILabel VersionInfoLabel;										// 버전 문구 라벨

	public UILabel UniqueCodeLabel;											// 고유 코드 문구 라벨
	public UIButton UniqueCodeCopyBtn;										// 고유 코드 복사 버튼

	public UIButton FacebookBtn;											// 페이스북 연동 버튼
	public UILabel FacebookLinkLabel;										// 페이스북 연동 상태 문구 라벨
	
	public UIButton OsBtn;													// 계정 연동 버튼
	public UILabel OsLinkLabel;												// 계정 연동 상태 문구 라벨
	
	public UIButton CafeBtn;												// 카페 버튼
	
	public UIButton GooglePlusBtn;											// 구글 플러스 연동 버튼
	public UILabel GooglePlusLinkLabel;										// 구글 플러스 연동 상태 문구 라벨

	/// <summary>
	/// Language codes in the same order as LangBtns, so one index from LangTabList addresses both
	/// the button and its code.
	/// </summary>
	private List<string> LangList;
	/// <summary>
	/// Platform chosen in onClickPlatform, read later by the sign-in and server callbacks to build
	/// requests and set the new login type.
	/// </summary>
	private GameManager.ENUM_LOGIN_PLATFORM SavedPlatform;

	/// <summary>
	/// Runs once before any instance exists, so these popup options are fixed for every
	/// Popup_Setting that is shown.
	/// </summary>
	static Popup_Setting()
	{
		PopupInstance<Popup_Setting>._IsBg = false;
		PopupInstance<Popup_Setting>._IsBgExit = false;
		PopupInstance<Popup_Setting>._IsPreventTouch = true;
		PopupInstance<Popup_Setting>._PopupName = "Prefabs/UI/Popup/Popup_Setting";
	}

	protected override void onInit()
	{
		base.onInit();
		Tabs = new TabList();
		LangTabList = new TabList();

		LangFocusSprite.cachedGameObject.SetActive(true);	

		VersionInfoLabel.text = CommonNew.StrBuilder.AppendFormat("Ver.[{0}]{1}[-]", NGUIText.EncodeColor24(new Color(1, 0.7529412f, 0)), SingleInstance<GameManager>.Instance.GameVersion).ToString();

		LangList = new List<string>();
		LangList.Add("kr");
		LangList.Add("en");
		LangList.Add("jp");
		LangList.Add("cn");
		LangList.Add("tw");
		LangList.Add("ph");

		// NGUI's EventDelegate finds the handler by its name string, so the string must match the
		// method name; parameters[0] carries the clicked button into onClickTab.
		for (int i = 0; i < SettingTabs.Length; i++) {
			EventDelegate ev = new EventDelegate();
			ev.Set(this, "onClickTab");
			ev.parameters[0].value = SettingTabs[i];
			SettingTabs[i].onClick.Add(ev);

			Tabs.AddTab(SettingTabs[i]);
		}

		CafeIconSprite.spriteName = "icon_02";
		
		// Every language button starts hidden here; the visibility wanted for each one is set
		// again further down.
		for (int i = 0; i < LangBtns.Length; i++) {
			LangBtns[i].cachedGameObject.SetActive(false);
			
			EventDelegate ev = new EventDelegate();
			ev.Set(this, "onClickLang");
			ev.parameters[0].value = LangBtns[i];
			LangBtns[i].onClick.Add(ev);
			
			LangTabList.AddTab(LangBtns[i]);
		}

		EventDelegate ev1 = new EventDelegate();
		ev1.Set(this, "onClickAccessTerms");
		AccessTermBtn.onClick.Add(ev1);

		EventDelegate ev2 = new EventDelegate();
		ev2.Set(this, "onClickUserDrop");
		DropBtn.onClick.Add(ev2);

		EventDelegate ev3 = new EventDelegate();
		ev3.Set(this, "onClickLogOut");
		LogOutBtn.onClick.Add(ev3);

		EventDelegate ev4 = new EventDelegate();
		ev4.Set(this, "onClickServiceCenter");
		ServiceCenterBtn.onClick.Add(ev4);

		EventDelegate ev5 = new EventDelegate();
		ev5.Set(this, "onClickCafe");
		CafeBtn.onClick.Add(ev5);

		EventDelegate ev6 = new EventDelegate();
		ev6.Set(this, "onClickUniqueCodeCopy");
		UniqueCodeCopyBtn.onClick.Add(ev6);
		
		EventDelegate ev7 = new EventDelegate();
		// All three account buttons share onClickPlatform and differ only in the platform value
		// passed as the parameter.
		ev7.Set(this, "onClickPlatform");
		ev7.parameters[0].value = GameManager.ENUM_LOGIN_PLATFORM.ANDROID;
		OsBtn.onClick.Add(ev7);

		EventDelegate ev8 = new EventDelegate();
		ev8.Set(this, "onClickPlatform");
		ev8.parameters[0].value = GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK;
		FacebookBtn.onClick.Add(ev8);
		FacebookBtn.cachedGameObject.SetActive(true);
		
		EventDelegate ev9 = new EventDelegate();
		ev9.Set(this, "onClickPlatform");
		ev9.parameters[0].value = GameManager.ENUM_LOGIN_PLATFORM.GOOGLE_PLUS;
		GooglePlusBtn.onClick.Add(ev9);
		GooglePlusBtn.cachedGameObject.SetActive(false);

		// These callbacks run after a check button toggles, and each one copies the button's new
		// IsEnable value into the matching manager.
		BgSoundCheckBtn.ClickCallback = ChangeBgSound;
		EffectSoundCheckBtn.ClickCallback = ChangeEffectSound;
		VoiceCheckBtn.ClickCallback = ChangeVoice;
		VibrateCheckBtn.ClickCallback = ChangeVibrate;
		PushCheckBtn.ClickCallback = ChangePush;
		GiantEffectBtn.ClickCallback = ChangeGiantEffect;
		PushNightCheckBtn.ClickCallback = ChangePushNight;

		UniqueCodeLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.UniqueCode;

		// Only English and Filipino stay visible, and they line up with the "en" and "ph" entries
		// in LangList.
		LangBtns[0].cachedGameObject.SetActive(false);	// 한국어
		LangBtns[1].cachedGameObject.SetActive(true);	// 영어
		LangBtns[2].cachedGameObject.SetActive(false);	// 일본어
		LangBtns[3].cachedGameObject.SetActive(false);	// 중국어
		LangBtns[4].cachedGameObject.SetActive(false);	// 대만
		LangBtns[5].cachedGameObject.SetActive(true);	// 필리핀

		// Visible buttons are packed three per row: x is -290, 0 or 290 and each row is 90 lower,
		// starting at -133. For example, buttons 1 and 5 become langCount 0 and 1 and land at
		// (-290,-133) and (0,-133).
		int langCount = 0;
		for (int i = 0; i < LangBtns.Length; i++) {
			if (LangBtns[i].cachedGameObject.activeSelf) {
				LangBtns[i].cachedTransform.localPosition = new Vector3(-290f + (290f * (langCount % 3)), -133 + (-90 * (langCount / 3)), 0);
				langCount++;	// 보이는 랭귀지 정렬
			}
		}
		
		// smallcheckbtn 정리된건 voiceBTN 때문
		// 보이스버튼 Hide시 grid 리스트 2개로 변경
		VoiceBtnLabel.cachedGameObject.SetActive(false);	// 생성할때 무조건 hide
		// Because the label was hidden on the line above, this always sets two check buttons per
		// grid row.
		CheckBtnGrid.maxPerLine = VoiceBtnLabel.cachedGameObject.activeSelf ? 3 : 2;
	}

	protected override void onStart()
	{
		base.onStart();
		
		// The check buttons are filled from the stored flags before any click can happen, so the
		// change callbacks start from the current state.
		BgSoundCheckBtn.IsEnable = SingleInstance<SoundManager>.Instance.IsBgSound;
		EffectSoundCheckBtn.IsEnable = SingleInstance<SoundManager>.Instance.IsEffectSound;
		VoiceCheckBtn.IsEnable = SingleInstance<SoundManager>.Instance.IsVoice;
		VibrateCheckBtn.IsEnable = SingleInstance<SoundManager>.Instance.IsVibrate;
		PushCheckBtn.IsEnable = MonoSingleInstance<PushManager>.Instance.IsPush;
		GiantEffectBtn.IsEnable = SingleInstance<GameManager>.Instance.IsGiantEffect;
		PushNightCheckBtn.IsEnable = MonoSingleInstance<PushManager>.Instance.IsPushNight;

		// Guest accounts can't delete the account, so the drop button is greyed out and disabled.
		if (SingleInstance<GameManager>.Instance.LoginType == GameManager.ENUM_LOGIN_PLATFORM.GUEST) {
			DropBtn.BtnSprite.color = Color.black;
			DropBtn.GetComponentInChildren<UILabel>().color = new Color(0.3294118f, 0.3294118f, 0.3294118f);
			DropBtn.isEnabled = false;
		}
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Setting"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.MEDAL, Item.ENUM_ITEM_BUY_TYPE.STAMINA });

		// Index 2 assumes SettingTabs has at least three entries.
		onClickTab(SettingTabs[2]);	// 환경설정 탭을 기본으로

		// If the current game language is not in LangList, the default language is used instead.
		// setLang then writes the chosen code back to client data and GameManager.
		int index = LangList.IndexOf(SingleInstance<GameManager>.Instance.GameLanguage);
		if (index < 0)
			index = LangList.IndexOf(SingleInstance<GameManager>.Instance.DefaultLangauge);

		setLang(LangBtns[index]);

		setBackGround();

		// NGUI swaps to disabledSprite when the button is disabled, so the OS button shows its
		// "on" sprite exactly when the account is linked to that platform.
		OsBtn.BtnSprite.spriteName = "link_andgs_off";
		OsBtn.disabledSprite = "link_andgs_on";
		OsBtn.normalSprite = OsBtn.BtnSprite.spriteName;

		Color focusColor = new Color(56f/255f, 34f/255f, 12f/255f);
		Color nonFocusColor = Color.white;

		// The button of the current login platform is disabled and its label gets the linked text
		// in focusColor. The other buttons stay clickable with the unlinked text in white. A guest
		// has no linked platform, so all three stay enabled.
		switch (SingleInstance<GameManager>.Instance.LoginType) {
		case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
		case GameManager.ENUM_LOGIN_PLATFORM.IOS:
			GooglePlusBtn.isEnabled = true;
			FacebookBtn.isEnabled = true;
			OsBtn.isEnabled = false;

			OsLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountLink");
			OsLinkLabel.color = focusColor;

			FacebookLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountUnLink");
			FacebookLinkLabel.color = nonFocusColor;

			GooglePlusLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountUnLink");
			GooglePlusLinkLabel.color = nonFocusColor;
			break;
		case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
			OsBtn.isEnabled = true;
			FacebookBtn.isEnabled = false;
			GooglePlusBtn.isEnabled = true;

			FacebookLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountLink");
			FacebookLinkLabel.color = focusColor;

			OsLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountUnLink");
			OsLinkLabel.color = nonFocusColor;

			GooglePlusLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountUnLink");
			GooglePlusLinkLabel.color = nonFocusColor;
			break;
		case GameManager.ENUM_LOGIN_PLATFORM.GOOGLE_PLUS:
			OsBtn.isEnabled = true;
			FacebookBtn.isEnabled = true;
			GooglePlusBtn.isEnabled = false;

			FacebookLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountUnLink");
			FacebookLinkLabel.color = nonFocusColor;

			OsLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountUnLink");
			OsLinkLabel.color = nonFocusColor;

			GooglePlusLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountLink");
			GooglePlusLinkLabel.color = focusColor;
			break;
		case GameManager.ENUM_LOGIN_PLATFORM.GUEST:
			OsBtn.isEnabled = true;
			FacebookBtn.isEnabled = true;
			GooglePlusBtn.isEnabled = true;

			FacebookLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountUnLink");
			FacebookLinkLabel.color = nonFocusColor;

			OsLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountUnLink");
			OsLinkLabel.color = nonFocusColor;

			GooglePlusLinkLabel.text = SingleInstance<StringManager>.Instance.getString("SettingInfoAccountUnLink");
			GooglePlusLinkLabel.color = nonFocusColor;
			break;
		}
	}
	
	/// <summary>
	/// Once the move-on animation has finished, HideUI is called.
	/// </summary>
	protected override void FinishMoveOn ()
	{
		base.FinishMoveOn();
		
		HideUI();
	}
	
	/// <summary>
	/// TabList turns the clicked button into its index, and that index picks the single SettingObjs
	/// panel to show.
	/// </summary>
	private void onClickTab(UIButton button)
	{
		int index = Tabs.onClickEvent(button);
		for (int i = 0; i < SettingObjs.Length; i++)
			SettingObjs[i].SetActive(i == index);
	}

	/// <summary>
	/// The language is changed only after the warning is confirmed. The string data is then
	/// destroyed and the game logs out, so texts reload in the new language. No callbacks are
	/// passed for the other popup actions.
	/// </summary>
	private void onClickLang(UIButton button)
	{
		PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("SettingLangWarningMessage"), delegate ()
		{
			setLang(button);
			
			SingleInstance<StringManager>.Instance.Destroy();
			Scene.LogOut(false);
		}, null, null, null);
	}

	/// <summary>
	/// The focus sprite moves onto the selected button. The code is saved only if the index falls
	/// inside LangList and the entry is not empty, so a button without a matching code moves the
	/// focus but keeps the old language.
	/// </summary>
	private void setLang(UIButton button)
	{
		int index = LangTabList.onClickEvent(button);
		LangFocusSprite.cachedTransform.localPosition = LangBtns[index].cachedTransform.localPosition;
        string lang = LangList.Count > index ? LangList[index] : null;
		if (!string.IsNullOrEmpty(lang)) {
			SingleInstance<ClientDataManager>.Instance.setGameClientData("GameLanguage", lang);
			SingleInstance<GameManager>.Instance.GameLanguage = lang;
		}
	}

	/// <summary>
	/// Only "en" and "ph" have a web home URL here; any other language makes the click do nothing.
	/// </summary>
	private void onClickCafe()
	{
		switch (SingleInstance<GameManager>.Instance.GameLanguage) {
		case "en":
			Application.OpenURL(SingleInstance<ClientDataManager>.Instance.getClientData("OnPlayWebHomeUrl"));
			break;
		case "ph":
			Application.OpenURL(SingleInstance<ClientDataManager>.Instance.getClientData("OnPlayWebHomeUrlph"));
			break;
		}
	}

	private void ChangeBgSound()
	{
		SingleInstance<SoundManager>.Instance.IsBgSound = BgSoundCheckBtn.IsEnable;
	}

	private void ChangeEffectSound()
	{
		SingleInstance<SoundManager>.Instance.IsEffectSound = EffectSoundCheckBtn.IsEnable;
	}

	private void ChangeVibrate()
	{
		SingleInstance<SoundManager>.Instance.IsVibrate = VibrateCheckBtn.IsEnable;
	}

	/// <summary>
	/// The flag is stored first, and the read-back value is then passed to IsEnablePushNight so the
	/// manager acts on the stored state.
	/// </summary>
	private void ChangePushNight()
	{
		MonoSingleInstance<PushManager>.Instance.IsPushNight = PushNightCheckBtn.IsEnable;
		MonoSingleInstance<PushManager>.Instance.IsEnablePushNight(MonoSingleInstance<PushManager>.Instance.IsPushNight);
	}

	/// <summary>
	/// Works the same way as ChangePushNight, for the general push switch.
	/// </summary>
	private void ChangePush()
	{
		MonoSingleInstance<PushManager>.Instance.IsPush = PushCheckBtn.IsEnable;
		MonoSingleInstance<PushManager>.Instance.IsEnablePush(MonoSingleInstance<PushManager>.Instance.IsPush);
	}

	private void ChangeVoice()
	{
		SingleInstance<SoundManager>.Instance.IsVoice = VoiceCheckBtn.IsEnable;
	}

	private void ChangeGiantEffect()
	{
		SingleInstance<GameManager>.Instance.IsGiantEffect = GiantEffectBtn.IsEnable;
	}

	private void onClickOs() {}

	private void onClickNoService()
	{
		PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageNoService"));
	}

	/// <summary>
	/// Uses the PopupManager's shared confirm popup rather than showing a new instance; confirming
	/// calls responseLogOut.
	/// </summary>
	private void onClickLogOut()
	{
		Popup_Confirm popup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
		popup.setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("ConfirmLogOut"), SingleInstance<StringManager>.Instance.getString("Confirm"), responseLogOut);
	}

	private void responseLogOut()
	{
		Scene.LogOut(true);
	}

	private void onClickCoupon()
	{
		PopupInstance<Popup_Coupon>.Show();
	}

	/// <summary>
	/// If the terms are already held on the client they are shown without a request. Otherwise they
	/// are fetched first and then shown from the response.
	/// </summary>
	private void onClickAccessTerms()
	{
		// 이용약관 체크
		if (SingleInstance<ClientDataManager>.Instance.IsAcecessTerms())
			ResponseAccessTerms(null);
		else
			RequestAccessTerms();
	}
	
	/// <summary>
	/// Sends the client's stored update time of the terms so the server can answer with the terms
	/// text.
	/// </summary>
	private void RequestAccessTerms()
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("UpdateDate", SingleInstance<ClientDataManager>.Instance.getAccessTermUpdateTime());
		
		SingleInstance<NetworkManager>.Instance.requestApi("gamedata/setting_access_terms.php", param, ResponseAccessTerms, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	
	/// <summary>
	/// The null path comes from onClickAccessTerms when the terms are held locally. When present,
	/// the first row of access_terms gives three values that are stored through DBManager. The
	/// popup opens in VIEW mode either way.
	/// </summary>
	private void ResponseAccessTerms(JSONNode data)
	{
		if (data != null) {
			JSONNode accessTermJson = data["access_terms"];
			if (accessTermJson != null)
				SingleInstance<DBManager>.Instance.setAccessTerm(accessTermJson[0][0].Value, accessTermJson[0][1].Value, accessTermJson[0][2].Value);
		}
		
		PopupInstance<Popup_AccessTerms>.Show().Type = Popup_AccessTerms.ENUM_ACCESSTERMS_TYPE.VIEW;
	}
	
	/// <summary>
	/// Deletion starts only after confirmation, and the request sends no parameters.
	/// </summary>
	private void onClickUserDrop()
	{
		PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("SettingDropMessage"), SingleInstance<StringManager>.Instance.getString("Confirm"), RequestUserDrop);
	}

	private void RequestUserDrop()
	{
		SingleInstance<NetworkManager>.Instance.requestApi("game_user/user_drop.php", null, ResponseUserDrop, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	/// <summary>
	/// Logs out as soon as the deletion request returns; the response content is not read.
	/// </summary>
	private void ResponseUserDrop(JSONNode data)
	{
		Scene.LogOut(true);
	}

	/// <summary>
	/// Builds a query string from the OS, device model, unique code and game version, each
	/// URL-escaped, and opens it in the service web view; the string ends with a trailing '&amp;'.
	/// </summary>
	private void onClickServiceCenter()
	{
		string ServiceCenterUrl = SingleInstance<ClientDataManager>.Instance.getClientData("ServiceCenterUrl");
		string name = SingleInstance<StringManager>.Instance.getString("SettingInfoServiceCenter");
		string os = SystemInfo.operatingSystem;
		string deviceName = SystemInfo.deviceModel;
		string uniqueCode = MonoSingleInstance<AccountManager>.Instance.Player.UniqueCode;
		string version = SingleInstance<GameManager>.Instance.GameVersion;

		string url = CommonNew.StrBuilder.AppendFormat("{0}?os={1}&dv={2}&uc={3}&gv={4}&", ServiceCenterUrl, WWW.EscapeURL(os), WWW.EscapeURL(deviceName), WWW.EscapeURL(uniqueCode), WWW.EscapeURL(version)).ToString();
		
		PLServiceManager.WebView.startWebView(url, null);
	}
	
	/// <summary>
	/// The message popup is shown before the copy; both happen on the same click.
	/// </summary>
	private void onClickUniqueCodeCopy()
	{
		PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SettingCopyUniqueCode"));
		PLUtil.copyText(MonoSingleInstance<AccountManager>.Instance.Player.UniqueCode);
	}

	/// <summary>
	/// The platform event is armed with the failure handler before sign-in starts, and
	/// SavedPlatform is set before any callback can run. If the platform SDK is already signed in,
	/// the server check runs at once; otherwise it runs from the sign-in success callback.
	/// GOOGLE_PLUS goes to the default case and does nothing after storing the platform.
	/// </summary>
	private void onClickPlatform(GameManager.ENUM_LOGIN_PLATFORM Platform)
	{
		MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(true, onFailLoginPlatform);
		SavedPlatform = Platform;

		switch (Platform) {
		case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
		case GameManager.ENUM_LOGIN_PLATFORM.IOS:
			if (PLServiceManager.GamePlatformInstance.IsLoggedIn)
				RequestUserCheck();
			else
				PLServiceManager.GamePlatformInstance.signIn(RequestUserCheck, onFailLoginPlatform);
			break;
		case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
			if (PLServiceManager.FacebookInstance.IsLoggedIn)
				RequestUserCheck();
			else
				PLServiceManager.FacebookInstance.signIn(RequestUserCheck, onFailLoginPlatform, onFailLoginPlatform);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Clears the platform event set in onClickPlatform, then asks the server whether an account
	/// already exists for this platform user. user_type is the enum's integer value.
	/// </summary>
	private void RequestUserCheck()
	{
		MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(false, null);

		Dictionary<string, string> param = new Dictionary<string, string>();

		switch (SavedPlatform) {
		case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
		case GameManager.ENUM_LOGIN_PLATFORM.IOS:
			param.Add("user_key", PLServiceManager.GamePlatformInstance.user.id);
			break;
		case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
			param.Add("user_key", PLServiceManager.FacebookInstance.UserId);
			break;
		default:
			break;
		}

		param.Add("user_type", ((int)SavedPlatform).ToString());
		
		SingleInstance<NetworkManager>.Instance.requestApi("game_user/user_check_id.php", param, ResponseLoginId, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	/// <summary>
	/// If user_info is present, an account already exists: the confirm shows "Lv{level} {name}"
	/// taken from entries 1 and 0. Confirming calls ResponseUserLink(null), which switches to that
	/// account without a link request. Otherwise a message for the platform is shown, and
	/// confirming calls RequestUserLink.
	/// </summary>
	private void ResponseLoginId(JSONNode data)
	{
		if (data["user_info"] != null) {
			JSONNode userJson = data["user_info"];
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(CommonNew.StrBuilder.AppendFormat("Lv{0} {1}", userJson[1].AsInt, userJson[0].Value).ToString(), Color.white, SingleInstance<StringManager>.Instance.getString("SettingLoginUserMessage"), SingleInstance<StringManager>.Instance.getString("Confirm"),
			() => {
				ResponseUserLink(null);
			});
		} else {
			string link = string.Empty;
			switch (SavedPlatform) {
			case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
			case GameManager.ENUM_LOGIN_PLATFORM.IOS:
				link = SingleInstance<StringManager>.Instance.getString("SettingOsLinkUserMessage");
				break;
			case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
				link = SingleInstance<StringManager>.Instance.getString("SettingFacebookLinkUserMessage");
				break;
			case GameManager.ENUM_LOGIN_PLATFORM.GOOGLE_PLUS:
				link = SingleInstance<StringManager>.Instance.getString("SettingGooglePlusLinkUserMessage");
				break;
			}
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, link, SingleInstance<StringManager>.Instance.getString("Confirm"), RequestUserLink);
		}
	}

	/// <summary>
	/// Builds the same user_key and user_type pair as RequestUserCheck, this time for the request
	/// that links the platform to the current account.
	/// </summary>
	private void RequestUserLink()
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		
		switch (SavedPlatform) {
		case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
		case GameManager.ENUM_LOGIN_PLATFORM.IOS:
			param.Add("user_key", PLServiceManager.GamePlatformInstance.user.id);
			break;
		case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
			param.Add("user_key", PLServiceManager.FacebookInstance.UserId);
			break;
		default:
			break;
		}
		
		param.Add("user_type", ((int)SavedPlatform).ToString());

		SingleInstance<NetworkManager>.Instance.requestApi("game_user/user_platform_link.php", param, ResponseUserLink, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	/// <summary>
	/// A null response or one without "error" counts as success. The SDK of the old login type is
	/// signed out, LoginType becomes SavedPlatform and the game logs out so it logs in again on the
	/// new platform. Of the error values, only "already_link_account" shows a message; any other
	/// error is ignored.
	/// </summary>
	private void ResponseUserLink(JSONNode data)
	{
		JSONNode errorSt = data == null ? null : data["error"];
		if (errorSt == null) {
			switch (SingleInstance<GameManager>.Instance.LoginType) {
			case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
			case GameManager.ENUM_LOGIN_PLATFORM.IOS:
				PLServiceManager.GamePlatformInstance.signOut();
				break;
			case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
				PLServiceManager.FacebookInstance.signOut();
				break;
			}

			SingleInstance<GameManager>.Instance.LoginType = SavedPlatform;
			Scene.LogOut(false);
		} else {
			switch (errorSt.Value) {
			case "already_link_account":
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SettingPlatformLinkError"));
				break;
			}
		}
	}

	/// <summary>
	/// Shared failure callback for both sign-in calls; it only clears the platform event set in
	/// onClickPlatform.
	/// </summary>
	private void onFailLoginPlatform()
	{
		MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(false, null);
	}
}
