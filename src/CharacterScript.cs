using UnityEngine;

/// <summary>
/// 아군 크리처 표시 컴포넌트 (CreateCharacterManager 가 아군/아군 소환수에 붙인다)
/// </summary>
public class CharacterScript : MonoBehaviour
{
}
