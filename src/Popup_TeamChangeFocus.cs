/*
 * Team-change focus popup with a background that enables exit on init. On each UI update it adds a
 * text navigation bar titled with the squad string, with gold, cash, medal and stamina entries.
 */
using UnityEngine;

public class Popup_TeamChangeFocus : Popup_EventFocusParent<Popup_TeamChangeFocus>
{
    static Popup_TeamChangeFocus()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_EventFocus/Popup_TeamChangeFocus";
    }
    protected override void onInit()
    {
        base.onInit();
        IsEnableExit = true;
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("SquadTitle") , GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.MEDAL, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
    }
}
