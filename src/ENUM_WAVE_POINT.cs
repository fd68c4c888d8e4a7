/// <summary>
/// 웨이브 위치
/// </summary>
public enum ENUM_WAVE_POINT
{
	START,
	MIDDLE,
	END,
}
