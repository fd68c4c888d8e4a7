/// <summary>
/// 시나리오 0-19 (튜토리얼) : 캐릭터 연출이 없는 단계. 대사는 그대로 이어진다
/// </summary>
public class ScenarioCharacterEvent_0_19 : ScenarioCharacterEvent
{
	/// <summary>
	/// 연출한 대사가 있으면 true (이 단계는 없다)
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		return false;
	}
}
