/// <summary>
/// 지역 진행도 (DUNGEON_DATA.PLAY 값) : 첫 스테이지를 깨면 2 번 스테이지로 넘어간다
/// </summary>
public enum DUNGEON_PLAY
{
	CLEAR = 2,
}
