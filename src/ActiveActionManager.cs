/// <summary>
/// 전투 자동화 기능 매니저. 전투를 시작할 때 Destroy 로 새로 만든다
/// </summary>
public class ActiveActionManager : SingleInstance<ActiveActionManager>
{
}
