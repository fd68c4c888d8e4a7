using UnityEngine;
using System.Collections;

/// <summary>
/// Creature Upgrade 결과 팝업
/// </summary>
public class Popup_CreatureUpgradeReslt : PopupInstance<Popup_CreatureUpgradeReslt>
{
	public UISprite UpgradeTitleBg;			// 업그레이드 결과 타이틀 배경 스프라이트
	public UISprite UpgradeStatusBg;		// 업그레이드 결과 테이블 배경 스프라이트

	public UILabel AttNameLabel;			// 결과 테이블에 보여지는 공격력 이름 라벨
	public UILabel DefNameLabel;			// 결과 테이블에 보여지는 방어력 이름 라벨
	public UILabel HpNameLabel;				// 결과 테이블에 보여지는 체력 이름 라벨
	public UILabel BattlePointNameLabel;	// 결과 테이블에 보여지는 전투력 이름 라벨

	public UILabel BeforeAttLabel;			// 결과 테이블에 보여지는 이전 공격력
	public UILabel BeforeDefLabel;			// 결과 테이블에 보여지는 이전 방어력
	public UILabel BeforeHpLabel;			// 결과 테이블에 보여지는 이전 체력
	public UILabel BeforeBattlePointLabel;	// 결과 테이블에 보여지는 이전 전투력

	public UISprite AttArrow;				// 결과 테이블에 보여지는 공격력 화살표
	public UISprite DefArrow;				// 결과 테이블에 보여지는 방어력 화살표
	public UISprite HpArrow;				// 결과 테이블에 보여지는 체력 화살표
	public UISprite BattlePointArrow;		// 결과 테이블에 보여지는 전투력 화살표

	public GameObject UpgradeAttObj;		// 결과 테이블에 보여지는 공격력 변화 오브젝트
	public GameObject UpgradeDefObj;		// 결과 테이블에 보여지는 방어력 변화 오브젝트
	public GameObject UpgradeHpObj;			// 결과 테이블에 보여지는 체력 변화 오브젝트
	public GameObject UpgradeBattlePointObj;// 결과 테이블에 보여지는 전투력 변화 오브젝트

	// 결과 테이블의 오브젝트들이 가지고 있는 라벨들 - 라벨이 2개씩 있기 때문에
	private UILabel UpgradeAttLabel;		// 결과 테이블에 보여지는 변화된 공격력
	private UILabel UpgradeAddAttLabel;		// 결과 테이블에 보여지는 변화된 공격력 (증가수치)
	private UILabel UpgradeDefLabel;		// 결과 테이블에 보여지는 변화된 방어력
	private UILabel UpgradeAddDefLabel;		// 결과 테이블에 보여지는 변화된 방어력 (증가수치)
	private UILabel UpgradeHpLabel;			// 결과 테이블에 보여지는 변화된 체력
	private UILabel UpgradeAddHpLabel;		// 결과 테이블에 보여지는 변화된 체력 (증가수치)
	private UILabel UpgradeBattlePointLabel;// 결과 테이블에 보여지는 변화된 전투력
	private UILabel UpgradeAddBattlePointLabel;// 결과 테이블에 보여지는 변화된 전투력 (증가수치)

	public UIButton ExitBtn;				// 종료버튼
	private UISprite ExitBtnSprite;			// 종료버튼 스프라이트

	public UIPanel InterfacePanel;			// 유니티 스파인이 출력될 Panel (UI_interface)

	public UIPanel EffectPanel;				// 파티클 이펙트가 출력될 Panel (EffectPanel2)
	public UIPanel FrontEffectPanel;		// 이펙트가 사라진 후에 가려지는 현상 방지를 위해 생성된 임시 Panel (UI_FrontEffect)

	private CreatureSpineInfo Info;			// 유니티 스파인 Component
	private Transform CreatureSpineTrans;	// 유니티 스파인 Transform

	private ParticleControl BackParticle1;	// 백그라운드 이펙트 (크리쳐에 번뜩이는 별빛 이펙트)
	private ParticleControl CircleParticle;	// 회전하는 이펙트 (광채 이펙트)
	private ParticleControl EffectParticleSpread;	// 흰색 빛이 퍼져나가는 이펙트 (Fade In 이펙트용)
	private ParticleControl BoomParticle;	// 회전 이펙트가 끝난 후에 나오는 터지는 이펙트

