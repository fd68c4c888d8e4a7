/// <summary>
/// 크리쳐 스킬 (INFO_CREATURE_SKILL)
/// </summary>
public class SkillStruct : Skill
{
	public string SkillHeadText;
	public SkillStruct()
	{
		SkillType = ENUM_SKILL_TYPE.SKILL;
	}
}
