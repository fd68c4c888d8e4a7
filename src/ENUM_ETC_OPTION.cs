/// <summary>
/// 부가 효과(버프/디버프) 종류
/// </summary>
public enum ENUM_ETC_OPTION
{
	NONE,
	DEBUFF_STUN,
	DEBUFF_FREEZ,
}
