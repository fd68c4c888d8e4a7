/*
 * Shows one area tab in the stage champion ranking. Setting UserArea writes the area name into the
 * label. setCell marks the tab as selected only when its area is the same object as the selected
 * area, showing the background and dark text.
 */
using UnityEngine;

public class Cell_StageChampionArea : Common_Init
{
	public UILabel AreaNameLabel;
	
	
	public UIButton Button;
	public UISprite BgSprite;


	static Color SelectColor = new Color(56f / 255f, 34f / 255f, 12f / 255f);
	static Color UnSelectColor = new Color(166f / 255f, 122f / 255f, 97f / 255f);

	Popup_StageChampionRank.AreaTab _UserArea;
	public Popup_StageChampionRank.AreaTab UserArea {
		get {return _UserArea;}
		set {
			_UserArea = value;
			
			if(UserArea != null) {
				AreaNameLabel.text = UserArea.AreaName;
			}
		}
	}
	
	public void setCell(Popup_StageChampionRank.AreaTab Area, Popup_StageChampionRank.AreaTab SelectArea)
	{
		UserArea = Area;

		bool IsSelectTab = UserArea == SelectArea;

		BgSprite.cachedGameObject.SetActive(IsSelectTab);
		AreaNameLabel.color = IsSelectTab ? SelectColor : UnSelectColor;
	}
	
	protected override void onInit()
	{
		base.onInit();
		// Starts unselected so the background stays hidden until setCell compares this cell's area
		// with the selected one.
		BgSprite.cachedGameObject.SetActive(false);
	}
}
