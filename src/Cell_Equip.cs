/*
 * Shows the player's owned equipment for one tab-selected type, ordered by the sort tab, in a
 * recycled scroll that pulls its rows through the getEquipListCount and setEquipCell callbacks.
 * Each row's buttons call back here to upgrade, reset options, unequip, or mark the item for sale.
 * Marked items collect in SelectedSellList, and UpdateSellList turns that list into a gold total
 * and the sell button's state. A full refresh runs onUpdateView → onClickTypeTab → onClickSortTab
 * → SetEquipList → ClearView, and it starts on the first Update after each OnEnable. Selling and
 * unequipping send server requests, and their responses reset the sale marks or redraw the rows.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using SimpleJSON;

public class Cell_Equip : Common_Init
{
    /// <summary>
    /// Refresh state for one enable cycle: OnEnable sets ON, and the next Update moves it to USING
    /// and rebuilds the view once. FALSE, the initial value, and USING both leave Update idle.
    /// </summary>
    enum E_SWITCH : int
    {
        ON,
        FALSE,
        USING
    };
    public UILabel EquipCountLabel;

    public CommonPrice EquipSellPrice;
    public UIButton WeaponTab;
    public UIButton ArmorTab;
    public UIButton AccTab;
    public UIButton SellBtn;
    public UIButton AllSellBtn;
    public UltimateScroll MyEquipScroll;
    public UIButton EquipExtendBtn;

    E_SWITCH eSwitch = E_SWITCH.FALSE;
    TabList EquipTypeTab;
    UserBag.ENUM_EQUIP_SORT_TYPE SelectedSortType;
    /// <summary>
    /// Its int value is also used as the index into EquipTypeTab.Tabs in onUpdateView, so tab
    /// positions and enum values must line up. The default value 0 selects the first tab added,
    /// WeaponTab.
    /// </summary>
    Equip.ENUM_EQUIP_TYPE SelectedEquipType;

    /// <summary>
    /// Pooled row components created by the scroll; each one is reused for whatever data index it
    /// is currently showing.
    /// </summary>
    List<Cell_EquipInfo> EquipInfoList;
    /// <summary>
    /// Data source for the scroll: a filtered, sorted copy of the bag, which may start with a
    /// tutorial item that is not in the bag.
    /// </summary>
    List<Equip> SelectedMyEquipList;
    /// <summary>
    /// Items marked for sale, in the order they were marked; membership is tested by reference with
    /// Remove and IndexOf.
    /// </summary>
    List<Equip> SelectedSellList;

    /// <summary>
    /// Stage number that must be a key in the player's StageData before the bag can be extended.
    /// </summary>
    int ExtendStageNo;
    /// <summary>
    /// Ceiling for Bag.EquipMax; once EquipMax reaches it, extension is refused.
    /// </summary>
    int ExtendBagMax;

    SortTab SortTabObj;
    /// <summary>
    /// Builds the three type tabs, creates the sort tab, wires the buttons and reads the two
    /// extension limits from client data; it must run before any view refresh uses these fields.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        SelectedSellList = new List<Equip>();

        EquipTypeTab = new TabList();
        EquipTypeTab.AddTab(WeaponTab);
        EquipTypeTab.AddTab(ArmorTab);
        EquipTypeTab.AddTab(AccTab);

        // int.Parse throws if the client data value is not a plain integer.
        ExtendBagMax = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipBagMax"));


        GameObject obj = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
        SortTabObj = NGUITools.AddChild(this.cachedGameObject, obj).GetComponent<SortTab>();
        SortTabObj.cachedTransform.localPosition = new Vector3(573f, 292f, 0f);

        // Each tab gets its own EventDelegate because parameters[0] is stored on the delegate
        // instance; that bound button is what onClickTypeTab receives.
        EventDelegate Callback;
        Callback = new EventDelegate(this, "onClickTypeTab");
        Callback.parameters[0].value = WeaponTab;
        WeaponTab.onClick.Add(Callback);
        Callback = new EventDelegate(this, "onClickTypeTab");
        Callback.parameters[0].value = ArmorTab;
        ArmorTab.onClick.Add(Callback);
        Callback = new EventDelegate(this, "onClickTypeTab");
        Callback.parameters[0].value = AccTab;
        AccTab.onClick.Add(Callback);

        Callback = new EventDelegate(this, "onClickExtend");
        EquipExtendBtn.onClick.Add(Callback);
        Callback = new EventDelegate(this, "onClickSell");
        SellBtn.onClick.Add(Callback);
        Callback = new EventDelegate(this, "onClickAllSell");
        AllSellBtn.onClick.Add(Callback);

        EquipTypeTab.AddTab(WeaponTab);
        EquipTypeTab.AddTab(ArmorTab);
        EquipTypeTab.AddTab(AccTab);

        ExtendStageNo = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("BagExtendStage"));
    }

    protected override void onStart()
    {
        base.onStart();
        // Both entries call the same handler, which casts SortTabObj.SelectedIndex to
        // ENUM_EQUIP_SORT_TYPE, so an entry's position becomes its sort type (entry 0 → enum value
        // 0).
        SortTabObj.AddSortData(new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityHigh"), () => onClickSortTab()),
                                new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityLow"), () => onClickSortTab()));
    }

    /// <summary>
    /// Clears sale marks and hides the sort tab, then replays a click on the current type tab so
    /// the list is rebuilt from the bag's current contents.
    /// </summary>
    public void onUpdateView()
    {
        SelectedSellList.Clear();
        SortTabObj.Hide();

        onClickTypeTab(EquipTypeTab.Tabs[(int)SelectedEquipType]);
    }

    public void ClearView()
    {
        SelectedSellList.Clear();
        UpdateSellList();
    }

    /// <summary>
    /// Whether EquipSellPrice is active is the single flag here: it is hidden, and the sell button
    /// dimmed to alpha 0.5 and disabled, whenever nothing is marked.
    /// </summary>
    void UpdateSellList()
    {
        EquipSellPrice.cachedGameObject.SetActive(SelectedSellList.Count > 0);
        SellBtn.BtnSprite.alpha = EquipSellPrice.cachedGameObject.activeSelf ? 1f : 0.5f;
        SellBtn.isEnabled = EquipSellPrice.cachedGameObject.activeSelf;
        if (EquipSellPrice.cachedGameObject.activeSelf)
        {
            int sellPrice = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RaritySellPrice"));
            int sum = 0;

            for (int i = 0; i < SelectedSellList.Count; i++)
            {
                // Price is rarity times the RaritySellPrice value; for example, rarities 3 and 5
                // at a value of 100 give 3·100 + 5·100 = 800 gold.
                sum += SelectedSellList[i].ItemRarity * sellPrice;
            }
            EquipSellPrice.setPrice(sum, Item.ENUM_ITEM_BUY_TYPE.GOLD);
        }
    }

    void onClickTypeTab(UIButton button)
    {
        // The tab list returns the clicked tab's index, which is cast directly to the equipment
        // type.
        SelectedEquipType = (Equip.ENUM_EQUIP_TYPE)EquipTypeTab.onClickEvent(button);

        // FindAll builds a new list, so the in-place sort that follows does not reorder the bag's
        // EquipAllList.
        SelectedMyEquipList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.FindAll((target) =>
        {
            return target.EquipType == SelectedEquipType;
        });


        onClickSortTab();
    }

    void onClickSortTab()
    {
        // Sorts SelectedMyEquipList in place by the sort tab's current index.
        SelectedSortType = (UserBag.ENUM_EQUIP_SORT_TYPE)SortTabObj.SelectedIndex;

        UserBag.EquipSort(SelectedSortType, SelectedMyEquipList);

        // During the EQUIP_UPGRADE guide, an Equip built from the tutorial data is put at index 0
        // after sorting, so it always shows first and the sort never moves it.
        if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial((int)TutorialManager.ENUM_TUTORIAL_GUIDE.EQUIP_UPGRADE))
        {
            JSONNode TutorialData = SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData;
            Equip UserEquip = SingleInstance<GameManager>.Instance.makeItem(TutorialData["item_no"].AsInt) as Equip;
            UserEquip.setTutorialEquip(TutorialData["main_value_index"].AsInt, TutorialData["sub_option_index"].AsInt, TutorialData["sub_value_index"].AsInt);

            SelectedMyEquipList.Insert(0, UserEquip);
        }

        // true resets the scroll to the top; ClearView then drops every sale mark, because the
        // rows now sit in a new order.
        SetEquipList(true);

        ClearView();
    }

    /// <summary>
    /// Three checks in turn: the required stage is missing from StageData, the bag is already at
    /// its ceiling, or else a confirm popup opens to buy one bag-extension item, passing the
    /// EQUIP_EXTEND guide id.
    /// </summary>
    void onClickExtend()
    {
        var bagData = MonoSingleInstance<AccountManager>.Instance.Player.StageData;


        if (!bagData.ContainsKey(ExtendStageNo))
        {
            var poup = PopupInstance<Popup_Message>.Show();
            // The shared StrBuilder is appended to and turned into a string; the message gets
            // ExtendStageNo as its format argument.
            poup.setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("MessageBagExtend"), ExtendStageNo).ToString());
            return;
        }

        if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipMax >= ExtendBagMax)
        {
            var popup = PopupInstance<Popup_Message>.Show();
            popup.setMessage(SingleInstance<StringManager>.Instance.getString("EquipBagMaxMessage"));
            return;
        }

        Popup_Confirm popup_Confirm = SingleInstance<PopupManager>.Instance.ConfirmPopup;
        Item EquipExtendItem = SingleInstance<ClientDataManager>.Instance.EquipExtendItem;
        popup_Confirm.setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY, EquipExtendItem, 1, null, false,  (int)TutorialManager.ENUM_TUTORIAL_GUIDE.EQUIP_EXTEND);
    }

    /// <summary>
    /// Accessories can never be upgraded; other types open the upgrade popup only while Upgrade is
    /// below Equip.MaxUpgrade, and otherwise show the max-level message.
    /// </summary>
    void onClickMyEquipUpgrade(Cell_EquipInfo cell)
    {
        if (cell.UserEquip.EquipType != Equip.ENUM_EQUIP_TYPE.ACC)
        {
            if (cell.UserEquip.Upgrade < Equip.MaxUpgrade)
            {
                Popup_EquipUpgrade popup_Equip_Upgrade = PopupInstance<Popup_EquipUpgrade>.Show();
                popup_Equip_Upgrade.UserUpgradeEquip = cell.UserEquip;
            }
            else
            {
                Popup_Message Message = PopupInstance<Popup_Message>.Show();
                Message.setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeMax"));
            }
        }
        else
        {
            Popup_Message Message = PopupInstance<Popup_Message>.Show();
            Message.setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeAccError"));

        }
    }

    /// <summary>
    /// Toggles the row's sale mark and mirrors it into SelectedSellList; because rows are recycled,
    /// setEquipCell rebuilds IsSell from list membership rather than keeping it on the row.
    /// </summary>
    void onClickMyEquipSell(Cell_EquipInfo cell)
    {
        cell.IsSell = !cell.IsSell;
        if (cell.IsSell)
        {
            SelectedSellList.Add(cell.UserEquip);
        }
        else
        {
            SelectedSellList.Remove(cell.UserEquip);
        }

        UpdateSellList();
    }



    /// <summary>
    /// The confirm popup shows the marked count and the total already stored in
    /// EquipSellPrice._price by UpdateSellList; confirming calls RequestEquipSell.
    /// </summary>
    void onClickSell()
    {
        PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(null, Color.white,
            CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipAllSellComment"), SelectedSellList.Count).ToString(),
            SingleInstance<StringManager>.Instance.getString("Sell"), () => RequestEquipSell()
            , Item.ENUM_ITEM_BUY_TYPE.GOLD, EquipSellPrice._price, 1);
    }

    void onClickAllSell()
    {
        PopupInstance<Popup_EquipSell>.Show();
    }

    void onClickEquipOptionChange(Cell_EquipInfo cell)
    {
        Popup_EquipOptionReset popup_Equip_Option_Reset = PopupInstance<Popup_EquipOptionReset>.Show();
        popup_Equip_Option_Reset.UserEquip = cell.UserEquip;
    }

    /// <summary>
    /// Sends one sell request for every marked item as a JSON array of product tags. item_type
    /// comes from the first marked item only, so at least one item must be marked; the sell button
    /// stays disabled until one is.
    /// </summary>
    void RequestEquipSell()
    {
        JSONArray EquipTagArray = new JSONArray();
        for (int i = 0; i < SelectedSellList.Count; i++)
        {
            EquipTagArray.Add(null, SelectedSellList[i].ProductTag(ENUM_PRODUCT_ACTION_TYPE.SELL).ToString());
        }
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_pay_money");

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("item_no", EquipTagArray.ToString());
        param.Add("item_type", SelectedSellList[0].ProductTypeString);
        SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_sell_shop.php", param, ResponseEquipSell);
    }

    /// <summary>
    /// After the server answers, clears the marks so the price display hides and the sell button is
    /// disabled again.
    /// </summary>
    void ResponseEquipSell(JSONNode data)
    {
        SelectedSellList.Clear();
        UpdateSellList();
    }

    /// <summary>
    /// On the first call, creates the scroll's pooled rows and wires their four buttons once,
    /// binding each row through parameters[0].obj. Every call then refreshes the visible rows and
    /// the count label.
    /// </summary>
    protected void SetEquipList(bool IsReset = true)
    {

        if (!MyEquipScroll.IsInit)
        {

            GameObject obj = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_EquipInfo") as GameObject;

            EquipInfoList = MyEquipScroll.setUltimateScroll<Cell_EquipInfo>(obj, getEquipListCount, setEquipCell);

            for (int i = 0; i < EquipInfoList.Count; i++)
            {
                var cell = EquipInfoList[i];
                EventDelegate Callback;
                Callback = new EventDelegate(this, "onClickMyEquipUpgrade");
                Callback.parameters[0].obj = cell;
                cell.EquipUpgradeBtn.onClick.Add(Callback);
                Callback = new EventDelegate(this, "onClickMyEquipSell");
                Callback.parameters[0].obj = cell;
                cell.EquipSellBtn.onClick.Add(Callback);
                Callback = new EventDelegate(this, "onClickEquipOptionChange");
                Callback.parameters[0].obj = cell;
                cell.EquipOptionChangeBtn.onClick.Add(Callback);

                Callback = new EventDelegate(this, "onClickEquipClear");
                Callback.parameters[0].obj = cell;
                cell.CreatureEquippedInfo.Button.onClick.Add(Callback);
            }
        }

        if (IsReset)
            MyEquipScroll.ResetPosition();

        // Makes the scroll re-query its rows through setEquipCell, which also reapplies each row's
        // sale mark.
        MyEquipScroll.CallNotiAllCell();

        // Shows the whole bag's count against EquipMax whatever tab is selected, for example
        // "37/50".
        EquipCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.Count, MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipMax).ToString();
    }

    private int getEquipListCount()
    {
        if (SelectedMyEquipList != null)
            return SelectedMyEquipList.Count;
        return 0;
    }

    /// <summary>
    /// CellIndex picks the pooled row and index picks the data entry; IsSell is true only when that
    /// exact Equip object is in SelectedSellList.
    /// </summary>
    private void setEquipCell(int CellIndex, int index)
    {
        if (SelectedMyEquipList != null)
        {
            EquipInfoList[CellIndex].UserEquip = SelectedMyEquipList[index];
            EquipInfoList[CellIndex].IsSell = (SelectedSellList.IndexOf(EquipInfoList[CellIndex].UserEquip) >= 0);
        }
    }

    /// <summary>
    /// Keeps the row between opening the unequip confirm and its callback, ResponseClickClear,
    /// which reads the equipment from it.
    /// </summary>
    Cell_EquipInfo FocusCell;
    void onClickEquipClear(Cell_EquipInfo cell)
    {
        FocusCell = cell;
        Equip ClassInstance = cell.UserEquip;
        // With free unequips left, the confirm shows a cash price of 0 plus a label giving how
        // many free ones remain; otherwise it shows the item's EquipClearPrice in cash.
        bool IsFree = MonoSingleInstance<AccountManager>.Instance.Player.RemainFreeEquipClearCount > 0;
        var popup = PopupInstance<Popup_Confirm>.Show();
        popup.setPopupConfirmPrice(ClassInstance.ItemName, Color.white,
            SingleInstance<StringManager>.Instance.getString("CreatureInfoEquipEquippedClear"),
            SingleInstance<StringManager>.Instance.getString("CreatureInfoEquipEquippedClearBtn"), ResponseClickClear, Item.ENUM_ITEM_BUY_TYPE.CASH, IsFree ? 0 : ClassInstance.EquipClearPrice, 1);
        if (IsFree)
        {
            popup.setFreeLabel(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CountFree"), MonoSingleInstance<AccountManager>.Instance.Player.RemainFreeEquipClearCount).ToString());
        }
    }

    void ResponseClickClear()
    {
        Equip ClassInstance = FocusCell.UserEquip;
        // The free count is read again when the player confirms, and the request is sent only if a
        // free unequip remains or checkForResource accepts the cash price.
        bool IsFree = MonoSingleInstance<AccountManager>.Instance.Player.RemainFreeEquipClearCount > 0;
        if (IsFree || MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.CASH, ClassInstance.EquipClearPrice, true))
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("equip_tag", ClassInstance.EquipTag.ToString());
            // Tells the server which path applies: "1" for a free unequip, "0" for a paid one.
            param.Add("is_free", IsFree ? "1" : "0");
            SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_equip_clear.php", param, ResponseEquipClear);
        }
    }

    void ResponseEquipClear(JSONNode data)
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_out");
        // false keeps the current scroll position while the rows are redrawn.
        SetEquipList(false);
    }


    void OnEnable()
    {
        eSwitch = E_SWITCH.ON;
    }

    /// <summary>
    /// Runs onUpdateView only on the ON → USING transition, so each enable gives exactly one
    /// rebuild on the next frame.
    /// </summary>
    void Update()
    {
        switch (eSwitch)
        {
            case E_SWITCH.ON:
                eSwitch = E_SWITCH.USING;
                onUpdateView();
                break;
            case E_SWITCH.FALSE:
                break;
        }
    }
}
