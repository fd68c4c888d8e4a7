/*
 * Fills one shop list cell from a ShopItemInterface. Each assignment of a non-null UserItem pushes
 * the item's picture, name, price, remaining purchase count and rarity background into the bound
 * NGUI widgets. Equipment and recipe items also get grade stars and a creature-type icon.
 * Assigning null only stores the value, so the widgets keep showing the previous item. The star
 * sprites are built the first time an equipment item arrives and are reused by every later
 * assignment.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cell_Market : Common_Init {
    public UILabel ItemNameLabel;
    public CommonPrice ItemPrice;
    public UIButton Button;
    public UILabel EnableCountLabel;
    public UISprite ItemSprite;
    public UIGrid GradeGrid;
    public UISprite EquipTypeSprite;
    public UISprite BgSprite;
    /// <summary>
    /// Null until the first EQUIP item is shown. After that it holds the star sprites created
    /// inside GradeGrid, and they are reused for every later item.
    /// </summary>
    List<UISprite> GradeStars;
    ShopItemInterface _UserItem;

    /// <summary>
    /// All display work happens in this setter, so the cell is refreshed by assigning an item
    /// again, even the same one.
    /// </summary>
    public ShopItemInterface UserItem {
        get {
            return _UserItem;
        }
        set {
            _UserItem = value;
            if(UserItem != null) {
                SingleInstance<GameManager>.Instance.setItemImage(ItemSprite, UserItem.UserItem);
                ItemNameLabel.text = UserItem.UserItem.ItemName;
                ItemPrice.setPrice(UserItem.UserItem);
                // The count label is visible only for limited products; for unlimited ones its
                // text is left untouched.
                EnableCountLabel.cachedGameObject.SetActive(UserItem.ProductIsLimit);

                if(UserItem.ProductIsLimit) {
                    // The remaining count is the limit minus the amount already bought. For
                    // example, a limit of 5 with 2 bought gives "…: 3/5", with the prefix taken
                    // from the "ShopEnableBuyCount" string.
                    EnableCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0} : {1}/{2}", SingleInstance<StringManager>.Instance.getString("ShopEnableBuyCount"), UserItem.ProductLimitAmount - UserItem.ProductNowAmount, UserItem.ProductLimitAmount).ToString();
                }

                // The background atlas is picked by rarity. Rarity 3 builds
                // "UI_Shop_Rarity3_Atlas", which is passed as both the bundle name and the asset
                // name.
                string bundlename = CommonNew.StrBuilder.AppendFormat("UI_Shop_Rarity{0}_Atlas", UserItem.UserItem.ItemRarity).ToString();
                BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(bundlename, bundlename);

                switch(UserItem.UserItem.ItemType)
                {
                    case Item.ENUM_ITEM_TYPE.EQUIP:
                        GradeGrid.cachedGameObject.SetActive(true);

                        // The stars are created only once. Depth 9 is applied at creation so that
                        // it carries over to every later refresh.
                        if(GradeStars == null)
                        {
                            GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid);
                            for (int i = 0; i < GradeStars.Count; ++i)
                            {
                                GradeStars[i].depth = 9;
                            }
                        }

                        for (int i = 0; i < GradeStars.Count; ++i)
                        {
                            // Star i is shown only while the rarity is greater than i. With rarity
                            // 3, stars 0, 1 and 2 are visible and the rest are hidden.
                            GradeStars[i].cachedGameObject.SetActive(UserItem.UserItem.ItemRarity > i);
                            SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[i], UserItem.UserItem.ItemRarity, false);
                        }
                        GradeGrid.Reposition();

                        // The cast assumes that an item typed EQUIP is an Equip instance, because
                        // its creature types are read right after.
                        Equip equip = UserItem.UserItem as Equip;
                        // The type icon appears only when IsEqualType accepts the list; the sprite
                        // is taken from the list's first entry.
                        if (Ability.IsEqualType(equip.EquipEnableCreatureType)) {
                            EquipTypeSprite.cachedGameObject.SetActive(true);
                            EquipTypeSprite.spriteName = Ability.getTypeSpriteNameWithType(equip.EquipEnableCreatureType[0]);
                        }
                        else {
                            EquipTypeSprite.cachedGameObject.SetActive(false);
                        }
                        break;
                    case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE:
                        // A recipe has no Equip of its own, so a temporary Equip is built from
                        // ItemParam just to read its allowed creature types. This branch does not
                        // change GradeGrid's active state.
                        Equip recipeEquip = new Equip(UserItem.UserItem.ItemParam);
                        if (Ability.IsEqualType(recipeEquip.EquipEnableCreatureType)) {
                            EquipTypeSprite.cachedGameObject.SetActive(true);
                            EquipTypeSprite.spriteName = Ability.getTypeSpriteNameWithType(recipeEquip.EquipEnableCreatureType[0]);
                        }
                        else {
                            EquipTypeSprite.cachedGameObject.SetActive(false);
                        }
                        break;
                    default:
                        // All other item types hide both the star row and the type icon.
                        GradeGrid.cachedGameObject.SetActive(false);
                        EquipTypeSprite.cachedGameObject.SetActive(false);
                        break;
                }
            }
        }
    }
}
