/*
 * Tooltip that shows an equipment's name coloured by rarity, its upgrade level when above zero,
 * one line per option, and the name of the creature wearing it. All drawing happens in the
 * TargetEquip setter, and setting null keeps the previous text.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 장비 아이콘을 누르고 있을 때 보이는 장비 정보 툴팁
/// </summary>
public class Popup_EquipToolTip : PopupInstance<Popup_EquipToolTip>
{
	public UILabel NameLabel;
	public UILabel UpgradeLabel;
	public UILabel OptionLabel;
	public UILabel EquippedLabel;

	static Popup_EquipToolTip()
	{
		// Touch prevention is off here, unlike the other popups.
		_IsPreventTouch = false;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipToolTip";
	}

	Equip _TargetEquip;
	public Equip TargetEquip
	{
		get { return _TargetEquip; }
		set
		{
			_TargetEquip = value;
			if (_TargetEquip == null)
				return;

			NameLabel.text = _TargetEquip.ItemName;
			NameLabel.color = SingleInstance<GameManager>.Instance.getRarityLabelColor(_TargetEquip.ItemRarity);

			// The upgrade label is hidden at level 0, and its text is rebuilt only when it is
			// shown.
			UpgradeLabel.cachedGameObject.SetActive(_TargetEquip.Upgrade > 0);
			if (_TargetEquip.Upgrade > 0)
				UpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), _TargetEquip.Upgrade).ToString();

			StringBuilder Options = CommonNew.StrBuilder;
			for (int i = 0; i < _TargetEquip.OptionList.Count; i++)
			{
				// A newline goes only between options, so an empty option list leaves the label
				// empty.
				if (i > 0)
					Options.Append('\n');
				Options.AppendFormat("{0} {1}", _TargetEquip.OptionList[i].OptionName, _TargetEquip.OptionList[i].OptionValueComment);
			}
			OptionLabel.text = Options.ToString();

			// The wearer's name is shown only while Equipped is set; otherwise the label is
			// hidden.
			EquippedLabel.cachedGameObject.SetActive(_TargetEquip.Equipped != null);
			if (_TargetEquip.Equipped != null)
				EquippedLabel.text = _TargetEquip.Equipped.mInfo.CharName;
		}
	}
}
