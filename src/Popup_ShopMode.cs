/*
 * Horizontal popup that lists the entries of ShopMode.ShopModeList in a recycled scroll. Clicking
 * a cell opens the shop, creature summon or equipment summon popup, depending on the cell's mode
 * type. UIUpdate builds the list at position 0. It then either plays the cells' slide-in animation
 * or, while tutorial 10 is running, skips the animation, moves the list to index 4 and advances
 * the tutorial. Once the move finishes, onFinishMoveEvent runs the scenario check and the tutorial
 * check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Popup_ShopMode : Popup_ScrollHorizonAnimation<Popup_ShopMode> {
    UltimateScroll ShopModeScroll;
    List<Cell_ShopMode> ShopModeCellList;

    static Popup_ShopMode() {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_ShopMode/Popup_ShopMode";
    }

    protected override void onInit() {
        base.onInit();
        // The scroll is looked up once at init, and every later list call depends on it.
        ShopModeScroll = GetComponentInChildren<UltimateScroll>();
    }

    protected override void UIUpdate() {
        base.UIUpdate();

        setShopModeList(0);
        setBackGround();

        // During tutorial 10 the list is reset again at index 4 and the tutorial check runs right
        // away. Otherwise that check happens in onFinishMoveEvent, together with the scenario
        // check.
        if(!SingleInstance<TutorialManager>.Instance.IsRunningTutorial(10)) {
            this.StartAnimation<Cell_ShopMode>(ShopModeCellList, ShopModeScroll.CellWidth);
        }
        else {
            setShopModeList(4);
            SingleInstance<TutorialManager>.Instance.CheckTutorial("", TutorialManager.TutorialStartTrigger.Doing);
        }
    }

    protected override void PlayPopupSound() {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_popup_in", false);
    }

    protected override void onFinishMoveEvent() {
        base.onFinishMoveEvent();

        ScenarioManager.Instance.CheckScenario("next,1-10");
        SingleInstance<TutorialManager>.Instance.CheckTutorial("", TutorialManager.TutorialStartTrigger.Doing);
    }

    protected override void onClickExit() {
        base.onClickExit();
    }

    /// <summary>
    /// CellIndex picks a pooled cell, and index selects the entry in ShopModeList.
    /// </summary>
    void setShopModeCell(int CellIndex, int index) {
        ShopModeCellList[CellIndex].Mode = ShopMode.ShopModeList[index];
    }

    int getShopModeCount() {
        return ShopMode.ShopModeList.Count;
    }

    /// <summary>
    /// The cells are built and bound to onClickShopMode only on the first call. Each call then
    /// moves the scroll to Index and refreshes every cell.
    /// </summary>
    void setShopModeList(int Index = 0) {
        if(!ShopModeScroll.IsInit) {
            // 스크롤 셀 Init
            GameObject cellObject = (GameObject)UnityEngine.Resources.Load("Prefabs/UI/Popup/Popup_ShopMode/Cell_ShopMode");
            ShopModeCellList = ShopModeScroll.setUltimateScroll<Cell_ShopMode>(cellObject, getShopModeCount, setShopModeCell);

            for(int i = 0; i < ShopModeCellList.Count; ++i) {
                Cell_ShopMode cell = ShopModeCellList[i];
                EventDelegate modeClick = new EventDelegate();
                modeClick.Set(this, "onClickShopMode");
                modeClick.parameters[0].value = cell;
                cell.Button.onClick.Add(modeClick);
            }
        }

        ShopModeScroll.ResetPosition(Index);
        ShopModeScroll.CallNotiAllCell();
    }

    /// <summary>
    /// Mode types other than these three do nothing when clicked.
    /// </summary>
    void onClickShopMode(Cell_ShopMode cell) {
        switch(cell.UserShopMode.ModeType) {
            case ShopMode.ENUM_SHOP_MODE_TYPE.SHOP:
                Popup_Shop.Show();
                break;
            case ShopMode.ENUM_SHOP_MODE_TYPE.SUMMON_CREATURE:
                Popup_SummonCreature.Show();
                break;
            case ShopMode.ENUM_SHOP_MODE_TYPE.SUMMON_EQUIP:
                Popup_SummonEquip.Show();
                break;
        }
    }
}
