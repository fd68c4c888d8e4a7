/// <summary>
/// Common_Action 의 이동 방식 (절대값, 상대값)
/// </summary>
public enum ActionType
{
	actionTo,
	actionBy,
}
