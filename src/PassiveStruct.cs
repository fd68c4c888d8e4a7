/// <summary>
/// 크리쳐 패시브 (INFO_CREATURE_PASSIVE) : 발동 조건과 효과
/// </summary>
public class PassiveStruct : Passive
{
	/// <summary>
	/// Every argument is stored as given; Value, Count and CoolDown are not range-checked.
	/// </summary>
	public PassiveStruct(ENUM_SKILL_TYPE Type, ENUM_PASSIVE_MODE Mode, ENUM_PASSIVE_TRIGGER Trigger, EtcOption Option, float Value, int Count, float CoolDown)
	{
		SkillType = Type;
		PassiveMode = Mode;
		PassiveTrigger = Trigger;
		PassiveOption = Option;
		PassiveValue = Value;
		PassiveCount = Count;
		PassiveCoolDown = CoolDown;
		// Any non-null EtcOption makes the kind ETC and null makes it ABILITY, and PassiveCombi
		// passes through this too.
		_PassiveKind = Option != null ? ENUM_PASSIVE_KIND.ETC : ENUM_PASSIVE_KIND.ABILITY;
	}
	public ENUM_PASSIVE_MODE PassiveMode;
	public ENUM_PASSIVE_TRIGGER PassiveTrigger;
	public EtcOption PassiveOption;
	public float PassiveValue;
	public int PassiveCount;
	public float PassiveCoolDown;
}
