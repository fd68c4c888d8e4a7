/*
 * Drives the intro scene from launch to account login. It plays the intro Spine animation, checks
 * the game version, downloads any resource bundles the server lists, shows the prologue and access
 * terms, then lets the player pick a login platform. Each stage is a server request whose callback
 * starts the next, so the order is fixed: version check, platform service init, resource check,
 * downloads, terms, platform sign-in, three info-table loads, and finally the account login.
 * Downloads and the prologue finish independently, so _isCompleteDataSet and IsPrologueEnd must
 * both be set before the terms request runs. SavePlatform holds the chosen platform until a
 * sign-in succeeds.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class Intro_Animation : MonoBehaviour {
	/// <summary>
	/// Asset version number, used in the local version file name and sent as asset_version in the
	/// resource request.
	/// </summary>
	private const int resourceAssetVer = 1;

	[SerializeField]
	public GameObject
		IntroImgObj,
		AutoLoginObj,
		PlatformLoginObj;

	[SerializeField]
	public SkeletonAnimation IntroSpine;
	[SerializeField]
	public UIButton
		OsLoginBtn,
		FaceBookLoginBtn,
		GooglePlusLoginBtn,
		GuestLoginBtn;

	[SerializeField]
	public UILabel
		PrologueShowLabel;

	[SerializeField]
	public GameObject VersionUIObject;

	[SerializeField]
	public UIButton PlatformSwichBtn;

	[SerializeField]
	public UILabel
		OsBtnLabel;

	[SerializeField]
	public UISprite _BlackSprite;

	[SerializeField]
	public UILabel
		GameVersionLabel,
		GameDevVersionLabel,
		ProgressLabel;
	[SerializeField]
	public UITweener ProgressLabelTween;

	[SerializeField]
	public UIPanel _resourceProgressPanel;
	[SerializeField]
	public UILabel _resourceLabel;
	[SerializeField]
	public UISprite _resourceTotalSprite;
	[SerializeField]
	public UISprite _resourceSprite;

	[SerializeField]
	public UILabel CopyrightLabel;

	[SerializeField]
	public UIButton ServerChangeBtn;

    [SerializeField]
    public GameObject ServerSelectObj;

    [SerializeField]
    public UILabel
		ServerSelectLabel,
		ServerNameLabel;

    [SerializeField]
    public GameObject ServerConnectObj;

    private Dictionary<string, int> SoundList = new Dictionary<string, int>();

    private bool IsSoundEffect = false;

	private bool IsPrologueEnd = false;

	/// <summary>
	/// Platform user id or guest key captured on a successful sign-in and passed to the account
	/// login once the info tables are loaded.
	/// </summary>
	private string UserPlatformId;

	/// <summary>
	/// Login platform picked on this screen; it starts as GameManager's saved LoginType and is
	/// written back to GameManager only in ResponseLogin.
	/// </summary>
	private GameManager.ENUM_LOGIN_PLATFORM SavePlatform;

	private string SaveGuestKey;


	// ========================= 리소스 체크 ====================================

	public struct UpdateResourcesInfo
	{
		/// <summary>
		/// One downloadable resource entry parsed from the load_game_resource response; size is in
		/// bytes, and game_version, resource_version and no are written to the version file once
		/// the entry is applied.
		/// </summary>
		public string api;
		public int game_version;
		public int resource_version;
		public int no;
		public int size;
	}
	/// <summary>
	/// Pending downloads in server order; entry 0 is the one being fetched, and entries are removed
	/// only by checkResourceVersion.
	/// </summary>
	public List<UpdateResourcesInfo> _updateResourcesApiList = new List<UpdateResourcesInfo>();

	private WWWEx.ENUM_PROGRESS_TYPE ProgressType;
	private bool _isCompleteDataSet = false;
	/// <summary>
	/// Number of entries originally received, kept so progress can show which download is current
	/// as the list shrinks.
	/// </summary>
	int _resourcesApiTotalCount = 0;
	/// <summary>
	/// Sum of all entry sizes, in bytes while parsing and converted to megabytes (at least 1)
	/// afterward.
	/// </summary>
	float _resourcesTotalSize = 0f;
	/// <summary>
	/// Bytes of entries already finished; it grows when a download reports rate 1.
	/// </summary>
	float _resourcesSizeCheck = 0f;
	bool isPrologueShow = false;
	bool isResourceDownFinish = false;
	PrologueMaker prologueScript;

	private List<string> requestBannerInfo;
	#region 리소스 버전
	private string resourceAssetVerPath
	{
		// Relative path of the local version file, with resourceAssetVer appended to the file
		// name.
		get { return CommonNew.StrBuilder2.AppendFormat("AssetBundle/ResourcesVer{0}", resourceAssetVer).ToString(); }
	}
	#endregion

	/// <summary>
	/// Count of info-table responses received, also sent as info_no, so requests go out for 0, 1
	/// and 2 before MaxLoadInfoDBCount stops them.
	/// </summary>
	private int LoadInfoDBCount = 0;
	private int MaxLoadInfoDBCount = 3;
	/// <summary>
	/// Highest updatedTime seen across those responses; it starts at -1 so any server value
	/// replaces it.
	/// </summary>
	private int InfoNowUpdateTime = -1;


	/// <summary>
	/// Store link returned by the version check, opened if the player accepts the update.
	/// </summary>
	private string UpdateUrl;

	#region Implement

	private void Awake(){
		GameManager gm = SingleInstance<GameManager>.Instance;
		CopyrightLabel.text = "Copyrightⓒ2016 Selberix.Co.,Ltd All Rights Reserved. Published by Dorbera Corp.";
		//이거 안넣으면 그냥 Debug IOS가 지원 안되는거같은 쉐이더 호출 에러남.
		Shader.DisableKeyword("OS_IOS");
		Shader.EnableKeyword("OS_ANDROID");

		// Every platform button shares onClickPlatformLogin; the first delegate parameter carries
		// the platform that the handler receives.
		EventDelegate onClickFacebook = new EventDelegate ();
		onClickFacebook.Set (this, "onClickPlatformLogin");
		onClickFacebook.parameters [0].value = GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK;
		FaceBookLoginBtn.onClick.Add (onClickFacebook);
		FaceBookLoginBtn.cachedGameObject.SetActive (true);

		EventDelegate onClickGameService = new EventDelegate ();
		onClickGameService.Set (this, "onClickPlatformLogin");
		onClickGameService.parameters [0].value = GameManager.ENUM_LOGIN_PLATFORM.ANDROID;
		OsBtnLabel.text = SingleInstance<StringManager>.Instance.getString ("IntroGoogleLogin");
		OsLoginBtn.onClick.Add (onClickGameService);

		EventDelegate onClickGooglePlus = new EventDelegate ();
		onClickGooglePlus.Set (this, "onClickPlatformLogin");
		onClickGooglePlus.parameters [0].value = GameManager.ENUM_LOGIN_PLATFORM.GOOGLE_PLUS;
		GooglePlusLoginBtn.onClick.Add (onClickGooglePlus);
		GooglePlusLoginBtn.cachedGameObject.SetActive (false);

		EventDelegate onClickForceGuest = new EventDelegate ();
		onClickForceGuest.Set (this, "onClickPlatformLogin");
		onClickForceGuest.parameters [0].value = GameManager.ENUM_LOGIN_PLATFORM.GUEST;

		GuestLoginBtn.onClick.Add (onClickForceGuest);
		GuestLoginBtn.cachedGameObject.SetActive (true);

		EventDelegate onClickSwitchPlatform = new EventDelegate ();
		onClickSwitchPlatform.Set (this, "onClickPlatformSwitch");
		PlatformSwichBtn.onClick.Add (onClickSwitchPlatform);

		EventDelegate onClickServerChange = new EventDelegate ();
		onClickServerChange.Set (this, "onClickServerChange");
		ServerChangeBtn.onClick.Add (onClickServerChange);
        ServerSelectObj.SetActive (false);
		// Remembering the last login platform lets UpdateIntroUI offer a touch-to-start prompt
		// instead of the platform buttons.
		SavePlatform = SingleInstance<GameManager>.Instance.LoginType;
	}
	private void Start()
	{
		PushManager push = MonoSingleInstance<PushManager>.Instance;

		var AudioClip = Resources.Load("Sound/Intro/Bgm_Intro", typeof(AudioClip)) as AudioClip;
		SingleInstance<SoundManager>.Instance.playBackGround(AudioClip, true, true, "Sound/Intro/Bgm_Intro");

		switch (SingleInstance<GameManager>.Instance.DevelopType) {
		case GameManager.ENUM_GAME_DEVELOP_TYPE.SERVER_DEV:
		case GameManager.ENUM_GAME_DEVELOP_TYPE.BALANCE_DEV:
			GameVersionLabel.text = SingleInstance<GameManager>.Instance.GameDevVersion;
			break;
		case GameManager.ENUM_GAME_DEVELOP_TYPE.RELEASE:
			GameVersionLabel.text = SingleInstance<GameManager>.Instance.GameVersion;
			break;
		}
		OsLoginBtn.BtnSprite.spriteName = "btn_login_gg";
		OsLoginBtn.normalSprite = OsLoginBtn.BtnSprite.spriteName;
		// Subscribe before initData sets the first animation so its events are not missed.
		IntroSpine.state.Event += SpineEvent;
		IntroSpine.state.ClearTracks();
		IntroImgObj.SetActive(false);
        IntroStart();



    }

    /// <summary>
    /// Spine events are read as text split on '/': a "sound/Name" event plays Sound/Intro/Name, and
    /// "actFinish" reveals the intro image and switches track 0 to the looping "play2".
    /// </summary>
    private void SpineEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string evStr = e.ToString();
        string[] EventName = evStr.Split('/'); ;
        if (EventName[0] == "sound")
        {
            AudioClip audio = Resources.Load<AudioClip>(CommonNew.StrBuilder.AppendFormat("Sound/Intro/{0}", EventName[1]).ToString());
            SingleInstance<SoundManager>.Instance.playEffect(audio, true, 1.0f, null);
        }
        else if ( evStr == "actFinish")
        {
            IntroImgObj.SetActive(true);
            IntroSpine.state.SetAnimation(0, "play2", true);
        }
    }

    /// <summary>
    /// Fades _BlackSprite from opaque to transparent over one second with an ease-in curve; at half
    /// time t becomes 1 - cos(π/4) ≈ 0.29, so alpha is about 0.71, and the last frame clamps alpha
    /// to exactly 0.
    /// </summary>
    IEnumerator blackEffectOutRator()
    {
        float lerpTime = 1f;
        float currentLerpTime = 0.0f;

        while (true)
        {
            bool isFinish = false;
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }
            float t = currentLerpTime / lerpTime;
            t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
            _BlackSprite.alpha = Mathf.Lerp(1f, 0f, t);
            if (isFinish)
            {
                _BlackSprite.alpha = 0f;
                break;
            }
            yield return null;
        }
    }

    //시작
    void IntroStart()
	{
		// Must run first: it registers this object with NetworkManager and starts the non-looping
		// "play1" animation, whose actFinish event leads into "play2".
		initData();

		PlatformManager platformMg = MonoSingleInstance<PlatformManager>.Instance;
		GameManager gm = SingleInstance<GameManager>.Instance;

		ProgressLabelTween.enabled = false;

		CheckGameVersion();
	}

	#region VersionCheck
	private void CheckGameVersion()
	{
		ProgressLabel.text = SingleInstance<StringManager>.Instance.getString ("IntroCheckGameVersion");
		// First server request of the chain; its callback decides between the forced update popup
		// and the platform service init.
		SingleInstance<NetworkManager>.Instance.requestApi("gamedata/check_version.php", null, this.ResponseCheckGameVersion, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

	private void ResponseCheckGameVersion(SimpleJSON.JSONNode data)
	{
		// Any "update" field means the client is outdated; the popup's confirm opens its URL and
		// quits, and cancel quits, so the flow stops here.
		SimpleJSON.JSONNode check = data["update"];
		if (check != null)
		{			
			UpdateUrl = check.Value;
            //게임 버전 업데이트
            //팝업 메세지
            PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("IntroCheckGameVersionMessage"), UpdateGameVersion, EndGame, null, null);
			return;
		}

		//Google 서비스를위한 PLServiceManager Init
		PLServiceManager.Init(ResponseInit);
	}

	private void UpdateGameVersion()
	{
		// The app quits right after the link opens, so the player relaunches after updating.
		Application.OpenURL(UpdateUrl);
		EndGame();
	}
	#endregion
	private void EndGame()
	{
		//앱 종료
		Application.Quit();
	}

	private void ResponseInit()
	{        
		// Only saved Android and iOS logins try a silent game-service sign-in, with no callbacks;
		// its result is not awaited, and the resource check starts immediately in every case.
		switch (SavePlatform)
		{
			case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
			case GameManager.ENUM_LOGIN_PLATFORM.IOS:
				//구글계정으로 자동로그인 시도
				PLServiceManager.GamePlatformInstance.signIn (null, null);
				break;
			case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
				break;
		}
		requestResourcesData ();
	}
	/// <summary>
	/// Marks the prologue as done and tries to start the terms request; it serves as the prologue
	/// exit callback and is also called directly when no download is needed.
	/// </summary>
	void SoundCallback()
	{
		IsSoundEffect = true;
		IsPrologueEnd = true;
		CheckStartAccessTerms();
	}

	void OnDisable()
	{
		// Undoes the registration from initData so NetworkManager no longer points at this object
		// after it is disabled.
		SingleInstance<NetworkManager>.Instance.IntroScript = null;
	}

	/// <summary>
	/// Reports download progress of the current entry (index 0). At rate 1 its size is folded into
	/// _resourcesSizeCheck; below 1 only a partial share is added. Example: 2,097,152 bytes at rate
	/// 0.5 with nothing finished gives 1,048,576 bytes, shown as 1.0 MB; with 3 entries total and 2
	/// left, nowDownCount is 3 - 2 + 1 = 2.
	/// </summary>
	public void setProgress(WWWEx.ENUM_PROGRESS_TYPE type, float rate)
	{
		ProgressType = type;
		switch (ProgressType)
		{
			case WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD:
				int nfSize = _updateResourcesApiList[0].size;
				float fileDownloadedSize = 0.0f;
				if (rate >= 1.0f)
				{
					fileDownloadedSize = _resourcesSizeCheck += nfSize;
				}
				else
				{
					fileDownloadedSize = _resourcesSizeCheck + (nfSize * rate);
				}
				fileDownloadedSize /= (1024.0f * 1024.0f);
				int nowDownCount = _resourcesApiTotalCount - _updateResourcesApiList.Count + 1;
				if (prologueScript != null)
				{
					prologueScript.SetProgressStatus(nowDownCount, _resourcesApiTotalCount, rate);
				}
				setProgressResourceData(fileDownloadedSize, _resourcesTotalSize, rate);
				break;
			case WWWEx.ENUM_PROGRESS_TYPE.UNZIP:
				break;
				case WWWEx.ENUM_PROGRESS_TYPE.API:
					break;
		}
	}

	#region 리소스체크팝업
	/// <summary>
	/// fileNow and fileTotal are megabytes: the total bar shows their ratio and the second bar the
	/// current file's rate, and the panel hides once both are full.
	/// </summary>
	private void setProgressResourceData(float fileNow, float fileTotal, float progressRate)
	{	
		_resourceProgressPanel.alpha = 1f;
		_resourceProgressPanel.cachedGameObject.SetActive (true);

		float tr = fileNow / fileTotal;

		string currentTotalResourceSize =  "{0}MB / {1}MB";
		_resourceLabel.text = CommonNew.StrBuilder1.AppendFormat (currentTotalResourceSize, fileNow.ToString ("N1"), fileTotal.ToString ("N1")).ToString();

		_resourceTotalSprite.fillAmount = tr;
		_resourceSprite.fillAmount = progressRate;


		if (fileNow >= fileTotal && progressRate >= 1.0f)
		{
			_resourceProgressPanel.cachedGameObject.SetActive(false);
		}
	}
	#endregion

	#endregion
	private void initData()
	{
		SingleInstance<NetworkManager>.Instance.IntroScript = this;
        IntroSpine.state.SetAnimation(0, "play1", false);
	}


    private void requestDataSets()
    {
        ProgressLabel.text = SingleInstance<StringManager>.Instance.getString("IntroCheckGameData");

		// When no previous update time is stored, "-1" is sent instead.
		string updatedTimeStr = SingleInstance<ClientDataManager>.Instance.getUserClientData ("updatedTime");
		
        if (string.IsNullOrEmpty(updatedTimeStr))
        {
            updatedTimeStr = "-1";
        }

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("updatedTime", updatedTimeStr);
        param.Add("info_no", LoadInfoDBCount.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("gamedata/load_info_db.php", param, responseDataSets, Popup_Loading.LoadingType.Background, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}

    private void responseDataSets(SimpleJSON.JSONNode data)
    {
        // Counted before deciding whether to request again, so the next request carries the
        // incremented info_no.
        LoadInfoDBCount++;

        SingleInstance<DBManager>.Instance.setInfoData(data);

		SimpleJSON.JSONNode updateTime = data ["updatedTime"];
        
        if (updateTime != null && updateTime.AsInt > InfoNowUpdateTime)
        {
            InfoNowUpdateTime = updateTime.AsInt;
        }

		SimpleJSON.JSONNode infoVer = data ["info_version"];
		
		if(infoVer != null)
		{
			SingleInstance<NetworkManager>.Instance.InfoDataVersion = infoVer.AsInt;
		}

        // With MaxLoadInfoDBCount at 3, requests for info_no 0, 1 and 2 run one after another.
        if (LoadInfoDBCount < MaxLoadInfoDBCount)
        {
            requestDataSets();
        }
        else
        {
            // Only a positive update time is saved, so a run in which no response carried one
            // leaves the stored value unchanged.
            if (InfoNowUpdateTime > 0)
            {
                SingleInstance<DBManager>.Instance.setUpdatedTimeInfo(InfoNowUpdateTime);
            }

			//인앱상품 결제 정보 로드
			PLServiceManager.InitInAppProduct ();
			//유저키 세팅
			ResponseUserLogin ();
        }
    }
	private void requestResourcesData()
	{
		ProgressLabel.text = SingleInstance<StringManager>.Instance.getString ("IntroCheckResourceVersion");

		// The version file holds one line of game version, resource version and number joined by
		// underscores; without a readable line, the defaults 1_-1_-1 are written and sent.
		string path = Path.Combine(GameManager.ExternalAssetPath, resourceAssetVerPath);
		string dir = Path.Combine(GameManager.ExternalAssetPath, "AssetBundle");

		if (!Directory.Exists(dir))
		{
			Directory.CreateDirectory(dir);
		}

		int game_ver = 1;
		int resource_ver = -1;
		int resource_no = -1;
		bool isExsit = false;
		if (File.Exists(path))
		{
			StreamReader reader = File.OpenText(path);
			string str = reader.ReadLine();
			if (!string.IsNullOrEmpty(str))
			{
				var dataStr = str.Split('_');
				// int.Parse throws if a field is not a number, and a line with fewer than three
				// parts throws on indexing.
				game_ver = int.Parse(dataStr[0]);
				resource_ver = int.Parse(dataStr[1]);
				resource_no = int.Parse(dataStr[2]);
				isExsit = true;
			}
			reader.Close();
		}

		if (!isExsit)
		{
			// 파일이 없으면 새로 만들자.
			FileStream fs = File.OpenWrite(path);
			fs.Position = 0;
			StreamWriter writer = new StreamWriter(fs);
			writer.Write(CommonNew.StrBuilder.AppendFormat("{0}_{1}_{2}", game_ver, resource_ver, resource_no).ToString());
			writer.Close();
			fs.Close();
		}
		SingleInstance<GameManager>.Instance.NoBackUpFlag(path);
		string platform = string.Empty;
		platform = "Android";
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add ("game_version", game_ver.ToString ());
		param.Add ("resource_version", resource_ver.ToString());
		param.Add ("resource_no", resource_no.ToString());
		param.Add ("resource_platform", platform);
		param.Add ("asset_version", resourceAssetVer.ToString ());
		SingleInstance<NetworkManager>.Instance.requestApi ("gamedata/load_game_resource.php", param, responseResourcesData, Popup_Loading.LoadingType.Background, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);

	}

	private void responseResourcesData(SimpleJSON.JSONNode data)
	{
		// Each resource is an array [game_version, resource_version, no, size in bytes, api].
		// Entries are appended, then the byte total becomes megabytes with a floor of 1, so
		// 524,288 bytes shows as 1.0 rather than 0.5.
		_resourcesApiTotalCount = data["resources"].Count;
		if (_resourcesApiTotalCount > 0){
			for (int i = 0; i < data["resources"].Count; ++i)
			{
				UpdateResourcesInfo info = new UpdateResourcesInfo ();
				info.game_version = data ["resources"] [i] [0].AsInt;
				info.resource_version = data ["resources"] [i] [1].AsInt;
				info.no = data ["resources"] [i] [2].AsInt;
				info.size = data ["resources"] [i] [3].AsInt;
				info.api = data ["resources"] [i] [4].Value;
				_resourcesTotalSize += info.size;
				_updateResourcesApiList.Add (info);
			}
			_resourcesTotalSize = Mathf.Max (1f, _resourcesTotalSize / (1024.0f * 1024.0f));
			//리소스 다운로드 ok?
			var popup = PopupInstance<Popup_Message>.Show();
			popup.setPopupConfirm(string.Format(SingleInstance<StringManager>.Instance.getString("IntroResourceDownloadMessage"), _resourcesTotalSize.ToString("N1")), StartResourceDownLoad, StopResourceDownLoad, null, null);
		}
		else
		{
			// With nothing to download, the prologue flag is set first, and the finish step then
			// sets _isCompleteDataSet, so its CheckStartAccessTerms call proceeds.
			SoundCallback();	
			setUpdateResourcesCheckFinish();
		}
	}

	private void StartResourceDownLoad()
	{
		VersionUIObject.SetActive (false);
		// Starts the download chain with a null response; the prologue runs alongside it only
		// while no isPrologueShow value is stored.
		checkUpdateResources (null);
		if (string.IsNullOrEmpty (SingleInstance<ClientDataManager>.Instance.getGameClientData("isPrologueShow"))) {
			SetPrologueStart ();
		} else {
			IsPrologueEnd = true;
		}
	}

	private void StopResourceDownLoad()
	{
		//앱 종료
		Application.Quit();
	}

	#region 프롤로그 관련 코드들
	/// <summary>
	/// The flag is stored before the prologue opens, so later launches skip it. The pass button
	/// shows only when a caller passes an object; the download flow passes none.
	/// </summary>
	public void SetPrologueStart(GameObject obj = null)
	{
		SingleInstance<ClientDataManager>.Instance.setGameClientData ("isPrologueShow", "true");	
		var prologueMakerResource = Resources.Load ("Prefabs/Prologue/PrologueMaker") as GameObject;
		prologueScript = SingleInstance<PopupManager>.Instance.addPopup (prologueMakerResource, true, false, false).GetComponent<PrologueMaker>();
		// SoundCallback marks the prologue done when it closes.
		prologueScript.ExitCallback = SoundCallback;
		if (obj == null) {
			prologueScript.PassButton.SetActive (false);
		} else {
			prologueScript.PassButton.SetActive (true);
		}
	}
	#endregion

	private void setUpdateResourcesCheckFinish()
	{
		ResourcesCheckFinish();
	}
	/// <summary>
	/// Runs once downloads are finished: it enables the asset bundle manager, makes every child
	/// NGUIAssetBundle (inactive ones included) load its bundle, and reloads strings before opening
	/// the terms gate.
	/// </summary>
	private void ResourcesCheckFinish()
	{
		VersionUIObject.SetActive (true);

		_resourceProgressPanel.cachedGameObject.SetActive(false);
		MonoSingleInstance<AssetBundleManager>.Instance.IsInit = true;
		NGUIAssetBundle[] gos = GetComponentsInChildren<NGUIAssetBundle>(true);
		for (int i = 0; i < gos.Length; i++)
		{
			gos[i].loadAssetBundle();
		}
		SingleInstance<StringManager>.Instance.InitResourceBundle();
		_isCompleteDataSet = true;
		CheckStartAccessTerms ();
	}

	private void CheckStartAccessTerms()
	{
		// Both flags are needed, so whichever of the download finish or the prologue end happens
		// last triggers the request.
		if (_isCompleteDataSet && IsPrologueEnd)
		{
			RequestAccessTerms ();
		}
	}

	private void RequestAccessTerms()
	{
		ProgressLabel.text = SingleInstance<StringManager>.Instance.getString("IntroCheckAccessTerm");
		Dictionary<string, string> param = new Dictionary<string, string>();	
		param.Add("AccessTime", Popup_AccessTerms.AccessTermsTime.ToString());

		SingleInstance<NetworkManager>.Instance.requestApi("gamedata/access_terms.php", param, ResponseAccessTerms, Popup_Loading.LoadingType.Background, WWWEx.ENUM_PROGRESS_TYPE.API, false, true);
	}

	/// <summary>
	/// When new terms come back, they are stored from access[0] and an agree popup gets the new
	/// time from access[1]; the intro UI is refreshed either way.
	/// </summary>
	private void ResponseAccessTerms(SimpleJSON.JSONNode data)
	{
		SimpleJSON.JSONNode access = data["access_terms"];
		if (access != null)
		{
			SingleInstance<DBManager>.Instance.setAccessTerm(access[0][0].Value, access[0][1].Value, access[0][2].Value);
			Popup_AccessTerms popup = PopupInstance<Popup_AccessTerms>.Show();
			popup.Type  = Popup_AccessTerms.ENUM_ACCESSTERMS_TYPE.AGREE;
			popup.NewAccessTermsTime = access [1].AsInt;
		}
		UpdateIntroUI ();
	}

	/// <summary>
	/// A NONE platform shows the platform buttons; any other platform shows the auto-login prompt,
	/// with guest-specific text. The server area shows either a select prompt or the server name,
	/// looked up as "ServerName" plus the numeric server type and tinted for two known servers.
	/// </summary>
	private void UpdateIntroUI()
	{
		ServerSelectObj.SetActive (false);
		if (SavePlatform == GameManager.ENUM_LOGIN_PLATFORM.NONE) {
			PlatformLoginObj.SetActive (true);
			AutoLoginObj.SetActive (false);
			ProgressLabel.cachedGameObject.SetActive (false);
		} else {
			AutoLoginObj.SetActive (true);
			PlatformLoginObj.SetActive (false);
			ProgressLabel.cachedGameObject.SetActive (true);
			ProgressLabelTween.enabled=true;
			switch (SavePlatform) {
			case GameManager.ENUM_LOGIN_PLATFORM.GUEST:
				ProgressLabel.text = SingleInstance<StringManager>.Instance.getString ("IntroTouchGuestToStart");
				break;
			default:
				ProgressLabel.text = SingleInstance<StringManager>.Instance.getString ("IntroTouchToStart");
				break;
			}
		}

		if (SingleInstance<GameManager>.Instance.ServerType == GameManager.ENUM_SERVER_TYPE.NONE) {
			ServerSelectLabel.cachedGameObject.SetActive (true);
			ServerConnectObj.SetActive (false);
		} else {
			ServerSelectLabel.cachedGameObject.SetActive (false);
			ServerConnectObj.SetActive (true);
			ServerNameLabel.text = SingleInstance<StringManager>.Instance.getString (
				CommonNew.StrBuilder.AppendFormat ("ServerName{0}", (int)SingleInstance<GameManager>.Instance.ServerType).ToString ());
			switch (SingleInstance<GameManager>.Instance.ServerType) {
			case GameManager.ENUM_SERVER_TYPE.ERASHED:
				ServerNameLabel.color = new Color (103f / 255f, 231f / 255f, 254f / 255f);
				break;
			case GameManager.ENUM_SERVER_TYPE.GRASHED:
				ServerNameLabel.color = new Color (1f, 85f / 255f, 101f / 255f);
				break;
			}

		}	
	}

	/// <summary>
	/// Signs out of whichever platform GameManager records, then resets both GameManager and
	/// SavePlatform to NONE so the platform buttons return.
	/// </summary>
	private void onClickPlatformSwitch()
	{
		switch (SingleInstance<GameManager>.Instance.LoginType)
		{
		case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
		case GameManager.ENUM_LOGIN_PLATFORM.IOS:
			PLServiceManager.GamePlatformInstance.signOut ();
			break;
		case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
			PLServiceManager.FacebookInstance.signOut();
			break;
		}
		SingleInstance<GameManager>.Instance.LoginType = GameManager.ENUM_LOGIN_PLATFORM.NONE;
		SavePlatform = SingleInstance<GameManager>.Instance.LoginType;
		UpdateIntroUI ();
	}

	/// <summary>
	/// SavePlatform is set before the UI refresh so the auto-login prompt appears while the sign-in
	/// proceeds.
	/// </summary>
	private void onClickPlatformLogin(GameManager.ENUM_LOGIN_PLATFORM platform)
	{	
		SavePlatform = platform;
		UpdateIntroUI ();
		requestDataUser ();
	}

	private void requestDataUser()
	{
		// Without a server, the login waits for the server popup, whose exit callback returns here
		// through ResponseServerSelect.
		if (SingleInstance<GameManager>.Instance.ServerType == GameManager.ENUM_SERVER_TYPE.NONE) {
			//서버 타입이 없으면 서버 선택
			PopupInstance<Popup_ServerSelect>.Show ().exitCallback = this.ResponseServerSelect;
		} else {
			ProgressLabel.text = SingleInstance<StringManager>.Instance.getString ("IntroLoginMessage");
			ProgressLabelTween.enabled = false;
			ProgressLabel.alpha = 1f;
			switch (SavePlatform) {
			case GameManager.ENUM_LOGIN_PLATFORM.GUEST:
				// A stored guest key logs in directly; with none, a warning popup either confirms
				// logging in with an empty key or cancels back to the platform buttons.
				SaveGuestKey = SingleInstance<ClientDataManager>.Instance.getUserClientData ("GUEST_KEY");
				if (string.IsNullOrEmpty (SaveGuestKey)) {
					SaveGuestKey = string.Empty;
					PopupInstance<Popup_Message>.Show ().setPopupConfirm (SingleInstance<StringManager>.Instance.getString ("IntroGuestWarningMessage"), ResponseGuestLogin, ResponseGuestLoginFail, null, null);
				} else {
					ResponseGuestLogin ();
				}
                    break;
			default:
				// PlatformEvent is switched on with the failure handler before sign-in and
				// switched off in ResponseLogin or onFailLoginPlatform.
				MonoSingleInstance<PlatformManager>.Instance.PlatformEvent (true, onFailLoginPlatform);
				switch (SavePlatform) {
				case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
				case GameManager.ENUM_LOGIN_PLATFORM.IOS:
					PLServiceManager.GamePlatformInstance.signIn(()=>{
						ResponseLogin (PLServiceManager.GamePlatformInstance.user.id);
					}, onFailLoginPlatform);
					break;
				case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
					// An existing Facebook session is reused without another sign-in.
					if (PLServiceManager.FacebookInstance.IsLoggedIn) {
						ResponseLogin (PLServiceManager.FacebookInstance.UserId);
					} else {
						PLServiceManager.FacebookInstance.signIn(()=>{
							ResponseLogin (PLServiceManager.FacebookInstance.UserId);
						} , onFailLoginPlatform, onFailLoginPlatform);
					}
					break;
				}
				break;
			}
		}
	}

	private void ResponseGuestLogin()
	{
		ResponseLogin (SaveGuestKey);
	}

	private void ResponseGuestLoginFail()
	{
		onClickPlatformSwitch ();
	}

	private void ResponseServerSelect()
	{
		UpdateIntroUI ();
		requestDataUser ();
	}

	/// <summary>
	/// Commits the platform to GameManager only now that an id exists, shows the blocking popup,
	/// and starts the info-table loads; ResponseUserLogin hides the popup at the end of that chain.
	/// </summary>
	private void ResponseLogin(string Id)
	{
		MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(false, null);
		PopupInstance<Popup_Prevent>.Show();
        SingleInstance<GameManager>.Instance.LoginType = SavePlatform;
        UserPlatformId = Id;
		requestDataSets();
	}

	/// <summary>
	/// Ends the chain: it hides the blocking popup, resets scenario, account and game data, then
	/// sends the account login with the stored id and platform.
	/// </summary>
	private void ResponseUserLogin()
	{
		PopupInstance<Popup_Prevent>.Hide();
		MonoSingleInstance<ScenarioManager>.Instance.initDatas();
		//유저 데이터 초기화
		MonoSingleInstance<AccountManager>.Instance.initDB();
		SingleInstance<GameManager>.Instance.init();
		MonoSingleInstance<AccountManager>.Instance.RequestLogin(UserPlatformId, SingleInstance<GameManager>.Instance.LoginType, ProgressLabel);
	}
	/// <summary>
	/// Clears GameManager's login type, refreshes the UI and switches PlatformEvent off after a
	/// failed platform sign-in.
	/// </summary>
	void onFailLoginPlatform()
	{
		SingleInstance<GameManager>.Instance.LoginType = GameManager.ENUM_LOGIN_PLATFORM.NONE;
		UpdateIntroUI ();
		MonoSingleInstance<PlatformManager>.Instance.PlatformEvent (false, null);
	}
	//Resource
	#region 추가 리소스 체크

	public void checkResourceVersion()
	{
		// Records entry 0 as applied by overwriting the version file (length set to 0 first so no
		// old text remains), then removes it so checkUpdateResources fetches the next entry.
		if (_updateResourcesApiList.Count > 0)
		{
			string path = Path.Combine(Application.persistentDataPath, resourceAssetVerPath);
			FileStream fs = File.OpenWrite(path);
			fs.SetLength(0);
			fs.Flush();
			fs.Position = 0;
			StreamWriter writer = new StreamWriter(fs);
			writer.Write(CommonNew.StrBuilder.AppendFormat("{0}_{1}_{2}", _updateResourcesApiList[0].game_version, _updateResourcesApiList[0].resource_version, _updateResourcesApiList[0].no).ToString());
			writer.Close();
			fs.Close();
			_updateResourcesApiList.RemoveAt(0);
		}
	}

	/// <summary>
	/// Requests entry 0 and passes itself as the callback, looping until the list is empty; the
	/// list only shrinks through checkResourceVersion, and once it is empty the finish step runs.
	/// </summary>
	private void checkUpdateResources(SimpleJSON.JSONNode data)
	{
		if (_updateResourcesApiList.Count > 0)
		{
			SingleInstance<NetworkManager>.Instance.requestResources(_updateResourcesApiList[0].api, null, this.checkUpdateResources, Popup_Loading.LoadingType.Background);
		}
		else
		{
			setUpdateResourcesCheckFinish();
		}
	}

	#endregion

    private void onClickServerChange()
    {
      // The server popup only refreshes the UI on exit; it does not start a login.
      var popup =   PopupInstance<Popup_ServerSelect>.Show();
        popup.exitCallback = UpdateIntroUI;
    }
}
