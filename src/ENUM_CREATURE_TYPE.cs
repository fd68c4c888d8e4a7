/// <summary>
/// 크리쳐 타입 (INFO_CREATURE.creature_type 값, 0~4 가 도감에 나오는 전투 크리쳐)
/// </summary>
public enum ENUM_CREATURE_TYPE
{
	NONE = -1,
	TANKER = 0,
	MILLE_DEALER = 1,
	RANGE_DEALER = 2,
	SUPPORTER_BUFFER = 3,
	SUPPORTER_DEBUFFER = 4,
	GIANT = 5,
	MINION = 6,
	EXP_BONUS = 7,
	LIMIT_BREAK = 8,
	FRONTER = 9,
}
