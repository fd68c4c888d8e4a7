/// <summary>
/// 크리처 팀 종류 (서버의 creature_team_type 값)
/// TEAM1 ~ TEAM3 은 모험 팀 PVE_1 ~ PVE_3 의 다른 이름
/// </summary>
public enum ENUM_TEAM_TYPE
{
	PVE_1 = 0,
	PVE_2 = 1,
	PVE_3 = 2,
	ARENA_BATTLE,
	ARENA_DRAFT,
	ARENA_SEVEN_KNIGHT,
	BEYOND,
	GUILD_MASCOT,
	GUILD_NANTOO_BATTLE,
	GUILD_NANTOO_DEFENDER,
	RUMBLE_BATTLE,
	RUMBLE_BATTLE_DEFENDER,
	NONE = -1,
	TEAM1 = PVE_1,
	TEAM3 = PVE_3,
}
