/// <summary>
/// 테스트 모드 전투의 아군/적 크리쳐 번호 (비어 있으면 PlayGameManager 의 기본 번호)
/// </summary>
public class BattleTester : MonoSingleInstance<BattleTester>
{
	public int[] Player_CharacterNumArrays;
	public int[] Enemy_CharacterNumArrays;
}
