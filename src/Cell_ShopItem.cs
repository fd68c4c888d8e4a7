/*
 * Shows one shop item. onInit caches the button, and setting UserItem fills the name label and
 * image sprite and passes the item to the price widget. It also shows the payment-event mark only
 * while the item's event is enabled. A null item leaves all widgets as they were.
 */
using UnityEngine;

public class Cell_ShopItem : Common_Init {

	public UISprite ItemSprite;
	public UILabel ItemNameLabel;
	public CommonPrice PriceLabel;
	public UISprite PaymentEventSprite;

	UIButton _Button;
	public UIButton Button {
		get { return _Button; }
	}

	Item_ShopResource _UserItem;

	protected override void onInit ()
	{
		base.onInit ();

		_Button = GetComponent<UIButton> ();
	}

	public Item_ShopResource UserItem {
		get { return _UserItem; }
		set { 
			_UserItem = value;

			if(_UserItem != null) {
				ItemNameLabel.text = UserItem.ItemOriginName;
				ItemSprite.spriteName = UserItem.ItemImage;
                SingleInstance<GameManager>.Instance.setSpriteOriginSize(ItemSprite, 1.0f);

				PriceLabel.setPrice(UserItem, 1);
				PaymentEventSprite.cachedGameObject.SetActive(UserItem.IsEnableEvent);
			}
		}
	}
}
