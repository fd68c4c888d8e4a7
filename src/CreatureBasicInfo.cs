using UnityEngine;

/// <summary>
/// 크리처의 기본 이동 상태 (SceneControl.setBasicMovingFinish 가 받는다)
/// </summary>
public class CreatureBasicInfo : Common_Cached
{
	public BasicMovingType basicMovingType = BasicMovingType.NONE;
}
