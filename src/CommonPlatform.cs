/// <summary>
/// 기기 플랫폼(안드로이드, iOS) 공통 기능
/// </summary>
public interface CommonPlatform
{
	string UserKey { get; }
	void Login(System.Action callback);
	void Purchase(string Id, System.Action<bool> callback);
}
