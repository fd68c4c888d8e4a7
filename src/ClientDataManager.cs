/*
 * Keeps the game's static table data in memory, answering most lookups from fields that are filled
 * on first use. A getter runs its query through the DBManager singleton, turns each row into a
 * typed record, stores it in a dictionary or list, and serves later calls from that cache. A null
 * field, or a sentinel such as -float.MaxValue or int.MinValue, means the data has not been loaded
 * yet, so callers need no setup step; calls like getItemInfoData(0) or getStageData(0) exist only
 * to force that load. Several caches are built from others: shop lists come from getShopItemNoList
 * and the item table, combine data from stage data, and rumble rewards from league and season
 * data. User and game client data can also be written, and the code updates the database and the
 * cache together, while the static payment tables are filled from JSON strings passed in from
 * outside.
 */
using UnityEngine;
using System;
using System.Data;
using System.Collections.Generic;

using System.Text;
using SimpleJSON;

public class ClientDataManager : SingleInstance<ClientDataManager>
{
    /// <summary>
    /// Name/data pairs from INFO_CLIENT, loaded by the first getClientData call; the lazily parsed
    /// tuning properties below all read through this cache.
    /// </summary>
    private Dictionary<string, string> ClientData;
	private Dictionary<int, Ability.CreatureInfoData> CreatureInfoData;
	private Dictionary<int, Beyond.BeyondInfoData> BeyondInfoData;
	private Dictionary<int, Buff.BuffInfoData> BuffInfoData;
	private Dictionary<int, Equip.EquipInfoData> EquipInfoData;
    private Dictionary<int, Item.ItemInfoData> ItemInfoData;
    /// <summary>
    /// Holds the same records as ItemInfoData, but in query order; getItemInfoData fills both
    /// together, so they always describe the same set of items.
    /// </summary>
    private List<Item.ItemInfoData> ItemInfoListData;
    private Dictionary<int, List<Ability>> CreatureBookData;
    private List<Ability> CreatureBookListData;
    private Dictionary<int, GateDefence.InfoGateDefence> GateDefenceInfoData;
    private List<GateDefenceReward.InfoGateDefenceReward> GateDefenceRewardInfoData;
    private Dictionary<int, Giant.GiantInfoData> GiantInfoData;
    private List<Ability> AllCreatureData;

    private List<Quest> QuestData;

    /// <summary>
    /// Stages grouped first by main number and then by stage level, in the order given by the
    /// query's ORDER BY; built once by getStageData.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<Stage>>> StageData;

    private Dictionary<string, TutorialManager.TutorialInfoData> TutorialInfoData;

    /// <summary>
    /// Cache of INFO_USER_CLIENT, which is read and written through the default DBManager query
    /// calls, unlike GameClientData, which goes through MainDatabase.
    /// </summary>
    private Dictionary<string, string> UserClientData;
    private Dictionary<string, string> GameClientData;

    private Dictionary<string, UserEvent.InfoEventData> EventData;

    private Dictionary<int, Item_Pull.ItemPullData> PullData;
    private Dictionary<int, Combine.CombineInfoData> CombineData;
    private Dictionary<int, PremiumPackage.PremimuPackageData> PremiumPackageData;
    private List<Legend.LegendData> LegendData;
    private Dictionary<int, CreatureSummon.CreatureSummonInfoData> CreatureSummonData;
    private List<Popup_Squad.BookTab> CreatureBookTabData;
    
    private Dictionary<int, string> MailMessageData;
    private Dictionary<int, string> PayKeyData;
    private List<string> PayKeyList;
    /// <summary>
    /// These three are static, so every instance shares them. They are filled only by setPayPrice,
    /// setPayPriceString and setPayCurrency, and the getters fall back to defaults while they are
    /// still null.
    /// </summary>
    private static Dictionary<string, float> PayPriceData;
    private static Dictionary<string, string> PayPriceStringData;
    private static Dictionary<string, string> PayPriceCurrencyData;
    /// <summary>
    /// Two-element array (personal text, service text) that stays null until getAccessTerms runs;
    /// IsAcecessTerms reports whether it has been loaded.
    /// </summary>
    private string[] AccessTermsData;

    //매핑리스트
    private Dictionary<int, string> StageMaterialDropDic;
    

    // 시즌
    private Dictionary<string, List<SeasonReward>> SeasonRewardData;

    private Dictionary<int, RoyalRumble.RoyalRumbleLeague> RoyalRumbleLeagueData;
    
    private List<RumbleBattleSeasonReward> RumbleBattleSeasonRewardData;

    // 길드
    private Dictionary<int, List<Item>> GuildAttendData;
    private Dictionary<int, GuildDonation> GuildDonationData;
    private Dictionary<int, int> GuildPointData;  // 인덱스의 필요량 return

    //지부
    private List<string> GuildRegionMainData;
    private Dictionary<int, List<string>> GuildRegionSubData;

    //상점리스트
    private Dictionary<GuildShop.ENUM_GUILD_SHOP_TAB, List<GuildShop>> GuildShopData;
    private Dictionary<Piece.ENUM_PIECE_TYPE, List<Piece>> PieceData;
    private Dictionary<int, List<Piece>> CreaturePieceData;
    private Dictionary<int, RandomBox.RandomBoxData> RandomBoxData;

    ResourceShop ResourceShopData;
    SummonShop SummonShopData;
    BlackMarket BlackMarketData;
    PxMarket PxMarketData;
    MysticMarket MysticMarketData;
    PremiumShop PremiumShopData;

    Item _CreatureExtendItem;
    Item _EquipExtendItem;
    PremiumMonthlyPayment _PremiumMonthlyPayment;

    private List<int> _SummonEventNoList;
    
    /// <summary>
    /// Maps a shop number to the item numbers listed for it in INFO_SHOP, keeping only numbers that
    /// exist in the item table.
    /// </summary>
    Dictionary<int, List<int>> ShopItemNoList;

    /// <summary>
    /// A value of -float.MaxValue in slot 0 marks the pair as not yet read; the getter checks only
    /// slot 0, so both slots are always written together.
    /// </summary>
    float[] _BlockResistCalData = new float[] { -float.MaxValue, -float.MaxValue };

    /// <summary>
    /// -float.MaxValue means not loaded; if the parsed value itself ever equalled it, the getter
    /// would simply parse again on each read.
    /// </summary>
    float _ProvokeDamageReduceRate = -float.MaxValue;

    float _PvpBonusDef = -float.MaxValue;

    /// <summary>
    /// int.MinValue marks each of these three integers as not yet parsed from client data.
    /// </summary>
    private int _EnablePassiveRarity = int.MinValue;
    int _StageAllClearStarReward = int.MinValue;
    int _StageRepeatMaxCount = int.MinValue;

    /// <summary>
    /// Parses the BlockResistCalData client value as a JSON array once and caches its first two
    /// elements; for example "[0.3, 0.7]" gives {0.3, 0.7}.
    /// </summary>
    public float[] BlockResistCalData
    {
        get
        {
            if (_BlockResistCalData[0] == -float.MaxValue)
            {
                // A missing key comes back as an empty string. If parsing yields null, both slots
                // keep the sentinel and the next read tries again, so callers then see two
                // -float.MaxValue entries.
                string tDataString = getClientData("BlockResistCalData");
                JSONNode tJson = JSON.Parse(tDataString);
                if (tJson != null)
                {
                    _BlockResistCalData[0] = tJson[0].AsFloat;
                    _BlockResistCalData[1] = tJson[1].AsFloat;
                }
            }
            return _BlockResistCalData;
        }
    }

    public float ProvokeDamageReduceRate
    {
        get
        {
            if (_ProvokeDamageReduceRate == -float.MaxValue)
            {
                // Parsed with the invariant culture so that a '.' decimal separator is read the
                // same on any device locale. If the key is missing, getClientData returns an empty
                // string and float.Parse throws FormatException.
                _ProvokeDamageReduceRate = float.Parse(getClientData("ProvokeDamageReduceRate"), System.Globalization.CultureInfo.InvariantCulture);
            }
            return _ProvokeDamageReduceRate;
        }
    }
    public float PvpBonusDef
    {
        get
        {
            if (_PvpBonusDef == -float.MaxValue)
            {
                // Reads the client key PvpEquipBonusDef and parses it with the same
                // invariant-culture rule as ProvokeDamageReduceRate.
                _PvpBonusDef = float.Parse(getClientData("PvpEquipBonusDef"), System.Globalization.CultureInfo.InvariantCulture);
            }
            return _PvpBonusDef;
        }
    }

	public int EnablePassiveRarity 
	{
		get 
		{
			if(_EnablePassiveRarity == int.MinValue)
			{
                // int.Parse uses the current culture and throws FormatException when the key is
                // missing and the value is therefore empty.
                _EnablePassiveRarity = int.Parse(getClientData("CreatureSkillClearPassive"));
			}
			return _EnablePassiveRarity;
		}
	}

	public int StageAllClearStarReward 
	{
		get 
		{
			if(_StageAllClearStarReward == int.MinValue)
			{
                string tDataString = getClientData("StageClearAllStarReward");
                JSONNode tJson = JSON.Parse(tDataString);
				// Keeps only the second element of the StageClearAllStarReward array; for example
				// [3, 50] yields 50. The parse result is not checked for null before it is
				// indexed.
				_StageAllClearStarReward = tJson[1].AsInt;
			}
			return _StageAllClearStarReward;
		}
	}
	
	public int StageRepeatMaxCount 
	{
		get 
		{
			if(_StageRepeatMaxCount == int.MinValue)
			{
                _StageRepeatMaxCount = int.Parse(getClientData("StageRepeatMaxCount"));
			}
			return _StageRepeatMaxCount;
		}
	}

	public List<int> SummonEventNoList 
	{
		get 
		{
			// Built once from the JSON array under SummonEventItemNoList, with each element read
			// as an int; for example [10, 11] yields {10, 11}.
			if(_SummonEventNoList == null)
			{
                _SummonEventNoList = new List<int>();
                string tDataString = getClientData("SummonEventItemNoList");
                JSONNode tJson = JSON.Parse(tDataString);
				for(int tIndex = 0; tIndex < tJson.Count; tIndex++)
				{
					_SummonEventNoList.Add(tJson[tIndex].AsInt);
				}
			}
			return _SummonEventNoList;
		}
	}

    /// <summary>
    /// Loads the item table, then takes the first item of type CREATURE_EXTEND in INFO_ITEM query
    /// order, builds an Item from its number through GameManager.makeItem, and caches it for later
    /// reads.
    /// </summary>
    public Item CreatureExtendItem
    {
        get
        {
            if (_CreatureExtendItem == null)
            {
                getItemInfoData(0);
                List<Item.ItemInfoData> tDataList = getItemListWithType(Item.ENUM_ITEM_TYPE.CREATURE_EXTEND);
                Item.ItemInfoData tItemData = null;
                if (tDataList.Count > 0)
                {
                    tItemData = tDataList[0];
                }
                _CreatureExtendItem = SingleInstance<GameManager>.Instance.makeItem(tItemData.ItemNo);
            }
            return _CreatureExtendItem;
        }
    }

    /// <summary>
    /// Same lookup as CreatureExtendItem, but for the first item of type EQUIP_EXTEND.
    /// </summary>
    public Item EquipExtendItem
    {
        get
        {
            if (_EquipExtendItem == null)
            {
                getItemInfoData(0);
                List<Item.ItemInfoData> tDataList = getItemListWithType(Item.ENUM_ITEM_TYPE.EQUIP_EXTEND);
                Item.ItemInfoData tItemData = null;
                if (tDataList.Count > 0)
                {
                    tItemData = tDataList[0];
                }
                _EquipExtendItem = SingleInstance<GameManager>.Instance.makeItem(tItemData.ItemNo);
            }
            return _EquipExtendItem;
        }
    }
    /// <summary>
    /// Same lookup for PREMIUM_MONTHLY_PAYMENT. The result is cast with 'as', so if makeItem
    /// returns another type the field stays null and the lookup runs again on the next read.
    /// </summary>
    public PremiumMonthlyPayment PremiumMonthlyPayment
    {
        get
        {
            if (_PremiumMonthlyPayment == null)
            {
                getItemInfoData(0);
                List<Item.ItemInfoData> tDataList = getItemListWithType(Item.ENUM_ITEM_TYPE.PREMIUM_MONTHLY_PAYMENT);
                Item.ItemInfoData tItemData = null;
                if (tDataList.Count > 0)
                {
                    tItemData = tDataList[0];
                }
                _PremiumMonthlyPayment = SingleInstance<GameManager>.Instance.makeItem(tItemData.ItemNo) as PremiumMonthlyPayment;
            }
            return _PremiumMonthlyPayment;
        }
    }
    /// <summary>
    /// Builds shop number 1 once. Each listed item number becomes an Item through makeItem and is
    /// kept only if it is an Item_ShopResource. It is then tagged with the shop number, wrapped in
    /// a ShopItem with two zero arguments, and filed under its ItemType.
    /// </summary>
    public ResourceShop ShopList
    {
        get
        {
            if (ResourceShopData == null)
            {
                int tShopNo = 1;
                ResourceShopData = new ResourceShop(tShopNo, 0);
                List<int> tItemNoList = getShopItemNoList(tShopNo);
                for (int i = 0; i < tItemNoList.Count; i++)
                {
                    Item_ShopResource tItem = SingleInstance<GameManager>.Instance.makeItem(tItemNoList[i]) as Item_ShopResource;
                    if (tItem != null)
                    {
                        tItem.ShopNo = tShopNo;
                        ShopItem<Item_ShopResource> tShopItem = new ShopItem<Item_ShopResource>(tItem, 0, 0);

                        ResourceShopData.setShopData(tItem.ItemType, tShopItem);
                    }
                }
            }
            return ResourceShopData;
        }
    }

