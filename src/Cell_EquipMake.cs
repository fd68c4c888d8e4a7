/*
 * Lists equipment recipes: onUpdateView takes Combine.CombineList, can narrow it with one of two
 * check buttons that exclude each other, and hands it to onClickSortTab. onClickSortTab sorts the
 * list, moves the tutorial recipe to the top while the EQUIPMAKE guide runs, and redraws a
 * recycled scroll. Tapping a row opens the make-detail popup for that row's Combine. As in the
 * equipment list, the first Update after each OnEnable starts the rebuild.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using SimpleJSON;

public class Cell_EquipMake : Common_Init
{
    /// <summary>
    /// OnEnable sets ON, and the next Update switches to USING and rebuilds once; FALSE and USING
    /// leave Update idle.
    /// </summary>
    enum E_SWITCH : int
    {
        ON,
        FALSE,
        USING
    };

    public UIButton RarityTab;
    public UIButton StatusTab;
    public BtnCheck EnableMakeBtn;
    public BtnCheck EnableMaterialBtn;
    public UltimateScroll EquipMakeScroll;

    E_SWITCH eSwitch = E_SWITCH.FALSE;
    SortTab SortTabObj;
    /// <summary>
    /// With neither filter on, this refers to Combine.CombineList itself, so sorting reorders that
    /// shared list; with a filter on, it is a new list from FindAll.
    /// </summary>
    List<Combine> SelectedEquipMakeList;
    List<Cell_EquipMakeInfo> EquipMakeInfoList;

    UserBag.ENUM_EQUIP_SORT_TYPE SelectedSortType;

    protected override void onInit()
    {
        base.onInit();
        // Starting sort order until onClickSortTab reads the sort tab's selection.
        SelectedSortType = UserBag.ENUM_EQUIP_SORT_TYPE.RARITY_HIGH;
        EnableMakeBtn.ClickCallback = onClickEnableMake;
        EnableMaterialBtn.ClickCallback = onClickEnableMaterial;


        GameObject obj = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
        SortTabObj = NGUITools.AddChild(this.cachedGameObject, obj).GetComponent<SortTab>();
        SortTabObj.cachedTransform.localPosition = new Vector3(573f, 292f, 0f);

    }

    protected override void onStart()
    {
        base.onStart();

        // Entry position becomes the sort type through the cast in onClickSortTab, so the
        // high-rarity entry (index 0) must stay first.
        SortTabObj.AddSortData(new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityHigh"), () => onClickSortTab()),
                                new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityLow"), () => onClickSortTab()));
    }

    void onClickSortTab()
    {

        SelectedSortType = (UserBag.ENUM_EQUIP_SORT_TYPE)SortTabObj.SelectedIndex;

        CombineSort(SelectedSortType, ref SelectedEquipMakeList);

        // When the guide's combine_no matches a recipe in the list, that recipe is moved to index
        // 0 after sorting; if none matches, the order is left as it is.
        if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial((int)TutorialManager.ENUM_TUTORIAL_GUIDE.EQUIPMAKE))
        {
            JSONNode TutorialData = SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData;
            Combine tutorial_EquipMakeInfo = SelectedEquipMakeList.Find((target) =>
            {
                return target.CombineNo == TutorialData["combine_no"].AsInt;
            });
            if (tutorial_EquipMakeInfo != null)
            {
                SelectedEquipMakeList.Remove(tutorial_EquipMakeInfo);
                SelectedEquipMakeList.Insert(0, tutorial_EquipMakeInfo);
            }
        }
        setEquipMakeList(true);
    }

    /// <summary>
    /// Keeps the two filters exclusive: turning this one on while the material filter is on
    /// switches the material filter off, then the list is rebuilt.
    /// </summary>
    void onClickEnableMake()
    {
        if(EnableMakeBtn.IsEnable && EnableMaterialBtn.IsEnable)
        {
            EnableMaterialBtn.IsEnable = false;
        }
        onUpdateView();
    }

    /// <summary>
    /// Mirror of onClickEnableMake: turning this filter on switches off the make filter.
    /// </summary>
    void onClickEnableMaterial()
    {
        if (EnableMaterialBtn.IsEnable && EnableMakeBtn.IsEnable)
        {
            EnableMakeBtn.IsEnable = false;
        }

        onUpdateView();
    }

    void onClickEquipMake(Cell_EquipMakeInfo cell)
    {
        Popup_EquipMakeDetail popup_Equip_Make_Detail = PopupInstance<Popup_EquipMakeDetail>.Show();
        popup_Equip_Make_Detail.UserEquipMake = cell.UserCombine;
    }

    public void onUpdateView()
    {
        SortTabObj.Hide();

        SelectedEquipMakeList = Combine.CombineList;

        // The make filter keeps recipes for which IsMake(true) is true, the material filter keeps
        // those for which IsMake(false) is true, and with both off the full list is used.
        if (EnableMakeBtn.IsEnable)
        {
            SelectedEquipMakeList = SelectedEquipMakeList.FindAll((target) =>
            {
                bool EnableMake = true;
                return target.IsMake(EnableMake) == EnableMake;
            });
        }
        else if (EnableMaterialBtn.IsEnable)
        {
            SelectedEquipMakeList = SelectedEquipMakeList.FindAll((target) =>
            {
                bool EnableMake = false;
                return target.IsMake(EnableMake) == true;
            });
        }
        onClickSortTab();
    }

    private int getEquipMakeCount()
    {
        if (SelectedEquipMakeList != null)
            return SelectedEquipMakeList.Count;
        return 0;
    }

    private void setEquipMakeCell(int CellIndex, int index)
    {
        Cell_EquipMakeInfo cell = EquipMakeInfoList[CellIndex];
        cell.UserCombine = SelectedEquipMakeList[index];
    }


    /// <summary>
    /// On the first call, creates the pooled rows and binds each one through parameters[0].value to
    /// onClickEquipMake; every call then refreshes the visible rows.
    /// </summary>
    private void setEquipMakeList(bool IsReposition = true)
    {
        if (!EquipMakeScroll.IsInit)
        {
            GameObject obj = Resources.Load("Prefabs/UI/Popup/Popup_Equip/Cell_EquipMakeInfo") as GameObject;

            EquipMakeInfoList = EquipMakeScroll.setUltimateScroll<Cell_EquipMakeInfo>(obj, getEquipMakeCount, setEquipMakeCell);

            for (int i = 0; i < EquipMakeInfoList.Count; i++)
            {
                var cell = EquipMakeInfoList[i];
                EventDelegate Callback = new EventDelegate(this, "onClickEquipMake");
                Callback.parameters[0].value = cell;
                cell.EquipMakeBtn.onClick.Add(Callback);
            }
        }

        if (IsReposition)
            EquipMakeScroll.ResetPosition();

        EquipMakeScroll.CallNotiAllCell();
    }


    /// <summary>
    /// Sorts in place; a null list is left alone. Equal rarities are ordered by the first option's
    /// MaxValue, highest first, when both recipes have a first option of the same type, and
    /// otherwise by ItemNo, highest first.
    /// </summary>
    void CombineSort(UserBag.ENUM_EQUIP_SORT_TYPE Type, ref List<Combine> CombineList)
    {
        if (CombineList == null)
            return;

        switch (Type)
        {
            // Rarity highest first; for example, rarities 4, 5, 4 become 5, 4, 4, and the two 4s
            // are then ordered by the tie rules.
            case UserBag.ENUM_EQUIP_SORT_TYPE.RARITY_HIGH:
                CombineList.Sort(delegate (Combine ex, Combine ey)
                {
                    int exRarity = ex.CombineTarget.ItemRarity, eyRarity = ey.CombineTarget.ItemRarity;
                    if (eyRarity == exRarity)
                    {
                        if (ex.CombineTarget.OptionList.Count > 0 && ey.CombineTarget.OptionList.Count > 0 && ex.CombineTarget.OptionList[0].OptionType == ey.CombineTarget.OptionList[0].OptionType)
                        {
                            return ey.CombineTarget.OptionList[0].MaxValue.CompareTo(ex.CombineTarget.OptionList[0].MaxValue);
                        }
                        else
                            return ey.ItemNo.CompareTo(ex.ItemNo);
                    }
                    else
                        return ey.ItemRarity.CompareTo(ex.ItemRarity);
                });
                break;
            // Only the rarity order is reversed (lowest first); ties are broken exactly as for
            // RARITY_HIGH.
            case UserBag.ENUM_EQUIP_SORT_TYPE.RARITY_LOW:
                CombineList.Sort(delegate (Combine ex, Combine ey)
                {
                    int exRarity = ex.CombineTarget.ItemRarity, eyRarity = ey.CombineTarget.ItemRarity;
                    if (eyRarity == exRarity)
                    {
                        if (ex.CombineTarget.OptionList.Count > 0 && ey.CombineTarget.OptionList.Count > 0 && ex.CombineTarget.OptionList[0].OptionType == ey.CombineTarget.OptionList[0].OptionType)
                        {
                            return ey.CombineTarget.OptionList[0].MaxValue.CompareTo(ex.CombineTarget.OptionList[0].MaxValue);
                        }
                        else
                            return ey.ItemNo.CompareTo(ex.ItemNo);
                    }
                    else
                        return ex.ItemRarity.CompareTo(ey.ItemRarity);
                });
                break;
        }
    }



    void OnEnable()
    {
        eSwitch = E_SWITCH.ON;
    }

    /// <summary>
    /// onUpdateView runs only on the ON → USING transition, once per enable.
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