	private float AlphaAniTime;				// 결과 테이블의 알파 Act Time 값

	static Popup_CreatureUpgradeReslt()
	{
		// These are static fields of the generic base, so each closed PopupInstance<T> has its own
		// copy. Setting them here configures only this popup type, before any instance exists.
		PopupInstance<Popup_CreatureUpgradeReslt>._IsPreventTouch = true;

		PopupInstance<Popup_CreatureUpgradeReslt>._IsBg = false;

		PopupInstance<Popup_CreatureUpgradeReslt>._IsBgExit = false;

		PopupInstance<Popup_CreatureUpgradeReslt>._PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_CreatureUpgradeResult";
	}

	public Popup_CreatureUpgradeReslt()
	{
	}

	public Ability UserCreature             // UserCreature 데이터에 추가 능력치를 포함한 Creature 데이터
	{
		get { return _UserCreature; }
		set
		{
			_UserCreature = value;
			// Info is created in onInit, so this setter must not run before onInit. A null value
			// is stored here but never pushed to Info, so Info keeps showing the previous
			// creature.
			if (UserCreature != null)
			{
				Info.UserCreature = UserCreature;
			}
		}
	}
	private Ability _UserCreature;

	public Ability BeforeUserCreature { get; set; }// 강화 크리쳐의 업그레이드 전 상태 데이터

