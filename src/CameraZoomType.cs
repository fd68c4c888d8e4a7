/// <summary>
/// 카메라 줌 방식
/// </summary>
public enum CameraZoomType
{
	/// <summary>
	/// Values follow declaration order, 0 and 1; reordering changes stored numbers.
	/// </summary>
	zoomTo,
	zoomBy,
}
