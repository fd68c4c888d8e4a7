/// <summary>
/// 상점에 진열된 상품 : 아이템과 구매 제한 수량(구매한 수 / 최대 수)
/// </summary>
public class ShopItem<T> : ShopItemInterface where T : Item
{
	/// <summary>
	/// NowAmount is the number already bought and LimitAmount the most that can be bought.
	/// </summary>
	public ShopItem(T item, int NowAmount, int LimitAmount)
	{
		TargetItem = item;
		ProductNowAmount = NowAmount;
		ProductLimitAmount = LimitAmount;
	}
	public T TargetItem { get; private set; }
	/// <summary>
	/// Hands out the same item typed as the base Item, for use through ShopItemInterface.
	/// </summary>
	public Item UserItem
	{
		get { return TargetItem; }
	}
	public string ProductName
	{
		get { return TargetItem.ProductName; }
	}
	public float ProductBuyPrice
	{
		get { return TargetItem.ProductBuyPrice; }
	}
	public Item.ENUM_ITEM_BUY_TYPE ProductBuyType
	{
		get { return TargetItem.ProductBuyType; }
	}
	public int ProductNowAmount { get; set; }
	public int ProductLimitAmount { get; set; }
	/// <summary>
	/// A limit of 0 or below means unlimited. Example: limit 5 with 2 bought is limited, with 3
	/// left.
	/// </summary>
	public bool ProductIsLimit
	{
		get { return ProductLimitAmount > 0; }
	}
}