    /// <summary>
    /// Builds shop number 2 the same way, keeping only Item_Pull objects and filing each under its
    /// SummonType instead of its item type.
    /// </summary>
    public SummonShop SummonPullList
    {
        get
        {
            if (SummonShopData == null)
            {
                int tShopNo = 2;
                SummonShopData = new SummonShop(tShopNo, 0);
                List<int> tItemNoList = getShopItemNoList(tShopNo);
                for (int i = 0; i < tItemNoList.Count; i++)
                {
                    Item_Pull tItem = SingleInstance<GameManager>.Instance.makeItem(tItemNoList[i]) as Item_Pull;
                    if (tItem != null)
                    {
                        tItem.ShopNo = tShopNo;
                        ShopItem<Item_Pull> tShopItem = new ShopItem<Item_Pull>(tItem, 0, 0);
                        SummonShopData.setShopData(tItem.SummonType, tShopItem);
                    }
                }
            }
            return SummonShopData;
        }
    }

    /// <summary>
    /// Builds shop number 3; it accepts any Item that makeItem returns, not one particular subtype.
    /// </summary>
    public BlackMarket BlackMarketList
    {
        get
        {
            if (BlackMarketData == null)
            {
                int tShopNo = 3;
                BlackMarketData = new BlackMarket(tShopNo, 0);
                List<int> tItemNoList = getShopItemNoList(tShopNo);
                for (int i = 0; i < tItemNoList.Count; i++)
                {
                    Item tItem = SingleInstance<GameManager>.Instance.makeItem(tItemNoList[i]);
                    if (tItem != null)
                    {
                        tItem.ShopNo = tShopNo;
                        ShopItem<Item> tShopItem = new ShopItem<Item>(tItem, 0, 0);
                        // Recipe items go into their own MATERIAL_RECIPE group, and every other
                        // item type is put together under ITEM.
                        Item.ENUM_ITEM_TYPE tType = tItem.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE ? tItem.ItemType : Item.ENUM_ITEM_TYPE.ITEM;
                        BlackMarketData.setShopData(tType, tShopItem);
                    }
                }
            }
            return BlackMarketData;
        }
    }

    /// <summary>
    /// Builds shop number 4, keeping only Equip objects and grouping them by EquipType.
    /// </summary>
    public PxMarket PxMarketList
    {
        get
        {
            if (PxMarketData == null)
            {
                int tShopNo = 4;
                PxMarketData = new PxMarket(tShopNo, 0);
                List<int> tItemNoList = getShopItemNoList(tShopNo);
                for (int i = 0; i < tItemNoList.Count; i++)
                {
                    Equip tItem = SingleInstance<GameManager>.Instance.makeItem(tItemNoList[i]) as Equip;
                    if (tItem != null)
                    {
                        tItem.ShopNo = tShopNo;
                        ShopItem<Equip> tShopItem = new ShopItem<Equip>(tItem, 0, 0);
                        PxMarketData.setShopData(tItem.EquipType, tShopItem);
                    }
                }
            }
            return PxMarketData;
        }
    }

    /// <summary>
    /// Builds shop number 5, accepting any Item and grouping by ItemType.
    /// </summary>
    public MysticMarket MysticMarketList
    {
        get
        {
            if (MysticMarketData == null)
            {
                int tShopNo = 5;
                MysticMarketData = new MysticMarket(tShopNo, 0);
                List<int> tItemNoList = getShopItemNoList(tShopNo);
                for (int i = 0; i < tItemNoList.Count; i++)
                {
                    Item tItem = SingleInstance<GameManager>.Instance.makeItem(tItemNoList[i]);
                    if (tItem != null)
                    {
                        tItem.ShopNo = tShopNo;
                        ShopItem<Item> tShopItem = new ShopItem<Item>(tItem, 0, 0);
                        MysticMarketData.setShopData(tItem.ItemType, tShopItem);
                    }
                }
            }
            return MysticMarketData; 
        }
    }

    /// <summary>
    /// Builds shop number 7 with the same rules as the mystic market: any Item, grouped by
    /// ItemType.
    /// </summary>
    public PremiumShop PremiumShopList
    {
        get
        {
            if (PremiumShopData == null)
            {
                int tShopNo = 7;
                PremiumShopData = new PremiumShop(tShopNo, 0);
                List<int> tItemNoList = getShopItemNoList(tShopNo);
                for (int i = 0; i < tItemNoList.Count; i++)
                {
                    Item tItem = SingleInstance<GameManager>.Instance.makeItem(tItemNoList[i]);
                    if (tItem != null)
                    {
                        tItem.ShopNo = tShopNo;
                        ShopItem<Item> tShopItem = new ShopItem<Item>(tItem, 0, 0);
                        PremiumShopData.setShopData(tItem.ItemType, tShopItem);
                    }
                }
            }
            return PremiumShopData;
        }
    }
    
	/// <summary>
	/// Loads only quests whose quest_active value is above zero; inactive rows never reach the
	/// cache, so a quest activated later needs a fresh cache to appear.
	/// </summary>
	public List<Quest> QuestList
	{
		get
		{
			if(QuestData == null)
			{
				QuestData = new List<Quest>();
				DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_QUEST where quest_active > 0");
				for(int i = 0; i < tResult.Rows.Count; i++)
				{
					Quest tData = new Quest(tResult.Rows[i]);
					QuestData.Add(tData);
				}
			}
			return QuestData;
		}
	} 

    /// <summary>
    /// Doubles each single quote so a value can sit inside a quoted SQL string literal; for example
    /// it's becomes it''s. A null value, or a ToString that returns null, yields null.
    /// </summary>
    static string EscapeSqlValue(object value)
    {
        if (value == null)
        {
            return null;
        }
        string tText = value.ToString();
        return tText == null ? null : tText.Replace("'", "''");
    }

	/// <summary>
	/// Forces the item table to load and returns the shared list itself, not a copy, so changes to
	/// it affect every later caller.
	/// </summary>
	public List<Item.ItemInfoData> getItemInfoList()
	{
		getItemInfoData(0);
		return ItemInfoListData;
	}

    /// <summary>
    /// Scans the full item list on each call and returns a new list in query order; the list is
    /// empty when no item has the requested type.
    /// </summary>
    public List<Item.ItemInfoData> getItemListWithType(Item.ENUM_ITEM_TYPE Type)
    {
        List<Item.ItemInfoData> tResult = getItemInfoList().FindAll(target => target.ItemType == Type);
        return tResult;
    }

    /// <summary>
    /// Writes a user key/value pair to both the database and the cache.
    /// </summary>
    public void setUserClientData(string key, string data)
    {
        // Loads the cache first so that the update below works on a filled dictionary and not a
        // null field.
        getUserClientData(null);

        // The database write comes first with an insert-or-replace statement, and only then is the
        // same pair mirrored in the cache, so later reads need no query.
        SingleInstance<DBManager>.Instance.ExecuteNonQuery(CommonNew.StrBuilder.AppendFormat("insert or replace into INFO_USER_CLIENT values('{0}', '{1}')", EscapeSqlValue(key), EscapeSqlValue(data)).ToString());

        if (UserClientData.ContainsKey(key))
        {
            UserClientData[key] = data;
        }
        else
        {
            UserClientData.Add(key, data);
        }
    }

    /// <summary>
    /// Loads INFO_USER_CLIENT into the cache on first use and then answers from memory. It returns
    /// null for a null or empty name and for a name that is not present.
    /// </summary>
    public string getUserClientData(string name)
    {
        if (UserClientData == null)
        {
            UserClientData = new Dictionary<string, string>();

            StringBuilder tBuilder = CommonNew.StrBuilder1;

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_USER_CLIENT");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tItem = tResult.Rows[i];
                string tData = (string)tItem["info_data"];
                string tKey = (string)tItem["info_name"];

                // Dictionary.Add throws if two rows share the same info_name, so the table is
                // expected to hold each name once.
                UserClientData.Add(tKey, tData);


            }
        }

