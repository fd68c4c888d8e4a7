/// <summary>
/// Common_Action 의 동작 종류
/// </summary>
public enum ActionKind
{
	move,
	scale,
}
