/*
 * Fills a guild-shop cell from a GuildShop entry whenever ShopItem is assigned, and exposes
 * whether the item can be bought and how many purchases remain. The setter picks the image, name,
 * price, rarity background, star row and creature-type icon by item type. It then computes the
 * remaining count as the player's guild-grade allowance minus past purchases. It locks the cell
 * when the entry reports a buy restriction. Assigning null stores null but leaves the visuals as
 * they were.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Cell_GuildShopItem : Common_Init
{
	public UILabel 				ItemNameLabel;
	public CommonPrice 			ItemPrice;
	[SerializeField] private UILabel PriceLabel;
	[SerializeField] private UISprite disableDim;
	public UIButton 			Button;
  	public UISprite 			ItemSprite;
	public UIGrid 				GradeGrid;
	public UISprite 			EquipTypeSprite;
	public UISprite 			BgSprite;
	public UISprite 			LockSprite;
	public UILabel                 LockLabel;
    public GameObject           BottomObj;
    public UILabel RestBuyCountLabel;

	private List<UISprite> GradeStars;

    private int _enableCount = 0;
    public int EnableCount
    {
        get { return _enableCount; }
    }

    /// <summary>
    /// True when the player's current guild grade has any allowance for this entry; ShopItem must
    /// be set first.
    /// </summary>
    public bool EnableGuildGrade
    {
        get
        {
            return (_ShopItem.getGuildGradeCount((int)MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade) > 0);
        }
    }

    private GuildShop _ShopItem;
	public GuildShop ShopItem {
		get{ return _ShopItem;}
		set
		{
			_ShopItem = value;

			if (_ShopItem != null)
			{
				if (_ShopItem.GuildShopItem.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON)
				{
					CreatureSummon summon = _ShopItem.GuildShopItem as CreatureSummon;
					SingleInstance<GameManager>.Instance.setThumImage (ItemSprite, summon.TargetCreature, true);
					// Creature thumbnails keep unit scale, while other item images are enlarged to
					// 1.7.
					ItemSprite.cachedTransform.localScale = Vector3.one;
				} else
				{
					SingleInstance<GameManager>.Instance.setItemImage (ItemSprite, _ShopItem.GuildShopItem,
						true);
					ItemSprite.cachedTransform.localScale = new Vector3 (1.7f, 1.7f, 1.7f);
				}

				StringBuilder sb = CommonNew.StrBuilder;
				sb.Append(_ShopItem.GuildShopItem.ProductName);
				ItemNameLabel.text = sb.ToString();

				ItemPrice.setPrice (_ShopItem.GuildShopItem.ItemBuyPrice, _ShopItem.GuildShopItem.ItemBuyType);

				// The atlas name carries the rarity, so rarity 3 gives
				// UI_MysticShop_Rarity3_Atlas, which is loaded from the asset bundle under that
				// same name.
				string raritySpName = CommonNew.StrBuilder.AppendFormat ("UI_MysticShop_Rarity{0}_Atlas", _ShopItem.GuildShopItem.ItemRarity)
					.ToString ();
				BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(
					raritySpName, raritySpName);




				switch (_ShopItem.GuildShopItem.ItemType)
				{
				case Item.ENUM_ITEM_TYPE.EQUIP:
					GradeGrid.cachedGameObject.SetActive (true);

					// Stars are created once per cell and reused; stars whose index is below the
					// rarity are shown, so rarity 3 shows stars 0 to 2.
					if (GradeStars == null)
					{
						GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid (GradeGrid, 1f);
						for (int i = 0; i < GradeStars.Count; ++i)
							GradeStars [i].depth = 9;
					}
					for (int i = 0; i < GradeStars.Count; ++i)
					{
						GradeStars [i].cachedGameObject.SetActive (_ShopItem.GuildShopItem.ItemRarity > i);
						SingleInstance<GameManager>.Instance.ChangeStar (GradeStars [i], _ShopItem.GuildShopItem.ItemRarity, false);
					}
					GradeGrid.Reposition ();

					Equip e = _ShopItem.GuildShopItem as Equip;
					// The type icon uses the first allowed creature type and is shown only when
					// Ability.IsEqualType accepts the list.
					if (Ability.IsEqualType (e.EquipEnableCreatureType))
					{
						EquipTypeSprite.cachedGameObject.SetActive (true);
						EquipTypeSprite.spriteName = Ability.getTypeSpriteNameWithType (e.EquipEnableCreatureType [0]);
					} else
					{
						EquipTypeSprite.cachedGameObject.SetActive (false);
					}
					break;


				// A recipe builds a temporary Equip from ItemParam only to read its allowed
				// creature types.
				case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE:
					Equip tmpEquip = new Equip (_ShopItem.GuildShopItem.ItemParam);
					if (Ability.IsEqualType (tmpEquip.EquipEnableCreatureType))
					{
						EquipTypeSprite.cachedGameObject.SetActive (true);
						EquipTypeSprite.spriteName = Ability.getTypeSpriteNameWithType (tmpEquip.EquipEnableCreatureType [0]);
					} else
					{
						EquipTypeSprite.cachedGameObject.SetActive (false);
					}
					break;
				default:
					GradeGrid.cachedGameObject.SetActive (false);
					EquipTypeSprite.cachedGameObject.SetActive (false);
					break;
				}

                // Remaining purchases are the grade allowance minus past buys of this item; an
                // allowance of 5 with 2 bought gives 3.
                _enableCount = _ShopItem.getGuildGradeCount((int)MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade) - MonoSingleInstance<AccountManager>.Instance.Player.getGuildShopBuyCount(_ShopItem.GuildShopItem.ItemNo);

                // A non-null text is the reason buying is blocked: it locks the cell and replaces
                // the count label.
                string buyText = _ShopItem.IsEnableBuy(MonoSingleInstance<AccountManager>.Instance.Player);
                this._IsLock = (buyText != null);
                if (buyText == null)
                {
                    buyText = CommonNew.StrBuilder.AppendFormat("{0}:{1}", SingleInstance<StringManager>.Instance.getString("ShopEnableBuyCount"), this._enableCount).ToString();
                }
                RestBuyCountLabel.text = buyText;

                disableDim.cachedGameObject.SetActive(this._IsLock);
                LockSprite.cachedGameObject.SetActive(this._IsLock);
                Button.isEnabled = !this._IsLock;


                // Sets a fixed cell scale after every fill.
                cachedTransform.localScale = new Vector3(0.88f, 0.88f, 1f);
			}
		}
	}

    private bool _IsLock = false;
    public bool IsLock
    {
        get { return _IsLock; }
    }
}
