/*
 * A category tab cell that stores one BookTab, shows its name, and marks selection by showing a
 * background sprite and switching between a dark and a light label colour.
 */
using UnityEngine;

public class Cell_GuildExchangeShopCatTap : Common_Init
{
	public UILabel AreaNameLabel;
	public UIButton Button;

	public UISprite BgSprite;

	private Popup_Squad.BookTab _UserBookTab;

	/// <summary>
	/// The selected label colour is dark brown (56,34,12); the unselected one is a lighter tan
	/// (166,122,97).
	/// </summary>
	static Color SelectColor = new Color (56 / 255f, 34 / 255f, 12 / 255f);
	static Color UnSelectColor = new Color (166 / 255f, 122 / 255f, 97 / 255f);

	public Popup_Squad.BookTab UserBookTab
	{
		set
		{
			_UserBookTab = value;

			if (UserBookTab != null)
			{
				AreaNameLabel.text = UserBookTab.BookName;
			}
		}
		get
		{
			return _UserBookTab;
		}
	}



	protected override void onInit()
	{
		base.onInit();

		// The background starts hidden, so no tab looks selected until setCell or selected runs.
		BgSprite.cachedGameObject.SetActive (false);
	}

	public void setCell(Popup_Squad.BookTab BookTab, Popup_Squad.BookTab SelectBookTab)
	{
		UserBookTab = BookTab;

		// This is a reference comparison, so only the same BookTab instance counts as selected.
		bool isSelected = UserBookTab == SelectBookTab;

		BgSprite.cachedGameObject.SetActive (isSelected);
		AreaNameLabel.color = isSelected ? SelectColor : UnSelectColor;

	}

	public void selected(bool isSelected)
	{
		BgSprite.cachedGameObject.SetActive (isSelected);
		AreaNameLabel.color = isSelected ? SelectColor : UnSelectColor;
	}
}
