/// <summary>
/// 드래곤 영역 좌우
/// </summary>
public enum EnumSwitchDragon
{
	/// <summary>
	/// Members use implicit values, so reordering changes their integers.
	/// </summary>
	LeftDragon,
	RightDragon,
}
