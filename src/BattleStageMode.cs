/// <summary>
/// 전투 모드 (SceneControlMaker 가 모드별 SceneControl 을 붙인다)
/// </summary>
public enum BattleStageMode
{
	ADVENTURE,
	ARENA_BATTLE,
	RUMBLE_BATTLE,
	GIANT_BATTLE,
	GATE_DEFENSE,
	GUILD_GREAT_BATTLE,
	DEMO_CREATURE,
	TEST_MODE,
}
