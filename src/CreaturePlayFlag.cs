/// <summary>
/// 크리처 상태 플래그 (비트 조합)
/// </summary>
public static class CreaturePlayFlag
{
	public const int Flag_None = 0;
	public const int Flag_IsDead = 1 << 0;
	public const int Flag_IsStun = 1 << 1;
	public const int Flag_IsFreez = 1 << 2;
	public const int Flag_IsPreventControl = 1 << 3;

	/// <summary>
	/// 하나라도 있으면 대기 동작을 할 수 없는 플래그의 합
	/// </summary>
	public const int Flag_Sum_FlagIsAbleIdleAction = Flag_IsDead | Flag_IsStun | Flag_IsFreez | Flag_IsPreventControl;
}
