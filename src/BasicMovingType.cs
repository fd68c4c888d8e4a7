/// <summary>
/// 전투 중 캐릭터 이동 상태
/// </summary>
public enum BasicMovingType
{
	NONE,
	MOVING,
	NEXT_BATTLE,
	WIN_BATTLE,
}
