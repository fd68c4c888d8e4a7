/// <summary>
/// 시나리오 연출 이동 곡선
/// </summary>
public enum ScenarioEaseType
{
	easeIn,
	easeInOut,
	easeOut,
	linear,
}
