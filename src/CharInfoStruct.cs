/// <summary>
/// 크리쳐 테이블 정보 (INFO_CREATURE)
/// </summary>
public class CharInfoStruct : CommonEnableInfo
{
	/// <summary>
	/// Combination passives find their partners by matching this number against
	/// PassiveCombiCreatureNo.
	/// </summary>
	public int CharNo;
	public ENUM_CREATURE_TYPE CharType;
	public string CharName;
	public string CharTitle;
	public string CharFullName;
	public int CharBookNo;
	public string CharVoiceActor;
	public string CharThumAtlas;
	public string CharStageThumAtlas;
	public int CharRarity;
	public string CharComment;
	public string CharStory;
	public Ability.ENUM_CREATURE_ATTRIBUTE CharAttribute;
	/// <summary>이 지역을 깨기 전에는 팔거나 재료로 쓸 수 없다</summary>
	public int StageNoPrevent;
	public ENUM_ENABLE_TYPE EnableType;
	public int EnableDup;
}
