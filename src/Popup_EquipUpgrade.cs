/*
 * Shows one equip's next upgrade step, its first option and the gold cost, and sends an upgrade
 * request when the player confirms. Setting UserUpgradeEquip fills every label and the price.
 * onClickUpgrade checks the upgrade cap and the gold, keeps a clone as BeforeEquip, and posts the
 * equip tag. ResponseUpgrade looks up the bag's equip by tag, closes this popup and passes the
 * before and after equips to the result popup.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 장비 강화 팝업 (골드를 써서 강화 단계를 올린다)
/// </summary>
public class Popup_EquipUpgrade : PopupInstance<Popup_EquipUpgrade>
{
	public Cell_ItemDefaultInfo EquipInfo;
	public UILabel NameLabel;
	public UILabel UpgradeLabel;
	public UILabel OptionNameLabel;
	public UILabel OptionValueLabel;
	public CommonPrice Price;
	public UIButton UpgradeBtn;
	public UIButton CancelBtn;

	/// <summary>
	/// Snapshot taken just before the request, so the result popup can show the old stats next to
	/// the new ones.
	/// </summary>
	Equip BeforeEquip;

	static Popup_EquipUpgrade()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipUpgrade";
	}

	Equip _UserUpgradeEquip;
	public Equip UserUpgradeEquip
	{
		get { return _UserUpgradeEquip; }
		set
		{
			_UserUpgradeEquip = value;
			// A null value is stored, but the labels keep showing the previous equip.
			if (_UserUpgradeEquip == null)
				return;

			EquipInfo.UserObj = _UserUpgradeEquip;
			NameLabel.text = _UserUpgradeEquip.ItemName;
			// Example: with Upgrade 3 the label reads the localized word followed by 3 > 4.
			UpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1} > {2}", SingleInstance<StringManager>.Instance.getString("Upgrade"), _UserUpgradeEquip.Upgrade, _UserUpgradeEquip.Upgrade + 1).ToString();
			// Only the first option is shown. With no options, both option labels are blanked.
			bool IsOption = _UserUpgradeEquip.OptionList.Count > 0;
			OptionNameLabel.text = IsOption ? _UserUpgradeEquip.OptionList[0].OptionName : string.Empty;
			OptionValueLabel.text = IsOption ? _UserUpgradeEquip.OptionList[0].OptionValueComment : string.Empty;
			// onClickUpgrade later checks this same cost through Price._type and Price._price.
			Price.setPrice(_UserUpgradeEquip.EquipUpgradeExpValue, Item.ENUM_ITEM_BUY_TYPE.GOLD);
		}
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate OnClickUpgrade = new EventDelegate();
		OnClickUpgrade.Set(this, "onClickUpgrade");
		UpgradeBtn.onClick.Add(OnClickUpgrade);

		EventDelegate OnClickCancel = new EventDelegate();
		OnClickCancel.Set(this, "onClickExit");
		CancelBtn.onClick.Add(OnClickCancel);
	}

	void onClickUpgrade()
	{
		// Clicks do nothing when no equip was set or when the equip has reached Equip.MaxUpgrade.
		if (UserUpgradeEquip == null || UserUpgradeEquip.Upgrade >= Equip.MaxUpgrade)
			return;
		if (!MonoSingleInstance<AccountManager>.Instance.checkForResource(Price._type, Price._price, true))
			return;

		// Cloned before the request, so the snapshot holds the values from before the upgrade.
		BeforeEquip = UserUpgradeEquip.Clone() as Equip;

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("equip_tag", UserUpgradeEquip.EquipTag.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_equip/equip_upgrade.php", param, ResponseUpgrade, Popup_Loading.LoadingType.Basic);
	}

	void ResponseUpgrade(JSONNode data)
	{
		// Any error shows the max-upgrade message, whatever the error was.
		if (data["error"] != null)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeMax"));
			return;
		}

		int Tag = UserUpgradeEquip.EquipTag;
		// The bag copy is found by tag. If no bag entry matches, the popup's own equip is used
		// instead.
		Equip UpgradeEquip = MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.Find(target => target.EquipTag == Tag) ?? UserUpgradeEquip;
		// Both equips are held in locals before the popup closes, then passed together to the
		// result popup.
		Equip Before = BeforeEquip;
		onClickExit();

		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_upgrade");
		PopupInstance<Popup_EquipUpgradeResult>.Show().setUpgrade(Before, UpgradeEquip);
	}
}
