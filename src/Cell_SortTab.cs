/*
 * Only holds a sort tab's name label, button and line sprite for other code to use.
 */
using UnityEngine;

public class Cell_SortTab : Common_Init {
	public UILabel NameLabel;
	public UIButton Button;
	public UISprite LineSprite;
}
