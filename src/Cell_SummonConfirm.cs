/*
 * Setting UserPull fills the confirm card with the pull item's name, comment, image and rarity
 * range, plus either a free label or its price.
 */
using UnityEngine;

/// <summary>
/// 소환 확인창에 보이는 소환 아이템 카드
/// </summary>
public class Cell_SummonConfirm : Common_Init
{
	public UISprite ItemSprite;
	public UILabel NameLabel;
	public UILabel CommentLabel;
	public UILabel RarityLabel;
	public CommonPrice Price;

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
			CommentLabel.text = _UserPull.ItemComment;
			SingleInstance<GameManager>.Instance.setItemImage(ItemSprite, _UserPull, true);
			RarityLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonRarityRange"), _UserPull.MinRarity, _UserPull.MaxRarity).ToString();
			// Free only when the product allows free buying and a free summon is available now.
			// Otherwise it shows the price of one pull.
			if (_UserPull.ProductIsBuyFree && _UserPull.IsFreeSummon)
				Price.setFreeLabel(SingleInstance<StringManager>.Instance.getString("Free"));
			else
				Price.setPrice(_UserPull, 1);
		}
	}
}
