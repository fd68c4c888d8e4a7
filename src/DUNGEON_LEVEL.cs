/// <summary>
/// 지역 난이도 (DUNGEON_DATA.LEVEL 값)
/// </summary>
public enum DUNGEON_LEVEL
{
	NORMAL = 0,
	HARD = 1,
	VERYHARD = 2,
}
