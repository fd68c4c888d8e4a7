/*
 * Shows a market item as a two-sided card. Assigning UserItem fills the front (image, name, price,
 * rarity background) and the back (name, equipment options, grade stars, creature-type icon), then
 * resets the card to its front face. Flip(bool) turns the card over in one of two ways. It can
 * swap faces at once through Flip(ENUM_VIEW_TYPE), or run an iTween chain: the visible face
 * shrinks, onFinishZeroScale swaps faces and grows the other one, and onFinishScale ends the turn.
 * IsFlipping is shared by all of these as a ready flag, where true means a new flip may start.
 */
using UnityEngine;
using System.Collections;

public class Cell_PxMarket : Common_Init 
{
	public UILabel ItemNameLabel;
	public CommonPrice ItemPrice;
	public UIButton Button;
	public UILabel ItemRandOptionLabel;
	public UISprite ItemSprite;
	public UIGrid GradeGrid;
	public UISprite EquipTypeSprite;
	public UISprite BgSprite;
	System.Collections.Generic.List<UISprite> GradeStars;

	public UISprite BackBgSprite;
	public UILabel BackItemNameLabel;
	public UILabel[] MainOptionLabels;
	public UILabel[] MainOptionValueLabels;
	public UILabel[] SubOptionLabels;
	public UILabel[] SubOptionValueLabels;

	public UIButton FlipButton;
	/// <summary>
	/// Cleared when a flip starts; while it is false, Flip(bool) returns WAIT and changes nothing.
	/// </summary>
	bool IsFlipping;

