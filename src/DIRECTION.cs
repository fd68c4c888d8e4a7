/// <summary>
/// 방향
/// </summary>
public enum DIRECTION
{
	NONE,
	LEFT,
	RIGHT,
}
