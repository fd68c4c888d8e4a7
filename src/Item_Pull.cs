/*
 * Item_Pull extends Item for summon items. After the base record loads, initDB uses ItemParam as
 * the key to fetch ItemPullData, which maps the row's result type columns onto a summon type and a
 * rarity range. Whether a free summon is available is worked out from the player's SummonFreeTime
 * entry for this ItemNo minus GameManager.NowTime.
 */
using UnityEngine;

public class Item_Pull : Item
{
    public enum ENUM_SUMMON_TYPE
    {
        CREATURE = 0,
        WEAPON = 1,
        ARMOR = 2,
        ACC = 3,
    }
    public class ItemPullData
    {
        public int FreeSummonTime;
        public ENUM_SUMMON_TYPE SummonType;
        public bool IsEnablePay;
        public int MinRarity;
        public int MaxRarity;

        public ItemPullData(DataRow row)
        {
            FreeSummonTime = (int)row["pull_free_time"];
            string summonType = (string)row["pull_result_type"];
            // EQUIP results are split by detail type, and any other result type counts as
            // CREATURE; EQUIP with an unlisted detail type leaves the field at its default,
            // CREATURE (0).
            switch(summonType)
            {
                case "EQUIP":
                    switch((string)row["pull_result_detail_type"])
                    {
                        case "ACC":
                            SummonType = ENUM_SUMMON_TYPE.ACC;
                            break;
                        case "WEAPON":
                            SummonType = ENUM_SUMMON_TYPE.WEAPON;
                            break;
                        case "ARMOR":
                            SummonType = ENUM_SUMMON_TYPE.ARMOR;
                            break;
                    }
                    break;
                default:
                    SummonType = ENUM_SUMMON_TYPE.CREATURE;
                    break;
            }
            // The first array element sets both bounds and the second replaces the maximum, so [3]
            // gives 3..3, [2,5] gives 2..5, an empty array leaves both at 0, and later elements
            // are ignored.
            SimpleJSON.JSONNode list = SimpleJSON.JSON.Parse((string)row["pull_rarity_data"]);
            for (int i = 0; i < list.Count; i++)
            {
                switch(i)
                {
                    case 0:
                        MinRarity = list[i].AsInt;
                        MaxRarity = list[i].AsInt;
                        break;
                    case 1:
                        MaxRarity = list[i].AsInt;
                        break;
                }
            }
            IsEnablePay = (int)row["pull_enable_pay"] == 1;
        }
    }
    private ItemPullData PullInfo;
    private int FreeSummonTime
    {
        get
        {
            return PullInfo.FreeSummonTime;
        }
    }
    public ENUM_SUMMON_TYPE SummonType
    {
        get
        {
            return PullInfo.SummonType;
        }
    }
    /// <summary>
    /// This keeps the last value read; when the player has no entry for ItemNo, the previous value
    /// (initially 0) is used instead.
    /// </summary>
    private double _UserSummonTime;
    /// <summary>
    /// This returns the time left until a free summon: a stored 1000 with NowTime 900 gives 100,
    /// which is not free, and at NowTime 1000 it gives 0, which is free.
    /// </summary>
    public double UserSummonTime
    {
        get
        {
            if (MonoSingleInstance<AccountManager>.Instance.Player.SummonFreeTime.ContainsKey(ItemNo))
            {
                _UserSummonTime = MonoSingleInstance<AccountManager>.Instance.Player.SummonFreeTime[ItemNo];
            }
            return _UserSummonTime - SingleInstance<GameManager>.Instance.NowTime;
        }
    }
    public bool IsFreeSummon
    {
        get
        {
            return UserSummonTime <= 0;
        }
    }
    private bool _IsEnablePay;
    public bool IsEnablePay
    {
        get
        {
            return PullInfo.IsEnablePay;
        }
    }
    public int MinRarity
    {
        get
        {
            return PullInfo.MinRarity;
        }
    }
    public int MaxRarity
    {
        get
        {
            return PullInfo.MaxRarity;
        }
    }
    protected override void initDB()
    {
        base.initDB();
        PullInfo = SingleInstance<ClientDataManager>.Instance.getPullData(ItemParam);
    }

    public Item_Pull() : base()
    {
    }
    public override bool ProductIsBuyFree
    {
        // This depends only on the pull row having a positive free time, not on whether the
        // player's cooldown has expired (see IsFreeSummon).
        get { return FreeSummonTime > 0; }
    }
}
