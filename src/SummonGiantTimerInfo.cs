/// <summary>
/// 대마수 소환 게이지와 소환 유지 시간
/// 게이트 디펜스에서는 PlayGameManager.saveGiantTimerInfo 에 저장했다가 다음 전투에 되돌린다
/// </summary>
public struct SummonGiantTimerInfo
{
	public float giantSummonSoulCount;
	public float giantSummonSoulTotal;
	public float giantSummonSoulAmount;
	public float giantDurationTime;
	public float giantDurationTotal;
	public float giantDurationAmount;
	public float giantStartSkillCool;
	public bool isGiantActionFinishListener;
	public bool isSaveData;
}
