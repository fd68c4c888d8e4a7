using UnityEngine;

/// <summary>
/// 크리처 판매 목록의 셀 (판매 선택 표시)
/// </summary>
public class Cell_CreatureSell : Cell_CreatureThum
{
	public UISprite SellCheckSprite;

	bool _IsSell;
	public bool IsSell
	{
		get { return _IsSell; }
		set
		{
			_IsSell = value;
			SellCheckSprite.cachedGameObject.SetActive(_IsSell);
		}
	}
}
