using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 번들 리소스 관리. 번들 BundleName 의 에셋 AssetName 은 리소스 경로 "BundleName/AssetName" 에서 읽고 캐시한다.
/// IsPermanent 로 읽은 에셋은 씬이 바뀌어도(UnloadAll) 남는다. IsInit 전(리소스 확인 전)에는 아무것도 읽지 않는다.
/// </summary>
public class AssetBundleManager : MonoSingleInstance<AssetBundleManager>
{
	private class CacheData
	{
		public string BundleName;
		public Object Asset;
		public bool IsPermanent;
	}

	private Dictionary<string, CacheData> AssetCache = new Dictionary<string, CacheData>();
	private Dictionary<string, bool> OpenBundleDic = new Dictionary<string, bool>();  // 번들, 영구 여부
	private int AsyncCount;

	/// <summary>
	/// 리소스 확인이 끝나 번들을 쓸 수 있는지
	/// </summary>
	public bool IsInit
	{
		get;
		set;
	}

	/// <summary>
	/// 미리 읽기 중인지
	/// </summary>
	public bool IsAsyncing
	{
		get { return AsyncCount > 0; }
	}

	public T getBundleObject<T>(string BundleName, string AssetName = null, bool IsPermanent = false, bool IsCache = true) where T : Object
	{
		if (!IsInit || string.IsNullOrEmpty(BundleName))
			return null;
		if (string.IsNullOrEmpty(AssetName))
			AssetName = BundleName;

		string path = BundleName + "/" + AssetName;
		string key = path + "|" + typeof(T).Name;

		CacheData cache;
		if (AssetCache.TryGetValue(key, out cache) && cache.Asset != null)
		{
			cache.IsPermanent |= IsPermanent;
			return cache.Asset as T;
		}

		T asset = Resources.Load(path, typeof(T)) as T;
		bool permanent;
		OpenBundleDic.TryGetValue(BundleName, out permanent);
		OpenBundleDic[BundleName] = permanent || IsPermanent;

		if (asset != null && IsCache)
			AssetCache[key] = new CacheData() { BundleName = BundleName, Asset = asset, IsPermanent = IsPermanent };
		return asset;
	}

	/// <summary>
	/// 프리팹에 붙어 있는 컴포넌트 에셋 (UIAtlas, UIFont)
	/// </summary>
	public T getBundleObjectForGameObject<T>(string BundleName, string AssetName = null, bool IsPermanent = false, bool IsCache = true) where T : Component
	{
		return getBundleObject<T>(BundleName, AssetName, IsPermanent, IsCache);
	}

	/// <summary>
	/// 번들을 미리 읽어 둔다 (다음 프레임)
	/// </summary>
	public void LoadAsyncBundleObject<T>(string BundleName, bool IsPermanent = false) where T : Object
	{
		AsyncCount++;
		StartCoroutine(LoadAsyncRoutine<T>(BundleName, IsPermanent));
	}

	private IEnumerator LoadAsyncRoutine<T>(string BundleName, bool IsPermanent) where T : Object
	{
		yield return null;
		getBundleObject<T>(BundleName, null, IsPermanent, true);
		AsyncCount--;
	}

	/// <summary>
	/// 번들 하나의 에셋을 놓는다
	/// </summary>
	public void AssetUnload(string BundleName)
	{
		List<string> keys = new List<string>(AssetCache.Keys);
		for (int i = 0; i < keys.Count; i++)
		{
			if (AssetCache[keys[i]].BundleName == BundleName)
				AssetCache.Remove(keys[i]);
		}
		OpenBundleDic.Remove(BundleName);
	}

	/// <summary>
	/// 영구가 아닌 에셋을 모두 놓는다
	/// </summary>
	public void AssetUnloadAll()
	{
		List<string> keys = new List<string>(AssetCache.Keys);
		for (int i = 0; i < keys.Count; i++)
		{
			if (!AssetCache[keys[i]].IsPermanent)
				AssetCache.Remove(keys[i]);
		}
	}

	/// <summary>
	/// 영구가 아닌 번들을 모두 닫는다 (읽은 에셋은 남는다)
	/// </summary>
	public void BundleUnloadAll()
	{
		List<string> bundles = new List<string>(OpenBundleDic.Keys);
		for (int i = 0; i < bundles.Count; i++)
		{
			if (!OpenBundleDic[bundles[i]])
				OpenBundleDic.Remove(bundles[i]);
		}
	}
}
