/// <summary>
/// 암시장
/// </summary>
public class BlackMarket : Shop<Item.ENUM_ITEM_TYPE, Item>
{
	/// <summary>
	/// Passes the shop number and refresh time straight to Shop.
	/// </summary>
	public BlackMarket(int ShopNo, double RefreshTime) : base(ShopNo, RefreshTime)
	{
	}
}
