/*
 * Shows a selling popup that lists the player's creatures not flagged IsPrevent. The player picks
 * creatures one at a time or by rarity, sees a running gold total, and sends the picks to the
 * server. CreatureList holds the candidates, SellList the picked creatures, and AllPrice the sum
 * of rarity times RarityPerPrice over the picks. Cell clicks and rarity toggles both change
 * SellList and AllPrice together through setPriceCreature. Selling runs from an optional
 * high-rarity warning to a price confirmation and then the request. The response resets the popup
 * from the bag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using static CommonNew;
using SimpleJSON;

public class Popup_CreatureSell : PopupInstance<Popup_CreatureSell>
{
	public UltimateScroll CreatureScroll;
	public UIButton SellBtn;
	public CommonPrice Price;
	public UISprite BgSprite;

	private List<Ability> CreatureList;
	private List<Cell_CreatureSell> CellList;
	private List<Ability> SellList;
	private List<Cell_CreatureSellRarity> RarityCheckList;
	private int AllPrice;
	private int RarityPerPrice;

	static Popup_CreatureSell()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureSell/Popup_CreatureSell";
	}

	protected override void onInit ()
	{
		base.onInit ();
		SellList = new List<Ability>();

		RarityCheckList = new List<Cell_CreatureSellRarity>();


		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickSell");
		SellBtn.onClick.Add(eventDelegate);

		GameObject CResource = Resources.Load("Prefabs/UI/Popup/Popup_CreatureSell/Cell_CreatureSellRarity") as GameObject;
		for(int i=0 ; i<Ability.MaxRarity ; i++)
		{
			Cell_CreatureSellRarity Cell = NGUITools.AddChild(BgSprite.cachedGameObject, CResource).GetComponent<Cell_CreatureSellRarity>();
			// Toggles sit 130 units apart starting at x -600, so the third toggle (i=2) is placed
			// at x -340.
			Cell.cachedTransform.localPosition = new Vector3(-600+i*130,282,0);
			Cell.CheckSprite.width = (int)(Cell.CheckSprite.width * 0.8f);
			Cell.CheckSprite.height = (int)(Cell.CheckSprite.height * 0.8f);
			// Rarity is 1-based, so the first toggle stands for rarity 1.
			Cell.Rarity = i+1;
			RarityCheckList.Add(Cell);
		}

		// int.Parse throws if this client data value is not an integer, so every price in the
		// popup depends on it.
		RarityPerPrice = int.Parse(ClientDataManager.Instance.getClientData("RaritySellPrice"));
	}
	protected override void onStart ()
	{
		base.onStart ();

		for(int i=0 ; i<RarityCheckList.Count ; i++)
		{
			EventDelegate eventDelegate = new EventDelegate();
			eventDelegate.Set(this, "onClickRarity");
			// Passing the toggle itself as the parameter lets onClickRarity read which rarity was
			// clicked.
			eventDelegate.parameters[0].value = RarityCheckList[i];
			RarityCheckList[i].Button.onClick.Add(eventDelegate);
		}
	}
	protected override void UIUpdate ()
	{
		base.UIUpdate ();
		popupScript.AddGlobalNavi(StringManager.Instance.getString("CreatureSellTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH);
		setBackGround();

		InitCreatureSell();
		HideUI();
	}
	private void InitCreatureSell()
	{
		// Creatures with IsPrevent set are left out here, so they can never be picked or sold.
		CreatureList = AccountManager.Instance.Player.Bag.CreatureList.FindAll((Ability target) => {return !target.IsPrevent;});
		UserBag.CreatureSort(ENUM_TEAM_TYPE.PVE_1, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_LOW, CreatureList);

		// The selection and AllPrice are reset together because the total must always match
		// SellList.
		SellList.Clear();
		setCreatureList();
		AllPrice = 0;
		Price.setPrice(AllPrice, Item.ENUM_ITEM_BUY_TYPE.GOLD);
		
		for(int i=0 ; i<RarityCheckList.Count ; i++)
		{
			RarityCheckList[i].IsSelect = false;
		}
	}
	/// <summary>
	/// The scroll calls this to fill a recycled cell. IsSell is recomputed from SellList, so a pick
	/// survives the cell scrolling out and back in.
	/// </summary>
	private void setCreatureCell(int CellIndex, int index)
	{
		CellList[CellIndex].UserCreature = CreatureList[index];
		CellList[CellIndex].IsSell = SellList.Contains(CreatureList[index]);
	}
	private int getCreatureCount()
	{
		if(CreatureList != null)
		{
			return CreatureList.Count;
		}
		return 0;
	}
	private void setCreatureList(bool IsReposition = true)
	{
		// Cells are created and given click handlers only once. Later calls only refresh them, so
		// handlers are not added twice.
		if(!CreatureScroll.IsInit)
		{
			GameObject CResource = Resources.Load("Prefabs/UI/Popup/Popup_CreatureSell/Cell_CreatureSell") as GameObject;
			CellList = CreatureScroll.setUltimateScroll<Cell_CreatureSell>(CResource, getCreatureCount, setCreatureCell);
			for(int i=0 ; i<CellList.Count ; i++)
			{
				EventDelegate eventDelegate = new EventDelegate();
				eventDelegate.Set(this, "onClickCell");
				eventDelegate.parameters[0].value = CellList[i];
				CellList[i].button.onClick.Add(eventDelegate);
			}
		}

		if(IsReposition)
			CreatureScroll.ResetPosition();
		// Refills every visible cell through setCreatureCell so their IsSell marks follow
		// SellList.
		CreatureScroll.CallNotiAllCell();
	}

	/// <summary>
	/// Toggles one creature and adds or subtracts its price, keeping SellList and AllPrice in step.
	/// </summary>
	private void onClickCell(Cell_CreatureSell cell)
	{
		cell.IsSell = !cell.IsSell;
		if(cell.IsSell)
		{
			SellList.Add(cell.UserCreature);
			setPriceCreature(cell.UserCreature, true);
		}
		else
		{
			SellList.Remove(cell.UserCreature);
			setPriceCreature(cell.UserCreature, false);
		}
	}
	
	private void onClickSell()
	{
		if(SellList.Count > 0)
		{
			// If any pick has rarity 4 or higher, a warning must be accepted before the price
			// confirmation appears.
			int WarningRarity = 4;
			var confirmSellCreature = SellList.Find((target) => {return target.CharRarity >= WarningRarity;});
			if(confirmSellCreature != null)
			{
				Popup_Message.Show().setPopupConfirm(CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("ConfirmSellWarningCreature"), WarningRarity).ToString(), ConfirmSell);
			}
			else
			{
				ConfirmSell();
			}
		}
	}

	private void ConfirmSell()
	{
		Popup_Confirm.Show().setPopupConfirmPrice(string.Empty, Color.white
		                                      , StringManager.Instance.getString("CreatureSellMessage")
		                                      , StringManager.Instance.getString("Sell")
		                                      , RequestCreatureSell, Price._type, Price._price, 1);
	}

	private void RequestCreatureSell()
	{
		// Only reached when SellList is not empty, because onClickSell checks the count. item_type
		// is read from the first pick.
		JSONArray array = new JSONArray();
		for(int i=0 ; i<SellList.Count ; i++)
		{
			array.Add(new JSONData(SellList[i].CharTag));
		}

		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("item_no", array.ToString());
		dic.Add("item_type", SellList[0].ProductTypeString);

		NetworkManager.Instance.requestApi("game_shop/item_sell_shop.php", dic, ResponseCreatureSell, Popup_Loading.LoadingType.Basic);
	}

	private void ResponseCreatureSell(JSONNode data)
	{
		SoundManager.Instance.playEffect("Sound_Common", "effect_pay_money");
		// Reloads creatures from the bag and clears the picks and total.
		InitCreatureSell();
	}

	private void onClickRarity(Cell_CreatureSellRarity cell)
	{
		// Turning a rarity on adds every not-yet-picked creature of that rarity whose type is one
		// of the five listed. Turning it off removes every pick of that rarity, including ones
		// chosen by hand.
		cell.IsSelect = !cell.IsSelect;

		if(cell.IsSelect == true)
		{
			for(int i=0 ; i<CreatureList.Count ; i++)
			{
				if(CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.MILLE_DEALER ||
				   CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.RANGE_DEALER ||
				   CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_BUFFER ||
				   CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER ||
				   CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.TANKER)
				{
					if(CreatureList[i].CharRarity == cell.Rarity)
					{
						if(SellList.Contains(CreatureList[i]) == false)
						{
							setPriceCreature(CreatureList[i], true);
							SellList.Add(CreatureList[i]);
						}
					}
				}
			}
		}
		else
		{
			// Walks backwards so removing an entry does not skip the one after it.
			for(int i=SellList.Count-1 ; i>=0 ; i--)
			{
				if(SellList[i].CharRarity == cell.Rarity)
				{
					setPriceCreature(SellList[i], false);
					SellList.Remove(SellList[i]);
				}
			}
		}

		// Refreshes the cells but keeps the scroll position.
		setCreatureList(false);
	}

	/// <summary>
	/// Each creature is worth CharRarity times RarityPerPrice; with a RarityPerPrice of 100, a
	/// rarity-3 pick adds 300 and unpicking it subtracts 300.
	/// </summary>
	private void setPriceCreature(Ability creature, bool IsAdd)
	{
		if(IsAdd)
		{
			AllPrice += (creature.CharRarity * RarityPerPrice);
		}
		else
		{
			AllPrice -= (creature.CharRarity * RarityPerPrice);
		}
		Price.setPrice(AllPrice, Item.ENUM_ITEM_BUY_TYPE.GOLD);
	}
}
