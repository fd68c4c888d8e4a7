/*
 * Holds a creature's combat stats as plain fields. There are base values such as HP, attack and
 * rates, then per-action values for touch, four actions and one skill (duration, damage, cooldown,
 * hit count), wave flags for actions 1 to 4, and per-class bonus damage. Being a struct, it is
 * copied on assignment, so editing a copy leaves the original unchanged, while statusInfoJson
 * still refers to the same JSON node in both copies.
 */
using SimpleJSON;

/// <summary>
/// 크리쳐 능력치 : 기본 능력치(INFO_CREATURE_STATUS, creature_info_json)와 전투 중 값
/// </summary>
public struct AbilityStruct
{
	/// <summary>클래스(탱커/딜러/서포터)별 추가 데미지 비율</summary>
	public struct AddDamageToClass
	{
		/// <summary>
		/// Each field is a ratio for targets of that class, and each stays 0 unless it is set.
		/// </summary>
		public float addDamageToTalker;
		public float addDamageToDealer;
		public float addDamageToSupport;
	}

	public BattleInfos.EnumCharacterKind nKind;
	public int nHp;
	public int nAtt;
	public int nDef;
	/// <summary>시작 체력 (0 이하 : 가득 찬 채로 시작)</summary>
	public int nStartHp;
	public float fCriRate;
	public float fBlockRate;
	public float fResistRate;
	public float fPvpDef;
	public float fMaxSpeed;
	public float nMoveForce;
	public int nAttMaxCount;
	public float nBasicRange;
	public float fFlyHeight;

	public JSONNode statusInfoJson;

	public float actionDurationToTouch;
	public float actionDurationToAction1;
	public float actionDurationToAction2;
	public float actionDurationToAction3;
	public float actionDurationToAction4;
	public float actionDurationToSkill1;

	public float damageToTouch;
	public float damageToAction1;
	public float damageToAction2;
	public float damageToAction3;
	public float damageToAction4;
	public float damageToSkill1;

	public float coolDownToTouch;
	public float coolDownToAction1;
	public float coolDownToAction2;
	public float coolDownToAction3;
	public float coolDownToAction4;
	public float coolDownToSkill1;

	public int multiAttackToTouch;
	public int multiAttackToAction1;
	public int multiAttackToAction2;
	public int multiAttackToAction3;
	public int multiAttackToAction4;
	public int multiAttackToSkill;

	public int soulToSkill1;

	public bool isWaveAction1;
	public bool isWaveAction2;
	public bool isWaveAction3;
	public bool isWaveAction4;

	public AddDamageToClass addDamageToClassAttack;
	public AddDamageToClass addDamageToClassAction1;
	public AddDamageToClass addDamageToClassAction2;
	public AddDamageToClass addDamageToClassAction3;
	public AddDamageToClass addDamageToClassAction4;
	public AddDamageToClass addDamageToClassSkill;
}
