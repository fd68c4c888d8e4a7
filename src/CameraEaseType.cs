/// <summary>
/// 카메라 이동 보간 형태
/// </summary>
public enum CameraEaseType
{
	/// <summary>
	/// Values follow declaration order from 0; reordering changes stored numbers.
	/// </summary>
	lineer,
	easeIn,
	easeOut,
	easeInOut,
}
