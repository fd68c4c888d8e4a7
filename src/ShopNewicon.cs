/*
 * Drives a menu's new-mark from free summons. Setting CheckType refreshes the icon at once. The
 * refresh checks the summon shop list for creature summons, or for any of weapon, armour and
 * accessory summons. No type, or NONE, clears the mark. A summon counts only if its product is
 * free to buy and it is flagged as a free summon.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 상점 메뉴 표시 : 무료 소환을 할 수 있을 때
/// </summary>
public class ShopNewicon : NewIcon
{
	public enum ENUM_SHOP_TYPE
	{
		NONE,
		SUMMON_CREATURE,
		SUMMON_EQUIP,
	}

	private ENUM_SHOP_TYPE _CheckType = ENUM_SHOP_TYPE.NONE;

	public ENUM_SHOP_TYPE CheckType
	{
		get { return _CheckType; }
		set
		{
			_CheckType = value;
			// Refreshes right after the type changes, so the mark never shows for the old type.
			updatePopup();
		}
	}

	protected override void UpdateNewIcon()
	{
		switch (CheckType)
		{
			case ENUM_SHOP_TYPE.SUMMON_CREATURE:
				IsNew = IsFreeSummon(Item_Pull.ENUM_SUMMON_TYPE.CREATURE);
				break;
			case ENUM_SHOP_TYPE.SUMMON_EQUIP:
				// Marked when any one of the three equipment summon types is free.
				IsNew = IsFreeSummon(Item_Pull.ENUM_SUMMON_TYPE.WEAPON) || IsFreeSummon(Item_Pull.ENUM_SUMMON_TYPE.ARMOR) || IsFreeSummon(Item_Pull.ENUM_SUMMON_TYPE.ACC);
				break;
			default:
				IsNew = false;
				break;
		}
	}

	private static bool IsFreeSummon(Item_Pull.ENUM_SUMMON_TYPE Type)
	{
		List<ShopItem<Item_Pull>> list = SingleInstance<ClientDataManager>.Instance.SummonPullList.getShopData(Type);
		// No list for this summon type counts as no free summon.
		if (list == null)
			return false;
		for (int i = 0; i < list.Count; i++)
		{
			Item_Pull pull = list[i].TargetItem;
			// Both flags must hold; a free-priced product that is not a free summon does not mark
			// the menu.
			if (pull != null && pull.ProductIsBuyFree && pull.IsFreeSummon)
				return true;
		}
		return false;
	}
}
