/// <summary>
/// 공격 시 대상에게 주는 힘의 종류
/// </summary>
public enum ATTACK_FORCE_KIND
{
	NONE,
	BASIC,
}
