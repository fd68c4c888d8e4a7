using UnityEngine;

/// <summary>
/// 가격 표시 (재화 아이콘 + 숫자, 또는 "무료" 같은 글). _type, _price 에 마지막 가격이 남는다
/// </summary>
public class CommonPrice : Common_Init
{
	public UISprite IconSprite;
	public UILabel PriceLabel;

	public Item.ENUM_ITEM_BUY_TYPE _type = Item.ENUM_ITEM_BUY_TYPE.GOLD;
	public float _price;

	private UIWidget _Widget;

	/// <summary>
	/// 가격 영역 크기를 잡는 위젯
	/// </summary>
	public UIWidget Widget
	{
		get
		{
			if (_Widget == null)
				_Widget = NGUITools.AddMissingComponent<UIWidget>(cachedGameObject);
			return _Widget;
		}
	}

	public static string getIconName(Item.ENUM_ITEM_BUY_TYPE Type)
	{
		switch (Type)
		{
			case Item.ENUM_ITEM_BUY_TYPE.GOLD: return "gold_icon";
			case Item.ENUM_ITEM_BUY_TYPE.CASH: return "jewel_icon";
			case Item.ENUM_ITEM_BUY_TYPE.MEDAL: return "medal_icon";
			case Item.ENUM_ITEM_BUY_TYPE.STAMINA: return "stamina_icon";
			case Item.ENUM_ITEM_BUY_TYPE.GARNET: return "garnet_icon";
			case Item.ENUM_ITEM_BUY_TYPE.BEYOND: return "beyond_icon";
			case Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE: return "giant_piece_icon";
			case Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN: return "guild_coin_icon";
			default: return null;
		}
	}

	public void setPrice(float Price, Item.ENUM_ITEM_BUY_TYPE Type)
	{
		_type = Type;
		_price = Price;

		string icon = getIconName(Type);
		if (IconSprite != null)
		{
			IconSprite.cachedGameObject.SetActive(icon != null);
			if (icon != null)
				IconSprite.spriteName = icon;
		}
		if (PriceLabel != null)
			PriceLabel.text = Mathf.RoundToInt(_price).ToString("#,0");
	}

	/// <summary>
	/// 상품 가격 (현금 결제 상품은 스토어 가격 글)
	/// </summary>
	public void setPrice(ProductInterface Product, int Count = 1)
	{
		setPrice(Product.ProductBuyPrice * Count, Product.ProductBuyType);
		if (Product.ProductBuyType == Item.ENUM_ITEM_BUY_TYPE.MONEY && PriceLabel != null)
			PriceLabel.text = Product.ProductBuyPriceString;
	}

	/// <summary>
	/// 가격 대신 글을 보여 준다 (무료 등)
	/// </summary>
	public void setFreeLabel(string Label)
	{
		_price = 0;
		if (IconSprite != null)
			IconSprite.cachedGameObject.SetActive(false);
		if (PriceLabel != null)
			PriceLabel.text = Label;
	}
}
