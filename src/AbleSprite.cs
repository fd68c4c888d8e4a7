/// <summary>
/// 시나리오 캐릭터 이벤트가 쓰는 스프라이트 연출 오브젝트 (ScenarioCharacterEvent.GetAbleSprite)
/// </summary>
public class AbleSprite : ScenarioEffectObj
{
}
