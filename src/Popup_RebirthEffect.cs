using UnityEngine;
using System.Collections;

/// <summary>
/// Creature Rebirth 이펙트 팝업
/// </summary>
public class Popup_RebirthEffect : PopupInstance<Popup_RebirthEffect>
{
	private SkeletonAnimation RebirthSpine;	// 이펙트 유니티 스파인

	public UIPanel BackEffectPanel;			// 백그라운드 파티클 이펙트가 출력되는 Panel (EffectPanel2)
	public UIPanel FrontEffectPanel;		// 이펙트가 사라진 후에 가려지는 현상 방지를 위해 생성된 임시 Panel (UI_FrontEffect)

	public UIPanel RebirthSpinePanel;		// 출몰 이펙트와 레어도 별 스파인이 출력되는 Panel (CreatureSpine)
	public UIButton ConfirmBtn;				// 확인버튼
	public UISprite RebirthTitleSprite;		// Rebirth(환생)된 결과를 보여주는 Label Sprite

	private CreatureSpineInfo CreatureSpine;// 캐릭터 이름 & 획득 정보 Component
	private ParticleControl BackParticle1;	// 출몰시 화면이 번뜩이는 파티클 이펙트
	private ParticleControl CircleParticle; // 출몰시 화면 레어도에 따라 원형 이펙트
	private ParticleControl BoomParticle;	// 폭발 이펙트

	static Popup_RebirthEffect()
	{
		PopupInstance<Popup_RebirthEffect>._IsPreventTouch = true;

		PopupInstance<Popup_RebirthEffect>._IsBg = true;

		PopupInstance<Popup_RebirthEffect>._IsBgExit = false;

		PopupInstance<Popup_RebirthEffect>._PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_RebirthEffect";
	}

	public Popup_RebirthEffect()
	{
	}

	public Ability UserCreature				// Rebirth(환생) 전인 BeforeCreature 데이터가 UserCreature에 맵핑된다.
	{
		get { return _UserCreature; }
		set
		{
			_UserCreature = value;
			// Unlike the upgrade popup, there is no null check here. CreatureSpine is set in
			// onInit, so this setter must not run before onInit.
			CreatureSpine.UserCreature = UserCreature;
		}
	}
	private Ability _UserCreature;

	private Ability _BeforeCreature;		// Rebirth(환생) 전 크리쳐 데이터
	private Ability _RebirthCreature;		// Rebirth(환생) 후 크리쳐 데이터

	protected override void onInit()
	{
		base.onInit();

		// 캐릭터 이름과 레어도 별이 등장하는 Prefab 생성
		GameObject CreatureInfoObj = Resources.Load("Prefabs/UI/Common/CreatureSpineInfo") as GameObject;
		CreatureSpine = NGUITools.AddChild(RebirthSpinePanel.cachedGameObject, CreatureInfoObj).GetComponent<CreatureSpineInfo>();

		// 출몰 이펙트 스파인 Bundle에서 불러온 후 생성
		GameObject or = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("UI_CreatureRebirth_Effect", "UI_CreatureRebirth_Effect", true, false);
		RebirthSpine = NGUITools.AddChild(cachedGameObject, or).GetComponent<SkeletonAnimation>();
		RebirthSpine.transform.localPosition = new Vector3(0.0f, -170.0f, 0.0f);
		RebirthSpine.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

		// 출몰 이펙트 스파인 아래에 캐릭터 이름과 레어도 이펙트를 재생성
		CreatureSpine = RebirthSpinePanel.GetComponentInChildren<CreatureSpineInfo>();
		float scale = 1.2222222f;
		// The info sits at y = -170, the same height as the rebirth spine.
		CreatureSpine.transform.localPosition = new Vector3(0.0f, -170.0f, 0.0f);
		CreatureSpine.transform.localScale = new Vector3(scale, scale, scale);

		GameObject ParticleObj = Resources.Load("Prefabs/Particle/SummonEffect") as GameObject;
		BackParticle1 = NGUITools.AddChild(BackEffectPanel.cachedGameObject, ParticleObj).GetComponent<ParticleControl>();

		GameObject inst2 = Resources.Load("Prefabs/Particle/CreatureUpgradeParticle") as GameObject;
		CircleParticle = NGUITools.AddChild(FrontEffectPanel.cachedGameObject, inst2).GetComponent<ParticleControl>();
		// This is only the initial placement. The sweep in StartFadeOutEffect starts at about
		// (-141.4, -141.4).
		CircleParticle.cachedTransform.localPosition = new Vector3(-200.0f, -200.0f, 0.0f);

		GameObject inst3 = Resources.Load("Prefabs/Particle/UpgradeBoomEffect") as GameObject;
		BoomParticle = NGUITools.AddChild(FrontEffectPanel.cachedGameObject, inst3).GetComponent<ParticleControl>();
	}

