/*
 * Shows one equipment candidate in a list. setEquipInfo stores the item and a selected comparison
 * item, then writes the name, the main option at index 0, the count of further options, and the
 * alert marker. onInit finds the icon, upgrade label and grade grid by child name under EquipBg,
 * and caches this object's collider and button. OnTooltip opens an equipment tooltip beside the
 * cell, or hides it.
 */
using UnityEngine;
using System.Collections.Generic;


public class Cell_EnableEquip : Common_Init
{
	public Cell_ItemDefaultInfo EquipBg;
	private UILabel EquipUpgradeLabel;
	public UILabel EquipNameLabel;
	public UILabel EquipMainOptionLabel;
	public UILabel EquipMainOptionValueLabel;
	public UILabel EquipAddOptionCountLabel;
	public UISprite AlertSprite;
	private UISprite EquipIconSprite;
	private UIGrid EquipGradeGrid;

	private bool IsShowTooltip;

	protected BoxCollider Collider {
		get;
		set;
	}

	protected Equip _UserEquip;
	protected UIButton EquipCellButton;

	public UIButton Button {
		get
		{
			return EquipCellButton;
		}
	}
	
	public Equip UserEquip
	{
		get
		{
			return _UserEquip;
		}
	}

	Equip SelectedEquip
	{
		get;
		set;
	}
	
	static Dictionary<string,int> baa;

	protected override void onInit ()
	{
		base.onInit ();
		IsShowTooltip = true;
		
		EquipBg.AddGradeDepth = 20;
		EquipBg.GradeScale = 0.7f;
		// Children are matched by exact GameObject name; a child with any other name leaves its
		// field null.
		for(int i = 0 ; i < EquipBg.cachedTransform.childCount ; ++i)
		{
			Transform child = EquipBg.cachedTransform.GetChild(i);
			switch(child.name)
			{
			case "Item_Icon" :
				EquipIconSprite = child.GetComponent<UISprite>() as UISprite;
				break;
			case "Label_Upgrade" :
				EquipUpgradeLabel = child.GetComponent<UILabel>() as UILabel;
				break;
			case "ItemGradeStarGrid":
				EquipGradeGrid = child.GetComponent<UIGrid>() as UIGrid;
				break;
			}
		}
		
		Collider = this.gameObject.GetComponent<BoxCollider>();
		
		EquipCellButton = this.gameObject.GetComponent<UIButton>();
		
		
		
	}

	protected override void onEnter ()
	{
		base.onEnter ();
		// Turns off the embedded EquipBg cell's own button each time this cell enters.
		EquipBg.ButtonActive(false);

	}

	void OnTooltip(bool show)
	{
		if(IsShowTooltip == false)
			return;

		UICamera.IsShowTooltip = show;
		if(UserEquip != null && show)
		{
			// Converts the cell's world position into the UI camera's local space, then shifts it
			// right by half the cell width plus 10 so the tooltip opens beside the cell.
			Vector3 pos = UICamera.mainCamera.transform.InverseTransformPoint(EquipBg.cachedTransform.position) ;
			pos.x += EquipBg.CellWidth / 2 +  10;
			var toolTipPopup = PopupInstance<Popup_EquipToolTip>.Show();
			toolTipPopup.TargetEquip = UserEquip;
			toolTipPopup.PopupPos = pos;
		}
		else
		{
			PopupInstance<Popup_EquipToolTip>.Hide();
		}
	}

	public virtual void setEquipInfo(Equip equip,Equip SelectEquip)
	{
		_UserEquip = equip;
		
		SelectedEquip = SelectEquip;
		
		EquipBg.UserObj = UserEquip;

		if(UserEquip != null)
		{
			EquipNameLabel.text = UserEquip.ItemName;
			
			if(UserEquip.OptionList.Count > 0)
			{
				EquipMainOptionLabel.text = UserEquip.OptionList[0].OptionName;
			
				EquipMainOptionValueLabel.text = UserEquip.OptionList[0].OptionValueComment;
				
				// With a selected item, the alert shows only when both main options share an
				// OptionType; without one it shows. When OptionList is empty, the alert keeps its
				// previous state.
				if(UserEquip != null && SelectedEquip != null)
				{
					AlertSprite.cachedGameObject.SetActive( SelectedEquip.OptionList.Count > 0 && UserEquip.OptionList[0].OptionType == SelectedEquip.OptionList[0].OptionType);
				}
				else if(UserEquip != null)
				{
					AlertSprite.cachedGameObject.SetActive(true );
				}
				else
				{
					AlertSprite.cachedGameObject.SetActive(false);
				}
			}
			
			// Counts options beyond the main one; three options display 2 through the
			// ItemCountValue format.
			EquipAddOptionCountLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ItemCountValue"),UserEquip.OptionList.Count -1 ).ToString();

		}
	}
}
