/*
 * Purchase confirmation popup. Assigning UserItem sets the icon from the item's image name,
 * resizes it through setSpriteOriginSize with 0.8, and fills the message by formatting the item
 * name into the "ShopBuyResult" string. UIUpdate plays the reward sound whenever the popup is
 * refreshed.
 */
using UnityEngine;

public class Popup_ShopBuyResult : PopupInstance<Popup_ShopBuyResult> {
    public UISprite IconSprite;
    public UILabel CommentLabel;
    Item _UserItem;

    static Popup_ShopBuyResult() {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Shop/Popup_ShopBuyResult";
    }

    public Item UserItem {
        get {
            return _UserItem;
        }
        // The value must be non-null, because its fields are read immediately after it is stored.
        set {
            _UserItem = value;

            IconSprite.spriteName = UserItem.ItemImage;
            SingleInstance<GameManager>.Instance.setSpriteOriginSize(IconSprite, 0.8f);

            CommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ShopBuyResult"), UserItem.ItemName).ToString();
        }
    }

    protected override void UIUpdate() {
        base.UIUpdate();

        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Reward", "get_item", true);
    }
}
