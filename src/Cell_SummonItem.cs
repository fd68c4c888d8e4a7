/*
 * A summon list cell. Setting UserPull fills the name, image and rarity, and UpdatePrice shows
 * either a free label or the price of one pull, with a countdown while a free product is waiting.
 * Each onEnter starts a loop that reruns UpdatePrice every second for free products, so the
 * countdown and the switch to free follow the clock. FixedCreature and setGiftItem fill the
 * fixed-summon text and the gift gauge on their own.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 소환 목록의 셀 (소환 아이템, 가격, 무료 시간, 고정 소환, 불운 보상 게이지)
/// </summary>
public class Cell_SummonItem : Common_Init
{
	public UIButton SummonBtn;
	public UIButton GiftHelpBtn;
	public UISprite ItemSprite;
	public UILabel NameLabel;
	public UILabel RarityLabel;
	public UILabel FreeTimeLabel;
	public CommonPrice Price;
	public UISprite GiftProgressBg;
	public UISprite GiftProgressSprite;
	public UILabel GiftProgressLabel;
	public UILabel FixedCreatureLabel;
	public UserEventObj SummonEventObj;
	public UserEventObj EquipSummonEventObj;

	Item_Pull _UserPull;
	public Item_Pull UserPull
	{
		get { return _UserPull; }
		set
		{
			_UserPull = value;
			if (_UserPull == null)
				return;

			NameLabel.text = _UserPull.ItemName;
			SingleInstance<GameManager>.Instance.setItemImage(ItemSprite, _UserPull, true);
			// A single rarity uses the SummonRarity string; a range, for example 3 to 5, uses
			// SummonRarityRange.
			RarityLabel.text = _UserPull.MinRarity == _UserPull.MaxRarity
				? CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonRarity"), _UserPull.MinRarity).ToString()
				: CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonRarityRange"), _UserPull.MinRarity, _UserPull.MaxRarity).ToString();
			UpdatePrice();
		}
	}

	Ability _FixedCreature;
	/// <summary>
	/// 고정 소환 대상 (없으면 null)
	/// </summary>
	public Ability FixedCreature
	{
		get { return _FixedCreature; }
		set
		{
			_FixedCreature = value;
			FixedCreatureLabel.cachedGameObject.SetActive(_FixedCreature != null);
			// The fixed creature's rarity fills the FixedSummonDetail format.
			if (_FixedCreature != null)
				FixedCreatureLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FixedSummonDetail"), _FixedCreature.CharRarity).ToString();
		}
	}

	/// <summary>
	/// 불운 보상 게이지 (현재 횟수 / 최대 횟수)
	/// </summary>
	public void setGiftItem(int Count, int MaxCount)
	{
		// Guarded against MaxCount 0 and clamped: 7 of 10 fills 0.7 and 12 of 10 fills 1, while
		// the label still reads 12/10.
		GiftProgressSprite.fillAmount = MaxCount > 0 ? Mathf.Clamp01((float)Count / MaxCount) : 0f;
		GiftProgressLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", Count, MaxCount).ToString();
	}

	protected override void onEnter()
	{
		base.onEnter();
		// Started on every onEnter. The loop has no exit of its own.
		StartCoroutine(FreeTimeRoutine());
	}

	// 무료 소환 가능 여부와 남은 시간
	void UpdatePrice()
	{
		bool IsFreeItem = _UserPull.ProductIsBuyFree;
		bool IsFreeNow = IsFreeItem && _UserPull.IsFreeSummon;

		if (IsFreeNow)
			Price.setFreeLabel(SingleInstance<StringManager>.Instance.getString("Free"));
		else
			Price.setPrice(_UserPull, 1);

		// The countdown shows only for a free product whose free summon is not available yet.
		FreeTimeLabel.cachedGameObject.SetActive(IsFreeItem && !IsFreeNow);
		if (FreeTimeLabel.cachedGameObject.activeSelf)
		{
			// UserSummonTime is taken as seconds: 3725 shows as 1:02:05, and hours go past 24
			// rather than wrapping.
			TimeSpan Remain = TimeSpan.FromSeconds(_UserPull.UserSummonTime);
			FreeTimeLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonFreeTime"),
				CommonNew.StrBuilder1.AppendFormat("{0}:{1}:{2}", (int)Remain.TotalHours, Remain.Minutes.ToString("00"), Remain.Seconds.ToString("00")).ToString()).ToString();
		}
	}

	IEnumerator FreeTimeRoutine()
	{
		while (true)
		{
			// Waits before the first update, so after entering, the price the setter already
			// showed stands for one second.
			yield return new WaitForSeconds(1f);
			if (_UserPull != null && _UserPull.ProductIsBuyFree)
				UpdatePrice();
		}
	}
}