	private ShopItemInterface _UserItem;
	public ShopItemInterface UserItem
	{
		set
		{
			_UserItem = value;

			if(UserItem != null)
			{
				// Stopping both faces' tweens means a half-finished flip can no longer call back
				// and swap faces on a card that now shows another item.
				iTween.Stop (BgSprite.cachedGameObject);
				iTween.Stop (BackBgSprite.cachedGameObject);

				// This instant reset also sets IsFlipping back to true, so a flip cut off above
				// does not leave the card locked.
				Flip(ENUM_VIEW_TYPE.FRONT);

				if(UserItem.UserItem.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON)
				{
					// Summon items show the thumbnail of the creature they summon rather than an
					// item image.
					CreatureSummon createureSummon = UserItem.UserItem as CreatureSummon;
					SingleInstance<GameManager>.Instance.setThumImage(ItemSprite, createureSummon.TargetCreature, false);	
				}
				else
				{
					SingleInstance<GameManager>.Instance.setItemImage(ItemSprite, UserItem.UserItem, false);	
				}

				ItemNameLabel.text = UserItem.UserItem.ItemName;
				BackItemNameLabel.text = UserItem.UserItem.ItemName;
				ItemPrice.setPrice(UserItem.UserItem);

				// Both faces take their background atlas from the item rarity, e.g. rarity 3 loads
				// "UI_Shop_Rarity3_Atlas" for the front and "UI_Shop_Rarity3_Back_Atlas" for the
				// back.
				string AtlasName = CommonNew.StrBuilder.AppendFormat("UI_Shop_Rarity{0}_Atlas", UserItem.UserItem.ItemRarity).ToString();
				BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(AtlasName, AtlasName, true);

				AtlasName = CommonNew.StrBuilder.AppendFormat("UI_Shop_Rarity{0}_Back_Atlas", UserItem.UserItem.ItemRarity).ToString();
				BackBgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(AtlasName, AtlasName, true);

				if(UserItem.UserItem.ItemType == Item.ENUM_ITEM_TYPE.EQUIP)
				{
					// 장비
					Equip tempEquip = UserItem.UserItem as Equip;
					// Fills the equipment's option data, so OptionList is read only after this
					// call.
					tempEquip.setInfoEquip();

					// Only option 0 can be a main option, and only when IsMainOption is set, so
					// MainCount ends as 0 or 1 and any further main labels stay hidden.
					int MainCount = 0;
					for(int i = 0; i < MainOptionLabels.Length; i++)
					{
						if(i < 1 && tempEquip.IsMainOption == true)
						{
							MainCount++;
							MainOptionLabels[i].cachedGameObject.SetActive(true);
							MainOptionValueLabels[i].cachedGameObject.SetActive(true);

							MainOptionLabels[i].text = tempEquip.OptionList[i].OptionName;
							MainOptionValueLabels[i].text = tempEquip.OptionList[i].OptionValueComment;
						}
						else
						{
							MainOptionLabels[i].cachedGameObject.SetActive(false);
							MainOptionValueLabels[i].cachedGameObject.SetActive(false);
						}
					}

					for(int i = 0; i < SubOptionLabels.Length; i++)
					{
						// Sub options continue after the main one: with a main option and three
						// options, sub labels 0 and 1 show options 1 and 2 and the rest are
						// hidden.
						int index = i + MainCount;
						if(tempEquip.OptionList.Count > index)
						{
							SubOptionLabels[i].cachedGameObject.SetActive(true);
							SubOptionValueLabels[i].cachedGameObject.SetActive(true);

							SubOptionLabels[i].text = tempEquip.OptionList[index].OptionName;
							SubOptionValueLabels[i].text = tempEquip.OptionList[index].OptionValueComment;
						}
						else
						{
							SubOptionLabels[i].cachedGameObject.SetActive(false);
							SubOptionValueLabels[i].cachedGameObject.SetActive(false);
						}
					}

					// 등급바 설정
					GradeGrid.cachedGameObject.SetActive(true);
					// Stars are created once per cell and reused for later items; depth 9 is
					// applied only when they are created.
					if(GradeStars == null)
					{
						GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid( GradeGrid );
						
						for(int i = 0; i < GradeStars.Count; i++)
						{
							GradeStars[i].depth = 9;
						}
					}
					
					for(int i = 0; i < GradeStars.Count; i++)
					{
						// A star shows for each level below the rarity, e.g. rarity 3 shows stars
						// 0 to 2.
						GradeStars[i].cachedGameObject.SetActive( UserItem.UserItem.ItemRarity > i );
						SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[i], UserItem.UserItem.ItemRarity, false);
					}

					// 크리처 타입
					GradeGrid.Reposition();
					// The type icon is shown only when IsEqualType accepts the allowed creature
					// types, and it then uses the first entry.
					if(Ability.IsEqualType(tempEquip.EquipEnableCreatureType))
					{
						EquipTypeSprite.cachedGameObject.SetActive(true);
						EquipTypeSprite.spriteName = Ability.getTypeSpriteNameWithType(tempEquip.EquipEnableCreatureType[0]);
					}
					else
					{
						EquipTypeSprite.cachedGameObject.SetActive(false);
					}

					ItemRandOptionLabel.text = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("PxMarketEquipRandOption"), tempEquip.RandOptionCount).ToString();
				}
				else
				{
					// 장비 외
					GradeGrid.cachedGameObject.SetActive(false);
					EquipTypeSprite.cachedGameObject.SetActive(false);
				}
			}
		}

		get{ return _UserItem; }
	}

	protected override void onInit()
	{
		base.onInit ();

		// Takes the UIButton on this cell's own object, replacing any reference set in the
		// inspector; IsFlipping starts true so the first flip is allowed.
		FlipButton = this.GetComponent<UIButton>();
		IsFlipping = true;
	}

	/// <summary>
	/// Returns the face the card will end on, or WAIT if a flip is still running. The animated path
	/// shrinks the visible face to 0.2 of its width over 0.3 s and hands that sprite to
	/// onFinishZeroScale. The instant path swaps faces right away and reports FRONT.
	/// </summary>
	public ENUM_VIEW_TYPE Flip(bool IsAnimation)
	{
		if(IsFlipping == true)
		{
			IsFlipping = false;
			ENUM_VIEW_TYPE Result;

			if(IsAnimation == true)
			{
				if(BgSprite.cachedGameObject.activeSelf == true)
				{
					Hashtable hash = new Hashtable();
					hash.Add("time", 0.3f);
					hash.Add("islocal", true);
					hash.Add("scale", new Vector3(0.2f, 1.0f, 0.0f));
					hash.Add("easetype", iTween.EaseType.easeInQuart);
					// iTween calls onFinishZeroScale by name on this cell's object, passing the
					// sprite from oncompleteparams as its argument.
					hash.Add("oncompletetarget", cachedGameObject);
					hash.Add("oncomplete", "onFinishZeroScale");
					hash.Add("oncompleteparams", BgSprite);
					
					iTween.ScaleTo(BgSprite.cachedGameObject, hash);

					Result = ENUM_VIEW_TYPE.BACK;
				}
				else
				{
					Hashtable hash = new Hashtable();
					hash.Add("time", 0.3f);
					hash.Add("islocal", true);
					hash.Add("scale", new Vector3(0.2f, 1.0f, 1.0f));
					hash.Add("easetype", iTween.EaseType.easeInQuart);
					hash.Add("oncompletetarget", cachedGameObject);
					hash.Add("oncomplete", "onFinishZeroScale");
					hash.Add("oncompleteparams", BackBgSprite);
					
					iTween.ScaleTo(BackBgSprite.cachedGameObject, hash);

					Result = ENUM_VIEW_TYPE.FRONT;
				}
			}
			else
			{
				if(BgSprite.cachedGameObject.activeSelf == true)
				{
					Flip(ENUM_VIEW_TYPE.BACK);
				}
				else
				{
					Flip(ENUM_VIEW_TYPE.FRONT);
				}

				Result = ENUM_VIEW_TYPE.FRONT;
			}

			return Result;
		}
		else
		{
			return ENUM_VIEW_TYPE.WAIT;
		}
	}

	/// <summary>
	/// Face reported by Flip(bool); WAIT means the request was ignored.
	/// </summary>
	public enum ENUM_VIEW_TYPE
	{
		WAIT,
		FRONT,
		BACK,
	}

	/// <summary>
	/// Shows the chosen face at full scale and hides the other at the narrow scale an animated flip
	/// later grows it from, then allows flipping again.
	/// </summary>
	void Flip(ENUM_VIEW_TYPE Type)
	{
		switch(Type)
		{
		case ENUM_VIEW_TYPE.FRONT:
			BgSprite.cachedGameObject.SetActive(true);
			BgSprite.cachedTransform.localScale = Vector3.one;

			BackBgSprite.cachedGameObject.SetActive(false);
			BackBgSprite.cachedTransform.localScale = new Vector3(0.2f, 1.0f, 0.0f);
			break;

		case ENUM_VIEW_TYPE.BACK:
			BackBgSprite.cachedGameObject.SetActive(true);
			BackBgSprite.cachedTransform.localScale = Vector3.one;

			BgSprite.cachedGameObject.SetActive(false);
			BgSprite.cachedTransform.localScale = new Vector3(0.2f, 1.0f, 0.0f);
			break;
		}

		IsFlipping = true;
	}

	/// <summary>
	/// Second half of an animated flip: hides the face that just shrank, activates the other and
	/// grows it to full scale over 0.3 s, then onFinishScale ends the flip.
	/// </summary>
	void onFinishZeroScale(UISprite sprite)
	{
		sprite.cachedGameObject.SetActive(false);

		if(sprite == BgSprite)
		{
			BackBgSprite.cachedGameObject.SetActive(true);
			Hashtable hash = new Hashtable();
			hash.Add("time", 0.3f);
			hash.Add("islocal", true);
			hash.Add("scale", Vector3.one);
			hash.Add("easetype", iTween.EaseType.easeOutQuart);
			hash.Add("oncompletetarget", cachedGameObject);
			hash.Add("oncomplete", "onFinishScale");
			
			iTween.ScaleTo(BackBgSprite.cachedGameObject, hash);
		}
		else
		{
			BgSprite.cachedGameObject.SetActive(true);
			Hashtable hash = new Hashtable();
			hash.Add("time", 0.3f);
			hash.Add("islocal", true);
			hash.Add("scale", Vector3.one);
			hash.Add("easetype", iTween.EaseType.easeOutQuart);
			hash.Add("oncompletetarget", cachedGameObject);
			hash.Add("oncomplete", "onFinishScale");
			
			iTween.ScaleTo(BgSprite.cachedGameObject, hash);
		}
	}

	/// <summary>
	/// Reached only at the end of an animated flip; lets Flip(bool) run again.
	/// </summary>
	void onFinishScale()
	{
		IsFlipping = true;
	}
}