	// 출몰 이펙트의 스파인의 Event Listener 등록
	protected override void onStart()
	{
		base.onStart();

		RebirthSpine.state.Event += SpineEvent;
	}

	// UI를 숨기고 파티클 이펙트를 멈춘 후 SortingOrder 재정렬
	protected override void UIUpdate()
	{
		base.UIUpdate();

		HideUI();

		BackParticle1.Stop();
		CircleParticle.Stop();
		BoomParticle.Stop();

		BackParticle1.SetSortingOrder(BackEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		CircleParticle.SetSortingOrder(FrontEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		BoomParticle.SetSortingOrder(FrontEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
	}

	// 출몰 이펙트 스파인의 Event Listener가 출력하면서 크리쳐스파인 Prefab도 실행 시킨다.
	public void StartEvent(Ability BeforeCreature, Ability RebirthCreature)
	{
		RebirthTitleSprite.cachedGameObject.SetActive(false);
		
		_BeforeCreature = BeforeCreature;
		_RebirthCreature = RebirthCreature;

		// The circle is tinted by the rebirth rarity, even while the before creature is still
		// shown.
		CircleParticle.GetComponent<ParticleSystem>().startColor = SingleInstance<GameManager>.Instance.getRarityLabelColor(RebirthCreature.CharRarity);
		
		// The before creature is shown until the "fadein" event swaps in the rebirth creature.
		UserCreature = _BeforeCreature;
		RebirthSpine.state.SetAnimation(0, "animation", false);

		// The confirm button stays hidden until EventFinish.
		ConfirmBtn.cachedGameObject.SetActive(false);
	}
	
	// 출몰 이펙트 확장자 에디터에서 만든 EventName
	private void SpineEvent(Spine.AnimationState state,  int trackIndex, Spine.Event e)
	{
		string[] split = e.ToString().Split('/');
		// A "sound" event must carry a name after '/', because split[1] is read without a check.
		switch (split[0])
		{
			// 같이 출력되던 Creature Spine의 Sound Name
			case "sound":
				// 출몰 이펙트와 함께 재생되는 Sound Name인데 해당 Sound는 SpineObjectName으로 Asset Bundle만들 당시 결정
				// Key Value는 탄생 씬과 같지만 Asset Bundle 형식만 생성하지 않은 상태
				SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureRebirth", split[1], true, 1.0f);
				break;
			case "fadein":
				PopupInstance<ShineEffect>.Show().SetShineEffect(0.0f, 2.0f, FadeInSuccessCallback, EventFinish);
				break;
		}
	}

	// 흰색 FadeIn 이펙트가 끝나면 시작되고 0.3초 후 작동
	// 출몰 이펙트와 동시에 이펙트 파티클, 원이 광채내면서 퍼지는 파티클이 작동된 상태
	// Vibrator 작동, 원형으로 퍼져나가는 이펙트의 파티클도 사라진 상태
	private IEnumerator StartFadeOutEffect()
	{
		yield return new WaitForSeconds(0.3f);
		SingleInstance<SoundManager>.Instance.Vibrate();
		BoomParticle.Play();
		CircleParticle.Play();
		Hashtable ValueTo = new Hashtable();
		ValueTo.Add("looptype", iTween.LoopType.none);
		ValueTo.Add("easetype", iTween.EaseType.linear);
		ValueTo.Add("time", 1.0f);
		ValueTo.Add("onupdatetarget", cachedGameObject);
		ValueTo.Add("onupdate", "onUpdateEffect");
		// This is the same 270° clockwise sweep as the upgrade popup, at radius 200. It has no
		// delay beyond the 0.3 s wait above.
		ValueTo.Add("from", 225.0f);
		ValueTo.Add("to", 495.0f);
		iTween.ValueTo(cachedGameObject, ValueTo);
	}
	
	// CircleParticle을 원형으로 이동시키기 위해
	private void onUpdateEffect(float value)
	{
		float radin = Mathf.Sin(value * Mathf.Deg2Rad);
		float cos = Mathf.Cos(value * Mathf.Deg2Rad);
		float z = 0.0f;
		CircleParticle.cachedTransform.localPosition = new Vector3(radin * 200.0f, cos * 200.0f, z);
	}

	private void FadeInSuccessCallback()
	{
		StartCoroutine(StartFadeOutEffect());
		BackParticle1.Play();

		// Looping
		RebirthSpine.state.SetAnimation(0, "animation2", true);

		// From here on, the popup shows the rebirth creature and the looping animation2.
		UserCreature = _RebirthCreature;
		RebirthTitleSprite.cachedGameObject.SetActive(true);
	}

	// Rebirth Effect가 끝나면 실행
	private void EventFinish()
	{
		// Rebirth(환생)에 성공하였습니다. Sound Play
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_SuccessFail", "success", true, 1.0f);
		ConfirmBtn.cachedGameObject.SetActive(true);
		// Tutorial 실행
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}
}
