/// <summary>
/// 신비상점 : 서버가 정해 주는 구매 제한 상품이 RefreshTime 마다 바뀐다
/// </summary>
public class MysticMarket : Shop<Item.ENUM_ITEM_TYPE, Item>
{
	public MysticMarket(int ShopNo, double RefreshTime) : base(ShopNo, RefreshTime)
	{
	}
	public void ClearLimitItem()
	{
		ShopDic.Clear();
	}
}
