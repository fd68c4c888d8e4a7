/*
 * Reads the link type and URL on top of the common banner fields.
 */
using SimpleJSON;

/// <summary>
/// 이미지 배너 : 누르면 링크로 간다 {link_type, link_url}
/// </summary>
public class BannerImage : Banner
{
	public enum ENUM_LINK_TYPE
	{
		NONE,
		URL,
		WEBVIEW,
		CAFE,
	}

	public BannerImage(JSONNode data) : base(data)
	{
		string link = data["link_type"].Value;
		// A link_type that does not exactly match an enum name falls back to NONE.
		LinkType = System.Enum.IsDefined(typeof(ENUM_LINK_TYPE), link) ? (ENUM_LINK_TYPE)System.Enum.Parse(typeof(ENUM_LINK_TYPE), link) : ENUM_LINK_TYPE.NONE;
		LinkUrl = data["link_url"].Value;
	}

	public ENUM_LINK_TYPE LinkType { get; private set; }
	public string LinkUrl { get; private set; }
}
