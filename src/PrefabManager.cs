/*
 * Pools reusable battle objects, with per-owner pools for projectiles and effects and shared pools
 * for effects, info texts, smoke and damage labels. An inactive pooled object counts as free:
 * GetAble hands out the first inactive one after activating it, or creates and appends a new one
 * when none is free. The spine chosen in InitThrowDic or InitEffectDic is stored per owner, so
 * objects created later for that owner get the same skin. Projectiles are also registered in
 * ThrowObjectList and ThrowColDic so colliders map back to them, and RemoveThrow and Destroy keep
 * those registries in step.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 전투에서 돌려 쓰는 오브젝트(투사체, 이펙트, 정보 텍스트, 연기, 데미지 라벨) 풀
/// 크리쳐별 투사체/이펙트 풀과 공용 풀이 있다. 꺼져 있는 오브젝트가 쓸 수 있는 오브젝트다.
/// </summary>
public class PrefabManager : SingleInstance<PrefabManager>
{
	private const string ThrowPrefabPath = "Prefabs/PlayGame/ThrowObject";
	private const string EffectPrefabPath = "Prefabs/PlayGame/EffectObject";
	private const string InfoTextPrefabPath = "Prefabs/PlayGame/InfoText";
	private const string SmokePrefabPath = "Prefabs/PlayGame/SmokeObject";
	private const string DamageLabelPrefabPath = "Prefabs/PlayGame/DamageLabelScript";

	/// <summary>
	/// Spine bundle and skeleton file remembered per owner, applied to every projectile created for
	/// that owner afterwards.
	/// </summary>
	private class ThrowSpine
	{
		public string BundleName;
		public string JsonName;
	}

	private Dictionary<Common_Cached, List<ThrowObject>> ThrowDic = new Dictionary<Common_Cached, List<ThrowObject>>();
	private Dictionary<Common_Cached, ThrowSpine> ThrowSpineDic = new Dictionary<Common_Cached, ThrowSpine>();
	private Dictionary<Common_Cached, List<EffectObject>> EffectDic = new Dictionary<Common_Cached, List<EffectObject>>();
	private Dictionary<Common_Cached, string> EffectSpineDic = new Dictionary<Common_Cached, string>();

	private List<EffectObject> EffectList = new List<EffectObject>();
	private List<InfoText> InfoTextList = new List<InfoText>();
	private List<SmokeObject> SmokeList = new List<SmokeObject>();
	private List<DamageLabelScript> DamageLabelList = new List<DamageLabelScript>();

	/// <summary>
	/// 물리 투사체 충돌체 -> 투사체
	/// </summary>
	public Dictionary<Collider2D, ThrowObject> ThrowColDic = new Dictionary<Collider2D, ThrowObject>();

	/// <summary>
	/// 만든 모든 투사체
	/// </summary>
	public List<ThrowObject> ThrowObjectList = new List<ThrowObject>();

	// 풀 오브젝트의 부모 (전투 씬)
	private Transform PoolParent
	{
		// Returns null when the battle scene control is missing, in which case new pool objects
		// are left at the scene root.
		get
		{
			SceneControl control = SingleInstance<BattleDataManager>.Instance.getSceneControl();
			return control != null ? control.cachedTransform : null;
		}
	}

	private T CreateObj<T>(string path) where T : Component
	{
		GameObject prefab = Resources.Load(path) as GameObject;
		GameObject obj = Object.Instantiate(prefab);
		Transform parent = PoolParent;
		if (parent != null)
			obj.transform.parent = parent;
		// Deactivated right away so the new object counts as free for GetAble.
		obj.SetActive(false);
		return obj.GetComponent<T>();
	}

	// 꺼져 있는 오브젝트를 켜서 돌려준다. 없으면 만든다
	private T GetAble<T>(List<T> list, System.Func<T> create) where T : Common_Cached
	{
		T target = null;
		// Linear scan for the first inactive object; null entries are skipped but stay in the
		// list.
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && !list[i].cachedGameObject.activeSelf)
			{
				target = list[i];
				break;
			}
		}
		if (target == null)
		{
			target = create();
			list.Add(target);
		}
		// Activating the object marks it as taken; it only returns to the pool once its GameObject
		// is deactivated again.
		target.cachedGameObject.SetActive(true);
		return target;
	}

	private static void DestroyList<T>(List<T> list) where T : Component
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == null)
				continue;
			// Objects deriving from PrefabBasic go through their own DestroyObj, and any others
			// are destroyed directly.
			PrefabBasic prefab = list[i] as PrefabBasic;
			if (prefab != null)
				prefab.DestroyObj();
			else
				Object.Destroy(list[i].gameObject);
		}
		list.Clear();
	}

	#region 투사체
	/// <summary>
	/// 크리쳐의 투사체를 Count 개 준비 (투사체 스파인은 크리쳐의 ThrowEffect)
	/// _isPassThrowCash : 이미 준비된 풀이 있으면 그대로 쓴다
	/// </summary>
	public void InitThrowDic(Common_Cached Owner, Ability ability, int Count = 1, bool _isPassThrowCash = false)
	{
		string bundle = SingleInstance<SpineManager>.Instance.getThrowSpinePath(ability);
		// The skeleton file name is the creature number plus ".skel", for example CharNo 1203
		// gives "1203.skel".
		string json = CommonNew.StrBuilder.AppendFormat("{0}.skel", ability.mInfo.CharNo).ToString();
		InitThrowDic(Owner, bundle, json, Count, _isPassThrowCash);
	}

	/// <summary>
	/// 스파인 번들을 지정해 투사체를 Count 개 준비
	/// </summary>
	public void InitThrowDic(Common_Cached Owner, string BundleName, string JsonName, int Count, bool _isPassThrowCash = false)
	{
		List<ThrowObject> list;
		if (ThrowDic.TryGetValue(Owner, out list))
		{
			// When false, existing projectiles are unregistered and destroyed before refilling.
			// When true, they are kept with their old skin: a pool of 3 with Count 5 keeps those 3
			// and adds 2 with the new spine.
			if (!_isPassThrowCash)
			{
				for (int i = 0; i < list.Count; i++)
					RemoveThrow(list[i]);
				list.Clear();
			}
		}
		else
		{
			list = new List<ThrowObject>();
			ThrowDic.Add(Owner, list);
		}
		// Stored before creation so CreateThrow below applies this spine to the new projectiles.
		ThrowSpineDic[Owner] = new ThrowSpine() { BundleName = BundleName, JsonName = JsonName };

		while (list.Count < Count)
			list.Add(CreateThrow(Owner));
	}

	private ThrowObject CreateThrow(Common_Cached Owner)
	{
		ThrowObject obj = CreateObj<ThrowObject>(ThrowPrefabPath);
		ThrowSpine spine;
		// If no spine was recorded for the owner, the projectile keeps the prefab's default
		// skeleton.
		if (ThrowSpineDic.TryGetValue(Owner, out spine) && obj.skeletonAnimation != null)
			SingleInstance<SpineManager>.Instance.ChangeThrowEffectSpine(obj.skeletonAnimation, spine.BundleName, spine.JsonName);
		// Null when the owner is not a CreatureBasic.
		obj.basicTargetCreature = Owner as CreatureBasic;
		ThrowObjectList.Add(obj);
		if (obj.throwPhysicCol != null)
			ThrowColDic[obj.throwPhysicCol] = obj;
		return obj;
	}

	private void RemoveThrow(ThrowObject obj)
	{
		if (obj == null)
			return;
		ThrowObjectList.Remove(obj);
		if (obj.throwPhysicCol != null)
			ThrowColDic.Remove(obj.throwPhysicCol);
		obj.DestroyObj();
	}

	/// <summary>
	/// 크리쳐가 쓸 수 있는 투사체
	/// </summary>
	public ThrowObject getAbleThrowObj(Common_Cached Owner)
	{
		List<ThrowObject> list;
		// An owner with no prepared pool gets an empty one here, so the first request creates a
		// projectile on demand.
		if (!ThrowDic.TryGetValue(Owner, out list))
		{
			list = new List<ThrowObject>();
			ThrowDic.Add(Owner, list);
		}
		ThrowObject obj = GetAble(list, () => CreateThrow(Owner));
		obj.IsActving = true;
		return obj;
	}
	#endregion

	#region 이펙트
	/// <summary>
	/// 크리쳐의 이펙트를 Count 개 준비 (스파인은 크리쳐의 ThrowEffect)
	/// </summary>
	public void InitEffectDic(Common_Cached Owner, Ability ability, int Count = 1)
	{
		List<EffectObject> list;
		if (!EffectDic.TryGetValue(Owner, out list))
		{
			list = new List<EffectObject>();
			EffectDic.Add(Owner, list);
		}
		// Effects reuse the owner's throw spine path; only the bundle is passed, with a null
		// skeleton name.
		EffectSpineDic[Owner] = SingleInstance<SpineManager>.Instance.getThrowSpinePath(ability);

		while (list.Count < Count)
			list.Add(CreateEffect(Owner));
	}

	private EffectObject CreateEffect(Common_Cached Owner)
	{
		EffectObject obj = CreateObj<EffectObject>(EffectPrefabPath);
		string bundle;
		if (Owner != null && EffectSpineDic.TryGetValue(Owner, out bundle) && obj.effectSkeleton != null)
			SingleInstance<SpineManager>.Instance.ChangeEffectSpine(obj.effectSkeleton, bundle, null);
		obj.basicTargetCreature = Owner as CreatureBasic;
		return obj;
	}

	/// <summary>
	/// 크리쳐가 쓸 수 있는 이펙트 (준비된 풀이 없으면 공용 이펙트)
	/// </summary>
	public EffectObject getAbleEffectObj(Common_Cached Owner)
	{
		List<EffectObject> list;
		// Owners without a pool from InitEffectDic, and a null owner, fall back to the shared
		// effect pool.
		if (Owner == null || !EffectDic.TryGetValue(Owner, out list))
			return getAbleEffectObj();
		EffectObject obj = GetAble(list, () => CreateEffect(Owner));
		obj.IsActving = true;
		return obj;
	}

	/// <summary>
	/// 공용 이펙트
	/// </summary>
	public EffectObject getAbleEffectObj()
	{
		EffectObject obj = GetAble(EffectList, () => CreateEffect(null));
		obj.IsActving = true;
		return obj;
	}

	/// <summary>
	/// Only tops up and never shrinks: Count 10 with 4 existing creates 6 more.
	/// </summary>
	public void readyEffectObject(int Count)
	{
		while (EffectList.Count < Count)
			EffectList.Add(CreateEffect(null));
	}

	public void clearEffectObject()
	{
		DestroyList(EffectList);
	}
	#endregion

	#region 정보 텍스트, 연기, 데미지 라벨
	public void readyInfoTextObject(int Count)
	{
		while (InfoTextList.Count < Count)
			InfoTextList.Add(CreateObj<InfoText>(InfoTextPrefabPath));
	}

	public void clearInfoTextObject()
	{
		DestroyList(InfoTextList);
	}

	public void readySmokeEffectObject(int Count)
	{
		while (SmokeList.Count < Count)
			SmokeList.Add(CreateObj<SmokeObject>(SmokePrefabPath));
	}

	public void clearSmokeEffectObject()
	{
		DestroyList(SmokeList);
	}

	public void readyDamageLabelObject(int Count)
	{
		while (DamageLabelList.Count < Count)
			DamageLabelList.Add(CreateObj<DamageLabelScript>(DamageLabelPrefabPath));
	}

	public void clearDamageLabelObject()
	{
		DestroyList(DamageLabelList);
	}
	#endregion

	/// <summary>
	/// 모든 풀 정리
	/// </summary>
	public override void Destroy()
	{
		// Each owner's projectiles are unregistered and destroyed before the dictionaries and
		// registries are cleared.
		foreach (List<ThrowObject> list in ThrowDic.Values)
			for (int i = 0; i < list.Count; i++)
				RemoveThrow(list[i]);
		ThrowDic.Clear();
		ThrowSpineDic.Clear();
		ThrowColDic.Clear();
		ThrowObjectList.Clear();

		foreach (List<EffectObject> list in EffectDic.Values)
			DestroyList(list);
		EffectDic.Clear();
		EffectSpineDic.Clear();

		clearEffectObject();
		clearInfoTextObject();
		clearSmokeEffectObject();
		clearDamageLabelObject();

		// Clears the singleton, so the next Instance access creates a fresh manager with empty
		// pools.
		base.Destroy();
	}
}
