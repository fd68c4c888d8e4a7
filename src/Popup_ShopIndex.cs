/*
 * Base for shop popups that fetch time-limited item data. requestLimitItemData posts the shop
 * number to the limit-item API and passes the reply to responseLimitItemData, which subclasses
 * override. UpdateLimitItem turns an error reply into a message popup and a false result.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public abstract class Popup_ShopIndex<T,R> : PopupInstance<T>, Popup_ShopIndexInterface where T : Popup_ShopIndex<T,R> where R : Item {
    
    protected ShopInterface ShopData;

    public int ShopNo {
        get {
            if (ShopData != null) {
                return ShopData.ShopNo;
            }
            // -1 stands for missing shop data, and requestLimitItemData sends it as-is.
            return -1;
        }
    }

    protected void requestLimitItemData() {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("shop_no", ShopNo.ToString());
            SingleInstance<NetworkManager>.Instance.requestApi("game_shop/shop_limit_item_view.php", param
                                                                , new System.Action<JSONNode>(responseLimitItemData)
                                                                , Popup_Loading.LoadingType.Basic
                                                                , WWWEx.ENUM_PROGRESS_TYPE.API
                                                                , true
                                                                , true);
    }
    protected virtual void responseLimitItemData(JSONNode data) {
        
    }

    protected bool UpdateLimitItem(JSONNode data) {
        // Any error field in the reply counts as failure, whatever its value.
        if (data["error"] != null) {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("ShopTimeLimitMessage"));
            return false;
        }
        return true;
    }
}
