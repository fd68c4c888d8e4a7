/// <summary>
/// 튜토리얼 상수
/// </summary>
public static class Tutorial
{
	/// <summary>
	/// IsRunningTutorial 에 넘기면 "어떤 튜토리얼이든 진행 중" (이때는 배너, 이벤트 등을 띄우지 않는다)
	/// </summary>
	public const int kNoTutorialShow = 0;
}
