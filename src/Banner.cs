using SimpleJSON;

/// <summary>
/// 로비 / 상점에 뜨는 배너 공통 : {banner_no, view_type, image, is_daily}
/// </summary>
public abstract class Banner
{
	public enum ENUM_VIEW_TYPE
	{
		LOBBY,
		SHOP,
	}

	protected Banner(JSONNode data)
	{
		BannerNo = data["banner_no"].AsInt;
		string view = data["view_type"].Value;
		ViewType = System.Enum.IsDefined(typeof(ENUM_VIEW_TYPE), view) ? (ENUM_VIEW_TYPE)System.Enum.Parse(typeof(ENUM_VIEW_TYPE), view) : ENUM_VIEW_TYPE.LOBBY;
		ImageFileName = data["image"].Value;
		IsDaily = data["is_daily"].AsBool;
	}

	public int BannerNo { get; private set; }
	public ENUM_VIEW_TYPE ViewType { get; private set; }
	/// <summary>BannerImage 폴더에 받아 둔 이미지 파일</summary>
	public string ImageFileName { get; private set; }
	/// <summary>오늘 그만 보기 버튼을 보인다</summary>
	public bool IsDaily { get; private set; }
	/// <summary>오늘 그만 보기 시간을 저장하는 키</summary>
	public string BannerKey
	{
		get { return CommonNew.StrBuilder2.AppendFormat("Banner{0}", BannerNo).ToString(); }
	}
}
