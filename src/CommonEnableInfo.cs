/// <summary>
/// 테이블 데이터의 사용 가능 상태 (creature_enable 값)
/// </summary>
public class CommonEnableInfo
{
	public enum ENUM_ENABLE_TYPE
	{
		DISABLE = 0,
		ENABLE = 1,
		COMMING_SOON = 2,
		AVAILABLE = ENABLE,
	}
}
