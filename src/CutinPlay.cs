using UnityEngine;

/// <summary>
/// 스킬 컷인 연출 영역 (SceneControlData 가 참조한다)
/// </summary>
public class CutinPlay : Common_Cached
{
}
