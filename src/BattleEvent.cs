/// <summary>
/// 전투 중 이벤트 정보 (SceneControl.battleEvent)
/// </summary>
public class BattleEvent
{
}
