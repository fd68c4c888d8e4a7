/// <summary>
/// 시나리오 위치 지정 : 지금 위치에서 만큼(moveBy), 그 위치로(moveTo)
/// </summary>
public enum ScenarioMoveType
{
	moveBy,
	moveTo,
}
