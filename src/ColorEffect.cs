using UnityEngine;

/// <summary>
/// 전투 화면 색 연출 오브젝트 (SceneControlData 가 들고 있다)
/// </summary>
public class ColorEffect : Common_Cached
{
}
