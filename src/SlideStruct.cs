/// <summary>
/// 크리쳐 액션 (INFO_CREATURE_ACTION)
/// </summary>
public class SlideStruct : Skill
{
	public int SlideKind;
	public string SlideInterfaceText;
	public string SlideHeadText;
	public SlideStruct()
	{
		SkillType = ENUM_SKILL_TYPE.ACTION;
	}
}
