/*
 * Represents one equipment slot on a creature, with the kind of slot fixed by EquipType. Assigning
 * an Equip to UserObj hides the empty-slot placeholder, shows the upgrade level when above zero,
 * and enables the upgrade button. Null restores the placeholder and darkens and disables the
 * button. onEnter picks the placeholder sprite for the slot type, and the button's click goes to
 * onClickUpgrade.
 */
using UnityEngine;
public class Cell_EquipEquipped : Cell_ItemDefaultInfo
{

	public Equip.ENUM_EQUIP_TYPE EquipType;
	
	public UISprite EquipBg;
	public UILabel UpgradeLabel;

	public UIButton UpgradeBtn;
	public UISprite UpgradeBtnSprite;


	bool _IsSelected;

	public bool IsSelected
	{
		get
		{
			return _IsSelected;
		}
		set
		{
			_IsSelected = value;
		}
	}
	
	public override CommonObj UserObj {
		get {
			return base.UserObj;
		}
		set {
			base.UserObj = value;
			if(UserObj != null)
			{
				var info = UserObj as Equip;
				
				EquipBg.cachedGameObject.SetActive(false);
				
				UpgradeBtn.isEnabled = true;

				
				if(info.Upgrade > 0)
				{
					UpgradeLabel.cachedGameObject.SetActive(true);
					UpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}",SingleInstance<StringManager>.Instance.getString("Upgrade"),info.Upgrade).ToString();
				}
				else
				{
					UpgradeLabel.cachedGameObject.SetActive(false);
				}
				
				UpgradeBtnSprite.color = Color.white;
				UpgradeBtn.isEnabled = true;

			}
			else
			{
				EquipBg.cachedGameObject.SetActive(true);
				
				UpgradeLabel.cachedGameObject.SetActive(false);
				UpgradeBtn.isEnabled = false;
				UpgradeBtnSprite.color = Color.black;
				UpgradeBtn.isEnabled = false;
			}
		}
	}

	protected override void onInit ()
	{
		base.onInit ();

		// Starts as an empty slot, so the placeholder and disabled button show until equipment is
		// assigned.
		UserObj = null;
		
		IsSelected = false;

		AddGradeDepth = 20;
		GradeScale = 0.7f;
		
		{
			EventDelegate tempDelegate;
			
			tempDelegate = new EventDelegate();
			// NGUI resolves this delegate by method name, so onClickUpgrade must keep that exact
			// name.
			tempDelegate.Set(this, "onClickUpgrade");
			UpgradeBtn.onClick.Add(tempDelegate);

		}
		
		ButtonActive(true);
	}

	protected override void onEnter ()
	{
		base.onEnter ();
		switch(EquipType)
		{
			case Equip.ENUM_EQUIP_TYPE.WEAPON :
				EquipBg.spriteName = "equip_weapon_icon";
				break;
			case Equip.ENUM_EQUIP_TYPE.ARMOR :
				EquipBg.spriteName = "equip_armor_icon";
				break;
			case Equip.ENUM_EQUIP_TYPE.ACC :
				EquipBg.spriteName = "equip_acc_icon";
				break;
		}
		
		SingleInstance<GameManager>.Instance.setSpriteOriginSize(EquipBg,1.0f);

	}

	void onClickUpgrade()
	{
		var info = UserObj as Equip;
		if(info == null)
			return;

		// Accessories always get the error message. Other slots open the upgrade popup only below
		// Equip.MaxUpgrade, and otherwise show the max-upgrade message.
		switch(EquipType )
		{
		case Equip.ENUM_EQUIP_TYPE.ACC :
			PopupInstance<Popup_Message>.Show().
				setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeAccError"));
			break;
		default :
			if(info.Upgrade < Equip.MaxUpgrade)
			{
				Popup_EquipUpgrade Popup = PopupInstance<Popup_EquipUpgrade>.Show();
				Popup.UserUpgradeEquip = info;
			}
			else
			{
				PopupInstance<Popup_Message>.Show().
					setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeMax"));
			}
			break;
		}

	}
}
