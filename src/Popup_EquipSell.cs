/*
 * Bulk-sells unequipped equipment by rarity. onInit reads RaritySellPrice and creates one toggle
 * for each rarity from 1 to MaxRarity, and every open clears the toggles. Each toggle change
 * rebuilds SellList from all unequipped equipment of a selected rarity and totals the price as
 * rarity times the per-rarity price. Sell asks for confirmation and then sends the tags of every
 * listed item in one request; the popup closes on the response.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 장착하지 않은 장비를 등급별로 일괄 판매하는 팝업
/// </summary>
public class Popup_EquipSell : PopupInstance<Popup_EquipSell>
{
	public UISprite BgSprite;
	public UILabel SellCountLabel;
	public CommonPrice Price;
	public UIButton SellBtn;
	public UIButton CancelBtn;

	List<Cell_CreatureSellRarity> RarityCheckList;
	List<Equip> SellList;
	int RarityPerPrice;

	static Popup_EquipSell()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipSell";
	}

	protected override void onInit()
	{
		base.onInit();
		SellList = new List<Equip>();
		RarityCheckList = new List<Cell_CreatureSellRarity>();
		// int.Parse throws if the client data value is missing or not an integer.
		RarityPerPrice = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RaritySellPrice"));

		GameObject CResource = Resources.Load("Prefabs/UI/Popup/Popup_CreatureSell/Cell_CreatureSellRarity") as GameObject;
		for (int i = 0; i < Ability.MaxRarity; i++)
		{
			Cell_CreatureSellRarity Cell = NGUITools.AddChild(BgSprite.cachedGameObject, CResource).GetComponent<Cell_CreatureSellRarity>();
			// Toggles sit 130 apart starting at x -325, so rarity 1 is at -325 and rarity 6 at
			// 325.
			Cell.cachedTransform.localPosition = new Vector3(-325 + i * 130, 40, 0);
			Cell.Rarity = i + 1;

			EventDelegate OnClickRarity = new EventDelegate(this, "onClickRarity");
			OnClickRarity.parameters[0].value = Cell;
			Cell.Button.onClick.Add(OnClickRarity);
			RarityCheckList.Add(Cell);
		}

		EventDelegate OnClickSell = new EventDelegate();
		OnClickSell.Set(this, "onClickSell");
		SellBtn.onClick.Add(OnClickSell);

		EventDelegate OnClickCancel = new EventDelegate();
		OnClickCancel.Set(this, "onClickExit");
		CancelBtn.onClick.Add(OnClickCancel);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		for (int i = 0; i < RarityCheckList.Count; i++)
			RarityCheckList[i].IsSelect = false;
		UpdateSellList();
	}

	// 선택된 등급의 장착하지 않은 장비를 모은다
	void UpdateSellList()
	{
		SellList.Clear();
		List<Equip> EquipList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList;
		for (int i = 0; i < EquipList.Count; i++)
		{
			Equip Target = EquipList[i];
			// Equipment worn by a creature is never added, whatever its rarity.
			if (Target.Equipped != null)
				continue;
			if (RarityCheckList.Exists(cell => cell.IsSelect && cell.Rarity == Target.ItemRarity))
				SellList.Add(Target);
		}

		int AllPrice = 0;
		for (int i = 0; i < SellList.Count; i++)
			AllPrice += SellList[i].ItemRarity * RarityPerPrice;

		SellCountLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipAllSellComment"), SellList.Count).ToString();
		Price.setPrice(AllPrice, Item.ENUM_ITEM_BUY_TYPE.GOLD);
		// With nothing selected the list is empty and the sell button is disabled.
		SellBtn.isEnabled = SellList.Count > 0;
	}

	void onClickRarity(Cell_CreatureSellRarity cell)
	{
		cell.IsSelect = !cell.IsSelect;
		UpdateSellList();
	}

	void onClickSell()
	{
		if (SellList.Count == 0)
			return;

		PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(null, Color.white,
			CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipAllSellComment"), SellList.Count).ToString(),
			SingleInstance<StringManager>.Instance.getString("Sell"), RequestEquipSell, Item.ENUM_ITEM_BUY_TYPE.GOLD, Price._price, 1);
	}

	void RequestEquipSell()
	{
		JSONArray EquipTagArray = new JSONArray();
		for (int i = 0; i < SellList.Count; i++)
			EquipTagArray.Add(new JSONData(SellList[i].ProductTag(ENUM_PRODUCT_ACTION_TYPE.SELL)));

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("item_no", EquipTagArray.ToString());
		// item_type is taken from the first entry alone and sent for the whole batch.
		param.Add("item_type", SellList[0].ProductTypeString);
		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_sell_shop.php", param, ResponseEquipSell, Popup_Loading.LoadingType.Basic);
	}

	void ResponseEquipSell(JSONNode data)
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_pay_money");
		// Closes the popup on any response.
		onClickExit();
	}
}
