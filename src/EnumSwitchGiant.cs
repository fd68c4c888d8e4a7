/// <summary>
/// 거신 인터페이스 표시 상태
/// </summary>
public enum EnumSwitchGiant
{
	/// <summary>
	/// Members use implicit values, so reordering changes their integers.
	/// </summary>
	ButtonView,
	HpView,
	SoulView,
	TimerView,
}
