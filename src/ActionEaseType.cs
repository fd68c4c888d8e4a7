/// <summary>
/// Common_Action 의 보간 형태
/// </summary>
public enum ActionEaseType
{
	linear,
	easeIn,
	easeOut,
	easeInOut,
}
