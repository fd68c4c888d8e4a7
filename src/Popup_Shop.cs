/*
 * Shop popup with five currency tabs over one recycled scroll list. onInit registers the tabs in a
 * fixed order and points each tab's click at onClickTab. onClickTab maps the tab's index to a shop
 * item type, loads that list from ClientDataManager, sorts it for stamina, refreshes the payment
 * event flags and redraws the list. The scroll asks getItemCount for the row count and setItemCell
 * to fill each cell. Clicking a cell starts a purchase through AccountManager. Its callback shows
 * a result popup and redraws the list without moving the scroll.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_Shop : Popup_ShopIndex<Popup_Shop, Item> {
    [HideInInspector]
    UIButton _FirstSelectTab;

    /// <summary>
    /// Setting a non-null tab selects it right away. While this is null, UIUpdate falls back to the
    /// Cash tab; exiting the popup resets it to null.
    /// </summary>
    public UIButton FirstSelectTab {
        get {
            return _FirstSelectTab;
        }
        set {
            _FirstSelectTab = value;

            if(FirstSelectTab != null) {
                onClickTab(FirstSelectTab);
            }
        }
    }

    public UIButton CashTab;
    public UIButton GoldTab;
    public UIButton StaminaTab;
    public UIButton MedalTab;
    public UIButton GarnetTab;
    public UIPanel NaviPanel;
    public UltimateScroll ShopScroll;
    /// <summary>
    /// The index that onClickEvent returns follows the AddTab order in onInit, so reordering those
    /// calls changes which item type each tab loads.
    /// </summary>
    TabList Tabs;
    Cell_ShopItem[] ItemCells;
    List<ShopItem<Item_ShopResource>> ShopItemList;
    List<Cell_ShopItem> ShopItemCellList;
    Cell_ShopItem FocusItem;

    static Popup_Shop() {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Shop";
    }

    protected override void onInit() {
        base.onInit();

        ShopItemList = null;
        Tabs = new TabList();
        Tabs.SwitchType = TabList.ENUM_TABLIST_SWITCH.NONE;
        Tabs.AddTab(CashTab);
        Tabs.AddTab(GoldTab);
        Tabs.AddTab(StaminaTab);
        Tabs.AddTab(MedalTab);
        Tabs.AddTab(GarnetTab);

        EventDelegate cashClickEvent = new EventDelegate();
        cashClickEvent.Set(this, "onClickTab");
        cashClickEvent.parameters[0].value = CashTab;
        CashTab.onClick.Add(cashClickEvent);

        EventDelegate goldClickEvent = new EventDelegate();
        goldClickEvent.Set(this, "onClickTab");
        goldClickEvent.parameters[0].value = GoldTab;
        GoldTab.onClick.Add(goldClickEvent);

        EventDelegate staminaClickEvent = new EventDelegate();
        staminaClickEvent.Set(this, "onClickTab");
        staminaClickEvent.parameters[0].value = StaminaTab;
        StaminaTab.onClick.Add(staminaClickEvent);

        EventDelegate medalClickEvent = new EventDelegate();
        medalClickEvent.Set(this, "onClickTab");
        medalClickEvent.parameters[0].value = MedalTab;
        MedalTab.onClick.Add(medalClickEvent);

        EventDelegate garnetClickEvent = new EventDelegate();
        garnetClickEvent.Set(this, "onClickTab");
        garnetClickEvent.parameters[0].value = GarnetTab;
        GarnetTab.onClick.Add(garnetClickEvent);

        ShopData = ClientDataManager.Instance.ShopList;

        MedalTab.cachedGameObject.SetActive(true);
        GarnetTab.cachedGameObject.SetActive(true);
    }

    protected override void UIUpdate() {
        base.UIUpdate();

        popupScript.AddGlobalNavi(StringManager.Instance.getString("Shop"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, false, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);

        if(FirstSelectTab == null) {
            onClickTab(CashTab);
        }
        HideUI();
        AccountManager.Instance.ShowBanner(Banner.ENUM_VIEW_TYPE.SHOP);
    }

    public void onClickTab(UIButton button) {
        // StaminaTab was added third, so clicking it returns index 2, which maps to SHOP_STAMINA.
        // Index 0 and any unlisted index stay SHOP_CASH.
        int SelectIndex = Tabs.onClickEvent(button);
        Item.ENUM_ITEM_TYPE Type = Item.ENUM_ITEM_TYPE.SHOP_CASH;

        switch(SelectIndex) {
            case 1:
                Type = Item.ENUM_ITEM_TYPE.SHOP_GOLD;
                break;
            case 2:
                Type = Item.ENUM_ITEM_TYPE.SHOP_STAMINA;
                break;
            case 3:
                Type = Item.ENUM_ITEM_TYPE.SHOP_MEDAL;
                break;
            case 4:
                Type = Item.ENUM_ITEM_TYPE.SHOP_GARNET;
                break;
        }

        ShopItemList = ClientDataManager.Instance.ShopList.getShopData(Type);
        if(ShopItemList != null) {
            // 스태미나도 가격별로 소팅
            if(Type == Item.ENUM_ITEM_TYPE.SHOP_STAMINA) {
                // Cash-priced entries are sorted ahead of the others, and entries with the same
                // buy type are sorted by ascending price. For example, cash 300, gold 100 and cash
                // 100 become cash 100, cash 300, gold 100.
                ShopItemList.Sort((x, y) => {
                    if(x.ProductBuyType == y.ProductBuyType) {
                        return x.ProductBuyPrice.CompareTo(y.ProductBuyPrice);
                    }

                    return x.ProductBuyType == Item.ENUM_ITEM_BUY_TYPE.CASH ? -1 : 1;
                });
            }
        }

        UpdatePaymentEvent();

        setItemList();
    }

    // ShopItemListCount
    int getItemCount() {
        if(ShopItemList != null) {
            return ShopItemList.Count;
        }

        return 0;
    }

    /// <summary>
    /// CellIndex picks a pooled cell, and index is the row's position in ShopItemList.
    /// </summary>
    void setItemCell(int CellIndex, int index) {
        ShopItemCellList[CellIndex].UserItem = ShopItemList[index].TargetItem;
    }

    /// <summary>
    /// The first call builds the pooled cells from the prefab and binds their clicks; later calls
    /// skip that step. The optional scroll reset comes before every cell is refreshed.
    /// </summary>
    void setItemList(bool IsReposition = true) {
        if(!ShopScroll.IsInit) {
            // 스크롤 셀 Init
            GameObject cellObject = (GameObject)UnityEngine.Resources.Load("Prefabs/UI/Popup/Cell_Shop");
            ShopItemCellList = ShopScroll.setUltimateScroll<Cell_ShopItem>(cellObject, getItemCount, setItemCell);

            for(int i = 0; i < ShopItemCellList.Count; ++i) {
                Cell_ShopItem cell = ShopItemCellList[i];
                EventDelegate itemClick = new EventDelegate();
                itemClick.Set(this, "onClickItem");
                itemClick.parameters[0].value = cell;
                cell.Button.onClick.Add(itemClick);
            }
        }

        if(IsReposition == true) {
            // A purchase refresh passes false, so the list keeps its position instead of jumping
            // back to the top.
            ShopScroll.ResetPosition();
        }

        ShopScroll.CallNotiAllCell();
    }

    /// <summary>
    /// The clicked cell is kept in FocusItem so that the purchase callback knows which item was
    /// bought.
    /// </summary>
    void onClickItem(Cell_ShopItem cell_item) {
        FocusItem = cell_item;

        AccountManager.Instance.PurchaseItem(FocusItem.UserItem, ResponseBuyResult);
    }

    /// <summary>
    /// The response data is not read. The result popup shows the focused cell's item, then the
    /// event flags and cells are refreshed with the scroll left in place.
    /// </summary>
    void ResponseBuyResult(JSONNode data) {
        var popup = Popup_ShopBuyResult.Show();
        popup.UserItem = FocusItem.UserItem;

        UpdatePaymentEvent();
        setItemList(false);
    }

    /// <summary>
    /// Only cash, garnet and medal items are touched. IsEnableEvent is true while the item number
    /// is not yet a key in the player's PaymentEventDic.
    /// </summary>
    void UpdatePaymentEvent() {
        if(ShopItemList == null) {
            return;
        }

        for(int i = 0; i < ShopItemList.Count; ++i) {
            // 인앱은 이벤트
            if(ShopItemList[i].TargetItem.ItemType == Item.ENUM_ITEM_TYPE.SHOP_CASH
                || ShopItemList[i].TargetItem.ItemType == Item.ENUM_ITEM_TYPE.SHOP_GARNET
                || ShopItemList[i].TargetItem.ItemType == Item.ENUM_ITEM_TYPE.SHOP_MEDAL
                ) {
                ShopItemList[i].TargetItem.IsEnableEvent = !AccountManager.Instance.Player.PaymentEventDic.ContainsKey(ShopItemList[i].TargetItem.ItemNo);
            }
        }
    }

    protected override void onClickExit() {
        base.onClickExit();
        // Assigning null skips onClickTab, so the next UIUpdate opens on the Cash tab.
        FirstSelectTab = null;
    }

}
