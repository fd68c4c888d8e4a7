/*
 * Lists equipment of one slot type, filtered by creature class. The full equipment list is built
 * from the client item table on the first call and reused on later calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 장비 도감 탭 : 장비 종류와 착용 분류로 모든 장비를 찾는다
/// </summary>
public class ClopeidaTap : MonoBehaviour
{
	private List<Equip> AllEquipList;

	public List<Equip> FindEquipItems(Equip.ENUM_EQUIP_TYPE EquipType, ENUM_CREATURE_SIMPLE_TYPE JobType)
	{
		if (AllEquipList == null)
		{
			AllEquipList = new List<Equip>();
			List<Item.ItemInfoData> list = SingleInstance<ClientDataManager>.Instance.getItemListWithType(Item.ENUM_ITEM_TYPE.EQUIP);
			for (int i = 0; i < list.Count; i++)
			{
				Equip equip = new Equip(list[i].ItemNo);
				equip.setInfoEquip();
				AllEquipList.Add(equip);
			}
		}
		// Accessories skip the class filter, so JobType is ignored for ACC; weapons and armor must
		// match it exactly.
		return AllEquipList.FindAll(target => target.EquipType == EquipType
			&& (EquipType == Equip.ENUM_EQUIP_TYPE.ACC || target.EquipEnableCreatureSimpleType == JobType));
	}
}
