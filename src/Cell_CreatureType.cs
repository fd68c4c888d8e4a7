/*
 * Shows a creature's type icon and type name when UserCreature is set. On tooltip events it shows
 * the comment string for that type, unless IsShowTooltip is off or no creature is set.
 */
using UnityEngine;

/// <summary>
/// 크리처 타입 아이콘과 이름. 누르고 있으면 타입 설명 툴팁을 보여준다.
/// </summary>
public class Cell_CreatureType : Cell_Creature
{
	public UISprite TypeSprite;
	public UILabel TypeLabel;

	/// <summary>
	/// 툴팁을 보여줄지
	/// </summary>
	public bool IsShowTooltip { get; set; }

	public override Ability UserCreature
	{
		get { return base.UserCreature; }
		set
		{
			base.UserCreature = value;
			// Null still reaches the base setter, but the type icon and label keep the previous
			// creature's values.
			if (value == null)
				return;
			TypeSprite.spriteName = Ability.getTypeSpriteName(value);
			TypeLabel.text = SingleInstance<StringManager>.Instance.getString(value.mInfo.CharType.ToString());
		}
	}

	protected override void onInit()
	{
		base.onInit();
		// Tooltips start on, so a cell shows them unless a caller turns them off.
		IsShowTooltip = true;
	}

	void OnTooltip(bool show)
	{
		if (!IsShowTooltip || UserCreature == null)
			return;
		Popup_InfoTooltip Tooltip = Tooltip<Popup_InfoTooltip>.Show(show, TypeSprite);
		if (Tooltip != null)
			Tooltip.setToolTip(SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("{0}Comment", UserCreature.mInfo.CharType).ToString()));
	}
}
