/*
 * A check cell for one rarity. Setting Rarity fills its label from the SellRarity format and
 * colors it by rarity, and IsSelect shows or hides the check mark.
 */
using UnityEngine;

/// <summary>
/// 등급별 일괄 선택 체크 셀 (크리처/장비 판매)
/// </summary>
public class Cell_CreatureSellRarity : Common_Init
{
	public UIButton Button;
	public UISprite CheckSprite;
	public UISprite CheckMarkSprite;
	public UILabel RarityLabel;

	int _Rarity;
	public int Rarity
	{
		get { return _Rarity; }
		set
		{
			_Rarity = value;
			// The rarity number fills the format's first placeholder.
			RarityLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SellRarity"), _Rarity).ToString();
			RarityLabel.color = SingleInstance<GameManager>.Instance.getRarityLabelColor(_Rarity);
		}
	}

	bool _IsSelect;
	public bool IsSelect
	{
		get { return _IsSelect; }
		set
		{
			_IsSelect = value;
			CheckMarkSprite.cachedGameObject.SetActive(_IsSelect);
		}
	}
}
