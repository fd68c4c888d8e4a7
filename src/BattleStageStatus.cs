/// <summary>
/// 전투 결과 상태
/// </summary>
public enum BattleStageStatus
{
	/// <summary>
	/// Values follow declaration order, 0 and 1; reordering changes stored numbers.
	/// </summary>
	Success,
	Fail,
}
