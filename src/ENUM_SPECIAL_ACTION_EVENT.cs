/// <summary>
/// EyeEffect 의 특수 연출 번호
/// </summary>
public enum ENUM_SPECIAL_ACTION_EVENT
{
	NONE,
	MOREWAVE2 = 1,
	MOREWAVE3,
}
