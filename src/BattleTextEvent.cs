/// <summary>
/// 전투 중 화면 문구 이벤트
/// </summary>
public enum BattleTextEvent
{
	BATTLE_START,
	BATTLE_NEXT_IN,
	BATTLE_NEXT_OUT,
	BATTLE_BOSS,
}
