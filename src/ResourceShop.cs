/// <summary>
/// 재화 상점
/// </summary>
public class ResourceShop : Shop<Item.ENUM_ITEM_TYPE, Item_ShopResource>
{
	public ResourceShop(int ShopNo, double RefreshTime) : base(ShopNo, RefreshTime)
	{
	}
}
