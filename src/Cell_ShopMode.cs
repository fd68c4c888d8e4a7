/*
 * Shop mode cell. Assigning Mode lets the base class apply it, then caches it as a ShopMode and
 * turns on the creature or equipment event icon to match its type. It also tells the new-item
 * indicator which summon type to check, or NONE for every other mode.
 */
using UnityEngine;

public class Cell_ShopMode : Cell_Mode {
    private ShopMode _UserShopMode;
    public ShopMode UserShopMode {
        get { return _UserShopMode; }
    }

    public ShopNewicon icon;
    public UserEventObj CreatureEventObj;
    public UserEventObj EquipEventObj;

    public override CommonMode Mode {
        get {
            return base.Mode;
        }
        set {
            base.Mode = value;
            // The assigned mode must be a ShopMode. A null cast result would be dereferenced on
            // the next lines.
            _UserShopMode = Mode as ShopMode;

            CreatureEventObj.EventIconSprite.cachedGameObject.SetActive(UserShopMode.ModeType == ShopMode.ENUM_SHOP_MODE_TYPE.SUMMON_CREATURE);
            EquipEventObj.EventIconSprite.cachedGameObject.SetActive(UserShopMode.ModeType == ShopMode.ENUM_SHOP_MODE_TYPE.SUMMON_EQUIP);

            // Only the two summon modes get a check type; every other mode turns the indicator's
            // check off.
            switch(UserShopMode.ModeType) {
                case ShopMode.ENUM_SHOP_MODE_TYPE.SUMMON_CREATURE:
                    icon.CheckType = ShopNewicon.ENUM_SHOP_TYPE.SUMMON_CREATURE;
                    break;
                case ShopMode.ENUM_SHOP_MODE_TYPE.SUMMON_EQUIP:
                    icon.CheckType = ShopNewicon.ENUM_SHOP_TYPE.SUMMON_EQUIP;
                    break;
                default:
                    icon.CheckType = ShopNewicon.ENUM_SHOP_TYPE.NONE;
                    break;
            }
        }

    }
}
