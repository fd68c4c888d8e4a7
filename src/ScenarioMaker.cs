/*
 * Plays scripted dialogue scenes inside a popup and, in an editor mode, builds and saves them as
 * JSON files. SetScenario loads a JSON text asset from an asset bundle, and JsonScenarioInfo
 * appends its talks to scenarioMakerList. After an optional delay, PlayTalk runs PlayTalkExecute,
 * either directly or through ScenarioManager's character-event check. The first talk opens with a
 * title card in StartEventRator; every talk then goes through IllustTalkRator, which picks an
 * enter, same-speaker or swap animation and types the text in CommentTextUpdateRator. Shared state
 * ties these steps together: nowTalkCount is a 1-based index into scenarioMakerList, makerInfo is
 * the current entry, and isPreventTouch gates taps and restarts the next-marker loop. SetClickNext
 * either advances or ends through FinishTalkEvent, FinishEffectRator and FinishCallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.IO;
using System.Text;
using SimpleJSON;

public class ScenarioMaker : PopupInstance<ScenarioMaker>
{
	/// <summary>
	/// When non-null, a ScreenButton tap passes the current makerInfo to this delegate instead of
	/// calling SetClickNext, so the delegate decides whether the talk advances.
	/// </summary>
	private ScenarioMakerDelegate scenarioDelegate = null;	// 나레이션 델리게이트

	/// <summary>
	/// Side of the last talker that entered through IllustTalkInnerRator (0 is left).
	/// SetScenarioTalkViewControl compares it with the current talk's side.
	/// </summary>
	private int lastTalkerPos = 0;		

	/// <summary>
	/// Invoked once by FinishEffectRator after the closing fade. SetScenario overwrites it on every
	/// call.
	/// </summary>
	public System.Action FinishCallback = null;

	[HideInInspector]
	public List<ScenarioMakerInfo> scenarioMakerList = new List<ScenarioMakerInfo>();		// 시나리오메이커 리스트
	[HideInInspector]
	public ScenarioMakerInfo makerInfo = new ScenarioMakerInfo();				// 현재 설정중인 메이커 정보

	[HideInInspector]
	public Transform labelAreaTrans = null;										// 이름 및 대사 레이블 트랜스폼

	[HideInInspector]
	public bool isAutoPlay = false;												// 오토 플레이 인가
	[HideInInspector]
	public string scenarioTitle = "";											// 시나리오 타이틀

	[HideInInspector]
	public string scenarioFinishTitle = "";										// 시나리오 마지막 타이틀

	[HideInInspector]
	public string scenarioStartSoundBgBundle = "";								// 시나리오 시작 사운드 번들
	[HideInInspector]
	public string scenarioStartSoundBgFile = "";								// 시나리오 시작 사운드 파일
	[HideInInspector]
	public string scenarioStartImageBgBundle = "";								// 시나리오 시작 이미지 번들
	[HideInInspector]
	public string scenarioStartImageBgFile = "";								// 시나리오 시작 이미지 파일
	[HideInInspector]
	public string scenarioStartImageBoxBundle = "";								// 시나리오 시작 이미지 박스 번들
	[HideInInspector]
	public string scenarioStartImageBoxFile = "";								// 시나리오 시작 이미지 박스 파일

	public AudioSource scenarioCountryTalkAudio = null;

	[HideInInspector]
	public int nowTalkCount = 0;						// 현재 대사 번호

	[HideInInspector]
	public int scenarioNo = 0;

	[HideInInspector]
	public int scenarioStep = 0;

	[HideInInspector]
	public int tutorialTalkNo = 0;
	
	[HideInInspector]
	public bool isMakeStartTalk = false;									// 스타트톡을 만들었는지

	/// <summary>
	/// Set when the first talk starts its title card and cleared by RemoveAllMaker.
	/// </summary>
	private bool isScenarioStartEvent = false;
	/// <summary>
	/// In maker mode the background sprites are not cleared on load, and FinishTalkEvent neither
	/// locks touch nor runs FinishEffectRator. FinishCallback and background-sound recovery
	/// therefore do not happen through FinishTalkEvent.
	/// </summary>
	private bool isScenarioMakerMode = false;										// 시나리오 메이커 모드인지
	/// <summary>
	/// Once FinishTalkEvent sets this, ClickButton and SetClickNext ignore input and isPreventTouch
	/// no longer restarts the next marker. Only setBasicUiInvisible clears it.
	/// </summary>
	private bool isFinishTalkEvent = false;										// 다음 대사로 넘겨

	[HideInInspector]
	public UIPanel scenarioMakerPanel = null;

	[HideInInspector]
	public UISprite leftNameLabelBg = null;
	[HideInInspector]
	public UILabel leftNameLabel = null;

	[HideInInspector]
	public UILabel commentLabel = null;

	[HideInInspector]
	public UIButton passButton = null;
	[HideInInspector]
	public UISprite autoButtonSprite = null;
	[HideInInspector]
	public UISprite passButtonSprite = null;

	[HideInInspector]
	public UILabel autoButtonLebel = null;
	[HideInInspector]
	public UILabel passButtonLebel = null;

	[HideInInspector]
	public UISprite textBgSprite = null;
	[HideInInspector]
	public UISprite etcBgSprite = null;

	[HideInInspector]
	public UISprite coverSprite = null;					// 시나리오 시작 시 보이는 화면 커버

	[HideInInspector]
	public UILabel chapterLabel = null;					// 시나리오 시작 시 보이는 '에피소드1' 레이블
	[HideInInspector]
	public UILabel titleLabel = null;					// 시나리오 시작 시 보이는 '타이틀' 레이블
	[HideInInspector]
	public UISprite titleLineSprite = null;				// 시나리오 시작 시 보이는 '타이틀'아래 밑줄 스프라이트

	[HideInInspector]
	public UISprite illustLeft = null;			// 왼쪽
	[HideInInspector]
	public UISprite illustRight = null;		// 오른쪽

	[HideInInspector]
	public ShakeScript illustAreaLeftShake = null;
	[HideInInspector]
	public ShakeScript illustAreaRightShake = null;

	[HideInInspector]
	public UISprite nextMarker = null;					// 다음 대사 넘기기 마커

	[HideInInspector]
	public UISprite bgSprite1 = null;					// 배경용 스프라이트
	[HideInInspector]
	public UISprite bgSprite2 = null;					// 배경용 스프라이트

	[HideInInspector]
	public SkeletonAnimation emoticonSkeletonLeft = null;
	[HideInInspector]
	public SkeletonAnimation emoticonSkeletonRight = null;

	[HideInInspector]
	public Common_Cached boxArea = null;
	[HideInInspector]
	public UISprite boxCoverSprite = null;
	[HideInInspector]
	public UISprite boxItemSprite = null;
	[HideInInspector]
	public UIPanel boxItemPanel = null;

	/// <summary>
	/// Backing value for isBasicUiStatus. setBasicUiInvisible writes it directly so that the next
	/// change to true fades the UI in.
	/// </summary>
	private bool basicUiStatus = false;										// 하단 대사창 + 상단 버튼들 ON / OFF
	private bool isTalkStartEventExecute = false;
	/// <summary>
	/// Last talker number shown on each side, recorded by SetSaveStatus. IllustTalkInnerRator
	/// compares against these to detect a repeat speaker; initDatas calls SetSaveStatus(null),
	/// which leaves them unchanged.
	/// </summary>
	private int prevLeftTalkerNo = 0;
	private int prevRightTalkerNo = 0;

	private bool preventTouch = false;
	/// <summary>
	/// Clearing the lock while the scenario is not finished restarts NextMarkerRator from a fully
	/// opaque, zero-scale marker. Setting it, or any set after the finish, stops the loop and hides
	/// the marker, but only while the GameObject is active. The coroutine is started by name so
	/// that StopCoroutine("NextMarkerRator") can find it.
	/// </summary>
	public bool isPreventTouch
	{
		get { return preventTouch; }
		set
		{
			preventTouch = value;

			if (!preventTouch && !isFinishTalkEvent)
			{
				StopCoroutine("NextMarkerRator");

				nextMarker.alpha = 1.0f;
				nextMarker.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

				StartCoroutine("NextMarkerRator");
			}
			else
			{
				if(gameObject.activeSelf)
				{
					StopCoroutine("NextMarkerRator");
					nextMarker.alpha = 0.0f;
				}

			}
		}
	}

	/// <summary>
	/// Full formatted comment text. setCommentTextComplete shows it when a tap skips the typing
	/// effect.
	/// </summary>
	private string strLastText = string.Empty;
	/// <summary>
	/// True while the comment is being typed. The next ClickButton call then completes the text and
	/// does nothing else.
	/// </summary>
	private bool isTextUpdating = false;
	/// <summary>
	/// Typing click sound, played on every third typing step.
	/// </summary>
	private AudioClip textEffect = null;

	/// <summary>
	/// Set whenever a scenario background sound is started, so that FinishEffectRator restores the
	/// previous background sound exactly once.
	/// </summary>
	private bool isRecoverBgSound = false;

	/// <summary>
	/// When this scene is loaded, PlayTalk and SetClickNext run their coroutines directly instead
	/// of going through ScenarioManager.
	/// </summary>
	private string makerSceneName = "ScenarioMakerScene";

	/// <summary>
	/// Player nickname captured by SetScenario. It replaces the [nickname] token, with a fixed
	/// fallback when empty.
	/// </summary>
	private string strNick = string.Empty;

	private static Dictionary<string, int> alphaCheckDic;


	/// <summary>
	/// Character name per talker number. Talker 0, and any talker resolved with no Ability, maps to
	/// an empty string. RemoveAllMaker does not clear it, so entries persist for the life of the
	/// component.
	/// </summary>
	private Dictionary<int, string> talkerNicDic = new Dictionary<int, string>();

	/// <summary>
	/// Resting illustration scale. The scale animations keep the sign of the current x scale so
	/// that mirrored sprites stay mirrored.
	/// </summary>
	private float ilustBasicScale = 1f;

	/// <summary>
	/// Sets the PopupInstance static settings for this popup, including the prefab path it is
	/// loaded from.
	/// </summary>
	static ScenarioMaker()
	{
		_IsPreventTouch			= true;
		_IsBg					= false;
		_IsBgExit				= false;
		_PopupName				= "Prefabs/Scenario/ScenarioMaker";
	}

	/// <summary>
	/// Runs the base initialisation, disables exit, hides and resets every widget through
	/// OnceInitDatas, and loads the typing sound from Resources.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();

		IsEnableExit			= false;

		OnceInitDatas();

		textEffect = Resources.Load( "Sound/Effect/text_sound", typeof(AudioClip) ) as AudioClip;
	}

	/// <summary>
	/// Starts a BasicUiEffectRator fade only when the value actually changes. Setting the same
	/// value again just reassigns it.
	/// </summary>
	private bool isBasicUiStatus
	{
		get
		{
			return this.basicUiStatus;
		}

		set
		{
			if (this.basicUiStatus == false && value == true)
			{
				StartCoroutine(BasicUiEffectRator(value));
			}
			else if (this.basicUiStatus == true && value == false)
			{
				StartCoroutine(BasicUiEffectRator(value));
			}

			

			this.basicUiStatus = value;
		}

	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
	}

	/// <summary>
	/// Waits one frame, then turns auto play off if nowTalkCount is one past the end of the list.
	/// With auto play on, it waits 3 unscaled seconds and calls SetClickNext. It then pulses the
	/// marker, waits 1 second and starts itself again by name, which forms a loop that only
	/// StopCoroutine("NextMarkerRator") in isPreventTouch ends.
	/// </summary>
	private IEnumerator NextMarkerRator()
	{
		yield return null;

		if (nowTalkCount - 1 == scenarioMakerList.Count)
		{
			isAutoPlay = false;
		}
		

		if (isAutoPlay == true)
		{
			float timer = 0.0f;
			while (true)
			{
				timer += Time.unscaledDeltaTime;

				// Unscaled time is used, so auto play keeps its 3-second pace even when
				// Time.timeScale is 0.
				if (timer > 3)
					break;

				yield return null;
			}

			SetClickNext();
		}
		
		if(nextMarker != null)
		{
			StaticCoroutine.Instance.PingPong(nextMarker.gameObject);
		}
		
		{
			float timer = 0.0f;
			while (true)
			{
				timer += Time.unscaledDeltaTime;
				if (timer > 1.0f)
					break;

				yield return null;
			}
		}
		// Restarted by string name so that the next isPreventTouch change can stop the new
		// instance.
		StartCoroutine("NextMarkerRator");

		


	}

	//-------------------------------------------
	// 튜토리얼
	//-------------------------------------------
	public void SetTutorialTalk(int scenarioNo, int scenarioStep, int tutorialTalkNo, System.Action callback = null)
	{
		// Builds the talk name from the three numbers, so (1, 2, 3) gives "1_2_3". SetScenario
		// then looks for bundle "Tutorial_1_2_3_Tutorial_" followed by the GameLanguage value, and
		// file "Tutorial_1_2_3".
		string strTalkName = scenarioNo + "_" + scenarioStep + "_" + tutorialTalkNo;
		SetScenario(strTalkName, callback, false, 0.0f, true);
	}
	//--------------------------------------------

	public void SetScenario(string strTalkName, System.Action callback = null, bool isMakerMode = false, float talkDelay = 0.0f, bool isTutorialTalk = false)
	{
		// SetScenario loads the scenario text asset, parses it and schedules the first talk after
		// talkDelay seconds. The parsed talks are appended to scenarioMakerList and nowTalkCount
		// is incremented, so the component must be empty, as after RemoveAllMaker, for talk 1 to
		// be the first entry.
		strNick = string.Format("{0}", MonoSingleInstance<AccountManager>.Instance.Player.NickName);

		
		// The emoticon skeletons receive their Spine data lazily, the first time a scenario is
		// set.
		if (emoticonSkeletonLeft.state == null)
		{
			SingleInstance<SpineManager>.Instance.ChangeSpine(emoticonSkeletonLeft, "Emoticon", "EmoticonSkeletonData");
		}
		if(emoticonSkeletonRight.state == null)
		{
			SingleInstance<SpineManager>.Instance.ChangeSpine(emoticonSkeletonRight, "Emoticon", "EmoticonSkeletonData");
		}

		// Locks input until the first talk finishes animating and PreventTouchFalseRator releases
		// it.
		isPreventTouch = true;

		this.FinishCallback = callback;
		this.isScenarioMakerMode = isMakerMode;

		// Normal play starts from hidden backgrounds, while maker mode keeps whatever background
		// is on screen.
		if (this.isScenarioMakerMode == false)
		{
			bgSprite1.alpha = 0.0f;
			bgSprite2.alpha = 0.0f;
		}

		string strBundleNm = string.Empty;
		string strFileNm = string.Empty;

		if (isTutorialTalk == false)
		{
			// For strTalkName "3_1" the bundle is "Scenario_3_1_Scenario_" followed by the
			// GameLanguage value, and the asset is "Scenario_3_1".
			strBundleNm = CommonNew.StrBuilder2.AppendFormat("Scenario_{0}_Scenario_{1}", strTalkName, SingleInstance<GameManager>.Instance.GameLanguage).ToString();
			strFileNm = CommonNew.StrBuilder2.AppendFormat("Scenario_{0}", strTalkName).ToString();
		}
		else
		{
			strBundleNm = CommonNew.StrBuilder2.AppendFormat("Tutorial_{0}_Tutorial_{1}", strTalkName, SingleInstance<GameManager>.Instance.GameLanguage).ToString();
			strFileNm = CommonNew.StrBuilder2.AppendFormat("Tutorial_{0}", strTalkName).ToString();
		}

		TextAsset asset = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<TextAsset>(strBundleNm, strFileNm, true);
		// If the asset is missing, the call returns with FinishCallback stored and touch still
		// locked, and no talk is played.
		if (asset != null)
		{
			// 이미 로드되어 있는 번들은 언로드 한다
			MonoSingleInstance<AssetBundleManager>.Instance.AssetUnload(strBundleNm);
		}
		else
		{
			return;
		}
			
		string strJsonData = asset.text;
		// An empty text asset likewise plays nothing.
		if (strJsonData.Length > 0)
		{
			JSONNode jsonNode = JSON.Parse(strJsonData);
			JsonScenarioInfo(jsonNode);

			StartCoroutine(ScenarioPlayTalkRator(talkDelay));
			
		}
	}

	/// <summary>
	/// Waits talkDelay unscaled seconds, then calls PlayTalk. With talkDelay 0, the first non-zero
	/// frame delta already exceeds it, so PlayTalk runs without waiting a frame.
	/// </summary>
	private IEnumerator ScenarioPlayTalkRator(float talkDelay)
	{
		{
			float timer = 0.0f;
			while (true)
			{
				timer += Time.unscaledDeltaTime;
				if (timer > talkDelay)
					break;

				yield return null;
			}
			PlayTalk();
		}
	}

	/// <summary>
	/// Called once from onInit to hide the basic UI instantly and clear every widget.
	/// </summary>
	private void OnceInitDatas()
	{
		setBasicUiInvisible();
		initDatas();
	}

	/// <summary>
	/// Hides the dialogue box, name tag and buttons instantly and greys the auto and pass labels.
	/// It clears the finish flag and moves the box image area back to y = 160. Writing
	/// basicUiStatus directly skips the fade, so the later isBasicUiStatus = true fades in from
	/// zero.
	/// </summary>
	private void setBasicUiInvisible()
	{
		this.isFinishTalkEvent = false;

		autoButtonLebel.color = new Color(155f / 255f, 155f / 255f, 155f / 255f);
		passButtonLebel.color = new Color(155f / 255f, 155f / 255f, 155f / 255f);
		autoButtonSprite.spriteName = "autoplay_icon_off";

		this.basicUiStatus = false;

		leftNameLabelBg.alpha = 0f;

		textBgSprite.alpha = 0f;
		etcBgSprite.alpha = 0f;
		autoButtonLebel.alpha = 0f;
		passButtonLebel.alpha = 0f;
		autoButtonSprite.alpha = 0f;
		passButtonSprite.alpha = 0f;

		this.boxArea.cachedTransform.localPosition = new Vector3(0, 160, 0);
		this.boxCoverSprite.alpha = 0f;
		this.boxItemSprite.alpha = 0f;
	}

	/// <summary>
	/// Fades the basic UI over 0.5 unscaled seconds. Fading in uses an ease-out sine, so at 0.25 s
	/// t = sin(π/4) ≈ 0.71; fading out uses an ease-in cosine. The name background fades only when
	/// a name is shown, and the comment label fades only when turning off, because the typing
	/// coroutine reveals it when turning on.
	/// </summary>
	private IEnumerator BasicUiEffectRator(bool isOn)
	{
		float lerpTime = 0.5f;
		float currentLerpTime = 0f;

		float startValue = 0.0f;
		float endValue = 1.0f;

		if (isOn == false)
		{
			startValue = 1.0f;
			endValue = 0.0f;
		}
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			float t = currentLerpTime / lerpTime;

			if (isOn == true)
			{
				t = Mathf.Sin(t * Mathf.PI * 0.5f);
			}
			else
			{
				t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
			}

			float toValue = Mathf.Lerp(startValue, endValue, t);
			
			if(leftNameLabel.text.Length > 0)
			{
				leftNameLabelBg.alpha = toValue;
			}
			
			textBgSprite.alpha = toValue;
			etcBgSprite.alpha = toValue;
			autoButtonLebel.alpha = toValue;
			passButtonLebel.alpha = toValue;
			autoButtonSprite.alpha = toValue;
			passButtonSprite.alpha = toValue;

			if(isOn == false)
			{
				commentLabel.alpha = toValue;
			} 
			leftNameLabel.alpha = toValue;

			if ( isFinish )
			{
			    break;
			}
			else
			{
			    yield return null;
			}
		}
	}

	/// <summary>
	/// Clears every visual (backgrounds, title card, next marker, both illustrations, name and
	/// comment) but leaves the talk list, counters and previous-talker numbers alone.
	/// </summary>
	public void initDatas()
	{
		isTextUpdating = false;

		bgSprite1.alpha = 0f;
		bgSprite2.alpha = 0f;

		this.coverSprite.alpha = 0f;
		

		this.chapterLabel.text = string.Empty;
		this.titleLabel.text = string.Empty;
		this.titleLineSprite.alpha = 0f;

		nextMarker.cachedTransform.localScale = new Vector3(0, 0, 0);
		nextMarker.alpha = 0f;
		
		// A null atlas marks an illustration slot as empty. IllustTalkRator and
		// IllustTalkInnerRator test this to choose between the enter and swap animations.
		illustLeft.atlas = null;
		illustRight.atlas = null;

		illustLeft.spriteName = string.Empty;
		illustRight.spriteName = string.Empty;

		leftNameLabel.text = string.Empty;

		commentLabel.text = string.Empty;

		SetSaveStatus(null);
	}



	/// <summary>
	/// A talkerName set in the talk data overrides the character name. An empty name hides the name
	/// background. The background is padded 45 wider and 30 taller than the label, the basic UI is
	/// faded in, and the label area sits at y = 221 with x = 100 for a left talker (pos 0) or -100
	/// otherwise.
	/// </summary>
	private void setCharacterName(string strName, ScenarioMakerInfo makerInfo)
	{
		if(string.IsNullOrEmpty(makerInfo.scenarioTalkerName) == false)
		{
			strName = makerInfo.scenarioTalkerName;
		}

		if(string.IsNullOrEmpty(strName) == true)
		{
			leftNameLabelBg.alpha = 0.0f;
		}

		leftNameLabel.text = strName;
		leftNameLabelBg.width = leftNameLabel.width + 45;	// 여백 추가
		leftNameLabelBg.height = leftNameLabel.height + 30;	// 여백 추가

		isBasicUiStatus = true;

		Vector3 labelAreaBasicPos = new Vector3(0, 221, 0);

		if(makerInfo.talkerPosKind == 0)	// 말하는 사람이 왼쪽에 있을 때에는 이름박스와 글자를 왼쪽에 붙여준다
		{
			labelAreaBasicPos.x = 100;
		}
		else								// 말하는 사람이 오른쪽에 있을 때에는 이름박스와 글자를 오른쪽에 붙여준다
		{
			labelAreaBasicPos.x = -100;
		}

		labelAreaTrans.localPosition = labelAreaBasicPos;
	}

	/// <summary>
	/// Stops the typing coroutine and either shows the whole strLastText at once or clears the
	/// label.
	/// </summary>
	public void setCommentTextComplete(bool isOnText = true)
	{
		StopCoroutine("CommentTextUpdateRator");

		this.isTextUpdating = false;
		if (isOnText == true)
		{
			commentLabel.text = strLastText;
		}
		else
		{
			commentLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Prepares a comment for typing. Literal backslash-n pairs become real newlines, and
	/// [nickname] becomes the nickname wrapped in NGUI colour markup, a bracketed six-digit hex
	/// colour before the nickname followed by [-]. It plays the country voice line, restarts typing
	/// by name so it can be stopped by name, and records the full text for skipping.
	/// </summary>
	private void setCommentTextLabel(ScenarioMakerInfo makerInfo)
	{
		string commentString = makerInfo.textComment;
		commentString = commentString.Replace("\\n", System.Environment.NewLine);
		this.commentLabel.text = string.Empty;

		if(commentString.Contains("[nickname]") == true)
		{
			if (string.IsNullOrEmpty(strNick))
			{
				strNick = "User Nick";
			}

			string strOnOpenChageColorStr = CommonNew.StrBuilder.AppendFormat("[{0}]{1}[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.YELLOW)), strNick).ToString();
			commentString = commentString.Replace("[nickname]", strOnOpenChageColorStr);
		}

		CountryVoiceManager.CountryScenarioTalk(scenarioCountryTalkAudio, makerInfo);

		StopCoroutine("CommentTextUpdateRator");
		StartCoroutine("CommentTextUpdateRator", commentString);
		this.strLastText = commentString;
		this.isTextUpdating = true;

	}

	/// <summary>
	/// Reveals one more character every 0.03 unscaled seconds and plays the click sound when the
	/// counter is a multiple of 3. When the counter is at '[', NGUIText.ParseSymbol may advance
	/// finishInfo past a recognised markup tag, so tags are never shown half-typed. For
	/// "[ff0000]Hi", the first step shows the whole tag and jumps to 9, and the next step shows
	/// "[ff0000]H". At the end it calls setCommentTextComplete.
	/// </summary>
	private IEnumerator CommentTextUpdateRator(string strComment)
	{
		int TextShowCount = 0;
		while (true)
		{
			float delayTime = 0.0f;
			while (true)
			{
				// Callers set the label alpha to 0 before typing, and this makes the label visible
				// once the first step begins.
				commentLabel.alpha = 1.0f;

				delayTime += Time.unscaledDeltaTime;
				if (delayTime > 0.03f)
					break;

				yield return null;
			}

			// Ending through setCommentTextComplete replaces the partial text with strLastText and
			// clears isTextUpdating.
			if (TextShowCount >= strComment.Length)
			{
				setCommentTextComplete(true);
				break;
			}

			int finishInfo = TextShowCount;
			if (strComment[TextShowCount] == '[')
			{
				NGUIText.ParseSymbol(strComment, ref finishInfo);
			}
			string strShowText = strComment.Substring(0, finishInfo);

			// A plain character, or an unrecognised '[', advances by one. A parsed tag skips to
			// the character after it.
			if (finishInfo == TextShowCount)
			{
				TextShowCount++;
			}
			else
			{
				TextShowCount = finishInfo + 1;
			}

			commentLabel.text = strShowText;

			if(TextShowCount % 3 == 0)
			{
				SingleInstance<SoundManager>.Instance.playEffect(textEffect, true, 0.3f);
			}


			yield return null;
		}
	}

	/// <summary>
	/// Records the speaker for its side so that the next talk on that side can be recognised as the
	/// same speaker. A null argument changes nothing.
	/// </summary>
	private void SetSaveStatus(ScenarioMakerInfo info)
	{
		if (info != null)
		{
			if(info.talkerPosKind == 0)
			{
				prevLeftTalkerNo = info.scenarioTalkerNo;
			}
			
			else
			{
				prevRightTalkerNo = info.scenarioTalkerNo;
			}
		}
	}

	/// <summary>
	/// Starts one talk. Talk 1 first resets the widgets and hides the basic UI. Touch is locked,
	/// and every talker number in the list not yet cached gets its name from
	/// Ability.mInfo.CharName, so each name is looked up once. Talk 1 then runs the opening title
	/// card, which calls IllustTalkRator itself, and later talks go straight to IllustTalkRator.
	/// </summary>
	private IEnumerator PlayTalkExecute()
	{
		this.commentLabel.text = string.Empty;

		if (nowTalkCount == 1)
		{
			initDatas();
			setBasicUiInvisible();
		}

		isPreventTouch = true;
		this.isFinishTalkEvent = false;

		for (int ix = 0; ix < scenarioMakerList.Count; ix++)
		{
			string strChaNick = null;
			Ability checkAbility = null;
			int targetTalkerNo = scenarioMakerList[ix].scenarioTalkerNo;
			// Talker 0 is narration and never creates an Ability. It is cached with an empty name.
			if (targetTalkerNo != 0 && talkerNicDic.ContainsKey(targetTalkerNo) == false)
			{
				checkAbility = new Ability(targetTalkerNo);
			}
			
			if (talkerNicDic.TryGetValue(targetTalkerNo, out strChaNick) == false)
			{
				if (checkAbility == null)
				{
					talkerNicDic.Add(targetTalkerNo, string.Empty);
				}
				else
				{
					talkerNicDic.Add(targetTalkerNo, checkAbility.mInfo.CharName);
				}
			}
		}

		if(nowTalkCount == 1)
		{
			isScenarioStartEvent = true;
			StartCoroutine(StartEventRator(true, scenarioTitle));
		}
		
		else
		{
			StartCoroutine(IllustTalkRator(makerInfo));
		}

		yield return null;
	}

	/// <summary>
	/// Shows a box image above the dialogue. It returns false and changes nothing when the bundle
	/// or name is empty. Otherwise it loads the atlas whose bundle and asset share one name, fades
	/// the item and its cover in over 0.5 s, and chains finishRator after the item fade. The true
	/// result tells IllustTalkRator not to start that coroutine a second time.
	/// </summary>
	private bool SetBoxImageSpriteInfo(string bundle, string name, IEnumerator finishRator)
	{
		bool isOn = false;

		if (bundle == null || bundle.Length <= 0 || name == null || name.Length <= 0)
			return isOn;

		isOn = true;

		this.boxItemSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(bundle, bundle);
		this.boxItemSprite.spriteName = name;

		this.boxItemSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		this.boxItemSprite.MakePixelPerfect();

		// A name with an underscore carries its target height in the second part, which must be an
		// integer for int.Parse. For "box_300" the item is scaled to height 300 and the cover gets
		// 60 extra in each dimension; a name without an underscore keeps its pixel-perfect size
		// and a 4-pixel border.
		string[] strSplitImageBox = name.Split('_');
		if (strSplitImageBox.Length > 1)
		{
			int height = int.Parse(strSplitImageBox[1]);
			this.boxItemSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			this.boxItemSprite.height = height;

			this.boxCoverSprite.width = this.boxItemSprite.width + 60;
			this.boxCoverSprite.height = this.boxItemSprite.height + 60;
		}
		else
		{
			this.boxCoverSprite.width = this.boxItemSprite.width + 4;
			this.boxCoverSprite.height = this.boxItemSprite.height + 4;
		}


		StartCoroutine(TargetFadeInRator(this.boxItemSprite.GetComponent<UIWidget>(), 1.0f, 0, 0f, 0.5f, finishRator));
		StartCoroutine(TargetFadeInRator(this.boxCoverSprite.GetComponent<UIWidget>(), 1.0f, 0, 0f, 0.5f));
		StaticCoroutine.Instance.PingPong(this.boxArea.cachedGameObject);

		return isOn;
	}

	/// <summary>
	/// Which background sprite is currently in front (1 for bgSprite1, 2 for bgSprite2).
	/// SetBgSpriteInfo swaps it on every change, so the two sprites take turns crossfading.
	/// </summary>
	private int nowBgSpriteNo = 1;
	/// <summary>
	/// SetBgSpriteInfo crossfades to a new background. It returns early on an empty bundle or name,
	/// or when the front sprite already shows a sprite of the same name. Otherwise it loads the new
	/// atlas into the back sprite, flips nowBgSpriteNo, and after 0.3 s fades the old sprite out
	/// and the new one in over 1 s.
	/// </summary>
	private void SetBgSpriteInfo(string bundle, string name)
	{
		if (bundle == null || bundle.Length <= 0 || name == null || name.Length <= 0)
			return;

		UISprite sprite1 = bgSprite1;
		UISprite sprite2 = bgSprite2;

		if(nowBgSpriteNo == 2)
		{
			sprite1 = bgSprite2;
			sprite2 = bgSprite1;
		}

		// Only the sprite name is compared, so the same name from a different bundle counts as
		// unchanged.
		if(sprite1.atlas != null)
		{
			if(sprite1.spriteName.CompareTo(name) == 0)
			{
				return;
			}
		}

		sprite2.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(bundle, bundle);
		sprite2.spriteName = name;

		if (nowBgSpriteNo == 1)
		{
			nowBgSpriteNo = 2;
		}
		else
		{
			nowBgSpriteNo = 1;
		}
		
		StartCoroutine(TargetFadeInRator(sprite1.GetComponent<UIWidget>(), 0.0f, 0, 0.3f, 1.0f));
		StartCoroutine(TargetFadeInRator(sprite2.GetComponent<UIWidget>(), 1.0f, 0, 0.3f, 1.0f));
		// 실제 크기보다 1.1배 크게 설정해 줌
		const int basicWidth = 1382;
		const int basicHeight = 768;
		// The background is drawn 10% larger than its basic size: 1382 + (int)138.2 = 1520 wide
		// and 768 + (int)76.8 = 844 tall.
		sprite2.width = basicWidth + (int)((float)basicWidth * 0.1f);
		sprite2.height = basicHeight + (int)((float)basicHeight * 0.1f);
	}

	/// <summary>
	/// An empty bundle means no change; only the bundle is checked, not the name. Starting a sound
	/// marks it for restoration when the scenario finishes.
	/// </summary>
	private void SetBgSoundInfo(string bundle, string name)
	{
		if (bundle == null || bundle.Length <= 0)
			return;

		isRecoverBgSound = true;
		StartCoroutine(SetBgSoundInfoRator(bundle, name));
	}

	/// <summary>
	/// The sound starts on the next frame rather than within the calling frame.
	/// </summary>
	private IEnumerator SetBgSoundInfoRator(string bundle, string name)
	{
		yield return null;

		SingleInstance<SoundManager>.Instance.playBackGround(bundle, name, true, false);
	}

	/// <summary>
	/// Runs the opening title card (isStart true) and the closing title card (isStart false). On
	/// opening it clears both background slots so the start background always fades in. Both cases
	/// reapply the scenario's start background, sound and box image. With a non-empty title, it
	/// shows "Episode N" and the title, holds for 4 s and fades them out over another 2.5 s; it
	/// then either plays the first talk or, outside maker mode, runs FinishEffectRator.
	/// </summary>
	private IEnumerator StartEventRator(bool isStart, string title)
	{
		chapterLabel.transform.localPosition = new Vector3(0, 0, 0);

		coverSprite.alpha = 0f;
		chapterLabel.alpha = 0f;
		titleLabel.alpha = 0f;

		if (isStart == true)
		{
			bgSprite1.atlas = null;
			bgSprite1.spriteName = string.Empty;
			bgSprite2.atlas = null;
			bgSprite2.spriteName = string.Empty;
		}
		SetBgSpriteInfo(scenarioStartImageBgBundle, scenarioStartImageBgFile);
		SetBgSoundInfo(scenarioStartSoundBgBundle, scenarioStartSoundBgFile);
		SetBoxImageSpriteInfo(scenarioStartImageBoxBundle, scenarioStartImageBoxFile, null);

		if (title != null && title.Length > 0)
		{
			this.chapterLabel.text = CommonNew.StrBuilder.AppendFormat("Episode {0}", scenarioNo).ToString();
			chapterLabel.transform.localPosition = new Vector3(0, 10, 0);

			titleLabel.text = title;
			
			// These fades and both waits below use scaled time (isIgnoreTimeScale false and
			// Time.deltaTime), so the title card pauses when Time.timeScale is 0.
			StartCoroutine(TargetFadeInRator(this.coverSprite.GetComponent<UIWidget>(), 0.7f, 0, 0f, 1.5f, null, false));
			StartCoroutine(TargetFadeInRator(this.chapterLabel.GetComponent<UIWidget>(), 1.0f, 1, 0.5f, 2f, null, false));
			StartCoroutine(TargetFadeInRator(this.titleLabel.GetComponent<UIWidget>(), 1.0f, 1, 1f, 2.5f, null, false));
			StartCoroutine(TargetFadeInRator(this.titleLineSprite.GetComponent<UIWidget>(), 1.0f, 1, 1f, 2.5f, null, false));

			setTweenMoveTo(this.chapterLabel.gameObject, 0, new Vector3(0.0f, 50, 0), 0.5f, 1.5f);

			{
				float timer = 0.0f;
				while (true)
				{
					timer += Time.deltaTime;
					if (timer > 4.0f)
						break;

					yield return null;
				}
			}


			StartCoroutine(TargetFadeInRator(this.chapterLabel.GetComponent<UIWidget>(), 0f, 2, 0.3f, 1.5f, null, false));
			StartCoroutine(TargetFadeInRator(this.titleLabel.GetComponent<UIWidget>(), 0f, 2, 0.5f, 1.5f, null, false));
			StartCoroutine(TargetFadeInRator(this.titleLineSprite.GetComponent<UIWidget>(), 0f, 2, 0.5f, 1.5f, null, false));

			StartCoroutine(TargetFadeInRator(this.coverSprite.GetComponent<UIWidget>(), 0f, 2, 0.5f, 1.5f, null, false));

            {
                float timer = 0.0f;
                while (true)
                {
                    timer += Time.deltaTime;
                    if (timer > 2.5f)
                        break;

                    yield return null;
                }
            }

		}

		if(isStart == true)
		{
			// Passing false skips the first talk's own background and sound entries, because the
			// start entries were just applied.
			StartCoroutine(IllustTalkRator(makerInfo, false));
		}
		else
		{
			if (isScenarioMakerMode == false)
			{
				StartCoroutine(FinishEffectRator());
				
			}
		}

		yield return null;
	}

	/// <summary>
	/// Stops tweens on targetObj, then tweens chapterLabel in local space to toPos after delay over
	/// duration. easeType 1 is ease-in quart, 2 is ease-out quart and anything else is ease-in-out
	/// quart.
	/// </summary>
	private void setTweenMoveTo(GameObject targetObj, int easeType, Vector3 toPos, float delay, float duration)
	{
		iTween.Stop(targetObj);

		Hashtable hashParam = new Hashtable();
		hashParam.Add("looptype",		iTween.LoopType.none);
		hashParam.Add("islocal",		true);
		switch (easeType)
		{
			case 1:
				hashParam.Add("easetype", iTween.EaseType.easeInQuart);
				break;
			case 2:
				hashParam.Add("easetype", iTween.EaseType.easeOutQuart);
				break;
			default:
				hashParam.Add("easetype", iTween.EaseType.easeInOutQuart);
				break;
		}
		
		hashParam.Add("time",			duration);
		hashParam.Add("delay",			delay);
		hashParam.Add("ignoretimescale", false);

		hashParam.Add("position",		toPos);

		iTween.MoveTo(chapterLabel.gameObject, hashParam);
	}

	/// <summary>
	/// Waits delay seconds, then fades the widget from its alpha at that moment to toAlpha over
	/// duration. easeEffect 0 is linear, 1 is ease-in (1 - cos), 2 is ease-out (sin) and 3 is
	/// smoothstep; at halfway, 1 gives ≈ 0.29 and 3 gives 0.5, and other values fall back to
	/// linear. finishRator, if given, starts when the fade ends.
	/// </summary>
	private IEnumerator TargetFadeInRator(UIWidget targetWiget, float toAlpha, int easeEffect, float delay, float duration, IEnumerator finishRator = null, bool isIgnoreTimeScale = true)
	{
		float timeDelay = 0.0f;
		while (true)
		{
			if(isIgnoreTimeScale == true)
			{
				timeDelay += Time.unscaledDeltaTime;
			}
			else
			{
				timeDelay += Time.deltaTime;
			}
			
			if (timeDelay >= delay)
				break;

			yield return null;
		}
		
		float lerpTime = duration;
		float currentLerpTime = 0f;

		float startValue = targetWiget.alpha;
		float endValue = toAlpha;

		while (true)
		{
			bool isFinish = false;

			if(isIgnoreTimeScale == true)
			{
				currentLerpTime += Time.unscaledDeltaTime;
			}
			else
			{
				currentLerpTime += Time.deltaTime;
			}
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;

			switch (easeEffect)
			{
				case 0:	// Linear
					break;
				case 1:
					t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
					break;
				case 2:
					t = Mathf.Sin(t * Mathf.PI * 0.5f);
					break;
				case 3:	// Ease In-Out
					t = t * t * (3.0f - 2.0f * t);
					break;
			}

			float toValue = Mathf.Lerp(startValue, endValue, t);

			targetWiget.alpha = toValue;

			if (isFinish == true)
			{
				if (finishRator != null)
				{
					StartCoroutine(finishRator);
				}
				
				break;
			}

			else
				yield return null;
		}
	}

	/// <summary>
	/// Slides the illustration on side pos (0 is left) outward by its own width over 0.2 unscaled
	/// seconds and fades the name tag. It then empties the slot by clearing its atlas. It either
	/// advances the talk (isOutEffect) or, when makerInfo is given, re-runs IllustTalkRator so the
	/// new speaker enters the now-empty slot.
	/// </summary>
	private IEnumerator IllustTalkerComeOut(int pos, ScenarioMakerInfo makerInfo, bool isOutEffect = false)
	{
		UISprite targetSprite = null;
		if (pos == 0)
		{
			targetSprite = illustLeft;
		}
		else
		{
			targetSprite = illustRight;
		}

		float lerpTime = 0.2f;
		float currentLerpTime = 0;
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			float t = currentLerpTime / lerpTime;
			t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);

			if (pos == 0)
			{
				// Lerping from the current position with a growing t compounds the easing, and t
				// reaches 1 on the last frame, so the sprite ends exactly at the target.
				targetSprite.cachedTransform.localPosition = Vector3.Lerp(targetSprite.cachedTransform.localPosition, new Vector3(-targetSprite.width, 0, 0), t);
			}
			else
			{
				targetSprite.cachedTransform.localPosition = Vector3.Lerp(targetSprite.cachedTransform.localPosition, new Vector3(targetSprite.width, 0, 0), t);
			}

			float toAlpha = Mathf.Lerp(1.0f, 0.0f, t);

			if(leftNameLabel.text.Length > 0)
			{
				leftNameLabel.alpha = toAlpha;
				leftNameLabelBg.alpha = toAlpha;
			}

			if (isFinish == true)
			{
				break;
			}

			else
				yield return null;
		}

		targetSprite.atlas = null;
		targetSprite.spriteName = string.Empty;

		if(isOutEffect == true)
		{
			SetClickNext();
		}
		else
		{
			if(makerInfo != null)
			{
				StartCoroutine(IllustTalkRator(makerInfo, true));
			}
		}

	}

	/// <summary>
	/// Starts a talk's visuals. Unless isBasicBgEffectOn is false, it applies the talk's background
	/// and sound, or fades both backgrounds out when bg_out is set. If the opposite slot is
	/// occupied, that character leaves first, and the chain returns here through
	/// IllustTalkerComeOut; otherwise IllustTalkInnerRator runs. Either step can wait for the box
	/// image to fade out (box_out) or, for the inner step, for a new box image to fade in. Because
	/// of this, at most one illustration is on screen when a speaker starts.
	/// </summary>
	private IEnumerator IllustTalkRator(ScenarioMakerInfo makerInfo, bool isBasicBgEffectOn = true)
	{
		UISprite targetSprite = null;
		UISprite otherSprite = null;
		// 왼쪽에서 나타나서 캐릭터 화면의 가운데에서 말함...
		if (makerInfo.talkerPosKind == 0)
		{
			targetSprite = illustLeft;
			otherSprite = illustRight;
		}
		else
		{
			targetSprite = illustRight;
			otherSprite = illustLeft;
		}



		if (isBasicBgEffectOn == true)
		{
			// 퇴장 이펙트가 활성화면 배경은 그것에 맞춰서 처리해줌
			if(makerInfo.isBgOutEffect == true)
			{
				if(bgSprite1 != null)
				{
					StartCoroutine(TargetFadeInRator(bgSprite1.GetComponent<UIWidget>(), 0.0f, 0, 0.3f, 1.0f));
				}
				if(bgSprite2 != null)
				{
					StartCoroutine(TargetFadeInRator(bgSprite2.GetComponent<UIWidget>(), 0.0f, 0, 0.3f, 1.0f));
				}
			}
			else
			{
				SetBgSpriteInfo(makerInfo.imageBgBundleName, makerInfo.imageBgFileName);
				SetBgSoundInfo(makerInfo.soundBgBundleName, makerInfo.soundBgFileName);
			}
			
		}

		if (otherSprite.atlas != null)
		{
			IEnumerator innerComeOutRator = IllustTalkInnerComeOutRator(makerInfo);
			if(makerInfo.isBoxOutEffect == true)
			{
				StartCoroutine(TargetFadeInRator(boxItemSprite.GetComponent<UIWidget>(), 0.0f, 0, 0f, 0.3f, innerComeOutRator));
				StartCoroutine(TargetFadeInRator(boxCoverSprite.GetComponent<UIWidget>(), 0.0f, 0, 0f, 0.3f));
			}
			else
			{
				StartCoroutine(innerComeOutRator);
			}
			
		}
		else
		{
			IEnumerator nextCharacterRator = IllustTalkInnerRator(makerInfo, targetSprite);
			if(makerInfo.isBoxOutEffect == true)
			{
				StartCoroutine(TargetFadeInRator(boxItemSprite.GetComponent<UIWidget>(), 0.0f, 0, 0f, 0.3f, nextCharacterRator));
				StartCoroutine(TargetFadeInRator(boxCoverSprite.GetComponent<UIWidget>(), 0.0f, 0, 0f, 0.3f));
				
			}
			else
			{
				// When the talk has a box image, SetBoxImageSpriteInfo chains the inner step after
				// its fade-in, so the inner step is started here only when there is no box image.
				if (SetBoxImageSpriteInfo(makerInfo.imageBoxBundleName, makerInfo.imageBoxFileName, nextCharacterRator) == false)
				{
					StartCoroutine(nextCharacterRator);
				}
			}
		}

		yield return null;
	}

	/// <summary>
	/// Sends the character opposite the speaker off screen and passes makerInfo along so the
	/// speaker enters afterwards. For a talkerPosKind other than 0 or 1 nothing is started.
	/// </summary>
	private IEnumerator IllustTalkInnerComeOutRator(ScenarioMakerInfo makerInfo)
	{
		// 새로 등장해야할 캐럭터가 있다면 기존 캐릭터는 사라짐
		if (makerInfo.talkerPosKind == 0)
		{
			StartCoroutine(IllustTalkerComeOut(1, makerInfo));
		}
		else if (makerInfo.talkerPosKind == 1)
		{
			StartCoroutine(IllustTalkerComeOut(0, makerInfo));
		}

		yield return null;
	}

	/// <summary>
	/// Handles four cases. Narration (talker 0) shows the text and slides out any character on that
	/// side without re-entry. An empty slot gets the enter animation. The same speaker as last time
	/// on that side gets a bounce. A different speaker is slid out and then re-enters through
	/// IllustTalkRator.
	/// </summary>
	private IEnumerator IllustTalkInnerRator(ScenarioMakerInfo makerInfo, UISprite targetSprite)
	{
		lastTalkerPos = makerInfo.talkerPosKind;

		// 나레이션 (이름 없음)
		if (makerInfo.scenarioTalkerNo == 0)
		{
			leftNameLabel.alpha = 1.0f;
			leftNameLabelBg.alpha = 1.0f;

			setCharacterName(string.Empty, makerInfo);
			commentLabel.alpha = 0f;
			setCommentTextLabel(makerInfo);
			// Narration releases input 0.3 s after the text starts typing.
			StartCoroutine(PreventTouchFalseRator(0.3f));

			SetSaveStatus(makerInfo);
			StartCoroutine(IllustTalkerComeOut(makerInfo.talkerPosKind, null));
		}

		// 해당 위치에 캐릭터가 없는 경우 등장 이펙트
		else if (targetSprite.atlas == null)
		{
			Transform targetTransform = targetSprite.cachedTransform;

			string targetChaName = null;
			talkerNicDic.TryGetValue(makerInfo.scenarioTalkerNo, out targetChaName);
			
			leftNameLabel.alpha = 0f;

			setCharacterName(targetChaName, makerInfo);
			commentLabel.alpha = 0f;
			setCommentTextLabel(makerInfo);


			// Each talker has its own atlas bundle named by number; for example talker 1002 uses
			// "IllustBattle_1002_Atlas".
			string strCutinBundleName = CommonNew.StrBuilder.AppendFormat("IllustBattle_{0}_Atlas", makerInfo.scenarioTalkerNo).ToString();
			UIAtlas targetAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(strCutinBundleName, strCutinBundleName);
			if (targetAtlas != null)
			{
				targetSprite.atlas = targetAtlas;
			}
			else
			{
				// A missing talker atlas falls back to a fixed bundle and logs the talker number,
				// so the talk still plays with a placeholder illustration.
				string noneBundle = "IllustBattle_1001_Atlas";
				targetAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(noneBundle, noneBundle);
				targetSprite.atlas = targetAtlas;
				
				Debug.Log("ERROR!! makerInfo.scenarioTalkerNo " + makerInfo.scenarioTalkerNo + ", None Bundle File!!!");
			}
			// Sprite Name을 "illust_battle"로 지정해서 완성될 수 있도록 해야 함...스프라이트 이름 통일해 주면 좋을 거 같은 느낌
			targetSprite.spriteName = "illust_battle";

			if (targetSprite != null)
			{
				// Every illustration is laid out at a fixed 639 × 768 before it is scaled.
				targetSprite.width = 639;
				targetSprite.height = 768;
			}

			// 일러스트 기본 배치 크기
			float minSize = 1382;
			float sizeTum = 0f;
			// Narrow screens pull the illustration 50 units towards its edge. A 4:3 screen (1.33)
			// takes the 50, while 16:9 (1.78) keeps 0.
			float rateView = SingleInstance<PopupManager>.Instance.ScreenSize.x / SingleInstance<PopupManager>.Instance.ScreenSize.y;
			if (rateView <= 1.5f)
			{
				sizeTum = 50f;
			}
			Vector3 saveOriginLeftPos = new Vector3(-sizeTum, 0, 0); ;
			Vector3 saveOriginRightPos = new Vector3(sizeTum, 0, 0);

			if (makerInfo.talkerPosKind == 0)
			{
				// The character starts 500 units off its side and slides in towards ±sizeTum.
				targetTransform.localPosition = new Vector3(-500, 0, 0);
			}
			else
			{
				targetTransform.localPosition = new Vector3(500, 0, 0);
			}

			float lerpTime = 0.6f;
			float currentLerpTime = 0;

			// The emotion animation and shake start together with the 0.6 s entrance rather than
			// after it.
			EtcEffectArea(makerInfo);
			while (true)
			{
				bool isFinish = false;
				currentLerpTime += Time.unscaledDeltaTime;
				if (currentLerpTime > lerpTime)
				{
					currentLerpTime = lerpTime;
					isFinish = true;
				}
				float t = currentLerpTime / lerpTime;
				t = Mathf.Sin(t * Mathf.PI * 0.5f);
				float toAlpha = Mathf.Lerp(0.0f, 1.0f, t);

				if(leftNameLabel.text.Length > 0)
				{
					leftNameLabel.alpha = toAlpha;
					leftNameLabelBg.alpha = toAlpha;
				}

				if (makerInfo.talkerPosKind == 0)
				{
					targetTransform.localPosition = Vector3.Lerp(targetTransform.localPosition, saveOriginLeftPos, t);
				}
				else
				{
					targetTransform.localPosition = Vector3.Lerp(targetTransform.localPosition, saveOriginRightPos, t);
				}
				// The sign of the x scale is kept, so a mirrored illustration stays mirrored while
				// it eases to the basic scale.
				if (targetTransform.localScale.x > 0f)
				{
					targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(ilustBasicScale, ilustBasicScale, 1.0f), t);
				}
				else
				{
					targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(-ilustBasicScale, ilustBasicScale, 1.0f), t);
				}

				// A tinted illustration is brightened from gray to white during the entrance. An
				// illustration already white is left as is.
				if (targetSprite.color != Color.white)
				{
					targetSprite.color = Color.Lerp(Color.gray, Color.white, t);
				}

				if (isFinish == true)
				{
					break;
				}
				else
				{
					yield return null;
				}
			}
			// Input unlocks 0.3 s after the entrance finishes, and SetSaveStatus records this
			// speaker for the repeat check.
			StartCoroutine(PreventTouchFalseRator(0.3f));

			SetSaveStatus(makerInfo);
			
		}

		// 대화하는 캐릭터가 이전 턴과 동일할 경우
		else if ((makerInfo.talkerPosKind == 0 && makerInfo.scenarioTalkerNo == prevLeftTalkerNo) ||
				 (makerInfo.talkerPosKind == 1 && makerInfo.scenarioTalkerNo == prevRightTalkerNo))
		{
			StartCoroutine(SameTalkerEffect(makerInfo));
		}

		// 이전에 나온 캐릭터와 다를 경우, 기존 캐릭터를 퇴장시키고 새로 나올 캐릭터를 다시 이펙트해줌
		else
		{
			StartCoroutine(IllustTalkerComeOut(makerInfo.talkerPosKind, makerInfo));
		}

		yield return null;
	}

	/// <summary>
	/// Bounce for a repeat speaker. It grows by 0.07 over 0.15 s (ease-out), so a basic scale of 1
	/// becomes 1.07, or -1.07 in x when mirrored. It then starts the emotion effects and the text,
	/// shrinks back over 0.15 s (ease-in) and unlocks input 0.3 s later.
	/// </summary>
	private IEnumerator SameTalkerEffect(ScenarioMakerInfo makerInfo)
	{
		UISprite targetSprite = null;
		UISprite otherSprite = null;

		if (makerInfo.talkerPosKind == 0)
		{
			targetSprite = illustLeft;
			otherSprite = illustRight;
		}
		else
		{
			targetSprite = illustRight;
			otherSprite = illustLeft;
		}

		Transform targetTransform = targetSprite.transform;

		float lerpTime = 0.15f;
		float currentLerpTime = 0;

		string strChaName = string.Empty;
		talkerNicDic.TryGetValue(makerInfo.scenarioTalkerNo, out strChaName);


		setCharacterName(strChaName, makerInfo);

		float sameTalkerScale = 0.07f;
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			float t = currentLerpTime / lerpTime;
			t = Mathf.Sin(t * Mathf.PI * 0.5f);
			if (targetTransform.localScale.x > 0f)
			{
				targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(ilustBasicScale + sameTalkerScale, ilustBasicScale + sameTalkerScale, 1.0f), t);
			}
			else
			{
				targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(-ilustBasicScale - sameTalkerScale, ilustBasicScale + sameTalkerScale, 1.0f), t);
			}

			if (targetSprite.color != Color.white)
			{
				targetSprite.color = Color.Lerp(Color.gray, Color.white, t);
			}

			if (isFinish == true)
			{
				break;
			}
			else
			{
				yield return null;
			}
		}

		EtcEffectArea(makerInfo);
		setCommentTextLabel(makerInfo);

		currentLerpTime = 0;
		Vector3 startToSmallScale = targetTransform.localScale;
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			float t = currentLerpTime / lerpTime;
			t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);

			if (targetTransform.localScale.x > 0f)
			{
				targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(ilustBasicScale, ilustBasicScale, 1.0f), t);
			}
			else
			{
				targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(-ilustBasicScale, ilustBasicScale, 1.0f), t);
			}

			if (isFinish == true)
			{
				break;
			}
			else
			{
				yield return null;
			}
		}

		StartCoroutine(PreventTouchFalseRator(0.3f));

	}

	/// <summary>
	/// Waits delay unscaled seconds, then clears the lock. Through the isPreventTouch setter this
	/// restarts the next-marker loop and, with it, auto play.
	/// </summary>
	private IEnumerator PreventTouchFalseRator(float delay = 0.3f)
	{
		float timer = 0.0f;
		while (true)
		{
			timer += Time.unscaledDeltaTime;
			if (timer > delay)
				break;

			yield return null;

		}

		isPreventTouch = false;
	}

	// 대사정보 생성
	public void MakeNextTalk()
	{
		// Editor step that inserts a blank talk right after the current one and makes it current.
		// At the end of the list it appends. Otherwise, for example with 3 talks at talk 1, the
		// new entry goes to index 1 as talk 2, and the old talks 2 and 3 are renumbered 3 and 4.
		nowTalkCount++;

		makerInfo = new ScenarioMakerInfo();
		makerInfo.scenarioTalkCount = nowTalkCount;
		makerInfo.scenarioNo = scenarioNo;
		makerInfo.scenarioStep = scenarioStep;

		if (nowTalkCount > scenarioMakerList.Count)
		{
			scenarioMakerList.Add(makerInfo);
		}
		else
		{
			scenarioMakerList.Insert(nowTalkCount - 1, makerInfo);

			for (int ix = nowTalkCount; ix < scenarioMakerList.Count; ++ix)
			{
				int talkNo = scenarioMakerList[ix].scenarioTalkCount;
				talkNo++;
				scenarioMakerList[ix].scenarioTalkCount = talkNo;
			}
		}
	}

	/// <summary>
	/// Backslashes are doubled before quotes are escaped; the reverse order would double the
	/// backslash added in front of each quote. For example a"b\c becomes a\"b\\c. A null value
	/// stays null and is written as empty text by AppendFormat.
	/// </summary>
	private static string EscapeJson(string value)
	{
		if (value == null)
			return null;
		return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
	}

	/// <summary>
	/// Serialises the header and all talks by hand into one JSON object and overwrites the kr text
	/// file for this scenario or tutorial under Application.dataPath. Numbers and booleans are
	/// written as quoted strings, with booleans as "True" or "False" as JsonParseScenarioInfo
	/// expects. Only the titles, talker name and comment pass through EscapeJson; bundle and file
	/// names are written as they are.
	/// </summary>
	public void InfoParseToJson()
	{
		StringBuilder jsonString = CommonNew.StrBuilder;
		jsonString.Append("{");
		jsonString.AppendFormat("\"scenario_no\":\"{0}\",", scenarioNo);
		jsonString.AppendFormat("\"scenario_step\":\"{0}\",", scenarioStep);
		if(tutorialTalkNo != 0)
		{
			jsonString.AppendFormat("\"tutorial_talk_no\":\"{0}\",", tutorialTalkNo);
		}
		jsonString.AppendFormat("\"scenario_title\":\"{0}\",", EscapeJson(scenarioTitle));
		jsonString.AppendFormat("\"scenario_finish_title\":\"{0}\",", EscapeJson(scenarioFinishTitle));

		jsonString.AppendFormat("\"scenario_start_sound_bg_bundle\":\"{0}\",", scenarioStartSoundBgBundle);
		jsonString.AppendFormat("\"scenario_start_sound_bg_file\":\"{0}\",", scenarioStartSoundBgFile);
		jsonString.AppendFormat("\"scenario_start_image_bg_bundle\":\"{0}\",", scenarioStartImageBgBundle);
		jsonString.AppendFormat("\"scenario_start_image_bg_file\":\"{0}\",", scenarioStartImageBgFile);
		jsonString.AppendFormat("\"scenario_start_image_box_bundle\":\"{0}\",", scenarioStartImageBoxBundle);
		jsonString.AppendFormat("\"scenario_start_image_box_file\":\"{0}\",", scenarioStartImageBoxFile);
		
		jsonString.Append("\"talk_data\":[");


		for (int ix = 0; ix < scenarioMakerList.Count; ++ix)
		{
			ScenarioMakerInfo info = scenarioMakerList[ix];
			jsonString.Append("{");
			jsonString.AppendFormat("\"talker_no\":\"{0}\",", info.scenarioTalkerNo);
			jsonString.AppendFormat("\"talker_name\":\"{0}\",", EscapeJson(info.scenarioTalkerName));

			// /n/n은 저장이 제대로 되지 않아 /\n으로 임시 변경 후 저장
			info.textComment = info.textComment.Replace(Environment.NewLine, "\\n");
			jsonString.AppendFormat("\"comment\":\"{0}\",", (info.textComment == null ? "\"None Comment\"" : EscapeJson(info.textComment).Replace("\\\\n", "\\n")));
			
			jsonString.AppendFormat("\"emotion\":\"{0}\",", info.talkerEmotion);
			jsonString.AppendFormat("\"pos\":\"{0}\",", info.talkerPosKind);

			jsonString.AppendFormat("\"shake\":\"{0}\",", info.isShakeEffect);
			jsonString.AppendFormat("\"out\":\"{0}\",", info.isOutEffect);

			jsonString.AppendFormat("\"bg_out\":\"{0}\",", info.isBgOutEffect);
			jsonString.AppendFormat("\"box_out\":\"{0}\",", info.isBoxOutEffect);
			
			jsonString.AppendFormat("\"image_bg_bundle\":\"{0}\",", info.imageBgBundleName);
			jsonString.AppendFormat("\"image_bg_file\":\"{0}\",", info.imageBgFileName);

			jsonString.AppendFormat("\"sound_bg_bundle\":\"{0}\",", info.soundBgBundleName);
			jsonString.AppendFormat("\"sound_bg_file\":\"{0}\",", info.soundBgFileName);

			jsonString.AppendFormat("\"image_box_bundle\":\"{0}\",", info.imageBoxBundleName);
			jsonString.AppendFormat("\"image_box_file\":\"{0}\"", info.imageBoxFileName);

			jsonString.Append("}");

			if (ix != scenarioMakerList.Count - 1)
			{
				jsonString.Append(",");
			}



		}

		jsonString.Append("]");
		jsonString.Append("}");

		string filePath = string.Empty;
		if (tutorialTalkNo != 0)
		{
			filePath = Path.Combine(Application.dataPath, CommonNew.StrBuilder1.AppendFormat("Resource_Bundle/String/kr/Tutorial_kr/Tutorial_{0}_{1}_{2}.txt", scenarioNo, scenarioStep, tutorialTalkNo).ToString());
		}
		else
		{
			filePath = Path.Combine(Application.dataPath, CommonNew.StrBuilder1.AppendFormat("Resource_Bundle/String/kr/Scenario_kr/Scenario_{0}_{1}.txt", scenarioNo, scenarioStep).ToString());
		}

		// File.OpenWrite does not truncate, so the old file is deleted first; otherwise a shorter
		// save would leave the tail of the previous content.
		if (File.Exists(filePath))
		{
			File.Delete(filePath);
		}

		FileStream file = File.OpenWrite(filePath);
		file.Flush();
		file.Position = 0;

		StreamWriter sw = new StreamWriter(file);
		sw.Write(jsonString.ToString());

		sw.Close();
		file.Close();
		
		


	}

	/// <summary>
	/// Reads the header fields and appends one ScenarioMakerInfo per talk_data item, numbered ix +
	/// 1, then makes the first entry current. At least one talk entry is required, since
	/// scenarioMakerList[0] is read at the end. tutorial_talk_no is optional, matching
	/// InfoParseToJson, and when it is absent tutorialTalkNo keeps its current value.
	/// </summary>
	private void JsonParseScenarioInfo(JSONNode jsonNode)
	{
		scenarioNo = jsonNode["scenario_no"].AsInt;
		scenarioStep = jsonNode["scenario_step"].AsInt;
		if(jsonNode["tutorial_talk_no"] != null)
		{
			tutorialTalkNo = jsonNode["tutorial_talk_no"].AsInt;
		}
		scenarioTitle = jsonNode["scenario_title"];
		scenarioFinishTitle = jsonNode["scenario_finish_title"];

		scenarioStartSoundBgBundle = jsonNode["scenario_start_sound_bg_bundle"];
		scenarioStartSoundBgFile = jsonNode["scenario_start_sound_bg_file"];
		scenarioStartImageBgBundle = jsonNode["scenario_start_image_bg_bundle"];
		scenarioStartImageBgFile = jsonNode["scenario_start_image_bg_file"];
		scenarioStartImageBoxBundle = jsonNode["scenario_start_image_box_bundle"];
		scenarioStartImageBoxFile = jsonNode["scenario_start_image_box_file"];

		JSONNode talkDataNode = jsonNode["talk_data"];
		for (int ix = 0; ix < talkDataNode.Count; ++ix)
		{
			int talkCount = ix + 1;

			int scenarioTalkerNo = talkDataNode[ix]["talker_no"].AsInt;
			string scenarioTalkerName = talkDataNode[ix]["talker_name"];
			string textComment = talkDataNode[ix]["comment"];
			int talkerEmotion = talkDataNode[ix]["emotion"].AsInt;
			int talkerPosKind = talkDataNode[ix]["pos"].AsInt;

			// Flags are true when the node text contains "True", which matches the strings
			// InfoParseToJson writes; any other spelling reads as false.
			bool isShakeEffect = talkDataNode[ix]["shake"].ToString().Contains("True") ? true : false;
			bool isOutEffect = talkDataNode[ix]["out"].ToString().Contains("True") ? true : false;

			bool isBgOutEffect = talkDataNode[ix]["bg_out"].ToString().Contains("True") ? true : false;
			bool isBoxOutEffect = talkDataNode[ix]["box_out"].ToString().Contains("True") ? true : false;
			
			string imageBgBundleName = talkDataNode[ix]["image_bg_bundle"];
			string imageBgFileName = talkDataNode[ix]["image_bg_file"];
			string soundBgBundleName = talkDataNode[ix]["sound_bg_bundle"];
			string soundBgFileName = talkDataNode[ix]["sound_bg_file"];
			string imageBoxBundleName = talkDataNode[ix]["image_box_bundle"];
			string imageBoxFileName = talkDataNode[ix]["image_box_file"];

			ScenarioMakerInfo info = new ScenarioMakerInfo();
			info.scenarioNo = scenarioNo;
			info.scenarioStep = scenarioStep;
			info.tutorialtalkNo = tutorialTalkNo;
			info.scenarioTalkCount = talkCount;
			info.scenarioTalkerNo = scenarioTalkerNo;
			info.scenarioTalkerName = scenarioTalkerName;
			info.talkerEmotion = talkerEmotion;
			info.talkerPosKind = talkerPosKind;
			info.isShakeEffect = isShakeEffect;
			info.isOutEffect = isOutEffect;

			info.isBgOutEffect = isBgOutEffect;
			info.isBoxOutEffect = isBoxOutEffect;

			info.textComment = textComment;
			
			info.imageBgBundleName = imageBgBundleName;
			info.imageBgFileName = imageBgFileName;
			info.soundBgBundleName = soundBgBundleName;
			info.soundBgFileName = soundBgFileName;

			info.imageBoxBundleName = imageBoxBundleName;
			info.imageBoxFileName = imageBoxFileName;

			info.scenarioMaker = this;

			scenarioMakerList.Add(info);
		}

		makerInfo = scenarioMakerList[0];
	}

	/// <summary>
	/// Opens a scenario by raising nowTalkCount, normally from 0 to 1. It either parses the given
	/// JSON or, with no JSON, adds one blank first entry for the editor to fill.
	/// </summary>
	public void JsonScenarioInfo(JSONNode jsonNode = null)
	{
		nowTalkCount++;
		isMakeStartTalk = true;

		if (jsonNode != null)
		{
			JsonParseScenarioInfo(jsonNode);
		}
		else
		{
			// 처음 Start 시 할당해준다
			makerInfo = new ScenarioMakerInfo();
			makerInfo.scenarioTalkCount = nowTalkCount;
			makerInfo.scenarioNo = scenarioNo;
			makerInfo.scenarioStep = scenarioStep;
			makerInfo.tutorialtalkNo = tutorialTalkNo;

			scenarioMakerList.Add(makerInfo);
		}
	}

	/// <summary>
	/// Moves to the next entry. At the last entry it does nothing, so nowTalkCount never exceeds
	/// the list length here.
	/// </summary>
	public void NextTalkInfoMaker()
	{
		if (nowTalkCount + 1 > scenarioMakerList.Count)
		{
			return;
		}

		nowTalkCount++;
		makerInfo = scenarioMakerList[nowTalkCount - 1];
	}

	/// <summary>
	/// Moves to the previous entry. At talk 1, or with an empty list, it does nothing.
	/// </summary>
	public void PrevTalkInfoMaker()
	{
		if (scenarioMakerList.Count == 0 || nowTalkCount <= 1)
		{
			return;
		}

		nowTalkCount--;
		makerInfo = scenarioMakerList[nowTalkCount - 1];
	}

	/// <summary>
	/// Deletes the current entry. With 4 talks at talk 3, talk 3 is removed, the old talk 4 becomes
	/// talk 3, and talk 2 becomes current with nowTalkCount 2. At talk 1, the old talk 2 becomes
	/// talk 1 and current. With fewer than two entries, everything is cleared.
	/// </summary>
	public void RemoveNowMaker()
	{
		if (scenarioMakerList.Count >= 2)
		{
			if (nowTalkCount > 1)
			{
				nowTalkCount--;

				scenarioMakerList.RemoveAt(nowTalkCount);

				for (int ix = nowTalkCount; ix < scenarioMakerList.Count; ++ix)
				{
					int talkNo = scenarioMakerList[ix].scenarioTalkCount;
					talkNo--;
					scenarioMakerList[ix].scenarioTalkCount = talkNo;
				}

				nowTalkCount--;
				makerInfo = scenarioMakerList[nowTalkCount];
				nowTalkCount++;

			}
			else
			{
				scenarioMakerList.RemoveAt(nowTalkCount - 1);

				for (int ix = 0; ix < scenarioMakerList.Count; ++ix)
				{
					scenarioMakerList[ix].scenarioTalkCount--;
				}

				makerInfo = scenarioMakerList[nowTalkCount - 1];
			}
		}
		else
		{
			RemoveAllMaker();
		}
	}

	/// <summary>
	/// Resets the maker to an empty state: fades out the basic UI, clears the list and all
	/// counters, and clears the widgets. talkerNicDic and the previous-talker numbers are kept.
	/// </summary>
	public void RemoveAllMaker()
	{
		this.isBasicUiStatus = false;

		this.isScenarioStartEvent = false;
		this.isMakeStartTalk = false;

		scenarioMakerList.Clear();
		makerInfo = new ScenarioMakerInfo();
		scenarioNo = 0;
		scenarioStep = 0;
		tutorialTalkNo = 0;
		nowTalkCount = 0;

		initDatas();
	}

	/// <summary>
	/// Applies a talk's extra effects: a shake after 0.2 s, and for a non-zero emotion a Spine
	/// animation on the speaker's side. The animation name is the emotion number plus "_L" or "_R",
	/// so emotion 3 on the left plays "3_L" at (450, 500). The skeleton is drawn one sorting order
	/// above the panel and plays at 0.8 speed.
	/// </summary>
	private void EtcEffectArea(ScenarioMakerInfo info)
	{
		if (info.isShakeEffect == true)
		{
			StartCoroutine(shakeEffect(0.2f));
			
		}

		if (info.talkerEmotion != 0)
		{
			SkeletonAnimation targetSkeleton = null;
			string animationName = string.Empty;
			Vector3 localPos = new Vector3(0, 0, 0);

			// 왼쪽에 있을 경우 -> 애니메이션 이름 맨 뒤에 _L
			if (info.talkerPosKind == 0)
			{
				targetSkeleton = emoticonSkeletonLeft;
				animationName = CommonNew.StrBuilder.AppendFormat("{0}_{1}", info.talkerEmotion, "L").ToString();
				localPos = new Vector3(450.0f, 500f, 0f);
			}

			// 오른쪽에 있을 경우 -> 애니메이션 이름 맨 뒤에 _R
			else
			{
				targetSkeleton = emoticonSkeletonRight;
				animationName = CommonNew.StrBuilder.AppendFormat("{0}_{1}", info.talkerEmotion, "R").ToString();
				localPos = new Vector3(-450.0f, 500f, 0f);
			}

			targetSkeleton.cachedGameObject.SetActive(true);
			targetSkeleton.cachedTransform.localPosition = localPos;
			targetSkeleton.cachedRenderer.sortingOrder = scenarioMakerPanel.sortingOrder + 1;

			targetSkeleton.state.SetAnimation(0, animationName, false);
			targetSkeleton.customTimeScale = 0.8f;
		}
	}


	private void OutEffectArea(ScenarioMakerInfo info)
	{
		if (info.isOutEffect == true)
		{
		}
	}

	/// <summary>
	/// After delay unscaled seconds, both illustration areas shake with the same settings.
	/// </summary>
	private IEnumerator shakeEffect(float delay)
	{
		float timer = 0.0f;
		while (true)
		{
			timer += Time.unscaledDeltaTime;

			if (timer > delay)
				break;

			yield return null;
		}
				
		illustAreaLeftShake.setShake(0.5f, 10.0f);
		illustAreaRightShake.setShake(0.5f, 10.0f);
	}

	/// <summary>
	/// Advances the scenario from a tap or from auto play; nothing happens after the finish. On the
	/// last talk it finishes, routing the finish coroutine through ScenarioManager with the
	/// "finish" tag unless this is a tutorial or the maker scene. Otherwise it moves to the next
	/// entry and plays it.
	/// </summary>
	public void SetClickNext()
	{
		if (isFinishTalkEvent == true)
			return;
		
		if (nowTalkCount == scenarioMakerList.Count)
		{
			IEnumerator casEvent = FinishTalkEvent();
			if (tutorialTalkNo == 0 && Application.loadedLevelName.CompareTo(makerSceneName) != 0)
			{
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioCharacterEvent(scenarioNo, scenarioStep, nowTalkCount, "finish", null, casEvent);
			}
			else
			{
				StartCoroutine(casEvent);
			}
			
		}
		else
		{
			NextTalkInfoMaker();
			PlayTalk();
		}
	}

	/// <summary>
	/// Always hands a fresh finish coroutine to ScenarioManager with the "finish" tag, with no
	/// scene or tutorial check.
	/// </summary>
	private void FinishContinue()
	{
		IEnumerator casEvent = FinishTalkEvent();

		MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioCharacterEvent(scenarioNo, scenarioStep, nowTalkCount, "finish", null, casEvent);
	}
	
	/// <summary>
	/// Locks input and starts the current talk. Tutorials and the maker scene run PlayTalkExecute
	/// directly; otherwise ScenarioManager receives it with the "talk" tag and the current talk
	/// number.
	/// </summary>
	public void PlayTalk()
	{
		isPreventTouch = true;
		IEnumerator casEvent = PlayTalkExecute();
		if (tutorialTalkNo == 0 && Application.loadedLevelName.CompareTo(makerSceneName) != 0)
		{
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioCharacterEvent(scenarioNo, scenarioStep, nowTalkCount, "talk", null, casEvent);
		}
		else
		{
			StartCoroutine(casEvent);	
		}
	}

	private void NextContinue()
	{
		IEnumerator casEvent = PlayTalkExecute();
	}

	// 버튼 클릭
	public void ClickButton( GameObject obj )
	{
		// ClickButton checks in order. Input is ignored after the finish. While text is typing,
		// any button only completes the text. ScreenButton advances only when auto play is off and
		// input is unlocked. AutoButton toggles auto play and advances at once when switched on
		// while unlocked. PassButton, when unlocked, ends the scenario, first telling the active
		// character event to finish.
		if (isFinishTalkEvent == true)
			return;

		if (isTextUpdating == true)
		{
			setCommentTextComplete(true);
			return;
		}

		switch (obj.name)
		{
			
			case "ScreenButton":
				{
					if (isAutoPlay == false)
					{
						if (isPreventTouch == false)
						{
							if (scenarioDelegate != null)
							{
								scenarioDelegate(makerInfo);
							}
							else
							{
								SetClickNext();
							}
							
						}
					}
				}
				break;

			case "AutoButton":
				if (isAutoPlay == true)
				{
					nextMarker.alpha = 0.0f;
					isAutoPlay = false;
					autoButtonSprite.spriteName = "autoplay_icon_off";
					autoButtonLebel.color = new Color(155f / 255f, 155f / 255f, 155f / 255f);
				}
				else
				{
					isAutoPlay = true;
					autoButtonSprite.spriteName = "autoplay_icon_on";
					autoButtonLebel.color = new Color(226f / 255f, 191f / 255f, 123f / 255f);

					if (isPreventTouch == false)
					{
						SetClickNext();
					}
				}
				break;

			case "PassButton":
				if (isPreventTouch == true)
					return;

				autoButtonLebel.color = new Color(226f / 255f, 191f / 255f, 123f / 255f);

				if (MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent != null)
				{
					MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent.SetScenarioFinish();
				}					

				StartCoroutine(FinishTalkEvent());

				StaticCoroutine.Instance.PingPong(passButton.cachedGameObject);
				break;
		}
	}


	/// <summary>
	/// Ends the scenario. It turns auto play off and marks the finish, which blocks further input,
	/// and locks touch outside maker mode. With a finish title it hides the talk view and runs the
	/// closing title card, which calls FinishEffectRator at its end outside maker mode. Without one
	/// it calls FinishEffectRator directly outside maker mode. It also resets the background volume
	/// to 1.
	/// </summary>
	private IEnumerator FinishTalkEvent()
	{
		isAutoPlay = false;
		autoButtonSprite.spriteName = "autoplay_icon_off";
		autoButtonLebel.color = new Color(155f / 255f, 155f / 255f, 155f / 255f);

		isFinishTalkEvent = true;
		if (isScenarioMakerMode == false)
		{
			isPreventTouch = true;
		}

		if (string.IsNullOrEmpty(scenarioFinishTitle) == false)
		{
			SetScenarioTalkViewControl(false);
			StartCoroutine(StartEventRator(false, scenarioFinishTitle));
		}
		else
		{
			if (isScenarioMakerMode == false)
			{
				StartCoroutine(FinishEffectRator());
			}
		}
		
		SingleInstance<SoundManager>.Instance.SetBgVolumeControl(1.0f);

		yield return null;
	}

	/// <summary>
	/// Without a finish title, fades out the basic UI and both illustrations over 0.3 s. It then
	/// waits 0.3 unscaled seconds, invokes FinishCallback, and restores the previous background
	/// sound if a scenario sound was started.
	/// </summary>
	private IEnumerator FinishEffectRator()
	{
		if (string.IsNullOrEmpty(scenarioFinishTitle) == true)
		{
			isBasicUiStatus = false;
			StartCoroutine(TargetFadeInRator(illustLeft.GetComponent<UIWidget>(), 0.0f, 0, 0f, 0.3f));
			StartCoroutine(TargetFadeInRator(illustRight.GetComponent<UIWidget>(), 0.0f, 0, 0f, 0.3f));
		}

        {
            float timer = 0.0f;
            while (true)
            {
                timer += Time.unscaledDeltaTime;
                if (timer > 0.3f)
                    break;

                yield return null;
            }
        }

			if( FinishCallback!=null )
			{
				FinishCallback();
			}

		if(isRecoverBgSound == true)
		{
			isRecoverBgSound = false;
			SingleInstance<SoundManager>.Instance.RecoverBgSound();
		}

		yield return null;
	}

	/// <summary>
	/// Locks input and, after a 0.4 s wait, fades the whole panel in over 0.15 s or out over 0.3 s.
	/// With isAutoNextTalk, the next talk starts at once without waiting for the fade.
	/// </summary>
	public void SetScenarioViewControl(bool isOn, bool isAutoNextTalk = false)
	{
		isPreventTouch = true;

		if (isOn == true)
		{
			StartCoroutine(ViewAlphaControl(1.0f, 0.15f));
		}
		else
		{
			StartCoroutine(ViewAlphaControl(0.0f, 0.3f));
		}
		if (isOn == true && isAutoNextTalk == true)
		{
			SetClickNext();
		}
	}

	/// <summary>
	/// Fades the name tag, comment and current speaker's illustration in or out over 0.2 s, each
	/// after the 0.4 s wait inside ViewAlphaControl.
	/// </summary>
	public void SetScenarioTalkViewControl(bool isOn)
	{
		StartCoroutine(ViewAlphaControl(leftNameLabelBg, isOn, 0.2f));
		StartCoroutine(ViewAlphaControl(leftNameLabel, isOn, 0.2f));
		StartCoroutine(ViewAlphaControl(commentLabel, isOn, 0.2f));

		UISprite targetSprite = null;
		if (makerInfo.talkerPosKind == 0)
		{
			targetSprite = illustLeft;
		}
		else
		{
			targetSprite = illustRight;
		}

		if(isOn == true && lastTalkerPos != makerInfo.talkerPosKind)
		{
			StartCoroutine(ViewAlphaControl(targetSprite, isOn, 0.2f));
		}
		else
		{
			StartCoroutine(ViewAlphaControl(targetSprite, isOn, 0.2f));
		}
	}

	/// <summary>
	/// Reads the start alpha first, waits 0.4 s of scaled time, then fades linearly with
	/// Time.deltaTime and snaps to the exact end value. A paused time scale therefore holds this
	/// fade.
	/// </summary>
	private IEnumerator ViewAlphaControl(UIWidget targetWiget, bool isOn, float duration)
	{
		float lerpTime = duration;
		float currentLerpTime = 0f;

		float startValue = targetWiget.alpha;
		float endValue = 1.0f;

		if (isOn == false)
		{
			endValue = 0.0f;
		}

		yield return new WaitForSeconds(0.4f);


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
			targetWiget.alpha = Mathf.Lerp(startValue, endValue, t);
			if (isFinish == true)
			{
				targetWiget.alpha = endValue;
				break;
			}
			else
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Same timing as the widget version, applied to the whole panel's alpha.
	/// </summary>
	private IEnumerator ViewAlphaControl(float toValue, float duration)
	{
		float lerpTime = duration;
		float currentLerpTime = 0f;

		float startValue = scenarioMakerPanel.alpha;
		float endValue = toValue;

		yield return new WaitForSeconds(0.4f);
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
			scenarioMakerPanel.alpha = Mathf.Lerp(startValue, endValue, t);
			if (isFinish == true)
			{
				scenarioMakerPanel.alpha = endValue;
				break;
			}
			else
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Signature for scenarioDelegate, which receives the makerInfo current at the moment of the
	/// tap.
	/// </summary>
	public delegate void ScenarioMakerDelegate(ScenarioMakerInfo prevMakerInfo);

}
