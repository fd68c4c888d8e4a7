/// <summary>
/// Passive skill subtype that declares kind, mode and trigger enums but stores only the kind.
/// EnableRarity uses the client data's passive rarity for PASSIVE skills and otherwise falls back
/// to the base skill value.
/// </summary>
public class Passive : Skill
{
	public Passive()
	{
	}

	public enum ENUM_PASSIVE_KIND : int
	{
		ETC,
		ABILITY
	}
	protected ENUM_PASSIVE_KIND _PassiveKind;
	public ENUM_PASSIVE_KIND PassiveKind
	{
		get
		{
			return _PassiveKind;
		}
	}

	public enum ENUM_PASSIVE_MODE : int
	{
		BASIC,
		PVP,
		RAID
	}

	public enum ENUM_PASSIVE_TRIGGER : int
	{
		NONE,
		ACTION_START,
		SKILL_START,
		WAVE,
		HP,
		BATTLE_START,
	}

	public override int EnableRarity
	{
		get
		{
			switch(SkillType)
			{
			case ENUM_SKILL_TYPE.PASSIVE:
				return SingleInstance<ClientDataManager>.Instance.EnablePassiveRarity;
			}

			return base.EnableRarity;
		}
	}
}
