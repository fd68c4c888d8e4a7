/// <summary>
/// Describes one guild region choice, either a main region or a main-sub pair, with an increasing
/// DataNo from a static counter that lets list cells recognise the selected entry. RegionText looks
/// up the display string by key: the main number for MAIN, or "main-sub" for SUB.
/// </summary>
public class GuildRegion
{
	private static int DataNoOrder;
	private int _DataNo;
	public int DataNo{ get{ return _DataNo; } }
    private Popup_GuildRegion.ENUM_REGION_TYPE _type;
    public Popup_GuildRegion.ENUM_REGION_TYPE RegionType{ get{ return _type; } }

	private int _RegionMain;
	public int RegionMain{ get{ return _RegionMain; } }
	private int _RegionSub;
	public int RegionSub{ get{ return _RegionSub; } }
	private string _RegionText;
	public string RegionText { 
		get 
		{
			string text = string.Empty;
			switch (_type)
			{
			  case Popup_GuildRegion.ENUM_REGION_TYPE.MAIN:
				  text = SingleInstance<StringManager>.Instance.getGuildRegionString(RegionMain.ToString());
				  break;
			  case Popup_GuildRegion.ENUM_REGION_TYPE.SUB:
				  // For example, main 2 with sub 3 looks up key 2-3.
				  text = SingleInstance<StringManager>.Instance.getGuildRegionString(CommonNew.StrBuilder2.AppendFormat("{0}-{1}", RegionMain, RegionSub).ToString());
				  break;
			}
			return text;
		} 
	}

	//--Con
	protected GuildRegion()
	{
	}

	public GuildRegion(Popup_GuildRegion.ENUM_REGION_TYPE type, int Main, int Sub = 1) : this()
	{
		_DataNo = ++DataNoOrder;
        _type = type;
        _RegionMain = Main;
		_RegionSub = Sub;
	}
}
