/// <summary>
/// 전투 버프 / 포션 아이템 (INFO_BUFF)
/// </summary>
public class Buff : Item
{
	public enum ENUM_BUFF_TYPE
	{
		NONE,
		ATT_UP,
		DEF_UP,
		HP_UP,
		SOUL_UP,
		HP_POTION,
		REVIVE_POTION,
	}
	public enum ENUM_BUFF_DETAIL_TYPE
	{
		NONE,
		BUFF,
		POTION,
	}
	public class BuffInfoData
	{
		public ENUM_BUFF_TYPE BuffType;
		public ENUM_BUFF_DETAIL_TYPE BuffDetailType;
		/// <summary>효과 (% 등)</summary>
		public int BuffValue;
		/// <summary>스테이지 가격 단계마다 오르는 가격</summary>
		public int BuffIncreasePrice;
		/// <summary>한 전투에서 쓸 수 있는 횟수</summary>
		public int BuffCount;
	}

	private BuffInfoData BuffInfo;

	public Buff() : base()
	{
	}

	public ENUM_BUFF_TYPE BuffType { get { return BuffInfo.BuffType; } }
	public ENUM_BUFF_DETAIL_TYPE BuffDetailType { get { return BuffInfo.BuffDetailType; } }
	public int BuffValue { get { return BuffInfo.BuffValue; } }
	public int BuffCount { get { return BuffInfo.BuffCount; } }

	/// <summary>스테이지 가격 단계(PriceLevel)에서의 가격</summary>
	public float BuffPriceStageData(int PriceLevel)
	{
		return ItemBuyPrice + BuffInfo.BuffIncreasePrice * PriceLevel;
	}

	protected override void initDB()
	{
		base.initDB();
		BuffInfo = SingleInstance<ClientDataManager>.Instance.getBuffInfoData(ItemParam);
	}
}