        if (!string.IsNullOrEmpty(name))
        {
            if (UserClientData.ContainsKey(name))
            {
                return UserClientData[name];
            }
        }
        return null;
    }

    /// <summary>
    /// Deletes only keys already in the cache. Because the cache holds the whole table after its
    /// first load, a key missing from it sends no DELETE to the database.
    /// </summary>
    public void RemoveUserClientData(string key)
    {
        getUserClientData(null);

        if (UserClientData.ContainsKey(key))
        {
            SingleInstance<DBManager>.Instance.ExecuteNonQuery(CommonNew.StrBuilder.AppendFormat("delete from INFO_USER_CLIENT where info_name = '{0}'", EscapeSqlValue(key)).ToString());

        
            UserClientData.Remove(key);
        }
    }

    /// <summary>
    /// Mirrors setUserClientData for INFO_GAME_CLIENT, but sends the statement through
    /// MainDatabase.ExecuteScript rather than the default connection.
    /// </summary>
    public void setGameClientData(string key, string data)
    {
        getGameClientData(null);

        SingleInstance<DBManager>.Instance.MainDatabase.ExecuteScript(CommonNew.StrBuilder.AppendFormat("insert or replace into INFO_GAME_CLIENT values('{0}', '{1}')", EscapeSqlValue(key), EscapeSqlValue(data)).ToString());
        if (GameClientData.ContainsKey(key))
        {
            GameClientData[key] = data;
        }
        else
        {
            GameClientData.Add(key, data);
        }
    }

    /// <summary>
    /// Same lazy load and null rules as getUserClientData, but it reads from MainDatabase.
    /// </summary>
    public string getGameClientData(string name)
    {
        if (GameClientData == null)
        {
            GameClientData = new Dictionary<string, string>();

            StringBuilder tBuilder = CommonNew.StrBuilder1;

            DataTable tResult = SingleInstance<DBManager>.Instance.MainDatabase.ExecuteQuery("select * from INFO_GAME_CLIENT");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tItem = tResult.Rows[i];
                string tData = (string)tItem["info_data"];
                string tKey = (string)tItem["info_name"];

                GameClientData.Add(tKey, tData);
            }
        }

        if (!string.IsNullOrEmpty(name))
        {
            if (GameClientData.ContainsKey(name))
            {
                return GameClientData[name];
            }
        }
        return null;
    }

	/// <summary>
	/// Loads every INFO_CLIENT pair on the first call. Unlike the user and game lookups, a missing
	/// name returns string.Empty, not null, which is what the parsing properties above then
	/// receive.
	/// </summary>
	public string getClientData(string name)
	{
		if(ClientData == null)
		{
            ClientData = new Dictionary<string, string>();

            StringBuilder tBuilder = CommonNew.StrBuilder1;
            tBuilder.AppendFormat("select info_name, info_data from INFO_CLIENT");

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery(tBuilder.ToString());
            // A null or empty result leaves an empty cache in place, so the query is not repeated
            // and every later lookup returns string.Empty.
            if (tResult != null && tResult.Rows.Count > 0)
            {
                for (int n = 0; n < tResult.Rows.Count; n++)
                {
                    ClientData.Add((string)tResult.Rows[n]["info_name"], (string)tResult.Rows[n]["info_data"]);
                }
            }
		}

        if (ClientData.ContainsKey(name))
        {
            return ClientData[name];
        }
		return string.Empty;
	}

	/// <summary>
	/// Looks up a record loaded once from INFO_BEYOND and keyed by beyond_no; an unknown number
	/// gets a fresh default BeyondInfoData rather than null.
	/// </summary>
	public Beyond.BeyondInfoData getBeyondData(int beyond_no)
	{
		if(BeyondInfoData == null)
		{
            BeyondInfoData = new Dictionary<int, Beyond.BeyondInfoData>();

			StringBuilder tBuilder = CommonNew.StrBuilder;
			tBuilder.AppendFormat("select * from INFO_BEYOND");
			
			DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery(tBuilder.ToString());
			if(tResult != null) 
			{
				for(int i = 0; i < tResult.Rows.Count; i++)
				{
					Beyond.BeyondInfoData tData;
					tData = new Beyond.BeyondInfoData();
					tData.BeyondNo = (int)tResult.Rows[i]["beyond_no"];
					tData.BeyondRate = (int)tResult.Rows[i]["beyond_rate"];
					tData.BeyondPrice = (int)tResult.Rows[i]["beyond_price"];
					tData.BeyondAddRate = (int)tResult.Rows[i]["beyond_add_rate"];
					tData.BeyondTime = (int)tResult.Rows[i]["beyond_time"];
					
                    BeyondInfoData.Add(tData.BeyondNo, tData);
				}
			}
		}

        if (BeyondInfoData.ContainsKey(beyond_no))
        {
            return BeyondInfoData[beyond_no];
        }
		return new Beyond.BeyondInfoData();
	}

	/// <summary>
	/// Builds every creature record on first use and returns the one for creature_no, or null if it
	/// is unknown. For each creature it reads the joined base, status and skill row, localized
	/// strings from StringManager, and the creature_info_json stats. It then runs one query each
	/// for actions, the passive and combi passives.
	/// </summary>
	public Ability.CreatureInfoData getCreatureData(int creature_no)
	{
		if(CreatureInfoData == null)
		{
            CreatureInfoData = new Dictionary<int, Ability.CreatureInfoData>();
			// The joins expect one status row and one skill row per creature; if the join produced
			// the same creature_no twice, the Add at the end would throw.
			DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select * from INFO_CREATURE a " +
                "inner join INFO_CREATURE_STATUS b " +
                "inner join INFO_CREATURE_SKILL e " +
                "on a.creature_no = b.creature_no " +
                "and e.creature_no = a.creature_no").ToString());

			if(tResult != null) 
			{
				for(int i = 0; i < tResult.Rows.Count; i++)
				{
                    Ability.CreatureInfoData tData = new Ability.CreatureInfoData(false);

                    #region tData 셋팅

                    tData.Info.CharNo = (int)tResult.Rows[i]["creature_no"];

                    // Creature type values outside ENUM_CREATURE_TYPE fall back to MILLE_DEALER,
                    // so rows with an unknown type still load.
                    if (Enum.IsDefined(typeof(ENUM_CREATURE_TYPE), (int)tResult.Rows[i]["creature_type"]))
                        tData.Info.CharType = (ENUM_CREATURE_TYPE)(int)tResult.Rows[i]["creature_type"];
                    else
                        tData.Info.CharType = ENUM_CREATURE_TYPE.MILLE_DEALER;

                    // The creature number as text is the key for every StringManager lookup of
                    // this creature.
                    string tCreatureNo = tData.Info.CharNo.ToString();

                    tData.Info.CharName = SingleInstance<StringManager>.Instance.getCreatureNameString(tCreatureNo);
                    tData.Info.CharTitle = SingleInstance<StringManager>.Instance.getCreatureTitleString(tCreatureNo);

                    // The full name is the title, a space, then the name; for example a title T
                    // and a name N give "T N".
                    tData.Info.CharFullName = CommonNew.StrBuilder.AppendFormat("{0} {1}", tData.Info.CharTitle, tData.Info.CharName).ToString();

                    tData.Info.CharBookNo = (int)tResult.Rows[i]["creature_book"];

                    string tDataString = SingleInstance<StringManager>.Instance.getCreatureVoiceActorString(tCreatureNo);
                    // The voice actor text gets a "CV:" prefix, or the field stays null when
                    // StringManager has no entry.
                    tData.Info.CharVoiceActor = !string.IsNullOrEmpty(tDataString) ? CommonNew.StrBuilder.AppendFormat("CV:{0}", tDataString).ToString() : null;
                    
                    // Atlas names are derived from the creature number; creature 101, for example,
                    // gives Creature_Thum_101_Atlas and StageThum_101_Atlas.
                    tData.Info.CharThumAtlas = CommonNew.StrBuilder.AppendFormat("Creature_Thum_{0}_Atlas", tData.Info.CharNo).ToString();
                    tData.Info.CharStageThumAtlas = CommonNew.StrBuilder.AppendFormat("StageThum_{0}_Atlas", tData.Info.CharNo).ToString();
                    tData.Info.CharRarity = (int)tResult.Rows[i]["creature_rarity"];

                    tData.Info.CharComment = SingleInstance<StringManager>.Instance.getCreatureCommentString(tCreatureNo);
                    tData.Info.CharStory = SingleInstance<StringManager>.Instance.getCreatureStoryString(tCreatureNo);

                    int tAttributeNo = (int)tResult.Rows[i]["creature_attribute"];
                    // Attribute values outside ENUM_CREATURE_ATTRIBUTE fall back to FIRE.
                    Ability.ENUM_CREATURE_ATTRIBUTE tAttribute = Ability.ENUM_CREATURE_ATTRIBUTE.FIRE;
                    if (Enum.IsDefined(typeof(Ability.ENUM_CREATURE_ATTRIBUTE), tAttributeNo))
                        tAttribute = (Ability.ENUM_CREATURE_ATTRIBUTE)tAttributeNo;
                    tData.Info.CharAttribute = tAttribute;

                    tData.Info.StageNoPrevent = (int)tResult.Rows[i]["creature_stage_prevent"];
                    // Unlike type and attribute, the enable value is cast without an IsDefined
                    // check.
                    tData.Info.EnableType = (CharInfoStruct.ENUM_ENABLE_TYPE)(int)tResult.Rows[i]["creature_enable"];
                    tData.Info.EnableDup = (int)tResult.Rows[i]["creature_enable_dup"];

                    tData.ChangeStatus.Power = (int)tResult.Rows[i]["creature_power"];
                    tData.ChangeStatus.fAtt = (float)tResult.Rows[i]["creature_att_rate"];
                    tData.ChangeStatus.fDef = (float)tResult.Rows[i]["creature_def_rate"];
                    tData.ChangeStatus.fHp = (float)tResult.Rows[i]["creature_hp_rate"];

                    tData.Status.fCriRate = (int)tResult.Rows[i]["creature_critical_rate"];
                    tData.Status.fBlockRate = (int)tResult.Rows[i]["creature_block_rate"];

                    // The parsed JSON is kept on Status and given as StatusJson to the skill,
                    // every slide and every passive, so each of them reads its block from the same
                    // object by JsonKey.
                    JSONNode infoJson = JSON.Parse((string)tResult.Rows[i]["creature_info_json"]);

                    tData.Status.statusInfoJson = infoJson;

                    if (infoJson != null)
                    {
                        // A null parse result skips the per-action stats, which then keep whatever
                        // defaults CreatureInfoData(false) sets.
                        CreatureInfoJsonParse(tData, infoJson);
                    }

                    SkillStruct tSkillData = new SkillStruct();
                    // The skill icon name is the skill_type number as text, which also builds the
                    // atlas name Skill_{type}_Atlas.
                    tSkillData.Image = ((int)tResult.Rows[i]["skill_type"]).ToString();
                    tSkillData.SkillAtlas = CommonNew.StrBuilder.AppendFormat("Skill_{0}_Atlas", tSkillData.Image).ToString();

                    tSkillData.Name = SingleInstance<StringManager>.Instance.getCreatureSkillNameString(tCreatureNo);
                    tSkillData.OriginComment = SingleInstance<StringManager>.Instance.getCreatureSkillCommentString(tCreatureNo);
                    tSkillData.SkillHeadText = SingleInstance<StringManager>.Instance.getCreatureSkillHeadLineString(tData.Info.CharNo.ToString());

                    // "skill" matches the top-level block that CreatureInfoJsonParse maps to
                    // ToSkill_1.
                    tSkillData.JsonKey = "skill";
                    tSkillData.StatusJson = tData.Status.statusInfoJson;
                    tSkillData.Level = 0;

                    tData.Skill = tSkillData;

                    // One extra query per creature; with N creatures, the first getCreatureData
                    // call runs the main join plus 3N follow-up queries.
                    DataTable actionResult = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select * from INFO_CREATURE_ACTION where creature_no = {0}", tData.Info.CharNo).ToString());
                    if (actionResult != null && actionResult.Rows.Count > 0)
                    {
                        for (int j = 0; j < actionResult.Rows.Count; j++)
                        {
                            SlideStruct tSlideData = new SlideStruct();
                            tSlideData.SlideKind = (int)actionResult.Rows[j]["action_kind"];
                            tSlideData.Image = ((int)actionResult.Rows[j]["action_type"]).ToString();
                            tSlideData.SkillAtlas = CommonNew.StrBuilder.AppendFormat("Skill_{0}_Atlas", tSlideData.Image).ToString();
                            // Action strings are keyed as creature number and action kind; for
                            // example creature 101 with action_kind 2 gives "101-2".
                            string tActionNo = CommonNew.StrBuilder.AppendFormat("{0}-{1}", tData.Info.CharNo, tSlideData.SlideKind).ToString();
                            tSlideData.Name = SingleInstance<StringManager>.Instance.getCreatureActionNameString(tActionNo);
                            tSlideData.OriginComment = SingleInstance<StringManager>.Instance.getCreatureActionCommentString(tActionNo);
                            tSlideData.SlideInterfaceText = (string)actionResult.Rows[j]["action_interface_text"];
                            tSlideData.SlideHeadText = SingleInstance<StringManager>.Instance.getCreatureActionHeadLineString(tActionNo);

                            tSlideData.StatusJson = tData.Status.statusInfoJson;
                            // The JSON key depends on row position, not on action_kind: the first
                            // row reads "action1", the second "action2", and so on.
                            tSlideData.JsonKey = CommonNew.StrBuilder.AppendFormat("action{0}", j + 1).ToString();
                            tSlideData.Level = 0;
                            tData.Slide.Add(tSlideData);
                        }
                    }


                    //passive
                    DataTable passiveResult = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select * from INFO_CREATURE_PASSIVE where creature_no = {0}", tData.Info.CharNo).ToString());
                    // Only the first passive row is used; any further rows for the same creature
                    // are ignored.
                    if (passiveResult != null && passiveResult.Rows.Count > 0)
                    {
                        DataRow passiveData = passiveResult.Rows[0];

                        string jsonKey = "passive";

                        Skill.ENUM_SKILL_TYPE passiveType = Skill.ENUM_SKILL_TYPE.PASSIVE;
                        // Giant creatures get the PASSIVE_GIANT_MINIMI skill type, while every
                        // other type uses PASSIVE.
                        if (tData.Info.CharType.Equals(ENUM_CREATURE_TYPE.GIANT))
                            passiveType = Skill.ENUM_SKILL_TYPE.PASSIVE_GIANT_MINIMI;

                        PassiveStruct tPassiveData = CreatePassiveInfo(passiveData, tData.Status.statusInfoJson, jsonKey, passiveType);

                        tData.Passive.Add(tPassiveData);
                    }



                    DataTable combiResult = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select * from INFO_CREATURE_COMBI where creature_no = {0}", tData.Info.CharNo).ToString());
                    if (combiResult != null && combiResult.Rows.Count > 0)
                    {
                        for (int combiIndex = 0; combiIndex < combiResult.Rows.Count; combiIndex++)
                        {
                            // Combi keys follow row position, so rows 0, 1 and 2 read
                            // passive_combi1, passive_combi2 and passive_combi3.
                            string jsonKey = CommonNew.StrBuilder2.AppendFormat("passive_combi{0}", combiIndex + 1).ToString();
                            // Only the row at index 1 is typed PASSIVE_COMBI2; every other row,
                            // including any third one, is typed PASSIVE_COMBI1.
                            Skill.ENUM_SKILL_TYPE passiveType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1;
                            if (combiIndex == 1)
                                passiveType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2;


                            // Passes the combi row at combiIndex, together with the shared status
                            // JSON and the key chosen above.
                            PassiveCombi tPassiveData = CreateCombiInfo(combiResult[combiIndex], tData.Status.statusInfoJson, jsonKey, passiveType);

                            tData.Passive.Add(tPassiveData);
                        }
                    }

                    CreatureInfoData.Add(tData.Info.CharNo, tData);
                    #endregion
				}
			}
		}

        if (CreatureInfoData.ContainsKey(creature_no))
        {
            return CreatureInfoData[creature_no];
        }
        // Unlike most lookups here, an unknown creature number returns null rather than a default
        // record.
        return null;
	}

    /// <summary>
    /// Builds a PassiveStruct by reading mode, trigger, option, value, count and cooldown from the
    /// JSON block named by jsonKey, then adds localized text and icon names taken from the passive
    /// row.
    /// </summary>
    public PassiveStruct CreatePassiveInfo(DataRow passiveData, JSONNode jsonInfo, string jsonKey, Skill.ENUM_SKILL_TYPE passiveType)
    {
        EtcOption option = GetPassiveOption(jsonInfo, jsonKey);
        Passive.ENUM_PASSIVE_MODE mode = GetPassiveMode(jsonInfo, jsonKey);
        Passive.ENUM_PASSIVE_TRIGGER trigger = GetPassiveTrigger(jsonInfo, jsonKey);
        float value = GetPassiveValue(jsonInfo, jsonKey);
        int count = GetPassiveCount(jsonInfo, jsonKey);
        float cooldown = GetPassiveCooldown(jsonInfo, jsonKey);

        int creatureNo = (int)passiveData["creature_no"];
        int passiveNo = (int)passiveData["creature_passive_no"];

        // The text key joins creature_no and creature_passive_no; for example "101-1".
        string creaturePassiveNo = CommonNew.StrBuilder.AppendFormat("{0}-{1}", creatureNo, passiveNo).ToString();

        PassiveStruct tPassiveData = new PassiveStruct(passiveType, mode, trigger, option, value, count, cooldown);

        tPassiveData.Name = SingleInstance<StringManager>.Instance.getCreaturePassiveNameString(creaturePassiveNo);
        tPassiveData.OriginComment = SingleInstance<StringManager>.Instance.getCreaturePassiveCommentString(creaturePassiveNo);

        // The icon name is creature_passive_type as text, and the atlas follows the same
        // Skill_{n}_Atlas pattern as skills and actions.
        tPassiveData.Image = ((int)passiveData["creature_passive_type"]).ToString();
        tPassiveData.SkillAtlas = CommonNew.StrBuilder.AppendFormat("Skill_{0}_Atlas", tPassiveData.Image).ToString();

        tPassiveData.JsonKey = jsonKey;
        tPassiveData.StatusJson = jsonInfo;
        tPassiveData.Level = 0;

        return tPassiveData;
    }

    /// <summary>
    /// Same as CreatePassiveInfo, but it also reads the partner creature number and builds a
    /// PassiveCombi. Its text key joins creature_no and creature_combi_no.
    /// </summary>
    public PassiveCombi CreateCombiInfo(DataRow passiveData, JSONNode jsonInfo, string jsonKey, Skill.ENUM_SKILL_TYPE passiveType)
    {
        EtcOption option = GetPassiveOption(jsonInfo, jsonKey);
        Passive.ENUM_PASSIVE_MODE mode = GetPassiveMode(jsonInfo, jsonKey);
        Passive.ENUM_PASSIVE_TRIGGER trigger = GetPassiveTrigger(jsonInfo, jsonKey);
        float value = GetPassiveValue(jsonInfo, jsonKey);
        int count = GetPassiveCount(jsonInfo, jsonKey);
        float cooldown = GetPassiveCooldown(jsonInfo, jsonKey);
        int combiCreature = GetPassiveCombiCreatureNo(jsonInfo, jsonKey);

        int creatureNo = (int)passiveData["creature_no"];
        int combiNo = (int)passiveData["creature_combi_no"];

        string creatureCombiPassiveNo = CommonNew.StrBuilder.AppendFormat("{0}-{1}", creatureNo, combiNo).ToString();

        PassiveCombi tPassiveData = new PassiveCombi(passiveType, mode, trigger, option, value, count, cooldown, combiCreature);

        tPassiveData.Name = SingleInstance<StringManager>.Instance.getCreatureCombiNameString(creatureCombiPassiveNo);
        tPassiveData.OriginComment = SingleInstance<StringManager>.Instance.getCreatureCombiCommentString(creatureCombiPassiveNo);
        // The icon is the partner creature's number, and the atlas is that creature's StageThum
        // atlas, matching the CharStageThumAtlas name built in getCreatureData.
        tPassiveData.Image = combiCreature.ToString();
        tPassiveData.SkillAtlas = CommonNew.StrBuilder1.AppendFormat("StageThum_{0}_Atlas", combiCreature).ToString();

        tPassiveData.JsonKey = jsonKey;
        tPassiveData.StatusJson = jsonInfo;
        tPassiveData.Level = 0;

        return tPassiveData;
    }

    /// <summary>
    /// Maps battle_mode "pvp" to PVP and "raid" to RAID; any other text, or a missing field, gives
    /// BASIC.
    /// </summary>
    Passive.ENUM_PASSIVE_MODE GetPassiveMode(JSONNode jsonInfo, string jsonKey)
    {
        Passive.ENUM_PASSIVE_MODE tEnum = Passive.ENUM_PASSIVE_MODE.BASIC;
        JSONNode tPassiveNode = jsonInfo[jsonKey];
        if (tPassiveNode["battle_mode"] != null)
        {
            string tModeString = (string)tPassiveNode["battle_mode"];
            switch (tModeString)
            {
                case "pvp": tEnum = Passive.ENUM_PASSIVE_MODE.PVP; break;
                case "raid": tEnum = Passive.ENUM_PASSIVE_MODE.RAID; break;
                default: tEnum = Passive.ENUM_PASSIVE_MODE.BASIC; break;
            }
        }
        return tEnum;
    }

    /// <summary>
    /// Returns the partner creature number from the block's creature_no, or 0 when the field is
    /// absent.
    /// </summary>
    int GetPassiveCombiCreatureNo(JSONNode jsonInfo, string jsonKey)
    {
        int result = 0;
        JSONNode tPassiveNode = jsonInfo[jsonKey];
        if (tPassiveNode["creature_no"] != null)
        {
            result = tPassiveNode["creature_no"].AsInt;
        }
        return result;
    }
    
    /// <summary>
    /// Maps the trigger text to the enum; unknown text or a missing field leaves NONE.
    /// </summary>
    Passive.ENUM_PASSIVE_TRIGGER GetPassiveTrigger(JSONNode jsonInfo, string jsonKey)
    {
        Passive.ENUM_PASSIVE_TRIGGER tEnum = Passive.ENUM_PASSIVE_TRIGGER.NONE;
        JSONNode tPassiveNode = jsonInfo[jsonKey];
        if (tPassiveNode["trigger"] != null)
        {
            string tTriggerString = (string)tPassiveNode["trigger"];
            switch (tTriggerString)
            {
                case "action_start": tEnum = Passive.ENUM_PASSIVE_TRIGGER.ACTION_START; break;
                case "skill_start": tEnum = Passive.ENUM_PASSIVE_TRIGGER.SKILL_START; break;
                case "wave": tEnum = Passive.ENUM_PASSIVE_TRIGGER.WAVE; break;
                case "hp": tEnum = Passive.ENUM_PASSIVE_TRIGGER.HP; break;
                case "battle_start": tEnum = Passive.ENUM_PASSIVE_TRIGGER.BATTLE_START; break;
                default: break;
            }
        }
        return tEnum;
    }

    /// <summary>
    /// Returns null unless the block has an "etc" array. That array is read by position: an int,
    /// three floats, and a value-type code at index 4.
    /// </summary>
    EtcOption GetPassiveOption(JSONNode jsonInfo, string jsonKey)
    {
        EtcOption tEnum = null;
        JSONNode tPassiveNode = jsonInfo[jsonKey];
        if (tPassiveNode["etc"] != null)
        {
            JSONNode optionNode = tPassiveNode["etc"];
            tEnum = new EtcOption(optionNode[0].AsInt, optionNode[1].AsFloat, optionNode[2].AsFloat, optionNode[3].AsFloat, ConvertEtcOptionValueType(optionNode[4]), true);
        }
        return tEnum;
    }

    /// <summary>
    /// Defaults to 0 when the block has no "value".
    /// </summary>
    float GetPassiveValue(JSONNode jsonInfo, string jsonKey)
    {
        JSONNode tJson = jsonInfo[jsonKey];
        float tFloat = 0;
        if (tJson["value"] != null)
        {
            tFloat = tJson["value"].AsFloat;
        }
        return tFloat;
    }
    
    /// <summary>
    /// Defaults to 1 rather than 0, so a passive with no "count" field still applies once.
    /// </summary>
    int GetPassiveCount(JSONNode jsonInfo, string jsonKey)
    {
        JSONNode tJson = jsonInfo[jsonKey];
        int tInt = 1;
        if (tJson["count"] != null)
        {
            tInt = tJson["count"].AsInt;
        }
        return tInt;
    }

    /// <summary>
    /// Defaults to 0 when the block has no cooldown.
    /// </summary>
    float GetPassiveCooldown(JSONNode jsonInfo, string jsonKey)
    {
        JSONNode tJson = jsonInfo[jsonKey];
        float tFloat = 0;
        if (tJson["cooldown"] != null)
        {
            tFloat = tJson["cooldown"].AsFloat;
        }
        return tFloat;
    }

    /// <summary>
    /// Codes starting with a map to BASE_EXECUTE_* and codes starting with b map to BASE_TARGET_*,
    /// with 1, 2 and 3 meaning ATT, DEF and HP; for example "b2" gives BASE_TARGET_DEF. Any other
    /// code, including null, gives DEFAULT.
    /// </summary>
    public EtcOption.ENUM_ETC_VALUE_TYPE ConvertEtcOptionValueType(string strType)
    {
        EtcOption.ENUM_ETC_VALUE_TYPE result = EtcOption.ENUM_ETC_VALUE_TYPE.DEFAULT;
        switch (strType)
        {
            case "a1": result = EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_ATT; break;
            case "a2": result = EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_DEF; break;
            case "a3": result = EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_HP; break;
            case "b1": result = EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_ATT; break;
            case "b2": result = EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_DEF; break;
            case "b3": result = EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_HP; break;
        }

        return result;
    }

    /// <summary>
    /// Walks the top-level blocks of creature_info_json and copies each known block's fields into
    /// the matching Status members for basic attack, actions 1 to 4 and the skill.
    /// </summary>
    void CreatureInfoJsonParse(Ability.CreatureInfoData Info, JSONNode infoJson) {
        // These locals are set once, outside the loop. A field missing from a later block
        // therefore keeps the value from the previous block, except for the three add-damage
        // values, which are reset per block.
        float actionDuration = 0f;
        float damageRate = 1.0f;
        float coolTime = 1.0f;
        int soul = 0;
        int multiAttackCount = 1;
        float addDamageToTanker = 0;
        float addDamageToDealer = 0;
        float addDamageToSupport = 0;
        bool isWacveAction = false;

        BattleInfos.EnumAction actionType = BattleInfos.EnumAction.toTouch;
        // Blocks are handled in JSON order, and that order decides which earlier values carry over
        // into later blocks.
        for (int i = 0; i < infoJson.Count; i++) {
            JSONNode tDebugCheck = infoJson[i];
            switch (infoJson[i].Key) {
            case "attack":
                    actionType = BattleInfos.EnumAction.toTouch;
                    break;
                case "action1":
                    actionType = BattleInfos.EnumAction.Action1;
                    break;
                case "action2":
                    actionType = BattleInfos.EnumAction.Action2;
                    break;
                case "action3":
                    actionType = BattleInfos.EnumAction.Action3;
                    break;
                case "action4":
                    actionType = BattleInfos.EnumAction.Action4;
                    break;
                case "skill":
                    actionType = BattleInfos.EnumAction.ToSkill_1;
                    break;
                // Unknown top-level keys, such as the passive blocks, are skipped before anything
                // is reset or written.
                default:
                    continue;
            }
            addDamageToTanker = 0;
            addDamageToDealer = 0;
            addDamageToSupport = 0;
            // Unknown field names inside a block are ignored; the continue only moves on to the
            // next field.
            for (int j = 0; j < infoJson[i].Count; j++) {
                switch (infoJson[i][j].Key) {
                    case "animation_duration":
                        actionDuration = infoJson[i][j].AsFloat;
                        break;
                    case "damage_rate":
                        damageRate = infoJson[i][j].AsFloat;
                        break;
                    case "cooldown":
                        coolTime = infoJson[i][j].AsFloat;
                        break;
                    case "soul":
                        soul = infoJson[i][j].AsInt;
                        break;
                    case "multi_att_count":
                        multiAttackCount = infoJson[i][j].AsInt;
                        break;
                    case "add_damage_tanker":
                        addDamageToTanker = infoJson[i][j].AsFloat;
                        break;
                    case "add_damage_dealer":
                        addDamageToDealer = infoJson[i][j].AsFloat;
                        break;
                    case "add_damage_support":
                        addDamageToSupport = infoJson[i][j].AsFloat;
                        break;
                    case "wave_action":
                        isWacveAction = infoJson[i][j].AsBool;
                        break;
                    default:
                        continue;
                }
            }


            // The wave flag is written only for actions 1 to 4, and soul only for the skill.
            switch (actionType) {
                case BattleInfos.EnumAction.toTouch:
                    Info.Status.actionDurationToTouch = actionDuration;
                    Info.Status.damageToTouch = damageRate;
                    Info.Status.coolDownToTouch = coolTime;
                    Info.Status.multiAttackToTouch = multiAttackCount;
                    Info.Status.addDamageToClassAttack.addDamageToTalker = addDamageToTanker;
                    Info.Status.addDamageToClassAttack.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassAttack.addDamageToSupport = addDamageToSupport;
                    break;
                case BattleInfos.EnumAction.Action1:
                    Info.Status.actionDurationToAction1 = actionDuration;
                    Info.Status.damageToAction1 = damageRate;
                    Info.Status.coolDownToAction1 = coolTime;
                    Info.Status.multiAttackToAction1 = multiAttackCount;
                    Info.Status.isWaveAction1 = isWacveAction;
                    Info.Status.addDamageToClassAction1.addDamageToTalker = addDamageToTanker;
                    Info.Status.addDamageToClassAction1.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassAction1.addDamageToSupport = addDamageToSupport;
                    break;
                case BattleInfos.EnumAction.Action2:
                    Info.Status.actionDurationToAction2 = actionDuration;
                    Info.Status.damageToAction2 = damageRate;
                    Info.Status.coolDownToAction2 = coolTime;
                    Info.Status.multiAttackToAction2 = multiAttackCount;
                    Info.Status.isWaveAction2 = isWacveAction;
                    Info.Status.addDamageToClassAction2.addDamageToTalker = addDamageToTanker;
                    Info.Status.addDamageToClassAction2.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassAction2.addDamageToSupport = addDamageToSupport;
                    break;
                case BattleInfos.EnumAction.Action3:
                    Info.Status.actionDurationToAction3 = actionDuration;
                    Info.Status.damageToAction3 = damageRate;
                    Info.Status.coolDownToAction3 = coolTime;
                    Info.Status.multiAttackToAction3 = multiAttackCount;
                    Info.Status.isWaveAction3 = isWacveAction;
                    Info.Status.addDamageToClassAction3.addDamageToTalker = addDamageToTanker;
                    Info.Status.addDamageToClassAction3.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassAction3.addDamageToSupport = addDamageToSupport;
                    break;
                case BattleInfos.EnumAction.Action4:
                    Info.Status.actionDurationToAction4 = actionDuration;
                    Info.Status.damageToAction4 = damageRate;
                    Info.Status.coolDownToAction4 = coolTime;
                    Info.Status.multiAttackToAction4 = multiAttackCount;
                    Info.Status.isWaveAction4 = isWacveAction;
                    Info.Status.addDamageToClassAction4.addDamageToTalker = addDamageToTanker;
                    Info.Status.addDamageToClassAction4.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassAction4.addDamageToSupport = addDamageToSupport;
                    break;
                // The skill's multi-attack count goes to multiAttackToSkill; the other members use
                // the Skill1 suffix.
                case BattleInfos.EnumAction.ToSkill_1:
                    Info.Status.actionDurationToSkill1 = actionDuration;
                    Info.Status.damageToSkill1 = damageRate;
                    Info.Status.coolDownToSkill1 = coolTime;
                    Info.Status.soulToSkill1 = soul;
                    Info.Status.multiAttackToSkill = multiAttackCount;
                    Info.Status.addDamageToClassSkill.addDamageToTalker = addDamageToTanker;
                    Info.Status.addDamageToClassSkill.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassSkill.addDamageToSupport = addDamageToSupport;
                    break;
            }
        }
    }//  CreatureInfoJsonParse

	/// <summary>
	/// Flattens the book groups into one cached list, keeping only ENABLE creatures, so
	/// COMMING_SOON entries that appear in the book groups are left out here.
	/// </summary>
	public List<Ability> getCreatureBookListData()
	{
		if(CreatureBookListData == null)
		{
			CreatureBookListData = new List<Ability>();
			Dictionary<int, List<Ability>> tCreatureBookData = getCreatureBookData();
			Dictionary<int, List<Ability>>.Enumerator creatureBookEnum = tCreatureBookData.GetEnumerator();

			while(creatureBookEnum.MoveNext()) {
				for(int j=0; j<creatureBookEnum.Current.Value.Count; j++)
                {
                    if(creatureBookEnum.Current.Value[j].mInfo.EnableType == CharInfoStruct.ENUM_ENABLE_TYPE.ENABLE)
                        CreatureBookListData.Add(creatureBookEnum.Current.Value[j]);
                }
			}
		}
		return CreatureBookListData;
	}

	/// <summary>
	/// Groups creatures of type below 5 by their book number, keeping ENABLE and COMMING_SOON
	/// entries whose Ability initialized.
	/// </summary>
	public Dictionary<int, List<Ability>> getCreatureBookData()
	{
		if(CreatureBookData == null)
		{
            CreatureBookData = new Dictionary<int, List<Ability>>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select creature_no, creature_book from INFO_CREATURE where creature_type < 5");
			if(tResult != null) 
			{
				for(int i = 0; i < tResult.Rows.Count; i++)
				{
					int tIndex = (int)tResult.Rows[i]["creature_no"];
                    int tBookIndex = (int)tResult.Rows[i]["creature_book"];

                    // A book's list is created before the creature is checked, so a book whose
                    // creatures are all skipped is still present with an empty list.
                    if (!CreatureBookData.ContainsKey(tBookIndex))
                    {
                        CreatureBookData[tBookIndex] = new List<Ability>();
                    }


                    Ability tAbility = new Ability(tIndex);
                    // Only initialized abilities are kept; any other enable type is left out.
                    if (tAbility.IsInit)
                    {
                        switch (tAbility.mInfo.EnableType)
                        {
                            case CharInfoStruct.ENUM_ENABLE_TYPE.COMMING_SOON:
                            case CharInfoStruct.ENUM_ENABLE_TYPE.ENABLE:
                                CreatureBookData[tBookIndex].Add(tAbility);
                                break;
                        }
                    }
				}
			}
		}
        return CreatureBookData;
	}

	/// <summary>
	/// Forces the creature table to load and then builds one Ability per known creature number,
	/// including every type, unlike the book lists.
	/// </summary>
	public List<Ability> getAllCreatureList()
	{
		if(AllCreatureData == null)
		{
			getCreatureData(0);
			AllCreatureData = new List<Ability>();

			Dictionary<int, Ability.CreatureInfoData>.Enumerator tEnum = CreatureInfoData.GetEnumerator();
			while(tEnum.MoveNext()) {
				Ability tAbility = new Ability(tEnum.Current.Key);
				AllCreatureData.Add(tAbility);
			}
		}

		return AllCreatureData;
	}
	
	/// <summary>
	/// Loads INFO_BUFF once; an unknown buff number gets a fresh default BuffInfoData.
	/// </summary>
	public Buff.BuffInfoData getBuffInfoData(int BuffNo)
	{
		if(BuffInfoData == null)
		{
            BuffInfoData = new Dictionary<int, Buff.BuffInfoData>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_BUFF");
			if(tResult != null) 
			{				
				for(int i = 0; i < tResult.Rows.Count; i++)
				{
                    int tIndex = (int)tResult.Rows[i]["buff_no"];
                    Buff.BuffInfoData infoData = new Buff.BuffInfoData();

                    string BuffType = (string)tResult.Rows[i]["buff_type"];
                    string BuffDetailType = (string)tResult.Rows[i]["buff_detail_type"];

                    // The type is stored as a name string; names not in ENUM_BUFF_TYPE give NONE.
                    infoData.BuffType = Buff.ENUM_BUFF_TYPE.NONE;
					if(Enum.IsDefined(typeof(Buff.ENUM_BUFF_TYPE), BuffType)) {
                        infoData.BuffType = (Buff.ENUM_BUFF_TYPE)System.Enum.Parse(typeof(Buff.ENUM_BUFF_TYPE), BuffType);
					}
                    // An unknown detail name leaves BuffDetailType at its default instead of
                    // skipping the row.
                    if(Enum.IsDefined(typeof(Buff.ENUM_BUFF_DETAIL_TYPE), BuffDetailType)) {
                        infoData.BuffDetailType = (Buff.ENUM_BUFF_DETAIL_TYPE)System.Enum.Parse(typeof(Buff.ENUM_BUFF_DETAIL_TYPE), BuffDetailType);
					}
                    infoData.BuffValue = (int)tResult.Rows[i]["buff_value"];
                    infoData.BuffIncreasePrice = (int)tResult.Rows[i]["buff_increase_price"];
					infoData.BuffCount = (int)tResult.Rows[i]["buff_count"];
					
                    BuffInfoData.Add(tIndex, infoData);
				}
			}
		}

        if (BuffInfoData.ContainsKey(BuffNo))
        {
            return BuffInfoData[BuffNo];
        }
		return new Buff.BuffInfoData();

	}

	/// <summary>
	/// Loads INFO_EQUIP once. Rows whose type or detail name is not a defined enum name are skipped
	/// entirely, and an unknown number gets a fresh default EquipInfoData.
	/// </summary>
	public Equip.EquipInfoData getEquipInfoData(int EquipNo)
	{
		if(EquipInfoData == null)
		{
            EquipInfoData = new Dictionary<int, Equip.EquipInfoData>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_EQUIP");
			if(tResult != null) 
			{				
				for(int i = 0; i < tResult.Rows.Count; i++)
				{
                    int tIndex = (int)tResult.Rows[i]["equip_no"];
					Equip.EquipInfoData infoData = new Equip.EquipInfoData();

					string sCSVEquipType = (string)tResult.Rows[i]["equip_type"];
					string sCSVDetailType = (string)tResult.Rows[i]["equip_detail_type"];
                    int sCSVGroup = (int)tResult.Rows[i]["equip_group"];
                    int sCSVOptionCount = (int)tResult.Rows[i]["equip_rand_option_count"];
                    // Both option columns are parsed before the enum checks, so a row that is
                    // skipped later has still had its JSON parsed.
                    JSONNode sCSVMainOption = JSON.Parse((string)tResult.Rows[i]["equip_main_option"]);
                    JSONNode sCSVRandOption = JSON.Parse((string)tResult.Rows[i]["equip_rand_option"]);


					if(Enum.IsDefined(typeof(Equip.ENUM_EQUIP_TYPE), sCSVEquipType)) {
						infoData.EquipType = (Equip.ENUM_EQUIP_TYPE)System.Enum.Parse(typeof(Equip.ENUM_EQUIP_TYPE), sCSVEquipType);
					}else{
						continue;
					}
					if(Enum.IsDefined(typeof(Equip.ENUM_EQUIP_DETAIL_TYPE), sCSVDetailType)) {
                        bool tIsOne = true;
						infoData.EquipDetailType = (Equip.ENUM_EQUIP_DETAIL_TYPE)System.Enum.Parse(typeof(Equip.ENUM_EQUIP_DETAIL_TYPE), sCSVDetailType);
						// The detail type decides which creature types may wear the item. Sword,
						// lance and plate are for tankers; hammer, bow and leather for both dealer
						// types; staff and lob for both supporter types.
						switch(infoData.EquipDetailType)
						{
							case Equip.ENUM_EQUIP_DETAIL_TYPE.SWORD:
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.TANKER);
                                infoData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.TANKER;
								break;
							case Equip.ENUM_EQUIP_DETAIL_TYPE.HAMMER:
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.MILLE_DEALER);
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.RANGE_DEALER);
                                infoData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.DEALER;
								break;
							case Equip.ENUM_EQUIP_DETAIL_TYPE.LANCE:
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.TANKER);
                                infoData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.TANKER;
								break;
							case Equip.ENUM_EQUIP_DETAIL_TYPE.BOW:
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.MILLE_DEALER);
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.RANGE_DEALER);
                                infoData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.DEALER;
								break;
							case Equip.ENUM_EQUIP_DETAIL_TYPE.STAFF:
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER);
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_BUFFER);
                                infoData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.SUPPORTER;
                                break;
							case Equip.ENUM_EQUIP_DETAIL_TYPE.PLATE:
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.TANKER);
                                infoData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.TANKER;
								break;
							case Equip.ENUM_EQUIP_DETAIL_TYPE.LEATHER:
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.MILLE_DEALER);
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.RANGE_DEALER);
                                infoData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.DEALER;
								break;
							case Equip.ENUM_EQUIP_DETAIL_TYPE.LOB:
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_BUFFER);
                                infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER);
                                infoData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.SUPPORTER;
								break;
                            // Accessories fit all five creature types, have no simple type (NONE),
                            // and are the only case that clears IsCreatureTypeOne.
                            case Equip.ENUM_EQUIP_DETAIL_TYPE.ACC:
                            case Equip.ENUM_EQUIP_DETAIL_TYPE.ACC_ATT:
                            case Equip.ENUM_EQUIP_DETAIL_TYPE.ACC_DEF:
                                {
                                    tIsOne = false;
                                    infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.TANKER);
                                    infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.MILLE_DEALER);
                                    infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.RANGE_DEALER);
                                    infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER);
                                    infoData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_BUFFER);

                                    infoData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.NONE;
                                }
                                break;
						}
                        // A defined detail type not listed in the switch still gets
                        // IsCreatureTypeOne true but no allowed creature types.
                        infoData.IsCreatureTypeOne = tIsOne;
					}else{
						continue;
					}

                    infoData.EquipGroup = sCSVGroup;
                    infoData.EquipRandOptionCount = sCSVOptionCount;
                    // Each element of the main and random option arrays becomes an Equip.Option,
                    // in array order.
                    for (int j = 0; j < sCSVMainOption.Count; j++)
                    {
                        infoData.EquipMainOptionList.Add(new Equip.Option(sCSVMainOption[j]));
                    }
                    for (int j = 0; j < sCSVRandOption.Count; j++)
                    {
                        infoData.EquipRandOptionList.Add(new Equip.Option(sCSVRandOption[j]));
                    }
					
                    EquipInfoData.Add(tIndex, infoData);
				}
			}
		}

        if (EquipInfoData.ContainsKey(EquipNo))
        {
            return EquipInfoData[EquipNo];
        }
        return new Equip.EquipInfoData();
	}

    /// <summary>
    /// Loads INFO_ITEM into both the dictionary and the ordered list in one pass. An unknown number
    /// returns null, which getShopItemNoList uses to drop item numbers that do not exist.
    /// </summary>
    public Item.ItemInfoData getItemInfoData(int No)
    {
        if (ItemInfoData == null)
        {
            ItemInfoData = new Dictionary<int, Item.ItemInfoData>();
            ItemInfoListData = new List<Item.ItemInfoData>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_ITEM");
            if (tResult != null && tResult.Rows.Count > 0)
            {
                for (int i = 0; i < tResult.Rows.Count; i++)
                {
                    DataRow tData = tResult.Rows[i];
                    

                    Item.ItemInfoData tInfo = new Item.ItemInfoData(tData);

                    // A repeated ItemNo would make Add throw, so item numbers are expected to be
                    // unique.
                    ItemInfoData.Add(tInfo.ItemNo, tInfo);
                    ItemInfoListData.Add(tInfo);
                }
            }
        }

        if (ItemInfoData.ContainsKey(No))
        {
            return ItemInfoData[No];
        }

        return null;
    }

	/// <summary>
	/// Groups INFO_SEASON_REWARD rows by reward_type, each group in ascending reward_no order; an
	/// unknown type returns null.
	/// </summary>
	public List<SeasonReward> getSeasonRewardList(string Key)
	{
		if(SeasonRewardData == null)
		{
			SeasonRewardData = new Dictionary<string, List<SeasonReward>>();

			DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_SEASON_REWARD order by reward_no asc");
			for(int i = 0; i < tResult.Rows.Count; i++)
			{
				DataRow tData = tResult.Rows[i];
				string tRewardType = (string)tData["reward_type"];

                SeasonReward tInfo = new SeasonReward(tData);

                if (!SeasonRewardData.ContainsKey(tRewardType))
                {
					SeasonRewardData.Add(tRewardType, new List<SeasonReward>());
				}
				SeasonRewardData[tRewardType].Add(tInfo);
			}
		}
        if (SeasonRewardData.ContainsKey(Key))
        {
            return SeasonRewardData[Key];
        }
		return null;
	}


    /// <summary>
    /// Gathers every league's season rewards, tagging each one with its league number.
    /// </summary>
    public List<RumbleBattleSeasonReward> getRumbleBattleSeasonRewardList()
    {
        if (RumbleBattleSeasonRewardData == null)
        {
            RumbleBattleSeasonRewardData = new List<RumbleBattleSeasonReward>();

            Dictionary<int, RoyalRumble.RoyalRumbleLeague> tDataDic = getRoyalRumbleLeagueDictionaryData();
            Dictionary<int, RoyalRumble.RoyalRumbleLeague>.Enumerator tEnum = tDataDic.GetEnumerator();
            while (tEnum.MoveNext())
            {
                // Reward types for rumble leagues are named "RB" plus the league number; for
                // example league 3 reads type "RB3".
                List<SeasonReward> tRewardData = getSeasonRewardList(CommonNew.StrBuilder.AppendFormat("RB{0}", tEnum.Current.Key).ToString());
                // Logs each lookup key to the Unity console.
                Debug.Log(CommonNew.StrBuilder.AppendFormat("RB{0}", tEnum.Current.Key).ToString());
                for (int i = 0; i < tRewardData.Count; i++)
				{
                    RumbleBattleSeasonReward tData = new RumbleBattleSeasonReward(tRewardData[i], tEnum.Current.Key);

                    // Each reward is inserted at the front, so the final list is the reverse of
                    // the order in which leagues and rewards were visited.
                    RumbleBattleSeasonRewardData.Insert(0, tData);
				}
            }
        }

        return RumbleBattleSeasonRewardData;
    }


    /// <summary>
    /// On first use, turns every INFO_SHOP row's JSON list into item numbers for that shop; it
    /// returns null for an unknown shop number.
    /// </summary>
    List<int> getShopItemNoList(int Key)
    {
        if (ShopItemNoList == null)
        {
            ShopItemNoList = new Dictionary<int, List<int>>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_SHOP");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tData = tResult.Rows[i];
                int tShopNo = (int)tData["shop_no"];

                JSONNode tItemData = JSON.Parse((string)tData["shop_data"]);
                List<int> tItemList = new List<int>();
                for (int j = 0; j < tItemData.Count; j++)
                {
                    JSONNode tJson = tItemData[j];
                    JSONNode tRarity = tJson["item_no"];

                    // An item_no entry is either a single number or a two-element [first, last]
                    // range.
                    switch (tRarity.ValueType)
                    {
                        case JSONBinaryTag.Array:
                            // The range includes both ends; for example [100, 103] checks 100,
                            // 101, 102 and 103. Numbers missing from the item table are skipped.
                            for (int tItemNo = tRarity[0].AsInt; tItemNo <= tRarity[1].AsInt; tItemNo++)
                            {
                                Item.ItemInfoData tItemInfo = getItemInfoData(tItemNo);
                                if (tItemInfo != null)
                                {
                                    tItemList.Add(tItemInfo.ItemNo);
                                }
                            }
                            break;
                        default:
                            // A single number is kept only if the item table knows it.
                            Item.ItemInfoData tInfo = getItemInfoData(tRarity.AsInt);
                            if(tInfo != null)
                            {
                                tItemList.Add(tInfo.ItemNo);
                            }
                            break;
                    }
                }

                ShopItemNoList.Add(tShopNo, tItemList);
            }
        }

        if (ShopItemNoList.ContainsKey(Key))
        {
            return ShopItemNoList[Key];
        }
        return null;
    }


    /// <summary>
    /// Forces the stage load and returns the whole map of main number to stage level to stages.
    /// </summary>
    public Dictionary<int, Dictionary<int, List<Stage>>> getDungeonData()
	{
		getStageData(0);
		return StageData;
	}


	
    /// <summary>
    /// Builds the nested stage map and a material drop index on the first call, then returns the
    /// level groups for MainNo, or null when that main number has none.
    /// </summary>
    public Dictionary<int, List<Stage>> getStageData(int MainNo)
	{
		if(StageData == null)
		{
            StageData = new Dictionary<int, Dictionary<int, List<Stage>>>();

			// Joins each stage with its data row on main and sub number. Rows are ordered by level
			// and then sub number, so each level group starts with its lowest sub number.
			DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select A.stage_area_info, A.stage_main_no, B.* " +
				"from INFO_STAGE as A, INFO_STAGE_DATA as B " +
				"where A.stage_main_no = B.stage_main_no " +
				"and A.stage_sub_no = B.stage_sub_no " +
				"order by B.stage_level,B.stage_sub_no asc").ToString());
			
			for(int i = 0; i < tResult.Rows.Count; i++)
			{
				DataRow tData = tResult.Rows[i];

                Stage tInfo = new Stage(tData);

                if (!StageData.ContainsKey(tInfo.MainNo))
                {
                    StageData.Add(tInfo.MainNo, new Dictionary<int, List<Stage>>());
                }
                if (!StageData[tInfo.MainNo].ContainsKey(tInfo.StageLevel))
                {
                    StageData[tInfo.MainNo].Add(tInfo.StageLevel, new List<Stage>());
                }
				StageData[tInfo.MainNo][tInfo.StageLevel].Add(tInfo);
			}

			// Temporary index from material item number to main number to the list of stage levels
			// that drop it.
			Dictionary<int,Dictionary<int, List<int>>> stageDropData = new Dictionary<int, Dictionary<int, List<int>>>();
            Dictionary<int, Dictionary<int, List<Stage>>>.Enumerator enumerData = StageData.GetEnumerator();
			while(enumerData.MoveNext())
			{
                Dictionary<int, List<Stage>>.Enumerator dropData = enumerData.Current.Value.GetEnumerator();
				while(dropData.MoveNext())
				{
					if(dropData.Current.Value.Count > 0)
					{
						// Only the first stage of each level group is read for drops, so every
						// level is assumed to share that stage's drop list.
						List<Item> dropList = dropData.Current.Value[0].StageDropList;

						for(int dropIndex = 0; dropIndex < dropList.Count; dropIndex++)
						{
							// Only MATERIAL items are indexed here; recipe drops are linked
							// separately in getCombineData.
							if(dropList[dropIndex].ItemType.Equals(Item.ENUM_ITEM_TYPE.MATERIAL))
							{
                                if (!stageDropData.ContainsKey(dropList[dropIndex].ItemNo))
                                {
                                    stageDropData.Add(dropList[dropIndex].ItemNo, new Dictionary<int, List<int>>());
								}
                                if (!stageDropData[dropList[dropIndex].ItemNo].ContainsKey(enumerData.Current.Key))
                                {
                                    stageDropData[dropList[dropIndex].ItemNo].Add(enumerData.Current.Key, new List<int>());
								}
								stageDropData[dropList[dropIndex].ItemNo][enumerData.Current.Key].Add(dropData.Current.Key);
							}
						}
					}
				}
			}

            // Turns the index into one display string per material. Each main number becomes a
            // line with the localized area name followed by the localized level names in brackets,
            // separated by commas.
            StageMaterialDropDic = new Dictionary<int, string>();
			Dictionary<int, Dictionary<int, List<int>>>.Enumerator dicEnum = stageDropData.GetEnumerator();
			while(dicEnum.MoveNext())
			{
                System.Text.StringBuilder sb = CommonNew.StrBuilder1;
                Dictionary<int, List<int>>.Enumerator listEnum = dicEnum.Current.Value.GetEnumerator();
                
				while(listEnum.MoveNext())
				{
                    // A line break is added before every area except the first. For example, a
                    // material dropped in area 2 at levels 1 and 3 becomes the WorldMapArea2 text
                    // followed by the StageInfoLevel1 and StageInfoLevel3 texts inside brackets.
                    if (sb.Length > 0)
						sb.AppendLine();
                    sb.Append(SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("WorldMapArea{0}", (listEnum.Current.Key)).ToString()));
					sb.Append('(');
					for(int dataIndex = 0; dataIndex < listEnum.Current.Value.Count; dataIndex++)
					{
						if(dataIndex > 0)
							sb.Append(',');
                        sb.Append(SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("StageInfoLevel{0}", listEnum.Current.Value[dataIndex]).ToString()));
					}
					sb.Append(')');
				}
                StageMaterialDropDic.Add(dicEnum.Current.Key, sb.ToString());
			}
		}

        if (StageData.ContainsKey(MainNo))
        {
            return StageData[MainNo];
        }
		return null;
	}


	/// <summary>
	/// Ensures the stage data and drop index exist, then returns the prebuilt drop text, or null
	/// for an item that is not a material drop.
	/// </summary>
	public string getStageDropMaterialInfo(int ItemNo)
	{
        getStageData(0);
		if(StageMaterialDropDic.ContainsKey(ItemNo))
			return StageMaterialDropDic[ItemNo];

		return null;
	}



	/// <summary>
	/// Loads INFO_GIANT once, keyed by each record's GiantNo, and returns the shared dictionary.
	/// </summary>
	public Dictionary<int, Giant.GiantInfoData> getGiantDicData()
	{
		if(GiantInfoData == null)
		{
            GiantInfoData = new Dictionary<int, Giant.GiantInfoData>();

			DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GIANT");
			for(int i = 0; i < tResult.Rows.Count; i++) {
                Giant.GiantInfoData tInfo = new Giant.GiantInfoData(tResult.Rows[i]);
				GiantInfoData.Add(tInfo.GiantNo, tInfo);
			}
		}
		return GiantInfoData;
	}

    /// <summary>
    /// Builds the tutorial dictionary once. All rows are collected into a temporary list, sorted
    /// with the RecerseDisc_Tutorial comparer, and then added in that sorted order under each
    /// entry's Key.
    /// </summary>
    public Dictionary<string, TutorialManager.TutorialInfoData> getTutorialDicData()
    {
        if (TutorialInfoData == null)
        {
            TutorialInfoData = new Dictionary<string, TutorialManager.TutorialInfoData>();

            List<TutorialManager.TutorialInfoData> tTempData = new List<TutorialManager.TutorialInfoData>();
            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_TUTORIAL");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                TutorialManager.TutorialInfoData tInfo = new TutorialManager.TutorialInfoData(tResult.Rows[i]);
                string tKey = (string)tResult.Rows[i]["tutorial_key"];
                if (!TutorialInfoData.ContainsKey(tKey))
                {
                    tTempData.Add(tInfo);
                }
            }
            tTempData.Sort(new TutorialManager.TutorialInfoData.RecerseDisc_Tutorial());
            for (int i = 0; i < tTempData.Count; i++)
            {
                // A Key that appears twice would make Add throw.
                TutorialInfoData.Add(tTempData[i].Key, tTempData[i]);
            }
        }

        return TutorialInfoData;
    }

	/// <summary>
	/// An unknown giant number gets a fresh default GiantInfoData rather than null.
	/// </summary>
	public Giant.GiantInfoData getGiantData(int GiantNo)
	{
		Dictionary<int, Giant.GiantInfoData> tDataDic = getGiantDicData();
        if (tDataDic.ContainsKey(GiantNo))
        {
            return GiantInfoData[GiantNo];
        }	
		return new Giant.GiantInfoData();
	}
    
    
    /// <summary>
    /// Loads INFO_EVENT once, parsing each event_data column as JSON and keying the result by event
    /// name; an unknown name returns null.
    /// </summary>
    public UserEvent.InfoEventData getEventData(string EventName)
    {
        if (EventData == null)
        {
            EventData = new Dictionary<string, UserEvent.InfoEventData>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_EVENT");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                string tEventName = (string)tResult.Rows[i]["event_name"];
                JSONNode tEventData = JSON.Parse((string)tResult.Rows[i]["event_data"]);
                UserEvent.InfoEventData tInfo = new UserEvent.InfoEventData(tEventName, tEventData);
                EventData.Add(tEventName, tInfo);
            }
        }

        if (EventData.ContainsKey(EventName))
        {
            return EventData[EventName];
        }    
        return null;
    }

	/// <summary>
	/// Loads the gate defence table if needed and returns the number of gates held.
	/// </summary>
	public int getGateDefenceTotalCount()
	{
        if (GateDefenceInfoData == null)
        {
            GateDefenceInfoData = new Dictionary<int, GateDefence.InfoGateDefence>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GATE_DEFENCE");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                int tGateNo = (int)tResult.Rows[i]["gate_no"];
                // The second argument is true only for the last row in query order, so exactly one
                // gate is flagged when the table has rows.
                GateDefence.InfoGateDefence tInfo = new GateDefence.InfoGateDefence(tResult.Rows[i], tResult.Rows.Count == i + 1);

                GateDefenceInfoData.Add(tGateNo, tInfo);
            }
        }
        return GateDefenceInfoData.Count;
	}

    /// <summary>
    /// Loads the gates through getGateDefenceTotalCount if needed; an unknown gate number returns
    /// null.
    /// </summary>
    public GateDefence.InfoGateDefence getGateDefenceData(int GateNo)
    {
        if (GateDefenceInfoData == null)
        {
            getGateDefenceTotalCount();
        }

        if (GateDefenceInfoData.ContainsKey(GateNo))
        {
            return GateDefenceInfoData[GateNo];
        }
        return null;
    }

    /// <summary>
    /// Passing 0 only forces the load; the return value is ignored.
    /// </summary>
    public Dictionary<int, GateDefence.InfoGateDefence> getGateDefenceDicData()
    {
        getGateDefenceData(0);
        return GateDefenceInfoData;
    }

    /// <summary>
    /// Rewards are cached in ascending gate_reward_count order, the order callers receive them in.
    /// </summary>
    public List<GateDefenceReward.InfoGateDefenceReward> getGateDefenceRewardData()
    {
        if (GateDefenceRewardInfoData == null)
        {
            GateDefenceRewardInfoData = new List<GateDefenceReward.InfoGateDefenceReward>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GATE_DEFENCE_REWARD order by gate_reward_count asc");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                GateDefenceReward.InfoGateDefenceReward tInfo = new GateDefenceReward.InfoGateDefenceReward(tResult.Rows[i]);

                GateDefenceRewardInfoData.Add(tInfo);
            }
        }
        return GateDefenceRewardInfoData;
    }

    /// <summary>
    /// Loads INFO_RARITY_PULL once, keyed by pull_no; an unknown number returns null.
    /// </summary>
    public Item_Pull.ItemPullData getPullData(int ItemParam)
    {
        if (PullData == null)
        {
            PullData = new Dictionary<int, Item_Pull.ItemPullData>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_RARITY_PULL");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                Item_Pull.ItemPullData tData = new Item_Pull.ItemPullData(tResult.Rows[i]);
                int tParam = (int)tResult.Rows[i]["pull_no"];

                PullData.Add(tParam, tData);
            }
        }

        if (PullData.ContainsKey(ItemParam))
        {
            return PullData[ItemParam];
        }
        return null;
    }

    /// <summary>
    /// Loads INFO_PREMIUM_PACKAGE once, keyed by package_no; an unknown number returns null.
    /// </summary>
    public PremiumPackage.PremimuPackageData getPremiumPackageData(int ItemParam)
    {
        if (PremiumPackageData == null)
        {
            PremiumPackageData = new Dictionary<int, PremiumPackage.PremimuPackageData>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_PREMIUM_PACKAGE");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                PremiumPackage.PremimuPackageData tData = new PremiumPackage.PremimuPackageData(tResult.Rows[i]);
                int tParam = (int)tResult.Rows[i]["package_no"];

                PremiumPackageData.Add(tParam, tData);
            }
        }

        if (PremiumPackageData.ContainsKey(ItemParam))
        {
            return PremiumPackageData[ItemParam];
        }
        return null;
    }

    public List<Legend.LegendData> getLegendData()
    {
        if (LegendData == null)
        {
            LegendData = new List<Legend.LegendData>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_LEGEND");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                Legend.LegendData tData = new Legend.LegendData(tResult.Rows[i]);

                LegendData.Add(tData);
            }
        }

        return LegendData;
    }

    /// <summary>
    /// Keyed by the SummonNo that the record reads from its own row, not by a column read here.
    /// </summary>
    public CreatureSummon.CreatureSummonInfoData getCreatureSummonData(int ItemParam)
    {
        if (CreatureSummonData == null)
        {
            CreatureSummonData = new Dictionary<int, CreatureSummon.CreatureSummonInfoData>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_CREATURE_SUMMON");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                CreatureSummon.CreatureSummonInfoData tData = new CreatureSummon.CreatureSummonInfoData(tResult.Rows[i]);

                CreatureSummonData.Add(tData.SummonNo, tData);
            }
        }

        if (CreatureSummonData.ContainsKey(ItemParam))
        {
            return CreatureSummonData[ItemParam];
        }
        return null;
    }

    public List<Popup_Squad.BookTab> getCreatureBookTabData()
    {
        if (CreatureBookTabData == null)
        {
            CreatureBookTabData = new List<Popup_Squad.BookTab>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_BOOK_ETC");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                Popup_Squad.BookTab tData = new Popup_Squad.BookTab(tResult.Rows[i]);

                CreatureBookTabData.Add(tData);
            }
        }

        return CreatureBookTabData;
    }

	/// <summary>
	/// Loads the payment keys for the current store platform once, filtering by the enum's integer
	/// value, and fills both the number map and the ordered key list.
	/// </summary>
	public string getPaymentKey(int KeyNo)
	{
		if(PayKeyData == null)
		{
            PayKeyData = new Dictionary<int, string>();
			PayKeyList = new List<string>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select pay_key_no, pay_key from INFO_PAYMENT_KEY where pay_platform = {0}", (int)SingleInstance<GameManager>.Instance.GameStore).ToString());
			for(int i = 0; i < tResult.Rows.Count; i++)
			{
                int tParam = (int)tResult.Rows[i]["pay_key_no"];
                string tData = (string)tResult.Rows[i]["pay_key"];
				
                PayKeyData.Add(tParam, tData);
				// PayKeyList keeps the query order and holds the same keys as PayKeyData.
				PayKeyList.Add(tData);
			}
		}
        if (PayKeyData.ContainsKey(KeyNo))
        {
            return PayKeyData[KeyNo];
        }
		return null;
	}

	/// <summary>
	/// Passing 0 only forces the load, then the shared list is returned.
	/// </summary>
	public List<string> getPaymentKeyList()
	{
		getPaymentKey(0);
		return PayKeyList;
	}

    /// <summary>
    /// Returns 0 until setPayPrice has filled the table, and for unknown keys.
    /// </summary>
    public float getPaymentPrice(string key)
    {
        if(PayPriceData != null && PayPriceData.ContainsKey(key))
        {
            return PayPriceData[key];
        }
        return 0f;
    }
    /// <summary>
    /// Returns the string "0" rather than an empty string when no price text is known.
    /// </summary>
    public string getPaymentPriceString(string key)
    {
        if (PayPriceStringData != null && PayPriceStringData.ContainsKey(key))
        {
            return PayPriceStringData[key];
        }
        return "0";
    }
    /// <summary>
    /// Returns an empty string until setPayCurrency has run, and for unknown keys.
    /// </summary>
    public string getPaymentCurrency(string key)
    {
        if (PayPriceCurrencyData != null && PayPriceCurrencyData.ContainsKey(key))
        {
            return PayPriceCurrencyData[key];
        }
        return string.Empty;
    }

    /// <summary>
    /// Expects a JSON array of [key, price] pairs, such as [["k1","1.99"]]. Only the first two
    /// platform cases read it; the other two platforms leave the table unchanged.
    /// </summary>
    public void setPayPrice(string data)
    {
        JSONNode tJson = JSON.Parse(data);

        if (PayPriceData == null)
            PayPriceData = new Dictionary<string, float>();

        switch (SingleInstance<GameManager>.Instance.GameStore)
        {
            case GameManager.ENUM_STORE_PLATFORM.APP_STORE:
                for (int i = 0; i < tJson.Count; i++)
                {
                    string tKey = tJson[i][0].Value;
                    // Unlike the client tuning values, this float.Parse uses the current culture.
                    float tPrice = float.Parse(tJson[i][1].Value);

                    // Add throws on a key already in the table, so calling this twice with
                    // overlapping keys fails partway through.
                    PayPriceData.Add(tKey, tPrice);
                }
                break;
            case GameManager.ENUM_STORE_PLATFORM.GOOGLE_STORE:
                for (int i = 0; i < tJson.Count; i++)
                {
                    string tKey = tJson[i][0].Value;
                    float tPrice = float.Parse(tJson[i][1].Value);

                    PayPriceData.Add(tKey, tPrice);
                }
                break;
            case GameManager.ENUM_STORE_PLATFORM.ONE_STORE:
                break;
            case GameManager.ENUM_STORE_PLATFORM.CULTURELAND_STORE:
                break;
		}
    }
    /// <summary>
    /// Same pair format and platform rules as setPayPrice, but it stores the price text as given.
    /// </summary>
    public void setPayPriceString(string data)
    {
        JSONNode tJson = JSON.Parse(data);

        if (PayPriceStringData == null)
            PayPriceStringData = new Dictionary<string, string>();

        switch (SingleInstance<GameManager>.Instance.GameStore)
        {
            case GameManager.ENUM_STORE_PLATFORM.APP_STORE:
                for (int i = 0; i < tJson.Count; i++)
                {
                    string tKey = tJson[i][0].Value;
                    string tStr = tJson[i][1].Value;

                    PayPriceStringData.Add(tKey, tStr);
                }
                break;
            case GameManager.ENUM_STORE_PLATFORM.GOOGLE_STORE:
                for (int i = 0; i < tJson.Count; i++)
                {
                    string tKey = tJson[i][0].Value;
                    string tStr = tJson[i][1].Value;

                    PayPriceStringData.Add(tKey, tStr);
                }
                break;
            case GameManager.ENUM_STORE_PLATFORM.ONE_STORE:
                break;
            case GameManager.ENUM_STORE_PLATFORM.CULTURELAND_STORE:
                break;
        }
    }
    /// <summary>
    /// Same pair format and platform rules, storing each key's currency text.
    /// </summary>
    public void setPayCurrency(string data)
    {
        JSONNode tJson = JSON.Parse(data);

        if (PayPriceCurrencyData == null)
            PayPriceCurrencyData = new Dictionary<string, string>();

        switch (SingleInstance<GameManager>.Instance.GameStore)
        {
            case GameManager.ENUM_STORE_PLATFORM.APP_STORE:
                for (int i = 0; i < tJson.Count; i++)
                {
                    string tKey = tJson[i][0].Value;
                    string tCurrency = tJson[i][1].Value;

                    PayPriceCurrencyData.Add(tKey, tCurrency);
                }
                break;
            case GameManager.ENUM_STORE_PLATFORM.GOOGLE_STORE:
                for (int i = 0; i < tJson.Count; i++)
                {
                    string tKey = tJson[i][0].Value;
                    string tCurrency = tJson[i][1].Value;

                    PayPriceCurrencyData.Add(tKey, tCurrency);
                }
                break;
            case GameManager.ENUM_STORE_PLATFORM.ONE_STORE:
                break;
            case GameManager.ENUM_STORE_PLATFORM.CULTURELAND_STORE:
                break;
        }
    }

    /// <summary>
    /// Loads the mail texts for the current game language once, keyed by mail type; an unknown type
    /// returns null.
    /// </summary>
    public string getMailMessage(int MailTypeNo)
    {
        if (MailMessageData == null)
        {
            MailMessageData = new Dictionary<int, string>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select mail_type_no, mail_message from INFO_MAIL where mail_lang = '{0}' ", EscapeSqlValue(SingleInstance<GameManager>.Instance.GameLanguage)).ToString());
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                int tParam = (int)tResult.Rows[i]["mail_type_no"];
                string tData = (string)tResult.Rows[i]["mail_message"];

                MailMessageData.Add(tParam, tData);
            }
        }
        if (MailMessageData.ContainsKey(MailTypeNo))
        {
            return MailMessageData[MailTypeNo];
        }
        return null;
    }

    /// <summary>
    /// Merges in rows changed at the given update time, replacing existing texts and adding new
    /// ones.
    /// </summary>
    public void UpdateMailData(int MailUpdate)
    {
        // Does nothing while the cache is unloaded, since the first getMailMessage call will load
        // every row anyway.
        if (MailMessageData != null)
        {
            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select mail_type_no, mail_message from INFO_MAIL where mail_lang = '{0}' and mail_update_time = {1} ", EscapeSqlValue(SingleInstance<GameManager>.Instance.GameLanguage), MailUpdate).ToString());
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                int tParam = (int)tResult.Rows[i]["mail_type_no"];
                string tData = (string)tResult.Rows[i]["mail_message"];

                if (MailMessageData.ContainsKey(tParam))
                {
                    MailMessageData[tParam] = tData;
                }
                else
                {
                    MailMessageData.Add(tParam, tData);
                }
            }
        }
    }

    /// <summary>
    /// Not cached: each call queries MainDatabase for the current language and returns the first
    /// row's update_date, or an empty string when there is none.
    /// </summary>
    public string getAccessTermUpdateTime()
    {
        DataTable tResult = SingleInstance<DBManager>.Instance.MainDatabase.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select update_date from INFO_CLIENT_ACCESS_TERMS where lang = '{0}'",
            EscapeSqlValue(SingleInstance<GameManager>.Instance.GameLanguage)).ToString());

        string tReturn = string.Empty;
        if (tResult.Rows.Count > 0)
        {
            tReturn = (string)tResult.Rows[0]["update_date"];
        }
        return tReturn;
    }

    /// <summary>
    /// True once getAccessTerms has loaded the terms, even if no row matched and both entries are
    /// null.
    /// </summary>
    public bool IsAcecessTerms()
    {
        return !(AccessTermsData == null);
    }

    /// <summary>
    /// Loads the personal and service texts for the current language into slots 0 and 1 once; with
    /// no matching row, both stay null.
    /// </summary>
    public string[] getAccessTerms()
    {
        if (AccessTermsData == null)
        {
            AccessTermsData = new string[2];

            DataTable tResult = SingleInstance<DBManager>.Instance.MainDatabase.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select personal_comment, service_comment from INFO_CLIENT_ACCESS_TERMS where lang = '{0}'",
                EscapeSqlValue(SingleInstance<GameManager>.Instance.GameLanguage)).ToString());
            
            // If several rows match, the last one wins.
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                AccessTermsData[0] = (string)tResult.Rows[i]["personal_comment"];
                AccessTermsData[1] = (string)tResult.Rows[i]["service_comment"];
            }
        }

        return AccessTermsData;
    }

    /// <summary>
    /// Loads INFO_COMBINE once, then attaches to each combine every stage that drops its recipe
    /// item; an unknown number returns null.
    /// </summary>
    public Combine.CombineInfoData getCombineData(int ItemParam)
    {
        if (CombineData == null)
        {
            CombineData = new Dictionary<int, Combine.CombineInfoData>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_COMBINE");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                Combine.CombineInfoData tData = new Combine.CombineInfoData(tResult.Rows[i]);

                CombineData.Add(tData.CombineNo, tData);
            }

            #region Link stage
            // Maps a recipe item number to the stages that drop it; unlike the material index,
            // every stage in a level group is checked here.
            Dictionary<int, List<Stage>> tDroStageListDic = new Dictionary<int, List<Stage>>();

            getStageData(0);
            Dictionary<int, Dictionary<int, List<Stage>>>.Enumerator EnumData = StageData.GetEnumerator();
            while (EnumData.MoveNext())
            {
                Dictionary<int, List<Stage>>.Enumerator MemberData = EnumData.Current.Value.GetEnumerator();
                while (MemberData.MoveNext())
                {
                    List<Stage> tStageList = MemberData.Current.Value;
                    for (int i = 0; i < tStageList.Count; i++)
                    {
                        // Only MATERIAL_RECIPE drops are linked to combines.
                        List<Item> tItemList = tStageList[i].StageDropList.FindAll(target => target.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE);

                        for (int j = 0; j < tItemList.Count; j++)
                        {
                            if (!tDroStageListDic.ContainsKey(tItemList[j].ItemNo))
                            {
                                tDroStageListDic.Add(tItemList[j].ItemNo, new List<Stage>());
                            }
                            tDroStageListDic[tItemList[j].ItemNo].Add(tStageList[i]);
                        }
                    }
                }
            }

            // Combines without a recipe, or whose recipe no stage drops, keep their DropStageList
            // unchanged.
            Dictionary<int, Combine.CombineInfoData>.Enumerator enumCombineInfo = CombineData.GetEnumerator();
            while (enumCombineInfo.MoveNext())
            {
                Item tRecipe = enumCombineInfo.Current.Value.Recipe;
                if (tRecipe != null)
                {
                    if (tDroStageListDic.ContainsKey(tRecipe.ItemNo))
                    {
                        for (int i = 0; i < tDroStageListDic[tRecipe.ItemNo].Count; i++)
                        {
                            enumCombineInfo.Current.Value.DropStageList.Add(tDroStageListDic[tRecipe.ItemNo][i]);
                        }
                    }
                }
            }
            #endregion
        }

        if (CombineData.ContainsKey(ItemParam))
        {
            return CombineData[ItemParam];
        }
        return null;
    }

    /// <summary>
    /// Loads INFO_RUMBLE_BATTLE in league order, keyed by LeagueNo, and logs each league number; an
    /// unknown league returns the type's default value.
    /// </summary>
    public RoyalRumble.RoyalRumbleLeague getRoyalRumbleLeagueData(int LeagueNo)
    {
        if (RoyalRumbleLeagueData == null)
        {
            RoyalRumbleLeagueData = new Dictionary<int, RoyalRumble.RoyalRumbleLeague>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_RUMBLE_BATTLE order by league_no asc");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tData = tResult.Rows[i];

                RoyalRumble.RoyalRumbleLeague tInfo = new RoyalRumble.RoyalRumbleLeague(tData);
                Debug.Log(tInfo.LeagueNo);

                RoyalRumbleLeagueData.Add(tInfo.LeagueNo, tInfo);
            }
        }

        if (RoyalRumbleLeagueData.ContainsKey(LeagueNo))
        {
            return RoyalRumbleLeagueData[LeagueNo];
        }
        return default(RoyalRumble.RoyalRumbleLeague);
    }

    /// <summary>
    /// Passing 0 only forces the load, then the shared dictionary is returned.
    /// </summary>
    public Dictionary<int, RoyalRumble.RoyalRumbleLeague> getRoyalRumbleLeagueDictionaryData()
    {
        getRoyalRumbleLeagueData(0);
        return RoyalRumbleLeagueData;
    }

    /// <summary>
    /// Groups attendance rewards by guild grade in attend_no order; an unknown grade returns null.
    /// </summary>
    public List<Item> getGuildAttendData(int GradeNo)
    {
        if (GuildAttendData == null)
        {
            GuildAttendData = new Dictionary<int, List<Item>>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GUILD_ATTEND order by attend_no asc");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tData = tResult.Rows[i];
                int tGradeNo = (int)tData["guild_grade_no"];
                string tRewardData = (string)tData["attend_reward"];

                if (!GuildAttendData.ContainsKey(tGradeNo))
                {
                    GuildAttendData.Add(tGradeNo, new List<Item>());
                }

                // Each reward string is made into an object by GameManager, and only results that
                // are Items are kept. The grade key exists even when none of its rewards are
                // Items.
                CommonObj tResource = SingleInstance<GameManager>.Instance.MakeObjForString(tRewardData);
                Item tItemData = tResource as Item;
                if (tItemData != null)
                {
                    GuildAttendData[tGradeNo].Add(tItemData);
                }
            }
        }

        if (GuildAttendData.ContainsKey(GradeNo))
        {
            return GuildAttendData[GradeNo];
        }
        return null;
    }

    /// <summary>
    /// Loads INFO_GUILD_DONATION once, keyed by each record's No; a later row with the same No
    /// replaces the earlier one.
    /// </summary>
    public GuildDonation getGuildDonationData(int DonationNo)
    {
        if (GuildDonationData == null)
        {
            GuildDonationData = new Dictionary<int, GuildDonation>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GUILD_DONATION");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tData = tResult.Rows[i];

                GuildDonation tInfo = new GuildDonation(tData);

                if (!GuildDonationData.ContainsKey(tInfo.No))
                {
                    GuildDonationData.Add(tInfo.No, tInfo);
                }
                else
                {
                    GuildDonationData[tInfo.No] = tInfo;
                }
            }
        }

        if (GuildDonationData.ContainsKey(DonationNo))
        {
            return GuildDonationData[DonationNo];
        }
        return default(GuildDonation);
    }

    /// <summary>
    /// Loads guild grade upgrade points once; a repeated grade keeps the last row's value, and an
    /// unknown grade returns 0.
    /// </summary>
    public int getGuildPointData(int GradeNo)
    {
        if (GuildPointData == null)
        {
            GuildPointData = new Dictionary<int, int>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GUILD_POINT");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tData = tResult.Rows[i];
                int tGradeNo = (int)tData["guild_grade_no"];
                int tPointData = (int)tData["guild_upgrade_point"];

                if (!GuildPointData.ContainsKey(tGradeNo))
                {
                    GuildPointData.Add(tGradeNo, 0);
                }

                GuildPointData[tGradeNo] = tPointData;
            }
        }

        if (GuildPointData.ContainsKey(GradeNo))
        {
            return GuildPointData[GradeNo];
        }
        return 0;
    }

    /// <summary>
    /// Returns the active main region numbers as strings; only rows with is_active equal to 1 are
    /// kept.
    /// </summary>
    public List<string> getGuildRegionMainData()
    {
        if (GuildRegionMainData == null)
        {
            GuildRegionMainData = new List<string>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GUILD_REGION_MAIN");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tData = tResult.Rows[i];
                int tMainNo = (int)tData["region_no"];
                int tActive = (int)tData["is_active"];

                if (tActive == 1)
                {
                    GuildRegionMainData.Add(tMainNo.ToString());
                }
            }
        }
        
        return GuildRegionMainData;
    }

    /// <summary>
    /// Groups active sub-regions by region as "region-sub" strings; for example region 3, sub 2
    /// becomes "3-2".
    /// </summary>
    public List<string> getGuildRegionSubData(int RegionNo)
    {
        if (GuildRegionSubData == null)
        {
            GuildRegionSubData = new Dictionary<int, List<string>>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GUILD_REGION_SUB");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tData = tResult.Rows[i];
                int tRegionNo = (int)tData["region_no"];
                int tSubNo = (int)tData["region_sub_no"];
                int tActive = (int)tData["is_active"];

                // The region's list is created before the activity check, so a region whose subs
                // are all inactive returns an empty list, while an unknown region returns null.
                if (!GuildRegionSubData.ContainsKey(tRegionNo))
                {
                    GuildRegionSubData.Add(tRegionNo, new List<string>());
                }

                if (tActive == 1)
                {
                    GuildRegionSubData[tRegionNo].Add(CommonNew.StrBuilder.AppendFormat("{0}-{1}", tRegionNo, tSubNo).ToString());
                }
            }
        }

        if (GuildRegionSubData.ContainsKey(RegionNo))
        {
            return GuildRegionSubData[RegionNo];
        }
        return null;
    }

    /// <summary>
    /// Groups INFO_GUILD_SHOP rows by their shop tab; a tab with no rows returns null.
    /// </summary>
    public List<GuildShop> getGuildShopData(GuildShop.ENUM_GUILD_SHOP_TAB tab)
    {
        if (GuildShopData == null)
        {
            GuildShopData = new Dictionary<GuildShop.ENUM_GUILD_SHOP_TAB, List<GuildShop>>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GUILD_SHOP");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tData = tResult.Rows[i];

                GuildShop tInfo = new GuildShop(tData);

                if (!GuildShopData.ContainsKey(tInfo.GuildShopTab))
                {
                    GuildShopData.Add(tInfo.GuildShopTab, new List<GuildShop>());
                }

                GuildShopData[tInfo.GuildShopTab].Add(tInfo);
            }
        }

        if (GuildShopData.ContainsKey(tab))
        {
            return GuildShopData[tab];
        }
        return null;
    }

    /// <summary>
    /// Groups INFO_PIECE rows by piece type; a type with no rows returns null.
    /// </summary>
    public List<Piece> getPieceData(Piece.ENUM_PIECE_TYPE tab)
    {
        if (PieceData == null)
        {
            PieceData = new Dictionary<Piece.ENUM_PIECE_TYPE, List<Piece>>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_PIECE");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                DataRow tData = tResult.Rows[i];

                Piece tInfo = new Piece(tData);

                if (!PieceData.ContainsKey(tInfo.Type))
                {
                    PieceData.Add(tInfo.Type, new List<Piece>());
                }

                PieceData[tInfo.Type].Add(tInfo);
            }
        }

        if (PieceData.ContainsKey(tab))
        {
            return PieceData[tab];
        }
        return null;
    }

    /// <summary>
    /// Groups creature pieces by the book number of their target creature, built once from the
    /// CREATURE piece list.
    /// </summary>
    public List<Piece> getPieceCreatureData(int BookNo)
    {
        if (CreaturePieceData == null)
        {
            List<Piece> wholeData = getPieceData(Piece.ENUM_PIECE_TYPE.CREATURE);

            CreaturePieceData = new Dictionary<int, List<Piece>>();

            for (int i = 0; i < wholeData.Count; i++)
            {
                Ability targetData = wholeData[i].CompleteTarget as Ability;
                // Skips pieces whose target is not an Ability or whose creature is not ENABLE.
                if (targetData == null || !targetData.mInfo.EnableType.Equals(CharInfoStruct.ENUM_ENABLE_TYPE.ENABLE))
                    continue;

                if (!CreaturePieceData.ContainsKey(targetData.mInfo.CharBookNo))
                    CreaturePieceData.Add(targetData.mInfo.CharBookNo, new List<Piece>());

                // The book's list is created before this check, so a book with only inactive
                // pieces returns an empty list, while an unknown book returns null.
                if (wholeData[i].Activated == 1)
                    CreaturePieceData[targetData.mInfo.CharBookNo].Add(wholeData[i]);
            }
        }

        if (CreaturePieceData.ContainsKey(BookNo))
        {
            return CreaturePieceData[BookNo];
        }
        return null;
    }

    /// <summary>
    /// Loads INFO_RANDOM_BOX once, keyed by box_no; an unknown number returns null.
    /// </summary>
    public RandomBox.RandomBoxData getRandomBoxData(int ItemParam)
    {
        if (RandomBoxData == null)
        {
            RandomBoxData = new Dictionary<int, RandomBox.RandomBoxData>();

            DataTable tResult = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_RANDOM_BOX");
            for (int i = 0; i < tResult.Rows.Count; i++)
            {
                RandomBox.RandomBoxData tData = new RandomBox.RandomBoxData(tResult.Rows[i]);
                int tParam = (int)tResult.Rows[i]["box_no"];

                RandomBoxData.Add(tParam, tData);
            }
        }

        if (RandomBoxData.ContainsKey(ItemParam))
        {
            return RandomBoxData[ItemParam];
        }
        return null;
    }
}
