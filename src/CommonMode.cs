/// <summary>
/// Abstract base for game modes: it holds a title, detail text, comment and background image name
/// that subclasses set in their constructors, and each subclass must supply ModeAtlas.
/// </summary>
public abstract class CommonMode
{
	protected CommonMode()
	{
	}

	protected string _ModeTitle;
	public string ModeTitle
	{
		get
		{
			return _ModeTitle;
		}
	}

	protected string _ModeDetail;
	public string ModeDetail
	{
		get
		{
			return _ModeDetail;
		}
	}

	protected string _ModeComment;
	public string ModeComment
	{
		get
		{
			return _ModeComment;
		}
	}

	public abstract string ModeAtlas
	{
		get;
	}

	protected static string _ModeAtlas;
	protected string _ModeBgImageName;
	public virtual string ModeBgImageName
	{
		get
		{
			return _ModeBgImageName;
		}
	}
}
