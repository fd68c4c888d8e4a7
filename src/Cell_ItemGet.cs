/*
 * Extends the default item cell with a name label that is filled whenever UserObj is set. For
 * items it also writes an amount such as x5 into the count label, while creatures get no count
 * text, and the grade view is turned off each time the cell is entered.
 */
using UnityEngine;
using static CommonNew;

using System;

using SimpleJSON;

public class Cell_ItemGet : Cell_ItemDefaultInfo
{
    public UILabel      ItemNameLabel;

    public override CommonObj UserObj
    {
        get { return base.UserObj; }
        set
        {
            base.UserObj = value;

            // A null object leaves both labels with their previous text.
            if (UserObj != null)
            {
                ItemNameLabel.text = UserObj.ObjectShortName;  
                switch (UserObj.Type)
                {
                    case CommonObj.ENUM_COMMON_TYPE.CREATURE:
                        break;

                    case CommonObj.ENUM_COMMON_TYPE.ITEM:
                        ItemCountLabel.text = StrBuilder.AppendFormat("x{0}", UserObj.ObjectAmount).ToString();
                        break;
                }
            }
        }
    }

    protected override void onEnter()
    {
        base.onEnter();
        setViewGrade(false);
    }
}
