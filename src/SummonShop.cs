/// <summary>
/// 소환 상점
/// </summary>
public class SummonShop : Shop<Item_Pull.ENUM_SUMMON_TYPE, Item_Pull>
{
	public SummonShop(int ShopNo, double RefreshTime) : base(ShopNo, RefreshTime)
	{
	}
}
