using UnityEngine;

/// <summary>
/// 데미지 숫자 표시 (PrefabManager 가 미리 만들어 두는 풀)
/// </summary>
public class DamageLabelScript : PrefabBasic
{
	public override void DestroyObj()
	{
		Destroy(cachedGameObject);
	}
}
