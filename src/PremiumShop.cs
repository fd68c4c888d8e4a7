/// <summary>
/// 프리미엄 상점
/// </summary>
public class PremiumShop : Shop<Item.ENUM_ITEM_TYPE, Item>
{
	public PremiumShop(int ShopNo, double RefreshTime) : base(ShopNo, RefreshTime)
	{
	}
}
