/*
 * Shows a creature's equipment slot (weapon, armor or accessory) with the item currently worn at
 * the top and a sortable scroll list of bag items of that type below. setEquipCreatureTarget and
 * updatePopup both go through UpdateEquipped, which lays out the panel and rebuilds the list.
 * Tapping a list cell either equips it directly or, if the slot is taken, offers clearing first.
 * Clearing and equipping are server requests whose responses refresh the list. The clearAndEquip
 * flag and SelectedEquip carry the pending item across the clear response into the equip request.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class Popup_CreatureInfoEquip : PopupInstance<Popup_CreatureInfoEquip>
{
	/* ------------------------------------------------------------------------------------------------------------ */
    
    private Dictionary<Equip.ENUM_EQUIP_TYPE, Popup_Guide.GuideBtnData[]> GuideDic;
    
    public UltimateScroll EquipScroll;
	public UILabel EquipNullLabel;
    public UILabel GuideLabel;
    public UIButton GuideBtn;
    public UISprite ScrollBg;
    public UIWidget ScrollContainer;
    public Transform BgTrans;
    /// <summary>
    /// Sets the shared popup settings before any instance exists: no background, no touch blocking
    /// and no closing by tapping outside, plus the prefab path to load.
    /// </summary>
    static Popup_CreatureInfoEquip()
    {
        _IsBg = false;
        _IsPreventTouch = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_CreatureInfo/Popup_CreatureInfoEquip";
    }

    /* ------------------------------------------------------------------------------------------------------------ */
    
	UserBag.ENUM_EQUIP_SORT_TYPE SelectedEquipSortType;
    /// <summary>
    /// Starts as WEAPON in onInit and is normally replaced by setEquipCreatureTarget; it picks the
    /// list contents, the guide text and which slot is read from the creature.
    /// </summary>
    Equip.ENUM_EQUIP_TYPE _SelectedEquipType;
    public Equip.ENUM_EQUIP_TYPE SelectedEquipType { get { return _SelectedEquipType; } }
    SortTab SortTabObj;
    Ability _UserCreature;
    Ability UserCreature { get { return _UserCreature; }}
    private Equip SelectedEquip;
    private List<Equip> EquipList;
    private List<Cell_CreatureInfoEquip> CreatureInfoEquipList;
    Cell_CreatureInfoEquipped EquippedEquip;
    /// <summary>
    /// True only between choosing "clear then equip" and the clear response, so that
    /// ResponseEquipClear goes on to equip SelectedEquip.
    /// </summary>
    private bool clearAndEquip;
    /// <summary>
    /// Full height of the list background when nothing is equipped; with an equipped item it
    /// shrinks by 160 to make room for the equipped cell.
    /// </summary>
    private int BoxHeight = 530;
    /// <summary>
    /// Builds one two-button guide entry per equipment type, each button opening another popup with
    /// a tab preselected. It then loads the sort tab and equipped-item cell prefabs under BgTrans
    /// and this object at fixed local positions.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();
        SelectedEquipSortType = UserBag.ENUM_EQUIP_SORT_TYPE.RARITY_HIGH;
        _SelectedEquipType = Equip.ENUM_EQUIP_TYPE.WEAPON;
        GuideDic = new Dictionary<Equip.ENUM_EQUIP_TYPE, Popup_Guide.GuideBtnData[]>();

        //무기
        Popup_Guide.GuideBtnData[] WeaponBtn = new Popup_Guide.GuideBtnData[2];
        WeaponBtn[0] = new Popup_Guide.GuideBtnData(StringManager.Instance.getString("CreatureInfoEquipGuideWeaponCallback1"), delegate
        {
            var popup = PopupInstance<Popup_SummonEquip>.Show();
	        popup.FirstSelectTab = popup.WeaponTab;	
        });
        WeaponBtn[1] = new Popup_Guide.GuideBtnData(StringManager.Instance.getString("CreatureInfoEquipGuideWeaponCallback2"), delegate
        {
            var popup = PopupInstance<Popup_PxMarket>.Show();
	        popup.FirstSelectTab = popup.TabWeapon;	
        });
        GuideDic.Add(Equip.ENUM_EQUIP_TYPE.WEAPON, WeaponBtn);
        //방어구
        Popup_Guide.GuideBtnData[] ArmorBtn = new Popup_Guide.GuideBtnData[2];
        ArmorBtn[0] = new Popup_Guide.GuideBtnData(StringManager.Instance.getString("CreatureInfoEquipGuideArmorCallback1"), delegate
        {
            var popup = PopupInstance<Popup_Equip>.Show();
	        popup.FirstSelectTab = popup.EquipMakeTab;	
        });
        ArmorBtn[1] = new Popup_Guide.GuideBtnData(StringManager.Instance.getString("CreatureInfoEquipGuideArmorCallback2"), delegate
        {
            var popup = PopupInstance<Popup_PxMarket>.Show();
	        popup.FirstSelectTab = popup.TabArmor;	
        });
        GuideDic.Add(Equip.ENUM_EQUIP_TYPE.ARMOR, ArmorBtn);
        //악세
        Popup_Guide.GuideBtnData[] AccBtn = new Popup_Guide.GuideBtnData[2];
        AccBtn[0] = new Popup_Guide.GuideBtnData(StringManager.Instance.getString("CreatureInfoEquipGuideAccCallback1"), delegate
        {
            var popup = PopupInstance<Popup_SummonEquip>.Show();
	        popup.FirstSelectTab = popup.AccTab;	
        });
        AccBtn[1] = new Popup_Guide.GuideBtnData(StringManager.Instance.getString("CreatureInfoEquipGuideAccCallback2"), delegate
        {
            var popup = PopupInstance<Popup_PxMarket>.Show();
	        popup.FirstSelectTab = popup.TabAcc;	
        });
        GuideDic.Add(Equip.ENUM_EQUIP_TYPE.ACC, AccBtn);

        GameObject TabObj = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
        
        SortTabObj = NGUITools.AddChild(BgTrans.gameObject, TabObj).GetComponent<SortTab>();
        
        SortTabObj.cachedTransform.localPosition = new Vector3(153, 310, 0);
        EventDelegate Delegate;
        Delegate = new EventDelegate(this, "onClickGuide");
        GuideBtn.onClick.Add(Delegate);
        
        
        
        GameObject CellObj = Resources.Load("Prefabs/UI/Popup/Popup_CreatureInfo/Cell_CreatureInfoEquipped") as GameObject;
        EquippedEquip = NGUITools.AddChild(cachedGameObject, CellObj).GetComponent<Cell_CreatureInfoEquipped>();
        
        EquippedEquip.cachedTransform.localPosition = new Vector3(0, 290, 0);
    }

    /// <summary>
    /// Sort entries are added in the order high then low, so their indexes must line up with
    /// UserBag.ENUM_EQUIP_SORT_TYPE for the cast in onClickEquipSortTab. The equipped cell's option
    /// button passes that cell to onClickChange.
    /// </summary>
    protected override void onStart()
    {
        base.onStart();
        PopupPos = new Vector3(-320, 0, 0);
        SortTabObj.AddSortData(new SortTab.SortData[] {
			new SortTab.SortData(StringManager.Instance.getString("SortRarityHigh"), onClickEquipSortTab),
			new SortTab.SortData(StringManager.Instance.getString("SortRarityLow"), onClickEquipSortTab)
		});
        EventDelegate Delegate;
        Delegate = new EventDelegate(this, "onClickChange");
        Delegate.parameters[0].obj = EquippedEquip;
        EquippedEquip.OptionChangeBtn.onClick.Add(Delegate);
        
        Delegate = new EventDelegate(this, "onClickClear");
        EquippedEquip.ClearBtn.onClick.Add(Delegate);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
        // The sort tab is hidden on every UI update even though its selected index still drives
        // sorting.
        SortTabObj.Hide();
		ScenarioManager.Instance.CheckScenario();
    }
    
    /// <summary>
    /// Must run before any list refresh, because SetEquipList and UpdateEquipped dereference the
    /// creature stored here.
    /// </summary>
    public void setEquipCreatureTarget(Ability Creature, Equip.ENUM_EQUIP_TYPE EquipType)
    {
        _UserCreature = Creature;
		_SelectedEquipType = EquipType;

		UpdateEquipped();
    }
    
    private bool IsInit = false;
    
    /// <summary>
    /// On the first call equip stays null, so the empty-slot layout is applied and the method then
    /// calls itself once more with IsInit set. Only that second pass reads the creature's actual
    /// slot. Later calls do a single pass.
    /// </summary>
    private void UpdateEquipped()
    {
        Equip equip = null;
        
        bool IsFirstTime = false;
        if(!IsInit)
        {
            IsInit = true;
            IsFirstTime = true;
        }
        else
        {
            switch(_SelectedEquipType)
            {
                case Equip.ENUM_EQUIP_TYPE.WEAPON:
                    equip = _UserCreature.mEquip.Weapon;
                    break;
                case Equip.ENUM_EQUIP_TYPE.ARMOR:
                    equip = _UserCreature.mEquip.Armor;
                    break;
                case Equip.ENUM_EQUIP_TYPE.ACC:
                    equip = _UserCreature.mEquip.Acc;
                    break;
            }
        }
        // With an item equipped, the background becomes 530 - 160 = 370 tall and the clipping rect
        // 360, moved down 80. Without one it is 530 and 520 at the origin. The container height
        // follows the background in both cases.
        if(equip != null)
        {
            EquippedEquip.cachedGameObject.SetActive(true);
            EquippedEquip.setEquipInfo(equip, null);
            ScrollBg.height = BoxHeight-160;
            EquipScroll.ScrollView.panel.SetRect(0f, 0f, ScrollBg.width, ScrollBg.height - 10); // for clipping
            ScrollBg.cachedTransform.localPosition = new Vector3(0, -80, 0);

            
            BgTrans.localPosition = new Vector3(0, -180, 0);
        }
        else
        {
            EquippedEquip.cachedGameObject.SetActive(false);
            ScrollBg.height = BoxHeight;
            EquipScroll.ScrollView.panel.SetRect(0f, 0f, ScrollBg.width, ScrollBg.height - 10); // for clipping
            ScrollBg.cachedTransform.localPosition = Vector3.zero;
            BgTrans.localPosition = new Vector3(0, -21, 0);
        }

        ScrollContainer.height = ScrollBg.height;
        // Reloads the list using whatever sort index the tab currently holds, so the chosen sort
        // survives slot changes.
        onClickEquipSortTab();
        

        switch(SelectedEquipType)
		{
			case Equip.ENUM_EQUIP_TYPE.WEAPON:
				GuideLabel.text = StringManager.Instance.getString("CreatureInfoEquipGuideWeapon");
				break;
			case Equip.ENUM_EQUIP_TYPE.ARMOR:
				GuideLabel.text = StringManager.Instance.getString("CreatureInfoEquipGuideArmor");
				break;
			case Equip.ENUM_EQUIP_TYPE.ACC:
				GuideLabel.text = StringManager.Instance.getString("CreatureInfoEquipGuideAcc");
				break;
		}
        if(IsFirstTime)
        	UpdateEquipped();
    }
    
    /// <summary>
    /// Shows the type-specific guide message with the matching button pair from GuideDic; a type
    /// outside the three cases shows nothing.
    /// </summary>
    private void onClickGuide()
    {
        switch(SelectedEquipType)
		{
			case Equip.ENUM_EQUIP_TYPE.WEAPON:
				PopupInstance<Popup_Guide>.Show().setMessage(StringManager.Instance.getString("CreatureInfoEquipGuideWeaponMessage"), GuideDic[SelectedEquipType]);
				break;
			case Equip.ENUM_EQUIP_TYPE.ARMOR:
				PopupInstance<Popup_Guide>.Show().setMessage(StringManager.Instance.getString("CreatureInfoEquipGuideArmorMessage"), GuideDic[SelectedEquipType]);
				break;
			case Equip.ENUM_EQUIP_TYPE.ACC:
				PopupInstance<Popup_Guide>.Show().setMessage(StringManager.Instance.getString("CreatureInfoEquipGuideAccMessage"), GuideDic[SelectedEquipType]);
				break;
		}
    }

    private void onClickEquipSortTab()
    {
		SelectedEquipSortType = (UserBag.ENUM_EQUIP_SORT_TYPE)SortTabObj.SelectedIndex;
		SetEquipList(SelectedEquipType, SelectedEquipSortType);
    }
    
    /// <summary>
    /// Fetches the bag items of this type usable by the creature's CharType and sorts them in
    /// place. On the scroll's first use it creates the pooled cells and hooks each one to
    /// onClickEquipped once. Later calls only reposition when IsReset is true and then renotify
    /// every cell.
    /// </summary>
    protected void SetEquipList( Equip.ENUM_EQUIP_TYPE EquipType, UserBag.ENUM_EQUIP_SORT_TYPE Type, bool IsReset = true)
	{
        EquipList = AccountManager.Instance.Player.Bag.getEquipTypeList(EquipType, UserCreature.mInfo.CharType, false);
		UserBag.EquipSort(Type, EquipList);

        if(EquipScroll.IsInit == false)
        {
            // Cells are reused for different list rows, so the click delegate gets the cell itself
            // and onClickEquipped reads whatever item the cell shows at click time.
            GameObject Original = Resources.Load("Prefabs/UI/Popup/Popup_CreatureInfo/Cell_CreatureInfoEquip") as GameObject;
            CreatureInfoEquipList = EquipScroll.setUltimateScroll<Cell_CreatureInfoEquip>(Original, GetEquipListCount, SetEquipCell);

            for(int i=0;i<CreatureInfoEquipList.Count;++i)
            {
                Cell_CreatureInfoEquip cell = CreatureInfoEquipList[i];
                EventDelegate Delegate = new EventDelegate(this, "onClickEquipped");
                Delegate.parameters[0].obj = cell;
                cell.Button.onClick.Add(Delegate);
            }
        }
        // After equip or clear the list is refreshed with IsReset false, so the scroll keeps its
        // position instead of jumping to the top.
        if(IsReset)        
            EquipScroll.ResetPosition(0);
        EquipScroll.CallNotiAllCell();

		// The "no equipment" label is shown exactly when the freshly built list is empty.
		EquipNullLabel.cachedGameObject.SetActive(GetEquipListCount() == 0);
	}
    
    /// <summary>
    /// Count callback for the scroll; it reports zero until SetEquipList has built EquipList.
    /// </summary>
    private int GetEquipListCount()
    {
        if(EquipList != null)
        	return EquipList.Count;
        return 0;
    }
    
    /// <summary>
    /// CellIndex selects the pooled cell and index selects the row in EquipList, for example cell 2
    /// might show row 14 after scrolling. The creature's current item for the slot is passed along
    /// so the cell can compare against it.
    /// </summary>
    private void SetEquipCell(int CellIndex, int index)
    {
        Equip equip = null;
        if(UserCreature != null)
        {
            switch(SelectedEquipType)
            {
                case Equip.ENUM_EQUIP_TYPE.WEAPON:
                    equip = UserCreature.mEquip.Weapon;
                    break;
                case Equip.ENUM_EQUIP_TYPE.ARMOR:
                    equip = UserCreature.mEquip.Armor;
                    break;
                case Equip.ENUM_EQUIP_TYPE.ACC:
                    equip = UserCreature.mEquip.Acc;
                    break;
            }
        }
        Cell_CreatureInfoEquip Cell = CreatureInfoEquipList[CellIndex];
        Cell.setEquipInfo(EquipList[index], equip);
    }

    void onClickChange(Cell_CreatureInfoEquip cell)
    {
        PopupInstance<Popup_EquipOptionReset>.Show().UserEquip = cell.UserEquip;
    }

    /// <summary>
    /// With an empty slot a confirm popup leads straight to ResponseClickEquipped. Otherwise a
    /// guide offers clearing first or equipping directly. SelectedEquip is stored now because both
    /// paths finish asynchronously.
    /// </summary>
    void onClickEquipped(Cell_CreatureInfoEquip cell)
    {
        SelectedEquip = cell.UserEquip;
        
        // 장착된 무기가 없을 때
        if(UserCreature.getEquipedEquip(SelectedEquipType) == null)
        {
            Popup_Confirm ConfirmPopup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
            ConfirmPopup.setPopupConfirm(cell.UserEquip.ItemName, Color.white, StringManager.Instance.getString("ConfirmEquipped"), StringManager.Instance.getString("Equipped"), ResponseClickEquipped);
        }
        // 장착된 무기가 있을 때
        else
        {
            Popup_Guide.GuideBtnData[] ClearBtn = new Popup_Guide.GuideBtnData[2];
            ClearBtn[0] = new Popup_Guide.GuideBtnData(StringManager.Instance.getString("CreatureInfoEquipEquippedGuideBtn1"), delegate
            {
                // onClickClear resets clearAndEquip to false, so the flag has to be set after that
                // call for the clear response to equip the chosen item.
                onClickClear();
                clearAndEquip = true;
            });
            ClearBtn[1] = new Popup_Guide.GuideBtnData(StringManager.Instance.getString("CreatureInfoEquipEquippedGuideBtn2"), delegate
            {
                ResponseClickEquipped();
            });

            // The item name is formatted into the localized message through the shared
            // CommonNew.StrBuilder.
            PopupInstance<Popup_Guide>.Show().setMessage(CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("CreatureInfoEquipEquippedGuide"), SelectedEquip.ItemName).ToString(), 
                                                            StringManager.Instance.getString("Cancel"), ClearBtn);
        }
         ScenarioManager.Instance.CheckScenario();
    }

    /// <summary>
    /// Shows a cash confirm for clearing the worn item. The price shown is 0 while free clears
    /// remain, otherwise the item's EquipClearPrice, and a free-count label is added in the free
    /// case. Confirming calls ResponseClickClear.
    /// </summary>
    void onClickClear()
    {
        clearAndEquip = false;
        var equipedEquip = UserCreature.getEquipedEquip(SelectedEquipType);
        // Any remaining free clear count above zero makes this clear free; for example a count of
        // 1 shows price 0 and the free label.
        bool isFree = AccountManager.Instance.Player.RemainFreeEquipClearCount > 0;

        var popup = PopupInstance<Popup_Confirm>.Show();
        popup.setPopupConfirmPrice(equipedEquip.ItemName, Color.white, StringManager.Instance.getString("CreatureInfoEquipEquippedClear"), StringManager.Instance.getString("CreatureInfoEquipEquippedClearBtn"), ResponseClickClear, Item.ENUM_ITEM_BUY_TYPE.CASH, isFree ? 0 : equipedEquip.EquipClearPrice, 1);

        if (isFree)
        {
            popup.setFreeLabel( CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("CountFree"), AccountManager.Instance.Player.RemainFreeEquipClearCount).ToString() );
        }
    }

    /// <summary>
    /// Rechecks the free count at confirm time and sends the clear request only when it is free or
    /// the cash check passes; otherwise nothing is sent. is_free tells the server which case
    /// applies.
    /// </summary>
    void ResponseClickClear()
    {
        var equipedEquip = UserCreature.getEquipedEquip(SelectedEquipType);
        bool isFree = AccountManager.Instance.Player.RemainFreeEquipClearCount > 0;

        if (isFree || AccountManager.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.CASH, equipedEquip.EquipClearPrice))
        {
            Dictionary<string, string> queries = new Dictionary<string, string>();
            queries.Add("equip_tag", equipedEquip.EquipTag.ToString());
            queries.Add("is_free", isFree ? "1" : "0");
            SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_equip_clear.php", queries, ResponseEquipClear);
        }
    }
    
    /// <summary>
    /// Refreshes the list in place after a clear, then, for the clear-then-equip path, sends the
    /// equip request for SelectedEquip and drops the flag.
    /// </summary>
    void ResponseEquipClear(JSONNode data)
    {
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_out");

		SetEquipList(SelectedEquipType, SelectedEquipSortType, false);
        if(clearAndEquip)
        {
            ResponseClickEquipped();
            clearAndEquip = false;
        }
    }

    /// <summary>
    /// Sends the item and creature tags; SelectedEquip must already be set, which onClickEquipped
    /// does before either path can reach here.
    /// </summary>
    void ResponseClickEquipped()
    {
        Dictionary<string, string> queries = new Dictionary<string, string>();
        queries.Add("equip_tag", SelectedEquip.EquipTag.ToString());
        queries.Add("creature_tag", UserCreature.CharTag.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_equip.php", queries, ResponseEquipEquipped);
    }

    /// <summary>
    /// Refreshes the list in place after equipping and lets the scenario manager react to the new
    /// state.
    /// </summary>
    void ResponseEquipEquipped(JSONNode data)
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_in");
    	
		SetEquipList(SelectedEquipType, SelectedEquipSortType, false);
        ScenarioManager.Instance.CheckScenario();
    }

    /// <summary>
    /// Every popup refresh repeats the full layout and list rebuild from the creature's current
    /// slot.
    /// </summary>
    protected override void updatePopup()
    {
        base.updatePopup();
        
        UpdateEquipped();
    }
}
