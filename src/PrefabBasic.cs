/*
 * Abstract base for spawned prefabs: Unity's Awake and Start forward to overridable hooks, and
 * every subclass must supply its own DestroyObj.
 */
using UnityEngine;

public abstract class PrefabBasic : Common_Cached
{
	#region CREATURE_SETTING
	public CreatureBasic basicTargetCreature
	{
		get; set;
	}
	public bool IsActving
	{
		get; set;
	}
	#endregion // CREATURE_SETTING

	public SkeletonAnimation skeleton;	

	public enum PREFAB_KIND
	{
		NONE,
		THROW,
		EFFECT,
		DAMAGE_LABEL,
		PHYSIC,
		SPECIAL_CHARGE,
		PARTICLE,
	}

	#region BASIC_FUNC
	void Awake()
	{
		BasicAwake();
	}

	void Start()
	{
		BasicStart();
	}

	protected virtual void BasicAwake()
	{

	}

	protected virtual void BasicStart()
	{
		
	}

	/// <summary>
	/// An override that skips the base call leaves IsActving set.
	/// </summary>
	public virtual void BasicFinish()
	{
		IsActving = false;
	}

	public abstract void DestroyObj();
	#endregion // BASIC_FUNC
}