	protected override void onInit()
	{
		base.onInit();

		// === Start CreatureInfo ===
		GameObject Creatures = Resources.Load("Prefabs/UI/Common/CreatureSpineInfo") as GameObject;
		Info = NGUITools.AddChild(InterfacePanel.cachedGameObject, Creatures).GetComponent<CreatureSpineInfo>();
		CreatureSpineTrans = Info.cachedTransform;
		// The spine is scaled by 1.2 under InterfacePanel. UIUpdate and onUpdateAni move it, but
		// never rescale it.
		CreatureSpineTrans.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		// === End CreatureInfo ===

		GameObject Inst = Resources.Load("Prefabs/Particle/SummonEffect") as GameObject;
		BackParticle1 = NGUITools.AddChild(EffectPanel.cachedGameObject, Inst).GetComponent<ParticleControl>();

		GameObject inst2 = Resources.Load("Prefabs/Particle/CreatureUpgradeParticle") as GameObject;
		CircleParticle = NGUITools.AddChild(FrontEffectPanel.cachedGameObject, inst2).GetComponent<ParticleControl>();
		// This is only the initial placement. StartAni moves it to the start of the sweep before
		// playing.
		CircleParticle.cachedTransform.localPosition = new Vector3(-300.0f, -300.0f, 0.0f);

		GameObject inst3 = Resources.Load("Prefabs/Particle/CardEffect4") as GameObject;
		EffectParticleSpread = NGUITools.AddChild(FrontEffectPanel.cachedGameObject, inst3).GetComponent<ParticleControl>();
		EffectParticleSpread.cachedTransform.localPosition = new Vector3(0.0f, 30.0f, 0.0f);

		GameObject inst4 = Resources.Load("Prefabs/Particle/UpgradeBoomEffect") as GameObject;
		BoomParticle = NGUITools.AddChild(FrontEffectPanel.cachedGameObject, inst4).GetComponent<ParticleControl>();

		ExitBtnSprite = ExitBtn.GetComponent<UISprite>();
		EventDelegate del = new EventDelegate();
		del.Set(this, "onClickExit");
		ExitBtn.onClick.Add(del);

		// Each label is found by its child name, "UpgradeValue" or "UpgradeAdd". If no child has
		// that name, the ref stays null and UIUpdate's alpha reset dereferences it. If several
		// children share a name, the last one found wins.
		InitUpgradeLabel(UpgradeAttObj, ref UpgradeAttLabel, ref UpgradeAddAttLabel);
		InitUpgradeLabel(UpgradeDefObj, ref UpgradeDefLabel, ref UpgradeAddDefLabel);
		InitUpgradeLabel(UpgradeHpObj, ref UpgradeHpLabel, ref UpgradeAddHpLabel);
		InitUpgradeLabel(UpgradeBattlePointObj, ref UpgradeBattlePointLabel, ref UpgradeAddBattlePointLabel);

		// 결과 테이블의 라벨을 Fade in 하기 위한 알파 배율
		AlphaAniTime = 10 / 7.0f;
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		// Fade In될 Object들의 Alpha 값 초기화
		UpgradeTitleBg.fillAmount = 0.0f;
		UpgradeStatusBg.alpha = 0.0f;
		ExitBtnSprite.alpha = 0.0f;
		// The exit button stays disabled until onFinishStatus, so it cannot be clicked
		// mid-sequence.
		ExitBtn.enabled = false;

		// 업그레이드 크리쳐 스파인 위치값 초기화
		CreatureSpineTrans.localPosition = new Vector3(0.0f, -70.0f, 0.0f);
		// Fade In시 Effect 파티클이 퍼져나가는 위치값 초기화
		EffectParticleSpread.cachedTransform.localPosition = CreatureSpineTrans.localPosition + new Vector3(0.0f, 50.0f, 0.0f);
		// 업그레이드 크리쳐 스파인 흰색 지수 초기화
		Info.CreatureSpine.WhiteValue = 1.0f;

		// 결과 테이블 알파값 초기화
		AttNameLabel.alpha = 0.0f;
		DefNameLabel.alpha = 0.0f;
		HpNameLabel.alpha = 0.0f;
		BattlePointNameLabel.alpha = 0.0f;

		BeforeAttLabel.alpha = 0.0f;
		BeforeDefLabel.alpha = 0.0f;
		BeforeHpLabel.alpha = 0.0f;
		BeforeBattlePointLabel.alpha = 0.0f;

		AttArrow.alpha = 0.0f;
		DefArrow.alpha = 0.0f;
		HpArrow.alpha = 0.0f;
		BattlePointArrow.alpha = 0.0f;

		UpgradeAttLabel.alpha = 0.0f;
		UpgradeDefLabel.alpha = 0.0f;
		UpgradeHpLabel.alpha = 0.0f;
		UpgradeBattlePointLabel.alpha = 0.0f;

		UpgradeAddAttLabel.alpha = 0.0f;
		UpgradeAddDefLabel.alpha = 0.0f;
		UpgradeAddHpLabel.alpha = 0.0f;
		UpgradeAddBattlePointLabel.alpha = 0.0f;

		// 백그라운드 이펙트 실행
		BackParticle1.Stop();
		BackParticle1.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		BackParticle1.Play();
	}

	// 결과 테이블의 Upgrade 오브젝트들의 라벨을 초기화 시킨다
	private void InitUpgradeLabel(GameObject obj, ref UILabel UpgradeLabel, ref UILabel UpgradeAddLabel)
	{
		foreach (UILabel l in obj.GetComponentsInChildren<UILabel>())
		{
			switch (l.name) {
				case "UpgradeValue":
					UpgradeLabel = l;
					break;
				case "UpgradeAdd":
					UpgradeAddLabel = l;
					break;
			}
		}
	}

	// UI_Lobby의 HideUI() 메소드를 실행한다 (Popup_CreatureInfo에서 실행할 수 없기 때문에 PopupManager에서 함수 Wrapping)
	public void setHideUI()
	{
		// This wrapper exposes the inherited HideUI to outside callers.
		HideUI();
	}

