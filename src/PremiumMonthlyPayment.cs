/*
 * PremiumMonthlyPayment extends Item for the monthly premium purchase. After the base record
 * loads, initDB reads two JSON arrays from the client data keys MonthlyPaymentReward and
 * MonthlyPaymentOnceReward. Each element is turned into a CommonObj by GameManager.MakeObj and
 * added to the daily list or the once list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PremiumMonthlyPayment : Item
{
    private List<CommonObj> _OnceRewardList;
    public List<CommonObj> OnceRewardList
    {
        get
        {
            return _OnceRewardList;
        }
    }
    private List<CommonObj> _DailyRewardList;
    public List<CommonObj> DailyRewardList
    {
        get
        {
            return _DailyRewardList;
        }
    }
    public PremiumMonthlyPayment() : base()
    {
        _OnceRewardList = new List<CommonObj>();
        _DailyRewardList = new List<CommonObj>();
    }
    /// <summary>
    /// The lists are created in the constructor and only appended to here, so each new ItemNo
    /// assignment adds the rewards again.
    /// </summary>
    protected override void initDB()
    {
        base.initDB();
        SimpleJSON.JSONNode DailyList = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MonthlyPaymentReward"));
        for (int i = 0; i < DailyList.Count; i++)
        {
            CommonObj obj = SingleInstance<GameManager>.Instance.MakeObj(DailyList[i]);
            DailyRewardList.Add(obj);
        }
        SimpleJSON.JSONNode OnceList = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MonthlyPaymentOnceReward"));
        for (int i = 0; i < OnceList.Count; i++)
        {
            CommonObj obj = SingleInstance<GameManager>.Instance.MakeObj(OnceList[i]);
            OnceRewardList.Add(obj);
        }
    }
}
