/*
 * PremiumPackage extends Item for bundle packages. After the base record loads, initDB fetches
 * PremimuPackageData keyed by ItemParam. That data holds a maximum purchase count and the rewards
 * parsed from package_reward, of which only item objects are kept. The remaining purchase count
 * compares that maximum with the player's recorded purchases for this ItemNo.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class PremiumPackage : Item
{
    public class PremimuPackageData
    {
        public int BuyMaxCount;
        public List<Item> PackageList;
        protected PremimuPackageData()
        {
            PackageList = new List<Item>();
        }
        public PremimuPackageData(DataRow row) : this()
        {
            BuyMaxCount = (int)row["package_buy_count"];
            JSONNode array = JSON.Parse((string)row["package_reward"]);
            for (int i = 0; i < array.Count; i++)
            {
                CommonObj Item = SingleInstance<GameManager>.Instance.MakeObj(array[i]);
                // The local named Item hides the type name here; only rewards whose Type is ITEM
                // are kept, and others are dropped.
                if (Item.Type == ENUM_COMMON_TYPE.ITEM)
                {
                    PackageList.Add(Item as Item);
                }
            }
        }
    }
    private PremimuPackageData InfoData;
    private int BuyMaxCount
    {
        get
        {
            return InfoData.BuyMaxCount;
        }
    }
    public int UserEnableBuyCount
    {
        get
        {
            Dictionary<int, int> premiumDic = MonoSingleInstance<AccountManager>.Instance.Player.PremiumPackageDic;
            // With a maximum of 3 and 1 recorded purchase, this gives 2; with no record it gives
            // the full maximum, and it goes negative if recorded purchases exceed the maximum.
            int userBuyCount = premiumDic.ContainsKey(ItemNo) ? premiumDic[ItemNo] : 0;
            return BuyMaxCount - userBuyCount;
        }
    }
    public List<Item> PackageList
    {
        get
        {
            return InfoData.PackageList;
        }
    }

    protected override void initDB()
    {
        base.initDB();
        InfoData = SingleInstance<ClientDataManager>.Instance.getPremiumPackageData(ItemParam);
    }
    public PremiumPackage() : base()
    {
    }
}
