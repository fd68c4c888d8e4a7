/*
 * Runs a small giant figure that trails a creature of its own side and fills the giant creature's
 * summon soul gauge. SetGiantInfo picks the look and side, and SetFollowTargetCreature sets the
 * giant and the creature to follow; these must come before the coroutines, because they read those
 * fields. Touches and the passive coroutine both go through AddSoul, which writes the new count
 * and fill ratio back onto the giant's summonGiantTimerInfo. SetMinimiToGiantEffect stops all of
 * this and hides the figure, and SetGiantToMinimiEffect restarts following, the status check and
 * the passive gain. Coroutines are started by name, so the named StopCoroutine calls can stop
 * them.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 대마수의 작은 모습(미니미). 아군 크리처를 따라다니며 대마수 소환 영력을 모은다.
/// 터치하면 영력이 오르고, 영력이 다 차면 대마수로 변한다
/// </summary>
public class GiantMinimi : Common_Cached
{
	public SkeletonAnimation targetSkeleton;
	public GameObject touchGuideObj;

	private int giantNo;
	private bool isAliance;
	private bool isGiantPassiveOn;
	private CreatureBasic followCreature;
	private CreatureBasic giantCreature;
	/// <summary>
	/// Horizontal gap from the followed creature, used by FollowPosition.
	/// </summary>
	private float followDistance = 120f;

	public bool IsAliance
	{
		get { return isAliance; }
	}

	/// <summary>
	/// 켜져 있으면 일정 시간마다 영력이 오른다
	/// </summary>
	public bool IsGiantPassiveOn
	{
		get { return isGiantPassiveOn; }
		// Turning this off stops the passive coroutine at once; the coroutine's loop also checks
		// the flag after each wait.
		set
		{
			isGiantPassiveOn = value;
			if (!value)
				StopCoroutine("MinimiPassiveRator");
		}
	}

	// 클라이언트 데이터 : GiantMinimiSoulPower = 한 번에 오르는 영력, GiantMinimiTimer = [패시브 간격, 상태 확인 간격, 터치 안내 지연]
	static float SoulPower
	{
		get
		{
			string value = SingleInstance<ClientDataManager>.Instance.getClientData("GiantMinimiSoulPower");
			return string.IsNullOrEmpty(value) ? 10f : float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	static float TimerInfo(int index, float defaultValue)
	{
		string value = SingleInstance<ClientDataManager>.Instance.getClientData("GiantMinimiTimer");
		if (string.IsNullOrEmpty(value))
			return defaultValue;
		// When the client data is set, the value comes from GameManager's parsed array at this
		// index, not from the raw string above.
		return SingleInstance<GameManager>.Instance.GiantMinimiTimerInfo()[index];
	}

	public void SetGiantInfo(int no, bool isAlianceMinimi)
	{
		giantNo = no;
		isAliance = isAlianceMinimi;
		if (targetSkeleton != null)
		{
			SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(targetSkeleton, new Ability(no));
			Vector3 scale = targetSkeleton.cachedTransform.localScale;
			// Allies get a negative x scale, so they face the other way; for example 1 becomes -1
			// for an ally and stays 1 for an enemy.
			scale.x = Mathf.Abs(scale.x) * (isAliance ? -1f : 1f);
			targetSkeleton.cachedTransform.localScale = scale;
			if (targetSkeleton.state != null)
				targetSkeleton.state.SetAnimation(0, "idle", true);
		}
		SetTouchGuideEffect(false);
	}

	#region 따라다니기
	public void SetFollowTargetCreature(CreatureBasic follow, CreatureBasic giant)
	{
		giantCreature = giant;
		SetFollowCreature(follow);
	}

	public void SetFollowCreature(CreatureBasic follow)
	{
		followCreature = follow;
		cachedGameObject.SetActive(true);
		// Snaps to the follow spot first, so the figure does not glide in from an old position.
		if (follow != null)
			cachedTransform.localPosition = FollowPosition();
		StopCoroutine("FollowRator");
		StartCoroutine("FollowRator");
	}

	/// <summary>
	/// 다음 웨이브로 갈 때 : 살아 있는 맨 앞 크리처를 다시 따라간다
	/// </summary>
	public void SetFollowRecover()
	{
		CreatureBasic follow = followCreature;
		// A follow target that is dead or null is replaced by the front living creature of the
		// same side; if no SceneControl is found, the old target is kept.
		if (follow == null || follow.IsDead)
		{
			SceneControl sceneControl = SingleInstance<BattleDataManager>.Instance.getSceneControl();
			if (sceneControl != null)
				follow = isAliance ? sceneControl.FindFrontBackAliance(true, false, true, false) : sceneControl.FindFrontBackEnemy(true, false, true);
		}
		SetFollowCreature(follow);
	}

	/// <summary>
	/// Caller must make sure followCreature is not null. Allies sit 120 units to the left of the
	/// target and enemies 120 to the right, at the ground height.
	/// </summary>
	Vector3 FollowPosition()
	{
		Vector3 pos = followCreature.creatureTransform.localPosition;
		pos.x += isAliance ? -followDistance : followDistance;
		pos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
		return pos;
	}

	IEnumerator FollowRator()
	{
		while (true)
		{
			if (followCreature != null && followCreature.cachedGameObject.activeSelf)
			{
				Vector3 pos = cachedTransform.localPosition;
				Vector3 to = FollowPosition();
				// Moves a share of the remaining distance each frame; at 60 frames per second that
				// is about 0.05, so the figure eases in behind a moving target.
				cachedTransform.localPosition = Vector3.Lerp(pos, to, Mathf.Clamp01(Time.deltaTime * 3f));
			}
			yield return null;
		}
	}
	#endregion

	#region 영력
	float AddSoul(float value)
	{
		// No soul is added while the giant is missing, dead or already transformed, and the method
		// then returns 0.
		if (giantCreature == null || giantCreature.IsDead || giantCreature.isGiantModeOn)
			return 0f;
		SummonGiantTimerInfo info = giantCreature.summonGiantTimerInfo;
		// Capped at the total; with a total of 100, a count of 95 and a gain of 10, the count
		// becomes 100 and the ratio 1.
		info.giantSummonSoulCount = Mathf.Min(info.giantSummonSoulTotal, info.giantSummonSoulCount + value);
		info.giantSummonSoulAmount = info.giantSummonSoulTotal > 0f ? info.giantSummonSoulCount / info.giantSummonSoulTotal : 0f;
		giantCreature.summonGiantTimerInfo = info;
		return info.giantSummonSoulAmount;
	}

	/// <summary>
	/// 터치 : 영력을 올린다. 다 찼으면 true
	/// </summary>
	public bool ClickGiantMinimiValue()
	{
		if (targetSkeleton != null && targetSkeleton.state != null)
			targetSkeleton.state.SetAnimation(0, "touch", false);
		return AddSoul(SoulPower) >= 1f;
	}

	public void StartMinimiPassive()
	{
		isGiantPassiveOn = true;
		StopCoroutine("MinimiPassiveRator");
		StartCoroutine("MinimiPassiveRator");
	}

	IEnumerator MinimiPassiveRator()
	{
		// The interval is read once when the coroutine starts.
		float interval = TimerInfo(0, 5f);
		while (isGiantPassiveOn)
		{
			yield return new WaitForSeconds(interval);
			if (isGiantPassiveOn && SingleInstance<BattleDataManager>.Instance.isBattleStatus)
				AddSoul(SoulPower);
		}
	}

	/// <summary>
	/// 영력이 다 차면 터치 안내를 켠다
	/// </summary>
	public void StartMinimiStatusEvent()
	{
		StopCoroutine("MinimiStatusRator");
		StartCoroutine("MinimiStatusRator");
	}

	IEnumerator MinimiStatusRator()
	{
		float interval = TimerInfo(1, 0.5f);
		while (true)
		{
			if (giantCreature != null && !giantCreature.isGiantModeOn)
				SetTouchGuideEffect(giantCreature.summonGiantTimerInfo.giantSummonSoulAmount < 1f);
			yield return new WaitForSeconds(interval);
		}
	}

	public void ClearMinimiStatusEvent()
	{
		StopCoroutine("MinimiStatusRator");
		SetTouchGuideEffect(false);
	}

	/// <summary>
	/// 영력이 다 찬 상태 : 안내를 끄고 빛나는 동작
	/// </summary>
	public void SetClearGiantStatus()
	{
		SetTouchGuideEffect(false);
		if (targetSkeleton != null && targetSkeleton.state != null && targetSkeleton.AnimationName != "ready")
			targetSkeleton.state.SetAnimation(0, "ready", true);
	}

	public void SetTouchGuideEffect(bool isOn)
	{
		if (touchGuideObj != null)
			touchGuideObj.SetActive(isOn);
	}
	#endregion

	#region 대마수 변신
	/// <summary>
	/// 미니미가 사라지고 대마수 소환을 시작한다
	/// </summary>
	public void SetMinimiToGiantEffect(System.Action finishCallback)
	{
		ClearMinimiStatusEvent();
		IsGiantPassiveOn = false;
		// Deactivating the object also stops its remaining coroutines, including FollowRator.
		cachedGameObject.SetActive(false);
		if (finishCallback != null)
			finishCallback();
	}

	/// <summary>
	/// 대마수가 물러나면 미니미로 돌아와 다시 따라다닌다
	/// </summary>
	public void SetGiantToMinimiEffect()
	{
		if (giantCreature != null)
			cachedTransform.localPosition = giantCreature.creatureTransform.localPosition;
		// SetFollowCreature reactivates the object before it starts the follow coroutine.
		SetFollowRecover();
		if (targetSkeleton != null && targetSkeleton.state != null)
			targetSkeleton.state.SetAnimation(0, "idle", true);
		if (isAliance)
			StartMinimiStatusEvent();
		StartMinimiPassive();
	}
	#endregion

	public void ClearAllRutine()
	{
		isGiantPassiveOn = false;
		StopAllCoroutines();
	}

	public void DestroyInit()
	{
		ClearAllRutine();
		// References are cleared, so the destroyed figure does not keep the creatures alive.
		followCreature = null;
		giantCreature = null;
		Destroy(cachedGameObject);
	}
}
