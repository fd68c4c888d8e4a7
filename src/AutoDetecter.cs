using UnityEngine;

/// <summary>
/// 크리처 스켈레톤에 붙는 탐지 컴포넌트 : 어느 편 크리처인지
/// </summary>
public class AutoDetecter : MonoBehaviour
{
	public BattleInfos.EnumCharacterKind kind;
}
