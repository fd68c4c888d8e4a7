/*
 * Shows the detail row of one owned equipment item. onInit spawns two Cell_ItemDefault prefabs
 * from Resources: one for the item, and a smaller one under the equipped label for the creature
 * wearing it. The UserEquip setter writes into both, so it must run after onInit. It fills the
 * name, type icon, upgrade text, option rows, and the equipped, max-upgrade and sell states.
 * IsSell only swaps the sell toggle's sprite between checked and unchecked.
 */
using UnityEngine;

public class Cell_EquipInfo : Common_Init {
	public UILabel EquipNameLabel;
	public UILabel[] EquipOptionLabel,EquipOptionValueLabel;
	public UISprite   EquipUsedBg,
	                  EquipMaxBg,
					  EquipTypeIcon;
	public UILabel EquipEquippedLabel,
	               EquipUpgradeLabel,
	               EquipSellLabel;
	public UIButton EquipSellBtn,
					EquipUpgradeBtn,
	              EquipOptionChangeBtn;
				 
	
	Cell_ItemDefaultInfo EquipInfo;
	Cell_ItemDefaultInfo CreatureInfo;
	
	
	Equip _UserEquip;

	public Equip UserEquip
	{
		get
		{
			return _UserEquip;
		}
		set
		{
			_UserEquip = value;
			
			if(UserEquip != null)
			{
				// Equipped is the wearing creature, or null for an unworn item, in which case the
				// creature cell receives null.
				CreatureInfo.UserObj = UserEquip.Equipped;
				EquipInfo.UserObj = UserEquip;
				
				EquipNameLabel.text = UserEquip.ItemName;
				
				// The type icon shows only when IsEqualType accepts the allowed creature types;
				// the first entry picks its sprite.
				if(Ability.IsEqualType(UserEquip.EquipEnableCreatureType))
				{
					EquipTypeIcon.cachedGameObject.SetActive(true);
					EquipTypeIcon.spriteName = Ability.getTypeSpriteNameWithType(UserEquip.EquipEnableCreatureType[0]);
				}
				else
				{
					EquipTypeIcon.cachedGameObject.SetActive(false);
				}
				bool used = UserEquip.Equipped != null;
				
				EquipUsedBg.cachedGameObject.SetActive(used);
				
				// Worn items hide the sell label.
				EquipSellLabel.gameObject.SetActive(!used);
				
				
				EquipMaxBg.cachedGameObject.SetActive(UserEquip.Upgrade == Equip.MaxUpgrade);
				// Reads EquipMaxBg's active state, so it depends on the line above having just set
				// it; accessories never get the upgrade button.
				EquipUpgradeBtn.cachedGameObject.SetActive(!EquipMaxBg.cachedGameObject.activeSelf && UserEquip.EquipType != Equip.ENUM_EQUIP_TYPE.ACC);
				
				
				EquipEquippedLabel.cachedGameObject.SetActive(used);
				
				if(UserEquip.Upgrade > 0)
				{
					EquipUpgradeLabel.cachedGameObject.SetActive(true);
					EquipUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}" ,
				                                                           SingleInstance<StringManager>.Instance.getString("Upgrade"),
				                                                           UserEquip.Upgrade).ToString();
				}
				else
				{
					EquipUpgradeLabel.cachedGameObject.SetActive(false);
				}
				
				// EquipOptionValueLabel needs at least as many entries as EquipOptionLabel. Rows
				// beyond OptionList.Count are hidden, so 2 options with 4 rows shows rows 0 and 1.
				for(int i = 0 ; i < EquipOptionLabel.Length ; ++i)
				{
					if(UserEquip.OptionList.Count > i )
					{
						EquipOptionLabel[i].cachedGameObject.SetActive(true);
						EquipOptionValueLabel[i].cachedGameObject.SetActive(true);
						EquipOptionLabel[i].text = UserEquip.OptionList[i].OptionName;
						EquipOptionValueLabel[i].text = UserEquip.OptionList[i].OptionValueComment;
					}
					else
					{
						EquipOptionLabel[i].cachedGameObject.SetActive(false);
						EquipOptionValueLabel[i].cachedGameObject.SetActive(false);
					}
				}
				
			}
		}
	}


	bool _IsSell;
	public bool IsSell
	{
		get
		{
			return _IsSell;
		}
		set
		{
			_IsSell = value;
			
			if(IsSell)
			{
				EquipSellBtn.normalSprite = "btn_check_on";
			}
			else
			{
				EquipSellBtn.normalSprite = "btn_check_off";
			}

			// Also writes the sprite name to BtnSprite so the displayed sprite matches the new
			// normal state.
			EquipSellBtn.BtnSprite.spriteName = EquipSellBtn.normalSprite;	
		}
	}

	public Cell_ItemDefaultInfo CreatureEquippedInfo
	{
		get
		{
			return CreatureInfo;
		}
	}
	
	protected override void onInit ()
	{
		base.onInit ();
					
		GameObject prefabObj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		
		EquipInfo = NGUITools.AddChild(this.cachedGameObject,prefabObj).GetComponent<Cell_ItemDefaultInfo>();
		// Fixed offsets: the item cell sits 576 units left of this row, and the creature cell 57
		// units above the equipped label at 70% scale.
		EquipInfo.cachedTransform.localPosition = new Vector3(-576,0,0);
		
		CreatureInfo = NGUITools.AddChild(EquipEquippedLabel.cachedGameObject,prefabObj).GetComponent<Cell_ItemDefaultInfo>();
		CreatureInfo.cachedTransform.localPosition = new Vector3(0,57,0);
		CreatureInfo.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
	}
	
	protected override void onStart ()
	{
		base.onStart();
		CreatureInfo.ButtonActive(true);
	}
}
