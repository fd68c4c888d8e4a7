/*
 * Lists the creature summon pulls on top of the shared Popup_Summon base. onInit reads the
 * fixed-summon item number, the item that carries the unlucky-gift progress and its maximum count.
 * UIUpdate adds the navigation bar, loads the creature pull list and applies the player's current
 * fixed creature. The base calls UpdateSummonCell for each cell, which sets gift progress, event
 * icons and the fixed creature. setPullList adds the gift help handler to the cells only while the
 * scroll is not yet initialized.
 */
using System;
using System.Collections.Generic;

public class Popup_SummonCreature : Popup_Summon<Popup_SummonCreature>
{
	private int FixedItemNo;
	private int GiftItemNo;
	private int GiftMaxCount;
	/// <summary>
	/// Cleared on exit, so each opening takes the value UIUpdate reads from the player's summon
	/// data.
	/// </summary>
	private Ability NowFixedCreature;

	static Popup_SummonCreature()
	{
		PopupInstance<Popup_SummonCreature>._IsBg = true;
		PopupInstance<Popup_SummonCreature>._IsBgExit = false;
		PopupInstance<Popup_SummonCreature>._IsPreventTouch = true;
		PopupInstance<Popup_SummonCreature>._PopupName = "Prefabs/UI/Popup/Popup_Summon/Popup_SummonCreature";
	}

	protected override void onInit()
	{
		base.onInit();
		FixedItemNo = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("FixedSummonItemNo"));
		GiftItemNo = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("SummonUnLuckyItemNo"));
		GiftMaxCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("SummonUnLuckyMaxCount"));
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("SummonTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH);
		setPullList(SingleInstance<ClientDataManager>.Instance.SummonPullList.getShopData(Item_Pull.ENUM_SUMMON_TYPE.CREATURE), true);
		setFixedSummon(MonoSingleInstance<AccountManager>.Instance.Player.SummonFixedData.NowFixedCreature);
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty);
	}

	public void setFixedSummon(Ability FixedCreature)
	{
		NowFixedCreature = FixedCreature;
		if (NowFixedCreature != null)
			setPullList(SelectedPullList);
	}

	protected override void UpdateSummonCell(Cell_SummonItem cell, Item_Pull TargetItem)
	{
		// Gift progress shows only on the unlucky-gift item, as the player's SummonUnLuckyCount
		// out of GiftMaxCount.
		cell.GiftProgressBg.cachedGameObject.SetActive(TargetItem.ItemNo == GiftItemNo);
		if (cell.GiftProgressBg.cachedGameObject.activeSelf)
			cell.setGiftItem(MonoSingleInstance<AccountManager>.Instance.Player.SummonUnLuckyCount, GiftMaxCount);
		cell.SummonEventObj.EventIconSprite.cachedGameObject.SetActive(SingleInstance<ClientDataManager>.Instance.SummonEventNoList.Contains(TargetItem.ItemNo));
		// Equipment event icons never show in the creature list.
		cell.EquipSummonEventObj.EventIconSprite.cachedGameObject.SetActive(false);
		// Only the fixed-summon item gets the creature, and only while one is set and
		// IsEnableFixed holds; every other cell gets null.
		cell.FixedCreature = (NowFixedCreature != null && TargetItem.ItemNo == FixedItemNo && MonoSingleInstance<AccountManager>.Instance.Player.SummonFixedData.IsEnableFixed) ? NowFixedCreature : null;
		cell.UserPull = TargetItem;
	}

	protected override void setPullList(List<ShopItem<Item_Pull>> pullList, bool IsReposition = false)
	{
		// Read before the base call, so later calls on an initialized scroll leave the handlers
		// already added as they are.
		bool IsFirstInit = SummonScroll.IsInit;
		base.setPullList(pullList, IsReposition);
		if (!IsFirstInit)
		{
			for (int i = 0; i < CellList.Count; ++i)
			{
				EventDelegate Event = new EventDelegate();
				Event.Set(this, "onClickGiftHelp");
				CellList[i].GiftHelpBtn.onClick.Add(Event);
			}
		}
	}

	protected override void onClickExit()
	{
		base.onClickExit();
		NowFixedCreature = null;
	}

	void onClickGiftHelp()
	{
		PopupInstance<Popup_Message>.Show().setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonGiftComment"), GiftMaxCount).ToString());
	}
}
