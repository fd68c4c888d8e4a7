/// <summary>
/// 이벤트(핫타임, 요일 이벤트) 상태를 받는 UI
/// </summary>
public interface UserEventInterface
{
	/// <summary>
	/// 이벤트가 켜졌는지(true) 꺼졌는지(false)
	/// </summary>
	void CallEvent(bool data);
}
