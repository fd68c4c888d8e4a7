/// <summary>
/// 타겟 검색 결과 : 대상 크리처와 거리
/// </summary>
public class DistanceCreature
{
	public CreatureBasic targetCreature;
	public int distance;
}
