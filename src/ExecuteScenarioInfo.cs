/// <summary>
/// 실행 중(또는 마지막으로 실행한) 시나리오 단계
/// </summary>
public struct ExecuteScenarioInfo
{
	public bool isRunning;
	public int scenarioNo;
	public int scenarioStepNo;
	public ScenarioStepInfo stepInfo;
}
