/*
 * Item wraps one item number's catalog record. Assigning ItemNo calls initDB, which fetches an
 * ItemInfoData from ClientDataManager, and almost every getter then reads from that record; before
 * ItemNo is assigned, InfoData is null and those getters throw. ItemInfoData is built from a
 * DataRow: it resolves localized names through StringManager, parses the item_buy JSON into two
 * dictionaries keyed by purchase option, and maps type strings onto enums with fallback defaults.
 * ItemBuyKey picks the purchase option, and "default" is used when it is empty. The
 * ProductInterface members forward to these item properties, and subclasses override initDB to
 * load extra data after the base record.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class Item : CommonObj, ProductInterface{
    /// <summary>
    /// getItemBuyType parses these names from the item_buy JSON. MONEY switches ItemBuyPrice and
    /// ItemBuyPriceString to real-payment pricing.
    /// </summary>
    public enum ENUM_ITEM_BUY_TYPE
    {
        GOLD = 0,
        CASH = 1,
        MEDAL = 2,
        MONEY = 3,
        STAMINA = 4,
        GARNET = 5,
        BEYOND = 6,
        GIANT_PIECE = 7,
        GUILD_COIN = 8,
    }
    /// <summary>
    /// getItemType parses these names from the item_type column, and unknown names become ITEM.
    /// </summary>
    public enum ENUM_ITEM_TYPE
    {
        ITEM = 0,
        EQUIP = 1,
        EQUIP_PULL = 2,
        CREATURE_PULL = 3,
        CREATURE_EXTEND = 4,
        EQUIP_EXTEND = 5,
        MATERIAL = 6,
        COMBINE = 7,
        BUFF = 8,
        MATERIAL_RECIPE = 9,
        CREATURE_SUMMON = 10,
        CREATURE_SUMMON_TICKET = 11,
        PREMIUM_PACKAGE = 12,
        PREMIUM_MONTHLY_PAYMENT = 13,
        SHOP_CASH = 14,
        SHOP_GOLD = 15,
        SHOP_STAMINA = 16,
        SHOP_MEDAL = 17,
        SHOP_GARNET = 18,
        RANDOM_BOX = 19,
        CREATURE_PIECE = 20,
        EQUIP_PIECE = 21,
        CREATURE_PIECE_BOX = 22,
        GOLD = 23,
    }
    public class ItemInfoData
    {
        public int ItemNo;
        public string ItemName;
        public string ItemShortName;
        public int ItemRarity;
        public string ItemComment;
        public Dictionary<string, int> ItemBuyPriceDic;
        public Dictionary<string, ENUM_ITEM_BUY_TYPE> ItemBuyTypeDic;
        public ENUM_ITEM_TYPE ItemType;
        public string ItemTypeString;
        public string ItemImage;
        public string ItemAtlas;
        public int ItemParam;
        public int ItemPayKey;
        public bool ItemIsEvent;
        /// <summary>
        /// Only allocates the two dictionaries. The row constructor chains here so that its Add
        /// calls have targets.
        /// </summary>
        protected ItemInfoData()
        {
            ItemBuyPriceDic = new Dictionary<string, int>();
            ItemBuyTypeDic = new Dictionary<string, ENUM_ITEM_BUY_TYPE>();
        }
        public ItemInfoData(DataRow row) : this()
        {
            ItemNo = (int)row["item_no"];
            string LangString = (string)row["item_name_key"];
            ItemName = SingleInstance<StringManager>.Instance.getItemString(LangString);
            ItemShortName = SingleInstance<StringManager>.Instance.getItemShortString(LangString);
            // When the short-name lookup gives back exactly the key text, it is stored as null, so
            // Item.ItemShortName falls back to the full ItemName.
            if (ItemShortName.CompareTo(LangString) == 0)
            {
                ItemShortName = null;
            }
            ItemRarity = (int)row["item_rarity"];
            ItemComment = string.Empty;
            // item_buy is a JSON object whose keys name purchase options, and each value is
            // [buyTypeName, price]; for example {"default":["GOLD",500]} gives
            // ItemBuyTypeDic["default"]=GOLD and ItemBuyPriceDic["default"]=500.
            JSONNode BuyPriceList = JSON.Parse((string)row["item_buy"]);
            for (int i = 0; i < BuyPriceList.Count; i++)
            {
                ItemBuyTypeDic.Add(BuyPriceList[i].Key, Item.getItemBuyType(BuyPriceList[i][0].Value));
                ItemBuyPriceDic.Add(BuyPriceList[i].Key, BuyPriceList[i][1].AsInt);
            }
            // This local shadows the field, so the field is set through this on the following
            // lines.
            string ItemTypeString = (string)row["item_type"];
            ItemType = getItemType(ItemTypeString);
            this.ItemTypeString = ItemTypeString;
            ItemImage = (string)row["item_img"];
            // The atlas name is derived from the image name: image "sword" gives
            // "Item_sword_Atlas".
            ItemAtlas = string.Format("Item_{0}_Atlas", ItemImage);
            ItemParam = (int)row["item_param"];
            ItemPayKey = (int)row["item_pay_key"];
            // Only the value 1 counts as an event item, and any other number gives false.
            ItemIsEvent = (int)row["item_is_event"] == 1;
            if (ItemType == ENUM_ITEM_TYPE.MATERIAL)
            {
                ItemComment = ItemComment.Replace(',', '\n');
            }
        }
    }
    /// <summary>
    /// Enum.IsDefined with a string matches exact, case-sensitive member names, so "gold" or "0"
    /// fall back to GOLD; a null string makes IsDefined throw ArgumentNullException.
    /// </summary>
    public static ENUM_ITEM_BUY_TYPE getItemBuyType(string data)
    {
        ENUM_ITEM_BUY_TYPE buyType = ENUM_ITEM_BUY_TYPE.GOLD;
        if (Enum.IsDefined(typeof(ENUM_ITEM_BUY_TYPE), data))
        {
            buyType = (ENUM_ITEM_BUY_TYPE)Enum.Parse(typeof(ENUM_ITEM_BUY_TYPE), data);
        }
        return buyType;
    }
    /// <summary>
    /// This works the same way as getItemBuyType, but unknown names fall back to ITEM.
    /// </summary>
    public static ENUM_ITEM_TYPE getItemType(string data)
    {
        ENUM_ITEM_TYPE type;
        if (Enum.IsDefined(typeof(ENUM_ITEM_TYPE), data))
        {
            type = (ENUM_ITEM_TYPE)Enum.Parse(typeof(ENUM_ITEM_TYPE), data);
        }
        else
        {
            type = ENUM_ITEM_TYPE.ITEM;
        }
        return type;
    }
    /// <summary>
    /// This stays null until ItemNo is assigned and initDB runs.
    /// </summary>
    private ItemInfoData InfoData;
    private int _ItemNo;
    public Item()
        : base()
    {
        _Type = ENUM_COMMON_TYPE.ITEM;
    }
    public int ItemNo
    {
        get
        {
            return _ItemNo;
        }
        set
        {
            // The number must be stored before initDB runs, because initDB reads ItemNo; assigning
            // again reloads all data.
            _ItemNo = value;
            initDB();
        }
    }
    /// <summary>
    /// This is the dictionary key used whenever ItemBuyKey is null or empty, so an item row without
    /// a "default" entry throws KeyNotFoundException unless a key is always set.
    /// </summary>
    private static string BuyDefaultKey = "default";
    /// <summary>
    /// This selects the purchase option used by ItemBuyType and ItemBuyPrice; a key missing from
    /// item_buy throws KeyNotFoundException.
    /// </summary>
    public string ItemBuyKey
    {
        get;
        set;
    }
    public override int ObjectRarity
    {
        get 
        {
            return ItemRarity;
        }
    }
    public override string ObjectName
    {
        get
        {
            return ItemName;
        }
    }
    public override string ObjectShortName
    {
        get
        {
            return ItemShortName;
        }
    }
    public override int ObjectAmount
    {
        get
        {
            return ItemAmount;
        }
    }
    public override string ObjectAtlas
    {
        get
        {
            return ItemAtlas;
        }
    }
    public override string ObjectImage
    {
        get
        {
            return ItemImage;
        }
    }
    public float ProductBuyPrice
    {
        get
        {
            return ItemBuyPrice;
        }
    }
    public string ProductBuyPriceString
    {
        get
        {
            return ItemBuyPriceString;
        }
    }
    public ENUM_ITEM_BUY_TYPE ProductBuyType
    {
        get
        {
            return ItemBuyType;
        }
    }
    /// <summary>
    /// Plain items report no stock count and no purchase limit, as this property and the next two
    /// show.
    /// </summary>
    public int ProductNowAmount
    {
        get { return 0; }
    }
    public bool ProductIsLimit
    {
        get { return false; }
    }
    public int ProductLimitAmount
    {
        get { return 0; }
    }
    public string ProductName
    {
        get
        {
            return ItemName;
        }
    }
    public virtual bool ProductIsBuyFree
    {
        get { return false; }
    }
    public string ProductTypeString
    {
        get
        {
            return ItemTypeString;
        }
    }
    /// <summary>
    /// Type == BUY : ItemNo, == ACTION : EquipTag
    /// </summary>
    public virtual int ProductTag(ENUM_PRODUCT_ACTION_TYPE Type)
    {
        // This base version ignores Type and returns ItemNo for every action type, and overrides
        // may return other tags.
        return ItemNo;
    }
    public string ProductSellMessage
    {
        get { return SingleInstance<StringManager>.Instance.getString("ConfirmSell"); }
    }
    public int ProductSellPrice
    {
        get
        {
            // int.Parse throws FormatException if the client value is not numeric; for example, a
            // multiplier of 100 at rarity 3 gives 300.
            int multiValue = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RaritySellPrice"));
            return multiValue * ItemRarity;
        }
    }
    public int ShopNo
    {
        get;
        set;
    }
    /// <summary>
    /// For MONEY items this key is resolved through getPaymentKey to find the real-money price.
    /// </summary>
    public int ProductPayKey
    {
        get
        {
            return InfoData.ItemPayKey;
        }
    }
    public virtual string ItemName
    {
        get
        {
            return InfoData.ItemName;
        }
    }
    public string ItemShortName
    {
        get
        {
            // A null or empty short name falls back to ItemName, which subclasses may override.
            return string.IsNullOrEmpty(InfoData.ItemShortName) ? ItemName : InfoData.ItemShortName;
        }
    }
    public float ItemBuyPrice
    {
        get
        {
            // MONEY prices come from the payment table through ProductPayKey, and every other type
            // reads the item_buy price for ItemBuyKey or "default".
            switch (ItemBuyType)
            {
                case ENUM_ITEM_BUY_TYPE.MONEY:
                    return (float)SingleInstance<ClientDataManager>.Instance.getPaymentPrice(SingleInstance<ClientDataManager>.Instance.getPaymentKey(ProductPayKey));
                default:
                    if (string.IsNullOrEmpty(ItemBuyKey))
                    {
                        return InfoData.ItemBuyPriceDic[BuyDefaultKey];
                    }
                    return InfoData.ItemBuyPriceDic[ItemBuyKey];
            }
        }
    }
    public string ItemBuyPriceString
    {
        get
        {
            // Non-MONEY prices use float.ToString, so a stored 500 shows as "500".
            switch (ItemBuyType)
            {
                case ENUM_ITEM_BUY_TYPE.MONEY:
                    return SingleInstance<ClientDataManager>.Instance.getPaymentPriceString(SingleInstance<ClientDataManager>.Instance.getPaymentKey(ProductPayKey));
                default:
                    return ItemBuyPrice.ToString();
            }
        }
    }
    /// <summary>
    /// This is not loaded from data; callers set it, and ObjectAmount exposes it.
    /// </summary>
    public int ItemAmount
    {
        get;
        set;
    }
    public virtual string ItemComment
    {
        get
        {
            return InfoData.ItemComment;
        }
    }
    public ENUM_ITEM_TYPE ItemType
    {
        get
        {
            return InfoData.ItemType;
        }
    }
    public virtual string ItemImage
    {
        get
        {
            return InfoData.ItemImage;
        }
    }
    public virtual string ItemAtlas
    {
        get
        {
            return InfoData.ItemAtlas;
        }
    }
    public int ItemParam
    {
        get
        {
            return InfoData.ItemParam;
        }
    }
    public virtual int ItemRarity
    {
        get
        {
            return InfoData.ItemRarity;
        }
    }
    public ENUM_ITEM_BUY_TYPE ItemBuyType
    {
        get
        {
            // This uses the same key choice as ItemBuyPrice, so the buy type and the price always
            // refer to the same purchase option.
            if (string.IsNullOrEmpty(ItemBuyKey))
            {
                return InfoData.ItemBuyTypeDic[BuyDefaultKey];
            }
            return InfoData.ItemBuyTypeDic[ItemBuyKey];
        }
    }
    public virtual string ItemTypeString
    {
        get
        {
            return InfoData.ItemTypeString;
        }
    }
    public bool ItemIsEvent
    {
        get { return InfoData.ItemIsEvent; }
    }
    /// <summary>
    /// Overrides call this first so that ItemParam from the base record is available for their own
    /// lookups.
    /// </summary>
    protected virtual void initDB()
    {
        InfoData = SingleInstance<ClientDataManager>.Instance.getItemInfoData(ItemNo);
    }
}
