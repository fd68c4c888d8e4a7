/// <summary>
/// 몬스터 종류 (스테이지 웨이브 데이터의 값)
/// </summary>
public enum ENUM_MONSTER_TYPE
{
	NORMAL,
	BOSS,
	RARE,
	DEMO_MONSTER,
	ARENA_BATTLE,
	RUMBLE_BATTLE,
	GUILD_NANTOO_BATTLE,
}
