/// <summary>
/// 빌드 설정
/// </summary>
public static class declare
{
	/// <summary>
	/// 구글 플레이 업적 사용 (이 빌드는 쓰지 않는다)
	/// </summary>
	public const bool ACHIEVE_USE = false;
}
