/*
 * Resets the percent options of one piece of equipment. Assigning UserEquip shows its current
 * percent options next to those of a fresh Equip built from the same item number. It also shows
 * the price (free while free resets remain, otherwise a cash amount), the remaining reset count,
 * the upgrade level and the type icon. The reset button checks the limit and the cost, then sends
 * a request; the response shows the equipment in a result popup. Closing that popup assigns
 * UserEquip again to redraw. The limit and the price factors are read in onInit, before any
 * assignment.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_EquipOptionReset : PopupInstance<Popup_EquipOptionReset> {

	static Popup_EquipOptionReset()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipOptionReset";
	}



	public UILabel[] NowOptionLabels;
	public UILabel[] ResetOptionLabels;
	public CommonPrice Price;

	public UILabel RemainResetCountLabel;
	public UILabel ResetOptionCommentLabel;
	public UILabel EquipNameLabel;

	public UIButton ResetButton;

	public GameObject ItemParentObj;
	public UISprite EquipTypeIconSprite;
	public UILabel EquipUpgradeLabel;

	private Cell_ItemDefaultInfo ResetEquipCell;

	private Equip _UserEquip;
	public Equip UserEquip
	{
		set
		{
			_UserEquip = value;

			// Assigning null only stores it; nothing is redrawn.
			if(UserEquip != null)
			{
				ResetEquipCell.UserObj = UserEquip;

				EquipNameLabel.text = UserEquip.ItemName;

				int NowIndex = 0;

				int NowOption = 0;
				// Fills each label with the next percent option. NowOption carries over between
				// labels, so no option is shown twice, and options that are not percent are
				// skipped. NowIndex counts the filled labels.
				for(int i = 0; i < NowOptionLabels.Length; ++i)
				{
					NowOptionLabels[i].gameObject.SetActive(false);
					for(; NowOption < UserEquip.OptionList.Count; ++NowOption)
					{
						if( UserEquip.OptionList[NowOption].IsPercent)
						{
							NowOptionLabels[i].gameObject.SetActive(true);
							NowOptionLabels[i].text = CommonNew.StrBuilder.AppendFormat("{0} {1}", UserEquip.OptionList[NowOption].OptionName, UserEquip.OptionList[NowOption].OptionValueComment).ToString();
							NowOption++;
							NowIndex++;
							break;
						}
					}
				}

				int ResetIndex = 0;

				// The options of a newly built Equip of the same item number fill the right
				// column.
				Equip tempEquip = new Equip(UserEquip.ItemNo);
				tempEquip.setInfoEquip();

				int ResetOption = 0;
				for(int i = 0; i < ResetOptionLabels.Length; ++i)
				{
					ResetOptionLabels[i].gameObject.SetActive(false);
					for(; ResetOption < tempEquip.OptionList.Count; ++ResetOption)
					{
						if( tempEquip.OptionList[ResetOption].IsPercent)
						{
							ResetOptionLabels[i].gameObject.SetActive(true);
							ResetOptionLabels[i].text = CommonNew.StrBuilder.AppendFormat("{0} {1}", tempEquip.OptionList[ResetOption].OptionName, tempEquip.OptionList[ResetOption].OptionValueComment).ToString();
							ResetOption++;
							ResetIndex++;
							break;
						}
					}
				}

				// The free reset count applies to the player, not to this piece of equipment.
				if(AccountManager.Instance.Player.RemainFreeEquipResetCount > 0)
				{
					Price.setFreeLabel(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CountFree"), AccountManager.Instance.Player.RemainFreeEquipResetCount).ToString());
				}
				else
				{
					// Price = A × rarity² + B × rarity × resets done. For example, with A = 10, B
					// = 5, rarity 3 and 2 resets: 90 + 30 = 120 cash.
					int Price = EquipResetPriceA * (UserEquip.ItemRarity * UserEquip.ItemRarity) + EquipResetPriceB * UserEquip.ItemRarity * UserEquip.EquipResetCount;
					this.Price.setPrice(Price, Item.ENUM_ITEM_BUY_TYPE.CASH);
				}

				// Shows the limit minus the resets already done.
				RemainResetCountLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipOptionResetRemainCount"), MaxResetCount - UserEquip.EquipResetCount).ToString();
				// Arguments are the number of percent options on the fresh Equip, then the number
				// on the current one.
				ResetOptionCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipOptionResetComment"), ResetIndex, NowIndex).ToString();

				// Arranges the children of ItemParentObj, including the name label moved there in
				// onInit, with a spacing of 30 around the centre.
				NGUIManager.WidgetsSort(ItemParentObj, 30, UIWidget.Pivot.Center);

				if(UserEquip.Upgrade > 0)
				{
					//강화가 0 이 아닐 때만 출력
					EquipUpgradeLabel.gameObject.SetActive(true);
					EquipUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), UserEquip.Upgrade).ToString();	
				}
				else
				{
					EquipUpgradeLabel.gameObject.SetActive(false);
				}


				if(Ability.IsEqualType(UserEquip.EquipEnableCreatureType))
				{
					//속성이 있을 때만 출력
					EquipTypeIconSprite.gameObject.SetActive(true);
					EquipTypeIconSprite.spriteName = Ability.getTypeSpriteNameWithType(UserEquip.EquipEnableCreatureType[0]);
				}
				else
				{
					EquipTypeIconSprite.gameObject.SetActive(false);
				}

			}
		}get{
			return _UserEquip;
		}
	}

	private int MaxResetCount;
	private int EquipResetPriceA;
	private int EquipResetPriceB;


	protected override void onInit ()
	{
		base.onInit ();
		GameObject resultObj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		ResetEquipCell = NGUITools.AddChild(ItemParentObj, resultObj).GetComponent<Cell_ItemDefaultInfo>();
		ResetEquipCell.cachedTransform.localPosition = Vector3.zero;
		// Moves the name label under ItemParentObj so it is laid out together with the item cell.
		EquipNameLabel.cachedTransform.parent = null;
		EquipNameLabel.cachedTransform.SetParent(ItemParentObj.transform);

		EventDelegate ResetEvent = new EventDelegate(this, "onClickReset");
		ResetButton.onClick.Add(ResetEvent);

		// int.Parse throws if a client data value is missing or not a number, so the popup depends
		// on these three keys.
		MaxResetCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipMaxResetCount"));
		EquipResetPriceA = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipResetPriceA"));
		EquipResetPriceB = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipResetPriceB"));
	}

	private void onClickReset()
	{
		// Resets stop once the count reaches MaxResetCount, whether or not free resets remain.
		if(UserEquip.EquipResetCount >= MaxResetCount)
		{
			Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipOptionResetCountLeak"));
			return;
		}

		bool IsFreeReset = AccountManager.Instance.Player.RemainFreeEquipResetCount > 0;

		// A free reset skips the resource check. Otherwise the price last shown on Price is
		// checked, so UserEquip must have been assigned first.
		if((IsFreeReset) || AccountManager.Instance.checkForResource(Price._type, Price._price))
		{
			Dictionary<string, string> parameter = new Dictionary<string, string>();
			parameter.Add("equip_tag", UserEquip.EquipTag.ToString());
			parameter.Add("is_free", IsFreeReset ? "1" : "0");

			// The server's answer goes to ResponseReset.
			NetworkManager.Instance.requestApi("game_equip/equip_option_reset.php", parameter, ResponseReset);
		}


	}

	private void ResponseReset(JSONNode data)
	{
		List<CommonObj> Result = new List<CommonObj>();
		// The result popup shows the same UserEquip object.
		Result.Add(UserEquip);

		Popup_SummonResult resultPopup = Popup_SummonResult.Show();
		resultPopup.setReward(Result);
		// The redraw waits until the result popup is closed.
		resultPopup.exitCallback = UpdateEquipOption;
	}

	private void UpdateEquipOption()
	{
		// Assigning the property to itself runs its setter again to redraw the popup.
		UserEquip = UserEquip;
	}

}
