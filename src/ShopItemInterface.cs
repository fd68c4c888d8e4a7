/// <summary>
/// 상점 셀에 표시되는 상품 (ShopItem&lt;T&gt; 가 구현)
/// </summary>
public interface ShopItemInterface
{
	Item UserItem { get; }
	string ProductName { get; }
	float ProductBuyPrice { get; }
	Item.ENUM_ITEM_BUY_TYPE ProductBuyType { get; }
	bool ProductIsLimit { get; }
	int ProductNowAmount { get; }
	int ProductLimitAmount { get; }
}
