/*
 * Runs a pooled projectile or throw effect in battle. setThrowInfos first resets the object
 * through initThrow, then sizes a box or circle trigger from ThrowInfos, optionally turns on a
 * separate physics collider, picks a particle and starts per-frame coroutines. Callers then move
 * it in one of three ways: with a rigidbody force through SetThrowTypeBasic, along scripted
 * two-leg curves through setPoinyToMove, or by facing a creature through setAutoTraceDirect.
 * OnTriggerEnter2D sends contacts to TriggerDetected, which uses alliance, forced targets, a hit
 * counter and THROW_KIND to decide whether to damage, explode or end. finishThrow, which the Spine
 * End event also calls, stops sound, particle and tracing, then hides the object at once or after
 * an alpha fade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using AnimationState = Spine.AnimationState;

public class ThrowObject : PrefabBasic
{
	public enum COLINDER_KIND
	{
		NONE,
		BOX,
		CIRCLE
	}

	/// <summary>
	/// How TriggerDetected treats each kind: HIT_ONE ends once attInfos.damageAbleCount hits are
	/// reached; HIT_GROUND_STAND ends on its first damaging hit and is not ended by ground contact;
	/// HIT_EXPLOSION damages in a radius and ends; HIT_APEAR damages and keeps flying; STAND_TRIGER
	/// is never ended by creature or ground contact.
	/// </summary>
	public enum THROW_KIND
	{
		NONE,
		HIT_ONE,
		HIT_APEAR,
		HIT_EXPLOSION,
		HIT_GROUND_STAND,
		STAND_TRIGER
	}

	public enum THROW_EFFECT_KIND
	{
		NONE,
		THROW,
		EFFECT
	}

	/// <summary>
	/// Basic and BasicOut go straight to the end point. Every other type first travels to a control
	/// point computed in PointToPointRator and then on to the end.
	/// </summary>
	public enum PointToPointType
	{
		Basic,
		BasicOut,
		MoveBack,
		MoveUp,
		MoveDown,
		MinionThrow
	}

	public enum ENUM_POINT_TO_MOVE_EASE
	{
		Linear,
		EaseIn,
		EaseOut,
	}

	public enum ENUM_POINT_TO_MOVE_BOUNCE
	{
		NONE,
		LEFT,
		RIGHT,
		UP,
		DOWN
	}

	/// <summary>
	/// Shared counter across all instances. Each BasicAwake copies it into ThrowObjectNo and then
	/// increments it, so objects are numbered 0, 1, 2 in the order they awake.
	/// </summary>
	static private int StaticThrowObjectNo;
	private int ThrowObjectNo;

	public ThrowInfos throwInfos = new ThrowInfos ();

	public GameObject throwPhysicObj;
	public BoxCollider2D throwPhysicCol;
	public ThrowCreatureBasic thisThrowCreatureBasic;
	public Transform thisTransform;
	public Common_Cached particleAreaCached;
	public ParticleControl defaultParticleControl;
	public CircleCollider2D circleCol;
	public BoxCollider2D boxCol;

	public Rigidbody2D body;
	public SkeletonAnimation skeletonAnimation;
	public Common_Action commonAction;

	IEnumerator autoTraceAngleRator;

	CreatureBasic AttackerCreature;

	public EtcOption buffDebuffInfos;
	public AttackInfos  attInfos;

	/// <summary>
	/// Set by setThrowInfos. setTriggerOn and setTriggerOff use the box only when this is BOX; in
	/// every other case, including NONE, they use the circle.
	/// </summary>
	COLINDER_KIND boxKind = COLINDER_KIND.NONE;

	public NoteActionInfo throwAction;

	public Vector3 prevPos;

	/// <summary>
	/// Hits dealt during the current throw. TriggerDetected compares it against
	/// attInfos.damageAbleCount, and initThrow resets it to zero.
	/// </summary>
	int damageAbleCount = 0;
	/// <summary>
	/// When non-empty, TriggerDetected damages only the creatures in this list. If the attacker has
	/// a provoke target, that target replaces the whole list on every contact.
	/// </summary>
	public List<CreatureBasic>   forceOnlyTarget = new List<CreatureBasic> ();

	ParticleControl targetParticle;

	public bool isPassDamage = false;

	/// <summary>
	/// One-shot guard. A non-forced finishThrow call, such as the one from the Spine End event,
	/// only clears this flag and returns, so the throw survives one animation end.
	/// </summary>
	public bool isPreventAniFinishTriger = false;

	/// <summary>
	/// Invoked with this object when point-to-point movement reaches its end, before the automatic
	/// finish.
	/// </summary>
	public    delegate   void     ThrowFinishMoveToAction( ThrowObject throwTarget );

	public AudioSource audioEffect;                     //이펙트 사운드

	/// <summary>
	/// While set, UpdateRator snaps the object to this creature's pivot every frame, and the
	/// attacker-death check is skipped.
	/// </summary>
	CreatureBasic traceCreature;

	public int effectWaveCount = 0;

	/// <summary>
	/// Taken from the scene control in BasicStart. When a contact is not a creature,
	/// TriggerDetected compares it with this object's ground, left and right colliders.
	/// </summary>
	Remover checkRemover = null;

	public int throwDoneCount = 0;

	/// <summary>
	/// Makes the Spine handlers subscribe only once per object. Without it, every reuse through
	/// initThrow would add another AniEvent, AniStart and AniEnd subscription, and each event would
	/// fire that many times.
	/// </summary>
	bool bInitOnce = false;

	static Dictionary<string,int> bin;
	/// <summary>
	/// These strings are coroutine method names. Unity's string-based StartCoroutine and
	/// StopCoroutine match them by name, so they must stay equal to the method names below.
	/// </summary>
	static string strValue1 = "throwSpineAlphaOut";
	static string strValue2 = "UpdateRator";
	static string strValue3 = "delayForForce";
	static string strValue4 = "waveDamageDurationRator";
    /// <summary>
    /// Recreates the target list and gives this instance the next serial number from the static
    /// counter.
    /// </summary>
    protected override void BasicAwake()
    {
		base.BasicAwake ();

		forceOnlyTarget = new List<CreatureBasic>();

		ThrowObjectNo = StaticThrowObjectNo;
		StaticThrowObjectNo ++;
	}


    protected override void BasicStart()
    {
		base.BasicStart ();

		checkRemover = SingleInstance<BattleDataManager>.Instance.getSceneControl ().remover;

		// Linear rolloff brings the effect sound's volume to zero at 4.5 units from the listener.
		float maximumDistance = 4.5f;               //사운드 최대거리 정하기
		audioEffect.maxDistance = maximumDistance;
		audioEffect.rolloffMode = AudioRolloffMode.Linear;
    }


    //무빙 오브젝트 정보 설정하기
	public void setThrowInfos(CreatureBasic basic,NoteActionInfo actionKind,EtcOption buffDebuffInfos,AttackInfos attInfos ,ThrowInfos infos)
	{
		// Unity cannot start coroutines on an inactive object, so an inactive object ignores setup
		// entirely.
		if (!cachedGameObject.activeSelf) {
			return;
		}
		// initThrow replaces throwInfos with an empty instance, so the new infos must be assigned
		// after it and not before. It reads attInfos.attackerCreature, so attInfos cannot be null.
		initThrow(attInfos.attackerCreature.ability.mInfo.CharNo);
		throwInfos = infos;
		AttackerCreature = basic;
		throwAction = actionKind;
		this.attInfos = attInfos;
		this.buffDebuffInfos = buffDebuffInfos;

		// A non-zero circle radius chooses the circle collider. Otherwise the box takes its offset
		// and size from ThrowInfos.
		if(throwInfos.ThrowSizeCircle != 0)
		{
			circleCol.radius = throwInfos.ThrowSizeCircle;
			boxKind = COLINDER_KIND.CIRCLE;
		}
		else
		{
			boxCol.offset = new Vector2(throwInfos.ThrowCenterX,throwInfos.ThrowCenterY);
			boxCol.size = new Vector2(throwInfos.ThrowSizeX,throwInfos.ThrowSizeY);
			boxKind = COLINDER_KIND.BOX;
		}

		// The physics collider copies the trigger box before it grows, and its layer depends on
		// the attacker's alliance. The trigger box and circle are then scaled by 1.2, so a 100x50
		// box becomes a 120x60 trigger around a 100x50 solid body.
		if (throwInfos.isPhysicObj) {
			throwPhysicObj.SetActive(true);
			throwPhysicCol.enabled = true;
			throwPhysicCol.offset = boxCol.offset;
			throwPhysicCol.size = boxCol.size;
			if (AttackerCreature.isOriginAliance()) {
				throwPhysicObj.layer = 27;
			} else {
				throwPhysicObj.layer = 28;
			}
			Vector2 changeSize = boxCol.size;
			boxCol.size = changeSize * 1.2f;
			float changeCircle = circleCol.radius;
			circleCol.radius = changeCircle *1.2f;
			body.fixedAngle = throwInfos.isPhysicFixAngle;
		} else {
			throwPhysicObj.SetActive(false);
			throwPhysicCol.enabled = false;
		}
		throwParticleControl(AttackerCreature,throwAction.action);

		// Stopping both coroutines by name before starting them again keeps a reused object from
		// running two copies of each.
		StopCoroutine (strValue2);
		StopCoroutine ("UpdateAngleRator");
		if (cachedGameObject.activeSelf) {
			StartCoroutine (strValue2);
			if (throwInfos.isArrowAngle) {
				StartCoroutine ("UpdateAngleRator");
			}
		}
	}

	/// <summary>
	/// Picks the particle to show for this attacker and action. For CharNo 2 with ToSkill_1, and
	/// for CharNo 4, nothing is assigned, so targetParticle keeps whatever it held before.
	/// initThrow does not clear it. Returns null without touching anything when there is no
	/// attacker or the action is NoneAction.
	/// </summary>
	public ParticleControl throwParticleControl(CreatureBasic attCreature,BattleInfos.EnumAction actionInfo)
	{
		if (attCreature == null || actionInfo == BattleInfos.EnumAction.NoneAction) {
			return null;
		}

		int	 nowSortingOrder = SingleInstance<BattleDataManager>.Instance.OrderThrowParticle;
		switch (attCreature.ability.mInfo.CharNo) {
		case 2:
			switch (actionInfo) {
			case BattleInfos.EnumAction.ToSkill_1:
				break;
			default:
				targetParticle = setDefaultParticle();
				break;
			}
			break;
		case 4:
			break;
		default:
			targetParticle = setDefaultParticle();
			break;
		}
		if (targetParticle != null) {
			particleAreaCached.cachedGameObject.SetActive (true);
			targetParticle.cachedGameObject.SetActive (true);

		}
		return targetParticle;
	}
	/// <summary>
	/// Uses the prefab's own default particle and gives it the manager's throw-particle sorting
	/// order, in front.
	/// </summary>
	ParticleControl setDefaultParticle()
	{
		targetParticle = defaultParticleControl;
        int nowSortingOrder = SingleInstance<BattleDataManager>.Instance.OrderThrowParticle;
        targetParticle.SetSortingOrder(nowSortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		return targetParticle;
	}
	/// <summary>
	/// 스파인 Event 함수
	/// </summary>
	void AniEvent(AnimationState state, int trackIndex, Spine.Event e) 
	{
		// Events that arrive after DestroyObj has cleared the attacker are dropped.
		if(AttackerCreature == null)
		{
			return;
		}
		string eventName = e.ToString();

		// Any event name containing "sound" is played through SoundManager under the full event
		// name, on this object's AudioSource.
		if (eventName.Contains("sound")) {
			string[] AniEventString = eventName.Split ('/');
			AudioSource audioSource = audioEffect;
			if (audioSource != null) {
				SingleInstance<SoundManager>.Instance.playSoundEvent (AttackerCreature.ability.mInfo.CharNo,eventName,audioSource,false);
			}
		} else {
			// "time_pause_finish" ends the attacker's skill time pause. Every other event name is
			// passed to the attacker's detector together with this object.
			switch (eventName) {
			case "time_pause_finish":
				AttackerCreature.actionDector.SkillTimePauseOff();
			break;
			default:
				AutoActionDetecter autoActionDetecter = AttackerCreature.actionDector;
				autoActionDetecter.SendThrowEventInfo(eventName,this);
			break;
			}
		}
	}
	/// <summary>
	/// 스파인 Start 함수
	/// </summary>
	void AniStart(AnimationState state, int trackIndex) 
	{

	}
	/// <summary>
	/// 스파인 End 함수
	/// </summary>
	void AniEnd(AnimationState state, int trackIndex) 
	{
		// Not forced, so isPreventAniFinishTriger can cancel this call once.
		finishThrow(false,true);
	}
	//리셋하기
	private void initThrow(int attackerNo = 0)
	{
		// Stops the fade, follow, delayed-force and wave coroutines left over from a previous use
		// before the object is rebuilt.
		StopCoroutine (strValue1);
		StopCoroutine (strValue2);
		StopCoroutine (strValue3);
		StopCoroutine (strValue4);
		thisThrowCreatureBasic.CommonValueInit ();


		throwDoneCount = 0;
		traceCreature = null;
		damageAbleCount = 0;
		effectWaveCount = 0;

		forceOnlyTarget.Clear ();

		isPreventAniFinishTriger = false;
		isPassDamage = false;
	
		skeletonAnimation.enabled = true;
		skeletonAnimation.IgnoreTimeScale = false;
		skeletonAnimation.timeScaleRate = 1f;
		skeletonAnimation.SpineColor = new Color(1, 1, 1,1);
		skeletonAnimation.cachedTransform.localScale = new Vector3 (1f,1f,1f);
		// The Spine state may not exist yet. Time scale, sorting order and handler subscription
		// happen only on the first init that finds a state.
		if (skeletonAnimation.state != null && !bInitOnce) {
			skeletonAnimation.state.TimeScale = 1f;

			skeletonAnimation.cachedRenderer.sortingOrder =  SingleInstance<BattleDataManager>.Instance.OrderThrow;

			skeletonAnimation.state.events.Clear(true);

			skeletonAnimation.state.Event += AniEvent;

			skeletonAnimation.state.Start += AniStart;

			skeletonAnimation.state.End += AniEnd;
			bInitOnce = true;
		}
		particleAreaCached.cachedGameObject.SetActive (true);

		throwInfos = new ThrowInfos ();

		// Both triggers are disabled and zeroed here. setThrowInfos sizes them, but only
		// setTriggerOn enables one.
		boxCol.enabled = false;
		boxCol.size = new Vector2(0f,0f);
		boxCol.offset = new Vector2(0f,0f);

		circleCol.enabled = false;
		circleCol.radius = 0f;
		circleCol.offset = new Vector2(0f,0f);

		boxKind = COLINDER_KIND.NONE;

		thisTransform.localScale = new Vector3 (1f,1f,1f);
		thisTransform.localPosition = new Vector3 (0f,0f,0f);
		thisTransform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		// With 3D conversion on, the skeleton is tilted 15 degrees about X.
		if (CreatureBasic.Is3DConverting) {
			skeletonAnimation.cachedTransform.localRotation = Quaternion.Euler (15f, 0f, 0f);
		}
		// Gravity zero and velocity cleared, so a reused object does not keep moving from its last
		// throw.
		setRigidBody (0f);

		// Reset together with the position, so the first angle update measures from the origin.
		prevPos = thisTransform.localPosition;
	}

	/// <summary>
	/// The remover path passes isPreventDetectPass false, which throws marked isPreventDetectRemove
	/// ignore. isForceRemove bypasses the one-shot isPreventAniFinishTriger. Trace: flag set, Spine
	/// End fires, the flag clears and the call returns; the next End finishes.
	/// </summary>
	public void finishThrow(bool isForceRemove = false,bool isPreventDetectPass = true)
	{
		if (!isPreventDetectPass && throwInfos.isPreventDetectRemove) {
			return;
		}
		
		if (!isForceRemove) {
			if (isPreventAniFinishTriger) {
				isPreventAniFinishTriger = false;
				return;
			}
		}
		if (audioEffect.clip != null) {
			audioEffect.Stop ();
			audioEffect.clip = null;

		}
		if (autoTraceAngleRator !=null) {
			StopCoroutine (autoTraceAngleRator);
		}
		isPreventAniFinishTriger = false;

		if (targetParticle != null) {
			targetParticle.cachedGameObject.SetActive (false);
		}

		//천천히 사라지는 함수(페이드 아웃)
		if (	throwInfos.finishAlphaDuration <= 0f ) {
			SetFinishActive();
		} else if (cachedGameObject.activeSelf) {
			StopCoroutine(strValue1);
			if (cachedGameObject.activeSelf) {
				StartCoroutine (strValue1,throwInfos.finishAlphaDuration);
			}
		}
	}

	//이펙트 페이드 아웃
	IEnumerator throwSpineAlphaOut(float duration)
	{
		
		// Fades only alpha, from the current Spine color to the same color with alpha 0.
		Color startColor = skeletonAnimation.SpineColor;
		Color endColor = startColor;
		endColor.a = 0;

		float lerpTime = duration;
		float currentLerpTime = 0;
		while (true) {
			bool isFinish = false;

			// Unscaled time keeps the fade running while the game is slowed or paused. For
			// example, 0.3 s with 0.1 s frames reaches 33%, 67% and then 100%, and SetFinishActive
			// runs.
			currentLerpTime += Time.unscaledDeltaTime;
			if ( currentLerpTime > lerpTime ) {
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float perc = currentLerpTime / lerpTime;
			skeletonAnimation.SpineColor = Color.Lerp( startColor , endColor , perc );

			if ( isFinish ) {
				break;
			}
			yield return null;
		}
		SetFinishActive ();
	}
	private void SetFinishActive()
	{
		// Stops every coroutine on this object, including movement and tracing, before
		// deactivating it and clearing IsActving.
		StopAllCoroutines ();
		cachedGameObject.SetActive(false);

		IsActving = false;
	}
	void arrowAngle()
	{
		Vector3 changePos = thisTransform.localPosition;
		float checkX = prevPos.x - changePos.x;
		float checkY = prevPos.y - changePos.y;
		checkX = prevPos.x - changePos.x ;
		prevPos.y = prevPos.y  - changePos.y;
		if (checkY == 0  || checkX == 0 ) {
			return;
		}
		float angle = Mathf.Atan2 (checkY, checkX) * Mathf.Rad2Deg;
		thisTransform.rotation = Quaternion.Euler (new Vector3 (0, 0, angle));
		prevPos = thisTransform.localPosition;
	}
	///자동으로 움직이는 함수(추적 or 전방으로) 
	IEnumerator UpdateRator()
	{
		// Runs each frame until ended. For ToSkill_1, the throw draws one sorting order above the
		// attacker.
		while (true) {
			if( attInfos.noteAction.action == BattleInfos.EnumAction.ToSkill_1){
				if(AttackerCreature != null){
					skeletonAnimation.cachedRenderer.sortingOrder = AttackerCreature.skeletonAnimation.cachedRenderer.sortingOrder + 1;
				}
			}
			// A traced creature takes priority. The throw is force-finished only when not tracing
			// and the attacker is missing, destroyed or dead.
			if (traceCreature != null) {
				thisTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(traceCreature);
			} else if (AttackerCreature == null || AttackerCreature.cachedGameObject == null || AttackerCreature.IsDead) {
				finishThrow(true,true);
				break;
			}
			yield return null;
		}
	}

	///자동으로 움직이는 각도 변화
	IEnumerator UpdateAngleRator()
	{
		
		// Rotates to the angle of the vector from the current position back to the previous one. A
		// frame with no movement gives atan2(0,0) = 0 and resets the rotation to zero.
		thisTransform.rotation = getAngle (prevPos, thisTransform.localPosition);
		prevPos = thisTransform.localPosition;
		while(true)
		{
			Quaternion rot = getAngle (prevPos, thisTransform.localPosition);
			thisTransform.rotation = rot;
			prevPos = thisTransform.localPosition;
			yield return null;
		}
	}
	///충돌 감지하기
	void OnTriggerEnter2D(Collider2D col)
	{
		if (cachedGameObject.activeSelf) {
			TriggerDetected (col);
		}
	}

	/// <summary>
	/// Checks the contact against three tables independently: another throw's collider, a
	/// creature's attack collider and a creature's skeleton collider. Each match is reported to the
	/// attacker's detector. isTeam is true only when both sides are of the original alliance, so
	/// two non-original creatures report false.
	/// </summary>
	void CheckPhysicObjectInfo(Collider2D col)
	{
		ThrowObject detectThrowObj = null;
		CreatureBasic detectCreature = null;
		CreatureBasic detectCreatureTarget = null;
		if (SingleInstance<PrefabManager>.Instance.ThrowColDic.TryGetValue (col, out detectThrowObj)) {
			bool isTeam = false;
			if (detectThrowObj.AttackerCreature.isOriginAliance() && AttackerCreature.isOriginAliance()) {
				isTeam = true;
			}
			AttackerCreature.actionDector.ThrowPhysicTrigger2D_Throw (isTeam,detectThrowObj,this);	
		}
		if (SingleInstance<BattleDataManager>.Instance.colCreatureAttDic.TryGetValue (col, out detectCreature) && detectCreature != AttackerCreature) {
			bool isTeam = false;
			if (detectCreature.isOriginAliance() && AttackerCreature.isOriginAliance()) {
				isTeam = true;
			}
			AttackerCreature.actionDector.ThrowPhysicTrigger2D_AttObj (isTeam,detectCreature,this);	
		}
		if (SingleInstance<BattleDataManager>.Instance.colCreatureSkeletonDic.TryGetValue (col, out detectCreatureTarget) && detectCreatureTarget != AttackerCreature) {
			bool isTeam = false;
			if (detectCreatureTarget.isOriginAliance() && AttackerCreature.isOriginAliance()) {
				isTeam = true;
			}
			AttackerCreature.actionDector.ThrowPhysicTrigger2D_Creature (isTeam,detectCreatureTarget,this);	
		}
	}

	/// <summary>
	/// Physics-object reports come first. Damage rules apply only to creature skeleton colliders,
	/// and any other contact is checked against the scene removers.
	/// </summary>
	private void TriggerDetected(Collider2D col)
	{
		CreatureBasic colCreature = null;

		if (throwInfos.isPhysicObj) {
			CheckPhysicObjectInfo (col);
		}
		if (SingleInstance<BattleDataManager>.Instance.colCreatureSkeletonDic.TryGetValue (col, out colCreature)) {

			bool isDamage = false;
			// Example: the list holds A and B and the attacker has provoke target C. The list
			// becomes just C, so touching A does no damage.
			if (forceOnlyTarget.Count != 0) {
				CreatureBasic provokeTarget = SingleInstance<BattleDataManager>.Instance.getProvokeTargetCreature (AttackerCreature);
				if (provokeTarget != null) {
					forceOnlyTarget.Clear ();
					forceOnlyTarget.Add (provokeTarget);
				}
				if (forceOnlyTarget.Find (target => target == colCreature) != null) {
					isDamage = true;
				}
			} else {
				isDamage = true;
			}

			bool isResultDamage = false;
			bool isGroundHit = false;
			// Ground contact counts only when the collider is tagged Tag_Ground and the throw does
			// not set isDontGroundTrigerAble.
			if (col.CompareTag("Tag_Ground") && !throwInfos.isDontGroundTrigerAble) {
				isGroundHit = true;
			}
			if (isGroundHit || (isDamage && AttackerCreature != colCreature)) {
				bool isMonster = false;
				bool finishThrowGround = false;
				// Damage applies only across alliances. An original-alliance attacker hits
				// non-original creatures and the reverse. isMonster marks a non-original attacker
				// for the explosion layer choice.
				if (AttackerCreature.isOriginAliance()) {
					if (colCreature && colCreature.isOriginAliance() == false) {
						isResultDamage = true;
					}
				} else {
					isMonster = true;
			
					if (colCreature && colCreature.isOriginAliance() == true) {
						isResultDamage = true;
					}
				}
				if (isResultDamage) {
					// Example for HIT_ONE with attInfos.damageAbleCount 2: the first enemy contact
					// raises the counter to 1 and damages; the second raises it to 2, damages and
					// sets the finish. Later contacts deal nothing.
					if (damageAbleCount < attInfos.damageAbleCount) {
						damageAbleCount++;
						switch (throwInfos.throwKind) {	
						case THROW_KIND.HIT_GROUND_STAND:
							finishThrowGround = true;
							attackTarget(colCreature);	
							break;
						case	THROW_KIND.HIT_ONE:
							attackTarget(colCreature);
							if (damageAbleCount >= attInfos.damageAbleCount ) {
								finishThrowGround = true;
							}
							break;
						case THROW_KIND.HIT_APEAR:
						case THROW_KIND.STAND_TRIGER:
							attackTarget(colCreature);
							break;

						case	THROW_KIND.HIT_EXPLOSION:
							finishThrowGround = true;
							throwExplosion (isMonster, colCreature, col);

							break;
						}
					}
				}
				// STAND_TRIGER never ends here. Other kinds end after a finishing hit, or on a
				// non-damaging ground contact, which also explodes HIT_EXPLOSION throws and plays
				// the ground effect.
				switch (throwInfos.throwKind) {
				case	THROW_KIND.STAND_TRIGER:
					break;	
				default:
					if (finishThrowGround) {
						finishThrow (true);
					} else if (isGroundHit && throwInfos.throwKind != THROW_KIND.HIT_GROUND_STAND) {
						if (throwInfos.throwKind == THROW_KIND.HIT_EXPLOSION) {
							throwExplosion (isMonster, colCreature, col);
						}
						setTriggerGroundEffect (col);
						finishThrow (true);
					}
					break;
				}
			}
		} else if (col == checkRemover.groundRemover || col == checkRemover.leftRemover || col == checkRemover.rightRemover) {
			setTriggerGroundEffect(col);
			finishThrow(true,false);

		} 
	}

	void throwExplosion (bool isMonster, CreatureBasic colCreature, Collider2D col)
	{
		// Searches the opposite side's detection layer: a non-monster attacker looks on
		// "MonsterDected", a monster on "CharacterDected".
		string charObjLayer = string.Empty;
		if (!isMonster) {
			charObjLayer = "MonsterDected";
		} else {
			charObjLayer = "CharacterDected";
		}
		// Circle at the world position with radius ThrowExRadious. Creatures damaged here do not
		// raise damageAbleCount.
		Collider2D[] hitColliders = Physics2D.OverlapCircleAll (thisTransform.position, throwInfos.ThrowExRadious, 1 << LayerMask.NameToLayer("" + charObjLayer));

		foreach (Collider2D hit in hitColliders) {
			CreatureBasic Target = null;
			// The cast expects every collider on that layer to be a BoxCollider2D. Only colliders
			// found in the all-creature table are damaged.
			if (SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().TryGetValue((BoxCollider2D)hit, out Target)) {			//모든 크리쳐 리스트 체크하기
				attackTarget(Target);
			}
		}
	}
	void attackTarget(CreatureBasic targetCreature)
	{
		// isPassDamage, or an inactive object, turns contacts into no-ops.
		if (isPassDamage == false && cachedGameObject.activeSelf) {
			setTargetDamaged (targetCreature);
		}
	}

	void setTargetDamaged(CreatureBasic targetCreature)
	{

		Vector3 toBasicEffectScale = new Vector3(1f , 1f,1);

		// forceTargetList only decides whether the hit effect is shown. setTargetAttack below
		// still runs for any non-null target.
		if (targetCreature != null) {
			bool isDamageAble = true;
			if (attInfos.forceTargetList.Count != 0) {
				isDamageAble =false;
				if (attInfos.forceTargetList.Find (target => target == targetCreature) != null) {
					isDamageAble = true;
				}
			}
			if (isDamageAble) {
				// The effect is chosen by the attacker's CharNo and action. Unlisted numbers get
				// the default effect at double scale; CharNo 1402 with any other action gets none.
				switch (AttackerCreature.ability.mInfo.CharNo) {
				case 5:
					switch (throwAction.action) {
					case BattleInfos.EnumAction.Action1:
						// The electric particle is loaded once per target and kept on that
						// creature. Toggling it off and on restarts it on every later hit.
						if (targetCreature.electronicAirParticle == null) {
							GameObject prefab = null;
							string electronBase = "Prefabs/Particle/Electric_A_Air_1";
							prefab = Resources.Load (electronBase) as GameObject;
							prefab = NGUITools.AddChild (targetCreature.particleArea, prefab);
							targetCreature.electronicAirParticle = prefab.GetComponent<ParticleControl> ();
						}
						ParticleControl defaultParticle = targetCreature.electronicAirParticle;
						defaultParticle.cachedGameObject.SetActive (false);
						defaultParticle.cachedGameObject.SetActive (true);
						defaultParticle.SetSortingOrder (100, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
						Vector3 targetPos = SingleInstance<BattleDataManager>.Instance.getCreatureLocalPivotPos (targetCreature);
						defaultParticle.cachedTransform.localPosition = targetPos;
						break;
					default:
						toBasicEffectScale.x = 2f;
						toBasicEffectScale.y = 2f;
						DefaultThrowEffect (toBasicEffectScale, cachedTransform.localPosition);
						break;
					}
						
					break;
				case 1402:
					switch (throwAction.action) {
					case BattleInfos.EnumAction.toTouch:
						DefaultThrowEffect (toBasicEffectScale,cachedTransform.localPosition ,"attack1_2",0,true);
						break;
					case BattleInfos.EnumAction.Action1:
						toBasicEffectScale.x = 1.5f;
						toBasicEffectScale.y = 1.5f;
						DefaultThrowEffect (toBasicEffectScale,cachedTransform.localPosition ,"action1_3",0,true);
						break;
					}
					break;
				case 5001:
					switch (throwAction.action) {
					case BattleInfos.EnumAction.Action1:
						toBasicEffectScale.x = 2f;
						toBasicEffectScale.y = 2f;
						Vector3 tagetLocalPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos (targetCreature);
						DefaultThrowEffect (toBasicEffectScale, tagetLocalPos);
						break;
					default:
						toBasicEffectScale.x = 2f;
						toBasicEffectScale.y = 2f;
						DefaultThrowEffect (toBasicEffectScale, cachedTransform.localPosition);
						break;
					}
					break;
				default:
					toBasicEffectScale.x = 2f;
					toBasicEffectScale.y = 2f;
					DefaultThrowEffect (toBasicEffectScale, cachedTransform.localPosition);
					break;
				}
			}
			AttackerCreature.actionDector.setTargetAttack(targetCreature, attInfos.noteAction,this);
		}
	}
	IEnumerator setTriggerGroundEffectRator(Collider2D col)
	{
		Vector3 vectorAni;
		vectorAni.x = 0;
		vectorAni.y = 0;
		vectorAni.z = 0;
		Vector3 toBasicEffectScale = new Vector3(2f , 2f,1);

		// Everything runs on the coroutine's first step before its single yield. Listed number and
		// action pairs hand the effect to SetRemoteEffect; unlisted numbers play "battle_effect1".
		switch (AttackerCreature.ability.mInfo.CharNo) {
		case 2:
			switch (throwAction.action) {
			case BattleInfos.EnumAction.ToSkill_1:
				AttackerCreature.actionDector.SetRemoteEffect (throwAction, thisTransform.localPosition);
				break;
			default:
				DefaultThrowEffect (toBasicEffectScale, cachedTransform.localPosition);
				break;
			}
			break;
		case 1208:
			switch (throwAction.action) {
			case BattleInfos.EnumAction.Action1:
				AttackerCreature.actionDector.SetRemoteEffect (throwAction, thisTransform.localPosition);
				break;
			default:
				DefaultThrowEffect (toBasicEffectScale, cachedTransform.localPosition);
				break;
			}

			break;
		case 2000:
			switch (throwAction.action) {
			case BattleInfos.EnumAction.ToSkill_1:
				AttackerCreature.actionDector.SetRemoteEffect (throwAction, thisTransform.localPosition);
				break;
			default:
				DefaultThrowEffect (toBasicEffectScale, cachedTransform.localPosition);
				break;
			}
			break;

		default:
			DefaultThrowEffect (toBasicEffectScale, cachedTransform.localPosition,"battle_effect1");
			break;
		}
		yield return null;
	}
	/// <summary>
	/// 기본적인 이펙트를 사용한다
	/// </summary>
	public void DefaultThrowEffect(Vector3 toScale, Vector3 toPos,string aniName = "battle_effect2" ,int forceOrder = 0,bool isAttackerCreature = false)
	{
		// Does nothing without a PrefabManager instance. Otherwise it takes a pooled effect,
		// optionally tied to the attacker, places and scales it, and plays aniName once on track
		// 0.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
			EffectObject effectObj = null;
			if (isAttackerCreature) {
				effectObj = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(AttackerCreature);
			} else {
				effectObj = SingleInstance<PrefabManager>.Instance.getAbleEffectObj();
			}
			effectObj.setThrowForEffect (AttackerCreature, BattleInfos.EnumAction.NoneAction, null, forceOrder,true);
			effectObj.cachedTransform.localPosition = toPos;
			effectObj.cachedTransform.localScale = toScale;
			effectObj.effectSkeleton.state.SetAnimation (0, aniName, false);
		}
	}
	private void setTriggerGroundEffect(Collider2D col)
	{
		// Throws marked isPreventDetectRemove show no ground effect.
		if (cachedGameObject.activeSelf) {
			if (!throwInfos.isPreventDetectRemove) {
				StartCoroutine (setTriggerGroundEffectRator (col));
			}
		}
	}

	public void setTriggerOn( bool isAutoOff = false)
	{
		// With isAutoOff, the trigger stays on for one frame only, then TriggerAutoOff disables
		// it. This gives a single-frame hit window.
		if (boxKind == COLINDER_KIND.BOX) {
			boxCol.enabled = true;
			if (isAutoOff) {
				if (cachedGameObject.activeSelf) {
					StartCoroutine (TriggerAutoOff (boxCol));
				}
			}
		} else {
			circleCol.enabled = true;
			if (isAutoOff) {
				if (cachedGameObject.activeSelf) {
					StartCoroutine (TriggerAutoOff (circleCol));
				}
			}
		}
	}
	IEnumerator TriggerAutoOff(BoxCollider2D col)
	{
		yield return null;
		col.enabled = false;
	}
	IEnumerator TriggerAutoOff(CircleCollider2D col)
	{
		yield return null;
		col.enabled = false;
	}
	public void setTriggerOff()
	{
		if (boxKind == COLINDER_KIND.BOX) {
			boxCol.enabled = false;
		} else {
			circleCol.enabled = false;
		}
	}
	/// <summary>
	/// Looks up the Rigidbody2D if the reference is empty. Leaves the body dynamic with the given
	/// gravity scale and zero velocity.
	/// </summary>
	public void setRigidBody(float gravity = 0f)
	{
		if (body == null) {
			
			body = GetComponent<Rigidbody2D> ();
		}
		body.isKinematic = false;
		body.gravityScale = gravity;
		body.velocity = new Vector2 (0f, 0f);

	}
	public void SetThrowTypeBasic(Vector3 startPos,Vector3 startScale,Vector2 addForce,bool isTrigerOn,float gravity = 0,int forceOrder = 0)
	{
		// Order matters: the body is reset before the force is added, so the force acts on a
		// stationary body. Its trigger is enabled without auto-off.
		thisTransform.localPosition = startPos;
		thisTransform.localScale = startScale;
		if (isTrigerOn) {
			setTriggerOn (false);
		}
		setRigidBody (gravity);

		body.AddForce (addForce);
		// A forceOrder of 0 keeps the current sorting order.
		if (forceOrder != 0) {
			skeletonAnimation.cachedRenderer.sortingOrder = forceOrder;
		}

	}

	public Vector3 GetTargetPos(CreatureBasic targetObj)
	{
		// Returns the target creature's pivot position as reported by BattleDataManager.
		Vector3 realTargetPos = UpdateTargetCreaturePos (targetObj);
		return realTargetPos;
	}

	Vector3 UpdateTargetCreaturePos(CreatureBasic targetCreature)
	{
		Vector3 resultValue = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos (targetCreature);
		return resultValue;
	}
	////////////////////point to point start//////////////////
	public void setPoinyToMove(ThrowObject target ,CreatureBasic targetOther,Vector3 startPos,Vector3 endPos,PointToPointType type,float typeValue, float delay , float duration , bool isGuided = false ,  bool isAutoRemove = true, ThrowFinishMoveToAction finishDelegate = null)
	{
		// The moved transform belongs to target, which may be a different ThrowObject. This object
		// runs the coroutine and is the one finished.
		if (cachedGameObject.activeSelf) {
			StartCoroutine (PointToPointRator (target ,targetOther,startPos, endPos , type , typeValue, delay , duration , isGuided , isAutoRemove , finishDelegate ));
		}
	}

	bool CheckPointtoPointFinish(Vector3 nowPos,Vector3 finishPos,ThrowFinishMoveToAction finishDelegate)
	{
		// Arrival means within 10 local units. The delegate runs first, then a forced finish.
		if (Vector3.Distance (nowPos, finishPos) < 10f) {
			if (finishDelegate != null) {
				finishDelegate.Invoke (this);
			}
			finishThrow (true);
			return true;
		}
		return false;
	}

	///포인트 투 포인트 무빙
	IEnumerator PointToPointRator(ThrowObject target ,CreatureBasic otherCreature,Vector3 startPos , Vector3 endPos ,PointToPointType type,float typeValue, float delay ,float duration,bool isGuided ,bool isAutoRemove ,ThrowFinishMoveToAction finishDelegate = null)
	{
		// Moves in two legs. Non-Basic types spend 40% of duration moving to a control point, then
		// the remaining 60% moving from there to endPos. Basic types use the whole duration for
		// the second leg alone. X and Y have separate easing, which bends the path.
		Transform targetTransform = target.thisTransform;
		Transform targetOtherTransform = null;
		// When guided, endPos comes from the creature and is read again every frame of the second
		// leg.
		if (isGuided) {
			targetOtherTransform = otherCreature.creatureTransform;
			endPos = new Vector3(0f,0f,0f);
			if (otherCreature!= null) {						//서버에 보낸 캐릭터가 사망후 공격 미사일일경우 default창의 캐릭터로 타격하도록
				endPos = UpdateTargetCreaturePos (otherCreature);
			} else {
				endPos = otherCreature.creatureTransform.localPosition;
				targetOtherTransform = otherCreature.creatureTransform;
			}
		}
		float lerpTime = duration;
		float currentLerpTime = 0;
		float moveToX = 0f;
		float moveToY = 0f;
		// Example: duration 1 gives 0.4 s to the control point and 0.6 s to the end.
		float backLerpDuration = duration * 0.4f;
		float endLerpDuration = lerpTime - backLerpDuration;
		bool isBasicMove = false;
		if (type == PointToPointType.Basic || type == PointToPointType.BasicOut) {
			endLerpDuration = duration;
			isBasicMove = true;
		}
		float backLerpTimeX = 0f;
		float backLerpTimeY = 0f;

		Vector3 typePos = startPos;
		switch (type) {
		// Control point behind the start. X moves typeValue away from the end and Y rises 1.3
		// times typeValue. With typeValue 50 and the end to the right, start (0,0) gives (-50,65).
		case PointToPointType.MoveBack :
			float BackValueX = typeValue;
			float BackValueY = typeValue * 1.3f;
			typePos.y += BackValueY;
			if (startPos.x < endPos.x) {
				typePos.x -= BackValueX;
			} else {
				typePos.x += BackValueX;
			}
			break;
		// Example: start (0,0), end (200,100), typeValue 150. Vertical distance 100 is below 150,
		// so 150 is used. X = 100 x 1.1 = 110, Y = 150 x 1.1 = 165, so the control point is
		// (110,165).
		case PointToPointType.MoveUp :
			float checkDistanceX = 0f;
			float checkDistanceY = 0f;
			Vector3 checkStartPosX= new Vector3 (startPos.x, 0f, 0f);
			Vector3 checkEndPosX = new Vector3 (endPos.x, 0f, 0f);
			checkDistanceX = Vector3.Distance (checkStartPosX, checkEndPosX);


			Vector3 checkStartPosY = new Vector3 (0f, startPos.y, 0f);
			Vector3 checkEndPosY = new Vector3 (0f, endPos.y, 0f);

			checkDistanceY = Vector3.Distance (checkStartPosY, checkEndPosY);
			
			if (checkDistanceY < typeValue) {
				checkDistanceY = typeValue;
			} else {
				checkDistanceY += 50f;
			}
			float checkValueX = checkDistanceX * 0.5f;
			float checkValueY = checkDistanceY;
		
			checkValueX *= 1.1f;
			checkValueY *= 1.1f;

			typePos.y += checkValueY;
			if (startPos.x < endPos.x) {
				typePos.x += checkValueX;
			} else {
				typePos.x -= checkValueX;
			}
			break;
		// Half the horizontal distance times 1.1, at least 30, toward the end. Height is typeValue
		// without the 1.1 factor.
		case PointToPointType.MinionThrow:

			float checkDistanceX_minion = 0f;
			float checkDistanceY_minion = 0f;
			Vector3 checkStartPosX_minino= new Vector3 (startPos.x, 0f, 0f);
			Vector3 checkEndPosX_minion = new Vector3 (endPos.x, 0f, 0f);
			checkDistanceX_minion = Vector3.Distance (checkStartPosX_minino, checkEndPosX_minion);

			checkDistanceY_minion = typeValue;



			checkValueX = checkDistanceX_minion * 0.5f;
			checkValueY = checkDistanceY_minion;

			checkValueX *= 1.1f;

			if (checkValueX < 30f) {
				checkValueX = 30f;
			}

			typePos.y += checkValueY;
			if (startPos.x < endPos.x) {
				typePos.x += checkValueX;
			} else {
				typePos.x -= checkValueX;
			}
			break;
		// Mirrors MoveUp downward, but a vertical distance of at least typeValue is shortened by
		// 50 rather than lengthened.
		case PointToPointType.MoveDown :
			
			float checkDistanceX_Down = 0f;
			float checkDistanceY_Down = 0f;

			Vector3 posChekStart_X = new Vector3 (startPos.x, 0f, 0f);
			Vector3 posChekEnd_X = new Vector3 (endPos.x, 0f, 0f);
			checkDistanceX_Down = Vector3.Distance (posChekStart_X, posChekEnd_X);

			Vector3 posChekStart_Y = new Vector3 (0f, startPos.y, 0f);
			Vector3 posChekEnd_Y = new Vector3 (0f, endPos.y, 0f);

			checkDistanceY_Down = Vector3.Distance (posChekStart_Y, posChekEnd_Y);
			if (checkDistanceY_Down < typeValue) {
				checkDistanceY_Down = typeValue;
			} else {
				checkDistanceY_Down -= 50f;
			}

			checkValueX = checkDistanceX_Down * 0.5f;
			checkValueY = checkDistanceY_Down;

			checkValueX *= 1.1f;
			checkValueY *= 1.1f;

			typePos.y -= checkValueY;
			if (startPos.x < endPos.x) {
				typePos.x += checkValueX;
			} else {
				typePos.x -= checkValueX;
			}
			break;

		}
		//이큐레이션
		if (isBasicMove == false) {
			while (true) {
				if (isAutoRemove) {
					if (CheckPointtoPointFinish (targetTransform.localPosition, endPos, finishDelegate)) {
						break;
					}
				}

				bool isFinish = false;
			
				backLerpTimeX += Time.deltaTime;
				backLerpTimeY += Time.deltaTime;
				if (backLerpTimeX > backLerpDuration) {
					backLerpTimeX = backLerpDuration;
					isFinish = true;
				}
				if (backLerpTimeY > backLerpDuration) {
					backLerpTimeY = backLerpDuration;
					isFinish = true;
				}
				if (backLerpTimeX <= backLerpDuration) {
					float t = backLerpTimeX / backLerpDuration;

					// Sin eases out and 1 - cos eases in. MoveUp, MoveDown and MinionThrow ease X
					// in and Y out, so the vertical part leads. MoveBack does the opposite.
					switch (type) {
					case PointToPointType.MoveBack:
						t = Mathf.Sin (t * Mathf.PI * 0.5f);
						break;
					case PointToPointType.MoveUp:
						t = 1f - Mathf.Cos (t * Mathf.PI * 0.5f);
						break;
					case PointToPointType.MoveDown:
						t = 1f - Mathf.Cos (t * Mathf.PI * 0.5f);
						break;
					case PointToPointType.MinionThrow:
						t = 1f - Mathf.Cos (t * Mathf.PI * 0.5f);
						break;	
					}
					moveToX = Mathf.Lerp (startPos.x, typePos.x, t);
				}
				if (backLerpTimeY <= backLerpDuration) {
					float t = backLerpTimeY / backLerpDuration;
					switch (type) {
					case PointToPointType.MoveBack:
						t = 1f - Mathf.Cos (t * Mathf.PI * 0.5f);
						break;
					case PointToPointType.MoveUp:
						t = Mathf.Sin (t * Mathf.PI * 0.5f);
						break;
					case PointToPointType.MoveDown:
						t = Mathf.Sin (t * Mathf.PI * 0.5f);
						break;
					case PointToPointType.MinionThrow:
						t = Mathf.Sin (t * Mathf.PI * 0.5f);
						break;	

					}
					moveToY = Mathf.Lerp (startPos.y, typePos.y, t);
				}


				Vector3 targetPos = targetTransform.localPosition;
				Vector3 localPos;
				// With 3D conversion on, the transform's own z is kept; otherwise z is forced to
				// 0.
				if (CreatureBasic.Is3DConverting) {
					localPos = new Vector3 (moveToX, moveToY, targetTransform.localPosition.z);
				} else {
					localPos = new Vector3 (moveToX, moveToY, 0f);
				}
				targetTransform.localPosition = localPos;
				if (isFinish) {
					break;
				}
				yield return null;
			}
		}
		backLerpTimeX = 0f;
		backLerpTimeY = 0f;
		// The second leg starts from wherever the object actually is, not from the computed
		// control point.
		Vector3 targetStartPos = targetTransform.localPosition;
		while (true) {

			if (isGuided) {
				if (otherCreature!= null) {				
					endPos = UpdateTargetCreaturePos (otherCreature);
				} else {
					endPos = targetOtherTransform.localPosition;
				}
			}
			if (isAutoRemove) {
				if (CheckPointtoPointFinish (targetTransform.localPosition, endPos, finishDelegate)) {
					break;
				}

			}
			bool isFinish = false;

			backLerpTimeX += Time.deltaTime;
			backLerpTimeY += Time.deltaTime;
			if (backLerpTimeX > endLerpDuration) {
				backLerpTimeX = endLerpDuration;
				isFinish = true;
			}
			if (backLerpTimeY > endLerpDuration) {
				backLerpTimeY = endLerpDuration;
				isFinish = true;
			}
			if (backLerpTimeX <= endLerpDuration) {
				float t = backLerpTimeX / endLerpDuration;
				// In this leg X eases out for the curved types and BasicOut. Y eases in, except
				// for BasicOut, which eases both axes out. Basic stays linear on both.
				switch (type) {
				case PointToPointType.MoveBack:
					t = Mathf.Sin (t * Mathf.PI * 0.5f);
					break;
				case PointToPointType.MoveUp:
					t = Mathf.Sin (t * Mathf.PI * 0.5f);
					break;
				case PointToPointType.MoveDown:
					t = Mathf.Sin (t * Mathf.PI * 0.5f);
					break;
				case PointToPointType.MinionThrow:
					t = Mathf.Sin (t * Mathf.PI * 0.5f);
					break;
				case PointToPointType.BasicOut:
					t = Mathf.Sin (t * Mathf.PI * 0.5f);
					break;
				}
				moveToX = Mathf.Lerp (targetStartPos.x, endPos.x, t);
			}
			if (backLerpTimeY <= endLerpDuration) {
				float t = backLerpTimeY / endLerpDuration;
				switch (type) {
				case PointToPointType.MoveBack:
					t = 1f - Mathf.Cos (t * Mathf.PI * 0.5f);
					break;
				case PointToPointType.MoveUp:
					t = 1f - Mathf.Cos (t * Mathf.PI * 0.5f);
					break;
				case PointToPointType.MoveDown:
					t = 1f - Mathf.Cos (t * Mathf.PI * 0.5f);
					break;
				case PointToPointType.MinionThrow:
					t = 1f - Mathf.Cos (t * Mathf.PI * 0.5f);
					break;
				case PointToPointType.BasicOut:
					t = Mathf.Sin (t * Mathf.PI * 0.5f);
					break;
				}
				moveToY = Mathf.Lerp (targetStartPos.y, endPos.y, t);
			}
			Vector3 targetPos = targetTransform.localPosition;
			Vector3 localPos;
			if (CreatureBasic.Is3DConverting) {
				localPos = new Vector3 (moveToX, moveToY, targetTransform.localPosition.z);
			} else {
				localPos = new Vector3 (moveToX, moveToY, 0f);
			}
			targetTransform.localPosition = localPos;
			// At the end of the time, the delegate runs, and the object is finished only when
			// isAutoRemove is set. Without auto-remove the object stays where it landed.
			if (isFinish) {
				if (finishDelegate != null) {
					finishDelegate.Invoke (this);
				}
				if (isAutoRemove) {
					finishThrow (true);
				}
				break;
			}
			yield return null;
		}

	}
	////////////////////point to point end//////////////////

	Vector3 targetTraceDiretPos(CreatureBasic targetCreature,bool isGroundPos = false)
	{
		// Returns the creature's pivot. With isGroundPos, the manager's ground Y replaces the
		// pivot's Y.
		Vector3 resultPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos (targetCreature);
		if (isGroundPos) {
			resultPos.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
		}
		return resultPos;
	}
	public void targetTraceDirectAngle(Vector3 targetPos)
	{
		Vector3 nowPos = thisTransform.localPosition;
		Quaternion checkAngle = getAngle (nowPos, targetPos);
		// A computed Z angle of exactly 0 leaves the rotation alone, as when the object is level
		// with the target and on its +X side.
		if (checkAngle.eulerAngles.z == 0f) {
			return;
		}
		if (thisTransform.rotation != checkAngle) {
			thisTransform.rotation = checkAngle; 
		}
	}
	Quaternion getAngle(Vector3 nowPos,Vector3 targetPos)
	{
		// Angle of nowPos minus targetPos about Z. For example, now (0,0) and target (10,10) give
		// atan2(-10,-10) = -135 degrees.
		float checkX = nowPos.x - targetPos.x;
		float checkY = nowPos.y - targetPos.y;
		checkX = nowPos.x - targetPos.x;
		nowPos.y = nowPos.y - targetPos.y;
		float angle = Mathf.Atan2 (checkY, checkX) * Mathf.Rad2Deg;
		Quaternion resultAngle = Quaternion.Euler (new Vector3 (0, 0, angle));
		return resultAngle;
	}

	///타겟을 시작해서 죽을때 까지 사선으로 추적 시작 -> 위치는 현재 캐릭의 높이의 반
	public void setAutoTraceDirect(CreatureBasic targetCreature,bool isGroundPos = false)
	{
		// Stored so finishThrow can stop this particular coroutine.
		if (cachedGameObject.activeSelf) {
			autoTraceAngleRator = traceTargetDirectRator (targetCreature,isGroundPos);
			StartCoroutine (autoTraceAngleRator);
		}
	}
	IEnumerator traceTargetDirectRator(CreatureBasic targetCreature,bool isGroundPos)
	{
		// Turns toward the target every frame until the reference compares equal to null.
		while (true) {
			
			if (targetCreature ==  null) {
				break;
			}
			targetTraceDirectAngle (targetTraceDiretPos (targetCreature,isGroundPos));
			yield return null;
		}
	}

	// 파도형 데미지 duration 만큼 한번 더 깜박 깜박함 
	public void setWaveDamageDurationRator(int duration)
	{
		StopCoroutine (strValue4);
		if (cachedGameObject.activeSelf) {
			StartCoroutine (strValue4,duration);
		}
	}
	IEnumerator waveDamageDurationRator(int duration)
	{
		// Example with duration 3: the trigger is pulsed off and on at 0.5, 1.5 and 2.5 s, so
		// overlapping colliders can enter again. After a further 0.5 s the throw finishes. A
		// duration of 0 or less still pulses once.
		yield return new WaitForSeconds (0.5f);
		float remainDuration = duration;
		while (true) {
			setTriggerOff();
			setTriggerOn (false);
			remainDuration -= 1f;
			if (remainDuration <= 0f) {
				yield return new WaitForSeconds (0.5f);
				break;
			}
			yield return new WaitForSeconds (1f);
		}
		// Forces a 0.3 s fade so the forced finish below fades out instead of vanishing.
		throwInfos.finishAlphaDuration = 0.3f;
		finishThrow(true,true);
	}
	/// <summary>
	/// Clears the references this object holds before the GameObject is destroyed.
	/// </summary>
	public override void DestroyObj()
	{
		thisThrowCreatureBasic.DestroyInit ();
		AttackerCreature = null;
		traceCreature = null;
		forceOnlyTarget.Clear ();
		//do not DestroyImmediate
		Destroy (cachedGameObject);
	}
}
