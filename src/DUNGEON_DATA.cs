/// <summary>
/// User.StageData[지역] 의 값 순서 : [진행 중인 스테이지 번호, 난이도]
/// </summary>
public enum DUNGEON_DATA
{
	PLAY = 0,
	LEVEL = 1,
}
