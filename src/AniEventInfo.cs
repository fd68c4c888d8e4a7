/// <summary>
/// 애니메이션 이벤트 정보
/// </summary>
public class AniEventInfo
{
	/// <summary>
	/// 대시 방향 (바라보는 쪽 기준)
	/// </summary>
	public enum DASH_KIND
	{
		FRONT,
		BACK,
	}
}
