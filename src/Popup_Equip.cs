/*
 * Equipment screen with three tabs: owned equipment, crafting and encyclopedia, each backed by its
 * own area object. Selecting a tab activates only that area and refreshes it through UpdateArea,
 * which then runs the tutorial check. updatePopup refreshes the current area again. FirstSelectTab
 * preselects a tab and is cleared on exit.
 */
using UnityEngine;

/// <summary>
/// 장비 화면 (내 장비 / 장비 제작 / 장비 도감 탭)
/// </summary>
public class Popup_Equip : PopupInstance<Popup_Equip>
{
	public UIButton EquipTab;
	public UIButton EquipMakeTab;
	public UIButton ClopediaTab;

	public Cell_Equip EquipArea;
	public Cell_EquipMake EquipMakeArea;
	public Equip_ClopediaMgr ClopediaArea;

	TabList Tabs;
	/// <summary>
	/// Index returned by TabList, 0–2 in the order the buttons were added in onInit; UpdateArea
	/// switches on it.
	/// </summary>
	int SelectedTabIndex;

	UIButton _FirstSelectTab;
	public UIButton FirstSelectTab
	{
		get { return _FirstSelectTab; }
		set
		{
			_FirstSelectTab = value;
			if (_FirstSelectTab != null)
				onClickTab(_FirstSelectTab);
		}
	}

	static Popup_Equip()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_Equip";
	}

	protected override void onInit()
	{
		base.onInit();
		Tabs = new TabList();
		UIButton[] TabButtons = { EquipTab, EquipMakeTab, ClopediaTab };
		for (int i = 0; i < TabButtons.Length; i++)
		{
			Tabs.AddTab(TabButtons[i]);
			EventDelegate Event = new EventDelegate(this, "onClickTab");
			Event.parameters[0].value = TabButtons[i];
			TabButtons[i].onClick.Add(Event);
		}
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("EquipTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH);
		// The equipment tab is the default unless a caller already chose one through
		// FirstSelectTab.
		if (FirstSelectTab == null)
			onClickTab(EquipTab);
		setBackGround();
		HideUI();
	}

	void onClickTab(UIButton button)
	{
		SelectedTabIndex = Tabs.onClickEvent(button);
		EquipArea.cachedGameObject.SetActive(SelectedTabIndex == 0);
		EquipMakeArea.cachedGameObject.SetActive(SelectedTabIndex == 1);
		ClopediaArea.cachedGameObject.SetActive(SelectedTabIndex == 2);
		UpdateArea();
	}

	void UpdateArea()
	{
		switch (SelectedTabIndex)
		{
			case 0:
				EquipArea.onUpdateView();
				break;
			case 1:
				EquipMakeArea.onUpdateView();
				break;
			case 2:
				ClopediaArea.SetScroll_FromCurrentKey();
				break;
		}
		// Runs after every area refresh, whichever tab is active.
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty);
	}

	protected override void updatePopup()
	{
		base.updatePopup();
		// Redraws only the active area, keeping the selected tab.
		UpdateArea();
	}

	protected override void onClickExit()
	{
		base.onClickExit();
		// Only the backing field is cleared, so no tab switch happens while closing.
		_FirstSelectTab = null;
	}
}
