/// <summary>
/// 카메라 이동 방식
/// </summary>
public enum CameraMoveType
{
	/// <summary>
	/// Values follow declaration order, 0 and 1; reordering changes stored numbers.
	/// </summary>
	moveTo,
	moveBy,
}
