/// <summary>
/// 상점에서 사고 팔 수 있는 상품 (Item 이 구현)
/// </summary>
public interface ProductInterface
{
	string ProductName { get; }
	float ProductBuyPrice { get; }
	string ProductBuyPriceString { get; }
	Item.ENUM_ITEM_BUY_TYPE ProductBuyType { get; }
	bool ProductIsBuyFree { get; }
	string ProductTypeString { get; }
	int ProductTag(ENUM_PRODUCT_ACTION_TYPE Type);
	string ProductSellMessage { get; }
	int ProductSellPrice { get; }
	int ProductPayKey { get; }
	int ShopNo { get; set; }
	int ProductNowAmount { get; }
	bool ProductIsLimit { get; }
	int ProductLimitAmount { get; }
}
