/// <summary>
/// 전투 속도
/// </summary>
public enum BattleSpeedKind
{
	/// <summary>
	/// Values follow declaration order, 0 and 1; reordering changes stored numbers.
	/// </summary>
	X1,
	X2,
}
