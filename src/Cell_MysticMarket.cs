/*
 * Fills one cell of the mystic shop. Assigning a non-null UserItem sets the picture, which is a
 * creature thumbnail for summon items, and a name with a quantity suffix. It then shows either the
 * price or a bought-out label, depending on what is left to buy, and sets the rarity background
 * and the equipment stars and type icon. setLock works separately from UserItem. It covers the
 * bottom area with a lock sprite and a message built from a number, and records the state that
 * IsLock reports. Assigning null leaves the widgets unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_MysticMarket : Common_Init {
    public UILabel ItemNameLabel;
    public CommonPrice ItemPrice;
    public UIButton Button;
    public UISprite ItemSprite;
    public UIGrid GradeGrid;
    public UISprite EquipTypeSprite;
    public UISprite BgSprite;
    public UILabel BuyCompleteLabel;
    public UISprite LockSprite;
    public UILabel LockLabel;
    public GameObject BottomObj;
    /// <summary>
    /// Created lazily from GradeGrid the first time an EQUIP item is shown, then reused for every
    /// later item.
    /// </summary>
    List<UISprite> GradeStars;
    ShopItemInterface _UserItem;
    /// <summary>
    /// Written only by setLock and read back through IsLock.
    /// </summary>
    bool _IsLock;

    public bool IsLock {
        get {
            return _IsLock;
        }
    }

    public ShopItemInterface UserItem {
        get {
            return _UserItem;
        }
        set {
            _UserItem = value;
            if(UserItem != null) {
                // Summon items show the target creature's thumbnail instead of the item image.
                // This relies on such items being CreatureSummon instances.
                if(UserItem.UserItem.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON) {
                    CreatureSummon summon = UserItem.UserItem as CreatureSummon;
                    SingleInstance<GameManager>.Instance.setThumImage(ItemSprite, summon.TargetCreature);
                }
                else {
                    SingleInstance<GameManager>.Instance.setItemImage(ItemSprite, UserItem.UserItem);
                }
                // Builds the product name with a quantity suffix. A limit of 3 gives "Name x3",
                // while a limit of 1 gives just "Name".
                var Builder = CommonNew.StrBuilder;
                Builder.Append(UserItem.ProductName);
                if(UserItem.ProductLimitAmount > 1) {
                    Builder.AppendFormat(" x{0}", UserItem.ProductLimitAmount);
                }
                ItemNameLabel.text = Builder.ToString();

                // With 1 available and 1 bought, the remainder is 0, so the price is hidden and
                // the bought-out label is shown. Any positive remainder shows the price instead.
                if(UserItem.ProductLimitAmount - UserItem.ProductNowAmount > 0) {
                    ItemPrice.cachedGameObject.SetActive(true);
                    BuyCompleteLabel.cachedGameObject.SetActive(false);

                    // The price call receives the product's limit amount along with the item.
                    ItemPrice.setPrice(UserItem.UserItem, UserItem.ProductLimitAmount);
                }
                else {
                    ItemPrice.cachedGameObject.SetActive(false);
                    BuyCompleteLabel.cachedGameObject.SetActive(true);
                }

                // Same rarity-based lookup as the regular shop, but with the mystic atlas names.
                // Rarity 2 gives "UI_MysticShop_Rarity2_Atlas", used as both the bundle name and
                // the asset name.
                string bundlename = CommonNew.StrBuilder.AppendFormat("UI_MysticShop_Rarity{0}_Atlas", UserItem.UserItem.ItemRarity).ToString();
                BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(bundlename, bundlename);

                switch(UserItem.UserItem.ItemType) {
                    case Item.ENUM_ITEM_TYPE.EQUIP:
                        GradeGrid.cachedGameObject.SetActive(true);

                        if(GradeStars == null) {
                            GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid);
                            for(int i = 0; i < GradeStars.Count; ++i) {
                                GradeStars[i].depth = 9;
                            }
                        }

                        for(int i = 0; i < GradeStars.Count; ++i) {
                            // Star i is visible only while the rarity is greater than i. For
                            // example, rarity 4 shows stars 0 to 3.
                            GradeStars[i].cachedGameObject.SetActive(UserItem.UserItem.ItemRarity > i);
                            SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[i], UserItem.UserItem.ItemRarity, false);
                        }
                        GradeGrid.Reposition();

                        // Equipment items must be Equip instances, because their creature types
                        // are read right after the cast.
                        Equip equip = UserItem.UserItem as Equip;
                        if(Ability.IsEqualType(equip.EquipEnableCreatureType)) {
                            EquipTypeSprite.cachedGameObject.SetActive(true);
                            EquipTypeSprite.spriteName = Ability.getTypeSpriteNameWithType(equip.EquipEnableCreatureType[0]);
                        }
                        else {
                            EquipTypeSprite.cachedGameObject.SetActive(false);
                        }
                        break;
                    case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE:
                        // A temporary Equip built from ItemParam provides the recipe's allowed
                        // creature types. GradeGrid's active state is left as it was.
                        Equip recipeEquip = new Equip(UserItem.UserItem.ItemParam);
                        if(Ability.IsEqualType(recipeEquip.EquipEnableCreatureType)) {
                            EquipTypeSprite.cachedGameObject.SetActive(true);
                            EquipTypeSprite.spriteName = Ability.getTypeSpriteNameWithType(recipeEquip.EquipEnableCreatureType[0]);
                        }
                        else {
                            EquipTypeSprite.cachedGameObject.SetActive(false);
                        }
                        break;
                    default:
                        GradeGrid.cachedGameObject.SetActive(false);
                        EquipTypeSprite.cachedGameObject.SetActive(false);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Locking shows the lock sprite and hides BottomObj; unlocking does the reverse. The message
    /// is filled in only when locking, by formatting LegendNo into the "MysticLockOpen" string.
    /// </summary>
    public void setLock(int LegendNo, bool Lock) {
        _IsLock = Lock;
        LockSprite.cachedGameObject.SetActive(Lock);
        BottomObj.SetActive(!Lock);

        if(IsLock) {
            LockLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("MysticLockOpen"), LegendNo).ToString();
        }
    }
}
