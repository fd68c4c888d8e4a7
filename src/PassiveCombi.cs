/// <summary>
/// 조합 패시브 (INFO_CREATURE_COMBI) : 같은 팀에 PassiveCombiCreatureNo 크리쳐가 있으면 발동
/// </summary>
public class PassiveCombi : PassiveStruct
{
	public PassiveCombi(ENUM_SKILL_TYPE Type, ENUM_PASSIVE_MODE Mode, ENUM_PASSIVE_TRIGGER Trigger, EtcOption Option, float Value, int Count, float CoolDown, int CombiCreatureNo)
		: base(Type, Mode, Trigger, Option, Value, Count, CoolDown)
	{
		PassiveCombiCreatureNo = CombiCreatureNo;
	}
	public int PassiveCombiCreatureNo;
}
