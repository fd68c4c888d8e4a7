/*
 * Equipment summon popup with weapon, armor and accessory tabs. Each tab click maps the tab's
 * position to a summon type, loads that type's shop list and hands it to the base scroll. Weapon
 * is the default unless a caller sets FirstSelectTab. Cells hide the creature-summon extras and
 * show an equipment event icon for products in the event list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 장비 소환 팝업 (무기 / 방어구 / 장신구 탭)
/// </summary>
public class Popup_SummonEquip : Popup_Summon<Popup_SummonEquip>
{
	public UIButton WeaponTab;
	public UIButton ArmorTab;
	public UIButton AccTab;

	TabList Tabs;

	UIButton _FirstSelectTab;
	public UIButton FirstSelectTab
	{
		get { return _FirstSelectTab; }
		set
		{
			// Assigning a non-null tab selects it at once, so a caller can preselect a tab right
			// after showing the popup.
			_FirstSelectTab = value;
			if (_FirstSelectTab != null)
				onClickTab(_FirstSelectTab);
		}
	}

	static Popup_SummonEquip()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Summon/Popup_SummonEquip";
	}

	protected override void onInit()
	{
		base.onInit();
		Tabs = new TabList();
		Tabs.AddTab(WeaponTab);
		Tabs.AddTab(ArmorTab);
		Tabs.AddTab(AccTab);

		// Each button passes itself to onClickTab, which asks TabList for its index.
		UIButton[] TabButtons = { WeaponTab, ArmorTab, AccTab };
		for (int i = 0; i < TabButtons.Length; i++)
		{
			EventDelegate Event = new EventDelegate(this, "onClickTab");
			Event.parameters[0].value = TabButtons[i];
			TabButtons[i].onClick.Add(Event);
		}
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("SummonEquipTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH);
		// Without a preselected tab, each UI update selects the weapon tab.
		if (FirstSelectTab == null)
			onClickTab(WeaponTab);
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty);
	}

	void onClickTab(UIButton button)
	{
		// The index follows the AddTab order above: ArmorTab returns 1, giving ARMOR. Index 0 and
		// any other value keep WEAPON, so reordering AddTab changes which list each tab loads.
		int TabIndex = Tabs.onClickEvent(button);
		Item_Pull.ENUM_SUMMON_TYPE SummonType = Item_Pull.ENUM_SUMMON_TYPE.WEAPON;
		switch (TabIndex)
		{
			case 1:
				SummonType = Item_Pull.ENUM_SUMMON_TYPE.ARMOR;
				break;
			case 2:
				SummonType = Item_Pull.ENUM_SUMMON_TYPE.ACC;
				break;
		}
		setPullList(SingleInstance<ClientDataManager>.Instance.SummonPullList.getShopData(SummonType), true);
	}

	protected override void UpdateSummonCell(Cell_SummonItem cell, Item_Pull TargetItem)
	{
		cell.GiftProgressBg.cachedGameObject.SetActive(false);
		cell.SummonEventObj.EventIconSprite.cachedGameObject.SetActive(false);
		// The equipment event icon is lit only when this product's ItemNo is in the summon event
		// list. The creature event icon is always hidden here.
		cell.EquipSummonEventObj.EventIconSprite.cachedGameObject.SetActive(SingleInstance<ClientDataManager>.Instance.SummonEventNoList.Contains(TargetItem.ItemNo));
		// Equipment pulls carry no fixed creature, so the confirm popup receives null from
		// onClickSummon.
		cell.FixedCreature = null;
		cell.GiftHelpBtn.cachedGameObject.SetActive(false);
		base.UpdateSummonCell(cell, TargetItem);
	}

	protected override void onClickExit()
	{
		base.onClickExit();
		// Clearing the preselection makes the next UIUpdate on this instance fall back to the
		// weapon tab.
		_FirstSelectTab = null;
	}
}