	// 결과 테이블의 Act를 시작한다
	public void StartAni()
	{
		// 이펙트를 멈춘 후, SortingOrder 재정렬
		CircleParticle.Stop();
		CircleParticle.SetSortingOrder(FrontEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		EffectParticleSpread.SetSortingOrder(FrontEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		BoomParticle.SetSortingOrder(FrontEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

		// 이펙트 파티클과 퍼져나가는 하얀 빛의 이펙트가 멈춰있는 상태
		BoomParticle.Stop();
		EffectParticleSpread.Stop();

		// 시작될 때 원의 위치가 -x, -y 위치에서 시작하다가
		// 원이 회전하기 위해 시계방향 기준으로 225˚ ~ 495˚까지 도는 애니메이션으로 설정한다.
		float radin = Mathf.Sin(Mathf.PI + (Mathf.PI / 4));
		float radcos = Mathf.Cos(Mathf.PI + (Mathf.PI / 4));
		float z = 0.0f;
		CircleParticle.cachedTransform.localPosition = new Vector3(300.0f * radin, 300.0f * radcos, 0);

		// 만들어진 원의 파티클을 작동시킨다
		CircleParticle.Play();

		// onUpdateEffect를 불러오는 ValueTo - 원의 파티클이 회전하는 Act
		Hashtable iTweenObj = new Hashtable();
		iTweenObj.Add("looptype", iTween.LoopType.none);
		iTweenObj.Add("easetype", iTween.EaseType.linear);
		iTweenObj.Add("time", 1.0f);
		iTweenObj.Add("delay", 0.3f);
		iTweenObj.Add("onupdatetarget", cachedGameObject);
		iTweenObj.Add("onupdate", "onUpdateEffect");
		// The sweep covers 270°. At 360° the particle is at the top, (0, 300). At 495° (which is
		// 135°) it ends at about (212.1, -212.1), lower right.
		iTweenObj.Add("from", 225.0f);
		iTweenObj.Add("to", 495.0f);
		iTween.ValueTo(cachedGameObject, iTweenObj);

		// onUpdateWhiteEffect를 불러오는 ValueTo - 업그레이드 스파인의 흰색 지수가 작아지는 Act
		Hashtable iTweenObj2 = new Hashtable();
		iTweenObj2.Add("looptype", iTween.LoopType.none);
		iTweenObj2.Add("easetype", iTween.EaseType.linear);
		iTweenObj2.Add("time", 1.0f);
		iTweenObj2.Add("delay", 0.3f);
		iTweenObj2.Add("onupdatetarget", cachedGameObject);
		iTweenObj2.Add("onupdate", "onUpdateWhiteEffect");
		iTweenObj2.Add("oncompletetarget", cachedGameObject);
		iTweenObj2.Add("oncomplete", "onCompleteWhiteEffect");
		iTweenObj2.Add("from", 1.0f);
		iTweenObj2.Add("to", 0.0f);
		iTween.ValueTo(cachedGameObject, iTweenObj2);

		// 이전 강화 크리쳐 데이터 값 입력
		int BeforeAtt = BeforeUserCreature.mAbility.nAtt + BeforeUserCreature.mAddAbility.nAtt;
		BeforeAttLabel.text = BeforeAtt.ToString();
		
		// 강화된 강화 크리쳐 데이터 값 입력
		int UpgradeAtt = UserCreature.mAbility.nAtt + UserCreature.mAddAbility.nAtt;
		UpgradeAttLabel.text = CommonNew.StrBuilder.AppendFormat("{0}", UpgradeAtt).ToString();
		
		// 강화 증가량 입력 (강화된 강화 크리쳐 데이터값 - 이전 강화 크리쳐 데이터 값)
		int UpgradeAddAt = UpgradeAtt - BeforeAtt;
		UpgradeAddAttLabel.text = CommonNew.StrBuilder.AppendFormat("(+{0})", UpgradeAddAt).ToString();
		
		// 가운데 정렬(Pivot Center)
		NGUIManager.WidgetsSort(UpgradeAttObj, 2f, UIWidget.Pivot.Center);

		// 방어력 이름을 제외하고 공격력과 똑같다.
		int BeforeDef = BeforeUserCreature.mAbility.nDef + BeforeUserCreature.mAddAbility.nDef;
		BeforeDefLabel.text = BeforeDef.ToString();
		int UpgradeDef = UserCreature.mAbility.nDef + UserCreature.mAddAbility.nDef;
		UpgradeDefLabel.text = CommonNew.StrBuilder.AppendFormat("{0}", UpgradeDef).ToString();
		int UpgradeAddDef = UpgradeDef - BeforeDef;
		UpgradeAddDefLabel.text = CommonNew.StrBuilder.AppendFormat("(+{0})", UpgradeAddDef).ToString();
		NGUIManager.WidgetsSort(UpgradeDefObj, 2f, UIWidget.Pivot.Center);

		// 체력도 이름만 빼고 공격력과 똑같.
		int BeforeHp = BeforeUserCreature.mAbility.nHp + BeforeUserCreature.mAddAbility.nHp;
		BeforeHpLabel.text = BeforeHp.ToString();
		int UpgradeHp = UserCreature.mAbility.nHp + UserCreature.mAddAbility.nHp;
		UpgradeHpLabel.text = CommonNew.StrBuilder.AppendFormat("{0}", UpgradeHp).ToString();
		int UpgradeAddHp = UpgradeHp - BeforeHp;
		UpgradeAddHpLabel.text = CommonNew.StrBuilder.AppendFormat("(+{0})", UpgradeAddHp).ToString();
		NGUIManager.WidgetsSort(UpgradeHpObj, 2f, UIWidget.Pivot.Center);

		// 전투력도 이름만 빼고 공격력과 똑같.
		int BeforeBattlePoint = BeforeUserCreature.Power;
		BeforeBattlePointLabel.text = BeforeBattlePoint.ToString();
		int UpgradeBattlePoint = UserCreature.Power;
		UpgradeBattlePointLabel.text = CommonNew.StrBuilder.AppendFormat("{0}", UpgradeBattlePoint).ToString();
		int UpgradeAddBattlePoint = UpgradeBattlePoint - BeforeBattlePoint;
		UpgradeAddBattlePointLabel.text = CommonNew.StrBuilder.AppendFormat("(+{0})", UpgradeAddBattlePoint).ToString();
		NGUIManager.WidgetsSort(UpgradeBattlePointObj, 2f, UIWidget.Pivot.Center);
	}

	// onUpdateEffect를 불러오는 ValueTo - 원의 파티클 radin, cos 만드는 함수
	private void onUpdateEffect(float value)
	{
		float radin = Mathf.Sin(value * Mathf.Deg2Rad);
		float cos = Mathf.Cos(value * Mathf.Deg2Rad);
		float z = 0.0f;
		CircleParticle.cachedTransform.localPosition = new Vector3(radin * 300.0f, cos * 300.0f, z);
	}

	// onUpdateWhiteEffect를 불러오는 ValueTo - 업그레이드 스파인의 흰색 지수가 작아지는 함수 
	private void onUpdateWhiteEffect(float value)
	{
		// 퍼져나가는 흰색 이펙트 파티클이 작동하지 않는다면 - SE 재생, Play
		if(!EffectParticleSpread.cachedGameObject.activeSelf)
		{
			// SE Play
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_SuccessFail", "success", true, 1.0f);
			EffectParticleSpread.Play();
		}

		// 회전하던 원의 이펙트가 끝나면 나오는 BoomParticle이 작동하지 않는다면 - Play
		if(!BoomParticle.cachedGameObject.activeSelf)
		{
			BoomParticle.Play();
		}

		Info.CreatureSpine.WhiteValue = value;
	}

	// onUpdateWhiteEffect가 끝나면 실행 - Fade In 시킨다.
	private void onCompleteWhiteEffect()
	{
		// from 0.0f ~ to 1.0f의 값을 Act 시간이 만큼 onUpdateAni()로 보낸다
		Hashtable iTweenObj1 = new Hashtable();
		iTweenObj1.Add("looptype", iTween.LoopType.none);
		iTweenObj1.Add("easetype", iTween.EaseType.easeOutCubic);
		iTweenObj1.Add("time", 0.6f);
		iTweenObj1.Add("delay", 0.0f);
		iTweenObj1.Add("onupdatetarget", cachedGameObject);
		iTweenObj1.Add("onupdate", "onUpdateAni");
		iTweenObj1.Add("from", 0.0f);
		iTweenObj1.Add("to", 1.0f);
		iTweenObj1.Add("oncompletetarget", cachedGameObject);
		iTweenObj1.Add("oncomplete", "onFinishAni");
		iTween.ValueTo(cachedGameObject, iTweenObj1);
	}

	// onCompeteWhiteEffect 함수에서 넘겨받은 값으로 Act를 처리한다.
	private void onUpdateAni(float value)
	{
		// The spine slides from x = 0 to x = -300 over 0.6 s. Its y (-70 from UIUpdate) and z are
		// kept.
		CreatureSpineTrans.localPosition = new Vector3(-300.0f * value, CreatureSpineTrans.localPosition.y, CreatureSpineTrans.localPosition.z);
		UpgradeTitleBg.fillAmount = value;
		UpgradeStatusBg.alpha = value;
	}

	// onUpdateAni의 Act가 끝나면 실행한다.
	// 시작 타이틀배경(절반)과 결과 배경이 fade in 하고 크리쳐 스파인도 왼쪽으로 가게 된다.
	// 타이틀 배경(절반)이 끝났다면 오른쪽 절반이 생성되면서 서서히 출력되고 이어서
	// 결과 배경이 서서히 출력되면서 이어서 결과 테이블이 차례대로 출력된다.
	// 테이블 출력이 끝나면 Exit 버튼이 서서히 출력된다.
	private void onFinishAni()
	{
		// The rows start at 0, 0.15, 0.3 and 0.45 s, and each runs 0.3 s. The exit button starts
		// at 0.6 s and ends last, at 0.9 s. That is why only its tween carries the oncomplete.
		Hashtable iTweenObj1 = new Hashtable();
		iTweenObj1.Add("looptype", iTween.LoopType.none);
		iTweenObj1.Add("easetype", iTween.EaseType.easeOutCubic);
		iTweenObj1.Add("time", 0.3f);
		iTweenObj1.Add("delay", 0.0f);
		iTweenObj1.Add("onupdatetarget", cachedGameObject);
		iTweenObj1.Add("onupdate", "onUpdateAtt");
		iTweenObj1.Add("from", 0.0f);
		iTweenObj1.Add("to", 1.0f);
		iTween.ValueTo(cachedGameObject, iTweenObj1);

		Hashtable iTweenObj2 = new Hashtable();
		iTweenObj2.Add("looptype", iTween.LoopType.none);
		iTweenObj2.Add("easetype", iTween.EaseType.easeOutCubic);
		iTweenObj2.Add("time", 0.3f);
		iTweenObj2.Add("delay", 0.15f);
		iTweenObj2.Add("onupdatetarget", cachedGameObject);
		iTweenObj2.Add("onupdate", "onUpdateDef");
		iTweenObj2.Add("from", 0.0f);
		iTweenObj2.Add("to", 1.0f);
		iTween.ValueTo(cachedGameObject, iTweenObj2);

		Hashtable iTweenObj3 = new Hashtable();
		iTweenObj3.Add("looptype", iTween.LoopType.none);
		iTweenObj3.Add("easetype", iTween.EaseType.easeOutCubic);
		iTweenObj3.Add("time", 0.3f);
		iTweenObj3.Add("delay", 0.3f);
		iTweenObj3.Add("onupdatetarget", cachedGameObject);
		iTweenObj3.Add("onupdate", "onUpdateHp");
		iTweenObj3.Add("from", 0.0f);
		iTweenObj3.Add("to", 1.0f);
		iTween.ValueTo(cachedGameObject, iTweenObj3);

		Hashtable iTweenObj4 = new Hashtable();
		iTweenObj4.Add("looptype", iTween.LoopType.none);
		iTweenObj4.Add("easetype", iTween.EaseType.easeOutCubic);
		iTweenObj4.Add("time", 0.3f);
		iTweenObj4.Add("delay", 0.45f);
		iTweenObj4.Add("onupdatetarget", cachedGameObject);
		iTweenObj4.Add("onupdate", "onUpdateBattlePoint");
		iTweenObj4.Add("from", 0.0f);
		iTweenObj4.Add("to", 1.0f);
		iTween.ValueTo(cachedGameObject, iTweenObj4);

		Hashtable iTweenObj5 = new Hashtable();
		iTweenObj5.Add("looptype", iTween.LoopType.none);
		iTweenObj5.Add("easetype", iTween.EaseType.easeOutCubic);
		iTweenObj5.Add("time", 0.3f);
		iTweenObj5.Add("delay", 0.6f);
		iTweenObj5.Add("onupdatetarget", cachedGameObject);
		iTweenObj5.Add("onupdate", "onUpdateExitBtn");
		iTweenObj5.Add("from", 0.0f);
		iTweenObj5.Add("to", 1.0f);
		iTweenObj5.Add("oncompletetarget", cachedGameObject);
		iTweenObj5.Add("oncomplete", "onFinishStatus");
		iTween.ValueTo(cachedGameObject, iTweenObj5);
	}

	// 결과 테이블 Att 오브젝트의 모든 UILabel 라벨의 알파값을 Fade In 시킨다.
	// +은 같은 라벨이지만 0.1초씩 늦게 출력되도록 설정
	private void onUpdateAtt(float value)
	{
		// The offsets are in tween value, which eases cubically, not in seconds. At value 0.5, the
		// alphas are 0.714 for name and before, 0.571 for the arrow, 0.429 for the upgrade label
		// and 0.286 for the add label. Below a value of 0.3, the add label's product is negative.
		AttNameLabel.alpha = value * AlphaAniTime;

		BeforeAttLabel.alpha = value * AlphaAniTime;
		AttArrow.alpha = (value - 0.1f) * AlphaAniTime;

		UpgradeAttLabel.alpha = (value - 0.2f) * AlphaAniTime;
		UpgradeAddAttLabel.alpha = (value - 0.3f) * AlphaAniTime;
	}

	// 결과 테이블 Def 오브젝트의 모든 UILabel 라벨의 알파값을 Fade In 시킨다.
	// +은 같은 라벨이지만 0.1초씩 늦게 출력되도록 설정
	private void onUpdateDef(float value)
	{
		DefNameLabel.alpha = value * AlphaAniTime;

		BeforeDefLabel.alpha = value * AlphaAniTime;
		DefArrow.alpha = (value - 0.1f) * AlphaAniTime;

		UpgradeDefLabel.alpha = (value - 0.2f) * AlphaAniTime;
		UpgradeAddDefLabel.alpha = (value - 0.3f) * AlphaAniTime;
	}

	// 결과 테이블 Hp 오브젝트의 모든 UILabel 라벨의 알파값을 Fade In 시킨다.
	// +은 같은 라벨이지만 0.1초씩 늦게 출력되도록 설정
	private void onUpdateHp(float value)
	{
		HpNameLabel.alpha = value * AlphaAniTime;

		BeforeHpLabel.alpha = value * AlphaAniTime;
		HpArrow.alpha = (value - 0.1f) * AlphaAniTime;

		UpgradeHpLabel.alpha = (value - 0.2f) * AlphaAniTime;
		UpgradeAddHpLabel.alpha = (value - 0.3f) * AlphaAniTime;
	}

	// 결과 테이블 BattlePoint 오브젝트의 모든 UILabel 라벨의 알파값을 Fade In 시킨다.
	// +은 같은 라벨이지만 0.1초씩 늦게 출력되도록 설정
	private void onUpdateBattlePoint(float value)
	{
		BattlePointNameLabel.alpha = value * AlphaAniTime;

		BeforeBattlePointLabel.alpha = value * AlphaAniTime;
		BattlePointArrow.alpha = (value - 0.1f) * AlphaAniTime;

		UpgradeBattlePointLabel.alpha = (value - 0.2f) * AlphaAniTime;
		UpgradeAddBattlePointLabel.alpha = (value - 0.3f) * AlphaAniTime;
	}

	// 결과 테이블과 Exit 버튼도 모두 Fade In 다 됬을 때 Exit 버튼 SpriteUI의 알파값을 Fade In 시키기 위해
	private void onUpdateExitBtn(float value)
	{
		ExitBtnSprite.alpha = value;
	}
	
	// 모두 Fade In 됬을 때 발동
	private void onFinishStatus()
	{
		// Exit 버튼 활성화
		ExitBtn.enabled = true;
		// Tutorial 실행
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}
}
