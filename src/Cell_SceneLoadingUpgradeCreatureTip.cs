/*
 * Fills a loading tip listing, per rarity row, how many stars show and the level label beside
 * them, all set once in onInit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cell_SceneLoadingUpgradeCreatureTip : Common_Init
{
	#region Variables
	public UIGrid[] RarityGrid;
	public UILabel[] UpgradeLabel;
	#endregion

	public Cell_SceneLoadingUpgradeCreatureTip() : base () { }

	#region OverrideFunction
	protected override void onInit()
	{
 		base.onInit();
		for(int i=0; i<RarityGrid.Length; ++i)
		{
			// Row i shows 3+i stars; row 0 reads Lv 1 and later rows Lv 30, so row 1 gives 4 stars
			// at Lv 30.
			int RarityLevel = 3 + i;
			int UpgrageLevel = i == 0 ? 1 : 30;
			UpgradeLabel[i].text = CommonNew.StrBuilder.AppendFormat("Lv {0}", UpgrageLevel).ToString();
			List<UISprite> rarityGridList = SingleInstance<GameManager>.Instance.InitRarityGrid(RarityGrid[i], 1f);
			for (int j = 0; j < rarityGridList.Count; ++j)
			{
				SingleInstance<GameManager>.Instance.ChangeStar(rarityGridList[j], RarityLevel, false);
				rarityGridList[j].cachedGameObject.SetActive((j < RarityLevel ? true : false));
			}
		}
	}

	#endregion
}
