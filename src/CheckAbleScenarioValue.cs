/// <summary>
/// 시나리오를 실행할 수 있는지와 실행 뒤 부를 콜백
/// </summary>
public class CheckAbleScenarioValue
{
	public bool isAble;
	public System.Action callBack;
}
