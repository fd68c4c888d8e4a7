/// <summary>
/// 툴팁이 대상 옆에 놓이는 방향
/// </summary>
public enum ENUM_POSITION_TYPE
{
	VERTICAL,
}
