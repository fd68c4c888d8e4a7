/*
 * Item_ShopResource builds two display names in initDB by using the base ItemName as a format
 * string with ItemParam as argument: once with ItemParam and once with ItemParam doubled.
 * IsEnableEvent chooses which name ItemName returns.
 */
using UnityEngine;

public class Item_ShopResource : Item {
    public Item_ShopResource()
        : base()
    {

    }
    private string _OriginName;
    public string ItemOriginName
    {
        get
        {
            return _OriginName;
        }
    }
    public override string ItemName
    {
        get
        {
            return IsEnableEvent ? _EventName : _OriginName;
        }
    }
    public bool IsEnableEvent
    {
        get;
        set;
    }
    private string _EventName;
    protected override void initDB()
    {
        base.initDB();
        _OriginName = CommonNew.StrBuilder.AppendFormat(base.ItemName, ItemParam).ToString();
        _EventName = CommonNew.StrBuilder.AppendFormat(base.ItemName, ItemParam * 2).ToString();
    }
}
