/*
 * Plays introduction banners for boss, rare and giant monsters one after another. StartMonsterInfo
 * stores the MonsterInfo queue and a finish callback, reads the current creature list and starts
 * checkMonsterInfo. Each pass matches the head entry to a creature by tag and, for giants,
 * switches to the giant view and waits 2 s. DelayShowMonsterInfo then fades the panel in,
 * setTargetInfo fills the art and removes the entry, setInfoAnimation slides the parts in, and
 * FinishMoveInEffect slides each part out after a hold. The panel fades out, and the next pass
 * starts. Once the queue is empty, the finish callback runs: after a final fade if any banner was
 * shown, and at once otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterInfoAlert : Common_Cached
{
	public AudioSource audioSource;
	public UIPanel thisPanel;
	public UISprite IlustSprite;
	public UISprite BgLineSprite;
	public UISprite KindSprite;
	public UILabel CallLabel;
	public UILabel NameLabel;
	public UISprite TextLineSprite;
	public UILabel bossModeLabel;
	public UILabel bossModeTextLabel;

	/// <summary>
	/// Base fade time. PanelAlphaControl scales it, so a fade-in takes 0.45 s and a fade-out takes
	/// 0.15 s.
	/// </summary>
	private float timeAlphaDuration = 0.3f;

	private List<MonsterInfo> MonListInfo;
	private List<CreatureBasic> listMonster;

	/// <summary>
	/// Set once any banner has been shown in the current run. It decides whether the finish
	/// callback waits for a fade-out or runs at once.
	/// </summary>
	private bool isAlertBlackOn;

	public delegate void MonsterInfoDelegate();

	private MonsterInfoDelegate finishDelegate = null;
	
	/// <summary>
	/// Resting positions that each part slides in to. Start captures them from the scene layout,
	/// except the kind sprite's, which setTargetInfo resets to x -550 for every banner.
	/// </summary>
	Vector3 StartIlustSpritePos;
	Vector3 StartBgLineSpritePos;
	Vector3 StartKindSpritePos;
	Vector3 StartCallLabelPos;
	Vector3 StartNameLabelPos;
	Vector3 StartTextLineSpritePos;

	/// <summary>
	/// Positions read just after the slide-in tweens are queued. FinishMoveInEffect multiplies
	/// their x by -1.1 to get each part's exit point.
	/// </summary>
	Vector3 ilustSpritePos;
	Vector3 BgLineSpritePos;
	Vector3 KindSpritePos;
	Vector3 CallLabelPos;
	Vector3 NameLabelPos;
	Vector3 TextLineSpritePos;

	/// <summary>
	/// Extra hold time added to both the exit tween delay and the wait in DelayShowMonsterInfo.
	/// setTargetInfo resets it to 0 for each banner.
	/// </summary>
	private float addBossInfoDelay = 0;

	/// <summary>
	/// The creature of the banner being shown. BossSoundPlay reads it to pick the voice bundle.
	/// </summary>
	private CreatureBasic targetMonster;

	/// <summary>
	/// Must run before the first banner, because setInfoAnimation and its tweens use these
	/// positions as slide-in targets.
	/// </summary>
	void Start()
	{
		StartIlustSpritePos = new Vector3(0f, 0f, 0f);
		StartBgLineSpritePos = BgLineSprite.cachedTransform.localPosition;
		StartKindSpritePos = KindSprite.cachedTransform.localPosition;
		StartCallLabelPos = CallLabel.cachedTransform.localPosition;
		StartNameLabelPos = NameLabel.cachedTransform.localPosition;
		StartTextLineSpritePos = TextLineSprite.cachedTransform.localPosition;
	}

	/// <summary>
	/// finish is invoked without a null check, so the caller must pass a delegate.
	/// </summary>
	public void StartMonsterInfo(List<MonsterInfo> listInfo, MonsterInfoDelegate finish)
	{
		isAlertBlackOn = false;
		MonListInfo = listInfo;
		finishDelegate = finish;
		
		// 현재 몬스터 리스트를 받아서 담는다 
		// === 이부분은 최초에 읽어서 이미 생성이 되어있어야 한다
		listMonster = SingleInstance<CreateCharacterManager>.Instance.getCreatureList(false,false,false);
		
		StartCoroutine(checkMonsterInfo());

		SingleInstance<BattleDataManager>.Instance.getSceneControl().stageBgEffect.StartStageBgEffectCustom(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
	}

	/// <summary>
	/// Advances the queue. Each call handles at most one entry, and DelayShowMonsterInfo calls this
	/// again when that banner ends, which forms the loop.
	/// </summary>
	private IEnumerator checkMonsterInfo()
	{
		if (MonListInfo.Count > 0)
		{
			isAlertBlackOn = true;
			
			MonsterInfo targetMon = MonListInfo[0];

			targetMonster = null;
			
			// Linear search for the first creature whose CharTag equals the entry's monTag.
			for (int i =0; i < listMonster.Count; i++)
			{
				if (targetMon.monTag == listMonster[i].ability.CharTag)
				{
					targetMonster = listMonster[i];
					break;
				}
			}

			// A giant creature first gets its giant camera view, and the banner waits 2 more
			// seconds.
			if (targetMonster.isGiantCreature)
			{
				SingleInstance<BattleDataManager>.Instance.getSceneControl().SetGiantViewControl(targetMonster.ability.mInfo.CharNo);
				yield return new WaitForSeconds(2);
			}

			// The banner appears 1.7 s later. This coroutine ends here, and control continues in
			// DelayShowMonsterInfo.
			StartCoroutine(DelayShowMonsterInfo(1.7f, targetMonster));
			
			yield break;
		}
		
		// Reached only when the queue is empty.
		if (isAlertBlackOn)
		{
			StartCoroutine(PanelAlphaControl(false, timeAlphaDuration, true));
		}
		else
		{
			thisPanel.alpha = 0f;
			CallFinishDelegate();
		}
		
		isAlertBlackOn = false;

		// Auto-target camera is switched off once the whole queue has been handled.
		SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(false);

		yield break;
	}
	
	private void setTargetInfo(CreatureBasic targetCreature)
	{
		// 코루틴 도중 코드가 변경됨으로 죽기 전에 정리
		iTween.Stop(IlustSprite.cachedGameObject);
		// All six animated parts are stopped, so tweens left from the previous banner cannot move
		// the parts placed below.
		iTween.Stop(BgLineSprite.cachedGameObject);
		iTween.Stop(KindSprite.cachedGameObject);
		iTween.Stop(CallLabel.cachedGameObject);
		iTween.Stop(NameLabel.cachedGameObject);
		iTween.Stop(TextLineSprite.cachedGameObject);

		bossModeLabel.text = string.Empty;
		bossModeTextLabel.text = string.Empty;

		addBossInfoDelay = 0;
		
		string ilustAtlasString = string.Empty;
		string kindAtlasString = string.Empty;

		// The background strip and the thin line span the full screen width, with heights of 200
		// and 4.
		BgLineSprite.width = (int)SingleInstance<PopupManager>.Instance.ScreenSize.x;
		BgLineSprite.height = 200;
		
		TextLineSprite.width = (int)SingleInstance<PopupManager>.Instance.ScreenSize.x;
		TextLineSprite.height = 4;
		
		// Fixing x at -550 and capturing it below makes -550 the kind text's resting point for
		// every banner.
		KindSprite.cachedTransform.localPosition = new Vector3(-550f, 0f, 0f);

		// The giant check comes first, so a giant gets the titan art whatever its monType. A type
		// other than BOSS or RARE keeps the sprite names left from the previous banner.
		if (targetCreature.isGiantCreature)
		{
			BgLineSprite.spriteName = "v1_scale_textbg2";
			KindSprite.spriteName = "v1_titan_text";
		}
		else
		{
			switch (targetCreature.creatureMonsterScript.monType)
			{
			case ENUM_MONSTER_TYPE.BOSS:
				BgLineSprite.spriteName = "v1_scale_textbg1";
				KindSprite.spriteName = "v1_boss_text";
				break;
			case ENUM_MONSTER_TYPE.RARE:
				BgLineSprite.spriteName = "v1_scale_textbg3";
				KindSprite.spriteName = "v1_raremonster_text";
				break;
			}
		}

		// The size is taken from the atlas sprite and then doubled. For example, a 150×60 sprite
		// is drawn at 300×120.
		KindSprite.width = KindSprite.GetAtlasSprite().width;
		KindSprite.height = KindSprite.GetAtlasSprite().height;
		
		KindSprite.width *= 2;
		KindSprite.height *= 2;
		
		StartKindSpritePos = KindSprite.cachedTransform.localPosition;
		
		// The atlas name is built from the creature number, so CharNo 1234 gives
		// "IllustBattle_1234_Atlas". That string is used as both the bundle name and the asset
		// name.
		ilustAtlasString = CommonNew.StrBuilder.AppendFormat("IllustBattle_{0}_Atlas", targetCreature.ability.mInfo.CharNo).ToString();
		
		IlustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(ilustAtlasString, ilustAtlasString);
		IlustSprite.spriteName = "illust_battle";
		
		CallLabel.text = targetCreature.ability.mInfo.CharComment;
		NameLabel.text = targetCreature.ability.mInfo.CharName;

		// Both labels start 10 units in from the left screen edge. A screen width of 1280 puts
		// them at x -630.
		CallLabel.cachedTransform.localPosition = new Vector3(SingleInstance<PopupManager>.Instance.ScreenSize.x * -0.5f + 10f, 0f, 0);
		NameLabel.cachedTransform.localPosition = new Vector3(SingleInstance<PopupManager>.Instance.ScreenSize.x * -0.5f + 10f, 0f, 0);
		
		IlustSprite.width = 639;
		IlustSprite.height = 768;
		
		// The illustration is fixed at 639×768, flipped horizontally by the -1 x scale, and parked
		// one width to the right.
		IlustSprite.cachedTransform.localPosition = new Vector3(639f, 0f, 0f);
		IlustSprite.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
		
		// The entry is removed here, so the next checkMonsterInfo pass sees the following monster.
		MonListInfo.RemoveAt(0);
		
		// 정보 어니메이션 실행
		setInfoAnimation(targetCreature);
	}
	
	private void setInfoAnimation(CreatureBasic targetCreature)
	{
		SingleInstance<SoundManager>.Instance.playEffect( "Sound_GamePlay_Basic", "151108_boss_rare_income", true, 1f );		

		switch(targetCreature.creatureMonsterScript.monType)
		{
			case ENUM_MONSTER_TYPE.RARE:		
				SingleInstance<SoundManager>.Instance.Vibrate();
				break;
		}
		
		// fixDelay is 0, so every delayX below stays 0 and all parts start moving together.
		float toTime = 0.5f;
		float delayX = 0f;
		float fixDelay = 0f;
		
		Vector2 ScreenSize = SingleInstance<PopupManager>.Instance.ScreenSize;
		
		// Starting offsets: the illustration, background strip, call label and line start off to
		// the right, and the kind text and name start off to the left, each by its own width or by
		// the screen width.
		IlustSprite.cachedTransform.localPosition = new Vector3(IlustSprite.width, 0f, 0f);
		BgLineSprite.cachedTransform.localPosition = StartBgLineSpritePos + new Vector3(BgLineSprite.width, 0f, 0f);
		KindSprite.cachedTransform.localPosition = StartKindSpritePos + new Vector3(-ScreenSize.x, 0f, 0f);
		CallLabel.cachedTransform.localPosition = StartCallLabelPos + new Vector3(ScreenSize.x, 0f, 0f);
		NameLabel.cachedTransform.localPosition = StartNameLabelPos + new Vector3(-ScreenSize.x, 0f, 0f);
		TextLineSprite.cachedTransform.localPosition = StartTextLineSpritePos + new Vector3(ScreenSize.x, 0f, 0f);
		
		// Options shared by every part. Each part gets a clone with its own target, delay and
		// oncompleteparams, so FinishMoveInEffect receives that part's GameObject.
		Hashtable basicTable = new Hashtable();
		basicTable.Add(iTweenOption.looptype, iTween.LoopType.none);
		basicTable.Add(iTweenOption.islocal, true);
		basicTable.Add(iTweenOption.easetype, iTween.EaseType.easeOutQuart);
		basicTable.Add(iTweenOption.time, toTime);
		// When each slide-in ends, iTween calls FinishMoveInEffect on this object.
		basicTable.Add(iTweenOption.oncompletetarget, cachedGameObject);
		basicTable.Add(iTweenOption.oncomplete, "FinishMoveInEffect");
		
		Hashtable reTable = (Hashtable)basicTable.Clone();
		reTable.Add(iTweenOption.position, new Vector3(0, 0, 0));
		reTable.Add(iTweenOption.delay, delayX);
		reTable.Add(iTweenOption.oncompleteparams, IlustSprite.cachedGameObject);
		delayX += fixDelay;
		
		iTween.MoveTo(IlustSprite.cachedGameObject, reTable);
		
		reTable = (Hashtable)basicTable.Clone();
		reTable.Add(iTweenOption.position, StartBgLineSpritePos);
		reTable.Add(iTweenOption.delay, delayX);
		reTable.Add(iTweenOption.oncompleteparams, BgLineSprite.cachedGameObject);
		delayX += fixDelay;
		
		iTween.MoveTo(BgLineSprite.cachedGameObject, reTable);
		
		reTable = (Hashtable)basicTable.Clone();
		reTable.Add(iTweenOption.position, StartKindSpritePos);
		reTable.Add(iTweenOption.delay, delayX);
		reTable.Add(iTweenOption.oncompleteparams, KindSprite.cachedGameObject);
		delayX += fixDelay;
		
		iTween.MoveTo(KindSprite.cachedGameObject, reTable);
		
		reTable = (Hashtable)basicTable.Clone();
		reTable.Add(iTweenOption.position, StartCallLabelPos);
		reTable.Add(iTweenOption.delay, delayX);
		reTable.Add(iTweenOption.oncompleteparams, CallLabel.cachedGameObject);
		delayX += fixDelay;
		
		iTween.MoveTo(CallLabel.cachedGameObject, reTable);
		
		reTable = (Hashtable)basicTable.Clone();
		reTable.Add(iTweenOption.position, StartNameLabelPos);
		reTable.Add(iTweenOption.delay, delayX);
		reTable.Add(iTweenOption.oncompleteparams, NameLabel.cachedGameObject);
		delayX += fixDelay;
		
		iTween.MoveTo(NameLabel.cachedGameObject, reTable);
		
		reTable = (Hashtable)basicTable.Clone();
		reTable.Add(iTweenOption.position, StartTextLineSpritePos);
		reTable.Add(iTweenOption.delay, delayX);
		reTable.Add(iTweenOption.oncompleteparams, TextLineSprite.cachedGameObject);
		delayX += fixDelay;
		
		iTween.MoveTo(TextLineSprite.cachedGameObject, reTable);
		
		ilustSpritePos = new Vector3(0f, 0f, 0f);
		BgLineSpritePos = BgLineSprite.cachedTransform.localPosition;
		KindSpritePos = KindSprite.cachedTransform.localPosition;
		CallLabelPos = CallLabel.cachedTransform.localPosition;
		NameLabelPos = NameLabel.cachedTransform.localPosition;
		TextLineSpritePos = TextLineSprite.cachedTransform.localPosition;
		
		// Both boss-mode labels are collapsed to zero scale before StaticCoroutine's PingPong runs
		// on them.
		bossModeLabel.cachedTransform.localScale = new Vector3(0, 0, 0);
		bossModeTextLabel.cachedTransform.localScale = new Vector3(0, 0, 0);
		
		delayX += fixDelay;
		
		StaticCoroutine.Instance.PingPong(bossModeLabel.cachedGameObject, delayX, false, false, null, 0);
		
		delayX += fixDelay;
		
		StaticCoroutine.Instance.PingPong(bossModeTextLabel.cachedGameObject, delayX, false, false, null, 0);
	}
	
	// 강제 딜레이
	IEnumerator BossSoundPlay()
	{
		// The voice starts half a second after the illustration finishes sliding in, using the
		// sound bundle for targetMonster's ability.
		yield return new WaitForSeconds(0.5f);
		
		SingleInstance<SoundManager>.Instance.playEffect( CountryVoiceManager.CharacterSoundBundle(targetMonster.ability), "boss_sound", true, 1f );		
	}

	/// <summary>
	/// Called once for each part when its slide-in ends, and sends that part back out after a hold.
	/// </summary>
	void FinishMoveInEffect(Object param)
	{
		GameObject targetObj = (GameObject)param;
		float delayX = 0f;
		float fixDelay = 0f;
		float toTime = 0.5f;
		
		Vector3 endPosition = new Vector3(0f, 0f, 0f);
		
		Hashtable reTable = new Hashtable();
		reTable.Add(iTweenOption.easetype, iTween.EaseType.easeInQuart);
		
		// Parts are told apart by GameObject name, so the scene objects must carry exactly these
		// names. An unmatched name makes the part slide to the origin.
		switch (targetObj.name)
		{
		case "IlustSprite":
			StartCoroutine("BossSoundPlay");

			// The illustration returns to x 639, the off-screen point where setTargetInfo parked
			// it.
			endPosition = new Vector3(639f, 0f, 0f);
			delayX += fixDelay * 1f;
			break;
		case "BgLineSprite":
			endPosition = BgLineSpritePos;
			// Exit x is the stored x mirrored and pushed out by 10%. For example, x 1000 exits to
			// x -1100.
			endPosition.x *= -1.1f;
			delayX += fixDelay * 2f;
			break;
		case "KindSprite":
			endPosition = KindSpritePos;
			endPosition.x *= -1.1f;
			delayX += fixDelay * 3f;
			break;
		case "CallLabel":
			endPosition = CallLabelPos;
			endPosition.x *= -1.1f;
			delayX += fixDelay * 4f;
			break;
		case "NameLabel":
			endPosition = NameLabelPos;
			endPosition.x *= -1.1f;
			delayX += fixDelay * 5f;
			break;
		case "TextLineSprite":
			endPosition = TextLineSpritePos;
			endPosition.x *= -1.1f;
			delayX += fixDelay * 6f;
			break;
		default:
			break;
		}

		reTable.Add(iTweenOption.looptype, iTween.LoopType.none);
		reTable.Add(iTweenOption.islocal, true);
		// Timing per part: 0.5 s in, a 1.5 s hold, then 0.5 s out with easeInQuart. This totals
		// 2.5 s, inside the 2.7 s wait in DelayShowMonsterInfo.
		reTable.Add(iTweenOption.delay, 1.5f + addBossInfoDelay );
		reTable.Add(iTweenOption.time, toTime);
		reTable.Add(iTweenOption.position, endPosition);

		iTween.MoveTo(targetObj, reTable);
	}

	IEnumerator DelayShowMonsterInfo(float delay, CreatureBasic targetCreature)
	{
		yield return new WaitForSeconds(delay);

		// The fade-in starts before setTargetInfo, and both run in the same frame, so the panel
		// brightens while the parts start sliding.
		StartCoroutine(PanelAlphaControl(true, timeAlphaDuration, false));

		setTargetInfo(targetCreature);
		
		// 정보 라벨들이 사라지는 시간을 포함해서(이전 지연시간과 비슷)
		yield return new WaitForSeconds(2.7f + addBossInfoDelay);
		
		// 몬스터 정보 패널 숨기기
		StartCoroutine(PanelAlphaControl(false, timeAlphaDuration, false));
		
		// The next pass starts immediately while the fade-out above is still running.
		StartCoroutine(checkMonsterInfo());

		yield break;
	}
	
	/// <summary>
	/// Fades the panel between 0 and 1 on unscaled time, so it also runs while the game is paused.
	/// </summary>
	private IEnumerator PanelAlphaControl(bool isOn, float durationTime, bool isFinishCallback)
	{
		float startValue = 0f;
		float endValue = 1f;
		
		// A fade-out uses half the duration and a fade-in uses 1.5 times it. For example, 0.3
		// becomes 0.15 and 0.45.
		if(!isOn)
		{
			durationTime *= 0.5f;
			
			startValue = 1f;
			endValue = 0f;
		}
		else
		{
			durationTime *= 1.5f;
		}
		
		float lerpTime = durationTime;
		float currentLerpTime = 0f;
		bool isFinish = false;
		
		while (true)
		{
			// 시간 컨트롤
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			
			float t = currentLerpTime / lerpTime;
			if(isOn)
			{
				// Fade-in eases out with sine: at half time t = sin(π/4) ≈ 0.71. Fade-out eases in
				// with 1 − cos: at half time t ≈ 0.29.
				t = Mathf.Sin( t * Mathf.PI * 0.5f );
			}
			else
			{
				t = 1f - Mathf.Cos( t * Mathf.PI * 0.5f );
			}
			
			thisPanel.alpha = Mathf.Lerp(startValue, endValue, t);
			
			if (isFinish)
			{
				// The callback fires once, on the frame the fade reaches its end value. Only the
				// final fade from checkMonsterInfo asks for it.
				if (isFinishCallback)
				{
					CallFinishDelegate();
				}
				break;
			}

			yield return null;
		}
	}
	
	private void CallFinishDelegate()
	{
		finishDelegate.Invoke();
	}
}
