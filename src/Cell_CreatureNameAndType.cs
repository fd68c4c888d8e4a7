/*
 * Setting UserCreature stores it through the base class, then fills the name label and type
 * sprite. The attribute sprite is filled only when that widget is assigned, and a null creature
 * leaves every widget unchanged.
 */
using UnityEngine;

public class Cell_CreatureNameAndType : Cell_CreatureDefailtInfo {
	public UILabel CreatureNameLabel;
	public UISprite CreatureType;
	public UISprite CreatureAttribute;

	public override Ability UserCreature {
		get {
			return base.UserCreature;
		}
		set {
			base.UserCreature = value;

			if (UserCreature != null) {
				CreatureNameLabel.text = UserCreature.mInfo.CharName;
				CreatureType.spriteName = Ability.getTypeSpriteName (UserCreature);
                if (CreatureAttribute != null)
				    CreatureAttribute.spriteName = Ability.getAttributeSpriteName (UserCreature);
			}
		}
	}
}
