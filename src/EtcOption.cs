/// <summary>
/// 버프/디버프 같은 부가 효과 하나
/// 데이터 형식 : etc = [종류, 값, 지속시간, 확률, 값 기준("a1".."b3"), ...]
/// </summary>
public class EtcOption
{
	/// <summary>
	/// 부가 효과 종류 (데이터의 번호, ENUM_ETC_OPTION 과 같은 번호)
	/// </summary>
	public enum ENUM_ETC_TYPE
	{
		NONE = 0,
		DEBUFF_STUN = 1,
		DEBUFF_FREEZ = 2,
		DEBUFF_PROVOKE = 3,		// 도발 : 걸린 크리처는 시전자만 노린다
		FORCE_REMOVE = 99,
	}

	/// <summary>
	/// 값의 기준 : 시전자(EXECUTE) 또는 대상(TARGET)의 공격력/방어력/체력에 대한 비율, DEFAULT 는 값 그대로
	/// </summary>
	public enum ENUM_ETC_VALUE_TYPE
	{
		DEFAULT,
		BASE_EXECUTE_ATT,
		BASE_EXECUTE_DEF,
		BASE_EXECUTE_HP,
		BASE_TARGET_ATT,
		BASE_TARGET_DEF,
		BASE_TARGET_HP,
	}

	public ENUM_ETC_TYPE etcType;
	public float etcValue;
	public float etcDuration;
	public float etcRate;
	public ENUM_ETC_VALUE_TYPE valueType;
	public bool isPassive;
	/// <summary>
	/// 같은 태그의 효과는 겹치지 않고 새것으로 바뀐다 (0 이면 태그 없음)
	/// </summary>
	public int OptionDuplicateTag;
	/// <summary>
	/// 남은 지속시간 (적용 중에 줄어든다)
	/// </summary>
	public float remainTime;

	public EtcOption(ENUM_ETC_TYPE type, float value, float duration, float rate, ENUM_ETC_VALUE_TYPE valueType, bool isPassive)
	{
		this.etcType = type;
		this.etcValue = value;
		this.etcDuration = duration;
		this.etcRate = rate;
		this.valueType = valueType;
		this.isPassive = isPassive;
		this.remainTime = duration;
	}

	public EtcOption(int type, float value, float duration, float rate, ENUM_ETC_VALUE_TYPE valueType, bool isPassive)
		: this((ENUM_ETC_TYPE)type, value, duration, rate, valueType, isPassive)
	{
	}

	public EtcOption Clone()
	{
		EtcOption option = (EtcOption)MemberwiseClone();
		option.remainTime = etcDuration;
		return option;
	}

	/// <summary>
	/// 값 기준에 따라 실제 적용값을 계산한다
	/// </summary>
	public float GetResultValue(CreatureBasic executer, CreatureBasic target)
	{
		CreatureBasic baseCreature = null;
		switch (valueType)
		{
			case ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_ATT:
			case ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_DEF:
			case ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_HP:
				baseCreature = executer;
				break;
			case ENUM_ETC_VALUE_TYPE.BASE_TARGET_ATT:
			case ENUM_ETC_VALUE_TYPE.BASE_TARGET_DEF:
			case ENUM_ETC_VALUE_TYPE.BASE_TARGET_HP:
				baseCreature = target;
				break;
			default:
				return etcValue;
		}
		if (baseCreature == null)
			return etcValue;

		switch (valueType)
		{
			case ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_ATT:
			case ENUM_ETC_VALUE_TYPE.BASE_TARGET_ATT:
				return baseCreature.battleOrigin.att * etcValue * 0.01f;
			case ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_DEF:
			case ENUM_ETC_VALUE_TYPE.BASE_TARGET_DEF:
				return baseCreature.battleOrigin.def * etcValue * 0.01f;
			default:
				return baseCreature.battleOrigin.hpTotal * etcValue * 0.01f;
		}
	}
}
