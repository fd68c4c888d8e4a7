/// <summary>
/// 시나리오 캐릭터가 보는 방향
/// </summary>
public enum ScenarioFace
{
	left,
	right,
}
