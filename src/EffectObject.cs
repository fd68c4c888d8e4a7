/*
 * Pooled action effect that is placed at a creature's position and drawn just in front of the
 * caster unless a sort order is forced. BasicFinish turns it off. When auto-finish is requested,
 * it relies on the Spine state's Complete event to finish itself.
 */
using UnityEngine;

/// <summary>
/// 크리처 행동 이펙트 (PrefabManager 의 풀). 스파인이 끝나면 스스로 꺼진다
/// </summary>
public class EffectObject : PrefabBasic
{
	public SkeletonAnimation effectSkeleton;

	private CreatureBasic targetCreature;
	private bool isAutoFinish;
	private Spine.AnimationState listenState;

	/// <summary>
	/// 이펙트를 크리처 위치에 켠다. forceOrder 가 있으면 그 정렬순서, 없으면 크리처 앞
	/// </summary>
	public void setThrowForEffect(CreatureBasic creature, BattleInfos.EnumAction action, CreatureBasic target = null, int forceOrder = 0, bool isFinishAuto = false)
	{
		basicTargetCreature = creature;
		targetCreature = target;
		isAutoFinish = isFinishAuto;
		IsActving = true;
		cachedGameObject.SetActive(true);

		// The effect sits on the target when one is given, otherwise on the caster, by taking that
		// creature's parent and local position.
		CreatureBasic posCreature = target != null ? target : creature;
		if (posCreature != null)
		{
			cachedTransform.parent = posCreature.cachedTransform.parent;
			cachedTransform.localPosition = posCreature.cachedTransform.localPosition;
		}
		if (effectSkeleton != null)
		{
			int order = forceOrder;
			// forceOrder 0 means no override; e.g. a caster with aniSortOrder 10 puts the effect
			// at 11.
			if (order == 0 && creature != null)
				order = creature.aniSortOrder + 1;
			effectSkeleton.cachedRenderer.sortingOrder = order;
			effectSkeleton.SpineColor = new Color(1f, 1f, 1f, 1f);
			// The handler is added only once per animation state, so reusing the pooled object
			// does not stack handlers.
			if (effectSkeleton.state != null && listenState != effectSkeleton.state)
			{
				listenState = effectSkeleton.state;
				listenState.Complete += OnEffectComplete;
			}
		}
	}

	void OnEffectComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Effects not set to auto-finish ignore completion and stay on until BasicFinish is called
		// from outside.
		if (isAutoFinish && IsActving)
			BasicFinish();
	}

	public override void BasicFinish()
	{
		base.BasicFinish();
		basicTargetCreature = null;
		targetCreature = null;
		cachedGameObject.SetActive(false);
	}

	public override void DestroyObj()
	{
		Destroy(cachedGameObject);
	}
}
