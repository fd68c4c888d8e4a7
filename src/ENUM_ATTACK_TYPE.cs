/// <summary>
/// 크리처의 기본 공격 형태 (근접, 원거리)
/// </summary>
public enum ENUM_ATTACK_TYPE
{
	MILLE,
	RANGE,
}
