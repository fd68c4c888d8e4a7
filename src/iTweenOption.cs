/// <summary>
/// iTween.Hash 키 이름
/// </summary>
public static class iTweenOption
{
	/// <summary>
	/// Each constant's value equals its name and is used as a key when building an iTween.Hash
	/// argument list.
	/// </summary>
	public const string looptype = "looptype";
	public const string islocal = "islocal";
	public const string easetype = "easetype";
	public const string time = "time";
	public const string delay = "delay";
	public const string position = "position";
	public const string oncomplete = "oncomplete";
	public const string oncompletetarget = "oncompletetarget";
	public const string oncompleteparams = "oncompleteparams";
}
