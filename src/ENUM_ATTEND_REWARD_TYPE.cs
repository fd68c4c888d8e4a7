/// <summary>
/// 출석 보상 상태 : 받음 / 받을 수 있음 / 아직
/// </summary>
public enum ENUM_ATTEND_REWARD_TYPE
{
	NOT,
	GET,
	ALREADY,
}
