/*
 * Warns that the creature or equip bag is full, showing the count against the max, and offers
 * three ways out. Extend opens a buy confirm for the matching extend item, and sell opens the
 * matching sell screen. Ignore closes the popup and runs the callback given to setFullType, so
 * setFullType is expected to be called before any button is pressed.
 */
using UnityEngine;
using System;

/// <summary>
/// 크리처/장비 가방이 가득 찼을 때 안내 팝업 (확장, 판매, 무시하고 진행)
/// </summary>
public class Popup_SlotFull : PopupInstance<Popup_SlotFull>
{
	public enum ENUM_SLOT_FULL_TYPE
	{
		CREATURE,
		EQUIP,
	}

	public UILabel MessageLabel;
	public UIButton ExtendButton;
	public UIButton SellButton;
	public UIButton IgnoreButton;

	/// <summary>
	/// Set in setFullType. Every button handler branches on it.
	/// </summary>
	ENUM_SLOT_FULL_TYPE FullType;
	Action IgnoreCallback;

	static Popup_SlotFull()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_StageEnter/Popup_SlotFull";
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate OnClickExtend = new EventDelegate();
		OnClickExtend.Set(this, "onClickExtend");
		ExtendButton.onClick.Add(OnClickExtend);

		EventDelegate OnClickSell = new EventDelegate();
		OnClickSell.Set(this, "onClickSell");
		SellButton.onClick.Add(OnClickSell);

		EventDelegate OnClickIgnore = new EventDelegate();
		OnClickIgnore.Set(this, "onClickIgnore");
		IgnoreButton.onClick.Add(OnClickIgnore);
	}

	public void setFullType(ENUM_SLOT_FULL_TYPE Type, Action _IgnoreCallback)
	{
		FullType = Type;
		IgnoreCallback = _IgnoreCallback;

		UserBag Bag = MonoSingleInstance<AccountManager>.Instance.Player.Bag;
		string Key = Type == ENUM_SLOT_FULL_TYPE.CREATURE ? "SlotFullCreature" : "SlotFullEquip";
		// Example: with 50 creatures and a CreatureMax of 50, the message is filled with 50 and
		// 50.
		int Count = Type == ENUM_SLOT_FULL_TYPE.CREATURE ? Bag.CreatureList.Count : Bag.EquipAllList.Count;
		int Max = Type == ENUM_SLOT_FULL_TYPE.CREATURE ? Bag.CreatureMax : Bag.EquipMax;
		MessageLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString(Key), Count, Max).ToString();
	}

	// 가방 확장 구매
	void onClickExtend()
	{
		// The extend item is read before closing. The confirm then opens in BUY mode with that
		// item.
		Item ExtendItem = FullType == ENUM_SLOT_FULL_TYPE.CREATURE ? SingleInstance<ClientDataManager>.Instance.CreatureExtendItem : SingleInstance<ClientDataManager>.Instance.EquipExtendItem;
		onClickExit();
		PopupInstance<Popup_Confirm>.Show().setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY, ExtendItem);
	}

	// 판매 화면으로
	void onClickSell()
	{
		onClickExit();
		if (FullType == ENUM_SLOT_FULL_TYPE.CREATURE)
			PopupInstance<Popup_CreatureSell>.Show();
		else
			PopupInstance<Popup_EquipSell>.Show();
	}

	// 무시하고 진행
	void onClickIgnore()
	{
		Action Callback = IgnoreCallback;
		// The callback is cleared before closing, so the ignore callback runs only once.
		IgnoreCallback = null;
		onClickExit();
		if (Callback != null)
			Callback();
	}
}
