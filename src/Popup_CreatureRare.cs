/*
 * Shows a rare creature for a world map area, with the dungeon name and drop percentage supplied
 * by the caller. The book button opens Popup_CreatureBook for that creature with default
 * arguments: no page list, with ownership shown.
 */
using UnityEngine;

/// <summary>
/// 월드맵 지역에 나오는 희귀 크리처의 정보 (나오는 던전, 획득 확률)
/// </summary>
public class Popup_CreatureRare : PopupInstance<Popup_CreatureRare>
{
	public Cell_ItemDefaultInfo CreatureInfo;
	public UILabel NameLabel;
	public UILabel DungeonLabel;
	public UILabel DropPercentLabel;
	public UIButton BookButton;
	public UIButton ConfirmButton;

	/// <summary>
	/// Kept from setPopup only so that onClickBook can open the book.
	/// </summary>
	Ability RareCreature;

	static Popup_CreatureRare()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = true;
		_PopupName = "Prefabs/UI/Popup/Popup_WorldMap/Popup_CreatureRare";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate OnClickBook = new EventDelegate();
		OnClickBook.Set(this, "onClickBook");
		BookButton.onClick.Add(OnClickBook);

		EventDelegate OnClickConfirm = new EventDelegate();
		OnClickConfirm.Set(this, "onClickExit");
		ConfirmButton.onClick.Add(OnClickConfirm);
	}

	public void setPopup(Ability Creature, string DungeonName, float DropPercent)
	{
		RareCreature = Creature;
		CreatureInfo.UserObj = Creature;
		// A null creature gives an empty name, and the book button then does nothing.
		NameLabel.text = Creature != null ? Creature.mInfo.CharName : string.Empty;
		DungeonLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureRareDungeon"), DungeonName).ToString();
		// Uses default float formatting, so 2.5 shows as "2.5%".
		DropPercentLabel.text = CommonNew.StrBuilder.AppendFormat("{0}%", DropPercent).ToString();
	}

	void onClickBook()
	{
		if (RareCreature != null)
			PopupInstance<Popup_CreatureBook>.Show().setPopup(RareCreature);
	}
}
