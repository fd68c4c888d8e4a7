/// <summary>
/// 장비 착용 구분용 크리쳐 분류
/// </summary>
public enum ENUM_CREATURE_SIMPLE_TYPE
{
	NONE,
	TANKER,
	DEALER,
	SUPPORTER,
}
