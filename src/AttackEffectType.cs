/// <summary>
/// 공격 효과 종류 (근접, 원거리, 파동)
/// </summary>
public enum AttackEffectType
{
	MILLE,
	RANGE,
	WAVE,
}
