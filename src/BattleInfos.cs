namespace BattleInfos
{
	/// <summary>
	/// 크리처의 행동
	/// </summary>
	public enum EnumAction
	{
		NoneAction,
		toTouch,
		Action1,
		Action2,
		Action3,
		Action4,
		ToSkill_1,
		ToSkill_2,
		ToSkillTarget,
		ToDash_Front,
		ToDash_Back,
	}

	/// <summary>
	/// 행동 준비 단계
	/// </summary>
	public enum EnumActionStatus
	{
		toReady1,
		toReady2,
		toReady3,
		toReady4,
		toReady5,
	}

	/// <summary>
	/// 크리처 종류 (아군 캐릭터, 몬스터, 아군/적군 소환수)
	/// </summary>
	public enum EnumCharacterKind
	{
		kindCharacter,
		kindMonster,
		kindSummonAliance,
		kindSummonEnemy,
	}
}
