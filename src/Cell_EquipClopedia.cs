/*
 * Fills an encyclopedia cell from an equip: the info icon, the name colored by rarity, and one
 * line per option, giving its name followed by its value text.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 장비 도감 목록의 셀 (아이콘, 이름, 옵션)
/// </summary>
public class Cell_EquipClopedia : Common_Init
{
	public Cell_ItemDefaultInfo EquipInfo;
	public UILabel NameLabel;
	public UILabel OptionLabel;

	public void SetCell(Equip TargetEquip)
	{
		EquipInfo.UserObj = TargetEquip;
		// The info view gets null first; after that the labels keep their previous text.
		if (TargetEquip == null)
			return;

		NameLabel.text = TargetEquip.ItemName;
		NameLabel.color = SingleInstance<GameManager>.Instance.getRarityLabelColor(TargetEquip.ItemRarity);
		StringBuilder Options = CommonNew.StrBuilder;
		for (int i = 0; i < TargetEquip.OptionList.Count; i++)
		{
			// Newlines go only between options, so the last line has no trailing break.
			if (i > 0)
				Options.Append('\n');
			Options.AppendFormat("{0} {1}", TargetEquip.OptionList[i].OptionName, TargetEquip.OptionList[i].OptionValueComment);
		}
		OptionLabel.text = Options.ToString();
	}
}
